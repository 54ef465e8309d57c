/*
 * IPrintType enumerates IPrintItem entries holding a settable Parent, an IsExport flag and untyped
 * Data. Unlike their export and import counterparts, neither interface is disposable or
 * change-notifying.
 */
using System.Collections.Generic;

using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Dialogs.Printers
{
    public interface IPrintItem
    {
        Enum_PrintItem E { get; }
        IPrintType Parent { get; set; }

        bool IsExport { get; set; }
        object Data { get; set; }
        string Name { get; }
    }
    public interface IPrintType
    {
        Enum_PrintType E { get; }

        IEnumerable<IPrintItem> Items { get; }
    }
}
