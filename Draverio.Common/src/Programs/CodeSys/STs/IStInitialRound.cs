using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// An initial value in round brackets, made of member assignments.
    /// </summary>
    public interface IStInitialRound : IStInitialValue, IStObject, INotifyPropertyChanged
    {
        int Count { get; }
        IStInitialMember this[int id] { get; }
    }
}
