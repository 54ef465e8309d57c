using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.UI.PropTrees;

namespace Draverio.Common.UI
{
    /// <summary>
    /// A property tree: the visible rows of Root (MPropTreeItem.Count) laid out by an MVirStack
    /// through an MPropTreeScanner, one MPropTreeItemView (name and editor) a row. An item's
    /// change (IvChanged) rebuilds the rows.
    /// </summary>
    public class MPropTree : UserControl
    {
        private readonly MVirStack stack;
        private MPropTreeScanner scanner;
        private MPropTreeItem root;

        public MPropTree()
        {
            stack = new MVirStack();
            Content = stack;
            Focusable = true;
        }

        public MPropTreeItem Root
        {
            get { return root; }
            set
            {
                root = value;
                scanner?.Dispose();
                scanner = new MPropTreeScanner(this, root) { IsRootIgnore = isrootignore };
                stack.ItemProvider = scanner;
            }
        }

        private bool isrootignore = true;
        public bool IsRootIgnore
        {
            get { return isrootignore; }
            set
            {
                isrootignore = value;
                if (scanner == null) return;
                scanner.IsRootIgnore = value;
                scanner.Update();
            }
        }

        /// <summary>
        /// Brushes the rows read by slot (group title, expand button ...); a missing slot falls
        /// back to the row's own default.
        /// </summary>
        public IList<Brush> BrushList { get; set; }

        public Brush GetBrushListItem(int id)
        {
            if (BrushList == null || id < 0 || id >= BrushList.Count) return null;
            return BrushList[id];
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(MPropTreeItem), typeof(MPropTree), new PropertyMetadata(null, OnPropertyChanged_SelectedItem));
        public MPropTreeItem SelectedItem { get => (MPropTreeItem)GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MPropTreeItem olditem) olditem.IsSelected = false;
            if (e.NewValue is MPropTreeItem newitem) newitem.IsSelected = true;
        }

        public void IvChanged()
        {
            scanner?.Update();
        }
    }
}
