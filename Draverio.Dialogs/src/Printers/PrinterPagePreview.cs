/*
 * Draws a scaled preview of a printer page: the paper rectangle, a dashed frame for the printable
 * area inside the margins, and sample heading and paragraph text that fills that frame. The bound
 * IPrinterPage Core is watched through its PropertyChanged event, so any change repaints, and
 * resizing the control also repaints. OnRender fits the paper to the control, keeps its aspect
 * ratio, centres it, and draws in paper units under two pushed transforms. Brushes, fonts and
 * formatted texts are static and shared by every instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.Printers;

namespace Draverio.Dialogs.Printers
{
    /// <summary>
    /// 纸张预览
    /// </summary>
    class PrinterPagePreview : Control
    {
        #region 内部变量
        /// <summary>
        /// 边框笔刷
        /// </summary>
        static Brush Brush_Border = new SolidColorBrush(Color.FromArgb(255, 000, 000, 000));
        /// <summary>
        /// 背景笔刷
        /// </summary>
        static Brush Brush_Background = new SolidColorBrush(Color.FromArgb(255, 252, 252, 252));
        /// <summary>
        /// 虚框
        /// </summary>
        static Brush Brush_Dash = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        /// <summary>
        /// 字体
        /// </summary>
        static Brush Brush_Font = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        /// <summary>
        /// 预览文字
        /// </summary>
        static Typeface Typeface_Text1 = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
        /// <summary>
        /// 预览文字
        /// </summary>
        static Typeface Typeface_Text2 = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
        /// <summary>
        /// 预览文字
        /// </summary>
        static Typeface Typeface_Text3 = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        /// <summary>
        /// Font sizes used when the static texts are built. The text is drawn under the paper scale
        /// transform, so on screen it shrinks or grows with the preview.
        /// </summary>
        static double FontSize_Text1 = 16;
        static double FontSize_Text2 = 14;
        static double FontSize_Text3 = 12;

        /// <summary>
        /// 主题
        /// </summary>
        static FormattedText Text1 = new FormattedText(
            Draverio.Common.Properties.Resources.Print_MainTitle, System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface_Text1, FontSize_Text1, Brush_Font);
        /// <summary>
        /// 子标题
        /// </summary>
        static FormattedText Text2 = new FormattedText(
            Draverio.Common.Properties.Resources.Print_SubtItle, System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface_Text2, FontSize_Text2, Brush_Font);
        /// <summary>
        /// 正文
        /// </summary>
        static FormattedText Text3 = new FormattedText(
            Draverio.Common.Properties.Resources.Print_Paragraph +
            Draverio.Common.Properties.Resources.Print_Paragraph + 
            Draverio.Common.Properties.Resources.Print_Paragraph + 
            Draverio.Common.Properties.Resources.Print_Paragraph + 
            Draverio.Common.Properties.Resources.Print_Paragraph + 
            Draverio.Common.Properties.Resources.Print_Paragraph,
            System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface_Text3, FontSize_Text3, Brush_Font);
        #endregion

        #region 构造

        /// <summary>
        /// Freezing the shared brushes makes them read-only. A frozen Freezable can be used from
        /// any thread and does not need change tracking while it renders.
        /// </summary>
        static PrinterPagePreview()
        {
            Brush_Border.Freeze();
            Brush_Background.Freeze();
            Brush_Dash.Freeze();
            Brush_Font.Freeze();
        }
        #endregion

        #region 属性
        /// <summary>
        /// 绑定属性
        /// </summary>
        public IPrinterPage Core
        {
            get { return (IPrinterPage)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// 绑定属性
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IPrinterPage), typeof(PrinterPagePreview), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PrinterPagePreview)
            {
                ((PrinterPagePreview)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Moves the PropertyChanged subscription from the old page to the new one, so a replaced
        /// page no longer causes repaints. It then repaints once for the new value.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IPrinterPage)
            {
                ((IPrinterPage)e.OldValue).PropertyChanged -= this.OnCorePropertyChanged;
            }
            if(e.NewValue is IPrinterPage)
            {
                ((IPrinterPage)e.NewValue).PropertyChanged += this.OnCorePropertyChanged;
            }
            this.InvalidateVisual();
        }
        #endregion

        #region 重写方法

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            // Nothing is drawn without a page or paper. These returns happen before any transform
            // is pushed, so no Pop is needed.
            if(this.Core == null)
            {
                return;
            }
            if(this.Core.Paper == null)
            {
                return;
            }
            double aw = this.ActualWidth;
            double ah = this.ActualHeight;
            double w = this.Core.Paper.Width;
            double h = this.Core.Paper.Height;
            // Printable size is the paper size minus the margins. For example, a 210-wide paper
            // with 20 and 15 side margins gives 175.
            double pw = w - this.Core.Margin.Left - this.Core.Margin.Right;
            double ph = h - this.Core.Margin.Top - this.Core.Margin.Bottom;
            // A zero control size or paper size would make the scale factors below divide by zero.
            if(aw == 0 || ah == 0 || w == 0 || h == 0)
            {
                return;
            }

            //旋转纸张方向的清况下，实际纸张大小和边距要调换
            if (this.Core.IsRotate)
            {
                // Paper width and height are swapped, and so are the printable width and height
                // computed above. The margin values are still used as stored.
                double nw = w, nh = h;
                double n1 = pw, n2 = ph;
                w = nh;
                h = nw;
                pw = n2;
                ph = n1;
            }

            //构造线条
            Pen pen_dash = new Pen(Brush_Dash, 2);
            Pen pen_border = new Pen(Brush_Border, 1);
            pen_dash.DashStyle = DashStyles.Dash;
            pen_dash.DashCap = PenLineCap.Flat;

            //等比缩放
            if (w / h < aw / ah)
            {
                //横向填充
                ctx.PushTransform(new ScaleTransform(ah / h, ah / h));
                // The translate is pushed after the scale, so its offset is in paper units.
                // Example: a 400x200 control and 210x297 paper give 210/297≈0.707 < 2, a scale of
                // 200/297≈0.673, and an offset of (400*297/200-210)/2=192 paper units, about 129
                // px, which centres the page.
                ctx.PushTransform(new TranslateTransform(((aw * h / ah - w) / 2), 0));
                // Pen widths are divided by the scale so that lines stay about 2 px and 1 px wide
                // on screen.
                pen_dash.Thickness = 2 * h / ah;
                pen_border.Thickness = 1 * h / ah;
            }
            else
            {
                //纵向填充
                ctx.PushTransform(new ScaleTransform(aw / w, aw / w));
                // Here width sets the scale, and the page is centred vertically with the same
                // formula applied to the other axis.
                ctx.PushTransform(new TranslateTransform(0, ((ah * w / aw - h) / 2)));
                pen_dash.Thickness = 2 * w / aw;
                pen_border.Thickness = 1 * w / aw;
            }

            //绘制纸张
            ctx.DrawRectangle
            (
                Brush_Background,
                pen_border,
                new Rect(0, 0, w, h)
            );

            //打印机反馈的边界减去边距为零，会发生异常
            if (pw > 0 && ph > 0)
            {
                //绘制虚框
                double y = 0d;
                // These texts are static and shared, so each render overwrites their wrap width
                // with this page's printable width. The 256-line cap is set only on the two
                // headings.
                Text1.MaxTextWidth = Text2.MaxTextWidth = Text3.MaxTextWidth = pw;
                Text1.MaxLineCount = Text2.MaxLineCount = 256;
                {
                    ctx.DrawRectangle
                    (
                        null,
                        pen_dash,
                        new Rect(this.Core.Margin.Left, this.Core.Margin.Top, pw, ph)
                    );
                    // The main title is always drawn. The subtitle is drawn only if it ends
                    // strictly above the frame bottom, and paragraph blocks repeat while the next
                    // one still fits, so they never run past ph.
                    ctx.DrawText(Text1, new Point(this.Core.Margin.Left, this.Core.Margin.Top + y));
                    y += Text1.Height;
                    if((y + Text2.Height) < ph)
                    {
                        ctx.DrawText(Text2, new Point(this.Core.Margin.Left, this.Core.Margin.Top + y));
                        y += Text2.Height;
                        while ((y + Text3.Height) < ph)
                        {
                            ctx.DrawText(Text3, new Point(this.Core.Margin.Left, this.Core.Margin.Top + y));
                            y += Text3.Height;
                        }
                    }
                }
            }
            
            // The two Pops match the two PushTransform calls made in whichever branch ran.
            ctx.Pop();
            ctx.Pop();
        }
        /// <summary>
        /// Drawing depends on ActualWidth and ActualHeight, so a size change forces a repaint.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }
        #endregion

        #region 内部事件

        /// <summary>
        /// Any property change on the page causes a repaint, whatever the property name.
        /// </summary>
        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }
        #endregion
    }
}
