/*
 * Snapshot of the visible grid region of an SFC view, rebuilt by Update from the horizontal and
 * vertical rulers. It copies each ruler's first column or row, visible count and scroll fraction.
 * It then turns the rulers' cell sizes into running offsets: uws holds each visible column's left
 * edge, uhs each row's top, and chs the top of each row's comment band. GetPosition and GetCenter
 * read these lists and clamp cells outside the snapshot to 0 or the full viewport size. Dispose
 * nulls the lists, after which Update and the lookups cannot be used.
 */
using Draverio.Common.Programs.SFCs;
using Draverio.View.Programs.SFCs.Rulers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Draverio.View.Programs.SFCs
{
    // @1 视图上下文实现
    public class SfcViewContext : ISfcViewContext, IDisposable
    {
        // @1-1 上下文变量
        private ISfc parent;
        private int x;      // Viewport原点x位置
        private int y;      // Viewport原点y位置
        private int width;      // Viewport宽度
        private int height;     // Viewport高度
        private double vx;   // Viewport原点x位置缩放量
        private double vy;   // Viewport原点y位置缩放量
        private double aw;      // Viewport实际宽度
        private double ah;      // 正常Viewport高度
        /// <summary>
        /// True when comments are shown and the first visible ruler row is a comment row rather
        /// than an item row.
        /// </summary>
        private bool isyc;      // 是否第一行为批注

        /// <summary>
        /// Offsets are measured from the viewport's top-left and can be negative for a partly
        /// scrolled-out first cell; each list has one entry per visible column or row.
        /// </summary>
        private List<double> uws;     // 单元格实际宽度
        private List<double> uhs;     // 正常单元格实际高度
        private List<double> chs;     // 正常批注实际高度

        // @1-2 构造方法
        public SfcViewContext(ISfc _parent)
        {
            parent = _parent;
            uws = new List<double>();
            uhs = new List<double>();
            chs = new List<double>();

            x = 0;
            y = 0;
            width = 0;
            height = 0;
            vx = 0;
            vy = 0;
            isyc = false;            
            aw = 0;
            ah = 0;
        }

        // @1-3 释放方法
        public void Dispose()
        {
            uws?.Clear();
            uhs?.Clear();
            chs?.Clear();

            parent = null;
            uws = null;
            uhs = null;
            chs = null;
        }

        // @1-4 属性方法
        public ISfc Parent => parent;
        public int X => x;
        public int Y => y;
        public int Width => width;
        public int Height => height;
        public double VX => vx;
        public double VY => vy;
        public double ActualWidth => aw;
        public double ActualHeight => ah;

        // @2 更新方法
        public void Update(SfcView view)
        {
            SfcRulerH rh = view.UI_H;
            SfcRulerV rv = view.UI_V;
            double asx = 0;     // 当前实际x位置
            double asy = 0;     // 当前实际y位置

            // @2-1 获取视图范围
            aw = view.CV_Out.ActualWidth - rv.ActualWidth;
            // The viewport is the outer canvas minus the ruler strips: the width subtracts the
            // vertical ruler and the height subtracts the horizontal one.
            ah = view.CV_Out.ActualHeight - rh.ActualHeight;
            x = rh.X;
            y = rv.Y;
            width = rh.VW;
            height = rv.VH;
            vx = rh.VX;
            vy = rv.VY;
            isyc = false;

            // @2-2 获取单元格尺寸
            uws.Clear();
            uhs.Clear();
            chs.Clear();
            // With comments shown, the vertical ruler has two rows per SFC row, item then comment.
            // An odd ruler row therefore means the view starts on a comment, and halving Y and
            // height gives SFC rows. Example: ruler Y 7 and height 10 give isyc true, y 3 and
            // height 5.
            if (parent.IsCommentVisible)
            {
                isyc = ((y & 0x01) != 0);
                y >>= 1;
                height >>= 1;
            }
            // The loop's x is a counter over logical columns, while this.x is the field; ux is the
            // position passed to the ruler.
            for (int x = this.x, ux = 0; x < this.x + width; x++)
            {
                double uw = rh.GetUnitAcutalWidth(ux++);
                if (ux == 1)
                {
                    // Only the first column is shifted left by its scrolled-out fraction. Example:
                    // widths 80 and 80 with VX 0.25 give uws values of -20 and 60.
                    asx -= uw * rh.VX;
                }
                uws.Add(asx);
                asx += uw;
            }
            for (int y = this.y, uy = 0; y < this.y + height; y++)
            {
                // uy walks ruler rows, one per SFC row or two when comments are shown. When the
                // view starts on a comment row, the first item row has height 0 and no ruler row
                // is read for it.
                double uh = (y == this.y && isyc) ? 0 : rv.GetUnitActualHeight(uy++);
                double ch = parent.IsCommentVisible ? rv.GetUnitActualHeight(uy++) : 0;
                // The scroll fraction VY applies to whichever band is at the top: normally the
                // item row, or the comment row when isyc is set.
                if (y == this.y && isyc == false)
                {
                    asy -= uh * rv.VY;
                }
                uhs.Add(asy);
                asy += uh;
                if (y == this.y && isyc == true)
                {
                    asy -= ch * rv.VY;
                }
                // chs gets the comment band's top, which is also the bottom of the item row; with
                // comments hidden it equals the next row's top.
                chs.Add(asy);
                asy += ch;
            }
        }

        // @3 获取坐标点
        public Point GetPosition(int _x, int _y)
        {
            double w = 0;
            double h = 0;

            // Cells left of or above the snapshot map to 0, and cells at or past its end map to
            // the full viewport width or height.
            if(_x < x)
            {
                w = 0;
            }
            else if(_x >= x + width)
            {
                w = aw;
            }
            else
            {
                w = uws[_x - x];
            }
            if (_y < y)
            {
                h = 0;
            }
            else if (_y >= y + height)
            {
                h = ah;
            }
            else
            {
                h = uhs[_y - y];
            }
            return new Point(w, h);
        }

        // @4 获取中心坐标点
        public Point GetCenter(int _x, int _y)
        {
            double w = 0;
            double h = 0;

            if (_x < x)
            {
                w = 0;
            }
            else if (_x >= x + width)
            {
                w = aw;
            }
            else
            {
                // The horizontal centre adds the item rectangle's margin and half its width, both
                // defined on SfcItemView, to the column's left edge.
                w = uws[_x - x] + SfcItemView.RectMargin + SfcItemView.RectWidth / 2.0;
            }
            if (_y < y)
            {
                h = 0;
            }
            else if (_y >= y + height)
            {
                h = ah;
            }
            else
            {
                // The vertical centre lies midway between the row top and the comment top, which
                // is the middle of the item row. Example: uhs 10 and chs 50 give 30.
                h = uhs[_y - y] + (chs[_y - y] - uhs[_y - y]) / 2.0;
            }
            return new Point(w, h);
        }
    }
}
