/*
 * Represents one selectable entry in an export dialog: a fixed kind, the owning export group, the
 * object to export and a flag saying whether to export it. Parent, IsExport and Data each pass
 * through a protected setter that stores the value and then raises PropertyChanged with the
 * property's name, so bound UI refreshes. Name derives a display caption from whatever Data
 * currently holds. Dispose clears Parent and Data through those same setters, so listeners get
 * change notifications then too.
 */
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.ComponentModel;

namespace Draverio.Dialogs.Projects.Exports
{
    /// <summary>
    /// 导出项目。
    /// 记录每一个导出项的相关信息。
    /// </summary>
    public class ExportItem : IExportItem, IDisposable, INotifyPropertyChanged
    {
        private Enum_ExportItem e;
        protected ExportType parent;
        private bool isexport;
        private object data;

        /// <summary>
        /// The kind is fixed here; parent and data go through their setters, which raise
        /// PropertyChanged, though no handler can be attached yet during construction.
        /// </summary>
        public ExportItem(Enum_ExportItem _e, ExportType _parent, object? _data)
        {
            e = _e;

            Parent = _parent;
            Data = _data;
        }

        public void Dispose()
        {
            Parent = null;
            Data = null;
        }

        /// <summary>
        /// 项目类型。
        /// </summary>
        public Enum_ExportItem E { get => e; }
        /// <summary>
        /// 母类。
        /// </summary>
        public ExportType Parent { get => parent; set => _SetParent(value); }
        /// <summary>
        /// The setter casts to ExportType, so passing an IExportType of any other class throws
        /// InvalidCastException.
        /// </summary>
        IExportType IExportItem.Parent
        {
            get => Parent;
            set => Parent = (ExportType)value;
        }
        /// <summary>
        /// 是否需要导出此项。
        /// </summary>
        public bool IsExport { get => isexport; set => _SetIsExport(value); }
        /// <summary>
        /// 数据项。
        /// </summary>
        public object Data { get => data; set => _SetData(value); }
        /// <summary>
        /// 数据项中绑定的名字。
        /// 用于表现到UI中。
        /// </summary>
        public string Name
        {
            get
            {
                // Default-table items are checked first. Their value tables show a fixed tab
                // caption rather than the table's own name, which the checks below would return.
                if (e == Enum_ExportItem.DefaultTable)
                {
                    if (Data is IValElemList el)
                        return Common.Properties.Resources.ValElemTab_Base;
                    if (Data is IValInitList il)
                        return Common.Properties.Resources.ValInitTab_Default;
                    if (Data is IValMoniList ml)
                        return Common.Properties.Resources.ValMoniTab_Default;
                }

                // Ladders and function blocks report their own names.
                if (Data is ILad lad)
                    return lad.Name;
                if (Data is Common.Programs.FuncBlocks.IFuncBlock func)
                    return func.Name;

                // Reached for value tables that are not default-table items, or for a
                // default-table item holding no table, so a table's own name shows here; for
                // example an IValInitList under DefaultTable yields the default init tab caption,
                // but under any other kind yields its Name.
                if (Data is IValElemList vel)
                    return vel.Name;
                if (Data is IValInitList vil)
                    return vil.Name;
                if (Data is IValMoniList vml)
                    return vml.Name;

                if (Data is Common.Programs.Values.IValPathItem pi)
                    return pi.Name;

                // Any other object falls back to ToString, and a null Data yields null.
                return Data?.ToString();
            }
        }

        protected void _SetParent(ExportType value)
        {
            parent = value;

            IvProp(nameof(Parent));
        }
        protected void _SetIsExport(bool value)
        {
            isexport = value;

            IvProp(nameof(IsExport));
        }
        protected void _SetData(object value)
        {
            data = value;

            IvProp(nameof(Data));
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given property name; nothing happens when no handler is
        /// attached.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
