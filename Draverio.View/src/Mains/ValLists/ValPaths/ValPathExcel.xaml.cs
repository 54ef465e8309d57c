/*
 * Code-behind for a grid of path items. It exposes its DataContext as a ValPathTabItem when it is
 * one, reads the grid's selection, and re-raises the grid's SelectionChanged from the control
 * itself.
 */
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.Values;

namespace Draverio.View.Mains.ValLists.ValPaths
{
    /// <summary>
    /// ValPathExcel.xaml 的交互逻辑
    /// </summary>
    public partial class ValPathExcel : UserControl
    {
        public ValPathExcel()
        {
            this.InitializeComponent();
        }

        public ValPathTabItem TabItem => this.DataContext is ValPathTabItem tabitem ? tabitem : null;

        public IValPathItem GetSelectedItem() => this.DG_List.SelectedItem as IValPathItem;
        /// <summary>
        /// Returns a copied list, and each selected object is cast to IValPathItem.
        /// </summary>
        public IEnumerable<IValPathItem> GetSelectedItems() => this.DG_List.SelectedItems?.Cast<IValPathItem>()?.ToList();

        public event SelectionChangedEventHandler SelectionChanged;
        private void DG_List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectionChanged?.Invoke(this, e);
        }
    }
}
