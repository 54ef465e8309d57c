/*
 * Wraps one importable object with its kind, the import group that owns it, and an import flag,
 * and reports changes so bound views can refresh. The Parent, IsImport and Data setters all go
 * through protected _Set methods, which store the field and then raise PropertyChanged with the
 * property name. E is fixed at construction. Name takes the payload's own Name when it is one of
 * five known interfaces, and otherwise its ToString.
 */
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.Dialogs.Projects.Imports
{
    public class ImportItem : IImportItem, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        private Enum_ImportItem e;
        protected ImportType parent;
        private bool isimport;
        private object data;

        // 初期化
        public ImportItem(Enum_ImportItem _e, ImportType _parent, object _data)
        {
            this.e = _e;
            // The properties are assigned through their setters, so PropertyChanged is raised here
            // too, but no handler can be attached yet, so nobody is notified.
            this.Parent = _parent;
            this.Data = _data;
        }

        // 破棄
        public void Dispose()
        {
            // Clearing through the setters raises PropertyChanged for Parent and then Data, so
            // listeners that are still attached see the release.
            this.Parent = null;
            this.Data = null;
        }

        // トストリング
        public override string ToString()
        {
            return this.Name;
        }

        public Enum_ImportItem E
        {
            get
            {
                return this.e;
            }
        }

        public ImportType Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this._SetParent(value);
            }
        }
        IImportType IImportItem.Parent
        {
            get
            {
                return this.Parent;
            }
            set
            {
                // This is a hard cast, so an IImportType that is not an ImportType throws
                // InvalidCastException, while null passes through as null.
                this.Parent = (ImportType)value;
            }
        }

        public bool IsImport
        {
            get
            {
                return this.isimport;
            }
            set
            {
                this._SetIsImport(value);
            }
        }

        public object Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this._SetData(value);
            }
        }

        public string Name
        {
            get
            {
                // The checks run in this order and the first match wins, so a payload implementing
                // several of these interfaces reports its IFuncBlock name first; a null Data falls
                // through to null.
                if (this.Data is IFuncBlock) return ((IFuncBlock)this.Data).Name;
                if (this.Data is IValElemList) return ((IValElemList)this.Data).Name;
                if (this.Data is IValInitList) return ((IValInitList)this.Data).Name;
                if (this.Data is IValMoniList) return ((IValMoniList)this.Data).Name;
                if (this.Data is IValPathItem) return ((IValPathItem)this.Data).Name;
                return this.Data?.ToString();
            }
        }

        // 親の変更
        protected void _SetParent(ImportType value)
        {
            // The field is stored before the event, so handlers read the new value; the event
            // fires even when the value has not changed.
            this.parent = value;
            this.IvProp("Parent");
        }

        // インポートの有無の変更
        protected void _SetIsImport(bool value)
        {
            this.isimport = value;
            this.IvProp("IsImport");
        }

        // データの変更
        protected void _SetData(object value)
        {
            this.data = value;
            this.IvProp("Data");
        }

        // プロパティ変更イベント
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        // プロパティ変更イベント発行
        protected void IvProp(string name)
        {
            // With no subscribers the null-conditional call skips raising, so setters are cheap
            // before anything binds.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
