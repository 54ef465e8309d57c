/*
 * Groups ILibFunc entries by extending IQList<ILibFunc> under a settable ILibrary owner, with a
 * name, a path and two entry-name strings. It raises notifications both before and after a
 * property changes.
 */
using System;
using System.ComponentModel;

using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Files.Headers;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Libraries.FuncBlocks
{
    public interface ILibFuncBlock :
        IQList<ILibFunc>,
        IDisposable,
        INotifyPropertyChanging,
        INotifyPropertyChanged
    {
        ILibrary Parent { get; set; }

        string Name { get; set; }
        string Path { get; set; }
        string CallmEntryName { get; set; }
        string Callm8EntryName { get; set; }
    }
}
