/*
 * Hosts a boolean waveform plot as a WPF Grid that layers a background and axis painter under an
 * inner grid holding the waveform bitmaps. Settings live in dependency properties. Their change
 * handlers either force a bitmap redraw, remap the existing bitmap through UpdateTransform, or
 * just call Update to repaint the background. While the box is visible, a 0.1-second
 * DispatcherTimer asks the image to redraw, and the image skips the work when nothing has changed.
 * The children locate this box on Loaded and read Core, LogicalViewport, Padding and IsFreezed
 * from it, so these properties are the state they share.
 */
using Draverio.UDVs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio.Common.UI
{
    public class MQuickBoolWaveBox : Grid
    {
        private DispatcherTimer timer;
        private MQuickBoolWaveBackground back;
        private MQuickBoolWaveImage image;
        private Grid imagegrid;

        public MQuickBoolWaveBox()
        {
            // The background is added first so the waveform grid renders on top of the frame and
            // grid lines.
            back = new MQuickBoolWaveBackground();
            image = new MQuickBoolWaveImage();
            imagegrid = new Grid()
            {
            };
            // Keeps the inner grid clipped to its own size, so the scaled bitmaps cannot paint
            // over the padding where the axis labels sit.
            imagegrid.SizeChanged += ImageGrid_SizeChanged;
            imagegrid.Children.Add(image);
            Children.Add(back);
            Children.Add(imagegrid);
            // Binding the inner grid's Margin to Padding makes the waveform fill exactly the plot
            // rectangle the background draws. For example, the default padding (80, 0, 20, 20)
            // insets it 80 from the left and 20 from the right and bottom.
            var binder = new Binding(nameof(Padding))
            {
                Source = this,
                Mode = BindingMode.OneWay,
            };
            BindingOperations.SetBinding(imagegrid, MarginProperty, binder);
        }

        /// <summary>
        /// The data source. Replacing it redraws the bitmaps at once and bypasses the change checks
        /// that the timer path uses.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(MQuickTendencyPath), typeof(MQuickBoolWaveBox), new PropertyMetadata(null, OnPropertyChanged_Core));
        public MQuickTendencyPath Core { get => (MQuickTendencyPath)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnCoreChanged(e); }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            image.UpdateBitmapForce();
            Update();
        }

        /// <summary>
        /// The visible logical range, with X across the width and Y up the height; by default it is
        /// 100 wide and 1 high. A change first remaps the existing bitmap so panning and zooming
        /// show immediately. The next timer tick then redraws at the new range, because the strips
        /// compare this value with the one they last drew.
        /// </summary>
        public static readonly DependencyProperty LogicalViewportProperty = DependencyProperty.Register(nameof(LogicalViewport), typeof(Rect), typeof(MQuickBoolWaveBox), new PropertyMetadata(new Rect(0d, 0d, 100d, 1d), OnPropertyChanged_LogicalViewport));
        public Rect LogicalViewport { get => (Rect)GetValue(LogicalViewportProperty); set => SetValue(LogicalViewportProperty, value); }
        private static void OnPropertyChanged_LogicalViewport(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnLogicalViewportChanged(e); }
        protected virtual void OnLogicalViewportChanged(DependencyPropertyChangedEventArgs e)
        {
            image.UpdateTransform();
            Update();
        }

        public static readonly DependencyProperty MaxinumViewportProperty = DependencyProperty.Register(nameof(MaxinumViewport), typeof(Rect), typeof(MQuickBoolWaveBox), new PropertyMetadata(new Rect(0d, 0d, 100d, 1d), OnPropertyChanged_MaxinumViewport));
        public Rect MaxinumViewport { get => (Rect)GetValue(MaxinumViewportProperty); set => SetValue(MaxinumViewportProperty, value); }
        private static void OnPropertyChanged_MaxinumViewport(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnMaxinumViewportChanged(e); }
        protected virtual void OnMaxinumViewportChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty MininumViewportProperty = DependencyProperty.Register(nameof(MininumViewport), typeof(Rect), typeof(MQuickBoolWaveBox), new PropertyMetadata(new Rect(0d, 0d, 1d, 1d), OnPropertyChanged_MininumViewport));
        public Rect MininumViewport { get => (Rect)GetValue(MininumViewportProperty); set => SetValue(MininumViewportProperty, value); }
        private static void OnPropertyChanged_MininumViewport(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnMininumViewportChanged(e); }
        protected virtual void OnMininumViewportChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// While this is true, Update and the image redraw paths return early, so the display keeps
        /// its last picture. Turning it off forces a redraw straight away instead of waiting for
        /// the next tick.
        /// </summary>
        public static readonly DependencyProperty IsFreezedProperty = DependencyProperty.Register(nameof(IsFreezed), typeof(bool), typeof(MQuickBoolWaveBox), new PropertyMetadata(false, OnPropertyChanged_IsFreezed));
        public bool IsFreezed { get => (bool)GetValue(IsFreezedProperty); set => SetValue(IsFreezedProperty, value); }
        private static void OnPropertyChanged_IsFreezed(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnIsFreezedChanged(e); }
        protected virtual void OnIsFreezedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsFreezed == true)
            {
            }
            else
            {
                image.UpdateBitmapForce();
                Update();
            }
        }

        /// <summary>
        /// Space between the box edges and the plot area. It is shared by the background's frame
        /// and, through the binding, by the waveform grid's margin.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(nameof(Padding), typeof(Thickness), typeof(MQuickBoolWaveBox), new PropertyMetadata(new Thickness(80d, 0d, 20d, 20d), OnPropertyChanged_Padding));
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        private static void OnPropertyChanged_Padding(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnPaddingChanged(e); }
        protected virtual void OnPaddingChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Number of equal columns the background splits the plot width into, each with one dashed
        /// line and one label.
        /// </summary>
        public static readonly DependencyProperty HorizontalDivisionProperty = DependencyProperty.Register(nameof(HorizontalDivision), typeof(int), typeof(MQuickBoolWaveBox), new PropertyMetadata(10, OnPropertyChanged_HorizontalDivision));
        public int HorizontalDivision { get => (int)GetValue(HorizontalDivisionProperty); set => SetValue(HorizontalDivisionProperty, value); }
        private static void OnPropertyChanged_HorizontalDivision(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnHorizontalDivisionChanged(e); }
        protected virtual void OnHorizontalDivisionChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public static readonly DependencyProperty VerticalDivisionProperty = DependencyProperty.Register(nameof(VerticalDivision), typeof(int), typeof(MQuickBoolWaveBox), new PropertyMetadata(10, OnPropertyChanged_VerticalDivision));
        public int VerticalDivision { get => (int)GetValue(VerticalDivisionProperty); set => SetValue(VerticalDivisionProperty, value); }
        private static void OnPropertyChanged_VerticalDivision(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnVerticalDivisionChanged(e); }
        protected virtual void OnVerticalDivisionChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Decimal places used for the default horizontal labels.
        /// </summary>
        public static readonly DependencyProperty HorizontalFloatTailProperty = DependencyProperty.Register(nameof(HorizontalFloatTail), typeof(int), typeof(MQuickBoolWaveBox), new PropertyMetadata(2, OnPropertyChanged_HorizontalFloatTail));
        public int HorizontalFloatTail { get => (int)GetValue(HorizontalFloatTailProperty); set => SetValue(HorizontalFloatTailProperty, value); }
        private static void OnPropertyChanged_HorizontalFloatTail(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnHorizontalFloatTailChanged(e); }
        protected virtual void OnHorizontalFloatTailChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public static readonly DependencyProperty VerticalFloatTailProperty = DependencyProperty.Register(nameof(VerticalFloatTail), typeof(int), typeof(MQuickBoolWaveBox), new PropertyMetadata(2, OnPropertyChanged_VerticalFloatTail));
        public int VerticalFloatTail { get => (int)GetValue(VerticalFloatTailProperty); set => SetValue(VerticalFloatTailProperty, value); }
        private static void OnPropertyChanged_VerticalFloatTail(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnVerticalFloatTailChanged(e); }
        protected virtual void OnVerticalFloatTailChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// When set, its GetFormat output replaces the numeric horizontal label. A change only
        /// repaints the background, since the bitmaps do not read it.
        /// </summary>
        public static readonly DependencyProperty HorizontalFormatProviderProperty = DependencyProperty.Register(nameof(HorizontalFormatProvider), typeof(IMTendencyBoxFormatProvider), typeof(MQuickBoolWaveBox), new PropertyMetadata(null, OnPropertyChanged_HorizontalFormatProvider));
        public IMTendencyBoxFormatProvider HorizontalFormatProvider { get => (IMTendencyBoxFormatProvider)GetValue(HorizontalFormatProviderProperty); set => SetValue(HorizontalFormatProviderProperty, value); }
        private static void OnPropertyChanged_HorizontalFormatProvider(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnHorizontalFormatProviderChanged(e); }
        protected virtual void OnHorizontalFormatProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            back?.InvalidateVisual();
        }

        public static readonly DependencyProperty VerticalFormatProviderProperty = DependencyProperty.Register(nameof(VerticalFormatProvider), typeof(IMTendencyBoxFormatProvider), typeof(MQuickBoolWaveBox), new PropertyMetadata(null, OnPropertyChanged_VerticalFormatProvider));
        public IMTendencyBoxFormatProvider VerticalFormatProvider { get => (IMTendencyBoxFormatProvider)GetValue(VerticalFormatProviderProperty); set => SetValue(VerticalFormatProviderProperty, value); }
        private static void OnPropertyChanged_VerticalFormatProvider(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnVerticalFormatProviderChanged(e); }
        protected virtual void OnVerticalFormatProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            back?.InvalidateVisual();
        }

        public static readonly DependencyProperty CanHorizontalScrollProperty = DependencyProperty.Register(nameof(CanHorizontalScroll), typeof(bool), typeof(MQuickBoolWaveBox), new PropertyMetadata(true, OnPropertyChanged_CanHorizontalScroll));
        public bool CanHorizontalScroll { get => (bool)GetValue(CanHorizontalScrollProperty); set => SetValue(CanHorizontalScrollProperty, value); }
        private static void OnPropertyChanged_CanHorizontalScroll(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnCanHorizontalScrollChanged(e); }
        protected virtual void OnCanHorizontalScrollChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public static readonly DependencyProperty CanVerticalScrollProperty = DependencyProperty.Register(nameof(CanVerticalScroll), typeof(bool), typeof(MQuickBoolWaveBox), new PropertyMetadata(true, OnPropertyChanged_CanVerticalScroll));
        public bool CanVerticalScroll { get => (bool)GetValue(CanVerticalScrollProperty); set => SetValue(CanVerticalScrollProperty, value); }
        private static void OnPropertyChanged_CanVerticalScroll(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MQuickBoolWaveBox v) v.OnCanVerticalScrollChanged(e); }
        protected virtual void OnCanVerticalScrollChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Repaints the background. It does nothing while frozen or when Padding leaves no positive
        /// plot size; for example, an actual width of 100 with the default left and right padding
        /// of 80 and 20 stops here. Bitmap redraws are left to the timer and to the forced paths in
        /// the change handlers.
        /// </summary>
        public void Update()
        {
            if (IsFreezed == true) { return; }
            if (ActualWidth <= Padding.Left + Padding.Right) { return; }
            if (ActualHeight <= Padding.Top + Padding.Bottom) { return; }
            back?.InvalidateVisual();
            var core = Core;
            if (core == null) { return; }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The redraw timer exists only while the box is visible, so a hidden box costs no
            // ticks.
            if (e.Property == IsVisibleProperty)
            {
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                {
                    // A new timer is created on each hidden-to-visible transition and passed to
                    // DisposeDispatcherTimer on the reverse one, so the box holds at most one
                    // timer at a time. The 0.1 s interval gives up to ten redraw checks per
                    // second.
                    timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    timer.Interval = TimeSpan.FromSeconds(0.1);
                    timer.Tick += OnTimer;
                    timer.Start();
                    // Repaints the frame right away, since size or settings may have changed while
                    // the box was hidden.
                    back?.InvalidateVisual();
                }
                if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                {
                    App.MW.DisposeDispatcherTimer(timer);
                    timer = null;
                }
            }
        }

        /// <summary>
        /// Calls the change-checking redraw, so ticks with no new data, size or viewport cost only
        /// the comparisons.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            image?.UpdateBitmap();
        }

        private void ImageGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The clip uses the inner grid's own coordinates, starting at 0, 0, because its margin
            // already offsets it by Padding.
            imagegrid.Clip = new RectangleGeometry(new Rect(new Point(0d, 0d), e.NewSize));
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Only the background is repainted here. The bitmaps pick up the new width on the next
            // tick, since their redraw check compares the plot width with the one they last drew.
            back?.InvalidateVisual();
        }
    }
}
