/*
 * A WPF control that shows a ladder value's display text in an editable box, floats on a parent
 * canvas beside a placement rectangle, and reports confirm or cancel through its Yes and No
 * events. Setting Val refills the text, while setting PlacementRectange or a size change moves the
 * box through UpdateLocation. Enter and Escape, or the two buttons, raise Yes and No. Loading,
 * gaining focus or becoming visible moves keyboard focus into the text box.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.GXWorks3.Values
{
    /// <summary>
    /// GXW3ValueBox.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3ValueBox : UserControl
    {
        public GXW3ValueBox()
        {
            InitializeComponent();
        }
        public ILadVal Val { get => (ILadVal)GetValue(ValProperty); set => SetValue(ValProperty, value); }
        public static readonly DependencyProperty ValProperty
            = DependencyProperty.Register(
                nameof(Val),
                typeof(ILadVal),
                typeof(GXW3ValueBox),
                new PropertyMetadata(null, (d, e) =>
                {
                    if (d is GXW3ValueBox a)
                        a.OnValChanged(e);
                }));
        protected virtual void OnValChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null Val, Store or ShowValue each leave the box empty.
            TX_Value.Text = ((IMonitorViewportElement)Val)?.Store?.ShowValue ?? string.Empty;
        }
        public Rect PlacementRectange { get => (Rect)GetValue(PlacementRectangeProperty); set => SetValue(PlacementRectangeProperty, value); }
        public static readonly DependencyProperty PlacementRectangeProperty
            = DependencyProperty.Register(
                nameof(PlacementRectange),
                typeof(Rect),
                typeof(GXW3ValueBox),
                new PropertyMetadata(default(Rect), (d, e) =>
                {
                    if (d is GXW3ValueBox a)
                        a.OnPlacementRectangeChanged(e);
                }));
        protected virtual void OnPlacementRectangeChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateLocation();
        }
        public void UpdateLocation()
        {
            // With no FrameworkElement parent there is no size to test against, so the box sits
            // just below the rectangle, aligned to its left edge.
            if (!(this.Parent is FrameworkElement))
            {
                Canvas.SetLeft(this, PlacementRectange.Left);
                Canvas.SetTop(this, PlacementRectange.Bottom);
                return;
            }
            var p = (FrameworkElement)(this.Parent);
            var rx = p.ActualWidth - PlacementRectange.Left;
            var ry = p.ActualHeight - PlacementRectange.Bottom;
            // If at least 400 units remain right of the rectangle's left edge, left edges align;
            // otherwise the box's right edge meets the rectangle's. Example: parent width 1000 and
            // Left 700 gives 300, so the box's left becomes Right minus ActualWidth.
            if (rx >= 400)
                Canvas.SetLeft(this, PlacementRectange.Left);
            else
                Canvas.SetLeft(this, PlacementRectange.Right - ActualWidth);
            // With fewer than 320 units below the rectangle, the box goes above its top edge
            // instead.
            if (ry >= 320)
                Canvas.SetTop(this, PlacementRectange.Bottom);
            else
                Canvas.SetTop(this, PlacementRectange.Top - ActualHeight);
        }
        public void SelectAll() => TX_Value.SelectAll();
        /// <summary>
        /// Raised by the Yes button or Enter, with this control as sender.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e) => this.Yes?.Invoke(this, e);
        private void BN_No_Click(object sender, RoutedEventArgs e) => this.No?.Invoke(this, e);
        private void TX_Value_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(TX_Value);
        }
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Keyboard.Focus(TX_Value);
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The flip placement uses ActualWidth and ActualHeight, so it must run again once the
            // rendered size is known or changes.
            UpdateLocation();
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                // Only a change from hidden to visible takes focus; OnGotKeyboardFocus then passes
                // it to TX_Value.
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    Keyboard.Focus(this);
                }
            }
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            switch (e.Key)
            {
                case Key.Return:
                    // Marking the preview event handled keeps the key from going on to the text
                    // box as input.
                    e.Handled = true;
                    Yes?.Invoke(this, e);
                    break;
                case Key.Escape:
                    e.Handled = true;
                    No?.Invoke(this, e);
                    break;
            }
        }
    }
}
