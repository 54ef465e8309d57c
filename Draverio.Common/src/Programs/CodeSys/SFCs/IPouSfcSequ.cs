/*
 * Ordered list of SFC objects edited by index: insert, replace, remove and range removal, plus
 * GetRange to take out a sub-sequence and a Contains check limited to a start and count.
 * IndexOfAncestor gives an index for an object that may sit deeper than a direct child.
 */
using Draverio.Common.Collection;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.SFCs
{

    public interface IPouSfcSequ : IPouSfcObj, INotifyPropertyChanged, IQList<IPouSfcObj>
    {
        int IndexOf(IPouSfcObj obj);

        void Insert(int index, IPouSfcObj obj);

        void Replace(int index, IPouSfcObj obj);

        void Remove(IPouSfcObj obj);

        void RemoveRange(int start, int count);


        IPouSfcSequ GetRange(int start, int count);

        bool Contains(IPouSfcObj obj, int start, int count);

        int IndexOfAncestor(IPouSfcObj obj);
    }

}
