/*
 * Lets the user edit the table held in Core, which a binding or ILadExView sets. The Add and
 * Remove buttons change Core.Items directly and do nothing while Core is null.
 */
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.TBLs
{
    /// <summary>
    /// Edits a TBL: its end-point mode and its rows, added after the selected row or at the end.
    /// </summary>
    public partial class TBLView : UserControl, ILadExView
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(TBL), typeof(TBLView), new PropertyMetadata(null));

        public TBLView()
        {
            InitializeComponent();
        }

        public TBL Core
        {
            get { return (TBL)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        ILadEx ILadExView.Core { get { return Core; } set { Core = (TBL)value; } }

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            if (Core == null) return;
            // Inserts below the selected row, or at the end when no row is selected; each new row
            // is created with the table as its owner.
            int index = DG_Items.SelectedIndex < 0 ? Core.Items.Count : DG_Items.SelectedIndex + 1;
            Core.Items.Insert(index, new TBLItem(Core));
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (Core == null || !(DG_Items.SelectedItem is TBLItem item)) return;
            Core.Items.Remove(item);
        }
    }
}
