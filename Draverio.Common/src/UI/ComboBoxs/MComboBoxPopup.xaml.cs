/*
 * Drives the drop-down part of an MComboBox. It listens to the combo box's mouse events instead of
 * its own, hit-tests its scroll thumbs, tracks and buttons and the linked panel's items by pointer
 * position, and scrolls the linked MComboBoxVirStack to match. Tick divided by TickMax sets its
 * visibility, opacity and maximum height, and Dimension gives the rectangle it is sized and placed
 * in on a Canvas; IsFreezed suspends both. A mouse-state field switches between hover tracking,
 * thumb dragging and button repeat scrolling, and repeat scrolling advances once per call to
 * UpdateButtonTick.
 */
using Draverio.Common.UI.Thumbs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.Common.UI.ComboBoxs
{
    /// <summary>
    /// MComboBoxPopup.xaml 的交互逻辑
    /// </summary>
    public partial class MComboBoxPopup : UserControl, IHorizontalScrollListener, IVerticalScrollListener
    {
        #region ComboBox屬性

        public static readonly DependencyProperty ComboBoxProperty = DependencyProperty.Register("ComboBox", typeof(MComboBox), typeof(MComboBoxPopup), new PropertyMetadata(null, OnPropertyChanged_ComboBox));
        public MComboBox ComboBox
        {
            get { return (MComboBox)GetValue(ComboBoxProperty); }
            set { SetValue(ComboBoxProperty, value); }
        }
        private static void OnPropertyChanged_ComboBox(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxPopup)
            {
                ((MComboBoxPopup)d).OnComboBoxChanged(e);
            }
        }
        /// <summary>
        /// Moves the four mouse handlers from the old combo box to the new one, so a replaced combo
        /// box no longer drives this popup and no handler is attached twice.
        /// </summary>
        protected virtual void OnComboBoxChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MComboBox)
            {
                MComboBox combobox = (MComboBox)e.OldValue;
                combobox.MouseMove -= OnComboBoxMouseMove;
                combobox.PreviewMouseWheel -= OnComboBoxMouseWheel;
                combobox.PreviewMouseLeftButtonDown -= OnComboBoxMouseDown;
                combobox.PreviewMouseLeftButtonUp -= OnComboBoxMouseUp;
            }
            if (e.NewValue is MComboBox)
            {
                MComboBox combobox = (MComboBox)e.NewValue;
                combobox.MouseMove += OnComboBoxMouseMove;
                combobox.PreviewMouseWheel += OnComboBoxMouseWheel;
                combobox.PreviewMouseLeftButtonDown += OnComboBoxMouseDown;
                combobox.PreviewMouseLeftButtonUp += OnComboBoxMouseUp;
            }
        }
        
        #endregion
        
        #region Panel屬性

        public static readonly DependencyProperty PanelProperty = DependencyProperty.Register("Panel", typeof(MComboBoxVirStack), typeof(MComboBoxPopup), new PropertyMetadata(null, OnPropertyChanged_Panel));
        internal MComboBoxVirStack Panel
        {
            get { return (MComboBoxVirStack)GetValue(PanelProperty); }
            set { SetValue(PanelProperty, value); }
        }
        private static void OnPropertyChanged_Panel(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxPopup)
            {
                ((MComboBoxPopup)d).OnPanelChanged(e);
            }
        }
        /// <summary>
        /// Keeps the link two-way: the panel's Popup callback sets this Panel back, and because
        /// setting a dependency property to its current value raises no change callback, that echo
        /// ends there.
        /// </summary>
        protected virtual void OnPanelChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MComboBoxVirStack)
            {
                ((MComboBoxVirStack)e.OldValue).Popup = null;
            }
            if (e.NewValue is MComboBoxVirStack)
            {
                ((MComboBoxVirStack)e.NewValue).Popup = this;
            }
        }
        #endregion

        #region SelectedItem屬性

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(MComboBoxPopup), new PropertyMetadata(null, OnPropertyChanged_SelectedItem));
        internal object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxPopup)
            {
                ((MComboBoxPopup)d).OnSelectedItemChanged(e);
            }
        }
        /// <summary>
        /// Shows the highlight through ListBoxItem.IsSelected. The old item is cleared before the
        /// new one is set, and values that are not a ListBoxItem are ignored, so null only clears.
        /// </summary>
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            ListBoxItem olditem = null;
            ListBoxItem item = null;
            if (e.OldValue is ListBoxItem)
            {
                olditem = (ListBoxItem)e.OldValue;
            }
            if (e.NewValue is ListBoxItem)
            {
                item = (ListBoxItem)e.NewValue;
            }
            if (olditem != null)
            {
                olditem.IsSelected = false;
            }
            if (item != null)
            {
                item.IsSelected = true;
            }
        }
        #endregion

        #region Tick屬性

        public static readonly DependencyProperty TickProperty = DependencyProperty.Register("Tick", typeof(int), typeof(MComboBoxPopup), new PropertyMetadata(0, OnPropertyChanged_Tick));
        public int Tick
        {
            get { return (int)GetValue(TickProperty); }
            set { SetValue(TickProperty, value); }
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxPopup)
            {
                ((MComboBoxPopup)d).OnTickChanged(e);
            }
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion

        #region TickMax屬性

        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register("TickMax", typeof(int), typeof(MComboBoxPopup), new PropertyMetadata(10, OnPropertyChanged_TickMax));
        public int TickMax
        {
            get { return (int)GetValue(TickMaxProperty); }
            set { SetValue(TickMaxProperty, value); }
        }
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxPopup)
            {
                ((MComboBoxPopup)d).OnTickMaxChanged(e);
            }
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion

        #region Dimension屬性

        public static readonly DependencyProperty DimensionProperty = DependencyProperty.Register("Dimension", typeof(Rect), typeof(MComboBoxPopup), new PropertyMetadata(new Rect(0, 0, 0, 0), OnPropertyChanged_Dimension));
        public Rect Dimension
        {
            get { return (Rect)GetValue(DimensionProperty); }
            set { SetValue(DimensionProperty, value); }
        }
        private static void OnPropertyChanged_Dimension(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxPopup)
            {
                ((MComboBoxPopup)d).OnDimensionChanged(e);
            }
        }
        /// <summary>
        /// A new rectangle changes both the size limits and the position.
        /// </summary>
        protected virtual void OnDimensionChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
            UpdateLocation();
        }
        #endregion

        #region IsOpen屬性

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(MComboBoxPopup), new PropertyMetadata(false, OnPropertyChanged_IsOpen));
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
        private static void OnPropertyChanged_IsOpen(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxPopup)
            {
                ((MComboBoxPopup)d).OnIsOpenChanged(e);
            }
        }
        /// <summary>
        /// Only re-runs UpdateTick; the IsOpen value itself is not read here.
        /// </summary>
        protected virtual void OnIsOpenChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion
        
        #region IsFreezed屬性

        public static readonly DependencyProperty IsFreezedProperty = DependencyProperty.Register("IsFreezed", typeof(bool), typeof(MComboBoxPopup), new PropertyMetadata(false, OnPropertyChanged_IsFreezed));
        public bool IsFreezed
        {
            get { return (bool)GetValue(IsFreezedProperty); }
            set { SetValue(IsFreezedProperty, value); }
        }
        private static void OnPropertyChanged_IsFreezed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxPopup)
            {
                ((MComboBoxPopup)d).OnIsFreezedChanged(e);
            }
        }
        /// <summary>
        /// Unfreezing re-applies the current Tick and Dimension and catches up on changes that were
        /// skipped while frozen.
        /// </summary>
        protected virtual void OnIsFreezedChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
            UpdateLocation();
        }
        
        #endregion

        /// <summary>
        /// The scroll parts below are set through the two listener interfaces, and any of them may
        /// stay null.
        /// </summary>
        private ScrollThumb thumbh;
        ScrollThumb IHorizontalScrollListener.Thumb { get { return thumbh; } set { thumbh = value; } }
        private ScrollThumbTrack trackh;
        ScrollThumbTrack IHorizontalScrollListener.ThumbTrack { get { return trackh; } set { trackh = value; } }
        private ScrollThumbLessButton btn0h;
        ScrollThumbLessButton IHorizontalScrollListener.LessButton { get { return btn0h; } set { btn0h = value; } }
        private ScrollThumbMoreButton btn1h;
        ScrollThumbMoreButton IHorizontalScrollListener.MoreButton { get { return btn1h; } set { btn1h = value; } }

        private ScrollThumb thumbv;
        ScrollThumb IVerticalScrollListener.Thumb { get { return thumbv; } set { thumbv = value; } }
        private ScrollThumbTrack trackv;
        ScrollThumbTrack IVerticalScrollListener.ThumbTrack { get { return trackv; } set { trackv = value; } }
        private ScrollThumbLessButton btn0v;
        ScrollThumbLessButton IVerticalScrollListener.LessButton { get { return btn0v; } set { btn0v = value; } }
        private ScrollThumbMoreButton btn1v;
        ScrollThumbMoreButton IVerticalScrollListener.MoreButton { get { return btn1v; } set { btn1v = value; } }
        
        /// <summary>
        /// Yields only the parts that are set, in this order: thumbs, then tracks, then less
        /// buttons, then more buttons. IvMouse hit-tests them in this order.
        /// </summary>
        public IEnumerable<FrameworkElement> ScrollFws
        {
            get
            {
                if (thumbh != null)
                {
                    yield return thumbh;
                }
                if (thumbv != null)
                {
                    yield return thumbv;
                }
                if (trackh != null)
                {
                    yield return trackh;
                }
                if (trackv != null)
                {
                    yield return trackv;
                }
                if (btn0h != null)
                {
                    yield return btn0h;
                }
                if (btn0v != null)
                {
                    yield return btn0v;
                }
                if (btn1h != null)
                {
                    yield return btn1h;
                }
                if (btn1v != null)
                {
                    yield return btn1v;
                }
            }
        }

        /// <summary>
        /// Tracks the interaction in progress: only Free updates the hover flags, the dragging
        /// states move a track, and the button states let UpdateButtonTick scroll.
        /// </summary>
        private Enum_MCombBoxPopupMouseStatus mousestatus;
        /// <summary>
        /// Last pointer coordinate in the dragged track's space, X for horizontal and Y for
        /// vertical, used to turn each move into a delta.
        /// </summary>
        private double mousevalue;

        #region UpdateTick()

        internal void UpdateTick()
        {
            // Does nothing while frozen, or when TickMax is 0, where the ratio below would be
            // infinite or NaN.
            if (IsFreezed || TickMax == 0)
            {
                return;
            }
            // A Tick of 0 collapses the popup, so it takes no layout space.
            Visibility = Tick == 0 ? Visibility.Collapsed : Visibility.Visible;
            // For example, Tick 3 and TickMax 10 give 0.3: opacity 0.3 and a maximum height of 30
            // percent of Dimension.Height. The value is not clamped, so a Tick above TickMax goes
            // past 1.
            double value = (double)Tick / TickMax;
            Opacity = value;
            // The popup is at least as wide as the combo box; with no combo box the lower bound is
            // 0.
            MinWidth = ComboBox?.ActualWidth ?? 0;
            MaxWidth = Dimension.Width;
            MaxHeight = Dimension.Height * value;
        }
        #endregion

        #region UpdateLocation()

        internal void UpdateLocation()
        {
            if (IsFreezed)
            {
                return;
            }
            double width = ActualWidth;
            double height = ActualHeight;
            // Aligns the popup inside Dimension, and Stretch matches no case, which leaves the
            // Canvas position unchanged. For example, Dimension X 100 and width 300 with
            // ActualWidth 200 and Center alignment give Left = 100 + (300 - 200) / 2 = 150.
            switch (HorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    Canvas.SetLeft(this, Dimension.X);
                    break;
                case HorizontalAlignment.Right:
                    Canvas.SetLeft(this, Dimension.Right - width);
                    break;
                case HorizontalAlignment.Center:
                    Canvas.SetLeft(this, Dimension.X + (Dimension.Width - width) / 2);
                    break;
            }
            switch (VerticalAlignment)
            {
                case VerticalAlignment.Top:
                    Canvas.SetTop(this, Dimension.Y);
                    break;
                case VerticalAlignment.Bottom:
                    Canvas.SetTop(this, Dimension.Bottom - height);
                    break;
                case VerticalAlignment.Center:
                    Canvas.SetTop(this, Dimension.Y + (Dimension.Height - height) / 2);
                    break;
            }
        }
        #endregion

        #region UpdateButtonTick()

        /// <summary>
        /// Counts UpdateButtonTick calls since the last button press. The first span is the delay
        /// before repeating starts and the second is the repeat interval, both counted in calls.
        /// </summary>
        private int buttontick = 0;
        private int buttontickspan0 = 20;
        private int buttontickspan1 = 4;
        public void UpdateButtonTick()
        {
            bool active = false;
            // Scrolls on call 0 (the press itself), on call 20, and then every 4 calls: 24, 28, 32
            // and so on.
            if (buttontick == 0)
            {
                active = true;
            }
            else if (buttontick == buttontickspan0)
            {
                active = true;
            }
            else if (buttontick > buttontickspan0 && (buttontick - buttontickspan0) % buttontickspan1 == 0)
            {
                active = true;
            }
            if (active && Panel != null)
            {
                // Free and the dragging states match no case, so in those states the calls only
                // advance the counter.
                switch (mousestatus)
                {
                    case Enum_MCombBoxPopupMouseStatus.HorizontalLessButton:
                        Panel.LineLeft();
                        if (trackh != null)
                        {
                            // Copies the panel's new offset back to the track so the thumb follows
                            // the scroll.
                            trackh.Value = Panel.HorizontalOffset;
                        }
                        break;
                    case Enum_MCombBoxPopupMouseStatus.HorizontalMoreButton:
                        Panel.LineRight();
                        if (trackh != null)
                        {
                            trackh.Value = Panel.HorizontalOffset;
                        }
                        break;
                    case Enum_MCombBoxPopupMouseStatus.VerticalLessButton:
                        Panel.LineUp();
                        if (trackv != null)
                        {
                            trackv.Value = Panel.VerticalOffset;
                        }
                        break;
                    case Enum_MCombBoxPopupMouseStatus.VerticalMoreButton:
                        Panel.LineDown();
                        if (trackv != null)
                        {
                            trackv.Value = Panel.VerticalOffset;
                        }
                        break;
                }
            }
            // Counts up on every call in every state; a new button press resets it to 0.
            buttontick++;
        }
        #endregion

        public MComboBoxPopup()
        {
            InitializeComponent();
            this.mousestatus = Enum_MCombBoxPopupMouseStatus.Free;
            this.mousevalue = 0;

            this.buttontick = 0;
            this.buttontickspan0 = 20;
            this.buttontickspan1 = 4;
        }
        
        #region 重載函數
        
        /// <summary>
        /// Re-places the popup whenever its size changes, because Right, Bottom and Center
        /// placement use ActualWidth and ActualHeight.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            base.OnRenderSizeChanged(sz);
            UpdateLocation();
        }
        #endregion
        
        /// <summary>
        /// Only an MComboBoxItem sender counts. The item's DataContext, not the item itself,
        /// becomes the selection, and then the drop-down closes.
        /// </summary>
        internal void IvClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is MComboBoxItem))
            {
                return;
            }
            MComboBoxItem item = (MComboBoxItem)sender;
            if (ComboBox != null)
            {
                ComboBox.SelectedItem = item.DataContext;
                ComboBox.IsDropDownOpen = false;
            }
        }
        internal void IvMouse(MouseEventArgs e)
        {
            switch (mousestatus)
            {
                case Enum_MCombBoxPopupMouseStatus.Free:
                    // In the Free state, each scroll part gets hover and press flags from whether
                    // the pointer, in that part's own coordinates, lies within its bounds, edges
                    // included.
                    bool leftdown = e.LeftButton == MouseButtonState.Pressed;
                    foreach (FrameworkElement fw in ScrollFws)
                    {
                        Point point = e.GetPosition(fw);
                        bool over = point.X >= 0 && point.Y >= 0 && point.X <= fw.ActualWidth && point.Y <= fw.ActualHeight;
                        if (fw is ScrollThumb)
                        {
                            ScrollThumb thumb = (ScrollThumb)fw;
                            thumb.IsMouseOverOutOfCaptured = over;
                            thumb.IsDraggingOutOfCaptured = over && leftdown;
                        }
                        else if (fw is ScrollThumbLessButton)
                        {
                            ScrollThumbLessButton btn = (ScrollThumbLessButton)fw;
                            btn.IsMouseOverOutOfCaptured = over;
                            btn.IsPressedOutOfCaptured = over && leftdown;
                        }
                        else if (fw is ScrollThumbMoreButton)
                        {
                            ScrollThumbMoreButton btn = (ScrollThumbMoreButton)fw;
                            btn.IsMouseOverOutOfCaptured = over;
                            btn.IsPressedOutOfCaptured = over && leftdown;
                        }
                    }
                    break;
                case Enum_MCombBoxPopupMouseStatus.HorizontalDragging:
                    if (trackh != null)
                    {
                        Point point0 = e.GetPosition(trackh);
                        // Converts the pointer's movement since the last event into a value
                        // change. For example, moving from a stored 40 to an X of 46 is a distance
                        // of 6, which ValueFromDistance turns into a track value delta.
                        double offset0 = point0.X - mousevalue;
                        double value0 = trackh.ValueFromDistance(offset0, 0);
                        // On NaN the stored coordinate is kept, so the skipped distance is counted
                        // in the next move.
                        if (!double.IsNaN(value0))
                        {
                            trackh.Value += value0;
                            // The track's value is used directly as the panel's horizontal offset.
                            Panel.SetHorizontalOffset(trackh.Value);
                            mousevalue = point0.X;
                        }
                    }
                    break;
                case Enum_MCombBoxPopupMouseStatus.VerticalDragging:
                    if (trackv != null)
                    {
                        Point point1 = e.GetPosition(trackv);
                        double offset1 = point1.Y - mousevalue;
                        double value1 = trackv.ValueFromDistance(0, offset1);
                        if (!double.IsNaN(value1))
                        {
                            trackv.Value += value1;
                            Panel.SetVerticalOffset(trackv.Value);
                            mousevalue = point1.Y;
                        }
                    }
                    break;
            }
        }
        private void OnComboBoxMouseMove(object sender, MouseEventArgs e)
        {
            // Hover flags or drag updates run first, and then the item under the pointer becomes
            // SelectedItem.
            IvMouse(e);
            if (Panel == null)
            {
                return;
            }
            // Takes the first child that contains the pointer; a virtualizing panel holds only
            // realized children, so only those are tested. No match clears SelectedItem, which
            // removes the last highlight.
            foreach (UIElement elementi in Panel.Children)
            {
                if (elementi is FrameworkElement)
                {
                    FrameworkElement fwi = (FrameworkElement)elementi;
                    Point point = e.GetPosition(fwi);
                    if (point.X >= 0 && point.Y >= 0 && point.X <= fwi.ActualWidth && point.Y <= fwi.ActualHeight)
                    {
                        SelectedItem = fwi;
                        return;
                    }
                }
            }
            SelectedItem = null;
        }
        private void OnComboBoxMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs the hit test with the button now down, so the press and drag flags reflect this
            // click before they are checked below.
            IvMouse(e);
            ListBoxItem item = null;
            if (SelectedItem is ListBoxItem)
            {
                item = (ListBoxItem)SelectedItem;
            }
            // Commits the highlighted item's Content to the combo box.
            if (item?.Content != null)
            {
                ComboBox.SelectedItem = item.Content;
            }
            // The checks run in order and each one overwrites mousestatus, so if several flags are
            // set the last match wins. Setting Handled stops the press from reaching the combo
            // box's own handlers.
            if (thumbv?.IsDraggingOutOfCaptured ?? false)
            {
                e.Handled = true;
                Point point = e.GetPosition(trackv);
                mousestatus = Enum_MCombBoxPopupMouseStatus.VerticalDragging;
                // Stores the starting Y in track coordinates as the base for the first drag delta.
                mousevalue = point.Y;
            }
            if (thumbh?.IsDraggingOutOfCaptured ?? false)
            {
                e.Handled = true;
                Point point = e.GetPosition(trackh);
                mousestatus = Enum_MCombBoxPopupMouseStatus.HorizontalDragging;
                mousevalue = point.X;
            }
            if (btn0v?.IsPressedOutOfCaptured ?? false)
            {
                e.Handled = true;
                mousestatus = Enum_MCombBoxPopupMouseStatus.VerticalLessButton;
                // Resetting the counter makes the next UpdateButtonTick call scroll at once.
                buttontick = 0;
            }
            if (btn1v?.IsPressedOutOfCaptured ?? false)
            {
                e.Handled = true;
                mousestatus = Enum_MCombBoxPopupMouseStatus.VerticalMoreButton;
                buttontick = 0;
            }
            if (btn0h?.IsPressedOutOfCaptured ?? false)
            {
                e.Handled = true;
                mousestatus = Enum_MCombBoxPopupMouseStatus.HorizontalLessButton;
                buttontick = 0;
            }
            if (btn1h?.IsPressedOutOfCaptured ?? false)
            {
                e.Handled = true;
                mousestatus = Enum_MCombBoxPopupMouseStatus.HorizontalMoreButton;
                buttontick = 0;
            }
        }
        private void OnComboBoxMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The state is reset before the hit test so that IvMouse takes the Free branch and
            // clears the press flags now that the button is up.
            mousestatus = Enum_MCombBoxPopupMouseStatus.Free;
            IvMouse(e);
        }
        private void OnComboBoxMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A negative Delta scrolls down one line and any other value scrolls up; the vertical
            // track is then synced to the new offset. The event is not marked handled.
            if (e.Delta < 0)
            {
                Panel?.LineDown();
            }
            else
            {
                Panel?.LineUp();
            }
            if (trackv != null && Panel != null)
            {
                trackv.Value = Panel.VerticalOffset;
            }
        }
    }
}
