/*
 * Lets the user edit the polyline held in Core, which a XAML binding sets through the dependency
 * property or a caller sets through ILadExView. The Add and Remove buttons change Core.Items
 * directly, inserting a blank segment or deleting the selected one. Both handlers do nothing while
 * Core is null.
 */
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.POLYLINEs
{
    /// <summary>
    /// Edits a LadPolyline: its mode, its table address and its segments.
    /// </summary>
    public partial class LadPolylineView : UserControl, ILadExView
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(LadPolyline), typeof(LadPolylineView), new PropertyMetadata(null));

        public LadPolylineView()
        {
            InitializeComponent();
        }

        public LadPolyline Core
        {
            get { return (LadPolyline)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        ILadEx ILadExView.Core { get { return Core; } set { Core = (LadPolyline)value; } }

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            if (Core == null) return;
            // With row 2 selected the new segment goes to index 3, just below it; with nothing
            // selected (-1) it goes to the end.
            int index = DG_Items.SelectedIndex < 0 ? Core.Items.Count : DG_Items.SelectedIndex + 1;
            Core.Items.Insert(index, new LadPolylineItem());
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (Core == null || !(DG_Items.SelectedItem is LadPolylineItem item)) return;
            Core.Items.Remove(item);
        }
    }
}
