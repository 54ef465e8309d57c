/*
 * One selectable entry in an export list. It holds its kind, the ExportType that owns it, the
 * IsExport flag and the object to export. Every setter goes through a _Set method that stores the
 * value and raises PropertyChanged with the property name, so bound views follow the changes. Name
 * builds display text from the runtime type of Data.
 */
using Draverio.Common;
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using System;
using System.ComponentModel;

namespace Draverio.Dialogs.Projects.Exports
{
    public class ExportItem : IExportItem, IDisposable, INotifyPropertyChanged
    {
        Enum_ExportItem e;

        /// <summary>
        /// 类型
        /// </summary>
        protected ExportType parent;
        /// <summary>
        /// 是否是被导出项
        /// </summary>
        bool isexport;
        /// <summary>
        /// 目标数据
        /// </summary>
        object data;

        /// <summary>
        /// Parent and Data are assigned through their setters, but no handler can be attached yet.
        /// IsExport starts false.
        /// </summary>
        public ExportItem(Enum_ExportItem _e, ExportType _parent, object _data)
        {
            e = _e;
            Parent = _parent;
            Data = _data;
        }

        /// <summary>
        /// Clears both references through their setters, so any listener still attached gets Parent
        /// and Data notifications with null values.
        /// </summary>
        public void Dispose()
        {
            Parent = null;
            Data = null;
        }

        public Enum_ExportItem E
        {
            get { return e; }
        }

        public ExportType Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }

        IExportType IExportItem.Parent
        {
            get { return Parent; }
            // The cast throws InvalidCastException for an IExportType that is not an ExportType;
            // null passes through.
            set { Parent = (ExportType)value; }
        }

        public bool IsExport
        {
            get { return isexport; }
            set { _SetIsExport(value); }
        }

        public object Data
        {
            get { return data; }
            set { _SetData(value); }
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name
        {
            get
            {
                // 表格（基本类型）
                if (e == Enum_ExportItem.TypeList)
                {
                    if (Data is IValElemList) return Resources.ValElemTab_Base;
                    if (Data is IValInitList) return Resources.ValInitTab_Default;
                    if (Data is IValMoniList) return Resources.ValMoniTab_Default;
                }

                // The checks run in order and the first matching interface wins. Anything
                // unmatched falls back to ToString, and null Data gives a null name.
                if (Data is ILad) return ((ILad)Data).Name;
                if (Data is IFuncBlock) return ((IFuncBlock)Data).Name;
                if (Data is IValElemList) return ((IValElemList)Data).Name;
                if (Data is IValInitList) return ((IValInitList)Data).Name;
                if (Data is IValMoniList) return ((IValMoniList)Data).Name;
                if (Data is IValPathItem) return ((IValPathItem)Data).Name;
                return Data?.ToString();
            }
        }

        protected void _SetParent(ExportType value)
        {
            // Notifies even when the value is unchanged.
            parent = value;
            IvProp("Parent");
        }

        protected void _SetIsExport(bool value)
        {
            isexport = value;
            IvProp("IsExport");
        }

        protected void _SetData(object value)
        {
            data = value;
            IvProp("Data");
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
