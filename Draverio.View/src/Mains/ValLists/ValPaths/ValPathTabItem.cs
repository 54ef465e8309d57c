/*
 * Wraps one IValPathList for a tab and keeps the list's parent system. Each edit method casts the
 * list to ValPathList, changes it, and then raises PropertyChanged for List so bindings read a
 * fresh snapshot. Dispose only drops both references.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using IDisposable = System.IDisposable;

namespace Draverio.View.Mains.ValLists.ValPaths
{
    public class ValPathTabItem : Common.Mains.ValLists.ValPaths.IValPathTabItem, INotifyPropertyChanged, IDisposable
    {
        public ValPathTabItem(IValPathList _oldlist)
        {
            this.system = _oldlist?.Parent;
            this.oldlist = _oldlist;
        }

        public void Dispose()
        {
            this.system = null;
            this.oldlist = null;
        }

        public override string ToString()
        {
            if (this.oldlist != null)
                return this.oldlist.Name;
            return base.ToString();
        }

        public IValPathSystem System => this.system;
        public IValPathList OldList => this.oldlist;

        /// <summary>
        /// Each read builds a new copy, so edits to the returned list do not reach the underlying
        /// list. That is why every change raises PropertyChanged for List.
        /// </summary>
        public IList<IValPathItem> List
        {
            get
            {
                if (this.oldlist == null)
                    return new List<IValPathItem>();
                return new Common.Collection.QListFace<IValPathItem>(this.oldlist).ToList();
            }
        }
        /// <summary>
        /// Adds one item and sets its Name or DataType, depending on which column-header resource
        /// text propname equals. The data type is matched by its display text; with no match,
        /// DataType is set to null.
        /// </summary>
        public void Create(string propname, string text)
        {
            // The list must be a ValPathList or null; any other type throws InvalidCastException
            // here.
            ValPathList list = (ValPathList)this.oldlist;
            if (list == null)
                return;
            ValPathItem item = new ValPathItem(list);
            if (propname.Equals(Common.Properties.Resources.ValMoniExcel_Address))
                item.Name = text;
            if (propname.Equals(Common.Properties.Resources.ValMoniExcel_DataType))
                item.DataType = item.DataTypes.FirstOrDefault(dt => dt.ToString().Equals(text));
            list.Add(item);
            this.IvProp(nameof(List));
        }
        public void Create(IValStore store)
        {
            ((ValPathList)this.oldlist).Create(store);
            this.IvProp(nameof(List));
        }
        /// <summary>
        /// Observation is switched off for the bulk add and then restored to its earlier value, not
        /// simply turned back on.
        /// </summary>
        public void Create(IEnumerable<IValStore> stores)
        {
            ValPathList list = (ValPathList)this.oldlist;
            bool observed = list.IsListObserved;
            list.IsListObserved = false;
            foreach (var store in stores)
                list.Create(store);
            list.IsListObserved = observed;
            this.IvProp(nameof(List));
        }
        /// <summary>
        /// Only indexes of existing items are accepted. id equal to the count is rejected, so this
        /// cannot append.
        /// </summary>
        public void InsertAt(int id)
        {
            if (this.oldlist is ValPathList list)
            {
                if (id < 0)
                    return;
                if (id >= list.Items.Count())
                    return;
                ValPathItem item = new ValPathItem(list);
                list.Insert(id, item);
                this.IvProp(nameof(List));
            }
        }
        public void Remove(IValPathItem item)
        {
            this.Remove(new[] { item });
        }
        public void Remove(IEnumerable<IValPathItem> items)
        {
            if (items == null)
                return;
            if (this.oldlist is ValPathList list)
            {
                // The foreach casts each element to ValPathItem.
                foreach (ValPathItem item in items)
                    list.Remove(item);
                this.IvProp(nameof(List));
            }
        }
        public void Update()
        {
            this.IvProp(nameof(List));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private IValPathSystem system;
        private IValPathList oldlist;
    }
}
