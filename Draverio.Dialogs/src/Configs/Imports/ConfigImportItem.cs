/*
 * Represents one checkable entry under an import category. It holds an import kind, the owning
 * ConfigImportType, an arbitrary data object and an IsImport flag. Every settable property writes
 * through a protected setter that stores the value and then raises PropertyChanged with the
 * property's name, so bound views refresh. The explicit IImportItem.Parent casts the interface's
 * IImportType to the concrete type. Dispose clears Parent and Data through those same setters.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using System;
using System.ComponentModel;
using Draverio.Common.Properties;
using c = Draverio.Common.Dialogs.Imports;

namespace Draverio.Dialogs.Configs.Imports
{
    /// <summary>
    /// インポートの項目
    /// </summary>
    public class ConfigImportItem : Draverio.Common.Dialogs.Imports.IImportItem, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigImportItem(c.Enum_ImportItem _e, ConfigImportType _parent, object _data = null)
        {
            // The kind is stored directly because it has no setter.
            this.e = _e;
            // Parent and Data go through their setters, but no event fires here, because nothing
            // can subscribe before the constructor returns.
            this.Parent = _parent;
            this.Data = _data;
        }

        /// <summary>
        /// 片付け
        /// </summary>
        public void Dispose()
        {
            // Only the references are dropped, and listeners are told about both. E and IsImport
            // keep their values.
            this.Parent = null;
            this.Data = null;
        }

        /// <summary>
        /// 文字列
        /// </summary>
        public override string ToString()
        {
            // List controls that call ToString show the same localized text as Name.
            return this.Name;
        }

        //--------------------------------------------------------------------------
        
        /// <summary> 種類 </summary>
        public c.Enum_ImportItem E { get { return this.e; } }
        /// <summary> 親 </summary>
        public ConfigImportType Parent { get { return this.parent; } set { this._SetParent(value); } }
        /// <summary> 親種類 </summary>
        c.IImportType c.IImportItem.Parent { get { return this.Parent; } set { this.Parent = (ConfigImportType)value; } }
        /// <summary> インポートを行うかどうか </summary>
        public bool IsImport { get { return this.isimport; } set { this._SetIsImport(value); } }
        /// <summary> データ </summary>
        public object Data { get { return this.data; } set { this._SetData(value); } }
        /// <summary> 名前 </summary>
        public string Name
        {
            get
            {
                // The four AppConfig kinds and CurrentProgram have localized names. Every other
                // kind shows its enum name.
                if (this.e == c.Enum_ImportItem.Color) { return Resources.AppConfigDialog_Color; }
                else if (this.e == c.Enum_ImportItem.Font) { return Resources.AppConfigDialog_Font; }
                else if (this.e == c.Enum_ImportItem.Key) { return Resources.AppConfigDialog_Key; }
                else if (this.e == c.Enum_ImportItem.MenuBar) { return Resources.AppConfigDialog_MenuBar; }
                else if (this.e == c.Enum_ImportItem.CurrentProgram) { return Resources.FindRange_Current; }
                return this.e.ToString();
            }
        }

        /// <summary> 親 </summary>
        protected void _SetParent(ConfigImportType value)
        {
            // None of the setters compare old and new values, so assigning the same value still
            // raises PropertyChanged.
            this.parent = value;
            // The name string must match the public property's name exactly, or bindings on Parent
            // won't refresh.
            this.IvProp("Parent");
        }
        /// <summary> インポートを行うかどうか </summary>
        protected void _SetIsImport(bool value)
        {
            this.isimport = value;
            this.IvProp("IsImport");
        }
        /// <summary> データ </summary>
        protected void _SetData(object value)
        {
            this.data = value;
            this.IvProp("Data");
        }
        /// <summary> 種類 </summary>
        private c.Enum_ImportItem e;
        /// <summary> 親 </summary>
        protected ConfigImportType parent;
        /// <summary> インポートを行うかどうか </summary>
        private bool isimport;
        /// <summary> データ </summary>
        private object data;

        //==========================================================================

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for one named property, and does nothing while no handler is
        /// attached.
        /// </summary>
        protected void IvProp(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        //==========================================================================
    }
}
