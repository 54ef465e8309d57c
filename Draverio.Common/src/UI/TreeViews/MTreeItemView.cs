using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI.TreeViews
{
    /// <summary>
    /// One row of an <see cref="MTreeView"/>: indent by depth, expand mark, the data's icon and
    /// header. Its DataContext is the MTreeCore of the row (set by the MVirStack), which keeps
    /// the row as its View while shown. A click selects the node, a click on the mark (or a
    /// double click on a node with children) expands or collapses it, and a double click is
    /// passed to the data. A node is dragged onto another (or files onto it) when the data
    /// allows it (CanDrag, CanDrop, Drop); F2 on the tree renames the selected node here.
    /// </summary>
    public class MTreeItemView : Grid
    {
        private static readonly Brush Background_Selected = new SolidColorBrush(Color.FromArgb(255, 0xCC, 0xE4, 0xF7));
        private static readonly Brush Background_Dropping = new SolidColorBrush(Color.FromArgb(255, 0xFF, 0xE0, 0xA0));

        private readonly TextBlock expander;
        private readonly CheckBox checker;
        private readonly Image icon;
        private readonly ContentPresenter header;
        private MTreeCore core;

        public MTreeItemView()
        {
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            expander = new TextBlock() { Width = MTreeView.IconWidth, TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            checker = new CheckBox() { VerticalAlignment = VerticalAlignment.Center, IsHitTestVisible = false, Visibility = Visibility.Collapsed };
            icon = new Image() { Width = MTreeView.IconWidth, Height = MTreeView.IconWidth, Margin = new Thickness(0, 0, 2, 0) };
            header = new ContentPresenter() { VerticalAlignment = VerticalAlignment.Center };
            SetColumn(expander, 0);
            SetColumn(checker, 1);
            SetColumn(icon, 2);
            SetColumn(header, 3);
            Children.Add(expander);
            Children.Add(checker);
            Children.Add(icon);
            Children.Add(header);
            Background = Brushes.Transparent;
            AllowDrop = true;
            expander.MouseLeftButtonDown += Expander_MouseLeftButtonDown;
            DataContextChanged += OnDataContextChanged;
        }

        public MTreeCore Core { get { return core; } }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (core != null && core.View == this) core.View = null;
            core = DataContext as MTreeCore;
            if (core != null) core.View = this;
            Update();
        }

        private int GetLevel()
        {
            int level = 0;
            for (MTreeCore node = core?.Parent; node != null; node = node.Parent) level++;
            if (core?.Root?.IsRootIgnore == true) level--;
            return level < 0 ? 0 : level;
        }

        /// <summary>
        /// Shows the node's data anew (header, icon, marks) after it changed.
        /// </summary>
        public void Update()
        {
            icon.Source = core?.Data?.Icon;
            header.Content = core?.Data?.Header;
            ToolTip = core?.Data?.ToolTip;
            UpdateExpand();
            UpdateSelect();
            UpdateDropping();
            UpdateChecked();
        }

        public void UpdateExpand()
        {
            Margin = new Thickness(GetLevel() * MTreeView.IconWidth, 0, 0, 0);
            if (core == null || core.Children == null || core.Children.Count == 0) expander.Text = string.Empty;
            else expander.Text = core.IsExpand ? "\u25BE" : "\u25B8";
            expander.Foreground = core?.Root?.GetBrushListItem(2) ?? Brushes.Gray;
        }

        public void UpdateSelect()
        {
            Background = core?.IsSelected == true ? (core.Root?.GetBrushListItem(4) ?? Background_Selected) : Brushes.Transparent;
        }

        public void UpdateDropping()
        {
            if (core?.IsDropping == true) Background = Background_Dropping;
            else UpdateSelect();
        }

        public void UpdateChecked()
        {
            checker.Visibility = core?.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            checker.IsChecked = core?.IsChecked == true;
        }

        private void Expander_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (core == null || core.Children == null || core.Children.Count == 0) return;
            core.IsExpand = !core.IsExpand;
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (core == null || core.Root == null) return;
            core.Root.Focus();
            if (e.ClickCount == 2)
            {
                if (core.Children != null && core.Children.Count > 0) core.IsExpand = !core.IsExpand;
                core.Data?.IvDoubleClick();
            }
            else core.Root.SelectedItem = core;
            e.Handled = true;
        }

        #region drag and drop, rename

        private Point dragstart;

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            dragstart = e.GetPosition(this);
        }

        /// <summary>
        /// Dragging a node whose data allows it (CanDrag) carries the data to another row.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton != MouseButtonState.Pressed || core?.Data == null) return;
            Vector moved = e.GetPosition(this) - dragstart;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance
                && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            if (!core.Data.CanDrag()) return;
            MTreeCore source = core;
            source.IsDragging = true;
            // The header text goes along for targets that take a dropped name (the POU editor's
            // toolbox drops).
            DataObject data = new DataObject(typeof(IMTreeCoreData), source.Data);
            data.SetData(typeof(string), source.Data.Header?.ToString() ?? string.Empty);
            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            source.IsDragging = false;
        }

        private bool CanDropHere(DragEventArgs e)
        {
            if (core?.Data == null) return false;
            if (e.Data.GetData(typeof(IMTreeCoreData)) is IMTreeCoreData that) return that != core.Data && core.Data.CanDrop(that);
            if (e.Data.GetData(DataFormats.FileDrop) is string[] files) return files.Length > 0 && files.All(core.Data.CanDrop);
            return false;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            bool can = CanDropHere(e);
            e.Effects = can ? DragDropEffects.Move : DragDropEffects.None;
            if (core != null) core.IsDropping = can;
            e.Handled = true;
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            if (core != null) core.IsDropping = false;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            if (core == null) return;
            core.IsDropping = false;
            if (!CanDropHere(e)) return;
            if (e.Data.GetData(typeof(IMTreeCoreData)) is IMTreeCoreData that) core.Data.Drop(that);
            else foreach (string file in (string[])e.Data.GetData(DataFormats.FileDrop)) core.Data.Drop(file);
            e.Handled = true;
        }

        /// <summary>
        /// Shows a text box over the header; Enter hands the new name to the data (IvRename),
        /// Escape or leaving the box keeps the old one.
        /// </summary>
        public void BeginRename()
        {
            if (core?.Data == null) return;
            var box = new TextBox() { Text = core.Data.Header?.ToString() ?? string.Empty, VerticalContentAlignment = VerticalAlignment.Center };
            SetColumn(box, 3);
            Children.Add(box);
            box.KeyDown += (s, e) =>
            {
                if (e.Key != Key.Enter && e.Key != Key.Escape) return;
                if (e.Key == Key.Enter) core?.Data?.IvRename(box.Text);
                Children.Remove(box);
                core?.Root?.Focus();
                e.Handled = true;
            };
            box.LostKeyboardFocus += (s, e) => Children.Remove(box);
            box.Focus();
            box.SelectAll();
        }

        #endregion
    }
}
