/*
 * Draws a busy indicator as a WPF control: a ring of up to eight rounded beams around a fixed
 * center, with one centered line of Message text below it. The number of beams drawn is in
 * proportion to Tick over TickMax. Changes to Tick or Message, and any size change, call
 * InvalidateVisual so that OnRender repaints from the current values. All beam geometry and the
 * fill come from static fields that every instance shares and reads at each render.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace Draverio.View.GXWorks3.BusyBackworks
{
    public class GXW3BusyBackworkView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// These statics are mutable and shared by all instances. Changing one affects every
        /// control's next render but does not trigger a redraw by itself.
        /// </summary>
        public static double BeamThickness = 8;
        public static double BeamLength = 24;
        public static double BeamCenterHeight = 80;
        public static double BeamCenterSpan = 24;
        public static System.Windows.Media.Brush BeamFill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 128, 128, 128));

        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register("TickMax", typeof(int), typeof(GXW3BusyBackworkView), new PropertyMetadata(200, OnPropertyChanged_TickMax));
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register("Tick", typeof(int), typeof(GXW3BusyBackworkView), new PropertyMetadata(0, OnPropertyChanged_Tick));
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(GXW3BusyBackworkView), new PropertyMetadata(string.Empty, OnPropertyChanged_Message));

        static GXW3BusyBackworkView()
        {
            // Freezing the shared brush lets every instance, on any thread, use it without change
            // tracking.
            BeamFill.Freeze();
        }

        public GXW3BusyBackworkView()
        {
            this.Width = 240;
            this.Height = 160;
        }

        public int TickMax
        {
            get { return (int)this.GetValue(TickMaxProperty); }
            set { this.SetValue(TickMaxProperty, value); }
        }

        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3BusyBackworkView)
            {
                ((GXW3BusyBackworkView)d).OnTickMaxChanged(e);
            }
        }

        /// <summary>
        /// The base version does nothing, so a new TickMax shows only at the next render that
        /// something else causes. Subclasses may override it.
        /// </summary>
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public int Tick
        {
            get { return (int)this.GetValue(TickProperty); }
            set { this.SetValue(TickProperty, value); }
        }

        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3BusyBackworkView)
            {
                ((GXW3BusyBackworkView)d).OnTickChanged(e);
            }
        }

        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        public string Message
        {
            get { return (string)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }

        private static void OnPropertyChanged_Message(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3BusyBackworkView)
            {
                ((GXW3BusyBackworkView)d).OnMessageChanged(e);
            }
        }

        protected virtual void OnMessageChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        protected override void OnRender(System.Windows.Media.DrawingContext ctx)
        {
            base.OnRender(ctx);

            double width = this.ActualWidth;
            double height = this.ActualHeight;

            double center_x = width / 2;
            // The ring center sits a fixed distance from the top, whatever the control height;
            // only the horizontal center follows ActualWidth.
            double center_y = GXW3BusyBackworkView.BeamCenterHeight;
            // With the defaults, y0 = 80 - 24 = 56 and y1 = 56 - 24 = 32, so each beam is 24 long
            // and ends 24 above the center. x0..x1 is 8 wide around center_x.
            double y0 = center_y - GXW3BusyBackworkView.BeamCenterSpan;
            double y1 = y0 - GXW3BusyBackworkView.BeamLength;
            double x0 = center_x - GXW3BusyBackworkView.BeamThickness / 2;
            double x1 = center_x + GXW3BusyBackworkView.BeamThickness / 2;
            
            {
                // Integer arithmetic maps Tick to a beam count. With TickMax 200: Tick 0 gives 1
                // beam, Tick 100 gives 800/200+1 = 5, and Tick 199 gives 1592/200+1 = 8. Tick 200
                // gives 9, and the ninth beam lands on the first at 360 degrees.
                int ticks = this.Tick * 8 / this.TickMax + 1;
                for (int i = 0; i < ticks; ++i)
                {
                    // Each beam is the same upright rectangle rotated by 45 degrees times i about
                    // the center. Pop undoes the transform so the rotations do not accumulate.
                    ctx.PushTransform(new System.Windows.Media.RotateTransform(360.0 * i / 8, center_x, center_y));
                    ctx.DrawRoundedRectangle(GXW3BusyBackworkView.BeamFill, null, new Rect(x0, y1, x1 - x0, y0 - y1), 2, 2);
                    ctx.Pop();
                }
            }

            {
                System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface("微软雅黑");
                System.Windows.Media.FormattedText ft = System.Windows.WPFExtends.GetFormattedText(this.Message, typeface, 12, System.Windows.Media.Brushes.Black);
                // The text is limited to one line at the control width and centered within that
                // width, which is why the draw origin's x is 0.
                ft.MaxLineCount = 1;
                ft.MaxTextWidth = width;
                ft.TextAlignment = TextAlignment.Center;
                // With the defaults, the top of the text sits at 80 + 24 + 24 + 30 = 158.
                ctx.DrawText(ft, new Point(0, center_y + GXW3BusyBackworkView.BeamCenterSpan + GXW3BusyBackworkView.BeamLength + 30));
            }

            return;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // A redraw is needed here because center_x and the text width both depend on
            // ActualWidth.
            this.InvalidateVisual();
        }
    }
}
