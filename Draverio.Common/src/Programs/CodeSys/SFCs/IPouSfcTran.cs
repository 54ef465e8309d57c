/*
 * SFC transition that keeps its firing condition as text in Condition.
 */
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.SFCs
{
    public interface IPouSfcTran : IPouSfcObj, INotifyPropertyChanged
    {
        string Condition { get; set; }

    }
}
