/*
 * Inserts one new empty network whose Height is the requested count. It is placed at the given
 * net's ID or, when no net is given, at the parent's Count, one past the last index. The parent
 * ladder comes from the net, or from the GXW3LadCore's Lad when the net is null.
 */
using System;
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
    /// パースGXWorks3のラダーコマンド　ネットワーク挿入
    /// </summary>
    public class GXW3LadCmdInsertNetwork : LadCmd
    {
        private GXW3LadCore gxw_parent;
        private LadNet net;
        private int count;

        /// <summary>
        /// 作成する。
        /// </summary>
        public GXW3LadCmdInsertNetwork(GXW3LadCore _gxw_parent, LadNet _net, int _count) : base(_net?.Parent ?? _gxw_parent?.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.count = _count;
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
        /// 数
        /// </summary>
        public int Count { get { return this.count; } }

        /// <summary>
        /// 作成する。
        /// </summary>
        public override ILadCmd Redo()
        {
            LadCmdN n = new LadCmdN(this.parent);
            // With 5 networks and no net given, the new network gets ID 5 and so follows the last
            // one.
            n.AddIDs.Add(this.net?.ID ?? this.parent.Count);
            n.Adds.Add(new LadNet(this.parent) { Height = this.count });
            return n.Redo();
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            // Marks the ladder as changed and adds the anchor net. That net is null when the
            // network was appended at the end.
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(this.net);
        }
    }
}
