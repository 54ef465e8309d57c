/*
 * Tracks the editor cursor and selection over the nets of a ladder, STL or FBD program. A
 * selection takes one of four forms: a single cell, a rectangle x0..x1 / y0..y1 inside one net,
 * the same inside a net's table area (column xt), or a range of net IDs n0..n1. Enter and
 * TableEnter set an anchor. Shift and TableShift extend from that anchor, and Move and Shift(dir)
 * step the cursor through _MoveBase, which hops between nets with _MoveNetPrev and _MoveNetNext.
 * Each public mutator that raises notifications wraps its field changes in IvSelect0 and
 * IvSelect1, and E derives the selection kind from the same fields.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using System;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>
    /// Every query here (Selected, enumeration, IsSelected) branches on E. E in turn depends only
    /// on net, dragging, iscross, n0/n1, the rectangle bounds and istable, so any mutator must keep
    /// these fields consistent with one another.
    /// </summary>
    public class LadSelect : ILadSelect
    {
        private Lad parent;
        private LadNet net;
        private LadUnit dragging;
        private bool istable;
        private bool iscross;
        /// <summary>
        /// Inclusive range of net IDs covered by a cross-net selection. A single-net selection has
        /// n0 == n1 == net.ID.
        /// </summary>
        private int n0, n1;
        /// <summary>
        /// The grid column lives in x and the table column in xt, so moving in or out of the table
        /// keeps the other column. The row y is shared by grid and table modes.
        /// </summary>
        private int x, xt, y;
        /// <summary>
        /// Inclusive selection rectangle. The cursor (X, Y) always sits on one of its edges, so the
        /// opposite edge can be recovered as the anchor.
        /// </summary>
        private int x0, x1;
        private int y0, y1;
        private bool isfullx;
        private bool isfully;

        /// <summary>
        /// With net left null, E reports Idle until one of the Enter methods runs.
        /// </summary>
        public LadSelect(Lad _parent)
        {
            this.parent = _parent;
            this.net = null;
            this.dragging = null;
        }

        public void Dispose()
        {
            // Release runs first so SelectChanging and SelectChanged listeners still see a valid
            // Parent while the selection is cleared.
            this.Release();
            this.parent = null;
        }

        public Lad Parent
        {
            get { return this.parent; }
        }
        ILad ILadSelect.Parent
        {
            get { return this.Parent; }
        }

        public LadNet Net
        {
            get { return this.net; }
        }
        ILadNet ILadSelect.Net
        {
            get { return this.Net; }
        }

        public LadUnit Dragging
        {
            get { return this.dragging; }
        }
        ILadUnit ILadSelect.Dragging
        {
            get { return this.dragging; }
        }

        public bool IsTable
        {
            get { return this.istable; }
        }

        public bool IsCross
        {
            get { return this.iscross; }
        }

        public int N0
        {
            get { return this.n0; }
        }

        public int N1
        {
            get { return this.n1; }
        }

        public int X
        {
            // In table mode the column comes from xt, so callers reading X get the table column
            // there and the grid column otherwise.
            get { return (!this.istable) ? (this.x) : (this.xt); }
        }

        public int Y
        {
            get { return this.y; }
        }

        public int X0
        {
            get { return this.x0; }
        }

        public int X1
        {
            get { return this.x1; }
        }

        public int Y0
        {
            get { return this.y0; }
        }

        public int Y1
        {
            get { return this.y1; }
        }

        public bool IsFullX
        {
            get { return this.isfullx; }
        }

        public bool IsFullY
        {
            get { return this.isfully; }
        }

        public Enum_ILadSelect E
        {
            // Checks run in priority order. No net means Idle, and an active drag wins over
            // everything else. A net range or the iscross flag gives MuitiCross, a rectangle
            // larger than one cell gives Multi or MultiTable, and otherwise the result is Single
            // or Table. For example, n0 = n1 = 3 with x0 = 1 and x1 = 4 gives Multi.
            get
            {
                if (this.net == null)
                    return Enum_ILadSelect.Idle;
                if (this.dragging != null)
                    return Enum_ILadSelect.Dragging;
                if (this.iscross || this.n0 != this.n1)
                    return Enum_ILadSelect.MuitiCross;
                if (this.x0 != this.x1 || this.y0 != this.y1)
                    return (!this.istable) ? (Enum_ILadSelect.Multi) : (Enum_ILadSelect.MultiTable);
                return (!this.istable) ? (Enum_ILadSelect.Single) : (Enum_ILadSelect.Table);
            }
        }

        public ILadUnit Selected
        {
            get
            {
                LadNet net = this.Net;
                if (net == null)
                    return null;
                // For ladder programs only the cursor cell (x, y) is returned, even for a Multi
                // rectangle. Table, cross and drag states return null. STL and FBD programs map
                // their own selected unit back to its LadUnit.
                switch (this.parent.ProgType)
                {
                    case Enum_ProgramType.Lad:
                        switch (this.E)
                        {
                            case Enum_ILadSelect.Single:
                            case Enum_ILadSelect.Multi:
                                return net.GetU(this.x, this.y);
                            default:
                                return null;
                        }
                    case Enum_ProgramType.Stl:
                        return SelectedStl == null ? null : SelectedStl.LadUnit;
                    case Enum_ProgramType.Fbd:
                        return SelectedFbd == null ? null : SelectedFbd.LadUnit;
                    default:
                        return null;
                }
            }
        }

        public IStlUnit SelectedStl
        {
            get
            {
                if (this.parent.ProgType != Enum_ProgramType.Stl)
                    return null;
                LadNet net = this.Net;
                if (net == null)
                    return null;
                switch (this.E)
                {
                    case Enum_ILadSelect.Single:
                        // STL rows are addressed by y alone; the column is ignored, so Single and
                        // Multi both give the row under the cursor.
                        return net.StlNet[this.y];
                    case Enum_ILadSelect.Multi:
                        return net.StlNet[this.y];
                    default:
                        return null;
                }
            }
        }

        public IFbdUnit SelectedFbd
        {
            get
            {
                if (this.parent.ProgType != Enum_ProgramType.Fbd)
                    return null;
                LadNet net = this.Net;
                if (net == null)
                    return null;
                switch (this.E)
                {
                    case Enum_ILadSelect.Single:
                        // FBD units are looked up in the net's FbdNet grid rather than the ladder
                        // grid, using the grid column x.
                        return net.FbdNet.GetU(this.x, this.y);
                    case Enum_ILadSelect.Multi:
                        return net.FbdNet.GetU(this.x, this.y);
                    default:
                        return null;
                }
            }
        }

        public IEnumerator<ILadUnit> GetEnumerator()
        {
            // Each unit yielded is stamped with this tick in Tick0. Units whose Tick0 already
            // equals it are skipped, so an object reached from several cells is yielded once per
            // enumeration.
            int tick = MC.CreateTick();
            LadNet selnet = this.Net;
            // Only Single, Multi and MuitiCross yield anything. Table, MultiTable, Dragging and
            // Idle selections enumerate as empty.
            switch (this.E)
            {
                case Enum_ILadSelect.Single:
                    if (this.Selected != null)
                        yield return this.Selected;
                    break;
                case Enum_ILadSelect.Multi:
                    // The rectangle is scanned row by row, left to right. For each cell the unit
                    // from GetU comes first, then the object from GetV.
                    if (selnet != null)
                        for (int iy = this.y0; iy <= this.y1; iy++)
                            for (int ix = this.x0; ix <= this.x1; ix++)
                            {
                                ILadUnit unit = selnet.GetU(ix, iy);
                                ILadUnit vline = selnet.GetV(ix, iy);
                                if (unit != null && unit.Tick0 != tick)
                                {
                                    unit.Tick0 = tick;
                                    yield return unit;
                                }
                                if (vline != null && vline.Tick0 != tick)
                                {
                                    vline.Tick0 = tick;
                                    yield return vline;
                                }
                            }
                    break;
                case Enum_ILadSelect.MuitiCross:
                    for (int n = this.n0; n <= this.n1; n++)
                    {
                        // Nets are taken from the parent by ID n. The scan stops at the first ID
                        // that yields no LadNet, so later IDs in the range are not visited.
                        LadNet net = (LadNet)this.parent[n];
                        if (net == null)
                            break;
                        // A cross selection covers whole nets: every unit and vertical line of
                        // every row is yielded, ignoring the rectangle bounds.
                        foreach (LadRow row in net.Rows)
                        {
                            foreach (ILadUnit unit in row.Units)
                                if (unit != null && unit.Tick0 != tick)
                                {
                                    unit.Tick0 = tick;
                                    yield return unit;
                                }
                            foreach (ILadUnit vline in row.VLines)
                                if (vline != null && vline.Tick0 != tick)
                                {
                                    vline.Tick0 = tick;
                                    yield return vline;
                                }
                        }
                    }
                    break;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Only the net, the drag and the mode flags are cleared; coordinates and n0/n1 keep their
        /// last values. E becomes Idle because net is null.
        /// </summary>
        public void Release()
        {
            IvSelect0();
            this.net = null;
            this.dragging = null;
            this.istable = false;
            this.iscross = false;
            IvSelect1();
        }

        /// <summary>
        /// Selects the whole net as a one-net cross range. iscross makes E report MuitiCross even
        /// though n0 == n1. The caller must pass a net that is a LadNet, since net.ID is read right
        /// after the cast.
        /// </summary>
        public void Enter(ILadNet _net)
        {
            IvSelect0();
            this.net = _net as LadNet;
            this.dragging = null;
            this.istable = false;
            this.iscross = true;
            this.n0 = this.n1 = this.net.ID;
            IvSelect1();
        }

        public void Enter(ILadNet _net, int _x, int _y)
        {
            IvSelect0();
            this.net = _net as LadNet;
            this.dragging = null;
            this.istable = false;
            this.iscross = false;
            this.n0 = this.n1 = this.net.ID;
            // Writes only the grid column x, leaving the remembered table column xt untouched.
            this.x = this.x0 = this.x1 = _x;
            this.y = this.y0 = this.y1 = _y;
            IvSelect1();
        }

        public void Enter(ILadVal val)
        {
            switch (this.parent.ProgType)
            {
                case Enum_ProgramType.Lad:
                    if (val == null
                        || val.Parent == null
                        || val.Parent.Parent == null)
                        break;
                    // Output-shaped units keep their values around the box, so the cursor is
                    // placed on the value's own cell instead of the unit origin. This placement
                    // applies only when the MC check passes.
                    if (MC.S7Pro != null && val.Parent.Type.Shape.E == Enum_ILadUnitShape.Output)
                    {
                        IList<ILadVal> vals0 = new List<ILadVal>();
                        IList<ILadVal> vals1 = new List<ILadVal>();
                        int index = -1;
                        // Values are sorted by type in list order. Coil and ErrorCoil go to vals0,
                        // MaxPower and MinPower go to vals1, and other types are ignored.
                        for (int k = 0; k < val.Parent.Count; k++)
                        {
                            ILadVal val0 = val.Parent[k];
                            if (val0 == null)
                                continue;
                            switch (val0.Type.E)
                            {
                                case Enum_ILadValType.ErrorCoil:
                                case Enum_ILadValType.Coil:
                                    vals0.Add(val0);
                                    break;
                                case Enum_ILadValType.MaxPower:
                                case Enum_ILadValType.MinPower:
                                    vals1.Add(val0);
                                    break;
                            }
                        }
                        // Coil-type values sit in the column left of the unit, three per row
                        // starting one row below its top. For example, index 4 with the unit at X
                        // = 5 and Y = 2 gives column 4 and row 2 + 1 + 4 / 3 = 4.
                        if ((index = vals0.IndexOf(val)) >= 0)
                        {
                            this.Enter(val.Parent.Parent, val.Parent.X - 1, val.Parent.Y + 1 + index / 3);
                            return;
                        }
                        if ((index = vals1.IndexOf(val)) >= 0)
                        {
                            // Power values sit in the first column right of the unit (X + Width),
                            // using the same three-per-row layout.
                            this.Enter(val.Parent.Parent, val.Parent.X + val.Parent.Width, val.Parent.Y + 1 + index / 3);
                            return;
                        }
                        // A value found in neither list falls back to the unit's own origin cell.
                        this.Enter(val.Parent.Parent, val.Parent.X, val.Parent.Y);
                        break;
                    }
                    this.Enter(val.Parent.Parent, val.Parent.X, val.Parent.Y);
                    break;
                case Enum_ProgramType.Stl:
                    if (val != null
                        && val.Parent != null
                        && val.Parent.Parent != null
                        && val.Parent.StlUnit != null)
                        this.Enter(val.Parent.Parent, val.ID + 1, val.Parent.StlUnit.ID);
                    break;
            }
        }

        public void Enter(IFbdVal val)
        {
            if (this.parent.ProgType == Enum_ProgramType.Fbd
                && val != null
                && val.Parent != null
                && val.Parent.Parent != null
                && val.Parent.Parent.LadNet != null)
                this.Enter(val.Parent.Parent.LadNet, val.Parent.X + val.X, val.Parent.Y + val.Y);
        }

        public void TableEnter(ILadNet _net, int _x, int _y)
        {
            IvSelect0();
            this.net = _net as LadNet;
            this.dragging = null;
            this.istable = true;
            this.iscross = false;
            this.n0 = this.n1 = this.net.ID;
            // Sets xt, not x, so the grid column is kept for when the cursor leaves the table.
            this.xt = this.x0 = this.x1 = _x;
            this.y = this.y0 = this.y1 = _y;
            IvSelect1();
        }

        /// <summary>
        /// Extends to a range of whole nets. With no current selection this behaves like
        /// Enter(_net).
        /// </summary>
        public void Shift(ILadNet _net)
        {
            if (this.net == null)
            {
                Enter(_net);
                return;
            }
            IvSelect0();
            // Recovers the anchor net as the end of n0..n1 opposite the current net. Example: n0 =
            // 2, n1 = 5 and current ID 5 gives nt = 2.
            int nt = this.n0 + this.n1 - this.net.ID;
            this.net = _net as LadNet;
            // Leaving table mode resets the grid position to (0, 0), because the stored x0..y1
            // held table coordinates.
            if (this.istable)
            {
                this.x0 = this.x1 = this.x = 0;
                this.y0 = this.y1 = this.y = 0;
            }
            this.istable = false;
            this.iscross = true;
            this.n0 = Math.Min(this.net.ID, nt);
            this.n1 = Math.Max(this.net.ID, nt);
            IvSelect1();
        }

        /// <summary>
        /// Extends the selection from the anchor to (_x, _y). If the target net is not the anchor
        /// net, or the old selection was in the table, the result becomes a cross-net range instead
        /// of a rectangle.
        /// </summary>
        public void Shift(ILadNet _net, int _x, int _y)
        {
            if (this.net == null)
            {
                Enter(_net, _x, _y);
                return;
            }
            IvSelect0();
            int nt = this.n0 + this.n1 - this.net.ID;
            // nx and ny mirror the cursor through the rectangle to find the anchor corner.
            // Example: x0 = 2, x1 = 6 and x = 6 gives nx = 2.
            int nx = this.x0 + this.x1 - this.x;
            int ny = this.y0 + this.y1 - this.y;
            this.net = _net as LadNet;
            if (this.istable || this.net.ID != nt)
            {
                if (this.istable)
                {
                    this.x0 = this.x1 = this.x = 0;
                    this.y0 = this.y1 = this.y = 0;
                }
                this.istable = false;
                this.iscross = true;
                this.n0 = Math.Min(this.net.ID, nt);
                this.n1 = Math.Max(this.net.ID, nt);
            }
            else
            {
                this.istable = false;
                this.iscross = false;
                this.n0 = this.n1 = this.net.ID;
                this.x = _x;
                this.y = _y;
                // The new rectangle spans the anchor and the new point in either direction.
                // Example: anchor (2, 1) and point (0, 4) give x0 = 0, x1 = 2, y0 = 1, y1 = 4.
                this.x0 = Math.Min(nx, this.x);
                this.x1 = Math.Max(nx, this.x);
                this.y0 = Math.Min(ny, this.y);
                this.y1 = Math.Max(ny, this.y);
            }
            IvSelect1();
        }

        /// <summary>
        /// Table counterpart of Shift(net, x, y). It mirrors through xt, and a switch from grid to
        /// table, or a change of net, turns the selection into a cross-net range.
        /// </summary>
        public void TableShift(ILadNet _net, int _x, int _y)
        {
            if (this.net == null)
            {
                TableEnter(_net, _x, _y);
                return;
            }
            IvSelect0();
            int nt = this.n0 + this.n1 - this.net.ID;
            int nx = this.x0 + this.x1 - this.xt;
            int ny = this.y0 + this.y1 - this.y;
            this.net = _net as LadNet;
            if (!this.istable || this.net.ID != nt)
            {
                if (!this.istable)
                {
                    // Coming from the grid, the stored bounds are grid coordinates, so they are
                    // reset to zero before the cross range is formed.
                    this.x0 = this.x1 = this.x = 0;
                    this.y0 = this.y1 = this.y = 0;
                }
                this.istable = false;
                this.iscross = true;
                this.n0 = Math.Min(this.net.ID, nt);
                this.n1 = Math.Max(this.net.ID, nt);
            }
            else
            {
                this.istable = true;
                this.iscross = false;
                this.n0 = this.n1 = this.net.ID;
                this.xt = _x;
                this.y = _y;
                this.x0 = Math.Min(nx, this.xt);
                this.x1 = Math.Max(nx, this.xt);
                this.y0 = Math.Min(ny, this.y);
                this.y1 = Math.Max(ny, this.y);
            }
            IvSelect1();
        }

        /// <summary>
        /// Widens a cell to the bounds of the unit the net reports for it, as inclusive extents.
        /// Example: a unit at X = 3 with Width = 2 gives _x0 = 3 and _x1 = 4. STL programs, a null
        /// parent, or an empty cell leave the single cell (_x, _y).
        /// </summary>
        public void Prewalk(ILadNet _net, int _x, int _y, out int _x0, out int _x1, out int _y0, out int _y1)
        {
            _x0 = _x1 = _x;
            _y0 = _y1 = _y;
            switch (this.parent?.ProgType)
            {
                case Enum_ProgramType.Lad:
                    // Needs _net to be non-null for ladder and FBD programs, since GetU and FbdNet
                    // are read directly.
                    ILadUnit unit = _net.GetU(_x, _y);
                    if (unit != null)
                    {
                        _x0 = unit.X;
                        _x1 = _x0 + unit.Width - 1;
                        _y0 = unit.Y;
                        _y1 = _y0 + unit.Height - 1;
                    }
                    break;
                case Enum_ProgramType.Fbd:
                    IFbdUnit unitf = _net.FbdNet.GetU(_x, _y);
                    if (unitf != null)
                    {
                        _x0 = unitf.X;
                        _x1 = _x0 + unitf.Width - 1;
                        _y0 = unitf.Y;
                        _y1 = _y0 + unitf.Height - 1;
                    }
                    break;
            }
        }

        public void Move(Enum_ILadDirect dir)
        {
            if (this.net == null)
                return;
            IvSelect0();
            // _MoveBase may switch nets or switch between grid and table before the selection
            // collapses onto the new cursor.
            _MoveBase(dir);
            if (this.net != null)
            {
                this.iscross = false;
                this.n0 = this.n1 = this.net.ID;
                // X returns xt in table mode, so in the table the one-cell selection records the
                // table column.
                this.x0 = this.x1 = this.X;
                this.y0 = this.y1 = this.Y;
            }
            IvSelect1();
        }

        /// <summary>
        /// Steps the cursor and its one-cell selection by one with no range check, no net change
        /// and no notifications. It adjusts x even in table mode, where the column is read from xt.
        /// </summary>
        public void MoveWithOverflow(Enum_ILadDirect dir)
        {
            switch (dir)
            {
                case Enum_ILadDirect.Left:
                    this.x = this.x0 = this.x1 = this.x - 1;
                    break;
                case Enum_ILadDirect.Right:
                    this.x = this.x0 = this.x1 = this.x + 1;
                    break;
                case Enum_ILadDirect.Up:
                    this.y = this.y0 = this.y1 = this.y - 1;
                    break;
                case Enum_ILadDirect.Down:
                    this.y = this.y0 = this.y1 = this.y + 1;
                    break;
            }
        }

        public void Shift(Enum_ILadDirect dir)
        {
            if (this.net == null)
                return;
            IvSelect0();
            // Captures the cross state and the anchor (net, column, row) before moving, because
            // _MoveBase overwrites the cursor and may change net or mode.
            bool iscr = this.E == Enum_ILadSelect.MuitiCross;
            bool istab = this.istable;
            int nt = this.n0 + this.n1 - this.net.ID;
            int nx = this.x0 + this.x1 - this.X;
            int ny = this.y0 + this.y1 - this.Y;
            _MoveBase(dir);
            if (this.net != null)
            {
                this.iscross = iscr;
                // A move that crossed between grid and table cannot form a rectangle, so the
                // selection becomes cross-net.
                this.iscross |= this.istable != istab;
                this.n0 = Math.Min(nt, this.net.ID);
                this.n1 = Math.Max(nt, this.net.ID);
                // The rectangle is rebuilt between the saved anchor and the new cursor. Example:
                // anchor column 1 with a new X of 4 gives x0 = 1 and x1 = 4.
                this.x0 = Math.Min(nx, this.X);
                this.x1 = Math.Max(nx, this.X);
                this.y0 = Math.Min(ny, this.Y);
                this.y1 = Math.Max(ny, this.Y);
            }
            IvSelect1();
        }

        public void Repair()
        {
            if (this.net == null)
                return;
            // The held net still belongs to this program, so nothing needs re-resolving.
            if (this.net.Parent == this.parent)
                return;
            // Looks the net up again by the start of the selected range. If no LadNet exists at
            // that ID, the whole selection is released.
            this.net = this.parent[this.n0] as LadNet;
            if (this.net == null)
            {
                this.Release();
                return;
            }
        }

        protected void _MoveBase(Enum_ILadDirect dir)
        {
            // Row count for the active program type. Ladder uses the net height, while STL and FBD
            // use their own sub-net heights; with no net it is 0.
            int height = (this.net != null) ? (this.net.Height) : (0);
            if (this.net != null)
            {
                if (this.parent.ProgType == Enum_ProgramType.Stl)
                    height = this.net.StlNet.Height;
                if (this.parent.ProgType == Enum_ProgramType.Fbd)
                    height = this.net.FbdNet.Height;
            }
            switch (this.E)
            {
                // A cross selection only moves vertically, hopping to the previous or next usable
                // net. Left and Right do nothing.
                case Enum_ILadSelect.MuitiCross:
                    if (dir == Enum_ILadDirect.Up)
                        _MoveNetPrev();
                    else if (dir == Enum_ILadDirect.Down)
                        _MoveNetNext();
                    break;
                default:
                    if (!this.istable)
                    {
                        int x0, x1, y0, y1;
                        // The move starts from the bounds of the unit under the cursor, so it
                        // steps over a multi-cell unit in one move.
                        Prewalk(this.net, this.x, this.y, out x0, out x1, out y0, out y1);
                        // width holds the last valid column index, taken from the program, STL or
                        // FBD width as appropriate.
                        int width = this.parent.Width - 1;
                        if (this.parent.ProgType == Enum_ProgramType.Stl)
                            width = this.parent.Stl.Width - 1;
                        if (this.parent.ProgType == Enum_ProgramType.Fbd)
                            width = this.parent.Fbd.Width - 1;
                        if (dir == Enum_ILadDirect.Up)
                        {
                            // Above the unit's top row the cursor leaves this net. In FBD insert
                            // mode it steps one row; otherwise it jumps to the row above the unit.
                            if (y0 - 1 < 0)
                                _MoveNetPrev();
                            else if (this.parent.ProgType == Enum_ProgramType.Fbd && Draverio.Core.Programs.FBDs.Fbd.IsInsertMode)
                                this.y--;
                            else
                                this.y = y0 - 1;
                        }
                        else if (dir == Enum_ILadDirect.Down)
                        {
                            // Row indices up to height itself are allowed. Example: with height 4
                            // the cursor can reach y = 4, and a further Down goes to the table if
                            // it is shown and non-empty, else to the next net.
                            if (y1 + 1 < height + 1)
                            {
                                if (this.parent.ProgType == Enum_ProgramType.Fbd && Draverio.Core.Programs.FBDs.Fbd.IsInsertMode)
                                    this.y++;
                                else
                                    this.y = y1 + 1;
                            }
                            else if ((this.parent.ShowMode & Enum_ShowMode.Table) != 0 && this.net.TableCount > 0)
                            {
                                this.istable = true;
                                this.y = 0;
                            }
                            else
                                _MoveNetNext();
                        }
                        else if (dir == Enum_ILadDirect.Left)
                        {
                            // Left decrements x. Below column 0 it uses the column left of the
                            // unit if that is non-negative, otherwise it wraps to the last column.
                            if (--this.x < 0)
                            {
                                if (x0 - 1 >= 0)
                                    this.x = x0 - 1;
                                else
                                    this.x = width;
                            }
                        }
                        else if (dir == Enum_ILadDirect.Right)
                        {
                            // Right jumps past the unit's right edge and wraps to column 0 beyond
                            // the last column.
                            if (x1 + 1 <= width)
                                this.x = x1 + 1;
                            else
                                this.x = 0;
                        }
                    }
                    else
                    {
                        if (dir == Enum_ILadDirect.Up)
                        {
                            // Up from table row 0 leaves the table onto grid row height, the
                            // lowest grid row Down can reach.
                            if (--this.y < 0)
                            {
                                this.istable = false;
                                this.y = height;
                            }
                        }
                        else if (dir == Enum_ILadDirect.Down)
                        {
                            // Down past the last table row moves to the next usable net. If there
                            // is none, the cursor stays on the last row.
                            if (++this.y >= this.net.TableCount)
                            {
                                if (!_MoveNetNext())
                                    this.y--;
                            }
                        }
                        else if (dir == Enum_ILadDirect.Left)
                        {
                            // Table columns cycle through 0, 1 and 2 in both directions.
                            if (--this.xt < 0)
                                this.xt = 2;
                        }
                        else if (dir == Enum_ILadDirect.Right)
                        {
                            if (++this.xt > 2)
                                this.xt = 0;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Walks backwards from the current net, skipping nets that are unused or collapsed. It
        /// returns false and leaves the selection unchanged if none qualifies.
        /// </summary>
        protected bool _MoveNetPrev()
        {
            for (int n = this.net.ID - 1; n >= 0; n--)
                if (_MoveLast(this.parent[n]))
                    return true;
            return false;
        }

        /// <summary>
        /// Forward counterpart of _MoveNetPrev, landing on the first row of the next used, expanded
        /// net. The grid column x is kept.
        /// </summary>
        protected bool _MoveNetNext()
        {
            for (int n = this.net.ID + 1; n < this.parent.Count; n++)
                if (_MoveFirst(this.parent[n]))
                    return true;
            return false;
        }

        /// <summary>
        /// Accepts only used, expanded nets and places the cursor on grid row 0, outside the table.
        /// </summary>
        protected bool _MoveFirst(ILadNet _net)
        {
            if (!_net.IsUsed || !_net.IsExpand)
                return false;
            this.net = _net as LadNet;
            this.dragging = null;
            this.y = 0;
            this.iscross = false;
            this.istable = false;
            return true;
        }

        /// <summary>
        /// Places the cursor at the bottom of the net: the last table row when the table is shown
        /// and non-empty, otherwise the row index given by the Count or Height for the program
        /// type. Other program types keep the old y and istable but still report success.
        /// </summary>
        protected bool _MoveLast(ILadNet _net)
        {
            if (!_net.IsUsed || !_net.IsExpand)
                return false;
            this.net = _net as LadNet;
            this.dragging = null;
            this.iscross = false;
            if ((this.parent.ShowMode & Enum_ShowMode.Table) != 0 && _net.TableCount > 0)
            {
                this.istable = true;
                this.y = this.net.TableCount - 1;
            }
            else if (this.parent.ProgType == Enum_ProgramType.Lad)
            {
                this.istable = false;
                this.y = this.net.Count;
            }
            else if (this.parent.ProgType == Enum_ProgramType.Stl)
            {
                this.istable = false;
                this.y = this.net.StlNet.Count;
            }
            else if (this.parent.ProgType == Enum_ProgramType.Fbd)
            {
                this.istable = false;
                this.y = this.net.FbdNet.Height;
            }
            return true;
        }

        /// <summary>
        /// Single and Table selections, plus Idle and Dragging, are not multi.
        /// </summary>
        public bool IsMulti()
        {
            switch (this.E)
            {
                case Enum_ILadSelect.Multi:
                case Enum_ILadSelect.MuitiCross:
                case Enum_ILadSelect.MultiTable:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsSelected(ILadNet _net)
        {
            // True only for cross-net selections, and only for nets whose ID lies in n0..n1
            // inclusive.
            if (this.E != Enum_ILadSelect.MuitiCross)
                return false;
            return _net != null && _net.ID >= this.n0 && _net.ID <= this.n1;
        }

        public bool IsSelected(ILadNet _net, int _x, int _y)
        {
            if (this.net == null)
                return (false);
            if (_net == null)
                return (false);
            // A cross selection covers every cell of the nets in range. Otherwise only grid cells
            // inside the rectangle of the same net (matched by ID) count.
            if (this.E == Enum_ILadSelect.MuitiCross)
                return (this.IsSelected(_net));
            if (this.istable)
                return (false);
            return _net.ID == this.net.ID && _x >= this.x0 && _x <= this.x1 && _y >= this.y0 && _y <= this.y1;
        }

        public bool IsTableSelected(ILadNet _net, int _x, int _y)
        {
            if (this.net == null)
                return (false);
            if (_net == null)
                return (false);
            // Mirror of IsSelected for table cells: true only for a table selection on the same
            // net, or for a net inside a cross range.
            if (this.E == Enum_ILadSelect.MuitiCross)
                return (this.IsSelected(_net));
            if (!this.istable)
                return (false);
            return _net.ID == this.net.ID && _x >= this.x0 && _x <= this.x1 && _y >= this.y0 && _y <= this.y1;
        }

        public event EventHandler SelectChanging;
        public event EventHandler SelectChanged;
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void IvProp0(string name)
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(name));
        }

        public void IvProp1(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Raised before any field changes, so handlers for PropertyChanging ("E" and "Selected")
        /// and SelectChanging still see the old selection.
        /// </summary>
        protected void IvSelect0()
        {
            this.IvProp0("E");
            this.IvProp0("Selected");
            if (this.SelectChanging != null)
                this.SelectChanging(this, new EventArgs());
        }

        /// <summary>
        /// Raised after the fields change, in the same order as IvSelect0, so handlers see the new
        /// selection.
        /// </summary>
        protected void IvSelect1()
        {
            this.IvProp1("E");
            this.IvProp1("Selected");
            if (this.SelectChanged != null)
                this.SelectChanged(this, new EventArgs());
        }
    }
}
