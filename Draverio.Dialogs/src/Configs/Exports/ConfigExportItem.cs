/*
 * Represents one exportable part of the app configuration, such as colors, fonts, keys or the menu
 * bar, belonging to a ConfigExportType, with an export flag and an attached data object. Every
 * property setter goes through a _Set helper that stores the value and raises PropertyChanged, so
 * bound views follow changes.
 */
using System;
using System.ComponentModel;
using Draverio.Common;
using Draverio.Common.Dialogs.Exports;

namespace Draverio.Dialogs.Configs.Exports
{
    public class ConfigExportItem : IExportItem, IDisposable, INotifyPropertyChanged
    {
        private Enum_ExportItem e;
        protected ConfigExportType parent;
        private bool isexport;
        private object data;

        public ConfigExportItem(Enum_ExportItem _e, ConfigExportType _parent, object _data = null)
        {
            e = _e;
            this.Parent = _parent;
            this.Data = _data;
        }
        /// <summary>
        /// Detaches parent and data, which also raises PropertyChanged for both.
        /// </summary>
        public void Dispose()
        {
            this.Parent = null;
            this.Data = null;
        }

        public Enum_ExportItem E { get { return this.e; } }
        public ConfigExportType Parent
        {
            get { return this.parent; }
            set { this._SetParent(value); }
        }
        /// <summary>
        /// Setting through IExportItem casts the value, so a parent that is not a ConfigExportType
        /// throws InvalidCastException; null passes.
        /// </summary>
        IExportType IExportItem.Parent { get { return Parent; } set { this.Parent = (ConfigExportType)value; } }
        public bool IsExport
        {
            get { return this.isexport; }
            set { this._SetIsExport(value); }
        }
        public object Data
        {
            get { return this.data; }
            set { this._SetData(value); }
        }
        public string Name
        {
            get
            {
                // Those four kinds get localized resource names; any other kind falls back to its
                // enum name.
                if (this.e == Enum_ExportItem.Color) return Common.Properties.Resources.AppConfigDialog_Color;
                if (this.e == Enum_ExportItem.Font) return Common.Properties.Resources.AppConfigDialog_Font;
                if (this.e == Enum_ExportItem.Key) return Common.Properties.Resources.AppConfigDialog_Key;
                if (this.e == Enum_ExportItem.MenuBar) return Common.Properties.Resources.AppConfigDialog_MenuBar;
                return this.e.ToString();
            }
        }

        /// <summary>
        /// Each helper raises PropertyChanged even when the value is unchanged.
        /// </summary>
        protected void _SetParent(ConfigExportType value) { this.parent = value; this.IvProp("Parent"); }
        protected void _SetIsExport(bool value) { this.isexport = value; this.IvProp("IsExport"); }
        protected void _SetData(object value) { this.data = value; this.IvProp("Data"); }

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
        #endregion
    }
}
