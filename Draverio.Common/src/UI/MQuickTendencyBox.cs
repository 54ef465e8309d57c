/*
 * Stacks a scale-and-grid background behind a bitmap of trend paths and keeps both in step with
 * the data range, sizes and settings. The background fills the whole box, while the image sits in
 * an inner grid inset by Padding and clipped to it. Property callbacks and size changes run
 * Update, which repaints the background and refreshes the image's scale and bitmap unless
 * IsFreezed is set. While the box is visible, a timer asks the image ten times a second to redraw
 * if needed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio.Common.UI
{
    /// <summary>
    /// A fast trend chart: the scale and grid (<see cref="MQuickTendencyBackground"/>) behind the
    /// paths of Core drawn into one bitmap (<see cref="MQuickTendencyPathImage"/>). The plot area
    /// is the box less Padding; LogicalViewport is the data range it shows. While visible, a
    /// timer redraws whenever a path has changed.
    /// </summary>
    public class MQuickTendencyBox : Grid
    {
        /// <summary>
        /// The timer exists only while the box is visible; it is created and disposed through
        /// App.MW.
        /// </summary>
        private DispatcherTimer timer;
        private readonly MQuickTendencyBackground back;
        private readonly MQuickTendencyPathImage image;
        private readonly Grid imagegrid;

        public MQuickTendencyBox()
        {
            back = new MQuickTendencyBackground();
            image = new MQuickTendencyPathImage(this);
            imagegrid = new Grid();
            imagegrid.SizeChanged += ImageGrid_SizeChanged;
            imagegrid.Children.Add(image);
            // Added first, the background lies under the image grid.
            Children.Add(back);
            Children.Add(imagegrid);
            // Padding becomes the inner grid's margin, so the plot area is the box less Padding
            // while the background keeps the full size.
            BindingOperations.SetBinding(imagegrid, MarginProperty, new Binding(nameof(Padding)) { Source = this, Mode = BindingMode.OneWay });
        }

        /// <summary>
        /// A new Core, like a change of IsFreezed, calls UpdateBitmapForce before Update.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(MQuickTendencyBoxCore), typeof(MQuickTendencyBox), new PropertyMetadata(null, OnPropertyChanged_Redraw));
        public MQuickTendencyBoxCore Core { get => (MQuickTendencyBoxCore)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }

        /// <summary>
        /// The default range runs from 0 to 100 on both axes.
        /// </summary>
        public static readonly DependencyProperty LogicalViewportProperty = DependencyProperty.Register(nameof(LogicalViewport), typeof(Rect), typeof(MQuickTendencyBox), new PropertyMetadata(new Rect(0d, 0d, 100d, 100d), OnPropertyChanged_LogicalViewport));
        public Rect LogicalViewport { get => (Rect)GetValue(LogicalViewportProperty); set => SetValue(LogicalViewportProperty, value); }
        private static void OnPropertyChanged_LogicalViewport(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The image's transform is updated before Update repaints the scale and bitmap for the
            // new range.
            if (d is MQuickTendencyBox v) { v.image.UpdateTransform(); v.Update(); }
        }

        /// <summary>
        /// Changing MaxinumViewport or MininumViewport triggers no redraw.
        /// </summary>
        public static readonly DependencyProperty MaxinumViewportProperty = DependencyProperty.Register(nameof(MaxinumViewport), typeof(Rect), typeof(MQuickTendencyBox), new PropertyMetadata(new Rect(0d, 0d, 100d, 100d)));
        public Rect MaxinumViewport { get => (Rect)GetValue(MaxinumViewportProperty); set => SetValue(MaxinumViewportProperty, value); }

        public static readonly DependencyProperty MininumViewportProperty = DependencyProperty.Register(nameof(MininumViewport), typeof(Rect), typeof(MQuickTendencyBox), new PropertyMetadata(new Rect(0d, 0d, 1d, 1d)));
        public Rect MininumViewport { get => (Rect)GetValue(MininumViewportProperty); set => SetValue(MininumViewportProperty, value); }

        /// <summary>
        /// While true nothing is redrawn; turning it off redraws at once.
        /// </summary>
        public static readonly DependencyProperty IsFreezedProperty = DependencyProperty.Register(nameof(IsFreezed), typeof(bool), typeof(MQuickTendencyBox), new PropertyMetadata(false, OnPropertyChanged_Redraw));
        public bool IsFreezed { get => (bool)GetValue(IsFreezedProperty); set => SetValue(IsFreezedProperty, value); }

        /// <summary>
        /// The default insets are 80 left, 0 top, 20 right and 20 bottom.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(nameof(Padding), typeof(Thickness), typeof(MQuickTendencyBox), new PropertyMetadata(new Thickness(80d, 0d, 20d, 20d), OnPropertyChanged_Update));
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        /// <summary>
        /// The divisions, float tails and format providers only run Update when they change.
        /// </summary>
        public static readonly DependencyProperty HorizontalDivisionProperty = DependencyProperty.Register(nameof(HorizontalDivision), typeof(int), typeof(MQuickTendencyBox), new PropertyMetadata(10, OnPropertyChanged_Update));
        public int HorizontalDivision { get => (int)GetValue(HorizontalDivisionProperty); set => SetValue(HorizontalDivisionProperty, value); }

        public static readonly DependencyProperty VerticalDivisionProperty = DependencyProperty.Register(nameof(VerticalDivision), typeof(int), typeof(MQuickTendencyBox), new PropertyMetadata(10, OnPropertyChanged_Update));
        public int VerticalDivision { get => (int)GetValue(VerticalDivisionProperty); set => SetValue(VerticalDivisionProperty, value); }

        public static readonly DependencyProperty HorizontalFloatTailProperty = DependencyProperty.Register(nameof(HorizontalFloatTail), typeof(int), typeof(MQuickTendencyBox), new PropertyMetadata(2, OnPropertyChanged_Update));
        public int HorizontalFloatTail { get => (int)GetValue(HorizontalFloatTailProperty); set => SetValue(HorizontalFloatTailProperty, value); }

        public static readonly DependencyProperty VerticalFloatTailProperty = DependencyProperty.Register(nameof(VerticalFloatTail), typeof(int), typeof(MQuickTendencyBox), new PropertyMetadata(2, OnPropertyChanged_Update));
        public int VerticalFloatTail { get => (int)GetValue(VerticalFloatTailProperty); set => SetValue(VerticalFloatTailProperty, value); }

        public static readonly DependencyProperty HorizontalFormatProviderProperty = DependencyProperty.Register(nameof(HorizontalFormatProvider), typeof(IMTendencyBoxFormatProvider), typeof(MQuickTendencyBox), new PropertyMetadata(null, OnPropertyChanged_Update));
        public IMTendencyBoxFormatProvider HorizontalFormatProvider { get => (IMTendencyBoxFormatProvider)GetValue(HorizontalFormatProviderProperty); set => SetValue(HorizontalFormatProviderProperty, value); }

        public static readonly DependencyProperty VerticalFormatProviderProperty = DependencyProperty.Register(nameof(VerticalFormatProvider), typeof(IMTendencyBoxFormatProvider), typeof(MQuickTendencyBox), new PropertyMetadata(null, OnPropertyChanged_Update));
        public IMTendencyBoxFormatProvider VerticalFormatProvider { get => (IMTendencyBoxFormatProvider)GetValue(VerticalFormatProviderProperty); set => SetValue(VerticalFormatProviderProperty, value); }

        private static void OnPropertyChanged_Update(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MQuickTendencyBox v) v.Update();
        }
        private static void OnPropertyChanged_Redraw(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MQuickTendencyBox v) { v.image.UpdateBitmapForce(); v.Update(); }
        }

        public void Update()
        {
            // While frozen nothing is touched, not even the background.
            if (IsFreezed) return;
            back.InvalidateVisual();
            // UpdateScale is called before UpdateBitmap, so the bitmap pass comes after the scale
            // has been refreshed.
            image.UpdateScale();
            image.UpdateBitmap();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only visibility changes matter here; every other property is left to the base class
            // and the callbacks.
            if (e.Property != IsVisibleProperty) return;
            // The timer == null check keeps a second show from starting a second timer.
            if ((bool)e.NewValue && timer == null)
            {
                timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                // An interval of 0.1 s gives ten ticks a second.
                timer.Interval = TimeSpan.FromSeconds(0.1);
                timer.Tick += OnTimer;
                timer.Start();
                // Path changes made while hidden had no timer to pick them up, so the box updates
                // at once when shown.
                Update();
            }
            if (!(bool)e.NewValue && timer != null)
            {
                // The handler is unhooked and the field cleared, so the next show builds a fresh
                // timer.
                timer.Tick -= OnTimer;
                App.MW.DisposeDispatcherTimer(timer);
                timer = null;
            }
        }

        private void OnTimer(object sender, EventArgs e)
        {
            // Ticks only refresh the bitmap; the background is repainted only by Update.
            image.UpdateBitmap();
        }

        private void ImageGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The clip is in the inner grid's own coordinates, so it starts at 0,0, spans the new
            // size and hides image content past the plot area.
            imagegrid.Clip = new RectangleGeometry(new Rect(new Point(0d, 0d), e.NewSize));
            // A new size also needs a new scale and bitmap.
            Update();
        }
    }
}
