/*
 * ST REPEAT loop with its Condition and its body statements as list items.
 */
using Draverio.Common.Collection;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    public interface IStRepeat : IStObject, INotifyPropertyChanged, IQList<IStObject>
    {
        IStObject Condition { get; set; }

    }
}
