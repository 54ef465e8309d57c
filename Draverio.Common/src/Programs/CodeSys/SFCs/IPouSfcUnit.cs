/*
 * SFC step with an initial flag and a name. It holds its actions as list items and edits child
 * objects by index.
 */
using Draverio.Common.Collection;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.SFCs
{
    public interface IPouSfcUnit : IPouSfcObj, INotifyPropertyChanged, IQList<IPouSfcAction>
    {
        bool IsInitial { get; set; }

        string Name { get; set; }

        
        int IndexOf(IPouSfcObj obj);

        void Insert(int index, IPouSfcObj obj);

        void Remove(IPouSfcObj obj);

        void RemoveRange(int start, int count);

        void Replace(int index, IPouSfcObj obj);

    }
}
