/*
 * Inserts count rows into a network at row y. Inserting at the top row is the exception: it adds a
 * separate network of count rows at the net's ID instead of growing the existing network.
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
    /// パースGXWorks3のラダーコマンド　行挿入
    /// </summary>
    public class GXW3LadCmdInsertRow : LadCmd
    {
        private GXW3LadCore gxw_parent;
        private LadNet net;
        private int y;
        private int count;

        /// <summary>
        /// 作成する。
        /// </summary>
        public GXW3LadCmdInsertRow(GXW3LadCore _gxw_parent, LadNet _net, int _y, int _count) : base(_net?.Parent)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.y = _y;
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
        /// 座標
        /// </summary>
        public int Y { get { return this.y; } }

        /// <summary>
        /// 数
        /// </summary>
        public int Count { get { return this.count; } }

        /// <summary>
        /// 作成する。
        /// </summary>
        public override ILadCmd Redo()
        {
            // At y == 0 the existing net is given to no row command. A new LadNet with Height
            // equal to count goes in through LadCmdN at this net's ID, so a net with 4 rows and
            // count 2 gives a new 2-row network and leaves the 4-row one as it is.
            if (this.y == 0)
            {
                LadCmdN n = new LadCmdN(this.parent);
                n.AddIDs.Add(this.net.ID);
                n.Adds.Add(new LadNet(this.parent) { Height = this.count });
                return n.Redo();
            }
            // Every other row goes straight to LadCmdRow with the same y and count.
            return new LadCmdRow(this.net, this.y, this.count).Redo();
        }
        /// <summary>
        /// Reports the ladder as changed and lists this net in the report.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(this.net);
        }
    }
}
