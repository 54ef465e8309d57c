/*
 * Keeps an SFC chart as units on a grid and holds three views of them in step: the unit list, a
 * cell dictionary keyed by (x, y), and the step and transition lists indexed by each unit's Arg0.
 * Add and Remove update all three, while row and column edits shift coordinates and then rebuild
 * the dictionary. Analysis walks the grid with Shooter and the line analyzers to find errors, code
 * makers and unit executions. Edits are queued as ProgramSyncTask items on App.MC.Pss, and
 * CmdExecute, CmdUndo and CmdRedo apply commands and keep the undo history.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Files;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Common.Programs.SFCs.Analyses2;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.UI;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.SFCs.Analyses;
using Draverio.Core.Programs.SFCs.Analyses2;
using Draverio.Core.Programs.SFCs.Cmds;
using Draverio.Core.Programs.Syncs;

namespace Draverio.Core.Programs.SFCs
{
    /// <summary>
    /// 梯形図プログラムに埋め込まれたSFC（ステップ転移図）。
    /// ユニットは格子に置かれ、線でないユニットはそれぞれ梯形図のネットワーク NetStart から NetCount 個を持ちます。
    /// ステップ（開始ステップを含む）と転移は Arg0 の番号で Steps と Trans に並びます。
    /// </summary>
    public class Sfc : ISfc
    {
        #region メンバ

        /// <summary>
        /// The ladder program whose networks the units own; every applied edit marks it modified.
        /// </summary>
        private Lad lad;
        private int width;
        private int height;
        private bool iscommentvisible;
        private bool isautoactivestart;
        private Enum_SfcStatus status;

        // 配置済みのユニットと格子
        private List<SfcUnit> units;
        /// <summary>
        /// At most one unit per cell. The entries must agree with each unit's X and Y, so code that
        /// moves units rebuilds the dictionary with _Reindex.
        /// </summary>
        private Dictionary<(int, int), SfcUnit> cells;

        // 番号順のステップと転移（空き番号は null）
        private List<ISfcUnit> steps;
        /// <summary>
        /// In both lists the index equals Arg0. Start and Step units share steps, so their numbers
        /// come from one range.
        /// </summary>
        private List<ISfcUnit> trans;

        private IList<ISfcError> errors;
        private SfcSelect select;
        private ISfcView view;
        private ISfcViewportReport lastviewport;
        private ISfcDifference difference;

        // コマンド履歴：cmdindex より前が実行済み、以降が取り消し済み
        private List<ISfcCmd> cmds;
        /// <summary>
        /// Also the count of applied commands, so 0 means there is nothing to undo.
        /// </summary>
        private int cmdindex;

        #endregion // メンバ
        #region 構築と消滅

        /// <summary>
        /// A new chart holds a start step over a transition, owning the program's first two
        /// networks; missing networks are added to the program.
        /// </summary>
        public Sfc(Lad _lad, int startblockid, int starttranid)
        {
            lad = _lad;
            width = 1;
            height = 2;
            status = Enum_SfcStatus.Editable;
            units = new List<SfcUnit>();
            cells = new Dictionary<(int, int), SfcUnit>();
            steps = new List<ISfcUnit>();
            trans = new List<ISfcUnit>();
            errors = new List<ISfcError>();
            select = new SfcSelect(this);
            cmds = new List<ISfcCmd>();
            cmdindex = 0;

            // The start step and the first transition claim networks 0 and 1, so the program is
            // padded to two networks, each new one taking the next ID. Without a program nothing
            // is padded.
            while (lad != null && lad.Count < 2)
                lad.Add(new LadNet(lad) { ID = lad.Count });
            // Placing the two units through Add registers the start step in steps at startblockid
            // and the transition in trans at starttranid.
            Add(new SfcUnit[]
            {
                new SfcUnit(this, SfcType.Start) { X = 0, Y = 0, Arg0 = startblockid, NetStart = 0, NetCount = 1 },
                new SfcUnit(this, SfcType.Tran) { X = 0, Y = 1, Arg0 = starttranid, NetStart = 1, NetCount = 1 },
            });
        }

        public void Dispose()
        {
            // Handlers are dropped first so none hears the teardown. The units are disposed from a
            // copy, so the loop does not depend on the list staying unchanged.
            PropertyChanging = null;
            PropertyChanged = null;
            foreach (var u in units.ToList())
                u.Dispose();
            units.Clear();
            cells.Clear();
            steps.Clear();
            trans.Clear();
            select?.Dispose();
            cmds.Clear();
            lad = null;
        }

        #endregion // 構築と消滅
        #region プロパティ

        public Lad Lad
        {
            get { return lad; }
            set { IvProp0("Lad"); lad = value; IvProp1("Lad"); }
        }
        ILad ISfc.Lad
        {
            get { return Lad; }
            set { Lad = (Lad)value; }
        }

        public int Width
        {
            get { return width; }
            // Width and Height never fall below 1, even when a column or row removal asks for
            // less.
            set { IvProp0("Width"); width = Math.Max(value, 1); IvProp1("Width"); }
        }

        public int Height
        {
            get { return height; }
            set { IvProp0("Height"); height = Math.Max(value, 1); IvProp1("Height"); }
        }

        public bool IsCommentVisible
        {
            get { return iscommentvisible; }
            set { IvProp0("IsCommentVisible"); iscommentvisible = value; IvProp1("IsCommentVisible"); }
        }

        public bool IsAutoActiveStart
        {
            get { return isautoactivestart; }
            set { IvProp0("IsAutoActiveStart"); isautoactivestart = value; IvProp1("IsAutoActiveStart"); }
        }

        public Enum_SfcStatus Status
        {
            get { return status; }
            set { IvProp0("Status"); status = value; IvProp1("Status"); }
        }

        /// <summary>
        /// Cells outside the chart hold nothing. Setting a cell places the unit there, replacing
        /// what was there, or clears the cell with null.
        /// </summary>
        public ISfcUnit this[int x, int y]
        {
            get { return cells.TryGetValue((x, y), out var u) ? u : null; }
            set
            {
                // Any unit on the cell is removed first. A value that is not an SfcUnit, null
                // included, leaves the cell empty; a placed unit takes the cell's coordinates
                // before Add.
                var old = this[x, y] as SfcUnit;
                if (old != null)
                    Remove(new[] { old });
                if (value is SfcUnit unit)
                {
                    unit.X = x;
                    unit.Y = y;
                    Add(new[] { unit });
                }
            }
        }

        public IList<ISfcUnit> Steps { get { return steps; } }
        public IList<ISfcUnit> Trans { get { return trans; } }

        public IList<ISfcError> Errors
        {
            get { return errors; }
            // A null list is stored as an empty one.
            set { IvProp0("Errors"); errors = value ?? new List<ISfcError>(); IvProp1("Errors"); }
        }

        public ISfcSelect Select { get { return select; } }

        public ISfcView View
        {
            get { return view; }
            set { IvProp0("View"); view = value; IvProp1("View"); }
        }

        public ISfcViewportReport LastViewport
        {
            get { return lastviewport; }
            // Stored without change notices, unlike the other properties.
            set { lastviewport = value; }
        }

        public ISfcDifference Difference
        {
            get { return difference; }
            set { IvProp0("Difference"); difference = value; IvProp1("Difference"); }
        }

        #endregion // プロパティ
        #region 格子

        public IEnumerable<ISfcUnit> GetR(int x0, int x1, int y0, int y1)
        {
            // Both ranges are inclusive. The result is a copy, so callers may change the chart
            // while walking it.
            return units.Where(u => u.X >= x0 && u.X <= x1 && u.Y >= y0 && u.Y <= y1).Cast<ISfcUnit>().ToList();
        }

        public IEnumerable<ISfcUnit> GetAll()
        {
            return units.Cast<ISfcUnit>().ToList();
        }

        /// <summary>
        /// The unit that owns the network.
        /// </summary>
        public ISfcUnit GetContain(ILadNet net)
        {
            if (net == null)
                return null;
            // A unit owns IDs from NetStart up to, but not including, NetStart + NetCount:
            // NetStart 3 with NetCount 2 owns 3 and 4. Units with NetCount 0 own none, and the
            // first match wins.
            return units.FirstOrDefault(u => net.ID >= u.NetStart && net.ID < u.NetStart + u.NetCount);
        }

        /// <summary>
        /// Units are placed at their cells, replacing what stood there, and the chart grows to
        /// hold them.
        /// </summary>
        public void Add(IEnumerable<SfcUnit> adds)
        {
            foreach (var unit in adds.ToList())
            {
                // A different unit already on the cell is removed. Adding a unit that is already
                // placed does not list it twice.
                if (cells.TryGetValue((unit.X, unit.Y), out var old) && old != unit)
                    Remove(new[] { old });
                unit.Parent = this;
                if (!units.Contains(unit))
                    units.Add(unit);
                cells[(unit.X, unit.Y)] = unit;
                // The chart grows to fit: a unit at X 4 in a width of 3 makes the width 5.
                _Register(unit);
                if (unit.X >= width)
                    Width = unit.X + 1;
                if (unit.Y >= height)
                    Height = unit.Y + 1;
            }
        }

        public void Remove(IEnumerable<SfcUnit> removes)
        {
            foreach (var unit in removes.ToList())
            {
                // Units not on this chart are skipped. The cell entry is removed only while it
                // still points at this unit, so a cell another unit has taken keeps that unit.
                if (!units.Remove(unit))
                    continue;
                if (cells.TryGetValue((unit.X, unit.Y), out var at) && at == unit)
                    cells.Remove((unit.X, unit.Y));
                _Unregister(unit);
            }
        }

        private List<ISfcUnit> _ListOf(ISfcUnit unit)
        {
            // Start and Step share one list and Tran has its own. Lines and other types have none
            // and are never numbered.
            switch (unit?.Type?.E)
            {
                case Enum_SfcType.Step:
                case Enum_SfcType.Start:
                    return steps;
                case Enum_SfcType.Tran:
                    return trans;
                default:
                    return null;
            }
        }

        private void _Register(ISfcUnit unit)
        {
            var list = _ListOf(unit);
            // Negative numbers are not listed. The list is padded with null up to Arg0, so Arg0 5
            // in a list of 2 adds nulls at 2 to 4; a unit already at that number is replaced.
            if (list == null || unit.Arg0 < 0)
                return;
            while (list.Count <= unit.Arg0)
                list.Add(null);
            list[unit.Arg0] = unit;
        }

        private void _Unregister(ISfcUnit unit)
        {
            var list = _ListOf(unit);
            // Only the unit actually listed at its number is cleared. Trailing nulls are then
            // trimmed, so [A, null, B] without B becomes [A].
            if (list == null || unit.Arg0 < 0 || unit.Arg0 >= list.Count || list[unit.Arg0] != unit)
                return;
            list[unit.Arg0] = null;
            while (list.Count > 0 && list[list.Count - 1] == null)
                list.RemoveAt(list.Count - 1);
        }

        // ユニットの番号が変わる前と後
        internal void IvUnitArg00(SfcUnit unit)
        {
            // Called before Arg0 changes, while the old number still finds the unit; IvUnitArg01
            // registers it under the new number afterwards. Units not on the chart are left alone.
            if (units.Contains(unit))
                _Unregister(unit);
        }

        internal void IvUnitArg01(SfcUnit unit)
        {
            if (units.Contains(unit))
                _Register(unit);
        }

        /// <summary>
        /// The unit's networks grew or shrank by delta; the networks of the units after it move.
        /// </summary>
        internal void _NetChange(SfcUnit unit, int delta)
        {
            // Units starting at or after the old end move by delta, and units without networks
            // keep their NetStart. Example: a unit at NetStart 2 with NetCount 1 grown by 2 moves
            // a unit at 3 to 5, and its own count becomes 3.
            var end = unit.NetStart + unit.NetCount;
            foreach (var u in units)
                if (u != unit && u.NetCount > 0 && u.NetStart >= end)
                    u.NetStart += delta;
            unit.NetCount += delta;
        }

        private void _Reindex()
        {
            // Where two units share a cell, the later one in units is kept.
            cells.Clear();
            foreach (var u in units)
                cells[(u.X, u.Y)] = u;
        }

        /// <summary>
        /// Units from row y down move count rows further, and the height grows by count.
        /// </summary>
        public void AddR(int y, int count)
        {
            foreach (var u in units)
                if (u.Y >= y)
                    u.Y += count;
            Height = height + count;
            _Reindex();
        }

        public void RemoveR(int y, int count)
        {
            // Units in rows y to y + count - 1 are removed first, then lower rows move up. For
            // example, y 2 and count 1 removes row 2, and row 3 becomes row 2.
            Remove(units.Where(u => u.Y >= y && u.Y < y + count).ToList());
            foreach (var u in units)
                if (u.Y >= y + count)
                    u.Y -= count;
            Height = height - count;
            _Reindex();
        }

        public void AddC(int x, int count)
        {
            foreach (var u in units)
                if (u.X >= x)
                    u.X += count;
            Width = width + count;
            _Reindex();
        }

        public void RemoveC(int x, int count)
        {
            // Works like RemoveR for columns: the units in the removed columns go, and later
            // columns move left.
            Remove(units.Where(u => u.X >= x && u.X < x + count).ToList());
            foreach (var u in units)
                if (u.X >= x + count)
                    u.X -= count;
            Width = width - count;
            _Reindex();
        }

        #endregion // 格子
        #region 解析

        private static Enum_ISfcDirect _Opposite(Enum_ISfcDirect dir)
        {
            switch (dir)
            {
                case Enum_ISfcDirect.Up: return Enum_ISfcDirect.Down;
                case Enum_ISfcDirect.Down: return Enum_ISfcDirect.Up;
                case Enum_ISfcDirect.Left: return Enum_ISfcDirect.Right;
                default: return Enum_ISfcDirect.Left;
            }
        }

        /// <summary>
        /// Walks from (x, y) in dir over the lines of that direction, and returns the first other
        /// unit that links back; null when the walk leaves the chart or meets nothing linked.
        /// </summary>
        public ISfcShooter Shooter(int x, int y, Enum_ISfcDirect dir)
        {
            // One cell per step in the chosen direction: Left is -1 in x, Down +1 in y.
            int dx = dir == Enum_ISfcDirect.Left ? -1 : dir == Enum_ISfcDirect.Right ? 1 : 0;
            int dy = dir == Enum_ISfcDirect.Up ? -1 : dir == Enum_ISfcDirect.Down ? 1 : 0;
            var back = _Opposite(dir);
            // Each cell met must link back toward where the walk came from, or the walk ends with
            // null. A line of the walk's orientation that also links onward is passed over, and
            // anything else is the result. Example: a step at (0, 0) walking down past a vertical
            // line at (0, 1) to a transition at (0, 2) returns the transition.
            for (int cx = x + dx, cy = y + dy; cx >= 0 && cy >= 0 && cx < width && cy < height; cx += dx, cy += dy)
            {
                var u = this[cx, cy];
                if (u == null || !u.IsLinkTo(back))
                    return null;
                var passing = dy != 0 ? u.Type.IsVLine : u.Type.IsHLine;
                if (!passing || !u.IsLinkTo(dir))
                    return new SfcShooter(dir, u, cx, cy);
            }
            return null;
        }

        public ISfcHorizonAnalyzer HorizonAnalyzer(int y, int x0, int x1)
        {
            return new SfcHorizonAnalyzer(this, y, x0, x1);
        }

        public ISfcVerticalAnalyzer VerticalAnalyzer(int x, int y0, int y1)
        {
            return new SfcVerticalAnalyzer(this, x, y0, y1);
        }

        public ISfcUnitAnalyzer UnitAnalyzer(int x, int y)
        {
            return new SfcUnitAnalyzer(this, x, y);
        }

        /// <summary>
        /// The run of horizontal line cells that links through the given one.
        /// </summary>
        public ISfcHorizonAnalyzer HorizonAnalyzer(ISfcUnit hline)
        {
            int x0 = hline.X, x1 = hline.X;
            // The run extends while the current cell links that way and the next cell holds a
            // unit; the next cell need not be a line.
            while (this[x0, hline.Y]?.IsLinkTo(Enum_ISfcDirect.Left) == true && this[x0 - 1, hline.Y] != null)
                x0--;
            while (this[x1, hline.Y]?.IsLinkTo(Enum_ISfcDirect.Right) == true && this[x1 + 1, hline.Y] != null)
                x1++;
            return new SfcHorizonAnalyzer(this, hline.Y, x0, x1);
        }

        /// <summary>
        /// The run of vertical line cells through the given one.
        /// </summary>
        public ISfcVerticalAnalyzer VerticalAnalyzer(ISfcUnit vline)
        {
            int y0 = vline.Y, y1 = vline.Y;
            // Unlike the horizontal case, links are not checked: every adjacent vertical line cell
            // joins the run.
            while (this[vline.X, y0 - 1]?.Type?.IsVLine == true)
                y0--;
            while (this[vline.X, y1 + 1]?.Type?.IsVLine == true)
                y1++;
            return new SfcVerticalAnalyzer(this, vline.X, y0, y1);
        }

        /// <summary>
        /// Checks each unit against what it links to, and each horizontal run once.
        /// </summary>
        public IList<ISfcError> GetErrors()
        {
            var list = new List<ISfcError>();
            var seen = new HashSet<ISfcUnit>();
            // Units are checked row by row, then by column, so errors come out in reading order. A
            // unit without a type is reported as unknown.
            foreach (var u in units.OrderBy(u => u.Y).ThenBy(u => u.X))
            {
                if (u.Type == null)
                {
                    list.Add(new SfcError(Enum_SfcError.Unknown, this, new SfcPoint(u.X, u.Y)));
                    continue;
                }
                if (u.Type.IsHLine)
                {
                    // Each horizontal run is checked once, from its first cell in reading order,
                    // and all its cells go into seen.
                    if (seen.Contains(u))
                        continue;
                    var ha = HorizonAnalyzer(u);
                    for (int x = ha.X0; x <= ha.X1; x++)
                        if (this[x, u.Y] != null)
                            seen.Add(this[x, u.Y]);
                    var hc = ha.AssertExists(u.Type);
                    if (!hc.IsValid)
                        list.Add(hc.Error ?? new SfcError(Enum_SfcError.ConnectionInvalid, this, new SfcPoint(u.X, u.Y)));
                    continue;
                }
                // Other lines are not checked themselves; the units that shoot through them cover
                // them.
                if (u.Type.IsLine)
                    continue;
                // A unit reports at most one error: its own links first, then a missing partner
                // below, then above.
                var uc = UnitAnalyzer(u.X, u.Y).AssertExists(u.Type);
                if (!uc.IsValid)
                    list.Add(uc.Error ?? new SfcError(Enum_SfcError.ConnectionInvalid, this, new SfcPoint(u.X, u.Y)));
                else if (u.IsLinkTo(Enum_ISfcDirect.Down) && Shooter(u.X, u.Y, Enum_ISfcDirect.Down) == null)
                    list.Add(new SfcError(Enum_SfcError.ConnectionMissed, this, new SfcPoint(u.X, u.Y)));
                else if (u.IsLinkTo(Enum_ISfcDirect.Up) && Shooter(u.X, u.Y, Enum_ISfcDirect.Up) == null)
                    list.Add(new SfcError(Enum_SfcError.ConnectionMissed, this, new SfcPoint(u.X, u.Y)));
            }
            return list;
        }

        /// <summary>
        /// The units reached from a unit in one direction, through the horizontal runs.
        /// </summary>
        private List<ISfcUnit> _Reach(ISfcUnit unit, Enum_ISfcDirect dir)
        {
            var list = new List<ISfcUnit>();
            var s = Shooter(unit.X, unit.Y, dir);
            // With no unit found the list is empty, and a non-line hit is the only result. A
            // horizontal run marks a branch or merge: a new shot goes from each cell of the run in
            // the same direction, collecting each non-line unit once, so a run with steps below
            // both ends yields both steps.
            if (s?.Start == null)
                return list;
            if (!s.Start.Type.IsHLine)
            {
                list.Add(s.Start);
                return list;
            }
            var ha = HorizonAnalyzer(s.Start);
            for (int x = ha.X0; x <= ha.X1; x++)
            {
                var t = Shooter(x, ha.Y, dir);
                if (t?.Start != null && !t.Start.Type.IsLine && !list.Contains(t.Start))
                    list.Add(t.Start);
            }
            return list;
        }

        /// <summary>
        /// For each transition, a merge from the steps before it into each step after it.
        /// </summary>
        public IList<ISfcCodeMaker> GetCodeMakers()
        {
            var list = new List<ISfcCodeMaker>();
            foreach (var t in trans.Where(t => t != null))
            {
                // One merge group is made per step reached below, gathering every step above that
                // can pass its status down. With none above, the merge is marked ERROR instead of
                // ZERO.
                var froms = _Reach(t, Enum_ISfcDirect.Up).Where(u => u.CanLinkDownAsStatus()).ToList();
                foreach (var to in _Reach(t, Enum_ISfcDirect.Down).Where(u => u.CanLinkUpAsStatus()))
                {
                    var group = new SfcMergeGroup(to);
                    var merge = new SfcMerge(group, froms.Count > 0 ? Enum_SfcMerge.ZERO : Enum_SfcMerge.ERROR, t);
                    foreach (var f in froms)
                        merge.Froms.Add(f);
                    group.Children.Add(merge);
                    list.Add(group);
                }
            }
            return list;
        }

        /// <summary>
        /// Each step runs under its own step bit. Each transition runs under the bits of the
        /// steps before it and passes to the steps after it; a transition with no step before
        /// it carries an error.
        /// </summary>
        public IList<ISfcUnitExe> GetUnitExes()
        {
            var list = new List<ISfcUnitExe>();
            // Units come in network order, as GetSortedUnitList gives them.
            foreach (var u in GetSortedUnitList().Cast<SfcUnit>())
            {
                var exe = new SfcUnitExe(u);
                // A unit that can pass its status down is conditioned on its own Arg0 bit.
                if (u.CanLinkDownAsStatus())
                {
                    exe.CondStatus.Add(u.Arg0);
                }
                else if (u.Type.E == Enum_SfcType.Tran)
                {
                    foreach (var f in _Reach(u, Enum_ISfcDirect.Up).Where(f => f.CanLinkDownAsStatus()))
                        exe.CondStatus.Add(f.Arg0);
                    // End units are left out of the transition's targets.
                    foreach (var t in _Reach(u, Enum_ISfcDirect.Down).Where(t => t.CanLinkUpAsStatus() && t.Type.E != Enum_SfcType.End))
                        exe.TranStatus.Add(t.Arg0);
                    // The error rides on the execution entry, which is still listed.
                    if (exe.CondStatus.Count == 0)
                        exe.Error = new SfcError(Enum_SfcError.ConnectionMissed, this, new SfcPoint(u.X, u.Y));
                }
                list.Add(exe);
            }
            return list;
        }

        /// <summary>
        /// The units that own networks, in network order.
        /// </summary>
        public IList<ISfcUnit> GetSortedUnitList()
        {
            // Lines own no networks and are left out. Ties in NetStart are broken by row, then by
            // column.
            return units.Where(u => u.Type != null && !u.Type.IsLine)
                .OrderBy(u => u.NetStart).ThenBy(u => u.Y).ThenBy(u => u.X).Cast<ISfcUnit>().ToList();
        }

        #endregion // 解析
        #region コマンド

        public bool CanExecute(IMCommand cmd)
        {
            switch (cmd?.E)
            {
                case Enum_MUICommand.Undo: return CanUndo();
                case Enum_MUICommand.Redo: return CanRedo();
                case Enum_MUICommand.SfcInsertStep:
                case Enum_MUICommand.SfcInsertTran:
                case Enum_MUICommand.SfcInsertJump:
                case Enum_MUICommand.SfcInsertVLine:
                case Enum_MUICommand.SfcInsertHLine1:
                case Enum_MUICommand.SfcInsertHLine2:
                    // Inserts need an editable chart and a selected cell with both coordinates
                    // non-negative. Commands not listed are never executable.
                    return CanExecute() && select.X >= 0 && select.Y >= 0;
                default: return false;
            }
        }

        /// <summary>
        /// The insert commands work at the selected cell; lines run over the selected range.
        /// </summary>
        public void Execute(IMCommand cmd)
        {
            // Undo and Redo only queue tasks here. The selection range gives the ends of inserted
            // lines.
            if (!CanExecute(cmd))
                return;
            switch (cmd.E)
            {
                case Enum_MUICommand.Undo: CmdSyncUndo(); break;
                case Enum_MUICommand.Redo: CmdSyncRedo(); break;
                case Enum_MUICommand.SfcInsertStep: CmdInsertU(SfcType.Step, select.X, select.Y); break;
                case Enum_MUICommand.SfcInsertTran: CmdInsertU(SfcType.Tran, select.X, select.Y); break;
                case Enum_MUICommand.SfcInsertJump: CmdInsertU(SfcType.Jump, select.X, select.Y); break;
                case Enum_MUICommand.SfcInsertVLine: CmdInsertV(SfcType.VLine, select.X, select.Y0, select.Y1); break;
                case Enum_MUICommand.SfcInsertHLine1: CmdInsertH(SfcType.HLine1, select.Y, select.X0, select.X1); break;
                case Enum_MUICommand.SfcInsertHLine2: CmdInsertH(SfcType.HLine2, select.Y, select.X0, select.X1); break;
            }
        }

        public bool CanExecute()
        {
            return status == Enum_SfcStatus.Editable;
        }

        public bool CanUndo()
        {
            // An undo needs at least one applied command, cmdindex 1 or more.
            return CanExecute() && cmdindex - 1 >= 0 && cmdindex - 1 < cmds.Count;
        }

        public bool CanRedo()
        {
            // A redo needs an undone command at cmdindex.
            return CanExecute() && cmdindex >= 0 && cmdindex < cmds.Count;
        }

        public void CmdReset()
        {
            // Drops the whole history, applied and undone.
            cmds.Clear();
            cmdindex = 0;
        }

        /// <summary>
        /// The sync variants only queue a task on App.MC.Pss.
        /// </summary>
        public void CmdSync(ISfcCmd cmd)
        {
            // The task carries the program and the command; nothing is applied here.
            var psr = new ProgramSyncTask(Enum_IProgramSyncTask.SfcModify);
            psr.Lad = lad;
            psr.SfcCmd = cmd;
            App.MC.Pss.Add(psr);
        }

        /// <summary>
        /// Redos are dropped first, so the command lands right after the last applied one.
        /// </summary>
        public void CmdExecute(ISfcCmd cmd)
        {
            if (!CanExecute() || cmd == null)
                return;
            // Example: with [A, B, C] and cmdindex 1, B and C are dropped before the new command.
            if (cmdindex < cmds.Count)
                cmds.RemoveRange(cmdindex, cmds.Count - cmdindex);
            // Redo applies the command and returns the object to keep. A null return is not
            // recorded, though the program is still marked modified.
            cmd = cmd.Redo();
            if (cmd != null)
            {
                cmds.Add(cmd);
                cmdindex++;
            }
            _Modified();
        }

        public void CmdSyncUndo()
        {
            var psr = new ProgramSyncTask(Enum_IProgramSyncTask.SfcUndo);
            psr.Lad = lad;
            App.MC.Pss.Add(psr);
        }

        public ISfcCmd CmdUndo()
        {
            if (!CanUndo())
                return null;
            // The index steps back first, so it names the command being undone. The entry is
            // replaced by what Undo returns, and the next Redo works on that.
            cmdindex--;
            var cmd = cmds[cmdindex] = cmds[cmdindex].Undo();
            _Modified();
            return cmd;
        }

        public void CmdSyncRedo()
        {
            var psr = new ProgramSyncTask(Enum_IProgramSyncTask.SfcRedo);
            psr.Lad = lad;
            App.MC.Pss.Add(psr);
        }

        public ISfcCmd CmdRedo()
        {
            if (!CanRedo())
                return null;
            // The stored entry is replaced by Redo's result before the index moves past it.
            var cmd = cmds[cmdindex] = cmds[cmdindex].Redo();
            cmdindex++;
            _Modified();
            return cmd;
        }

        private void _Modified()
        {
            if (lad != null)
            {
                // Any applied change marks the program modified and no longer accepted.
                lad.IsModified = true;
                lad.IsAccepted = false;
            }
        }

        public void CmdInsertH(ISfcType linetype, int y, int x0, int x1)
        {
            // SfcCmdHLine takes the x range before y, the reverse of this method's parameters;
            // SfcCmdVLine likewise takes y0, y1, then x.
            CmdSync(new SfcCmdHLine(this, linetype, x0, x1, y));
        }

        public void CmdInsertV(ISfcType linetype, int x, int y0, int y1)
        {
            CmdSync(new SfcCmdVLine(this, linetype, y0, y1, x));
        }

        public void CmdInsertU(ISfcType linetype, int x, int y)
        {
            CmdSync(new SfcCmdUnit(this, linetype, x, y));
        }

        public void CmdArg(ISfcUnit unit, int arg0, int arg1)
        {
            CmdSync(new SfcCmdA((SfcUnit)unit, arg0, arg1));
        }

        #endregion // コマンド
        #region シリアル化

        public void Save(SfcHeader_V3 hd)
        {
            hd.dwWidth = width;
            hd.dwHeight = height;
            hd.bCommentVisible = (byte)(iscommentvisible ? 1 : 0);
            hd.bAutoActiveStart = (byte)(isautoactivestart ? 1 : 0);
            // One SfcUnit_V3 header is allocated per unit, in list order. lpUnits points at the
            // first, or is -1 for a chart with no units.
            var headers = units.Select(u => FileFormat.AllocHeader(FileHeaderTypes.SfcUnit_V3)).ToArray();
            hd.dwCount = units.Count;
            hd.lpUnits = headers.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < units.Count; i++)
                units[i].Save((SfcUnitHeader_V3)headers[i].Header);
        }

        public void Load(SfcHeader_V3 hd)
        {
            IsCommentVisible = hd.bCommentVisible != 0;
            IsAutoActiveStart = hd.bAutoActiveStart != 0;
            var list = new List<SfcUnit>();
            var lp = hd.lpUnits;
            // Reads dwCount unit headers, each HeaderSize past the last, so the unit headers must
            // follow one another.
            for (int i = 0; i < hd.dwCount; i++)
            {
                var uh = (SfcUnitHeader_V3)FileFormat.GetHeader(lp, FileHeaderTypes.SfcUnit_V3);
                lp += uh.HeaderSize;
                // Units are built without a type and take it from their header; any whose type
                // stays null are dropped in _Load.
                var u = new SfcUnit(this, null);
                u.Load(uh);
                list.Add(u);
            }
            _Load(hd.dwWidth, hd.dwHeight, list);
        }

        private void _Load(int _width, int _height, List<SfcUnit> list)
        {
            // All units are removed and the number lists cleared, then the history is reset, so no
            // undo reaches back past the load.
            Remove(units.ToList());
            steps.Clear();
            trans.Clear();
            CmdReset();
            Add(list.Where(u => u.Type != null));
            // The size only grows here: it is the larger of the current size, already stretched by
            // Add to fit the units, and the header's size.
            Width = Math.Max(width, _width);
            Height = Math.Max(height, _height);
        }

        #endregion // シリアル化
        #region イベント

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name)
        {
            // Setters call IvProp0 before the assignment and IvProp1 after it, so handlers see the
            // old value first and the new one second.
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        protected void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion // イベント
    }
}
