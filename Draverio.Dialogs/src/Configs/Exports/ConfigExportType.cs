/*
 * Groups ConfigExportItems under one export type and exposes them both as a typed list and through
 * IExportType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Dialogs.Exports;

namespace Draverio.Dialogs.Configs.Exports
{
    public class ConfigExportType : IExportType, IDisposable
    {
        private Enum_ExportType e;
        private List<ConfigExportItem> items;

        public ConfigExportType(Enum_ExportType _e)
        {
            this.e = _e;
            this.items = new List<ConfigExportItem>();
        }
        /// <summary>
        /// Disposes every item, then drops the list; afterwards Items returns null and the
        /// IExportType view throws, since Cast gets null.
        /// </summary>
        public void Dispose()
        {
            if (this.items != null) foreach (ConfigExportItem item in this.items) item.Dispose();
            this.items?.Clear();
            this.items = null;
        }

        /// <summary>
        /// Returns the base result, the type's full name.
        /// </summary>
        public override string ToString() { return base.ToString(); }

        public Enum_ExportType E { get { return this.e; } }
        public IList<ConfigExportItem> Items { get { return this.items; } }
        IEnumerable<IExportItem> IExportType.Items { get { return this.items.Cast<IExportItem>(); } }
    }
}
