/*
 * Splits a ladder program into printable pages by walking its networks row by row and raising draw
 * events (units, text blocks, continuation markers) with page coordinates, leaving the actual
 * drawing to subscribers. Print lays out from the context's stored position (network, column x,
 * row y, vertical offset ay) and returns a new context holding the continuation point when the
 * page fills, or null when everything fit. Rows joined by vertical links are kept together as a
 * band, and rows too wide for the page are split at a column chosen by GetNextLineX from the
 * extents found by _AnalyzeLine. Text that overflows is clipped to whole lines, and the
 * continuation's ay records how much was already shown.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Properties;
using Draverio.Common.UI.Fonts;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace Draverio.MarkDown.LADs
{
    /// <summary>
    /// Holds a print position inside a ladder program plus the page geometry, and produces the draw
    /// events for one page per Print call.
    /// </summary>
    public class MMDLadPageContext
    {
        /// <summary>
        /// Page size in device units; its width divided by MMDLadView.UnitWidth gives how many grid
        /// columns fit on one page.
        /// </summary>
        private Size pagesize;
        /// <summary>
        /// When set, PrintText wraps and places text within this rectangle instead of the full
        /// page; PrintUnitComment sets it temporarily to one unit column.
        /// </summary>
        private Rect? subpagerect = null;
        private ILad lad;
        /// <summary>
        /// Null means the program header has not been printed yet; Print then prints it and moves
        /// to the first network.
        /// </summary>
        private ILadNet net;
        /// <summary>
        /// Grid column where printing of the current band resumes; non-zero means this page
        /// continues a row split at that column.
        /// </summary>
        private int x;
        /// <summary>
        /// Grid row within net; -1 means the network header has not been printed yet.
        /// </summary>
        private int y;
        private Double ax;
        /// <summary>
        /// Height already shown on earlier pages for the item at this position; Print starts
        /// printedheight at -ay so that part falls above the page top.
        /// </summary>
        private Double ay;
        private Enum_MMDLadStyle style;

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="_pagesize">页面大小</param>
        /// <param name="_lad">程序</param>
        public MMDLadPageContext(Size _pagesize, ILad _lad)
        {
            pagesize = _pagesize;
            lad = _lad;
            // Starting with no network and y = -1 makes the first Print emit the program name and
            // comment before any network.
            net = null;
            x = 0;
            y = -1;
            ax = 0;
            ay = 0;
        }
        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="_pagesize">页面大小</param>
        /// <param name="_net">网络</param>
        public MMDLadPageContext(Size _pagesize, ILadNet _net, int _x, int _y)
        {
            pagesize = _pagesize;
            // The program is taken from the network's parent; a null network leaves lad null, and
            // Print then returns null at once.
            lad = _net?.Parent;
            net = _net;
            x = _x;
            y = _y;
            ax = 0;
            ay = 0;


        }

        /// <summary>
        /// 页面大小
        /// </summary>
        public Size PageSize { get => pagesize; }
        /// <summary>
        /// 子页面区域
        /// </summary>
        public Rect? SubPageRect { get => subpagerect; set => subpagerect = value; }
        /// <summary>
        /// 程序
        /// </summary>
        public ILad Lad { get => lad; }
        /// <summary>
        /// 网络
        /// </summary>
        public ILadNet Net { get => net; }
        /// <summary>
        /// X坐标
        /// </summary>
        public int X { get => x; }
        /// <summary>
        /// Y坐标
        /// </summary>
        public int Y { get => y; }
        /// <summary>
        /// X坐标偏移
        /// </summary>
        public double AX { get => ax; set => ax = value; }
        /// <summary>
        /// Y坐标偏移
        /// </summary>
        public double AY { get => ay; set => ay = value; }
        /// <summary>
        /// 样式
        /// </summary>
        public Enum_MMDLadStyle Style { get => style; set => style = value; }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public MMDLadPageContext Clone()
        {
            // Events and SubPageRect are not copied by Load, so a returned continuation has no
            // handlers attached and no sub-page rectangle.
            var result = new MMDLadPageContext(pagesize, lad);
            result.Load(this);
            return result;
        }
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="that"></param>
        public void Load(MMDLadPageContext that)
        {
            // Copies only the position, offsets and style; the page size stays the one given to
            // the constructor.
            this.lad = that.lad;
            this.net = that.net;
            this.x = that.x;
            this.y = that.y;
            this.ax = that.ax;
            this.ay = that.ay;
            this.style = that.style;
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <returns>如果返回非空值，说明需要换页，再次调用该方法将会换页</returns>
        public MMDLadPageContext Print()
        {
            // Nothing to lay out without a program, so there is no continuation either.
            if (lad == null)
            {
                return null;
            }
            // Snapshot of the starting position; the finally block restores it, so this context's
            // own position is unchanged after Print and progress lives only in the returned
            // context.
            MMDLadPageContext source = Clone();
            MMDLadPageContext next = null;
            // A positive ay from a previous page makes the running height start negative, so
            // content already shown lands above the page and row drawing is skipped until the
            // height turns positive.
            printedheight = -ay;
            try
            {
                while (true)
                {
                    // Program header: name, optional comment, then a 4-unit gap; a program with no
                    // networks ends printing here.
                    if (net == null)
                    {
                        printedheight += PrintText($"{Resources.Program}: {lad.Name}", Enum_MMDLadDrawText.ProgramName, 0, out next);
                        if (!String.IsNullOrEmpty(lad.Comment))
                        {
                            printedheight += PrintText($"{lad.Comment}", Enum_MMDLadDrawText.ProgramComment, 0, out next);
                            if (next != null)
                            {
                                return next;
                            }
                        }
                        printedheight += 4;
                        if (lad.Count == 0)
                        {
                            return null;
                        }
                        // Networks are fetched by index, starting at 0, and y = -1 requests the
                        // network header next.
                        net = lad[0];
                        this.x = 0;
                        this.y = -1;
                    }
                    // Help-document images show only the network name; other styles also show the
                    // network comment and add a 4-unit gap.
                    if (y < 0)
                    {
                        if (style == Enum_MMDLadStyle.HelpDocumentImage)
                        {
                            printedheight += PrintText($"{Resources.Network} {net.ID}", Enum_MMDLadDrawText.NetworkName, 0, out next);
                            if (next != null)
                            {
                                return next;
                            }
                        }
                        else
                        {
                            printedheight += PrintText($"{Resources.Network} {net.ID}", Enum_MMDLadDrawText.NetworkName, 0, out next);
                            if (next != null)
                            {
                                return next;
                            }
                            if (!String.IsNullOrEmpty(net.Comment))
                            {
                                printedheight += PrintText($"{net.Comment}", Enum_MMDLadDrawText.NetworkComment, 0, out next);
                                if (next != null)
                                {
                                    return next;
                                }
                            }
                            printedheight += 4;
                        }
                        // Unit rows start at the first column of row 0 once the header is done.
                        this.x = 0;
                        this.y = 0;
                    }
                    // Each pass prints one band of rows, or the part of a band that fits across
                    // the page, then moves x/y to the next part.
                    while (y < net.Count)
                    {
                        // yf and yt widen the current row into the band of rows that must stay
                        // together because a vertical link or a multi-row unit crosses between
                        // them.
                        int yf = y, yt = y;
                        {
                            // Upward scan: row i-1 joins the band if GetR for that row finds a
                            // vertical line or a unit reaching below it, e.g. a unit at Y=2 with
                            // Height=2 pulls row 2 into a band starting at row 3.
                            for (int i = yf; i > 0; i--)
                            {
                                if (net.GetR(0, net.Width - 1, i - 1, i - 1).FirstOrDefault(_unit =>
                                {
                                    if (_unit == null)
                                    {
                                        return false;
                                    }
                                    if (_unit.IsVLine)
                                    {
                                        return true;
                                    }
                                    if (_unit.Y + _unit.Height - 1 > i - 1)
                                    {
                                        return true;
                                    }
                                    return false;
                                }) != null)
                                {
                                    yf = i - 1;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // Downward scan with the same test on row i, stopping before
                            // net.Height so yt stays a valid row index.
                            for (int i = yt; i + 1 < net.Height; i++)
                            {
                                if (net.GetR(0, net.Width - 1, i, i).FirstOrDefault(_unit =>
                                {
                                    if (_unit == null)
                                    {
                                        return false;
                                    }
                                    if (_unit.IsVLine)
                                    {
                                        return true;
                                    }
                                    if (_unit.Y + _unit.Height - 1 > i)
                                    {
                                        return true;
                                    }
                                    return false;
                                }) != null)
                                {
                                    yt = i + 1;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        // next_x is the smallest split column any band row needs, so every row of
                        // the band breaks at the same column; -1 means all rows fit from x.
                        int next_x = -1;
                        for (int i = yf; i <= yt; i++)
                        {
                            int n = GetNextLineX(x, i);
                            if (n >= 0)
                            {
                                if (next_x < 0)
                                {
                                    next_x = n;
                                }
                                next_x = Math.Min(next_x, n);
                            }
                        }
                        // Printing starts at y, not yf: after a page break inside a band, rows
                        // yf..y-1 were already emitted on the previous page.
                        for (int i = y; i <= yt; i++)
                        {
                            PrintLine(i, x, next_x, out next);
                            if (next != null)
                            {
                                return next;
                            }
                        }
                        // A split band resumes at column next_x from its first row; a band that
                        // fit moves on to the row after it at column 0.
                        if (next_x >= 0)
                        {
                            this.x = next_x;
                            this.y = yf;
                        }
                        else
                        {
                            this.x = 0;
                            this.y = yt + 1;
                        }
                        continue;
                    }
                    // Networks are addressed by ID as an index into lad, so the next network is
                    // lad[ID + 1] and the last one ends printing.
                    if (net.ID + 1 >= lad.Count)
                    {
                        break;
                    }
                    net = lad[net.ID + 1];
                    this.x = 0;
                    this.y = -1;
                }
                return null;
            }
            finally
            {
                // Restores the snapshot even on an early return with a continuation, undoing the
                // x/y/net changes made during layout.
                Load(source);
            }
        }

        /// <summary>
        /// Finds the layout extents of row y: mx is the rightmost column holding a unit or a
        /// vertical link (in this row or the row above), ox is the start column of the unit at mx,
        /// and ix is the last column before a run of empty or horizontal-line cells leading to ox;
        /// a row that is null gives ix = -1, ox = mx = 0.
        /// </summary>
        private void _AnalyzeLine(int x, int y, out int ix, out int ox, out int mx)
        {
            ILadRow r0 = net[y - 1];
            ILadRow r1 = net[y];
            if (r1 == null)
            {
                ix = -1;
                ox = mx = 0;
                return;
            }
            // Walks left from the last column past cells with no unit and no vertical link in this
            // row or the one above.
            ox = r1.Count - 1;
            while (ox > 0)
            {
                if (r1[ox] == null && r1.GetV(ox) == null && (r0 == null || r0.GetV(ox) == null))
                {
                    ox--;
                }
                else
                {
                    break;
                }
            }
            mx = ox;
            // A unit can span several columns, so ox moves to the unit's first column to keep it
            // whole.
            if (r1[ox] != null)
            {
                ox = r1[ox].X;
            }
            ix = ox - 1;
            // Only when ox has no vertical link is the wire before it compressible; ix then walks
            // left over empty cells and horizontal lines, stopping at any other unit or vertical
            // link.
            if (r1.GetV(ox) == null && (r0 == null || r0.GetV(ox) == null))
            {
                while (ix > 0)
                {
                    if (r1[ix] != null && r1[ix].IsHLine == false)
                    {
                        break;
                    }
                    if (r1.GetV(ix) != null)
                    {
                        break;
                    }
                    if (r0 != null && r0.GetV(ix) != null)
                    {
                        break;
                    }
                    ix--;
                }
            }
        }
        /// <summary>
        /// 获取下一条线的起点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private int GetNextLineX(int x, int y)
        {
            // Returns the column where a row starting at x must be split to fit the page, or -1 if
            // it fits.
            ILadRow unitrow = net[y];
            if (unitrow == null)
            {
                return -1;
            }
            int ix, ox, mx;
            _AnalyzeLine(x, y, out ix, out ox, out mx);
            // w is the usable width in columns, capped at the row's remaining length.
            int w = (int)(PageSize.Width / MMDLadView.UnitWidth);
            w = Math.Min(w, mx - x + 1);
            // The needed width leaves out the compressible wire between ix and ox. Example: page
            // of 10 columns, x=0, ix=3, ox=12, mx=14 gives w=10 and needed 14-0-8+1=7, so the row
            // fits and -1 is returned.
            if (x <= ix)
            {
                if (mx - x - (ox - ix - 1) + 1 <= w)
                {
                    return -1;
                }
            }
            else if (x < ox)
            {
                if (mx - x - (ox - x - 1) + 1 <= w)
                {
                    return -1;
                }
            }
            else
            {
                if (mx - x + 1 <= w)
                {
                    return -1;
                }
            }
            // Split at the last column that fits; when x is past 0, one column is taken by the
            // incoming continuation marker drawn in PrintLine. Example: x=0, w=10 gives 9.
            int nx = x + w - 1;
            if (x > 0)
            {
                nx--;
            }
            // A split landing inside a multi-column unit moves back to that unit's first column so
            // the unit is not cut.
            if (unitrow[nx] != null)
            {
                nx = unitrow[nx].X;
            }
            return nx;
        }

        /// <summary>
        /// Running vertical position on the current page; Print resets it and each Print* call adds
        /// the height it used.
        /// </summary>
        private Double printedheight;
        /// <summary>
        /// 打印文本
        /// </summary>
        /// <param name="text"></param>
        private Double PrintText(String text, Enum_MMDLadDrawText e, Double x, out MMDLadPageContext next)
        {
            next = null;
            var usage = Enum_FontUsage.LadUnit;
            var state = Enum_FontStatus.Normal;
            var margin = new Thickness(0);
            // Defaults are the unit font and no margin; help-document images use the title font
            // with a 2-unit margin for all headings, and comment text uses the comment font.
            switch (this.style)
            {
                case Enum_MMDLadStyle.HelpDocumentImage:
                    {
                        switch (e)
                        {
                            case Enum_MMDLadDrawText.ProgramName:
                            case Enum_MMDLadDrawText.ProgramComment:
                            case Enum_MMDLadDrawText.NetworkName:
                            case Enum_MMDLadDrawText.NetworkComment:
                                margin = new Thickness(2);
                                usage = Enum_FontUsage.LadTitle;
                                break;
                            case Enum_MMDLadDrawText.UnitValue:
                                usage = Enum_FontUsage.LadUnit;
                                break;
                            case Enum_MMDLadDrawText.UnitComment:
                                usage = Enum_FontUsage.LadComment;
                                break;
                        }
                    }
                    break;
            }
            // For printer pages only the program and network names get their own title fonts and a
            // 2-unit margin; other text keeps the defaults.
            switch (this.style)
            {
                case Enum_MMDLadStyle.PrinterToPage:
                    {
                        switch (e)
                        {
                            case Enum_MMDLadDrawText.ProgramName:
                                margin = new Thickness(2);
                                usage = Enum_FontUsage.PrintTitle1;
                                break;
                            case Enum_MMDLadDrawText.NetworkName:
                                margin = new Thickness(2);
                                usage = Enum_FontUsage.PrintTitle2; ;
                                break;
                        }
                    }
                    break;
            }
            // When the font lookup yields null, no event is raised and the text takes no height.
            var font = App.FS[usage, state];
            if (font == null)
            {
                return 0;
            }
            FormattedText ft = new FormattedText(text, Resources.Culture, FlowDirection.LeftToRight, font.Typeface, font.FontSize, font.Foreground);
            // Text wraps at the page width less margins, or, with a sub-page rectangle, at that
            // rectangle's right edge less x and the margins.
            ft.MaxTextWidth = PageSize.Width - margin.Left - margin.Right;
            if (this.SubPageRect != null)
            {
                ft.MaxTextWidth = SubPageRect.Value.Right - x - margin.Left - margin.Right;
            }
            MMDLadDrawTextEventArgs args = new MMDLadDrawTextEventArgs();
            args.E = e;
            args.Text = ft;
            args.Point = new Point(margin.Left, printedheight + margin.Top);
            if (SubPageRect != null)
            {
                args.Point = new Point(SubPageRect.Value.X + margin.Left, printedheight + margin.Top);
            }

            // The bottom limit is the page height, or the sub-page rectangle's bottom when one is
            // set.
            Double height = PageSize.Height;
            if (SubPageRect != null)
            {
                height = SubPageRect.Value.Bottom;
            }
            // Overflow is handled by measuring how many whole lines of the same font fit in the
            // space left, not by measuring the text itself.
            if (printedheight + ft.Height + margin.Top + margin.Bottom > height)
            {
                //当前页面无法打印全部文本
                String s = "a";
                FormattedText ts = new FormattedText(s, Resources.Culture, FlowDirection.LeftToRight, font.Typeface, font.FontSize, font.Foreground);
                Double th = 0;
                // Adds one "a" line at a time while it still fits; th ends as the height of the
                // lines that fit. Example: 16-unit lines with 40 units left give th=32, two lines.
                while (printedheight + ts.Height + margin.Top + margin.Bottom <= height)
                {
                    th = ts.Height;
                    s += "\na";
                    ts = new FormattedText(s, Resources.Culture, FlowDirection.LeftToRight, font.Typeface, font.FontSize, font.Foreground);
                }
                // Clips the drawn text to the lines that fit; when not even one line fits, th
                // stays 0, no clipping is applied and the continuation's offset is not advanced.
                if (th > 0)
                {
                    ft.MaxTextHeight = th;
                }
                // The continuation keeps this position and adds th to ay, so the next page starts
                // th above the text and shows only the remaining lines.
                next = this.Clone();
                next.ay += th;
            }

            this.TextDrawed?.Invoke(this, args);
            // The height reported is that of the full text plus margins, even when the text was
            // clipped.
            return ft.Height + margin.Top + margin.Bottom;
        }
        /// <summary>
        /// 打印一行
        /// </summary>
        /// <param name="y"></param>
        private Double PrintLine(int y, int x0, int x1, out MMDLadPageContext next)
        {
            // Draws one grid row between columns x0 and x1 (x1 < 0 meaning the whole row fits),
            // then the unit comments below it when the program shows comments, and returns the
            // height used.
            ILadRow unitrow = net[y];
            next = null;
            if (unitrow == null)
            {
                return 0;
            }
            int ix, ox, mx;
            _AnalyzeLine(x0, y, out ix, out ox, out mx);
            int w = (int)(PageSize.Width / MMDLadView.UnitWidth);
            w = Math.Min(w, mx - x0 + 1);

            // A row that would reach the page bottom is not started; the continuation resumes at
            // this row and column with no offset.
            if (printedheight + MMDLadView.UnitHeight >= PageSize.Height)
            {
                next = Clone();
                next.x = x0;
                next.y = y;
                next.ax = 0;
                next.ay = 0;
                return 0;
            }

            Double left = 0;

            // Rows that end above the page top, because of a carried-over offset, are skipped but
            // still advance printedheight.
            if (printedheight + MMDLadView.UnitHeight > 0)
            {
                // A continued row begins with an incoming marker in its first column, and every
                // unit shifts one column right.
                if (x0 > 0)
                {
                    PrintNextLine(x0, y, left, false);
                    left += MMDLadView.UnitWidth;
                }
                // The whole row fits: the left block x0..ix is drawn in place and each cell draws
                // both its unit and its vertical link.
                if (x1 < 0)
                {
                    for (int i = x0; i <= ix; i++)
                    {
                        Double x = left + (i - x0) * MMDLadView.UnitWidth;
                        PrintUnit(unitrow[i], i, y, x);
                        PrintUnit(unitrow.GetV(i), i, y, x);
                    }
                    // The right block ox..mx is aligned to the right edge: mx goes to display
                    // column w-1, e.g. w=10, mx=14 puts column 13 at display column 8.
                    for (int i = mx; i >= ox; i--)
                    {
                        Double x = left + (w - (mx - i) - 1) * MMDLadView.UnitWidth;
                        PrintUnit(unitrow[i], i, y, x);
                        PrintUnit(unitrow.GetV(i), i, y, x);
                    }
                    // The compressible wire is drawn left-aligned and stops where the
                    // right-aligned block begins.
                    for (int i = ix + 1; i < ox; i++)
                    {
                        if (i >= w - (mx - ox) - 1)
                        {
                            break;
                        }
                        Double x = left + (i - x0) * MMDLadView.UnitWidth;
                        PrintUnit(unitrow[i], i, y, x);
                        PrintUnit(unitrow.GetV(i), i, y, x);
                    }
                }
                else
                {
                    // Split row: columns x0 up to x1-1 are drawn, followed by an outgoing marker
                    // (IsFrom true) at the split column.
                    for (int i = x0; i < x1; i++)
                    {
                        Double x = left + (i - x0) * MMDLadView.UnitWidth;
                        PrintUnit(unitrow[i], i, y, x);
                        PrintUnit(unitrow.GetV(i), i, y, x);
                    }
                    Double mtx = left + (x1 - x0) * MMDLadView.UnitWidth;
                    PrintNextLine(x1, y, mtx, true);
                }
            }

            printedheight += MMDLadView.UnitHeight;
            // Without the comment flag the row takes exactly one unit height.
            if ((lad.ShowMode & Enum_ShowMode.Comment) == 0)
            {
                return MMDLadView.UnitHeight;
            }

            // Records this row as the position so a continuation cloned while a comment overflows
            // resumes at this row with zero column offset.
            this.x = x0;
            this.y = y;
            this.ax = 0;
            this.ay = 0;
            Double fill = 0;

            left = 0;
            if (x0 > 0)
            {
                left += MMDLadView.UnitWidth;
            }
            // Comments use the same column placement as the units; fill is the tallest comment,
            // and the last overflowing comment's continuation is the one returned.
            if (x1 < 0)
            {
                for (int i = x0; i <= ix; i++)
                {
                    Double x = left + (i - x0) * MMDLadView.UnitWidth;
                    MMDLadPageContext tmp = null;
                    fill = Math.Max(fill, PrintUnitComment(unitrow[i], i, y, x, out tmp));
                    if (tmp != null)
                    {
                        next = tmp;
                    }
                }
                for (int i = mx; i >= ox; i--)
                {
                    Double x = left + (w - (mx - i) - 1) * MMDLadView.UnitWidth;
                    MMDLadPageContext tmp = null;
                    fill = Math.Max(fill, PrintUnitComment(unitrow[i], i, y, x, out tmp));
                    if (tmp != null)
                    {
                        next = tmp;
                    }
                }
                for (int i = ix + 1; i < ox; i++)
                {
                    if (i >= w - (mx - ox) - 1)
                    {
                        break;
                    }
                    Double x = left + (i - x0) * MMDLadView.UnitWidth;
                    MMDLadPageContext tmp = null;
                    fill = Math.Max(fill, PrintUnitComment(unitrow[i], i, y, x, out tmp));
                    if (tmp != null)
                    {
                        next = tmp;
                    }
                }
            }
            else
            {
                for (int i = x0; i < x1; i++)
                {
                    Double x = left + (i - x0) * MMDLadView.UnitWidth;
                    MMDLadPageContext tmp = null;
                    fill = Math.Max(fill, PrintUnitComment(unitrow[i], i, y, x, out tmp));
                    if (tmp != null)
                    {
                        next = tmp;
                    }
                }
            }

            // Vertical links are drawn again with a fill height reaching half a unit past the
            // tallest comment so they run through the comment area.
            Double fillheight = fill + MMDLadView.UnitHeight / 2;
            left = 0;
            if (x0 > 0)
            {
                left += MMDLadView.UnitWidth;
            }
            if (x1 < 0)
            {
                for (int i = x0; i <= ix; i++)
                {
                    Double x = left + (i - x0) * MMDLadView.UnitWidth;
                    PrintUnitFill(unitrow.GetV(i), i, y, x, fillheight);
                }
                for (int i = mx; i >= ox; i--)
                {
                    Double x = left + (w - (mx - i) - 1) * MMDLadView.UnitWidth;
                    PrintUnitFill(unitrow.GetV(i), i, y, x, fillheight);
                }
                for (int i = ix + 1; i < ox; i++)
                {
                    if (i >= w - (mx - ox) - 1)
                    {
                        break;
                    }
                    Double x = left + (i - x0) * MMDLadView.UnitWidth;
                    PrintUnitFill(unitrow.GetV(i), i, y, x, fillheight);
                }
            }
            else
            {
                for (int i = x0; i < x1; i++)
                {
                    Double x = left + (i - x0) * MMDLadView.UnitWidth;
                    PrintUnitFill(unitrow.GetV(i), i, y, x, fillheight);
                }
            }

            // The comment area's height is added after the row's unit height.
            printedheight += fill;
            return MMDLadView.UnitHeight + fill;
        }
        /// <summary>
        /// 打印单元
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="x"></param>
        private Double PrintUnit(ILadUnit unit, int ix, int iy, Double x)
        {
            if (unit == null)
            {
                return 0;
            }

            // Raises the unit event with FillHeight left null, which tells it apart from the fill
            // events of PrintUnitFill.
            MMDLadDrawUnitEventArgs args = new MMDLadDrawUnitEventArgs();
            args.Unit = unit;
            args.X = ix;
            args.Y = iy;
            args.Point = new Point(x, printedheight);

            UnitDrawed?.Invoke(this, args);

            return MMDLadView.UnitHeight;
        }
        /// <summary>
        /// 打印单元注解
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="x"></param>
        private Double PrintUnitComment(ILadUnit unit, int ix, int iy, Double x, out MMDLadPageContext next)
        {
            next = null;
            if (unit == null)
            {
                return 0;
            }
            // The comment is confined to one unit-wide column at x, so PrintText wraps it to
            // UnitWidth and places it at x.
            Rect rect = new Rect();
            {
                rect.X = x;
                rect.Y = 0;
                rect.Width = MMDLadView.UnitWidth;
                rect.Height = PageSize.Height;
            }
            StringBuilder sb = new StringBuilder();
            // Each commentable child with a comment becomes a "ShowName : Comment" line; children
            // without a comment are left out.
            foreach (var val in unit.CommentableChildren)
            {
                if (String.IsNullOrEmpty(val.Comment) == false)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("\n");
                    }
                    sb.Append(val.ShowName);
                    sb.Append(" : ");
                    sb.Append(val.Comment);
                }
            }
            // SubPageRect is set only for this call and restored afterwards, so later headings use
            // the page again.
            Rect? rectbackup = SubPageRect;
            SubPageRect = rect;
            var result = PrintText(sb.ToString(), Enum_MMDLadDrawText.UnitComment, x, out next);
            SubPageRect = rectbackup;
            if (next != null)
            {
                // The continuation also skips the unit row above the comment; with a 20-unit row
                // and 32 units of comment shown, ay becomes 52, and the next page draws the
                // comment from 32 units above its top.
                next.ay += MMDLadView.UnitHeight;
            }
            return result;
        }
        /// <summary>
        /// 打印单元填充
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="ix"></param>
        /// <param name="iy"></param>
        /// <param name="x"></param>
        private Double PrintUnitFill(ILadUnit unit, int ix, int iy, Double x, Double fill_height)
        {
            if (unit == null)
            {
                return 0;
            }

            MMDLadDrawUnitEventArgs args = new MMDLadDrawUnitEventArgs();
            args.Unit = unit;
            args.X = ix;
            args.Y = iy;
            args.Point = new Point(x, printedheight);
            // Same event as PrintUnit but with FillHeight set, asking the handler to extend the
            // unit's vertical link by that height.
            args.FillHeight = fill_height;
            UnitDrawed?.Invoke(this, args);

            return MMDLadView.UnitHeight;
        }
        private Double PrintNextLine(int ix, int iy, Double x, bool isfrom)
        {

            // Raises the continuation-marker event for column ix of row iy at the current height.
            MMDLadDrawNextLineEventArgs args = new MMDLadDrawNextLineEventArgs();
            args.Net = net;
            args.X = ix;
            args.Y = iy;
            args.IsFrom = isfrom;
            args.Point = new Point(x, printedheight);
            NextLineDrawed?.Invoke(this, args);
            return MMDLadView.UnitHeight;
        }
        /// <summary>
        /// 单元被绘制
        /// </summary>
        public event MMDLadDrawUnitEventHandler UnitDrawed;
        /// <summary>
        /// 文本被绘制
        /// </summary>
        public event MMDLadDrawTextEventHandler TextDrawed;
        /// <summary>
        /// 下一个行被绘制
        /// </summary>
        public event MMDLadDrawNextLineEventHandler NextLineDrawed;

    }
    /// <summary>
    /// MMDLad绘制单元事件参数
    /// </summary>
    public class MMDLadDrawUnitEventArgs : EventArgs
    {
        public ILadUnit Unit { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public Point Point { get; set; }
        /// <summary>
        /// Null for a normal unit draw, set for the vertical-link fill below a row's comments.
        /// </summary>
        public Double? FillHeight { get; set; }
    }
    /// <summary>
    /// MMDLad绘制文本事件参数
    /// </summary>
    public class MMDLadDrawTextEventArgs : EventArgs
    {
        public Enum_MMDLadDrawText E { get; set; }
        public FormattedText Text { get; set; }
        public Point Point { get; set; }
    }
    /// <summary>
    /// MMDLad绘制下一行事件参数
    /// </summary>
    public class MMDLadDrawNextLineEventArgs
    {
        public ILadNet Net { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        /// <summary>
        /// True for the outgoing marker at a row's split column, false for the incoming marker at
        /// the start of a continued row.
        /// </summary>
        public Boolean IsFrom { get; set; }
        public Point Point { get; set; }
    }
}
