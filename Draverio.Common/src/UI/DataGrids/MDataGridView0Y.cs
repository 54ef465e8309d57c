/*
 * Shows one row number beside an MDataGrid and selects that row when clicked. The grid ancestor is
 * looked up on Loaded and dropped on Unloaded. While the grid is known, its brush list supplies
 * the colours; otherwise the static defaults apply. Every change of Y and every load rebuild the
 * text and brushes through UpdateBase.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// One row number of an <see cref="MDataGrid"/>'s row ruler; Y is the number shown (set by
    /// the ruler, already one-based when the grid counts from 1). A click selects the row.
    /// </summary>
    public class MDataGridView0Y : UserControl, IMDataGridNotifyY
    {
        public static Brush Background_Default = new SolidColorBrush(Color.FromArgb(255, 240, 240, 240));
        public static Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

        private MDataGrid root;
        private int y;

        public MDataGridView0Y()
        {
            HorizontalContentAlignment = HorizontalAlignment.Right;
            VerticalContentAlignment = VerticalAlignment.Center;
            Padding = new Thickness(4, 0, 4, 0);
            BorderThickness = new Thickness(1, 0, 1, 1);
            Loaded += (s, e) => { root = this.FindAncestor<MDataGrid>(); UpdateBase(); };
            Unloaded += (s, e) => { root = null; };
            UpdateBase();
        }

        public int Y
        {
            get { return y; }
            set { y = value; UpdateBase(); }
        }

        private void UpdateBase()
        {
            // The number shows only while a DataContext is set, so a header without a row item
            // stays blank whatever Y holds.
            Content = DataContext != null ? y.ToString() : string.Empty;
            Background = root?.GetBrushListItem(12) ?? Background_Default;
            BorderBrush = root?.GetBrushListItem(13) ?? BorderBrush_Default;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (root == null || DataContext == null) return;
            int row = root.Items.IndexOf(DataContext);
            // IndexOf gives -1 for an item that is no longer in Items; the click then stays
            // unhandled.
            if (row < 0) return;
            root.Focus();
            root.SelectLine(row);
            e.Handled = true;
        }
    }
}
