/*
 * Draws a gray frame around the control with the four edge coordinates of Bound printed at its
 * left, right, top and bottom. It also keeps PlatformTransform as the matrix that maps Bound's
 * coordinates, with Y pointing up, onto the control's pixel area. A change to Bound or to the
 * render size rebuilds the matrix and then requests a redraw, so the labels and the matrix follow
 * the same Bound. OnRender reads Bound directly and does not use the matrix.
 */
using System.Globalization;
using System.Threading;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Draverio.Common.Maths.Geometries;


namespace Draverio.Dialogs.GCodes
{
    /// <summary>
    /// 经纬度指示字符
    /// </summary>
    public class GModel2DPlatform : UserControl
    {
        /// <summary>
        /// These drawing resources are static, so every instance shares them. The static
        /// constructor below freezes the pen and brush, which makes them read-only and usable from
        /// any thread.
        /// </summary>
        public static Typeface Text_Typeface = new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        public static Pen Pen_Border = new Pen(new SolidColorBrush(Color.FromArgb(255, 128, 128, 128)), 1);
        public static Brush Brush_Text = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

        static GModel2DPlatform()
        {
            Pen_Border.Freeze();
            Brush_Text.Freeze();
        }

        #region Bound 依赖属性

        /// <summary>
        /// Bound 依赖项属性
        /// </summary>
        public static DependencyProperty BoundProperty = DependencyProperty.Register(
            "Bound", typeof(Rect), typeof(GModel2DPlatform),
            new PropertyMetadata(new Rect(0, 0, 1000, 1000), OnPropertyChanged_Bound));

        /// <summary>
        /// Bound 属性
        /// </summary>
        public Rect Bound
        {
            get { return (Rect)GetValue(BoundProperty); }
            set { SetValue(BoundProperty, value); }
        }

        /// <summary>
        /// Dependency property callbacks are static, so the changed object is cast back to this
        /// control before the instance handler runs.
        /// </summary>
        private static void OnPropertyChanged_Bound(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DPlatform)
                ((GModel2DPlatform)d).OnBoundChanged(e);
        }

        /// <summary>
        /// OnBoundChanged 事件响应方法
        /// </summary>
        protected void OnBoundChanged(DependencyPropertyChangedEventArgs e)
        {
            // The matrix is rebuilt before the redraw is queued, because both depend on the new
            // Bound.
            UpdatePlatformTransform();
            InvalidateVisual();
        }

        #endregion


        #region PlatformTransform 依赖属性

        /// <summary>
        /// PlatformTransform 依赖项属性
        /// </summary>
        public static DependencyProperty PlatformTransformProperty = DependencyProperty.Register(
            "PlatformTransform", typeof(Matrix), typeof(GModel2DPlatform),
            new PropertyMetadata(Matrix.Identity, OnPropertyChanged_PlatformTransform));

        /// <summary>
        /// PlatformTransform 属性
        /// </summary>
        public Matrix PlatformTransform
        {
            get { return (Matrix)GetValue(PlatformTransformProperty); }
            set { SetValue(PlatformTransformProperty, value); }
        }

        private static void OnPropertyChanged_PlatformTransform(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GModel2DPlatform)
                ((GModel2DPlatform)d).OnPlatformTransformChanged(e);
        }

        /// <summary>
        /// OnPlatformTransformChanged 事件响应方法
        /// </summary>
        protected void OnPlatformTransformChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }

        #endregion

        

        /// <summary>
        /// X is scaled by pixels per unit and Y by the negative ratio, so larger Y goes up. The
        /// offsets pin Bound's left X to pixel 0 and its lowest Y to the bottom row. With the
        /// default Bound (0,0,1000,1000) and a 500x250 control, scaleX is 0.5, scaleY is -0.25,
        /// offsetX is 0 and offsetY is 250. So (0,0) maps to (0,250) and (1000,1000) maps to
        /// (500,0).
        /// </summary>
        protected void UpdatePlatformTransform()
        {
            Rect bound = Bound;
            // Before the first layout RenderSize can be zero, which gives scales of 0.
            // OnRenderSizeChanged builds the matrix again once a size is known.
            Rect canvasBound = new Rect(new Point(0, 0), RenderSize);
            // A zero width or height in Bound would divide by zero, so in that case the previous
            // PlatformTransform is kept unchanged.
            if (MathUtil.IsZero(bound.Width)) return;
            if (MathUtil.IsZero(bound.Height)) return;
            double scaleX = canvasBound.Width / bound.Width;
            double scaleY = -canvasBound.Height / bound.Height;
            double offsetX = canvasBound.X - scaleX * bound.X;
            double offsetY = canvasBound.Bottom - scaleY * bound.Y;
            Matrix transform = new Matrix(scaleX, 0, 0, scaleY, offsetX, offsetY);
            PlatformTransform = transform;
        }


        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            double width = ActualWidth;
            double height = ActualHeight;
            FormattedText text = null;
            // The text is shaped with the UI culture, but string.Format with no provider formats
            // the numbers with the thread's current culture.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // Nothing is drawn when the control is under one pixel wide or tall.
            if (width < 1) return;
            if (height < 1) return;
            
            ctx.DrawRectangle(null, Pen_Border, new Rect(0, 0, width, height));

            // 左
            text = new FormattedText(
                string.Format("{0:f2}", Bound.Left), culture, FlowDirection.LeftToRight, Text_Typeface, 12, Brush_Text);
            text.TextAlignment = TextAlignment.Left;
            text.MaxTextWidth = width;
            ctx.DrawText(text, new Point(0, (height - text.Height) / 2));

            // 右
            text = new FormattedText(
                string.Format("{0:f2}", Bound.Right), culture, FlowDirection.LeftToRight, Text_Typeface, 12, Brush_Text);
            // Every label starts at x 0 with MaxTextWidth spanning the whole control, so right and
            // center alignment place the text within that width.
            text.TextAlignment = TextAlignment.Right;
            text.MaxTextWidth = width;
            ctx.DrawText(text, new Point(0, (height - text.Height) / 2));

            // 上 (Y points up, so the top edge is the bound's largest Y, Rect.Bottom)
            text = new FormattedText(
                string.Format("{0:f2}", Bound.Bottom), culture, FlowDirection.LeftToRight, Text_Typeface, 12, Brush_Text);
            text.TextAlignment = TextAlignment.Center;
            text.MaxTextWidth = width;
            ctx.DrawText(text, new Point(0, 0));

            // 下
            text = new FormattedText(
                string.Format("{0:f2}", Bound.Top), culture, FlowDirection.LeftToRight, Text_Typeface, 12, Brush_Text);
            text.TextAlignment = TextAlignment.Center;
            text.MaxTextWidth = width;
            ctx.DrawText(text, new Point(0, height - text.Height));

        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Resizing changes the pixels-per-unit scale, so the matrix is rebuilt here as well as
            // when Bound changes.
            UpdatePlatformTransform();
            InvalidateVisual();
        }



    }


}
