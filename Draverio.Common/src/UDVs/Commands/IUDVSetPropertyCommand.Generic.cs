using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Commands
{
    /// <summary>
    /// UDV set object property's value command
    /// 
    /// UDV 设置对象属性的值的命令
    /// </summary>
    /// <typeparam name="T">The property's type, 属性的类型</typeparam>
    public interface IUDVSetPropertyCommand<T> : IUDVSetPropertyCommand, IUDVEditCommand
    {
        /// <summary>
        /// The property old value
        /// 
        /// 属性的旧值
        /// </summary>
        new T OldValue { get; set; }

        /// <summary>
        /// The property new value
        /// 
        /// 属性的新值
        /// </summary>
        new T NewValue { get; set; }
    }
}
