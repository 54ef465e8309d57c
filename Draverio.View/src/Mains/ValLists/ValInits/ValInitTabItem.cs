/*
 * View model for one tab of initial values: it holds an initial-value list and its system, and is
 * linked to at most one ValInitExcel at a time. Create, InsertAt and Remove change the list's
 * Items in place. After each change it raises PropertyChanged for "List", so bindings fetch a
 * fresh wrapper, and it calls NoticeModify on the program. When the attached view changes, the
 * grid's visible top-left is saved from the old view and restored into the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Properties;
using Draverio.Common.Maths;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Core;
using Draverio.Core.Programs.Values;

namespace Draverio.View.Mains.ValLists.ValInits
{
    /// <summary>
    /// 初期値タブアイテム
    /// </summary>
    public class ValInitTabItem : 
        Common.Mains.ValLists.ValInits.IValInitTabItem, 
        INotifyPropertyChanged,
        IDisposable,
        IMVirtualTabItem
    {
        private Common.Mains.ValLists.ValInits.Enum_ValInitTabItem e;   // 列挙定数
        private IValInitSystem system;                              // 初期値システム
        private IValInitList oldlist;                               // 旧リスト
        /// <summary>
        /// Assigned only through ExcelView, which wraps the assignment in the offset save and
        /// restore.
        /// </summary>
        private ValInitExcel excelview;                                 // エクセルビュー

        // エクセルビューの位置
        private IntRect? lastoffset;                                    // 前回の位置

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ValInitTabItem(Common.Mains.ValLists.ValInits.Enum_ValInitTabItem _e, IValInitSystem _system)
        {
            e = _e;
            system = _system;
            oldlist = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ValInitTabItem(Common.Mains.ValLists.ValInits.Enum_ValInitTabItem _e, IValInitList _oldlist)
        {
            e = _e;
            // The system comes from the list's Parent; with a null list, both system and oldlist
            // stay null.
            system = _oldlist?.Parent;
            oldlist = _oldlist;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // After Dispose, List returns an empty list, Create(string, string) returns null, and
            // ToString returns null for any tab but Default.
            system = null;
            oldlist = null;
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        override public string ToString()
        {
            // The Default tab shows a fixed resource title; every other tab shows its list's name.
            if (e == Common.Mains.ValLists.ValInits.Enum_ValInitTabItem.Default)
                return Common.Properties.Resources.ValInitTab_Default;
            return oldlist?.Name;
        }

        /// <summary>
        /// 列挙定数の取得
        /// </summary>
        public Common.Mains.ValLists.ValInits.Enum_ValInitTabItem E
            => e;

        /// <summary>
        /// 初期値システムの取得
        /// </summary>
        public IValInitSystem System
            => system;

        /// <summary>
        /// 旧初期値リストの取得
        /// </summary>
        public IValInitList OldList
            => oldlist;

        /// <summary>
        /// リストの取得
        /// </summary>
        public IList<IValInitItem> List
        {
            get
            {
                // Each read builds a new object: an empty List, whose changes are not kept, when
                // no list is held, otherwise a QListFace over oldlist.
                if (oldlist == null)
                    return new List<IValInitItem>();
                return new QListFace<IValInitItem>(oldlist);
            }
        }

        /// <summary>
        /// エクセルビューの取得
        /// </summary>
        public ValInitExcel ExcelView
        {
            get => excelview;
            set => _SetExcelView(value);
        }

        /// <summary>
        /// 対象UIか?
        /// </summary>
        public bool Assert(UIElement ue)
        {
            // Only ValInitExcel instances match, and null does not.
            if (!(ue is ValInitExcel))
                return false;
            return true;
        }

        /// <summary>
        /// エクセルビューの設定
        /// </summary>
        protected void _SetExcelView(ValInitExcel value)
        {
            // 位置の保存
            SaveExcelOffset();

            // エクセルビューの設定
            excelview = value;
            // The save runs on the outgoing view before the field changes, and the load runs on
            // the incoming view after it. Detaching view A stores A's rectangle and skips the
            // load; attaching B then skips the save and moves B to A's stored X and Y.
            IvProp("ExcelView");

            // 位置の設定
            LoadExcelOffset();
        }

        /// <summary>
        /// 作成イベント
        /// </summary>
        public object Create(string propname, string text)
        {
            if (oldlist == null)
                return null;
            var list = (ValInitList)oldlist;
            var item = new ValInitItem(list);
            // The grid column header picks the property that receives the typed text, by comparing
            // it with the three resource header strings; the other properties keep their defaults.
            if (propname.Equals(Common.Properties.Resources.ValInitExcel_Address))
                item.Name = text;
            if (propname.Equals(Common.Properties.Resources.ValInitExcel_SetValue))
                item.SetValue = text;
            // DataType becomes the first entry of DataTypes whose text equals the input, or null
            // when none matches.
            if (propname.Equals(Common.Properties.Resources.ValInitExcel_DataType))
                item.DataType = item.DataTypes.FirstOrDefault(dt => dt.ToString().Equals(text));
            // The new item is always appended at the end of Items, whichever column was typed in.
            list.Items.Add(item);
            IvProp("List");
            MC.Pro?.NoticeModify();
            return item;
        }

        /// <summary>
        /// 生成
        /// </summary>
        public void Create(IValStore store)
        {
            ((ValInitList)oldlist).Create(store);
            IvProp("List");
            MC.Pro?.NoticeModify();
        }
        public void Create(IEnumerable<IValStore> stores)
        {
            // Notifies once after all stores are added, not once per store.
            var list = (ValInitList)oldlist;
            foreach (var store in stores)
                list.Create(store);

            IvProp("List");
            MC.Pro?.NoticeModify();
        }
        
        /// <summary>
        /// 挿入
        /// </summary>
        public void InsertAt(int id)
        {
            if (oldlist is ValInitList list)
            {
                // Valid positions are 0 to Count - 1, so appending is rejected: with 3 items, id 0
                // inserts a blank item first and id 3 does nothing.
                if (id < 0)
                    return;
                if (id >= list.Items.Count())
                    return;
                var item = new ValInitItem(list);
                list.Items.Insert(id, item);
                IvProp("List");
                MC.Pro?.NoticeModify();
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void Remove(IEnumerable<IValInitItem> items)
        {
            if (items == null)
                return;
            // The notification fires whenever the list is a ValInitList, even when items is empty
            // or none of its entries were in the list.
            if (oldlist is ValInitList list)
            {
                foreach (var item in items)
                {
                    var vitem = (ValInitItem)item;
                    list.Items.Remove(vitem);
                }
                IvProp("List");
                MC.Pro?.NoticeModify();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
            => IvProp("List");

        /// <summary>
        /// エクセルの情報保存
        /// </summary>
        protected void SaveExcelOffset()
        {
            if (excelview == null)
                return;
            // Stores the whole visible rectangle, but LoadExcelOffset restores only its X and Y.
            lastoffset = excelview.UI_DataGrid.GetVisibleRect();
        }

        /// <summary>
        /// エクセルの情報読み込み
        /// </summary>
        protected void LoadExcelOffset()
        {
            if (excelview == null)
                return;
            // Nothing is restored until a view has been saved at least once.
            if (!lastoffset.HasValue)
                return;
            excelview.UI_DataGrid.SetLeftTop(lastoffset.Value.X, lastoffset.Value.Y);
        }

        #region INotifyPropertyChanged signal

        /// <summary>
        /// プロパティ変更イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 指定プロパティの値変更を通知
        /// </summary>
        protected void IvProp(string name)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion
    }
}
