/*
 * Groups export items under one export category, giving a localized caption through ToString and
 * an item list that dialogs fill in. The IExportType.Items view wraps the same list with a lazy
 * Cast, so it reflects items added later. Dispose disposes every item, empties the list and drops
 * it.
 */
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Dialogs.Projects.Exports
{
    /// <summary>
    /// 导出项目。
    /// 用于表现导出项的基本信息。
    /// </summary>
    public class ExportType : IExportType, IDisposable
    {
        private Enum_ExportType e;
        private List<ExportItem> items;

        public ExportType(Enum_ExportType _e)
        {
            e = _e;
            items = new List<ExportItem>();
        }

        /// <summary>
        /// After Dispose, Items returns null, so the group can't be used further.
        /// </summary>
        public void Dispose()
        {
            if (items != null)
                foreach (var i in items)
                    i.Dispose();

            items?.Clear();
            items = null;
        }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_ExportType.Program: return Resources.Export_Program;
                case Enum_ExportType.FuncBlock: return Resources.Export_FuncBlock;
                case Enum_ExportType.ElemList: return Resources.Export_ElemList;
                case Enum_ExportType.InitList: return Resources.Export_InitList;
                case Enum_ExportType.MoniList: return Resources.Export_MoniList;
                case Enum_ExportType.Chart: return Resources.Export_Chart;
                case Enum_ExportType.Interaction: return Resources.Export_Interaction;
                // Categories not covered here fall back to object.ToString, which gives the type's
                // full name.
                default: return base.ToString();
            }
        }

        /// <summary>
        /// 项目类型。
        /// </summary>
        public Enum_ExportType E { get => e; }
        /// <summary>
        /// 导出项列表。
        /// </summary>
        public IList<ExportItem> Items { get => items; }

        /// <summary>
        /// Because Items is null after Dispose, enumerating this view then throws
        /// ArgumentNullException from Cast.
        /// </summary>
        IEnumerable<IExportItem> IExportType.Items => Items.Cast<IExportItem>();
    }
}
