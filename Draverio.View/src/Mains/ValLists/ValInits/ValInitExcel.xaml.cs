/*
 * User control that edits an initial-value list in an MDataGrid bound to a ValInitTabItem through
 * DataContext. It registers itself as the tab item's ExcelView whenever DataContext changes. It
 * lets the tab item build rows typed into the grid, and runs grid commands on the list's items
 * before it reports a modification to the program.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Maths;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Core.Programs.Values;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.ValLists.ValInits
{
    /// <summary>
    /// ValInitExcel.xaml の相互作用ロジック
    /// </summary>
    public partial class ValInitExcel : UserControl
    {
        public ValInitExcel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// タブアイテムの取得
        /// </summary>
        public ValInitTabItem TabItem
        {
            get
            {
                if (!(DataContext is ValInitTabItem))
                    return null;
                return (ValInitTabItem)DataContext;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                // Setting ExcelView on a tab item saves this grid's visible position into the
                // outgoing item and restores the incoming item's stored position.
                if (e.OldValue is ValInitTabItem)
                    ((ValInitTabItem)e.OldValue).ExcelView = null;
                if (e.NewValue is ValInitTabItem)
                    ((ValInitTabItem)e.NewValue).ExcelView = this;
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
        /// Executeイベント
        /// </summary>
        private void MDataGrid_Executed(object sender, Draverio.Common.UI.MDataGridCommandEventArgs e)
        {
            // Commands run only when the tab item holds a ValInitList; the runner builds rows as
            // new ValInitItem(list), and any exception is swallowed, which also skips
            // NoticeModify.
            if (!(TabItem?.OldList is ValInitList list))
                return;
            try
            {
                using (MDataGridCommandRunner<ValInitItem> runner
                    = new MDataGridCommandRunner<ValInitItem>(
                        UI_DataGrid,
                        list.Items,
                        () => new ValInitItem(list)))
                {
                    runner.Execute(e);
                    MC.Pro?.NoticeModify();
                }
            }
            catch (Exception) { }
        }
    }
}
