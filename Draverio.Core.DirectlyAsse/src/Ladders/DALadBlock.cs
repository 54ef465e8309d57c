/*
 * Splits one program network into a tree of blocks. Ladder networks are broken down recursively
 * over rectangles of grid cells, while STL and FBD networks are handed to DAStlBlock or
 * DAFbdBlock. The static Build sets the rectangle to the whole net and calls the instance Build.
 * The instance Build trims the rectangle, then tries in a fixed order: a split into independent
 * rungs, an Ex split around a unit with Right-facing EA entries, an output Branch split, an Or
 * split by rows and an And split by columns. If none applies, the block ends as a single unit or
 * Empty. UpdateFlags then gathers flags bottom-up and BoardcastFlags pushes Leftside down; they
 * must run in that order because UpdateFlags resets every flag it visits.
 */
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.FBDs;
using Draverio.Core.DirectlyAsse.STLs;
using Draverio.Core.Programs.Ladders.LadExs;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public partial class DALadBlock
    {
        /// <summary>
        /// Creates the root block for _net with inclusive bounds over the whole grid, columns
        /// 0..Width-1 and rows 0..Height-1. STL and FBD networks return early with only stlblock or
        /// fbdblock set, so e keeps its default value and Items stays empty for them. A used ladder
        /// network always ends with a Collection root whose flags are computed for the whole tree
        /// before returning.
        /// </summary>
        public static DALadBlock Build(
            DALad _parent, ILadNet _net)
        {
            var _ = new DALadBlock();

            _.parent = _parent;
            _.net = _net;
            _.x0 = 0;
            _.x1 = _net.Width - 1;
            _.y0 = 0;
            _.y1 = _net.Height - 1;

            if (_net.ProgType == Enum_ProgramType.Stl)
            {
                _.stlblock = new DAStlBlock(_net.StlNet);

                // The STL block is built only when the net is in use, but its flags are updated
                // and broadcast in both cases.
                if (_net.IsUsed)
                {
                    _.stlblock.Build();
                }

                _.stlblock.UpdateFlags();
                _.stlblock.BoardcastFlags();
                return _; 
            }

            if (_net.ProgType == Enum_ProgramType.Fbd)
            {
                // The FBD block comes from its own factory with the same parent; this method
                // computes no flags on the wrapping block.
                _.fbdblock = DAFbdBlock.Build(_parent, _net.FbdNet);
                return _; 
            }

            // An unused ladder net is marked Empty without being decomposed and without either
            // flag pass, so its flags stay None.
            if (!_net.IsUsed)
            {
                _.e = Enum_DALadBlock.Empty;
            }
            else
            {
                _.Build();

                // Instance Build returns a Collection only when it finds rows that separate
                // independent rungs. Any other result is wrapped in a new Collection whose single
                // item is the built block, added through the Items initializer to the existing
                // list. The wrapper copies the child's bounds, which trimming or a One result may
                // already have narrowed. A Collection root makes BoardcastFlags mark Leftside on
                // every top-level child.
                if (_.E != Enum_DALadBlock.Collection)
                {
                    _ = new DALadBlock
                    {
                        parent = _parent,
                        e = Enum_DALadBlock.Collection,
                        net = _.net,
                        x0 = _.x0,
                        x1 = _.x1,
                        y0 = _.y0,
                        y1 = _.y1,
                        Items = { _ },
                    };
                }

                // UpdateFlags resets and gathers flags bottom-up, and BoardcastFlags then adds
                // Leftside top-down. Swapping the two calls would wipe out Leftside.
                _.UpdateFlags();
                _.BoardcastFlags();
            }

            return _;
        }

        //----

        protected DALad parent;

        public DALad Parent { get { return parent; } }

        /// <summary>
        /// Grid that GetR, GetU and GetV read cells from; every child block is given the same net
        /// as its parent.
        /// </summary>
        protected ILadNet net;

        public ILadNet Net { get { return net; } }

        /// <summary>
        /// Kind of split Build chose. Collection, Ex, Branch, Or and And keep children in items,
        /// One keeps a single unit in one, and Empty keeps neither.
        /// </summary>
        protected Enum_DALadBlock e;

        public Enum_DALadBlock E { get { return e; } }

        /// <summary>
        /// Bounds are inclusive cell indices: x0..x1 are columns and y0..y1 rows of net. Build may
        /// narrow them while trimming or when the block becomes One, so after Build they describe
        /// the part actually used.
        /// </summary>
        protected int x0;

        public int X0
        {
            get { return x0; }
            set { x0 = value; }
        }

        protected int x1;

        public int X1
        {
            get { return x1; }
            set { x1 = value; }
        }

        protected int y0;

        public int Y0
        {
            get { return y0; }
            set { y0 = value; }
        }

        protected int y1;

        public int Y1
        {
            get { return y1; }
            set { y1 = value; }
        }

        /// <summary>
        /// Decomposes the rectangle x0..x1, y0..y1 and calls Build recursively on each child it
        /// creates. The first rule whose test matches sets e, fills items or one, and returns, so
        /// later rules run only when earlier ones did not apply. Callers must set parent, net and
        /// the four bounds first; a null net leaves the block untouched.
        /// </summary>
        public void Build()
        {
            if (net == null) { return; }
            // Clearing the previous result lets Build run again on the same block without keeping
            // stale children or a stale unit.
            items.Clear();
            one = null;
            daunit = null;

            // The rung split applies only when the rectangle spans the full width of the net. A
            // row y is a split point when no unit in it is a vertical line or reaches below row y,
            // so nothing ties it to row y + 1. Example: rows 0..5 with split rows 1 and 3 give
            // children 0..1, 2..3 and 4..5.
            if (x0 == 0 && x1 == net.Width - 1)
            {
                var line = new List<int>();

                for (int y = y0; y < y1; ++y)
                {
                    if (net.GetR(x0, x1, y, y)
                        .FirstOrDefault(_unit => _unit.IsVLine
                            || _unit.Y + _unit.Height > y + 1) == null)
                    {
                        line.Add(y);
                    }
                }

                if (line.Count() > 0)
                {
                    e = Enum_DALadBlock.Collection;

                    int yl = 0;

                    foreach (int ye in line)
                    {
                        var _ = new DALadBlock();

                        _.parent = parent;
                        _.net = net;
                        _.x0 = x0;
                        _.x1 = x1;
                        _.y0 = yl;
                        _.y1 = ye;
                        _.Build();

                        items.Add(_);

                        yl = ye + 1;
                    }

                    // The loop never records y1 as a split row, so yl is at most y1 here and the
                    // rows after the last split always become a final child.
                    if (yl <= y1)
                    {
                        var _ = new DALadBlock();

                        _.parent = parent;
                        _.net = net;
                        _.x0 = x0;
                        _.x1 = x1;
                        _.y0 = yl;
                        _.y1 = y1;
                        _.Build();

                        items.Add(_);
                    }

                    return;
                }
            }

            // Moves x0 right to drop leading wire. The range starts one column left of x0: units
            // ending at or before x0 are checked for vertical lines, and the rest for anything
            // other than a horizontal line. The loop stops at the first match or when x0 reaches
            // x1.
            while (x0 < x1
                && net.GetR(x0 - 1, x0, y0, y1)
                    .FirstOrDefault(_unit =>
                (_unit.X + _unit.Width <= x0
                    ? _unit.IsVLine : !_unit.IsHLine))
                        == null)
            {
                ++x0;
            }

            // Moves x1 left while column x1 holds only horizontal lines. Both loops stop at x0 ==
            // x1, so at least one column remains.
            while (x0 < x1
                && net.GetR(x1, x1, y0, y1)
                    .FirstOrDefault(_unit =>
                _unit.IsVLine ||
                    (_unit.IsHLine) == false)
                        == null)
            {
                --x1;
            }

            // Drops top rows and then bottom rows that hold nothing but vertical lines; at least
            // one row is always kept.
            while (y0 < y1
                && net.GetR(x0, x1, y0, y0)
                    .FirstOrDefault(_unit => !_unit.IsVLine)
                        == null)
            {
                ++y0;
            }

            while (y0 < y1
                && net.GetR(x0, x1, y1, y1)
                    .FirstOrDefault(_unit => !_unit.IsVLine)
                        == null)
            {
                --y1;
            }

            // Units that are neither vertical nor horizontal lines. More than one leads to the
            // composite rules, exactly one makes the block One, and none makes it Empty.
            var list = net.GetR(x0, x1, y0, y1)
                .Where(_unit => !_unit.IsVLine && !_unit.IsHLine).ToList();

            // Ex rule: each row is scanned right to left and its first unit is recorded if it has
            // EA entries. Tick0 is stamped with a fresh tick from MC.CreateTick, so a unit
            // spanning several rows is recorded at most once. A unit already stamped still counts
            // as first in its row, which keeps units further left in that row from being recorded.
            if (list.Count() > 1)
            {
                var la = new List<ILadUnit>();

                System.Int32 tick = MC.CreateTick();

                for (int y = y0; y <= y1; ++y)
                {
                    bool lb = false;

                    for (int x = x1; x >= x0; --x)
                    {
                        ILadUnit unit = net.GetU(x, y);

                        if (unit != null)
                        {
                            if (unit.Tick0 != tick)
                            {
                                unit.Tick0 = tick;

                                if (unit.CountEA > 0 && lb == false)
                                {
                                    la.Add(unit);
                                }
                            }

                            lb = true;
                        }
                    }
                }

                if (la.Count() > 0)
                {
                    ILadUnit unit = la.FirstOrDefault();

                    int yl = -1;

                    int yl2 = -1;

                    e = Enum_DALadBlock.Ex;

                    // The recorded unit with the largest X is chosen; on a tie the earliest
                    // recorded, the one from the lowest row, wins.
                    foreach (ILadUnit item in la)
                    {
                        if (item.X > unit.X)
                        {
                            unit = item;
                        }
                    }

                    // Each Right-facing EA gives a row unit.Y + EA.Y. Two consecutive such rows
                    // bound a child left of the unit, from the earlier row to one above the later.
                    // Example: unit.Y = 2 with Right EAs at EA.Y 0, 1 and 2 gives rows 2, 3 and 4;
                    // the first only sets yl2, then children cover rows 2..2 and 3..3.
                    for (int n = 0; n < unit.CountEA; ++n)
                    {
                        ILadEA EA = unit.GetEA(n);

                        if (EA.Dir == Enum_LadEADirection.Right)
                        {
                            yl = yl2;
                            yl2 = unit.Y + EA.Y;

                            if (yl >= 0 && yl2 >= 0 && yl < yl2)
                            {
                                var _ = new DALadBlock();

                                _.parent = parent;
                                _.net = net;
                                _.x0 = x0;
                                _.x1 = unit.X - 1;
                                _.y0 = yl;
                                _.y1 = yl2 - 1;
                                _.Build();

                                items.Add(_);
                            }
                        }
                    }

                    // The rows from the last Right EA down to y1 form one more child left of the
                    // unit; in the example above that is rows 4..y1.
                    if (yl2 <= y1)
                    {
                        var _ = new DALadBlock();

                        _.parent = parent;
                        _.net = net;
                        _.x0 = x0;
                        _.x1 = unit.X - 1;
                        _.y0 = yl2;
                        _.y1 = y1;
                        _.Build();

                        items.Add(_);
                    }

                    // The chosen unit and everything right of it become a One block over the full
                    // row range. Unlike other One blocks it is not built and gets no
                    // DALadDisasmUnit.
                    if (unit.X <= x1)
                    {
                        var _ = new DALadBlock();

                        _.parent = parent;
                        _.net = net;
                        _.x0 = unit.X;
                        _.x1 = x1;
                        _.y0 = y0;
                        _.y1 = y1;
                        _.e = Enum_DALadBlock.One;
                        _.one = unit;

                        items.Add(_);
                    }

                    return;
                }
            }

            // Branch rule, reached when no unit qualified for Ex. Scanning each row right to left,
            // an output unit is recorded when nothing lies to its right in that row, and a second
            // tick stops multi-row outputs from being recorded twice. yh starts one past x1 and
            // later holds the branch column.
            if (list.Count() > 1)
            {
                var la = new List<ILadUnit>();

                var lb = new List<int>();

                int yh = x1 + 1;

                int ye = MC.CreateTick();

                for (int y = y0; y <= y1; ++y)
                {
                    bool lc = false;

                    for (int x = x1; x >= x0; --x)
                    {
                        ILadUnit unit = net.GetU(x, y);

                        if (unit != null)
                        {
                            if (unit.IsOutput)
                            {
                                if (unit.Tick0 != ye)
                                {
                                    unit.Tick0 = ye;

                                    if (lc == false)
                                    {
                                        la.Add(unit);
                                    }
                                }
                            }

                            lc = true;
                        }
                    }
                }

                if (la.Count() > 0)
                {
                    // With one output that starts at x0, the block is just that output. Otherwise
                    // the part left of the output becomes one child over all rows and the output's
                    // own cells become the second. Example: x0 = 0 and an output at X = 5 with
                    // Width 2 give children over columns 0..4 and 5..6.
                    if (la.Count() == 1)
                    {
                        if (x0 == la[0].X)
                        {
                            e = Enum_DALadBlock.One;
                            one = la[0];
                            daunit = new DALadDisasmUnit(one);
                        }
                        else
                        {
                            e = Enum_DALadBlock.Branch;

                            var _1 = new DALadBlock();
                            var _2 = new DALadBlock();

                            _1.parent = _2.parent = parent;
                            _1.net = _2.net = net;
                            _1.x0 = x0;
                            _1.x1 = la[0].X - 1;
                            _1.y0 = y0;
                            _1.y1 = y1;
                            _2.x0 = la[0].X;
                            _2.x1 = la[0].X + la[0].Width - 1;
                            _2.y0 = la[0].Y;
                            _2.y1 = la[0].Y + la[0].Height - 1;

                            _1.Build();
                            _2.Build();

                            items.Add(_1);
                            items.Add(_2);
                        }

                        return;
                    }
                    else
                    {
                        // With several outputs, the rows from the first recorded output to the
                        // last are searched for the vertical lines that join them. Outputs are
                        // recorded in row order, so ym0 <= ym1.
                        e = Enum_DALadBlock.Branch;

                        int ym0 = la.FirstOrDefault().Y;
                        int ym1 = la.LastOrDefault().Y;

                        int yn = y0;

                        for (int y = ym0; y < ym1; ++y)
                        {
                            // A row scan stops at a unit reaching below the row or at the row's
                            // rightmost vertical line. yh keeps the smallest such column over all
                            // rows, and lb keeps the rows whose rightmost vertical line sits in
                            // it; a smaller column discards rows gathered before. Example: column
                            // 5 in row 0 and column 3 in rows 1 and 2 leave yh = 3 and lb = 1, 2.
                            for (int x = x1; x >= x0; --x)
                            {
                                ILadUnit a0 = net.GetU(x, y);
                                ILadUnit a1 = net.GetV(x, y);

                                if (a0 != null && a0.Y + a0.Height > y + 1)
                                {
                                    break;
                                }
                                else if (a1 != null)
                                {
                                    if (x < yh)
                                    {
                                        yh = x;
                                        lb.Clear();
                                    }

                                    if (x != yh)
                                    {
                                        break;
                                    }

                                    lb.Add(y);
                                    break;
                                }
                            }
                        }

                        // When yh is still x1 + 1 or equals x1, no branch column lies left of the
                        // right edge, so the block becomes Empty with no children.
                        if (yh >= x1)
                        {
                            e = Enum_DALadBlock.Empty;
                        }
                        else
                        {
                            // The left child covers columns x0..yh over all rows. The right side,
                            // yh + 1..x1, is cut into row bands that end at each row in lb, and a
                            // last band runs from the row after the final cut to y1. In the
                            // example above with rows 0..4, the bands are 0..1, 2..2 and 3..4.
                            var _ = new DALadBlock();

                            _.parent = parent;
                            _.net = net;
                            _.x0 = x0;
                            _.x1 = yh;
                            _.y0 = y0;
                            _.y1 = y1;

                            _.Build();

                            items.Add(_);

                            foreach (int n in lb)
                            {
                                var _2 = new DALadBlock();

                                _2.parent = parent;
                                _2.net = net;
                                _2.x0 = yh + 1;
                                _2.x1 = x1;
                                _2.y0 = yn;
                                _2.y1 = n;

                                _2.Build();

                                items.Add(_2);

                                yn = n + 1;
                            }

                            if (yn <= y1)
                            {
                                var _2 = new DALadBlock();

                                _2.parent = parent;
                                _2.net = net;
                                _2.x0 = yh + 1;
                                _2.x1 = x1;
                                _2.y0 = yn;
                                _2.y1 = y1;

                                _2.Build();

                                items.Add(_2);
                            }
                        }
                    }

                    return;
                }
            }

            // Or rule: xh0 is the first row whose cell left of x0 has no vertical line, and xh1
            // the first row with none in column x1. Each defaults to y1 when its lines run the
            // whole height, and xh0 also defaults to y1 when x0 is 0. Split rows are looked for
            // only before the smaller of the two.
            List<int> xs = new List<int>();

            if (y0 < y1)
            {
                int xh0 = -1;
                int xh1 = -1;

                for (int y = y0; y < y1; ++y)
                {
                    if (xh0 < 0 && x0 > 0
                        && net.GetV(x0 - 1, y) == null)
                    {
                        xh0 = y;
                    }

                    if (xh1 < 0 && net.GetV(x1, y) == null)
                    {
                        xh1 = y;
                    }

                    if (xh0 >= 0 && xh1 >= 0)
                    {
                        break;
                    }
                }

                if (xh0 < 0) { xh0 = y1; }
                if (xh1 < 0) { xh1 = y1; }

                int xm = System.Math.Min(xh0, xh1);

                // A row splits the Or when nothing in columns x0..x1-1 is a vertical line or
                // reaches below it. Column x1 is left out because its vertical lines were checked
                // above.
                for (int y = y0; y < xm; ++y)
                {
                    if (net.GetR(x0, x1 - 1, y, y)
                        .FirstOrDefault(_unit => _unit.IsVLine
                            || _unit.Y + _unit.Height > y + 1) == null)
                    {
                        xs.Add(y);
                    }
                }
            }

            // Each split row closes a band starting at yt. A band that builds to Empty is dropped
            // and yt does not advance, so the next band starts at the same row and absorbs it.
            // Example: splits at rows 1 and 3 over rows 0..5 give bands 0..1, 2..3 and 4..5; if
            // 0..1 were Empty, the next band would be 0..3.
            if (xs.Count() > 0)
            {
                e = Enum_DALadBlock.Or;

                int yt = y0;

                foreach (int y in xs)
                {
                    if (y >= yt)
                    {
                        var _ = new DALadBlock();

                        _.parent = parent;
                        _.net = net;
                        _.x0 = x0;
                        _.x1 = x1;
                        _.y0 = yt;
                        _.y1 = y;

                        _.Build();

                        if (_.E != Enum_DALadBlock.Empty)
                        {
                            items.Add(_);

                            yt = y + 1;
                        }
                    }
                }

                // The last band is added only if at least one earlier band was kept. If every band
                // was Empty, the Or block ends with no children.
                if (yt > y0 && yt <= y1)
                {
                    var _ = new DALadBlock();

                    _.parent = parent;
                    _.net = net;
                    _.x0 = x0;
                    _.x1 = x1;
                    _.y0 = yt;
                    _.y1 = y1;

                    _.Build();

                    if (_.E != Enum_DALadBlock.Empty)
                    {
                        items.Add(_);
                    }
                }

                return;
            }

            // And rule: a column x in x0..x1-1 becomes a cut point when splitting right after it
            // would not cut through parallel paths. For each column, xt2 counts runs of vertical
            // lines in rows y0..y1-1 and stops at two. xt3 is the first row of the last run, and
            // xt4 is the row just after it, or y1 when the run reaches the end.
            if (list.Count > 1)
            {
                e = Enum_DALadBlock.And;

                List<int> xt = new List<int>();

                for (int x = x0; x < x1; ++x)
                {
                    int xt1 = 0;
                    int xt2 = 0;
                    int xt3 = -1;
                    int xt4 = 0;
                    bool xt5 = false;

                    // xt4 < 0 means the scan is inside a run; a vertical line seen while xt4 >= 0
                    // starts a new run. Example: vertical lines only in rows 1 and 2 give xt2 = 1,
                    // xt3 = 1 and xt4 = 3.
                    for (int y = y0; y < y1; ++y)
                    {
                        if (net.GetV(x, y) != null)
                        {
                            if (xt4 < 0)
                            {
                                continue;
                            }

                            xt3 = y;
                            xt4 = -1;

                            if (++xt2 > 1)
                            {
                                break;
                            }
                        }
                        else
                        {
                            if (xt4 < 0)
                            {
                                xt4 = y;
                            }
                        }
                    }

                    if (xt3 >= 0 && xt4 < 0)
                    {
                        xt4 = y1;
                    }

                    // With at most one run, the rows joined by it count as one path, and each
                    // other row where a unit starts counts as another; unit.Y == y counts a
                    // multi-row unit once. The column is a cut only if at most one path remains
                    // and no unit there extends right of x, since a cut would split it.
                    if (xt2 <= 1)
                    {
                        if (xt2 == 1)
                        {
                            xt1 = 1;
                        }

                        for (int y = y0; y <= y1; ++y)
                        {
                            if (xt2 == 1 && y >= xt3 && y <= xt4)
                            {
                                continue;
                            }

                            ILadUnit unit = net.GetU(x, y);

                            if (unit != null)
                            {
                                if (unit.Y == y)
                                {
                                    if (unit.X + unit.Width > x + 1)
                                    {
                                        xt5 = true;
                                        break;
                                    }

                                    if (++xt1 > 1)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        if (xt1 <= 1 && xt5 == false)
                        {
                            xt.Add(x);
                        }
                    }
                }

                // Each cut point closes a child from x00 to x. Empty children are dropped, but x00
                // still moves past them, unlike in the Or rule. The part right of the last cut is
                // added when there was at least one cut and columns remain.
                int x00 = x0;

                foreach (int x in xt)
                {
                    if (x >= x00)
                    {
                        var _ = new DALadBlock();

                        _.parent = parent;
                        _.net = net;
                        _.x0 = x00;
                        _.x1 = x;
                        _.y0 = y0;
                        _.y1 = y1;

                        _.Build();

                        if (_.E != Enum_DALadBlock.Empty)
                        {
                            items.Add(_);
                        }

                        x00 = x + 1;
                    }
                }

                if (x00 > x0 && x00 <= x1)
                {
                    var _ = new DALadBlock();

                    _.parent = parent;
                    _.net = net;
                    _.x0 = x00;
                    _.x1 = x1;
                    _.y0 = y0;
                    _.y1 = y1;

                    _.Build();

                    if (_.E != Enum_DALadBlock.Empty)
                    {
                        items.Add(_);
                    }
                }

                return;
            }

            // Exactly one unit: the block becomes that unit with a DALadDisasmUnit for it. Its
            // bounds shrink to the unit's own cells, which the static Build's wrapper then copies.
            if (list.Count() == 1)
            {
                e = Enum_DALadBlock.One;

                one = list.FirstOrDefault();

                daunit = new DALadDisasmUnit(one);

                x0 = one.X;
                x1 = one.X + one.Width - 1;
                y0 = one.Y;
                y1 = one.Y + one.Height - 1;

                return;
            }
            else if (list.Count() == 0)
            {
                // Trimming left no unit at all, so the block holds nothing.
                e = Enum_DALadBlock.Empty;
                return;
            }
        }

        /// <summary>
        /// Children in the order Build creates them. For And and Branch the first item is the part
        /// starting at the block's left, which BoardcastFlags relies on.
        /// </summary>
        protected List<DALadBlock> items = new List<DALadBlock>();

        public IList<DALadBlock> Items { get { return items; } }

        /// <summary>
        /// Set only on One blocks; UpdateFlags reads its type and operands whenever e is One.
        /// </summary>
        protected ILadUnit one;

        public ILadUnit One { get { return one; } }

        /// <summary>
        /// Rebuilt by UpdateFlags from the units below, then extended with Leftside by
        /// BoardcastFlags.
        /// </summary>
        protected Enum_DALadBlock_Flags flags;

        public Enum_DALadBlock_Flags Flags { get { return flags; } }

        protected Enum_DALadBlock_ArrangeFlags arrangeflags;

        public Enum_DALadBlock_ArrangeFlags ArrangeFlags { get { return arrangeflags; } }

        /// <summary>
        /// Created only when Build itself resolves a block to a single unit in the output or
        /// single-unit rules.
        /// </summary>
        protected DALadDisasmUnit daunit;

        public DALadDisasmUnit DAUnit { get { return daunit; } }

        protected DAStlBlock stlblock;

        public DAStlBlock StlBlock
        {
            get { return stlblock; }
            set { stlblock = value; }
        }

        protected DAFbdBlock fbdblock;

        public DAFbdBlock FbdBlock
        {
            get { return fbdblock; }
            set { fbdblock = value; }
        }

        #region compile

        protected int thumbindex = 0;

        public int ThumbIndex
        {
            get { return thumbindex; }
            set { thumbindex = value; }
        }

        protected int thumbcount = 0;

        public int ThumbCount
        {
            get { return thumbcount; }
            set { thumbcount = value; }
        }

        #endregion

        // after Build
        public void UpdateFlags()
        {
            // Starting from None keeps repeated calls from piling up old flags. Composite blocks
            // recurse into every child first and OR in its flags, so a parent holds the union of
            // flags from all units beneath it.
            flags = Enum_DALadBlock_Flags.None;

            switch (e)
            {
                case Enum_DALadBlock.And:
                case Enum_DALadBlock.Or:
                case Enum_DALadBlock.Branch:
                case Enum_DALadBlock.Collection:

                    foreach (var _ in items)
                    {
                        _.UpdateFlags();
                        flags |= _.flags;
                    }

                    break;

                case Enum_DALadBlock.One:

                    // Type flags here combine with the shape flags below. Example: a SET unit with
                    // an Output shape gets GlobalSave here and only OutputLogic from the shape
                    // switch, because SET is in the group that adds no condition flags there.
                    switch (one.Type.E)
                    {
                        case Enum_ILadUnitType.Condition_NTCD:

                            flags |= Enum_DALadBlock_Flags.InputConvert;
                            break;

                        case Enum_ILadUnitType.BCD:
                        case Enum_ILadUnitType.BIN:
                            flags |= Enum_DALadBlock_Flags.InputConvert;
                            flags |= Enum_DALadBlock_Flags.GlobalSave;
                            break;

                        case Enum_ILadUnitType.SET:
                        case Enum_ILadUnitType.RST:
                        case Enum_ILadUnitType.SETIM:
                        case Enum_ILadUnitType.RSTIM:
                            flags |= Enum_DALadBlock_Flags.GlobalSave;
                            break;

                        case Enum_ILadUnitType.MOV:
                        case Enum_ILadUnitType.MOVD:
                        case Enum_ILadUnitType.MoveRegister_Double:
                        case Enum_ILadUnitType.MOVF:
                        case Enum_ILadUnitType.OUTIM:
                        case Enum_ILadUnitType._CopyBitInvertDirectly:
                            flags |= Enum_DALadBlock_Flags.ResetWhileConditionFalse;
                            flags |= Enum_DALadBlock_Flags.GlobalSave;
                            break;
                    }

                    // Input shapes add InputLogic. For output shapes, the first type group adds no
                    // condition flags and the memory types add both Reset and Keep. Any other
                    // output type adds ResetWhileConditionFalse only when its final condition type
                    // has no condition.
                    switch (one.Type.Shape.E)
                    {
                        case Enum_ILadUnitShape.Input:
                        case Enum_ILadUnitShape.InputOutput:
                            flags |= Enum_DALadBlock_Flags.InputLogic;
                            break;

                        case Enum_ILadUnitShape.Output:
                        case Enum_ILadUnitShape.OutputRect:
                            flags |= Enum_DALadBlock_Flags.OutputLogic;

                            if (one.IsRisingEdge)
                            {
                                flags |= Enum_DALadBlock_Flags.OutputWithRisingEdge;
                            }

                            switch (one.Type.E)
                            {
                                case Enum_ILadUnitType.KeepState_NotResetWhileConditionFalse:
                                case Enum_ILadUnitType.KeepState_KeepWhileConditionFalse:
                                case Enum_ILadUnitType.ALT:
                                case Enum_ILadUnitType.SET:
                                case Enum_ILadUnitType.RST:
                                case Enum_ILadUnitType.Timer_TimerSetWhileConditionTrue:

                                    break;

                                case Enum_ILadUnitType._MemoryDual:
                                case Enum_ILadUnitType._MemorySingle:

                                    flags |= Enum_DALadBlock_Flags.ResetWhileConditionFalse;
                                    flags |= Enum_DALadBlock_Flags.KeepWhileConditionFalse;
                                    break;

                                default:

                                    if (one.Type.CTypeFinal.HasCondition == false)
                                    {
                                        flags |= Enum_DALadBlock_Flags.ResetWhileConditionFalse;
                                    }

                                    break;
                            }
                            break;
                    }

                    // Operands with a null entry or store, or a store without a parent info, are
                    // skipped. One matching operand is enough to set the register flag for the
                    // whole block.
                    for (int n = 0; n < one.Count; ++n)
                    {
                        var store = one[n]?.Store;

                        if (store != null)
                        {
                            var info = store.Parent;

                            if (info != null)
                            {
                                if (VS.IsMathmaticUsed(info))
                                {
                                    flags |= Enum_DALadBlock_Flags.ContainsMathmaticRegister;
                                }

                                if (VS.IsShiftUsed(info))
                                {
                                    flags |= Enum_DALadBlock_Flags.ContainsShiftRegister;
                                }
                            }
                        }
                    }

                    break;

                // Ex blocks neither recurse nor take unit flags, so they keep None and their
                // children are never visited; Empty blocks fall outside the switch and also keep
                // None.
                case Enum_DALadBlock.Ex:

                    break;
            }
        }

        // after UpdateFlags
        public void BoardcastFlags()
        {
            // Pushes Leftside down from this block; the flag is only ever added, never cleared.
            // Collection marks every child unconditionally, Or passes its own Leftside to all
            // children, and And and Branch pass it only to items[0].
            switch (e)
            {
                case Enum_DALadBlock.Collection:

                    foreach (var _ in items)
                    {
                        _.flags |= Enum_DALadBlock_Flags.Leftside;

                        _.BoardcastFlags();
                    }

                    break;

                case Enum_DALadBlock.Or:

                    foreach (var _ in items)
                    {
                        if ((flags & Enum_DALadBlock_Flags.Leftside) != 0)
                        {
                            _.flags |= Enum_DALadBlock_Flags.Leftside;
                        }

                        _.BoardcastFlags();
                    }

                    break;

                case Enum_DALadBlock.And:
                case Enum_DALadBlock.Branch:

                    foreach (var _ in items)
                    {
                        if ((flags & Enum_DALadBlock_Flags.Leftside) != 0)
                        {
                            if (_ == items[0])
                            {
                                _.flags |= Enum_DALadBlock_Flags.Leftside;
                            }
                        }

                        _.BoardcastFlags();
                    }

                    break;

                // Ex stops propagation, so none of its children get Leftside. One and Empty blocks
                // fall outside the switch and have no children to visit.
                case Enum_DALadBlock.Ex:
                    break;
            }
        }
    }
}
