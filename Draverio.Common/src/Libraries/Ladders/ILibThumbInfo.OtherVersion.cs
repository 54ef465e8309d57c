/*
 * Holds settable fields for one thumb record: an Enum_LibThumbInfo value, DataOffset, TargetName,
 * an IValBaseType Bas and Block. Clone yields another ILibThumbInfo, and ILibLad keeps these in
 * its two lists.
 */
using System.ComponentModel;

using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Files.Headers;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Libraries.Ladders
{
    public interface ILibThumbInfo :
        INotifyPropertyChanged
    {
        Enum_LibThumbInfo E { get; set; }

        int DataOffset { get; set; }
        string TargetName { get; set; }
        IValBaseType Bas { get; set; }
        int Block { get; set; }

        ILibThumbInfo Clone();
    }
}
