/*
 * Inserts or deletes columns in ladder and FBD networks by building grouped sub-commands. For
 * ladder networks, a positive count shifts units right and fills the gap with horizontal units on
 * rows where Access finds a connection to bridge; a negative count removes the columns' units and
 * shifts the rest left. A row-limited variant does the same only within the band of rows joined by
 * vertical lines around a given row. For FBD networks, a base command adds or removes raw columns
 * and a subclass adds filler lines or removals around it.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// 列追加コマンドです。
    /// </summary>
    public class LadCmdColumn : LadCmd
    {
        /// <summary>
        /// 指定した位置にユニットを追加できるかどうかを調べます。
        /// </summary>
        /// <param name="net">ネットワーク。</param>
        /// <param name="x">X座標。</param>
        /// <param name="y">Y座標。</param>
        /// <returns>判定の返答。</returns>
        public static bool Access(ILadNet net, int x, int y)
        {
            var aboveLine = net.GetV(x - 1, y - 1); //列を挿入しようとする位置から一つ上
            var beforeLine = net.GetV(x - 1, y); //列を挿入しようとする位置から一つ前
            var before = net.GetU(x - 1, y); //列を挿入しようとする位置から一つ前のユニット
            var after = net.GetU(x, y); //列を挿入しようとする位置にあるユニット
            var beforeFlag = false;
            // The unit before the insertion point must exist and be a different object from the
            // unit at x, so a wide unit straddling the column boundary never qualifies. Its shape
            // must also be the enum's default value, Or or And.
            if (before != null && before != after)
            {
                switch (before.Type.Shape.E)
                {
                    case default(Enum_ILadUnitShape):
                    case Enum_ILadUnitShape.Or:
                    case Enum_ILadUnitShape.And:
                        beforeFlag = true;
                        break;
                    default: break;
                }
            }
            var afterFlag = false;
            if (after != null && after != before) afterFlag = true;
            var aboveFlag = aboveLine != null;
            var beforeLineFlag = beforeLine != null;
            // A row qualifies only if the left side qualifies and there is either a distinct unit
            // at x or a GetV hit at x-1 on this row or the row above. For example, a contact at
            // (x-1,y) with an empty cell at x and no GetV hits returns false.
            return beforeFlag && (afterFlag || aboveFlag || beforeLineFlag);
        }
        /// <summary>
        /// 変更対象のネットワーク。
        /// </summary>
        protected LadNet net;
        /// <summary>
        /// 挿入する位置のX座標。
        /// </summary>
        protected int x;
        /// <summary>
        /// 挿入または削除する列の数。
        /// </summary>
        protected int count;
        /// <summary>
        /// The Lad comes from the network through null-conditional access, so a null network yields
        /// a null Parent here instead of throwing.
        /// </summary>
        public LadCmdColumn(LadNet _net, int _x, int _count) : base(_net?.Parent)
        {
            net = _net;
            x = _x;
            count = _count;
        }
        /// <summary>
        /// 変更対象のネットワークを取得します。
        /// </summary>
        public LadNet Net { get { return net; } }
        /// <summary>
        /// 挿入する位置のX座標を取得します。
        /// </summary>
        public int X { get { return x; } }
        /// <summary>
        /// 挿入または削除する列の数を取得します。
        /// </summary>
        public int Count { get { return count; } }
        public override ILadCmd Redo()
        {
            // Insertion example, x=3 and count=2: units starting at column 3 or later move right
            // by 2, and on each qualifying row horizontal units fill columns 3 and 4.
            if (count > 0)
            {
                // The move and the adds run together as one group, and that group's Redo result is
                // returned in place of this command.
                var cp = new LadCmdGroup(parent);
                var cm = new LadCmdM(net);
                var cu = new LadCmdU(net);
                cm.DX = count;
                // The range starts at x-1 so that vertical lines there move as well; other units
                // starting left of x stay in place, so only vertical lines pass the filter from
                // that column.
                cm.Moves.AddRange(net.GetR(x - 1, net.Width - 1, 0, net.Height - 1).Where(_unit =>
                {
                    if (!_unit.IsVLine && _unit.X < x) return false;
                    return true;
                }).Cast<LadUnit>());
                // Access is checked against the network as it is now, before any move runs,
                // because the sub-commands only execute in cp.Redo below.
                for (var y = 0; y < net.Height; y++) if (Access(net, x, y)) for (int i = 0; i < count; i++) cu.LadAdds.Add(new LadH(net) { X = x + i, Y = y });
                // The move is added before the adds so that the gap already exists when the
                // horizontal units are placed.
                cp.Cmds.Add(cm);
                cp.Cmds.Add(cu);
                return cp.Redo();
            }
            else if (count < 0)
            {
                // Deletion example, x=2 and count=-3: columns 2 to 4 are cleared and units
                // starting at column 5 or later shift left by 3. Vertical lines in column 4 are
                // kept and shift to column 1.
                var cp = new LadCmdGroup(parent);
                var cm = new LadCmdM(net);
                var cu = new LadCmdU(net);
                cm.DX = count;
                // The X filter drops units that only reach into the range from the left.
                cm.Moves.AddRange(net.GetR(x - count, net.Width - 1, 0, net.Height - 1).Where(u => u.X >= x - count).Cast<LadUnit>());
                cm.Moves.AddRange(net.GetR(x - count - 1, x - count - 1, 0, net.Height - 1).Where(u => u.IsVLine).Cast<LadUnit>());
                // Vertical lines in the last deleted column are excluded from removal because they
                // are moved instead.
                cu.LadRemoves.AddRange(net.GetR(x, x - count - 1, 0, net.Height - 1).Where(u => !u.IsVLine || u.X != x - count - 1).Cast<LadUnit>());
                // Removal runs before the move so that shifted units land in cleared cells.
                cp.Cmds.Add(cu);
                cp.Cmds.Add(cm);
                return cp.Redo();
            }
            // A zero count changes nothing and returns this command.
            return base.Redo();
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Valueable;
            rep.Add(net);
        }
    }

    /// <summary>
    /// 行単位で列追加を行うコマンドです。
    /// </summary>
    public class LadCmdColumnXY : LadCmd
    {
        /// <summary>
        /// 変更対象のネットワーク。
        /// </summary>
        protected LadNet net;
        /// <summary>
        /// 挿入するX座標。
        /// </summary>
        protected int x;
        /// <summary>
        /// 挿入するY座標。
        /// </summary>
        protected int y;
        /// <summary>
        /// 挿入または削除する回数。
        /// </summary>
        protected int count;
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_net">変更対象のネットワーク。</param>
        /// <param name="_x">挿入するX座標。</param>
        /// <param name="_y">挿入するY座標。</param>
        /// <param name="_count">挿入または削除する回数。</param>
        public LadCmdColumnXY(LadNet _net, int _x, int _y, int _count) : base(_net?.Parent)
        {
            net = _net;
            x = _x;
            y = _y;
            count = _count;
        }
        /// <summary>
        /// 変更対象のネットワークを取得します。
        /// </summary>
        public LadNet Net { get { return net; } }
        /// <summary>
        /// 挿入するX座標を取得します。
        /// </summary>
        public int X { get { return x; } }
        /// <summary>
        /// 挿入するY座標を取得します。
        /// </summary>
        public int Y { get { return y; } }
        /// <summary>
        /// 挿入または削除する回数を取得します。
        /// </summary>
        public int Count { get { return count; } }
        public override ILadCmd Redo()
        {
            int yu;
            int yd;
            // The band grows upward while the row above holds a vertical line, and downward while
            // the current row does, so the scan treats a vertical line in row r as joining rows r
            // and r+1. For example, with y=2, vertical lines only in row 2 and at least four rows,
            // the result is yu=2 and yd=3.
            for (yu = y; yu > 0; --yu) if (net.GetR(0, net.Width - 1, yu - 1, yu - 1).FirstOrDefault(_unit => _unit.IsVLine) == null) break;
            // The downward scan stops at the last row, so yd never exceeds Height-1.
            for (yd = y; yd < net.Height - 1; ++yd) if (net.GetR(0, net.Width - 1, yd, yd).FirstOrDefault(_unit => _unit.IsVLine) == null) break;
            // Both branches repeat LadCmdColumn's insert and delete steps, with the rows limited
            // to the range yu to yd.
            if (count > 0)
            {
                var cp = new LadCmdGroup(parent);
                var cm = new LadCmdM(net);
                var cu = new LadCmdU(net);
                cm.DX = count;
                cm.Moves.AddRange(net.GetR(x - 1, net.Width - 1, yu, yd).Where(_unit =>
                {
                    if (!_unit.IsVLine && _unit.X < x) return false;
                    return true;
                }).Cast<LadUnit>());
                for (var _y = yu; _y <= yd; _y++) if (LadCmdColumn.Access(net, x, _y)) for (int i = 0; i < count; i++) cu.LadAdds.Add(new LadH(net) { X = x + i, Y = _y });
                cp.Cmds.Add(cm);
                cp.Cmds.Add(cu);
                return cp.Redo();
            }
            if (count < 0)
            {
                var cp = new LadCmdGroup(parent);
                var cm = new LadCmdM(net);
                var cu = new LadCmdU(net);
                cm.DX = count;
                cm.Moves.AddRange(net.GetR(x - count, net.Width - 1, yu, yd).Where(u => u.X >= x - count).Cast<LadUnit>());
                cm.Moves.AddRange(net.GetR(x - count - 1, x - count - 1, yu, yd).Where(u => u.IsVLine).Cast<LadUnit>());
                cu.LadRemoves.AddRange(net.GetR(x, x - count - 1, yu, yd).Where(u => !u.IsVLine || u.X != x - count - 1).Cast<LadUnit>());
                cp.Cmds.Add(cu);
                cp.Cmds.Add(cm);
                return cp.Redo();
            }
            // A zero count changes nothing and returns this command.
            return base.Redo();
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Valueable;
            rep.Add(net);
        }
    }

    /// <summary>
    /// Adds or removes raw FBD columns by calling the network directly. Undo makes the opposite
    /// call with the same position and magnitude; for example, count=-2 removes two columns at x,
    /// and Undo adds two columns back there.
    /// </summary>
    public class FbdCmdC : LadCmd
    {
        protected Core.Programs.FBDs.FbdNet net;
        protected int x;
        protected int count;
        public FbdCmdC(Core.Programs.FBDs.FbdNet _net, int _x, int _count) : base(_net.LadNet.Parent)
        {
            net = _net;
            x = _x;
            count = _count;
        }
        public override void Dispose()
        {
            base.Dispose();
            net = null;
        }
        public Core.Programs.FBDs.FbdNet Net { get { return net; } }
        public int X { get { return x; } }
        public int Count { get { return count; } }
        public override ILadCmd Redo()
        {
            base.Redo();
            if (count > 0) net.AddC(x, count);
            if (count < 0) net.RemoveC(x, -count);
            return this;
        }

        public override ILadCmd Undo()
        {
            base.Undo();
            if (count > 0) net.RemoveC(x, count);
            if (count < 0) net.AddC(x, -count);
            return this;
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            // Only Repairability is flagged, and the ladder network behind the FBD network is
            // reported.
            rep.E |= Enum_ILadCmdReport.Repairability;
            rep.Add(net.LadNet);
        }
    }

    /// <summary>
    /// Inserts or deletes FBD columns while keeping connections, by adding horizontal FBD lines and
    /// running FbdCmdC inside the group it builds.
    /// </summary>
    public class FbdCmdColumn : FbdCmdC
    {
        public FbdCmdColumn(Core.Programs.FBDs.FbdNet _net, int _x, int _count) : base(_net, _x, _count) { }
        public override ILadCmd Redo()
        {
            if (count > 0)
            {
                var cp = new LadCmdGroup(parent);
                var cu = new FbdCmdU(net);
                var cc = new FbdCmdC(net, x, count);
                for (int y = 0; y < net.Height; y++)
                {
                    var u = net.GetU(x, y);
                    if (u != null)
                    {
                        // A row gets filler only if the unit at x can route left into x-1. A unit
                        // that is not a line also needs a unit at x-1 that routes right into that
                        // cell; otherwise the row is skipped.
                        if (u.CanRoute(x - 1, y, Common.Programs.FBDs.Enum_FbdDirection.Left))
                        {
                            if (!u.IsHLine)
                            {
                                if (net.GetU(x - 1, y)?.CanRoute(x - 1, y, Common.Programs.FBDs.Enum_FbdDirection.Right) != true) continue;
                            }
                            for (int i = 0; i < count; i++) cu.FbdAdds.Add(new Core.Programs.FBDs.FbdUnits.FbdH(net) { X = x + i, Y = y });
                        }
                    }
                }
                // The columns are inserted first, and the filler lines are then added into them.
                cp.Cmds.Add(cc);
                cp.Cmds.Add(cu);
                return cp.Redo();
            }
            else if (count < 0)
            {
                // The tick marks units already queued for removal, so a unit spanning several
                // cells or rows is queued only once.
                var tick = Common.App.MC.CreateTick();
                var cp = new LadCmdGroup(parent);
                var cu = new FbdCmdU(net);
                for (int cx = x; cx < x - count; cx++)
                for (int y = 0; y < net.Height; y++)
                {
                    var u = net.GetU(cx, y);
                    // A unit is handled only at the first deleted column, or where it differs from
                    // the unit to its left, so a wide unit is not revisited along one row.
                    if (u != null && (cx == x || net.GetU(cx - 1, y) != u))
                    {
                        if (!u.IsHLine)
                        {
                            if (u.Tick0 != tick)
                            {
                                u.Tick0 = tick;
                                cu.FbdRemoves.Add(u as Core.Programs.FBDs.FbdUnit);
                            }
                            // If a removed unit routes in at its left edge and out at its right
                            // edge, and has neighbours on both sides, horizontal lines are added
                            // across its width on this row to keep that path connected.
                            if (u.CanRoute(u.X - 1, y, Common.Programs.FBDs.Enum_FbdDirection.Left) && u.CanRoute(u.X + u.Width - 1, y, Common.Programs.FBDs.Enum_FbdDirection.Right) && net.GetU(u.X - 1, y) != null && net.GetU(u.X + u.Width, y) != null) for (int i = u.X; i < u.X + u.Width; i++)
                                {
                                    Core.Programs.FBDs.FbdUnit info = new Core.Programs.FBDs.FbdUnits.FbdH(net);
                                    info.X = i;
                                    info.Y = y;
                                    cu.FbdAdds.Add(info);
                                }
                        }
                    }
                }
                // Removals and bridging lines are queued before the command that deletes the
                // columns.
                cp.Cmds.Add(cu);
                cp.Cmds.Add(new FbdCmdC(net, x, count));
                return cp.Redo();
            }
            // A zero count changes nothing and returns this command.
            return base.Redo();
        }
    }
}
