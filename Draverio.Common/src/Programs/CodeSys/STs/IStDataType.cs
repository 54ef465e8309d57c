using Draverio.Common.Programs.CodeSys.Values;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// 数据类型，不存在子类
    /// </summary>
    public interface IStDataType : IStObject, INotifyPropertyChanged
    {
        /// <summary>
        /// 依靠这个判断语法类型
        ///     <list type="bullet">
        ///         <item><see cref="IStName"/></item>
        ///         <item><see cref="IStDataTypePointer"/></item>
        ///         <item><see cref="IStDataTypeArray"/></item>
        ///     </list>
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Turns the parsed type into the model type used for size and C generation.
        /// </summary>
        ICsDataType ToCsDataType();
        
    }
}
