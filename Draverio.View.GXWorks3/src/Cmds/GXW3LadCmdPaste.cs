/*
 * Pastes units, given as offsets from (x, y), into one or more consecutive networks without adding
 * any columns. It then joins the networks that a pasted vertical line carries across a boundary.
 * Redo sorts the units by Y, finds the last network the paste reaches, rewrites each unit in place
 * to that net's coordinates, and queues one unit-add command per network. Finally it queues row
 * and merge commands, and the whole group runs together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Core;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.GXWorks3.Cmds
{
    /// <summary>
    /// パースGXWorks3のラダーコマンド　貼り付け
    /// </summary>
    public class GXW3LadCmdPaste : LadCmd
    {
        private GXW3LadCore gxw_parent;
        private LadNet net;
        private int x, y;
        private List<LadUnit> units;

        /// <summary>
        /// 作成する。
        /// </summary>
        public GXW3LadCmdPaste(GXW3LadCore _gxw_parent, LadNet _net, int _x, int _y) : base(_gxw_parent?.Lad as Lad)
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
            LadCmdGroup _group = new LadCmdGroup(this.parent);
            // Holds the networks whose last pasted row contains a vertical line; the HashSet keeps
            // each net only once.
            HashSet<LadNet> _net_to_remove = new HashSet<LadNet>();
            int _x0, _y0;
            int _x1, _y1;
            int _i0, _i1;
            int _ys;

            int _n0;
            int _i;

            _x0 = _x1 = this.x;
            _y0 = _y1 = this.y;
            _i0 = _i1 = this.net.ID;
            _ys = this.net.Height - this.y;

            this.units.Sort((u0, u1) => u0.Y.CompareTo(u1.Y));

            foreach (var _unit in this.units)
            {
                _x1 = Math.Max(_x1, this.x + _unit.X);
                _y1 = Math.Max(_y1, this.y + _unit.Y);
            }
            // Works the same way as in the insert paste: y1 ends as a row inside the network with
            // index _i1.
            while (_i1 + 1 < this.parent.Count && _y1 >= this.parent[_i1].Height)
            {
                _y1 -= this.parent[_i1++].Height;
            }

            _n0 = 0;
            for (_i = _i0; _i <= _i1; _i++)
            {
                LadNet _net = this.parent.Nets[_i];
                if (_i != _i0)
                {
                    _ys += _net.Height;
                }
                // The last network in range takes every remaining unit. Offsets past the final
                // network therefore still land in it, on rows beyond its height.
                for (; _n0 < this.units.Count() && (_i == _i1 || this.units[_n0].Y < _ys); _n0++)
                {
                    LadUnit _unit = this.units[_n0];
                    // A vertical line on the bottom row of any network except the last reaches
                    // into the next network. GXW3LadCmdLine handles a downward line from a last
                    // row in the same way, by merging.
                    if (_i < _i1 && _unit.Y == _ys - 1 && _unit.IsVLine && !_net_to_remove.Contains(_net))
                    {
                        _net_to_remove.Add(_net);
                    }
                    _unit.Parent = _net;
                    _unit.Y = _net.Height - (_ys - _unit.Y);
                    _unit.X += this.x;
                }
            }

            _n0 = 0;
            for (_i = _i0; _i <= _i1; _i++)
            {
                LadNet _net = this.parent.Nets[_i];
                LadCmdUnit cmdu = new LadCmdUnit(_net);
                for (; _n0 < this.units.Count() && this.units[_n0].Parent == _net; _n0++)
                {
                    cmdu.LadAdds.Add(this.units[_n0]);
                }
                _group.Cmds.Add(cmdu);
            }

            /* ネットワーク縦線が無い箇所は結合 */
            _i = -1;
            // Each run of marked networks gets a LadCmdRow of count -1 at each net's height, and
            // is then merged up to the first unmarked network after it. For example, with nets 2
            // and 3 marked and net 4 not, the merge command gets IDs 2 and 4. All IDs are taken
            // before the group runs.
            for (int __i = _i0; __i <= _i1; __i++)
            {
                LadNet _net = this.parent.Nets[__i];
                if (_net_to_remove.Contains(_net))
                {
                    if (_i < 0)
                    {
                        _i = __i;
                    }
                    LadCmdRow __cmdr = new LadCmdRow(_net, _net.Height, -1);
                    _group.Cmds.Add(__cmdr);
                }
                else if (_i >= 0)
                {
                    LadCmdNetMerge __cmdn = new LadCmdNetMerge(this.parent, _i, __i);
                    _group.Cmds.Add(__cmdn);
                    _i = -1;
                }
            }
            if (_i >= 0)
            {
                LadCmdNetMerge __cmdn = new LadCmdNetMerge(this.parent, _i, _i1);
                _group.Cmds.Add(__cmdn);
            }

            return _group.Redo();
        }
    }
}
