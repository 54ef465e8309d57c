/*
 * Mirrors the export contracts for imports: an IImportType enumerates IImportItem children, each
 * with a settable Parent, an IsImport flag and untyped Data. Unlike IExportType, the type side is
 * not disposable, and it adds three read-only Can flags and a DefaultCreateName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Draverio.Extensions.Interfaces;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Dialogs.Imports
{
    public interface IImportItem :
        IDisposable,
        INotifyPropertyChanged
    {
        Enum_ImportItem E { get; }
        IImportType Parent { get; set; }

        bool IsImport { get; set; }
        object Data { get; set; }
        string Name { get; }
    }
    public interface IImportType
    {
        Enum_ImportType E { get; }

        IEnumerable<IImportItem> Items { get; }
        
        bool CanCreate { get; }
        bool CanAddInExist { get; }
        bool CanKeepOrigin { get; }
        string DefaultCreateName { get; }
    }
}
