/*
 * View model for one value-monitor tab, built either for a system (OldList null) or around an
 * existing monitor list. Mutating methods change the underlying ValMoniList, raise PropertyChanged
 * for List so bindings reread it, and call NoticeModify. It also holds the ValMoniExcel control
 * currently bound to it. Replacing that control saves the outgoing grid's visible rect and applies
 * the saved top-left to the incoming one. Create(IValStore), Create(IEnumerable) and
 * InsertAtSelection cast OldList to ValMoniList without checking, so they need a tab built from
 * such a list.
 */
using Draverio.Common;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.ValLists.ValMonis
{
    public class ValMoniTabItem : IValMoniTabItem, INotifyPropertyChanged, IDisposable, IMVirtualTabItem
    {
        /// <summary>
        /// Tab kind; the Default kind takes its display text from a resource instead of the list
        /// name.
        /// </summary>
        private Enum_ValMoniTabItem e;
        private IValMoniSystem system;
        private IValMoniList oldlist;

        private ValMoniExcel excelview;

        public ValMoniTabItem(Enum_ValMoniTabItem _e, IValMoniSystem _system)
        {
            e = _e;
            system = _system;
            oldlist = null;
        }

        public ValMoniTabItem(Enum_ValMoniTabItem _e, IValMoniList _oldlist)
        {
            e = _e;
            // The system is the list's Parent, or null when no list is given.
            system = _oldlist?.Parent;
            oldlist = _oldlist;
        }


        /// <summary>
        /// Drops the system and list references; the bound view reference and saved offset are
        /// kept.
        /// </summary>
        public void Dispose()
        {
            system = null;
            oldlist = null;
        }


        /// <summary>
        /// Text is chosen in order: the resource text for the Default kind, then the list's name,
        /// then object.ToString, which gives the type's full name.
        /// </summary>
        public override string ToString()
        {
            if (e == Enum_ValMoniTabItem.Default)
            {
                return Resources.ValElemTab_Base;
            }

            if (oldlist != null)
            {
                return oldlist.Name;
            }

            return base.ToString();
        }


        public Enum_ValMoniTabItem E => e;

        public IValMoniSystem System => system;

        public IValMoniList OldList => oldlist;

        /// <summary>
        /// Each read creates a new wrapper, or an empty List when there is no list. Items added to
        /// that empty List are not stored anywhere. Raising PropertyChanged for List makes bindings
        /// fetch a fresh instance.
        /// </summary>
        public IList<IValMoniItem> List => oldlist != null ? new Common.Collection.QListFace<IValMoniItem>(oldlist) : new List<IValMoniItem>();

        public ValMoniExcel ExcelView
        {
            get { return excelview; }
            set { _SetExcelView(value); }
        }

        /// <summary>
        /// Last visible rect of a bound grid, stored when the view is replaced; only X and Y are
        /// applied back. Null until a view is first detached.
        /// </summary>
        private Common.Maths.IntRect? lastoffset;


        /// <summary>
        /// Accepts only ValMoniExcel elements.
        /// </summary>
        public bool Assert(UIElement ue)
        {
            if (!(ue is ValMoniExcel)) { return false; }
            return true;
        }


        /// <summary>
        /// Order matters: the save must read the outgoing view and the load must move the incoming
        /// one. Swapping these steps would apply the old offset to the old grid.
        /// </summary>
        protected void _SetExcelView(ValMoniExcel value)
        {
            SaveExcelOffset();

            excelview = value;
            IvProp(nameof(ExcelView));

            LoadExcelOffset();
        }


        /// <summary>
        /// Called from the grid's Created event with the column header as propname. The item stays
        /// read-only while one field is filled from text, then becomes editable before it is added.
        /// An unmatched header leaves a blank item. A DataType text that matches no entry's
        /// ToString sets DataType to null. Returns null when OldList is not a ValMoniList.
        /// </summary>
        public object Create(string propname, string text)
        {
            if (!(oldlist is ValMoniList)) { return null; }
            var l = (ValMoniList)oldlist;
            var it = new ValMoniItem(l);

            it.IsReadOnly = true;

            if (propname.Equals(Resources.ValMoniExcel_Address))
            {
                it.Name = text;
            }

            if (propname.Equals(Resources.ValMoniExcel_SetValue))
            {
                it.SetValue = text;
            }

            if (propname.Equals(Resources.ValMoniExcel_DataType))
            {
                it.DataType = it.DataTypes.FirstOrDefault((IValDataType dt) => dt.ToString().Equals(text));
            }

            it.IsReadOnly = false;
            ((ValMoniList)oldlist).Add(it);
            IvProp(nameof(List));

            App.MC.Pro?.NoticeModify();

            return it;
        }


        public void Create(IValStore store)
        {
            ((ValMoniList)(oldlist)).Create(store);
            IvProp(nameof(List));

            App.MC.Pro?.NoticeModify();
        }


        /// <summary>
        /// Observation is turned off for the bulk add and then restored to its previous value, so
        /// only one List notification is raised at the end.
        /// </summary>
        public void Create(IEnumerable<IValStore> stores)
        {
            var l = (ValMoniList)(oldlist);
            bool o = l.IsListObserved;

            l.IsListObserved = false;
            foreach (var item in stores)
            {
                l.Create(item);
            }
            l.IsListObserved = o;

            IvProp(nameof(List));

            App.MC.Pro?.NoticeModify();
        }


        /// <summary>
        /// Accepts only existing positions 0 to Count-1, so this never appends. With 3 items, id 3
        /// is ignored.
        /// </summary>
        public void InsertAt(int id)
        {
            if (oldlist is ValMoniList)
            {
                ValMoniList l = (ValMoniList)oldlist;

                if (id < 0) { return; }
                if (id >= l.Items.Count()) { return; }

                var it = new ValMoniItem(l);
                l.Insert(id, it);

                IvProp(nameof(List));

                App.MC.Pro?.NoticeModify();
            }
        }

        /// <summary>
        /// Needs a bound view because the insert position comes from the grid selection.
        /// </summary>
        public void InsertAtSelection(IEnumerable<IValStore> stores)
        {
            if (ExcelView == null) { return; }

            var l = (ValMoniList)(oldlist);
            bool o = l.IsListObserved;
            int ind = ExcelView.UI_DataGrid.SelectedRect.Y;

            // A negative or too large row falls back to the end of the list.
            if (ind < 0 || ind > l.Items.Count)
            {
                ind = l.Count;
            }

            l.IsListObserved = false;
            l.InsertRange(ind, stores);
            l.IsListObserved = o;

            IvProp(nameof(List));

            // Moves the selection to column 0 of the row just after the inserted block. For
            // example, selected row 2 with 3 stores inserts rows 2 to 4 and selects row 5.
            ExcelView.UI_DataGrid.Select(0, ind + stores.Count());

            App.MC.Pro?.NoticeModify();
        }

        public void Remove(IEnumerable<IValMoniItem> items)
        {
            if (items == null) { return; }

            if (oldlist is ValMoniList)
            {
                ValMoniList l = (ValMoniList)oldlist;
                // Each element is cast to ValMoniItem during the loop.
                foreach (ValMoniItem item in items)
                {
                    l.Remove(item);
                }

                IvProp(nameof(List));

                App.MC.Pro?.NoticeModify();
            }
        }

        /// <summary>
        /// Only forces bindings to reread List; it does not change the list.
        /// </summary>
        public void Update()
        {
            IvProp(nameof(List));
        }


        /// <summary>
        /// Does nothing while no view is bound, so the previous offset is kept.
        /// </summary>
        protected void SaveExcelOffset()
        {
            if (excelview == null) { return; }

            lastoffset = excelview.UI_DataGrid.GetVisibleRect();
        }

        protected void LoadExcelOffset()
        {
            if (excelview == null) { return; }
            if (lastoffset == null) { return; }

            excelview.UI_DataGrid.SetLeftTop(lastoffset.Value.X, lastoffset.Value.Y);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
