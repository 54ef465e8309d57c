/*
 * Groups the export items of one export category and owns them. ToString gives the category's
 * localized label for display, and Dispose disposes every item before dropping the list. The
 * interface view of Items is a lazy cast over the same list, so items added later show up in it.
 */
using Draverio.Common;
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Dialogs.Projects.Exports
{
    public class ExportType : IExportType, IDisposable
    {
        Enum_ExportType e;

        List<ExportItem> items;

        public ExportType(Enum_ExportType _e)
        {
            e = _e;
            items = new List<ExportItem>();
        }

        public void Dispose()
        {
            if (items != null)
            {
                foreach (ExportItem item in items)
                {
                    item.Dispose();
                }
            }
            items?.Clear();
            items = null;
        }

        /// <summary>
        /// Any enum value not listed falls back to object.ToString, which is the type name.
        /// </summary>
        public override string ToString()
        {
            switch (e)
            {
                case Enum_ExportType.Program: return Resources.Export_Program;
                case Enum_ExportType.FuncBlock: return Resources.Export_FuncBlock;
                case Enum_ExportType.ValElemList: return Resources.Export_ElemList;
                case Enum_ExportType.ValInitList: return Resources.Export_InitList;
                case Enum_ExportType.ValMoniList: return Resources.Export_MoniList;
                case Enum_ExportType.Chart: return Resources.Export_Chart;
                case Enum_ExportType.Interaction: return Resources.Export_Interaction;
                default: return base.ToString();
            }
        }

        public Enum_ExportType E
        {
            get { return e; }
        }

        public IList<ExportItem> Items
        {
            get { return items; }
        }

        IEnumerable<IExportItem> IExportType.Items
        {
            // Cast is lazy and re-reads the list each time it is enumerated.
            get { return Items.Cast<IExportItem>(); }
        }
    }
}
