/*
 * Pastes a list of units, given as offsets from (x, y), into the ladder after a column command has
 * widened each network the paste touches. The paste may run down past the first network into the
 * ones below it. Redo first finds the furthest column and the network that holds the lowest row.
 * It then rewrites each unit in place to its target net and that net's coordinates, and finally
 * queues a column command and a unit-add command per network in one group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
    /// パースGXWorks3のラダーコマンド　挿入貼り付け
    /// </summary>
    public class GXW3LadCmdInsertPaste : LadCmd
    {
        private GXW3LadCore gxw_parent;
        private LadNet net;
        private int x, y;
        private List<LadUnit> units;

        /// <summary>
        /// 作成する。
        /// </summary>
        public GXW3LadCmdInsertPaste(GXW3LadCore _gxw_parent, LadNet _net, int _x, int _y) : base(_gxw_parent?.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.x = _x;
            this.y = _y;
            this.units = new List<LadUnit>();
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
        /// 座標
        /// </summary>
        public int Y { get { return this.y; } }

        /// <summary>
        /// ユニット
        /// </summary>
        public IList<LadUnit> Units { get { return this.units; } }

        public override ILadCmd Redo()
        {
            LadCmdGroup group = new LadCmdGroup(this.parent);
            int x0 = this.x, y0 = this.y;
            int x1 = this.x, y1 = this.y;

            int i0 = this.net.ID;
            int i1 = this.net.ID;

            int ys = this.net.Height - y0;

            int n0 = 0;
            int _i;

            // Sorting by Y keeps the units for each network next to each other in the list, so the
            // n0 cursor in both passes below only ever moves forward.
            this.units.Sort((u0, u1) => u0.Y.CompareTo(u1.Y));

            foreach (var _unit in this.units)
            {
                x1 = Math.Max(x1, this.x + _unit.X);
                y1 = Math.Max(y1, this.y + _unit.Y);
            }
            // Walks y1 down through the networks. With heights 3 and 4, y = 2 and a largest offset
            // of 3, y1 = 5 becomes 2 in the next network and i1 advances by one.
            while (i1 + 1 < this.parent.Count && y1 >= this.parent[i1].Height)
            {
                y1 -= this.parent[i1++].Height;
            }

            n0 = 0;
            for (_i = i0; _i <= i1; _i++)
            {
                LadNet __net = this.parent.Nets[_i];
                if (_i > i0) ys += __net.Height;
                for (; n0 < this.units.Count() && this.units[n0].Y < ys; n0++)
                {
                    this.units[n0].Parent = __net;
                    // ys counts offset rows up to the end of the current network. With a first
                    // height of 3 and y = 2, ys = 1, so offset 0 lands on row 3 - (1 - 0) = 2.
                    // Offset 1 goes to the next net of height 4, where ys = 5 and its row is 4 -
                    // (5 - 1) = 0.
                    this.units[n0].Y = __net.Height - (ys - this.units[n0].Y);
                    this.units[n0].X += this.x;
                }
            }

            n0 = 0;
            for (_i = i0; _i <= i1; _i++)
            {
                LadNet __net = this.parent.Nets[_i];
                // Each net in range gets a column command at x0 spanning x1 - x0 + 1 columns,
                // queued before that net's units are added.
                LadCmdColumn cmdc = new LadCmdColumn(__net, x0, x1 - x0 + 1);
                LadCmdUnit cmdu = new LadCmdUnit(__net);
                for (; n0 < this.units.Count() && this.units[n0].Parent == __net; n0++)
                {
                    cmdu.LadAdds.Add(this.units[n0]);
                }
                group.Cmds.Add(cmdc);
                group.Cmds.Add(cmdu);
            }
            return group.Redo();
        }
    }
}
