using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// An initial value in square brackets: the initial values of the array elements in order.
    /// </summary>
    public interface IStInitialArray : IStInitialValue, IStObject, INotifyPropertyChanged
    {
        int Count { get; }
        IStInitialValue this[int id] { get; }
    }
}
