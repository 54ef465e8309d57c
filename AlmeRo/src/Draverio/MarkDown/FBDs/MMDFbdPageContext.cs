/*
 * Splits a function block diagram program into page-sized pieces for printing. Print starts from
 * the stored position (network, column x, row y and the vertical offset ay) and reports everything
 * to draw, with page coordinates, through the TextDrawed, UnitDrawed and NextLineDrawed events.
 * Content comes in order: the program name and comment, then for each network its header and grid
 * rows. Rows joined by vertical lines or tall units stay together as a band, and bands wider than
 * the page are cut into column segments joined by continuation markers. When the page fills, Print
 * returns a clone set to resume on the next page, or null when done. Clones carry no event
 * subscribers, so handlers must be attached to each returned context before its Print is called.
 */
using Draverio.Common;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.UI.Fonts;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.MarkDown.FBDs
{
    // 页面打印容器
    public class MMDFbdPageContext
    {
        // 页面大小
        private Size pagesize;
        // 梯形图
        private IFbd fbd;
        // 梯形图网络
        private IFbdNet net;
        // x坐标
        private int x;
        // y坐标
        private int y;
        // 绝对x坐标
        private double ax;
        // 绝对y坐标
        private double ay;
        // 绘图风格
        private Enum_MMDFbdStyle style;
        // 已打印高度
        private double printedheight;
        // 构造器
        public MMDFbdPageContext(Size _pagesize, IFbd _fbd)
        {
            // net null means the program header still has to be printed; y of -1 means the current
            // network's header comes before its rows.
            this.pagesize = _pagesize;
            this.fbd = _fbd;
            this.net = null;
            this.x = 0;
            this.y = -1;
            this.ax = 0;
            this.ay = 0;
        }
        // 构造器
        public MMDFbdPageContext(Size _pagesize, IFbdNet _net, int _x, int _y)
        {
            // Starts at column _x, row _y of the given network; _y of -1 prints that network's
            // header first. A null network leaves Fbd null too, and Print then returns null.
            this.pagesize = _pagesize;
            this.fbd = _net?.Parent;
            this.net = _net;
            this.x = _x;
            this.y = _y;
            this.ax = 0;
            this.ay = 0;
        }
        // 页面大小
        public Size PageSize
        {
            get { return this.pagesize; }
        }
        // 梯形图
        public IFbd Fbd
        {
            get { return this.fbd; }
        }
        // 网络
        public IFbdNet Net
        {
            get { return this.net; }
        }
        // X坐标
        public int X
        {
            get { return this.x; }
        }
        // Y坐标
        public int Y
        {
            get { return this.y; }
        }
        // 绝对X坐标
        public double AX
        {
            get { return this.ax; }
            set { this.ax = value; }
        }
        // 绝对Y坐标
        public double AY
        {
            get { return this.ay; }
            set { this.ay = value; }
        }
        // 绘图风格
        public Enum_MMDFbdStyle Style
        {
            get { return this.style; }
            set { this.style = value; }
        }
        // 克隆
        public MMDFbdPageContext Clone()
        {
            // The clone gets no event subscribers and no printedheight; Print recomputes
            // printedheight from ay.
            var ans = new MMDFbdPageContext(this.pagesize, this.fbd);
            ans.Load(this);
            return ans;
        }
        // 加载
        public void Load(MMDFbdPageContext that)
        {
            // PageSize is not copied here; Clone passes it through the constructor.
            this.fbd = that.fbd;
            this.net = that.net;
            this.x = that.x;
            this.y = that.y;
            this.ax = that.ax;
            this.ay = that.ay;
            this.style = that.style;
        }
        // 打印所有内容
        public MMDFbdPageContext Print()
        {
            if (this.fbd == null)
                return null;
            // Snapshot of the start position; the finally block restores it, so Print moves only
            // the returned clones forward, never this context.
            var old = this.Clone();
            MMDFbdPageContext next = null;
            // ay is the height of a text block already shown on earlier pages; starting at -ay
            // puts that part above the page top so the rest lands at the top. Example: ay 30
            // starts output at -30.
            this.printedheight = -this.ay;
            try
            {
                // 如果尚未开始
                if (this.net == null)
                {
                    // 打印程序名称与注释
                    {
                        // 程序名称
                        this.printedheight += this.PrintText(
                            string.Format("{0}: {1}", Draverio.Common.Properties.Resources.Program, this.fbd.Lad.Name),
                            Enum_MMDFbdDrawText.ProgramName,
                            0, out next);
                        // 程序注释
                        if (!string.IsNullOrEmpty(this.fbd.Lad.Comment))
                        {
                            this.printedheight += this.PrintText(
                                this.fbd.Lad.Comment,
                                Enum_MMDFbdDrawText.ProgramComment,
                                0, out next);
                            // A clipped comment ends the page; the clone still has net null, so it
                            // restarts from the program header with a larger ay.
                            if (next != null)
                                return next;
                        }
                        // Fixed gap of 4 below the program header.
                        this.printedheight += 4;
                    }
                    // 如果没有网络就退出
                    if (this.fbd.Count == 0)
                        return null;
                    // 设置网络
                    this.net = this.fbd[0];
                    // Row -1 makes the loop print the first network's header before its rows.
                    this.x = 0;
                    this.y = -1;
                }
                // 绘图循环
                while (true)
                {
                    // 如果y坐标小于0则表示打印网络标识
                    if (this.y < 0)
                    {
                        // 如果是M画面风格
                        if (this.style == Enum_MMDFbdStyle.HelpDocumentImage)
                        {
                            // 打印网络标识
                            this.printedheight += this.PrintText(
                                string.Format("{0} {1}", Draverio.Common.Properties.Resources.Network, this.net.ID),
                                Enum_MMDFbdDrawText.NetworkName,
                                0, out next);
                            // In HelpDocumentImage style a network header is only its name; the
                            // comment and the trailing gap are printed only in the other branch.
                            if (next != null)
                                return next;
                        }
                        // 否则输出网络注释
                        else
                        {
                            // 打印网络标识
                            this.printedheight += this.PrintText(
                                string.Format("{0} {1}", Draverio.Common.Properties.Resources.Network, this.net.ID),
                                Enum_MMDFbdDrawText.NetworkName,
                                0, out next);
                            if (next != null)
                                return next;
                            // 打印注释
                            if (!string.IsNullOrEmpty(this.net.LadNet.Comment))
                            {
                                this.printedheight += this.PrintText(
                                    this.net.LadNet.Comment,
                                    Enum_MMDFbdDrawText.NetworkComment,
                                    0, out next);
                                if (next != null)
                                    return next;
                            }
                            this.printedheight += 4;
                        }
                        // Header done; the next pass lays out rows from the left edge.
                        this.x = 0;
                        this.y = 0;
                        continue;
                    }
                    // 扫描器
                    for (int yb = y, yt = y; y < net.Height; yb--, yt++)
                    {
                        // 如果上一行有V线或者有延伸到当前行的分件，则要继续向上扫描
                        while (yb > 0 && net.GetR(0, net.Width - 1, yb - 1, yb - 1).FirstOrDefault(_unit => {
                            // Grows yb upward while row yb-1 holds a vertical line or a unit whose
                            // bottom row lies below yb-1, that is, reaches into row yb; such rows
                            // belong to the same band.
                            if (_unit == null)
                                return false;
                            if (_unit.IsVLine)
                                return true;
                            if (_unit.Y + _unit.Height - 1 > yb - 1)
                                return true;
                            return false;
                        }) != null)
                            yb--;
                        // 向下扫描
                        while (yt + 1 < net.Height && net.GetR(0, net.Width - 1, yt, yt).FirstOrDefault(_unit => {
                            // Grows yt downward while row yt has a vertical line or a unit
                            // reaching below it, stopping at the last row. Example: a unit
                            // covering rows 2-3 with y=2 gives yt=3.
                            if (_unit == null)
                                return false;
                            if (_unit.IsVLine)
                                return true;
                            if (_unit.Y + _unit.Height - 1 > yt)
                                return true;
                            return false;
                        }) != null)
                            yt++;
                        // 确定扫描范围之后，还要确定下一个X坐标
                        int nextx = -1;
                        // Every row of the band is cut at the same column, the smallest split any
                        // row needs; nextx stays -1 only if all rows fit the page width from x.
                        for (int t = yb; t <= yt; t++)
                        {
                            int _x = this.GetNextLineX(this.x, t);
                            if (_x >= 0)
                            {
                                if (nextx < 0)
                                    nextx = _x;
                                nextx = Math.Min(nextx, _x);
                            }
                        }
                        // 扫描打印范围
                        for (int a = this.y; a <= yt; a++)
                        {
                            // After a page break inside a band, y can lie below yb; rows yb..y-1
                            // were printed on the earlier page, so only y..yt are printed here,
                            // while the next segment restarts from yb.
                            this.printedheight += this.PrintLine(
                                y: a,
                                x0: this.x, x1: nextx,
                                next: out next);
                            // Page full: the clone resumes at this row and column segment on a
                            // fresh page.
                            if (next != null)
                                return next;
                        }
                        // 如果获得更多空间
                        if (nextx >= 0)
                        {
                            // Band is wider than the page: the next pass prints the same rows
                            // again from the split column.
                            x = nextx;
                            y = yb;
                        }
                        // 如果没有更多空间
                        else
                        {
                            // Band fits: continue with the row below it, from column 0.
                            x = 0;
                            y = yt + 1;
                        }
                        // The body always ends here, so the for runs at most once; when y is
                        // already past the last row it is skipped.
                        break;
                    }
                    // 如果行打印完毕，则要准备下一个网络
                    if (y >= net.Height)
                    {
                        // The following network is looked up at index ID+1; once that reaches
                        // Count, the loop ends and Print returns null.
                        if (0 + this.net.ID + 1 >= this.fbd.Count)
                            break;
                        this.net = this.fbd[this.net.ID + 1];
                        this.x = 0;
                        this.y = -1;
                    }
                }
                return null;
            }
            finally
            {
                // Runs on every return path, including the early returns at page breaks.
                this.Load(old);
            }
        }
        // 分析线路有多长
        private int _AnalyzeLine(int x, int y)
        {
            // The result depends only on y: the scan always starts at the last column and
            // overwrites the x argument.
            int width = net.Width;
            // Walks left past columns with no unit, no vertical line in this row and none in the
            // row above; it stops at column 0, so the result is at least 1. Example: width 10,
            // rightmost occupied column 6, returns 7.
            for (x = width - 1; x > 0 && (net.GetU(x, y) == null && net.GetV(x, y) == null && net.GetV(x, y - 1) == null); x--)
            {
            }
            return x + 1;
        }
        // 得到下一个分界线端点
        private int GetNextLineX(int x, int y)
        {
            int length = this._AnalyzeLine(x, y);
            // Unit columns that fit across the page, capped at the remaining length plus one.
            int page_x_count = (int)(this.PageSize.Width / MMDFbdView.UnitWidth);
            page_x_count = Math.Min(page_x_count, length - x + 1);
            // -1 means the rest of the row fits from x.
            if (length - x <= page_x_count)
                return -1;
            // The last slot holds the outgoing marker, and when x>0 one more slot goes to the
            // incoming marker. Example: 8 slots per page, length 20: from x=0 the split is 7
            // (units 0-6, then a marker); from x=7 it is 13 (marker, units 7-12, marker).
            var nx = x + page_x_count - 1;
            if (x > 0) nx--;
            return nx;
        }
        // 打印文字
        private double PrintText(string text, Enum_MMDFbdDrawText e, double x, out MMDFbdPageContext next)
        {
            next = null;
            // Defaults for any style and text kind not matched below: the FbdUnit font with no
            // padding. The Disable status is used in every case.
            var usage = Enum_FontUsage.FbdUnit;
            var status = Enum_FontStatus.Disable;
            Thickness pad = new Thickness(0);
            // M画面风格
            if (this.style == Enum_MMDFbdStyle.HelpDocumentImage)
            {
                switch (e)
                {
                    case Enum_MMDFbdDrawText.ProgramName:
                    case Enum_MMDFbdDrawText.ProgramComment:
                    case Enum_MMDFbdDrawText.NetworkName:
                    case Enum_MMDFbdDrawText.NetworkComment:
                        pad = new Thickness(2);
                        usage = Enum_FontUsage.LadTitle;
                        break;
                    case Enum_MMDFbdDrawText.UnitValue:
                        usage = Enum_FontUsage.FbdUnit;
                        break;
                    case Enum_MMDFbdDrawText.UnitComment:
                        usage = Enum_FontUsage.FbdComment;
                        break;
                }
            }
            // 打印风格
            if (this.style == Enum_MMDFbdStyle.PrinterToPage)
            {
                switch (e)
                {
                    case Enum_MMDFbdDrawText.ProgramName:
                        pad = new Thickness(2);
                        usage = Enum_FontUsage.PrintTitle1;
                        break;
                    case Enum_MMDFbdDrawText.NetworkName:
                        pad = new Thickness(2);
                        usage = Enum_FontUsage.PrintTitle2;
                        break;
                }
            }
            // Without a font entry, nothing is drawn and no height is used.
            var unit = Common.App.FS[usage, status];
            if (unit == null)
                return 0;
            FormattedText ftext = new FormattedText(text, Draverio.Common.Properties.Resources.Culture, System.Windows.FlowDirection.LeftToRight, unit.Typeface, unit.FontSize, unit.Foreground);
            MMDFbdDrawTextEventArgs eve = new MMDFbdDrawTextEventArgs();
            // Wraps the text to the page width inside the padding.
            ftext.MaxTextWidth = this.PageSize.Width - pad.Left - pad.Right;
            eve.E = e;
            eve.Text = ftext;
            eve.Point = new Point(pad.Left, this.printedheight + pad.Top);
            // 如果已经满页
            if (this.printedheight + ftext.Height + pad.Top + pad.Bottom > this.PageSize.Height)
            {
                // Finds how many lines fit in the remaining height by measuring ever taller stacks
                // of one-letter lines; lastheight ends as the tallest stack that fits, or one line
                // if none does.
                string test = "a"; double lastheight;
                FormattedText testftext = new FormattedText(test, Draverio.Common.Properties.Resources.Culture, System.Windows.FlowDirection.LeftToRight, unit.Typeface, unit.FontSize, unit.Foreground);
                lastheight = testftext.Height;
                while (this.printedheight + testftext.Height + pad.Top + pad.Bottom <= this.PageSize.Height)
                {
                    lastheight = testftext.Height;
                    test += "\na";
                    testftext = new FormattedText(test, Draverio.Common.Properties.Resources.Culture, System.Windows.FlowDirection.LeftToRight, unit.Typeface, unit.FontSize, unit.Foreground);
                }
                // Clips this page's text to those lines; the clone's ay grows by the same height,
                // so its Print starts that much above the page and the rest of the text shows.
                ftext.MaxTextHeight = lastheight;
                next = Clone();
                next.ay += lastheight;
            }
            // Raised even when clipped, so the part that fits is still drawn on this page.
            this.TextDrawed?.Invoke(this, eve);
            return ftext.Height + pad.Top + pad.Bottom;
        }
        // 打印线路
        private double PrintLine(int y, int x0, int x1, out MMDFbdPageContext next)
        {
            next = null;
            // 如果还打印不下
            if (this.printedheight + MMDFbdView.UnitHeight >= this.PageSize.Height)
            {
                // A row needs a full UnitHeight below printedheight; otherwise the clone restarts
                // at this row and segment start on a new page, with ax and ay cleared.
                next = Clone();
                next.x = x0; next.y = y; next.ax = 0; next.ay = 0;
                return 0;
            }
            // NextFrom标识
            double offset = 0;
            // A segment that does not start at column 0 opens with an incoming marker (IsFrom
            // false) and shifts its units one slot right.
            if (x0 > 0)
            {
                this.PrintNextLine(x0, y, offset, false);
                offset += MMDFbdView.UnitWidth;
            }
            // 行末尾
            if (x1 >= 0)
            {
                // The outgoing marker (IsFrom true) goes in the slot right after the x1-x0 printed
                // columns.
                double noffset = offset + (x1 - x0) * MMDFbdView.UnitWidth;
                this.PrintNextLine(x1, y, noffset, true);
            }
            // With no split, columns are printed up to the row's occupied length plus one.
            if (x1 < 0)
                x1 = this._AnalyzeLine(this.x, y) + 1;
            // 行
            for (int i = x0; i < x1; i++)
            {
                double x = offset + (i - x0) * MMDFbdView.UnitWidth;
                // Each column also reports the units of its left and right neighbours at its own
                // index and point, so a handler can get the same unit from several columns.
                this.PrintUnit(net.GetU(i, y), i, y, x); this.PrintUnit(net.GetV(i, y), i, y, x);
                this.PrintUnit(net.GetU(i - 1, y), i, y, x); this.PrintUnit(net.GetU(i + 1, y), i, y, x);
            }
            return MMDFbdView.UnitHeight;
        }
        // 打印分件
        private double PrintUnit(IFbdUnit unit, int ix, int iy, double x)
        {
            // Empty cells raise no event; PrintLine ignores the returned height.
            if (unit == null)
                return 0;
            MMDFbdDrawUnitEventArgs e = new MMDFbdDrawUnitEventArgs();
            e.Unit = unit;
            e.X = ix;
            e.Y = iy;
            // Top edge of the current row; PrintLine adds the row height only after all its units
            // are reported.
            e.Point = new Point(x, this.printedheight);
            this.UnitDrawed?.Invoke(this, e);
            return MMDFbdView.UnitHeight;
        }
        // 打印下一行标识
        private double PrintNextLine(int ix, int iy, double x, bool isfrom)
        {
            MMDFbdDrawNextLineEventArgs e = new MMDFbdDrawNextLineEventArgs();
            e.Net = this.net;
            e.X = ix;
            e.Y = iy;
            e.IsFrom = isfrom;
            e.Point = new Point(x, this.printedheight);
            // Handlers get the network and the cell the marker stands at; PrintLine ignores the
            // returned height.
            this.NextLineDrawed?.Invoke(this, e);
            return MMDFbdView.UnitHeight;
        }

        // 绘制分件事件
        public event MMDFbdDrawUnitEventHandler UnitDrawed;
        // 绘制文字事件
        public event MMDFbdDrawTextEventHandler TextDrawed;
        // 绘制下一行标识事件
        public event MMDFbdDrawNextLineEventHandler NextLineDrawed;
    }

    // 开始绘制梯形图分件事件参数
    public class MMDFbdDrawUnitEventArgs : EventArgs
    {
        // 事件分件
        public IFbdUnit Unit { get; set; }
        // 事件分件X坐标
        public int X { get; set; }
        // 事件分件Y坐标
        public int Y { get; set; }
        // 绘图精灵坐标
        public Point Point { get; set; }
    }
    // 开始绘制文字事件参数
    public class MMDFbdDrawTextEventArgs : EventArgs
    {
        // 绘图标识
        public Enum_MMDFbdDrawText E { get; set; }
        // 精灵画笔
        public FormattedText Text { get; set; }
        // 绘图精灵坐标
        public Point Point { get; set; }
    }
    // 开始绘制下一行标识符事件参数
    public class MMDFbdDrawNextLineEventArgs
    {
        // 事件网络
        public IFbdNet Net { get; set; }
        // 事件分件X坐标
        public int X { get; set; }
        // 事件分件Y坐标
        public int Y { get; set; }
        // 绘制标识符是来自还是去往
        public bool IsFrom { get; set; }
        // 绘图精灵坐标
        public Point Point { get; set; }
    }
}
