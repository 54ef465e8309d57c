/*
 * Adds a unit as an OR branch below existing logic. It makes room with a new row when needed,
 * places the unit, and links the row above to it with vertical lines. Each step's Redo is called
 * as soon as the step is built, and what those calls return is gathered into the group that Redo
 * hands back; that group is not run again.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Core;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.GXWorks3.Cmds
{
    /// <summary>
    /// パースGXWorks3のラダーコマンド　or
    /// </summary>
    public class GXW3LadCmdOr : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected LadNet net;
        protected LadUnit newunit;

        /// <summary>
        /// 作成する。
        /// </summary>
        public GXW3LadCmdOr(GXW3LadCore _gxw_parent, LadNet _net, LadUnit _newunit) : base(_net.Parent)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.newunit = _newunit;
        }

        /// <summary>
        /// 親
        /// </summary>
        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }

        /// <summary>
        /// ネット
        /// </summary>
        public LadNet Net { get { return this.net; } }

        /// <summary>
        /// 新しいユニット
        /// </summary>
        public LadUnit NewUnit { get { return this.newunit; } }

        /// <summary>
        /// 作成する。
        /// </summary>
        public override ILadCmd Redo()
        {
            LadCmdGroup _group = new LadCmdGroup(this.parent);
            // A row is inserted at the unit's Y unless the unit sits on the last row and that cell
            // is empty. The occupancy test is made before any change.
            if (this.newunit.Y < this.net.Height - 1 || this.net.GetU(this.newunit.X, this.newunit.Y) != null)
            {
                LadCmdRow _cmdrow = new LadCmdRow(this.net, this.newunit.Y, 1);
                _group.Cmds.Add(_cmdrow.Redo());
            }
            LadCmdUnit _cmdunit = new LadCmdUnit(this.net);
            _cmdunit.LadAdds.Add(this.newunit);
            // This test runs after the row insertion has already taken effect, so it sees the
            // shifted layout. For a unit at (3, 2), the cells checked are (2, 1) and (3, 1), and a
            // vertical line is added to each one that has none.
            if (this.net.GetV(this.newunit.X - 1, this.newunit.Y - 1) == null)
            {
                LadUnit _unit_v = new LadV(this.net);
                _unit_v.X = this.newunit.X - 1;
                _unit_v.Y = this.newunit.Y - 1;
                _cmdunit.LadAdds.Add(_unit_v);
            }
            if (this.net.GetV(this.newunit.X, this.newunit.Y - 1) == null)
            {
                LadUnit _unit_v = new LadV(this.net);
                _unit_v.X = this.newunit.X;
                _unit_v.Y = this.newunit.Y - 1;
                _cmdunit.LadAdds.Add(_unit_v);
            }
            _group.Cmds.Add(_cmdunit.Redo());
            return _group;
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(this.net);
        }
    }
}
