/*
 * One remapping entry from a source address to a target address within a base type. Source and
 * Target give these as text, and TargetItem is chosen from TargetList.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IIORelinkItem : INotifyPropertyChanged
    {
        IIORelinkParams Parent { get; }
        Draverio.Common.Programs.Values.IValBaseType IOBase { get; }
        int SourceAddress { get; }
        int TargetAddress { get; }

        string Source { get; }
        string Target { get; }

        IList<IIORelinkItem> TargetList { get; }
        IIORelinkItem TargetItem { get; set; }
    }
}
