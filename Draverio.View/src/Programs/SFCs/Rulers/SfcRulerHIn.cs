/*
 * A virtualizing panel that reuses a fixed ring of 32 ruler cells, each paired with a vertical
 * line, for a horizontal ruler. Slot si holds logical column sx, the leftmost loaded column, and
 * slot (si + k) % 32 holds column sx + k. Reset reloads every slot from the parent's X. Move
 * instead rotates si and reloads only the columns that scroll in, asking the item provider for
 * each through GetItem. Cells are measured and placed by the SfcView's UI_In helper via
 * IMVirStackHelpObject; ArrangeOverride then records each cell's width and places its line.
 */
using Draverio.Common.UI.VirStacks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.View.Programs.SFCs.Rulers
{
    // @1 横向标尺元素区域
    public class SfcRulerHIn : Panel, IMVirStackHelpObject
    {
        // @1-1 保存父级
        private SfcRulerH parent;

        // @1-2 元素储存
        private List<SfcRulerItem> items;
        /// <summary>
        /// lines[k] belongs to items[k]; both lists, and uws, are kept in the same ring order.
        /// </summary>
        private List<Line> lines;

        // @1-3 单元格宽度储存
        private List<double> uws;

        // @1-4 索引
        private int si;     // Stack索引
        /// <summary>
        /// Move changes sx together with si, so column sx always sits in slot si.
        /// </summary>
        private int sx;     // 第一个元素逻辑X索引

        public SfcRulerHIn(SfcRulerH _parent)
        {
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Left;

            parent = _parent;
            items = new List<SfcRulerItem>();
            lines = new List<Line>();
            uws = new List<double>();
            si = 0;
            sx = 0;

            // The thirty-two slots are created once; scrolling never adds or removes children, it
            // only changes each cell's DataContext.
            for (int i = 0; i < 32; i++)
            {
                var item = new SfcRulerItem();
                var line = new Line()
                {
                    IsHitTestVisible = false,
                    StrokeThickness = 0.75,
                    SnapsToDevicePixels = true,
                };
                items.Add(item);
                lines.Add(line);
                uws.Add(0);
                Children.Add(item);
                Children.Add(line);
            }
            Reset();
        }

        /// <summary>
        /// The cell in slot si, which shows column sx; the ruler reads its width for the scroll
        /// margin.
        /// </summary>
        public SfcRulerItem First { get => items[si]; }

        int IMVirStackHelpObject.Count => items.Count();
        /// <summary>
        /// Maps a position counted from the leftmost loaded cell to its ring slot; for example, si
        /// 30 and id 3 give slot 1.
        /// </summary>
        UIElement IMVirStackHelpObject.this[int id] => items[(si + id) % items.Count()];

        // @2 测量方法
        protected override Size MeasureOverride(Size sz)
        {
            // Until the ruler has found its SfcView on load, the panel falls back to default Panel
            // measuring.
            SfcView root = parent?.Parent;
            if (root == null)
            {
                return base.MeasureOverride(sz);
            }
            // Lines are measured here with the full available size, so they have a desired size
            // before ArrangeOverride places them; the whole available size is returned.
            root.UI_In.MeasureHelpH(this, sz);
            foreach(Line line in lines)
            {
                line.Measure(sz);
            }
            return sz;
        }

        // @3 布局方法
        protected override Size ArrangeOverride(Size sz)
        {
            SfcView root = parent?.Parent;
            double wp = 0;

            if (root == null)
            {
                return base.ArrangeOverride(sz);
            }

            // The helper places the cells. The rest of this method records widths and places
            // lines, walking the ring from si so that wp adds up widths from left to right.
            root.UI_In.ArrangeHelpH(this, sz);

            var ias = items[si];
            var ils = lines[si];
            // Widths are saved in ring order so GetUnitActualWidth can answer by position from the
            // left.
            uws[si] = ias.RenderSize.Width;
            if(parent != null)
            {
                // Each line starts at the right edge of its cell, just below the panel, and is 32
                // wide and DashGridHeight tall. Its drawn segment comes from UpdateDashGridHeight.
                ils.Arrange(new Rect(wp + ias.RenderSize.Width, ActualHeight, 32, parent.DashGridHeight));
            }
            // A cell with no Core adds no width to wp, so later lines are placed as if that cell
            // were absent.
            if (ias.Core != null)
            {
                wp += ias.RenderSize.Width;
            }
            // Visits each of the other 31 slots once: i wraps to 0 past the end, and the loop
            // stops on returning to si. For example, si 30 visits 31, 0, 1, … 29.
            for (int i = si + 1; i != si; i++)
            {
                if (i >= items.Count())
                {
                    i = 0;
                }
                if (i == si)
                {
                    break;
                }
                var ia = items[i];
                var il = lines[i];
                uws[i] = ia.RenderSize.Width;
                if (parent != null)
                {
                    il.Arrange(new Rect(wp + ia.RenderSize.Width, ActualHeight, 32, parent.DashGridHeight));
                }
                if (ia.Core != null)
                {
                    wp += ia.RenderSize.Width;
                }
            }

            return sz;
        }

        // @4 重绘单元格
        protected void _RedrawLine(SfcRulerItem item, Line line)
        {
            // The last column (X + 1 == XCount) gets a solid border line and earlier columns a
            // grey line dashed 4 on, 4 off. Empty cells and columns past XCount get no stroke.
            // Reset and Move check parent.ItemProvider before calling this.
            if (item.Core != null && item.Core.X + 1 == parent.ItemProvider.XCount)
            {
                line.StrokeDashArray = null;
                line.Stroke = SfcRulerH.Brush_Border;
            }
            else if (item.Core != null && item.Core.X < parent.ItemProvider.XCount)
            {
                line.StrokeDashArray = new DoubleCollection { 4, 4 };
                line.Stroke = SfcRulerH.Brush_Dash;
            }
            else
            {
                line.StrokeDashArray = null;
                line.Stroke = null;
            }
        }

        // @5 中心移位方法
        public void Reset()
        {
            if(parent?.ItemProvider == null)
            {
                return;
            }
            si = 0;
            // Slot 0 becomes the leftmost again, so column parent.X + i goes into slot i.
            sx = parent.X;
            for (int i = 0; i < items.Count(); i++)
            {
                object core = parent.ItemProvider.GetItem(sx + i, 0);
                SfcRulerItem ia = items[i];
                Line la = lines[i];
                ia.DataContext = core;
                _RedrawLine(ia, la);
            }
            InvalidateArrange();
        }

        // @6 滚动移位方法
        public void Move(int x0, int x1)
        {
            if (parent?.ItemProvider == null)
            {
                return;
            }
            // Scrolling left: each step moves si back one slot, wrapping 0 to 31, and loads column
            // sx - 1 into it. Example: si 0, sx 10 and x1 8 fill slot 31 with column 9 and slot 30
            // with column 8, leaving si 30 and sx 8.
            if (x1 < sx)
            {
                while (x1 < sx)
                {
                    si = si <= 0 ? items.Count() - 1 : si - 1;
                    object core = parent.ItemProvider.GetItem(--sx, 0);
                    SfcRulerItem ia = items[si];
                    Line la = lines[si];
                    ia.DataContext = core;
                    _RedrawLine(ia, la);
                }
            }
            else if (x1 > sx)
            {
                // x is the rightmost loaded column. Each step loads the column after it into slot
                // si, which held the leftmost column, then advances si and sx. Example: si 0, sx
                // 10 and x1 11 put column 42 in slot 0, leaving si 1 and sx 11.
                int x = sx + items.Count() - 1;
                while (x1 > sx)
                {
                    object core = parent.ItemProvider.GetItem(++x, 0);
                    SfcRulerItem ia = items[si];
                    Line la = lines[si];
                    ia.DataContext = core;
                    if (si + 1 >= items.Count())
                    {
                        si = 0;
                    }
                    else
                    {
                        si++;
                    }
                    sx++;
                    _RedrawLine(ia, la);
                }
            }
            // Steps run once per column moved, so a jump longer than the ring refills some slots
            // more than once but ends with the same columns loaded that Reset would load.
            InvalidateArrange();
        }

        // @7 更新虚线高度
        internal void UpdateDashGridHeight()
        {
            foreach(Line line in lines)
            {
                // Each line is a vertical segment running from its own origin down DashGridHeight;
                // ArrangeOverride decides where that origin goes.
                line.X1 = line.X2 = line.Y1 = 0;
                line.Y2 = parent.DashGridHeight;
            }
            InvalidateMeasure();
            InvalidateArrange();
        }

        // @8 获取单元格实际宽度
        public double GetUnitActualWidth(int i)
        {
            // Position i counts from the leftmost cell and wraps around the ring, so indexes of 32
            // and above repeat earlier cells.
            return uws[(si + i) % uws.Count()];
        }
    }
}
