/*
 * Declares a two-level export model. An IExportType enumerates IExportItem children, and each
 * child holds a settable Parent back-reference, an IsExport flag and untyped Data, and raises
 * change notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Draverio.Extensions.Interfaces;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Dialogs.Exports
{
    public interface IExportItem :
        IDisposable,
        INotifyPropertyChanged
    {
        Enum_ExportItem E { get; }
        IExportType Parent { get; set; }

        bool IsExport { get; set; }
        object Data { get; set; }
        string Name { get; }
    }
    public interface IExportType :
        IDisposable
    {
        Enum_ExportType E { get; }

        IEnumerable<IExportItem> Items { get; }
    }
}
