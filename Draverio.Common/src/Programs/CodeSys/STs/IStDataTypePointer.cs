/*
 * Pointer type syntax whose To property gives the pointed-to type.
 */
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// 数据类型：指针
    /// </summary>
    public interface IStDataTypePointer : IStDataType, IStObject, INotifyPropertyChanged
    {
        IStDataType To { get; }

    }
}
