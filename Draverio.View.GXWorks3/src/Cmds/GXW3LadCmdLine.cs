/*
 * Draws a line from cell (x, y) in direction dir. When the line would leave the network at its top
 * or bottom row, the network is first either grown by one row or merged with its neighbour. Redo
 * picks one of three paths, runs the chosen sub-commands as a group, and records the network and
 * coordinates it chose in TNet, TX and TY. SfcUnit, when set, allows a merge only between networks
 * that both lie inside its NetStart to NetStart + NetCount range.
 */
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
    /// パースGXWorks3のラダーコマンド　線
    /// </summary>
    public class GXW3LadCmdLine : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected LadNet net;
        protected int x;
        protected int y;
        protected Enum_ILadDirect dir;
        /// <summary>
        /// These are set only by Redo; before the first Redo they hold their default values.
        /// </summary>
        protected LadNet tnet;
        protected int tx, ty;
        protected ISfcUnit sfcunit;

        /// <summary>
        /// 作成する。
        /// </summary>
        public GXW3LadCmdLine(GXW3LadCore _gxw_parent, LadNet _net, int _x, int _y, Enum_ILadDirect _dir) : base(_gxw_parent .Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.x = _x;
            this.y = _y;
            this.dir = _dir;
        }

        /// <summary>
        /// 親に
        /// </summary>
        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }



        /// <summary>
        /// ネット
        /// </summary>
        public LadNet Net { get { return this.net; } }

        /// <summary>
        /// X
        /// </summary>
        public int X { get { return this.x; } }

        /// <summary>
        /// Y
        /// </summary>
        public int Y { get { return this.y; } }

        /// <summary>
        /// 方向
        /// </summary>
        public Enum_ILadDirect Dir { get { return this.dir; } }

        /// <summary>
        /// ネット
        /// </summary>
        public LadNet TNet { get { return this.tnet; } }

        /// <summary>
        /// X
        /// </summary>
        public int TX { get { return this.tx; } }

        /// <summary>
        /// Y
        /// </summary>
        public int TY { get { return this.ty; } }

        /// <summary>
        /// ネットに所属するSFCユニット
        /// </summary>
        public ISfcUnit SfcUnit { get { return this.sfcunit; } set { this.sfcunit = value; } }

        /// <summary>
        /// 線を引く。
        /// ネットの端では行を追加するか、隣のネットと結合してから線を引く。
        /// </summary>
        public override ILadCmd Redo()
        {
            if (this.dir == Enum_ILadDirect.Up && this.y == 0)
            {
                // Merging upward is refused for the first network, for a network with a comment,
                // and for one at or before the SFC unit's start. Because && binds tighter than ||,
                // the SFC test applies only when sfcunit is set.
                if (this.net.ID == 0 || !string.IsNullOrEmpty(this.net.Comment) || this.sfcunit != null && this.net.ID <= this.sfcunit.NetStart)
                {
                    LadCmdGroup group = new LadCmdGroup(this.parent);
                    // A new row is put at y and the line is then drawn from y + 1, while TY still
                    // records y.
                    group.Cmds.Add(new LadCmdRow(this.net, this.y, 1));
                    group.Cmds.Add(new LadCmdLine(this.net, this.x, this.y + 1, this.dir));
                    this.tnet = this.net;
                    this.tx = this.x;
                    this.ty = this.y;
                    return group.Redo();
                }
                else
                {
                    LadCmdGroup group = new LadCmdGroup(this.parent);
                    LadCmdNetMerge nm = new LadCmdNetMerge(this.parent, this.net.ID - 1, this.net.ID);
                    this.tnet = nm.Merged;
                    this.tx = this.x;
                    // The previous net's height is read before the merge runs. With a previous
                    // height of 3, a line from row 0 is drawn from row 3 of the merged net.
                    this.ty = this.y + this.parent[this.net.ID - 1].Height;
                    LadCmdLine line = new LadCmdLine(this.tnet, this.tx, this.ty, this.dir);
                    group.Cmds.Add(nm);
                    group.Cmds.Add(line);
                    return group.Redo();
                }
            }
            else if (this.dir == Enum_ILadDirect.Down && this.y == this.net.Height - 1)
            {
                // The comment test is lifted: if Parent or the next net is null, the comparison is
                // false and the case counts as having no comment.
                if (this.net.ID == this.parent.Count - 1 || this.net.Parent?[this.net.ID + 1]?.Comment?.Length > 0 || this.sfcunit != null && this.net.ID + 1 >= this.sfcunit.NetStart + this.sfcunit.NetCount)
                {
                    LadCmdGroup group = new LadCmdGroup(this.parent);
                    // The new row goes below the last row, so the line keeps its own y.
                    group.Cmds.Add(new LadCmdRow(this.net, this.y + 1, 1));
                    group.Cmds.Add(new LadCmdLine(this.net, this.x, this.y, this.dir));
                    this.tnet = this.net;
                    this.tx = this.x;
                    this.ty = this.y;
                    return group.Redo();
                }
                else
                {
                    LadCmdGroup group = new LadCmdGroup(this.parent);
                    LadCmdNetMerge nm = new LadCmdNetMerge(this.parent, this.net.ID, this.net.ID + 1);
                    this.tnet = nm.Merged;
                    this.tx = this.x;
                    // This net is the upper part of the merge, so its rows keep their numbers.
                    this.ty = this.y;
                    LadCmdLine line = new LadCmdLine(this.tnet, this.tx, this.ty, this.dir);
                    group.Cmds.Add(nm);
                    group.Cmds.Add(line);
                    return group.Redo();
                }
            }
            else
            { 
                LadCmdLine line = new LadCmdLine(this.net, this.x, this.y, this.dir);
                this.tnet = this.net;
                this.tx = this.x;
                this.ty = this.y;
                return line.Redo();
            }
        }
    }
}
