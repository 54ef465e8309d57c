/*
 * Inserts one column into a network at a given x and then re-places each output found from that
 * column to the right edge, all as one LadCmdGroup run at once by Redo. Each output gets one of
 * two moves: a step back by one column, or a jump of CapacityWidth - 3 columns with horizontal
 * lines laid behind it. The sub-commands are built from the net as it stands before any of them
 * runs, so every position they hold is a pre-insertion coordinate.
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
    /// パースGXWorks3のラダーコマンド　列挿入
    /// </summary>
    public class GXW3LadCmdInsertColumn : LadCmd
    {
        private GXW3LadCore gxw_parent;
        private LadNet net;
        private int x;

        /// <summary>
        /// 作成する。
        /// </summary>
        public GXW3LadCmdInsertColumn(GXW3LadCore _gxw_parent, LadNet _net, int _x) : base(_net?.Parent)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.x = _x;
        }

        /// <summary>
        /// 親に
        /// </summary>
        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }

        /// <summary>
        /// ネットワーク
        /// </summary>
        public LadNet Net { get { return this.net; } }

        /// <summary>
        /// 座標
        /// </summary>
        public int X { get { return this.x; } }

        /// <summary>
        /// The group runs in a fixed order: the column, then the removals, the step-back move, the
        /// far move and last the added lines. The removals come before the step back so that the
        /// cell the output moves into has already been cleared.
        /// </summary>
        public override ILadCmd Redo()
        {
            LadCmdGroup group = new LadCmdGroup(this.parent);
            group.Cmds.Add(new LadCmdColumn(this.net, this.x, 1));
            LadCmdM cmdm_output = new LadCmdM(this.net);
            LadCmdM cmdm_input = new LadCmdM(this.net);
            LadCmdU cmdu_output = new LadCmdU(this.net);
            LadCmdU cmdu_input = new LadCmdU(this.net);
            cmdm_output.DX = -1;
            // Sets how far the far move goes. With DX = 2, an output read at X = 5 gets new lines
            // at 6 and 7 from the loop below.
            cmdm_input.DX = this.gxw_parent.CapacityWidth - 3;
            // Scans every row from column x to the right edge. Only outputs are handled here; all
            // other units are left to the column command.
            foreach (LadUnit _unit in this.net.GetR(this.x, this.net.Width - 1, 0, this.net.Height - 1))
            {
                if (_unit.IsOutput)
                {
                    LadUnit _unit_l = this.net.GetU(_unit.X - 1, _unit.Y) as LadUnit;
                    // An output with nothing but a horizontal line (or nothing) to its left, and
                    // no vertical line there, is pulled back one step; the line on its left, when it
                    // is shifted by the new column as well, is removed to make room.
                    if (!(this.net.GetV(_unit.X - 1, _unit.Y) is LadUnit) && (_unit_l == null || _unit_l.IsHLine))
                    {
                        cmdm_output.Moves.Add(_unit);
                        if (_unit_l != null && _unit.X > this.x)
                        {
                            cmdu_input.LadRemoves.Add(_unit_l);
                        }
                    }
                    else
                    {
                        // An output fed through a vertical line, or by any unit other than a
                        // horizontal line, keeps its wiring. It is moved by cmdm_input.DX, and one
                        // new LadH fills each cell from old X + 1 to old X + DX.
                        cmdm_input.Moves.Add(_unit);
                        for (int _dx = 0; _dx < cmdm_input.DX; _dx++)
                        {
                            cmdu_output.LadAdds.Add(new LadH(this.net) { X = _unit.X + _dx + 1, Y = _unit.Y });
                        }
                    }
                }
            }
            group.Cmds.Add(cmdu_input);
            group.Cmds.Add(cmdm_output);
            group.Cmds.Add(cmdm_input);
            group.Cmds.Add(cmdu_output);
            return group.Redo();
        }
        /// <summary>
        /// Reports the ladder as changed and lists this network in the report.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(this.net);
        }
    }
}
