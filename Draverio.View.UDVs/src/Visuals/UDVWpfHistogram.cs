/*
 * Draws a bar chart for the IUDVHistogram held in DataContext. Swapping the DataContext moves the
 * Render subscription from the old histogram to the new one; both that event and a size change
 * invalidate the visual, so WPF calls OnRender again. OnRender first builds the name, minimum and
 * maximum labels for every item. It then keeps a strip at the bottom for the tallest name and
 * draws the bordered plot area. Last, it walks the items left to right, one ItemWidth per column,
 * drawing each bar and its three labels. Dispose clears the DataContext, which also removes the
 * Render subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Documents;

using Draverio.Common.Collection;

using Draverio.UDVs;

using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVWpfHistogram ：柱状图
    /// </summary>
    public class UDVWpfHistogram
        : Control
        , IDisposable
    {
        /// <summary>
        /// 默认边框画笔
        /// </summary>
        public static Brush DefaultBorderBrush = Brushes.Black;

        /// <summary>
        /// 默认背景画笔
        /// </summary>
        public static Brush DefaultBackground = Brushes.White;

        /// <summary>
        /// 默认名称字型
        /// </summary>
        public static Typeface DefaultNameTextTypeface = new Typeface(
            new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        /// <summary>
        /// 默认数值字型
        /// </summary>
        public static Typeface DefaultRulerTextTypeface = new Typeface(
            new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        /// <summary>
        /// 默认名称字号
        /// </summary>
        public static double DefaultNameTextFontSize = 12d;

        /// <summary>
        /// 默认数值字号
        /// </summary>
        public static double DefaultRulerTextFontSize = 12d;

        /// <summary>
        /// 默认名称前景
        /// </summary>
        public static Brush DefaultNameTextForeground = Brushes.Black;

        /// <summary>
        /// 默认数值前景
        /// </summary>
        public static Brush DefaultRulerTextForeground = Brushes.Black;

        /// <summary>
        /// Set by the constructor and cleared in Dispose; no other member of this class reads it.
        /// </summary>
        private UDVWpfRoot root;

        /// <summary>
        /// 构建视觉对象
        /// </summary>
        public UDVWpfHistogram(UDVWpfRoot _root)
        {
            root = _root;
            
            // Stretching lets the control fill whatever its parent gives it, since OnRender sizes
            // the whole chart from ActualWidth and ActualHeight.
            this.VerticalAlignment = VerticalAlignment.Stretch;
            this.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // Setting DataContext to null runs OnPropertyChanged, which unhooks the Render handler
            // from the old histogram so it stops calling back into this control.
            this.DataContext = null;

            root = null;
        }

        /// <summary>
        /// 文字：名称
        /// </summary>
        protected FormattedText GetNameText(IUDVHistogram hist, string text)
        {
            // Name labels wrap at one column width (ItemWidth) over at most five lines. Each
            // missing part of NameTextTemplate falls back to its own static default.
            var ctx = new FormattedText(text, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight,
                              hist.NameTextTemplate?.GetTypeface() ?? DefaultNameTextTypeface,
                              hist.NameTextTemplate?.FontSize ?? DefaultNameTextFontSize,
                              hist.NameTextTemplate?.Foreground ?? DefaultNameTextForeground)
            {
                MaxTextWidth = hist.ItemWidth,
                MaxLineCount = 5,
            };

            return ctx;
        }

        /// <summary>
        /// 文字：数值
        /// </summary>
        protected FormattedText GetRulerText(IUDVHistogram hist, string text)
        {
            // Ruler labels are kept to a single line at column width, so a long value is cut off
            // rather than wrapping into the bar area.
            var ctx = new FormattedText(text, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight,
                              hist.RulerTextTemplate?.GetTypeface() ?? DefaultRulerTextTypeface,
                              hist.RulerTextTemplate?.FontSize ?? DefaultRulerTextFontSize,
                              hist.RulerTextTemplate?.Foreground ?? DefaultRulerTextForeground)
            {
                MaxTextWidth = hist.ItemWidth,
                MaxLineCount = 1,
            };

            return ctx;
        }

        /// <summary>
        /// 属性变更
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // 基类的处理
            base.OnPropertyChanged(e);

            // 目标源改变
            if (e.Property == FrameworkElement.DataContextProperty)
            {
                // 旧值事件撤除
                if (e.OldValue is IUDVHistogram)
                    ((IUDVHistogram)e.OldValue).Render -= OnHistogramShouldRender;

                // 新值事件接收
                if (e.NewValue is IUDVHistogram)
                    ((IUDVHistogram)e.NewValue).Render += OnHistogramShouldRender;
            }
        }

        /// <summary>
        /// 渲染
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            // 基类的处理
            base.OnRender(ctx);

            // 目标对象
            var histogram = this.DataContext as IUDVHistogram;
            // With no histogram nothing is drawn. The next check also skips any ItemWidth of 4 or
            // less, because each bar is inset 2 on both sides and would get zero or negative
            // width.
            if (histogram == null)
                return;

            // 如果尺寸太小没必要继续渲染
            if (histogram.ItemWidth <= 4d)
                return;

            // 尺寸
            var actualWidth = this.ActualWidth;
            var actualHeight = this.ActualHeight;
            // Starts as the whole control area and is shrunk to the plot area below.
            var rect = new Rect(0, 0, actualWidth, actualHeight);

            // 颜色与字体
            var backBrush = histogram.Background ?? DefaultBackground;
            // The border is a 1-pixel pen in the histogram's Foreground, or black when that is
            // null.
            var penBorder = new Pen(histogram.Foreground ?? DefaultBorderBrush, 1d);

            // 注释的文字
            var fmtList_Name = new List<FormattedText>();

            // 刻度的文字
            var fmtList_minVal = new List<FormattedText>();
            // The three lists line up with item positions, so the drawing loop can fetch an item's
            // labels by the same index i.
            var fmtList_maxVal = new List<FormattedText>();

            // 准备
            for (int i = 0; i < histogram.Count; i++)
            {
                var item = histogram[i];
                // A null item, name or value becomes an empty label, so every list still holds
                // exactly Count entries.
                fmtList_Name.Add(GetNameText(histogram, item?.Name ?? string.Empty));
                fmtList_minVal.Add(GetRulerText(histogram, item?.Mininum?.Value?.ToString() ?? string.Empty));
                fmtList_maxVal.Add(GetRulerText(histogram, item?.Maxinum?.Value?.ToString() ?? string.Empty));
            }

            // 绘制主体内容
            rect.X += 2d;
            // Leaves a 2-pixel margin on the left and top; the width loses 4 for a margin on both
            // sides.
            rect.Y += 2d;
            var canvasWidth = rect.Width - 4d;
            // The height also loses the tallest name label, because names are drawn under the
            // plot. DefaultIfEmpty(0) keeps Max from throwing when Count is 0. Example: height 200
            // with a tallest name of 32 gives 200 - 4 - 32 = 164.
            var canvasHeight = rect.Height - 4d - fmtList_Name.Select(ft => ft.Height).DefaultIfEmpty(0d).Max();
            // Nothing beyond the base rendering is drawn when no room is left for the plot.
            if (canvasWidth <= 0d) return;
            if (canvasHeight <= 0d) return;
            rect.Width = canvasWidth;
            rect.Height = canvasHeight;
            // The background and border go down first so the bars and labels paint over them.
            ctx.DrawRectangle(backBrush, penBorder, rect);

            // 绘制柱状图
            var columnX = rect.X;
            for (int i = 0; i < histogram.Count; i++)             
            {
                // As in the preparation loop, a null item is tolerated; it draws no bar but
                // keeps its labels and column.
                var item = histogram[i];
                // GetOccupied gives the filled share of the plot height, and the bar grows up from
                // the bottom. Example: 0.25 with a plot height of 164 puts the bar top at rect.Y +
                // 123, with height 41. The name is drawn in the strip below the plot, the minimum
                // just inside the bottom edge and the maximum just inside the top.
                var col = item?.GetOccupied() ?? 0d;

                // 绘制
                ctx.DrawRectangle(item?.Fill, null, 
                    new Rect(columnX + 2d, rect.Y + (1 - col) * rect.Height,
                    histogram.ItemWidth - 4d, col * rect.Height));

                // 绘制文字 注释
                ctx.DrawText(fmtList_Name[i],
                    new Point(columnX, rect.Bottom + 2d));

                // 绘制文字 刻度-最小
                ctx.DrawText(fmtList_minVal[i],
                    new Point(columnX, rect.Bottom - fmtList_minVal[i].Height - 2d));

                // 绘制文字 刻度-最大
                ctx.DrawText(fmtList_maxVal[i],
                    new Point(columnX, rect.Top + 2d));
                
                // 右移动
                columnX += histogram.ItemWidth;
            }
        }

        /// <summary>
        /// 尺寸变更
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // 基类的处理
            base.OnRenderSizeChanged(sizeInfo);

            // 重新绘制
            this.InvalidateVisual();
        }

        private void OnHistogramShouldRender(object sender, EventArgs e)
        {
            // Invoke runs InvalidateVisual on the thread that owns the control, so the Render
            // event can be raised from any thread. The raiser waits until the call has run.
            this.Dispatcher.Invoke(new Action(this.InvalidateVisual));
        }
    }
}
