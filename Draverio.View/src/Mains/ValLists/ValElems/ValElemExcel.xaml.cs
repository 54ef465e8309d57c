/*
 * User control that lists variable elements in an MDataGrid bound to a ValElemTabItem through
 * DataContext. On each DataContext change it links itself as the tab item's ExcelView and allows
 * menu editing only for User tabs. Rows typed into the grid are built by the tab item's Create. A
 * label edit is captured between EditStart and EditEnd and turned into a whole-range text replace.
 * Grid commands run on the user list's items, and the program is then told it was modified.
 */
using static Draverio.Common.App;
using Draverio.Common.Maths;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Core.Programs.Values;
using Draverio.View.Mains.Finds;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.ValLists.ValElems
{
    /// <summary>
    /// 在籍データエクセル ユーザーコントロール
    /// </summary>
    public partial class ValElemExcel : UserControl
    {
        private MDataGridColumn showvaluecolumn;                // 実値列
        private MDataGridColumn setvaluecolumn;                 // 設定値列
        /// <summary>
        /// Set in MDataGrid_EditStart so that MDataGrid_EditEnd can compare it with the edited
        /// label.
        /// </summary>
        private string oldlabel;                                // 変更前のラベル

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ValElemExcel()
        {
            // InitializeComponent loads the XAML resources, so it must run before the FindResource
            // lookups; FindResource throws on a missing key, and `as` yields null if the resource
            // is not an MDataGridColumn.
            InitializeComponent();
            // 列情報
            showvaluecolumn = this.FindResource("ShowValueColumn") as MDataGridColumn;
            setvaluecolumn = this.FindResource("SetValueColumn") as MDataGridColumn;
        }

        /// <summary>
        /// 在籍タブアイテムの取得
        /// </summary>
        public ValElemTabItem TabItem
        {
            get
            {
                // Returns null whenever DataContext is not a ValElemTabItem, which is why callers
                // use the null-conditional operator.
                if (!(DataContext is ValElemTabItem))
                    return null;
                return (ValElemTabItem)DataContext;
            }
        }

        /// <summary>
        /// 実値データの取得
        /// </summary>
        public MDataGridColumn ShowValueColumn
            => showvaluecolumn;

        /// <summary>
        /// 設定値データの取得
        /// </summary>
        public MDataGridColumn SetValueColumn
            => setvaluecolumn;

        /// <summary>
        /// 画面内に指定行を表示
        /// </summary>
        public void ScrollIntoView(int index)
        {
            UI_DataGrid.Select(1, index);
            UI_DataGrid.SelectIntoView();
        }

        /// <summary>
        /// 画面内に指定行を表示
        /// </summary>
        public void ScrollIntoCenter(int index)
        {
            UI_DataGrid.Select(1, index);
            UI_DataGrid.SelectIntoCenter();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                // The old tab item is detached before the new one is attached, so a tab item
                // refers to this view only while it is the DataContext.
                if (e.OldValue is ValElemTabItem)
                    ((ValElemTabItem)e.OldValue).ExcelView = null;
                if (e.NewValue is ValElemTabItem)
                    ((ValElemTabItem)e.NewValue).ExcelView = this;
                // A null TabItem compares unequal to User, so menu editing is off when no tab item
                // is bound.
                UI_DataGrid.CanMenuEdit =
                    TabItem?.E == Common.Mains.ValLists.ValElems.Enum_ValElemTabItem.User;
            }
        }

        /// <summary>
        /// 行のデータ生成イベント
        /// </summary>
        private void MDataGrid_Created(object sender, MDataGridCreateEventArgs e)
        {
            e.NewItem = TabItem?.Create(e.Column.Header.ToString(), e.Text);
        }

        /// <summary>
        /// ラベル編集開始
        /// </summary>
        private void MDataGrid_EditStart(object sender, MDataGridEditEventArgs e)
        {
            if (!(e.Item is IValElemItem))
                return;
            var item = (IValElemItem)e.Item;
            oldlabel = item.Label;
        }

        /// <summary>
        /// ラベル編集終了
        /// </summary>
        private void MDataGrid_EditEnd(object sender, MDataGridEditEventArgs e)
        {
            if (!(e.Item is IValElemItem))
                return;
            var item = (IValElemItem)e.Item;
            var newlabel = item.Label;
            // Only a changed label on an item with Info starts a rename: editing 'A' to 'B' builds
            // a text find for 'A' and a text replace with 'B' over the All range, then passes both
            // with item.Info to ReplaceLabel.
            if (!oldlabel.Equals(newlabel)
                && item.Info != null)
            {
                // 検索定型
                var find = new FindFormat(
                    Common.Mains.Finds.Enum_FindFormat.Text,
                    oldlabel);
                // 置換定型
                var replace = new FindFormat(
                    Common.Mains.Finds.Enum_FindFormat.Text,
                    newlabel);
                // 置換変数
                var task = new Mains.Finds.ReplaceTask(
                    new FindRange(Common.Mains.Finds.Enum_FindRange.All),
                    find,
                    replace);

                MC.Pro.ReplaceLabel(item.Info, task);
            }
        }

        /// <summary>
        /// Executeイベント
        /// </summary>
        private void MDataGrid_Executed(object sender, Draverio.Common.UI.MDataGridCommandEventArgs e)
        {
            // Commands run only for user lists; with no tab item or any other list type, the event
            // is ignored.
            if (!(TabItem?.OldList is ValElemList_User userlist))
                return;
            try
            {
                // The runner works directly on userlist.Items, with a factory that builds
                // ValElemItem rows with IsNew set to false; any exception is caught and dropped,
                // and NoticeModify is then skipped.
                using (MDataGridCommandRunner<IValElemItem> runner
                    = new MDataGridCommandRunner<IValElemItem>(
                        UI_DataGrid,
                        userlist.Items,
                        () => new ValElemItem(userlist) { IsNew = false }))
                {
                    runner.Execute(e);
                    MC.Pro?.NoticeModify();
                }
            }
            catch (Exception) { }
        }
    }
}
