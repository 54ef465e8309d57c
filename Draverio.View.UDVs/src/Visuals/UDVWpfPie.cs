/*
 * Draws a pie chart, with an optional legend, for the IUDVPie held in DataContext. As with the
 * histogram, changing DataContext moves the Render subscription, and both that event and a resize
 * invalidate the visual. OnRender fits a square inside a 4-pixel margin and adds up the item
 * weights. If the total is zero it draws only an outline circle. Otherwise it draws one wedge per
 * item clockwise from the top. When ShowPalette is set, it then draws a legend row per item below
 * the pie or to its right.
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
    /// UDVWpfPie ：扇状图
    /// </summary>
    public class UDVWpfPie
        : Control
        , IDisposable
    {
        /// <summary>
        /// 默认图例字型
        /// </summary>
        public static Typeface DefaultPaletteTextTypeface = new Typeface(
            new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        /// <summary>
        /// 默认图例字号
        /// </summary>
        public static double DefaultPaletteTextFontSize = 12d;

        /// <summary>
        /// 默认图例前景
        /// </summary>
        public static Brush DefaultPaletteTextForeground = Brushes.Black;

        /// <summary>
        /// 默认色块宽度
        /// </summary>
        public static double PaletteRectWidth = 24d;

        /// <summary>
        /// 默认色块边距
        /// </summary>
        public static double PaletteRectMargin = 4d;

        /// <summary>
        /// 默认色块行距
        /// </summary>
        public static double PaletteLineMargin = 2d;

        /// <summary>
        /// Set by the constructor and cleared in Dispose; no other member of this class reads it.
        /// </summary>
        private UDVWpfRoot root;

        /// <summary>
        /// 构建视觉对象
        /// </summary>
        public UDVWpfPie(UDVWpfRoot _root)
        {
            root = _root;
            
            this.VerticalAlignment = VerticalAlignment.Stretch;
            this.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // Clearing DataContext runs OnPropertyChanged, which unhooks the Render handler from
            // the old pie.
            this.DataContext = null;

            root = null;
        }
                
        /// <summary>
        /// 文字：名称
        /// </summary>
        protected FormattedText GetNameText(IUDVPie pie, string text)
        {
            // Legend text width is the control width minus the swatch and its two margins, but
            // never less than 40. Example: width 300 gives 300 - 24 - 8 = 268. Longer names are
            // cut to one line.
            var w = this.ActualWidth;
            var ctx = new FormattedText(text, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight,
                              pie.PaletteTextTemplate?.GetTypeface() ?? DefaultPaletteTextTypeface,
                              pie.PaletteTextTemplate?.FontSize ?? DefaultPaletteTextFontSize,
                              pie.PaletteTextTemplate?.Foreground ?? DefaultPaletteTextForeground)
            {
                MaxTextWidth = Math.Max(40d, w - PaletteRectWidth - PaletteRectMargin * 2),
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
                if (e.OldValue is IUDVPie)
                    ((IUDVPie)e.OldValue).Render -= OnPieShouldRender;

                // 新值事件接收
                if (e.NewValue is IUDVPie)
                    ((IUDVPie)e.NewValue).Render += OnPieShouldRender;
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
            var pie = this.DataContext as IUDVPie;
            // Without a pie nothing beyond the base rendering is drawn.
            if (pie == null)
                return;

            // 坐标
            var actualWidth = this.ActualWidth;
            var actualHeight = this.ActualHeight;
            var rect = new Rect(0, 0, actualWidth, actualHeight);

            // 绘制饼状图
            rect.X += 4d;
            rect.Y += 4d;
            // A 4-pixel margin on every side, so width and height each lose 8.
            var pieWidth = rect.Width - 8d;
            var pieHeight = rect.Height - 8d;
            if (pieWidth <= 0d) return;
            if (pieHeight <= 0d) return;
            // The smaller side is used for both, so the pie is a circle anchored at the top-left.
            // Example: a 400x300 control gives a 392x292 area and a 292 diameter.
            pieWidth = pieHeight = Math.Min(pieWidth, pieHeight);
            rect.Width = pieWidth;
            rect.Height = pieHeight;
            var pieCenter = new Point(rect.X + rect.Width / 2d, rect.Y + rect.Height / 2d);
            
            // 饼体
            var valueList = new List<double>();
            for (int i = 0; i < pie.Count; i++)
            {
                var item = pie[i];
                // All weights are collected first so the total is known before any angle is worked
                // out.
                valueList.Add(item.GetWeight());
            }
            var valueTotal = valueList.Sum();
            // A zero total gives no shares to divide, so only a black outline circle is drawn.
            if (valueTotal == 0d)
                ctx.DrawEllipse(null, new Pen(Brushes.Black, 1d), pieCenter, rect.Width / 2, rect.Height / 2);
            else
            {
                // Angles follow the maths convention with π/2 at the top. Because screen Y is
                // flipped below, decreasing angles move clockwise on screen.
                var curAngle = Math.PI / 2d;
                var pieR = rect.Width / 2d;
                for (int i = 0; i < pie.Count; i++)
                {
                    var item = pie[i];
                    var itemVal = valueList[i];
                    // Each slice sweeps its share of 2π. Example: weight 1 of a total of 4,
                    // starting at π/2, ends at 0, a quarter from the top round to the right.
                    var itemAngle = curAngle - (itemVal / valueTotal) * Math.PI * 2d;
                    // A slice that is whole within 0.01 radian is drawn as a full ellipse, because
                    // an arc whose start and end points coincide draws nothing.
                    if (curAngle - itemAngle >= Math.PI * 2d - 0.01d)//全部
                        ctx.DrawEllipse(item.Fill, null,pieCenter, rect.Width / 2, rect.Height / 2);
                    else
                    {
                        // The sine is subtracted because screen Y grows downward.
                        var pointBegin = new Point(pieCenter.X + pieR * Math.Cos(curAngle), pieCenter.Y - pieR * Math.Sin(curAngle)); //起始点
                        var pointEnd = new Point(pieCenter.X + pieR * Math.Cos(itemAngle), pieCenter.Y - pieR * Math.Sin(itemAngle)); //结束点
                        // The sweep is passed as ArcSegment's rotation angle, which has no effect
                        // when both radii are equal. The large-arc flag is set for sweeps over π
                        // so that slices larger than half take the long way round.
                        var arcSegment = new ArcSegment(pointEnd, new Size(pieR, pieR), curAngle - itemAngle,
                            curAngle - itemAngle > Math.PI, SweepDirection.Clockwise, true); //一段圆弧，直接使用 ArcSegment 函数弧线长度
                        // Center, then a line to the rim, then the arc, closed back to the center:
                        // one wedge.
                        var pathFigure = new PathFigure(pieCenter, new PathSegment[] { new LineSegment(pointBegin, true), arcSegment }, true);
                        ctx.DrawGeometry(
                            item.Fill, null,
                            new PathGeometry(new PathFigure[] { pathFigure }));
                    }
                    // The next slice starts where this one ended, so slices follow each other
                    // without gaps.
                    curAngle = itemAngle;
                }
            }
            
            // 调色板
            if (pie.ShowPalette)
            {
                var palX = 2d;
                var palY = 2d;
                // On a control taller than it is wide, the legend goes under the pie starting at x
                // = 2. Otherwise it goes to the right of the pie starting at y = 2.
                if (actualWidth < actualHeight)
                    palY = rect.Bottom + 2d;
                else
                    palX = rect.Right + 2d;
                for (int i = 0; i < pie.Count; i++)
                {
                    var item = pie[i];
                    var nameText = GetNameText(pie, item.Name);
                    // Each row is the text height plus 2 above and below. The swatch is inset 4
                    // inside the row with a height of at least 4. Example: text 16 high gives a
                    // 20-high row and a 12-high swatch.
                    var itemHeight = nameText.Height + PaletteLineMargin * 2d;
                    ctx.DrawRectangle(item.Fill, new Pen(Brushes.Black, 1d),
                        new Rect(palX + PaletteRectMargin, palY + PaletteRectMargin, PaletteRectWidth, Math.Max(4d, itemHeight - PaletteRectMargin * 2d)));
                    // The text starts past the swatch and both of its margins.
                    ctx.DrawText(nameText, new Point(palX + PaletteRectWidth + PaletteRectMargin * 2d, palY + PaletteLineMargin));
                    palY += itemHeight;
                }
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

        private void OnPieShouldRender(object sender, EventArgs e)
        {
            // Invoke runs InvalidateVisual on the control's own thread, and the raiser of Render
            // waits until it has run.
            this.Dispatcher.Invoke(new Action(this.InvalidateVisual));
        }
    }
}
