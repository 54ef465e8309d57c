/*
 * Draws a busy indicator: a ring of up to eight grey rounded bars, each turned a further 45
 * degrees around a fixed centre, with a one-line message centred below it. The number of bars
 * grows with Tick relative to TickMax. Changes to Tick or Message, and changes to the rendered
 * size, invalidate the visual, so OnRender redraws from the current values. The static beam
 * settings are shared by every instance and are read again on each render.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio.View.GXWorks3.BusyBackworks
{
    public class GXW3BusyBackworkView : UserControl
    {
        /// <summary>
        /// These fields are static, so a change reaches every instance at its next render.
        /// Thickness, length and span are in device-independent units.
        /// </summary>
        public static double BeamThickness = 8;
        public static double BeamLength = 24;
        /// <summary>
        /// Sets the Y coordinate of the ring's centre, measured from the top. It is not derived
        /// from ActualHeight.
        /// </summary>
        public static double BeamCenterHeight = 80;
        /// <summary>
        /// Sets the gap between the ring's centre and the inner end of each bar.
        /// </summary>
        public static double BeamCenterSpan = 24;
        public static Brush BeamFill = new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x80));

        public GXW3BusyBackworkView()
        {
            // Sets the default size. OnRender still takes the horizontal centre from ActualWidth,
            // so a resized control stays centred.
            this.Width = 240;
            this.Height = 160;
        }

        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register("TickMax", typeof(int),
            typeof(GXW3BusyBackworkView), new PropertyMetadata(200, OnPropertyChanged_TickMax));
        public int TickMax { get { return (int)GetValue(TickMaxProperty); } set { SetValue(TickMaxProperty, value); } }
        /// <summary>
        /// Forwards to the virtual hook so a subclass can react. The base hook does nothing, so a
        /// change to TickMax alone appears at the next redraw caused by Tick, Message or size.
        /// </summary>
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3BusyBackworkView) ((GXW3BusyBackworkView)d).OnTickMaxChanged(e);
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public static readonly DependencyProperty TickProperty = DependencyProperty.Register("Tick", typeof(int),
            typeof(GXW3BusyBackworkView), new PropertyMetadata(0, OnPropertyChanged_Tick));
        public int Tick { get { return (int)GetValue(TickProperty); } set { SetValue(TickProperty, value); } }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3BusyBackworkView) ((GXW3BusyBackworkView)d).OnTickChanged(e);
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(String),
            typeof(GXW3BusyBackworkView), new PropertyMetadata(String.Empty, OnPropertyChanged_Message));
        public String Message { get { return (String)GetValue(MessageProperty); } set { SetValue(MessageProperty, value); } }
        private static void OnPropertyChanged_Message(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3BusyBackworkView) ((GXW3BusyBackworkView)d).OnMessageChanged(e);
        }
        protected virtual void OnMessageChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            var w = this.ActualWidth; var h = this.ActualHeight;
            var cx = w / 2; var cy = BeamCenterHeight;
            // With the defaults, the bar runs from y 32 (80 - 24 - 24) to y 56, above the centre,
            // and from cx - 4 to cx + 4.
            var by1 = cy - BeamCenterSpan; var by0 = by1 - BeamLength;
            var bx0 = cx - BeamThickness / 2; var bx1 = cx + BeamThickness / 2;
            // backwork beam
            var cnBeam = Tick * 8 / TickMax + 1;
            // The bar count uses integer division. Tick 0 gives one bar. Tick 100 with TickMax 200
            // gives 4 + 1 = 5. Tick equal to TickMax gives 9, and the ninth is drawn at 360
            // degrees over the first. TickMax 0 throws DivideByZeroException.
            for (int ntic = 0; ntic < cnBeam; ntic++)
            {
                // Bar n is turned n * 45 degrees around (cx, cy). The Pop after drawing restores
                // the untransformed context for the next bar and for the text.
                ctx.PushTransform(new RotateTransform(360.0 * ntic / 8, cx, cy));
                ctx.DrawRoundedRectangle(BeamFill, null, new Rect(bx0, by0, bx1 - bx0, by1 - by0), 2, 2);
                ctx.Pop();
            }
            // backwork text
            var typeface = new Typeface("微软雅黑");
            // The text is drawn at size 12 in black, formatted for the current UI culture.
            var formatText = new FormattedText(Message, System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, typeface, 12, Brushes.Black);
            // Setting MaxTextWidth to the full width with centred alignment centres the text on
            // the control. MaxLineCount 1 keeps it to a single line.
            formatText.MaxLineCount = 1; formatText.MaxTextWidth = w; formatText.TextAlignment = TextAlignment.Center;
            // With the defaults, the top of the text sits at y 158 (80 + 24 + 24 + 30).
            ctx.DrawText(formatText, new Point(0, cy + BeamCenterSpan + BeamLength + 30));
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // This redraw is needed because the bar positions and the text width both come from
            // ActualWidth.
            InvalidateVisual();
        }
    }
}
