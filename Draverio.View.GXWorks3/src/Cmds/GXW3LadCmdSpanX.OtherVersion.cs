/*
 * Builds the edit that widens a ladder row to the right. Redo finds the first column, from x
 * onwards, that blocks a shift, then adds dx single-cell right moves starting there, and runs them
 * as one group.
 */
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdSpanX : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected LadNet net;
        protected int x;
        protected int y;
        protected int dx;

        public GXW3LadCmdSpanX(GXW3LadCore _gxw_parent, LadNet _net, int _x, int _y, int _dx)
            : base(_net.Parent)
        {
            gxw_parent = _gxw_parent;
            net = _net;
            x = _x;
            y = _y;
            dx = _dx;
        }

        public GXW3LadCore GXW_Parent { get { return gxw_parent; } }
        public LadNet Net { get { return net; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }
        public int DX { get { return dx; } }

        /// <summary>
        /// [ Constructor ]
        /// with { @Group @Move }
        /// </summary>
        public override ILadCmd Redo()
        {
            var cmdg = new LadCmdGroup(parent);
            int x1 = x;
            // The scan stops at the first column that holds a unit other than a horizontal line,
            // or a vertical line in row y - 1 or row y. It never goes past Width - 1. Because &&
            // binds tighter than ||, the test reads as (a non-line unit) or (either vertical
            // line).
            for (; x1 + 1 < net.Width; x1++)
            {
                var unitH = net.GetU(x1, y); var unitV1 = net.GetV(x1, y - 1); var unitV2 = net.GetV(x1, y);
                if (unitH != null && !unitH.IsHLine || unitV1 != null || unitV2 != null) break;
            }
            // Moves start at columns x1 through x1 + dx - 1. With x1 = 5 and dx = 2, the cells at
            // 5 and 6 each move right. A dx of 0 or less gives an empty group.
            for (int _x = x1; _x < x1 + dx; _x++)
            {
                var cmd = new LadCmdMove(net, _x, y,
                    Enum_ILadDirect.Right
                    );
                cmdg.Cmds.Add(cmd);
            }
            return cmdg.Redo();
        }
    }
}
