/*
 * A WPF control that draws a gray frame, labels each edge with the matching coordinate of the
 * Bound rectangle, and keeps a matrix that maps Bound onto its own rendered area with Y pointing
 * up. Changing Bound or resizing the control recomputes that matrix and asks for a redraw.
 * OnRender reads Bound directly, so the labels do not depend on the matrix.
 */
using Draverio.Common.Maths.Geometries;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Draverio.Dialogs.GCodes
{
    public class GModel2DPlatform : UserControl
    {
        public static Typeface Text_Typeface = new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        public static Pen Pen_Border = new Pen(new SolidColorBrush(Color.FromArgb(255, 128, 128, 128)), 1);
        public static Brush Brush_Text = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));



        public Rect Bound
        {
            get
            {
                return (Rect)this.GetValue(BoundProperty);
            }
            set
            {
                this.SetValue(BoundProperty, value);
            }
        }
        /// <summary>
        /// Defaults to a 1000 by 1000 area at the origin; the callback hands each change to the
        /// instance so the matrix follows Bound.
        /// </summary>
        public static DependencyProperty BoundProperty = DependencyProperty.Register("Bound", typeof(Rect), typeof(GModel2DPlatform), new PropertyMetadata(new Rect(0, 0, 1000, 1000), OnPropertyChanged_Bound));
        private static void OnPropertyChanged_Bound(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DPlatform) ((GModel2DPlatform)d).OnBoundChanged(e);
        }
        protected void OnBoundChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdatePlatformTransform();
            InvalidateVisual();
        }

        public Matrix PlatformTransform
        {
            get
            {
                return (Matrix)this.GetValue(PlatformTransformProperty);
            }
            set
            {
                this.SetValue(PlatformTransformProperty, value);
            }
        }
        /// <summary>
        /// The change handler below is empty, so setting this from outside triggers no redraw.
        /// </summary>
        public static DependencyProperty PlatformTransformProperty = DependencyProperty.Register("PlatformTransform", typeof(Matrix), typeof(GModel2DPlatform), new PropertyMetadata(Matrix.Identity, OnPropertyChanged_PlatformTransform));
        private static void OnPropertyChanged_PlatformTransform(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DPlatform) ((GModel2DPlatform)d).OnPlatformTransformChanged(e);
        }
        protected void OnPlatformTransformChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Example: with a 200x100 render size and Bound (0,0,1000,1000), sx=0.2, sy=-0.1, tx=0 and
        /// ty=100, so world (0,0) lands at (0,100), the bottom-left corner, and (1000,1000) lands
        /// at (200,0), the top-right corner.
        /// </summary>
        protected void UpdatePlatformTransform()
        {
            Rect bound = Bound;
            Rect platform = new Rect(new Point(0, 0), RenderSize);
            // A zero width or height would divide by zero, so the earlier matrix is kept
            // unchanged.
            if (MathUtil.IsZero(bound.Width))
            {
                return;
            }
            if (MathUtil.IsZero(bound.Height))
            {
                return;
            }
            double sx = platform.Width / bound.Width;
            // The negative scale flips the axis so larger world Y is drawn higher on screen.
            double sy = -platform.Height / bound.Height;
            double tx = platform.X - sx * bound.X;
            // Anchoring on platform.Bottom sends bound.Y to the bottom edge of the control.
            double ty = platform.Bottom - sy * bound.Y;
            Matrix mx = new Matrix(sx, 0, 0, sy, tx, ty);
            PlatformTransform = mx;
        }



        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            double w = ActualWidth;
            double h = ActualHeight;
            FormattedText ft = null;
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            // Nothing is drawn when either side is under one pixel.
            if (w < 1 || h < 1) return;
            ctx.DrawRectangle(null, Pen_Border, new Rect(0, 0, w, h));
            ft = new FormattedText(string.Format("{0:f2}", Bound.Left), uiCulture, FlowDirection.LeftToRight, Text_Typeface, 12, Brush_Text);
            ft.TextAlignment = TextAlignment.Left;
            ft.MaxTextWidth = w;
            ctx.DrawText(ft, new Point(0, (h - ft.Height) / 2));
            // Drawn at the same point as the Left label, but right-aligned within MaxTextWidth, so
            // it ends at the right edge.
            ft = new FormattedText(string.Format("{0:f2}", Bound.Right), uiCulture, FlowDirection.LeftToRight, Text_Typeface, 12, Brush_Text);
            ft.TextAlignment = TextAlignment.Right;
            ft.MaxTextWidth = w;
            ctx.DrawText(ft, new Point(0, (h - ft.Height) / 2));
            // Rect.Bottom is the larger Y, which the flipped mapping puts at the top, so its label
            // goes at the top and Bound.Top's label goes at the bottom.
            ft = new FormattedText(string.Format("{0:f2}", Bound.Bottom), uiCulture, FlowDirection.LeftToRight, Text_Typeface, 12, Brush_Text);
            ft.TextAlignment = TextAlignment.Center;
            ft.MaxTextWidth = w;
            ctx.DrawText(ft, new Point(0, 0));
            ft = new FormattedText(string.Format("{0:f2}", Bound.Top), uiCulture, FlowDirection.LeftToRight, Text_Typeface, 12, Brush_Text);
            ft.TextAlignment = TextAlignment.Center;
            ft.MaxTextWidth = w;
            ctx.DrawText(ft, new Point(0, h - ft.Height));
        }

        /// <summary>
        /// A new render size changes the target area, so the matrix is rebuilt before the redraw.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdatePlatformTransform();
            InvalidateVisual();
        }
    }
}
