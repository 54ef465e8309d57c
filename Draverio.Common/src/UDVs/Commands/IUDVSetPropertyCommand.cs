using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Commands
{
    /// <summary>
    /// UDV set object property's value command
    /// 
    /// UDV 设置对象属性的值的命令
    /// </summary>
    public interface IUDVSetPropertyCommand : IUDVEditCommand
    {
        /// <summary>
        /// The object to be edited
        /// 
        /// 要编辑的对象
        /// </summary>
        IUDVObject Object { get; }

        /// <summary>
        /// The property's enume whitch will be set
        /// 
        /// 要设置的属性的枚举值
        /// </summary>
        Enum_UDVObjectProperty Property { get; }

        /// <summary>
        /// Property's old value
        /// 
        /// 属性的旧值
        /// </summary>
        object OldValue { get; set; }

        /// <summary>
        /// Property's new value
        /// 
        /// 属性的新值
        /// </summary>
        object NewValue { get; set; }
    }
}
