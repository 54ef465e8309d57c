using System;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.Smart7.Cmds
{
    /// <summary>
    /// 移除梯形图列，自动处理LD/加载立即线。
    /// </summary>
    public class S7LadCmdRemoveColumn : LadCmd
    {
        protected S7LadCore s7_parent;
        protected LadNet net;
        protected int x;

        public S7LadCmdRemoveColumn(S7LadCore _s7_parent, LadNet _net, int _x) : base(_net.Parent)
        {
            this.s7_parent = _s7_parent;
            this.net = _net;
            this.x = _x;
        }
        /// <summary>
        /// 父容器。
        /// </summary>
        public S7LadCore S7_Parent { get { return this.s7_parent; } }
        /// <summary>
        /// 梯形图。
        /// </summary>
        public LadNet Net { get { return this.net; } }
        /// <summary>
        /// 列位置。
        /// </summary>
        public int X { get { return this.x; } }

        /// <summary>
        /// Rejects the removal if, in any row, the span between the nearest blockers (a
        /// coil-shaped unit or a vertical line) would get too short. It then shows a message and
        /// runs the base Redo instead of removing the column.
        /// </summary>
        public override ILadCmd Redo()
        {
            for (int y = 0; y < net.Height; y++)
            {
                int left, right;
                bool s, s1, s2;

                left = x - 1;
                right = x + 1;
                s = false;
                s1 = false;
                s2 = false;

                // Walks left to the nearest coil-shaped unit or vertical line. s records that the
                // stop was a vertical line.
                for (; left >= 0; left--)
                {
                    var U1 = net.GetU(left, y);
                    var U2 = net.GetV(left, y - 1);
                    var U3 = net.GetV(left, y);

                    if (U1 != null && U1.Type?.Shape?.E == Enum_ILadUnitShape.Output)
                        break;
                    if (U2 != null || U3 != null)
                    {
                        s = true;
                        break;
                    }
                }
                for (; right < net.Width; right++)
                {
                    var U1 = net.GetU(right, y);
                    var U2 = net.GetV(right - 1, y - 1);
                    var U3 = net.GetV(right - 1, y);

                    if (U1 != null && U1.Type?.Shape?.E == Enum_ILadUnitShape.Output)
                        break;
                    if (U2 != null || U3 != null)
                    {
                        s1 = true;
                        break;
                    }
                }
                // Only spans closed on both sides are checked. With two coil-shaped ends, the gap
                // right-left must be more than 3. If a vertical line is at either end, it must be
                // more than 2.
                if (left >= 0 && right < net.Width)
                {
                    if (!s && !s1 && (right - left) <= 3)
                        s2 = true;
                    if (s || s1)
                    {
                        if ((right - left) <= 2)
                            s2 = true;
                    }
                }
                if (s2)
                {
                    MW.DispatcherInvoke(new Action(() =>
                    {
                        MW.ShowUnder(Draverio.Common.Properties.Resources.Message_RemoveColumnCauseProgramInvalid);
                    }));
                    return base.Redo();
                }
            }

            // A count of -1 removes column x.
            return new LadCmdColumn(net, x, -1).Redo();
        }

    }
}
