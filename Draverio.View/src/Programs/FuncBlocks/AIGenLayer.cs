/*
 * Plays a reveal effect over text segments in an AvalonEdit view, drawn on a layer placed just
 * below the caret layer. Segments queue up in createds through DisplayAIGenerated, and
 * flow_curindex marks the one being revealed. Every later segment is hidden under the editor
 * background, and earlier ones are left visible. A caller drives the animation by calling
 * MoveFlowing with elapsed milliseconds; it advances flow_offset across the current segment's
 * rectangles and moves to the next segment once the offset passes their total width. The geometry
 * and rectangles are cached in view coordinates, dropped whenever lines or scrolling change, and
 * rebuilt on the next render or move.
 */
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.Programs.FuncBlocks
{
    internal class AIGenLayer : Layer, IDisposable, IWeakEventListener
    {
        public AIGenLayer(TextView _textview, TextEditor _texteditor)
            : base(_textview, KnownLayer.Caret)
        {
            //  输入形参。

            textview = _textview;
            // texteditor must be set before UpdateFlowingBrush runs at the end of the constructor,
            // because that method reads its Background.
            texteditor = _texteditor;

            //  添加本身。

            textview.InsertLayer(this, KnownLayer.Caret, LayerInsertionPosition.BelowReplace);

            //  添加监听器。

            TextViewWeakEventManager.VisualLinesChanged.AddListener(textview, this);
            // Both events are registered through the weak event managers, so the text view holds
            // no strong reference back to this layer; Dispose removes the same two registrations.
            TextViewWeakEventManager.ScrollOffsetChanged.AddListener(textview, this);

            //  刷新流动类型。

            UpdateFlowingBrush();
        }

        /// <summary>
        /// A second call returns at once, because textview is already null after the first.
        /// </summary>
        public void Dispose()
        {
            //  检查导航器。

            if (textview == null)
                return;

            //  释放元素列表。

            Clear();

            //  清除监听器。

            TextViewWeakEventManager.VisualLinesChanged.RemoveListener(textview, this);
            TextViewWeakEventManager.ScrollOffsetChanged.RemoveListener(textview, this);

            //  清除有关参数。

            textview = null;
            texteditor = null;
        }

        /// <summary>
        /// The cached geometry and rectangles are in view coordinates, so relayout or scrolling
        /// makes them stale. flow_offset and flow_curindex are kept, so the reveal resumes where it
        /// was. Any other manager type is reported as not handled.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(TextViewWeakEventManager.VisualLinesChanged) ||
                managerType == typeof(TextViewWeakEventManager.ScrollOffsetChanged))
            {
                //  文本内容改变或者滚动后清空缓存的几何体。

                masked = null;
                flowing = null;
                flow_rects = null;

                //  刷新绘制。

                InvalidateVisual();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a left-to-right gradient from fully transparent to fully opaque in the editor's
        /// background colour, used as the soft leading edge of the reveal. A background that is not
        /// a solid colour falls back to white. Call this again after the background changes, since
        /// the gradient stops hold copies of the colour values.
        /// </summary>
        internal void UpdateFlowingBrush()
        {
            //  创建类型。

            flow_brush = new LinearGradientBrush();
            flow_brush.StartPoint = new Point(0, 0);
            flow_brush.EndPoint = new Point(1, 0);

            if (texteditor.Background is SolidColorBrush)
            {
                //  输入的类型若是单色类型，则设定两种颜色。

                Color c = (texteditor.Background as SolidColorBrush).Color;
                flow_brush.GradientStops.Add(new GradientStop(Color.FromArgb(0, c.R, c.G, c.B), 0));
                flow_brush.GradientStops.Add(new GradientStop(Color.FromArgb(255, c.R, c.G, c.B), 1));
            }
            else
            {
                //  创建默认类型。

                flow_brush.GradientStops.Add(new GradientStop(Color.FromArgb(0, 255, 255, 255), 0));
                flow_brush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 255, 255, 255), 1));
            }
        }

        /// <summary>
        /// Empties the queue and resets progress to the first index with zero offset, so segments
        /// added afterwards are revealed from the start.
        /// </summary>
        public void Clear()
        {
            //  清空每次生成的节点。

            createds.Clear();

            //  清空流动对象。

            masked = null;
            flowing = null;
            flow_rects = null;
            flow_curindex = 0;
            flow_offset = 0;
        }

        public void StartAI()
        {
            InvalidateVisual();
        }

        public void StopAI()
        {
            //  清空过往节点和流动对象。

            Clear();

            //  刷新绘制。

            InvalidateVisual();
        }

        /// <summary>
        /// True once every queued segment has been fully revealed; with an empty queue it is true
        /// right away.
        /// </summary>
        public bool IsAIPausing()
        {
            //  若当前显示的索引已经超过了列表，则停下ai。

            return flow_curindex >= createds.Count;
        }

        /// <summary>
        /// The queue grows and the caches are dropped, because the masked geometry must now cover
        /// the new segment too. The reveal position is left unchanged.
        /// </summary>
        public void DisplayAIGenerated(AIGenSegment seg)
        {
            //  刷新段落。

            createds.Add(seg);

            //  清空几何体。

            masked = null;
            flowing = null;
            flow_rects = null;
        }

        /// <summary>
        /// Returns the combined geometry for count queued segments starting at start. Any exception
        /// while adding segments, such as an index past the end of the list, gives null. Callers
        /// treat a null result, from either source, as no drawable geometry.
        /// </summary>
        protected PathGeometry CreateGeometryOfSegments(int start, int count)
        {
            //  创建几何体构造器。生成几何体，对象可能不合法。

            BackgroundGeometryBuilder geo_builder = new BackgroundGeometryBuilder();
            geo_builder.AlignToMiddleOfPixels = true;
            geo_builder.ExtendToFullWidthAtLineEnd = false;
            geo_builder.CornerRadius = 0;

            //  逐个加载含有段落。

            try
            {
                for (int location = start; location < start + count; location++)
                    geo_builder.AddSegment(textview, createds[location]);

                return geo_builder.CreateGeometry() as PathGeometry;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Turns each figure of the current geometry into a bounding rectangle by uniting its start
        /// point with the end points of its line and arc segments; other segment kinds are ignored.
        /// The list follows figure order, which is the order the reveal walks. Nothing is built
        /// while flowing is null, so callers check flow_rects afterwards.
        /// </summary>
        protected void CreateFlowingRectsIfNull()
        {
            //  检查。

            if (flow_rects != null)
                return;
            if (flowing == null)
                return;

            //  创建矩形列表。

            flow_rects = new List<Rect>();

            //  逐个生成矩形。

            foreach (PathFigure fig in flowing.Figures)
            {
                //  空矩形。

                Rect rect = new Rect(fig.StartPoint, new Size(0, 0));

                #region 逐个包含矩形

                foreach (PathSegment seg in fig.Segments)
                {
                    if (seg is LineSegment)
                    {
                        LineSegment line = (LineSegment)seg;
                        rect.Union(line.Point);
                        continue;
                    }
                    if (seg is ArcSegment)
                    {
                        ArcSegment arc = (ArcSegment)seg;
                        rect.Union(arc.Point);
                        continue;
                    }
                }

                #endregion

                //  输入矩形。

                flow_rects.Add(rect);
            }
        }

        /// <summary>
        /// Returns the segment currently being revealed, or null when the index is out of range,
        /// such as after every segment has finished.
        /// </summary>
        internal AIGenSegment GetFlowingSegment()
        {
            //  空对象。

            if (flow_curindex < 0)
                return null;
            if (flow_curindex >= createds.Count)
                return null;

            //  输出结果。

            return createds[flow_curindex];
        }

        /// <summary>
        /// Returns the cached list itself. It is null until built, and after each cache drop a new
        /// list is built in its place.
        /// </summary>
        internal List<Rect> GetFlowingRectangles()
        {
            return flow_rects;
        }

        /// <summary>
        /// ms is elapsed milliseconds; flow_velocity is a double, so 16 ms at 2000 per second adds
        /// 32 without truncation. Returns true when the segment finished or had no geometry and the
        /// index moved on, or when the visual lines are not valid yet. Returns false otherwise.
        /// </summary>
        internal bool MoveFlowing(int ms)
        {
            //  检查。

            if (flow_curindex >= createds.Count)
                return false;

            //  检查对象。

            if (flowing == null)
            {
                // Geometry is not built from stale lines; the index is not advanced, so a later
                // call tries the same segment again.
                if (!textview.VisualLinesValid)
                    return true;

                // A segment that yields no geometry is skipped: the index moves on and the stale
                // caches are dropped, so the next segment builds its own geometry.
                flowing = CreateGeometryOfSegments(flow_curindex, 1);
                if (flowing == null)
                {
                    flow_curindex++;

                    flow_rects = null;
                    masked = null;

                    InvalidateVisual();
                    return true;
                }
            }

            //  生成矩形列表，失败则停止。

            CreateFlowingRectsIfNull();
            if (flow_rects == null)
                return false;

            //  计算偏移。

            flow_offset += (flow_velocity * ms / 1000);

            double maxwidt_all = 0;

            // With no rectangles the total stays 0, so any offset passes it and the segment ends
            // at once.
            if (flow_rects.Count > 0)
            {
                // A segment's reveal length is the total width of its rectangles, so a segment
                // spanning several lines is revealed one rectangle after another.
                maxwidt_all = flow_rects.Sum((_rect) => { return _rect.Width; });
            }

            //  检查界限值。

            if (flow_offset >= maxwidt_all)
            {
                //  如果值超过目前几何体的最大值，则重新调整并且递进。重新构造几何体。

                flow_offset -= maxwidt_all;
                // Example: with rectangles 120 and 80 wide, the total is 200. At offset 190, a 16
                // ms step adds 32 to reach 222, leaving 22, so the next segment starts 22 units
                // in.
                flow_curindex++;

                flowing = null;
                flow_rects = null;
                masked = null;

                InvalidateVisual();
                return true;
            }
            else
            {
                //  刷新绘制。

                InvalidateVisual();
                return false;
            }
        }

        /// <summary>
        /// Walks the rectangles using the remaining offset. Rectangles wholly behind the offset are
        /// left uncovered. The rectangle containing the offset gets a gradient band ending at the
        /// offset and background over its rest. Every later rectangle is fully covered. Example
        /// with widths 100, 60 and 80 at offset 130: the first is passed, leaving 30; the second
        /// gets a 30-wide band at its left edge and is covered from 30 onward; the third is covered
        /// entirely.
        /// </summary>
        protected void DrawFlowing(DrawingContext ctx)
        {
            //  检查。

            if (flowing == null)
                return;

            //  如果没有生成矩形列表，就生成。

            CreateFlowingRectsIfNull();
            if (flow_rects == null)
                return;

            //  逐个绘制几何体图元，高亮显示最新生成的段落。

            double offset = flow_offset;
            // This local flag, separate from the masked field, only records that the rectangle
            // holding the reveal front has been drawn.
            bool masked = false;

            foreach (Rect rect in flow_rects)
            {
                if (masked)
                {
                    //  绘制遮罩块。

                    ctx.DrawRectangle(texteditor.Background, null, rect);
                    continue;
                }

                if (offset >= rect.Width)
                {
                    //  跳过已显示块。

                    offset -= rect.Width;
                    continue;
                }

                if (offset > 0)
                {
                    //  绘制已完成块，从尾部开始向前绘制。

                    double bandwidth = Math.Min(flow_bandwidth, offset);
                    Rect dest = new Rect(rect.X + offset - bandwidth, rect.Y, bandwidth, rect.Height);
                    ctx.DrawRectangle(flow_brush, null, dest);
                }

                {
                    //  绘制遮罩块。

                    Rect dest = new Rect(rect.X + offset, rect.Y, rect.Width - offset, rect.Height);
                    ctx.DrawRectangle(texteditor.Background, null, dest);
                }

                //  已完成绘制。

                masked = true;
            }
        }

        /// <summary>
        /// Draws the current segment's reveal, then covers all later queued segments with the
        /// editor background as one geometry. Both geometries are rebuilt lazily here after a cache
        /// drop.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            //  若列表非空，创建当前索引的绘制，用不同的颜色显示。

            if (flow_curindex >= 0 && flow_curindex < createds.Count)
            {
                if (flowing == null)
                    flowing = CreateGeometryOfSegments(flow_curindex, 1);
                if (flowing != null)
                    DrawFlowing(ctx);
            }

            // masked spans from the segment after the current one to the end of the queue, so
            // segments not yet reached stay hidden.
            if (flow_curindex >= 0 && flow_curindex + 1 < createds.Count)
            {
                //  绘制后面遮住的几何体。

                if (masked == null)
                    masked = CreateGeometryOfSegments(flow_curindex + 1, createds.Count - flow_curindex - 1);
                if (masked != null)
                    ctx.DrawGeometry(texteditor.Background, null, masked);
            }
        }

        /// <summary>
        /// Queue of segments in reveal order; entries are only added or cleared.
        /// </summary>
        private readonly List<AIGenSegment> createds = new List<AIGenSegment>();
        private TextView textview = null;
        private TextEditor texteditor = null;

        //  遮罩和流动。

        private PathGeometry masked = null;
        private PathGeometry flowing = null;
        private List<Rect> flow_rects = null;
        /// <summary>
        /// Index into createds of the segment being revealed; it equals the count once all are
        /// done.
        /// </summary>
        private int flow_curindex = 0;
        /// <summary>
        /// Distance revealed so far across the current segment's rectangles, in view units.
        /// </summary>
        private double flow_offset = 0;
        /// <summary>
        /// Reveal speed in view units per second.
        /// </summary>
        private readonly double flow_velocity = 2000;
        /// <summary>
        /// Maximum width of the gradient band at the reveal front.
        /// </summary>
        private readonly double flow_bandwidth = 50;
        private LinearGradientBrush flow_brush = null;
    }

    /// <summary>
    /// Fixed offset and length pair usable wherever AvalonEdit expects an ISegment; EndOffset is
    /// derived as offset plus length.
    /// </summary>
    internal class AIGenSegment : ISegment
    {
        private int offset = 0;
        private int length = 0;

        public int Offset { get { return offset; } }
        public int Length { get { return length; } }
        public int EndOffset { get { return offset + length; } }

        public AIGenSegment(int _offset, int _length)
        {
            offset = _offset;
            length = _length;
        }
    }
}
