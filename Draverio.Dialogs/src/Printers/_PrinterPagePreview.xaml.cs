/*
 * Draws a scaled thumbnail of a printed page. It shows the paper outline, a dashed rectangle for
 * the area inside the margins, and then a title, a subtitle and repeated paragraph text stacked
 * until that area is full. Core supplies the paper size, the margins and the rotation. The preview
 * redraws when Core is replaced, when Core raises PropertyChanged, and when the control is
 * resized.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Draverio.Common.Printers;
using Draverio.Common.Utilitys.LoopUtilitys;
using Draverio.Common.Utilitys.PropertyUtility;

namespace Draverio.Dialogs.Printers
{
    internal class PrinterPagePreview : Control
    {
        private static Brush Brush_Border = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        private static Brush Brush_Background = new SolidColorBrush(Color.FromArgb(255, 252, 252, 252));
        private static Brush Brush_Dash = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        private static Brush Brush_Font = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        private static Typeface Typeface_Text1 = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
        private static Typeface Typeface_Text2 = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
        private static Typeface Typeface_Text3 = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        private static Double FontSize_Text1 = 16;
        private static Double FontSize_Text2 = 14;
        private static Double FontSize_Text3 = 12;
        /// <summary>
        /// The sample texts are static, so all previews share them. They are built once, with the
        /// UI culture of the thread that first uses this class.
        /// </summary>
        private static FormattedText Text1 = new FormattedText(Draverio.Common.Properties.Resources.Print_MainTitle,
            System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface_Text1, FontSize_Text1, Brush_Font);
        private static FormattedText Text2 = new FormattedText(Draverio.Common.Properties.Resources.Print_SubtItle,
            System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface_Text2, FontSize_Text2, Brush_Font);
        private static FormattedText Text3 = new FormattedText(Draverio.Common.Properties.Resources.Print_Paragraph
            + Draverio.Common.Properties.Resources.Print_Paragraph
            + Draverio.Common.Properties.Resources.Print_Paragraph
            + Draverio.Common.Properties.Resources.Print_Paragraph
            + Draverio.Common.Properties.Resources.Print_Paragraph
            + Draverio.Common.Properties.Resources.Print_Paragraph,
            System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface_Text3, FontSize_Text3, Brush_Font);

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(IPrinterPage), typeof(PrinterPagePreview), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IPrinterPage Core { get { return (IPrinterPage)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is PrinterPagePreview) { (d as PrinterPagePreview).OnCoreChanged(e); } }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old page stops it from triggering redraws here, and from keeping this
            // control referenced through its event.
            if (e.OldValue is IPrinterPage) { (e.OldValue as IPrinterPage).PropertyChanged -= OnCorePropertyChanged; }
            if (e.NewValue is IPrinterPage) { (e.NewValue as IPrinterPage).PropertyChanged += OnCorePropertyChanged; }
            InvalidateVisual();
        }

        #region OnCoreChanged

        protected override void OnRender(DrawingContext ctx)
        {
            //
            // 大小控制
            //

            base.OnRender(ctx);
            // Both early returns come before any transform is pushed, so no Pop is owed.
            if (Core == null) { return; }
            if (Core.Paper == null) { return; }
            Double width = ActualWidth;
            Double height = ActualHeight;
            Double paper_width = Core.Paper.Width;
            Double paper_height = Core.Paper.Height;
            // The printable area is the paper minus its margins. For example, 210 x 297 paper with
            // 20 on every side gives 170 x 257.
            Double need_width = paper_width - Core.Margin.Left - Core.Margin.Right;
            Double need_height = paper_height - Core.Margin.Top - Core.Margin.Bottom;
            // A zero size would make the scale factors below divide by zero.
            if (width == 0 || height == 0 || paper_width == 0 || paper_height == 0) { return; }
            // Swaps the paper and the printable-area sizes, so the page is fitted in its turned
            // orientation.
            if (Core.IsRotate)
            {
                Double swap_paper = paper_width;
                paper_width = paper_height;
                paper_height = swap_paper;
                Double swap_need = need_width;
                need_width = need_height;
                need_height = swap_need;
            }
            Pen dash_pen = new Pen(Brush_Dash, 2);
            Pen border_pen = new Pen(Brush_Border, 1);
            dash_pen.DashStyle = DashStyles.Dash;
            dash_pen.DashCap = PenLineCap.Flat;

            // When the paper is relatively taller than the control, it fills the height and is
            // centred across. Otherwise it fills the width and is centred down. For example, a 400
            // x 300 control with 210 x 297 paper gives a scale of 300/297 and an x offset of
            // (400*297/300 - 210)/2 = 93 paper units. The translation is pushed after the scale,
            // so it is in paper units.
            if (paper_width / paper_height < width / height)
            {
                ctx.PushTransform(new ScaleTransform(height / paper_height, height / paper_height));
                ctx.PushTransform(new TranslateTransform((width * paper_height / height - paper_width) / 2, 0));
                // Dividing the pen widths by the scale keeps the dashed line about 2 pixels wide
                // on screen and the border about 1 pixel.
                dash_pen.Thickness = 2 * paper_height / height;
                border_pen.Thickness = 1 * paper_height / height;
            }
            else
            {
                ctx.PushTransform(new ScaleTransform(width / paper_width, width / paper_width));
                ctx.PushTransform(new TranslateTransform(0, (height * paper_width / width - paper_height) / 2));
                dash_pen.Thickness = 2 * paper_width / width;
                border_pen.Thickness = 1 * paper_width / width;
            }
            ctx.DrawRectangle(Brush_Background, border_pen, new Rect(0, 0, paper_width, paper_height));

            //
            // 绘制内容
            //

            if (need_width <= 0 || need_height <= 0) { }
            else
            {
                Double total_height = 0;
                // The wrap width must be set before Height is read, because Height depends on it.
                // These objects are shared, so each render overwrites the values for every
                // instance.
                Text1.MaxTextWidth = Text2.MaxTextWidth = Text3.MaxTextWidth = need_width;
                Text1.MaxLineCount = Text2.MaxLineCount = Text2.MaxLineCount = 256;
                //
                // Part 0 背景
                //
                ctx.DrawRectangle(null, dash_pen, new Rect(Core.Margin.Left, Core.Margin.Top, need_width, need_height));
                //
                // Part 1 文档大标题
                //
                ctx.DrawText(Text1, new Point(Core.Margin.Left, Core.Margin.Top + total_height));
                // The title is always drawn, even if it is taller than the area. total_height
                // holds the next free y offset below the top margin.
                total_height += Text1.Height;
                //
                // Part 2 文档子标题 (可以不显示)
                //
                if (total_height + Text2.Height < need_height)
                {
                    ctx.DrawText(Text2, new Point(Core.Margin.Left, Core.Margin.Top + total_height));
                    total_height += Text2.Height;
                    //
                    // Part 3 文档内容
                    //
                    while (total_height + Text3.Height < need_height)
                    {
                        ctx.DrawText(Text3, new Point(Core.Margin.Left, Core.Margin.Top + total_height));
                        total_height += Text3.Height;
                    }
                }
            }

            // These two pops match the scale and the translation pushed above.
            ctx.Pop();
            ctx.Pop();
        }

        #endregion

        /// <summary>
        /// Rendering depends on ActualWidth and ActualHeight, so every resize triggers a redraw.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) { base.OnRenderSizeChanged(sizeInfo); InvalidateVisual(); }
        /// <summary>
        /// Any property change on the page, whatever its name, triggers a full redraw.
        /// </summary>
        private void OnCorePropertyChanged(Object sender, PropertyChangedEventArgs e) { InvalidateVisual(); }
    }
}
