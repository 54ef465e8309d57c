/*
 * A tab header that shows its DataContext as content and takes its look from the MTabBox it sits
 * in, which it finds when loaded. Its ID chooses the background colour and drawing order, and
 * together with IDMax it decides whether the label gets an extra right margin. It draws a
 * trapezoid outline whose clip changes when its item is the tab box's selected item. A single
 * shared TextBox handles renaming: it is placed into the selected label's grid while the tab box
 * is renaming. Enter or loss of focus asks the tab box to accept the new name, and Escape asks it
 * to cancel.
 */
namespace Draverio.Common.UI.Tabs
{
	using Draverio.Common.UI.VirStacks;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Shapes;

    public partial class MTabLabel : UserControl
    {
        public static readonly DependencyProperty IDProperty;
        public static readonly DependencyProperty IDMaxProperty;
        /// <summary>
        /// Background palette for tabs that are not selected, indexed by ID in UpdateSelect.
        /// </summary>
        public static Brush[] BrushList;
        /// <summary>
        /// Shared by every label, so only one label can be renaming at a time; the static handlers
        /// find the label that owns it through its visual ancestors.
        /// </summary>
        private static TextBox RenameTextBox;

        private MTabBox tab;
        private Grid grid;
        private Path path;

        static MTabLabel()
        {
            BrushList = new Brush[5]
            {
                new SolidColorBrush(Color.FromArgb(255,197,212,242)),
                new SolidColorBrush(Color.FromArgb(255,255,220,120)),
                new SolidColorBrush(Color.FromArgb(255,190,206,161)),
                new SolidColorBrush(Color.FromArgb(255,240,160,161)),
                new SolidColorBrush(Color.FromArgb(255,188,168,225)),
            };
            RenameTextBox = new TextBox()
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                FontWeight = FontWeights.Normal,
            };

            IDProperty =
                DependencyProperty.Register("ID",
                    typeof(int), typeof(MTabLabel),
                    new PropertyMetadata(0, OnPropertyChanged_ID));
            IDMaxProperty =
                DependencyProperty.Register("IDMax",
                    typeof(int), typeof(MTabLabel),
                    new PropertyMetadata(0, OnPropertyChanged_IDMax));
            RenameTextBox.Loaded += RenameTextBox_Loaded;
            RenameTextBox.Unloaded += RenameTextBox_Unloaded;
            RenameTextBox.GotKeyboardFocus += RenameTextBox_GotKeyboardFocus;
            RenameTextBox.LostKeyboardFocus += RenameTextBox_LostKeyboardFocus;
            RenameTextBox.PreviewKeyDown += RenameTextBox_PreviewKeyDown;
        }

        private static void RenameTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The label currently hosting the box; a box that is not inside any label ignores
            // keys.
            var tl = RenameTextBox.FindAncestor<MTabLabel>();
            if (tl == null) { return; }

            switch (e.Key)
            {
                case Key.Enter:
                    tl.RenameEnd();
                    break;
                case Key.Escape:
                    tl.RenameCancel();
                    break;
            }
        }

        /// <summary>
        /// Losing focus commits the name the same way Enter does.
        /// </summary>
        private static void RenameTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var tl = RenameTextBox.FindAncestor<MTabLabel>();
            if (tl != null)
            {
                tl.RenameEnd();
            }
        }

        private static void RenameTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs each time the box is put into a label's grid. It takes focus and fills in the
        /// label's current content, fully selected so typing replaces it; any exception here is
        /// swallowed.
        /// </summary>
        private static void RenameTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Keyboard.Focus(RenameTextBox);
                var tl = RenameTextBox.FindAncestor<MTabLabel>();
                if (tl == null) { return; }
                if (tl.Content == null) { return; }
                RenameTextBox.Text = tl.Content.ToString();
                RenameTextBox.SelectAll();
            }
            catch (System.Exception)
            {
            }
        }

        private static void RenameTextBox_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        public MTabLabel()
        {
            this.InitializeComponent();

            this.Padding = new Thickness(8, 1, 8, 2);
            // First palette colour until UpdateSelect applies the colour for this label's ID.
            this.Background = BrushList[0];
            this.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 109, 109, 109));
            this.BorderThickness = new Thickness(1);

            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        #region PublicAttributes

        public int ID
        {
            get
            {
                return (int)this.GetValue(IDProperty);
            }
            set
            {
                this.SetValue(IDProperty, value);
            }
        }

        /// <summary>
        /// Static change callback that passes the change on to the instance.
        /// </summary>
        private static void OnPropertyChanged_ID(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTabLabel)
            {
                ((MTabLabel)d).OnIDChanged(e);
            }
        }

        /// <summary>
        /// ID affects both the colour and drawing order and the trailing margin, so both are
        /// updated.
        /// </summary>
        protected virtual void OnIDChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateSelect();
            this.UpdateMargin();
        }

        public int IDMax
        {
            get
            {
                return (int)this.GetValue(IDMaxProperty);
            }
            set
            {
                this.SetValue(IDMaxProperty, value);
            }
        }

        private static void OnPropertyChanged_IDMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTabLabel)
            {
                ((MTabLabel)d).OnIDMaxChanged(e);
            }
        }

        protected virtual void OnIDMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateMargin();
        }

        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            {
                DependencyObject obj;
                // Both parts are optional; a missing part leaves its field null, and UpdatePath
                // and UpdateSelect then skip the outline.
                if ((obj = this.GetTemplateChild("PART_Grid")) is Grid) this.grid = (Grid)obj;
                if ((obj = this.GetTemplateChild("PART_Path")) is Path) this.path = (Path)obj;
            }

            this.UpdatePath();
            this.UpdateSelect();
        }

        #region LayoutUpdate

        protected void UpdatePath()
        {
            if (this.path == null) return;
            // The outline runs along the bottom from x = 4 to w - 4 and rises to corners 12 units
            // past each side at y = -h. For w = 80 and h = 20, it runs from (4,19) to (76,19),
            // then up to (92,-20) and (-12,-20), so only the slanted sides show inside the
            // control.
            var sg = new StreamGeometry();
            var w = this.ActualWidth;
            var h = this.ActualHeight;
            var dt = 4.0;
            using (var sgc = sg.Open())
            {
                sgc.BeginFigure(new Point(dt, h - 1), true, true);
                sgc.LineTo(new Point(w - dt, h - 1), true, true);
                sgc.LineTo(new Point(w + dt * 3, -h), true, true);
                sgc.LineTo(new Point(-dt * 3, -h), true, true);
            }
            this.path.Data = sg;
            this.path.StrokeThickness = Math.Max(
                Math.Max(this.BorderThickness.Left, this.BorderThickness.Right),
                Math.Max(this.BorderThickness.Top, this.BorderThickness.Bottom));
        }

        protected void UpdateSelect()
        {
            var w = this.ActualWidth;
            var h = this.ActualHeight;
            var dt = 4.0; // In path geometry, the border will be clipped.

            // The label counts as selected when the tab box's SelectedItem is its DataContext. A
            // null DataContext, or a label that is not inside a tab box, is drawn as not selected.
            if (this.DataContext != null && this.tab?.SelectedItem == this.DataContext)
            {
                this.FontWeight = FontWeights.Bold;
                this.Background = Brushes.White;
                // The selected tab draws above all others. Other tabs get -ID, so earlier tabs
                // draw over later ones.
                Panel.SetZIndex(this, 1);
                if (this.path != null)
                {
                    // The selected clip starts at y = 0, while the clip for other tabs starts one
                    // unit lower and leaves out the outline's top row.
                    this.path.Clip = new RectangleGeometry(new Rect(-dt, 0, w + dt * 2, h));
                }
            }
            else
            {
                this.FontWeight = FontWeights.Normal;
                // IDs 0 to 4 use their own brush, and later IDs cycle through brushes 2, 3 and 4:
                // ID 5 uses 2, 6 uses 3, 7 uses 4 and 8 uses 2 again.
                this.Background = BrushList[this.ID < 5 ? this.ID : 2 + (this.ID - 5) % 3];
                Panel.SetZIndex(this, -this.ID);
                if (this.path != null)
                {
                    this.path.Clip = new RectangleGeometry(new Rect(-dt, 1, w + dt * 2, h));
                }
            }
        }

        protected void UpdateMargin()
        {
            // Only the last tab (ID at least IDMax) gets a 12-unit right margin, the same distance
            // the outline reaches past the right edge.
            this.Margin = new Thickness(0, 0, this.ID < this.IDMax ? 0 : 12, 0);
        }

        #endregion


        #region Renaming

        private void TryRenameStart()
        {
            // The shared box already sits in some label, so a second rename cannot start.
            if (RenameTextBox.Parent != null) return;

            var tab = this.tab;
            if (tab == null) return;
            if (!tab.IsRenaming) return;
            // Only the label showing the selected item starts renaming; Content was set from
            // DataContext when that changed.
            if (tab.SelectedItem != this.Content) return;

            this.RenameStart();
        }

        internal void RenameStart()
        {
            // The box is detached from any earlier parent before it is added, because an element
            // can have only one parent.
            RenameTextBox.ClearParent();
            this.grid?.Children?.Add(RenameTextBox);
        }

        internal void RenameEnd()
        {
            // If the tab box refuses the name, the box stays and editing goes on. Otherwise
            // Content is cleared and set again so the shown text refreshes, even though the object
            // stays the same.
            if (!this.tab.TryRenameEnd(this.Content, RenameTextBox.Text)) { return; }
            this.Content = null;
            this.Content = this.DataContext;
            RenameTextBox.ClearParent();
        }

        internal void RenameCancel()
        {
            // A refused cancel leaves the box in place.
            if (!this.tab.TryRenameCancel(this.Content)) { return; }
            RenameTextBox.ClearParent();
        }

        #endregion

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                // A label can be given a different item, so the content, the selection look and a
                // pending rename are all updated together.
                this.Content = this.DataContext;
                this.UpdateSelect();
                this.TryRenameStart();
            }
            if (e.Property == BorderThicknessProperty)
            {
                this.UpdatePath();
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            base.OnRenderSizeChanged(sz);
            // The outline and its clip are built from ActualWidth and ActualHeight, so both are
            // rebuilt after a size change.
            this.UpdatePath();
            this.UpdateSelect();
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Any mouse button selects this label's item and moves keyboard focus to the tab box.
            var target = this.DataContext;
            var tab = this.tab;
            if (tab != null)
            {
                tab.SelectedItem = target;
                tab.Focus();
                Keyboard.Focus(tab);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The tab box is only known after loading; until then, UpdateSelect draws the label as
            // not selected and no rename can start.
            this.tab = this.FindAncestor<MTabBox>();
            if (this.tab != null)
            {
                this.tab.SelectionChanged += this.OnTabSelectionChanged;
            }
            this.UpdateSelect();
            this.TryRenameStart();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (this.tab != null)
            {
                // Removes the handler so that an unloaded label no longer reacts to the tab box's
                // selection changes.
                this.tab.SelectionChanged -= this.OnTabSelectionChanged;
            }
            this.tab = null;
        }

        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateSelect();
        }

    }
}
