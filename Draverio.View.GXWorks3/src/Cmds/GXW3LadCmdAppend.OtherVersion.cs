/*
 * Appends a new net to a ladder and fills it. GXW3LadCmdAppend inserts an empty LadNet, then
 * places one unit into it through GXW3LadCmdCover, both in one LadCmdGroup.
 * GXW3LadCmdAppendNet_PrepareForLineComment inserts an empty Symbol-type net at the end and, on
 * its first Redo, hands that net to App.MC.GXW3LineComment. The insert index lands after the nets
 * of an assigned SFC unit, or after the last net.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using System;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdAppend : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected LadUnit unit;
        /// <summary>
        /// Optional; when set, Redo inserts the new net just after this SFC unit's nets instead of
        /// at the end of the ladder.
        /// </summary>
        protected ISfcUnit sfcunit;
        public GXW3LadCmdAppend(GXW3LadCore _gxw_parent, LadUnit _unit)
            : base(_gxw_parent.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
            this.unit = _unit;
        }

        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }
        public LadUnit Unit { get { return this.unit; } }

        public Draverio.Common.Programs.SFCs.ISfcUnit SfcUnit
        {
            get
            {
                return this.sfcunit;
            }
            set
            {
                this.sfcunit = value;
            }
        }

        public override ILadCmd Redo()
        {
            LadCmdGroup g=new LadCmdGroup(this.parent);
            LadNet net=new LadNet(this.parent);
            LadCmdN c=new LadCmdN(this.parent);
            GXW3LadCmdCover c1 = new GXW3LadCmdCover(this.gxw_parent, net, null, this.unit);
            c.Adds.Add(net);                    //  准备默认的网络
            // Example: an SFC unit with NetStart 4 and NetCount 3 puts the net at index 7.
            c.AddIDs.Add(this.sfcunit != null ? this.sfcunit.NetStart+this.sfcunit.NetCount : this.parent.Count);    //  追加位置为最后一个
            // The insert command is queued before the cover, so the net is added to the ladder
            // before the unit is placed in it.
            g.Cmds.Add(c);                      //  创建网络
            g.Cmds.Add(c1);                     //  最为元件
            return g.Redo();
        }
    }

    public class GXW3LadCmdAppendNet_PrepareForLineComment : LadCmdN
    {
        private bool handled;

        public GXW3LadCmdAppendNet_PrepareForLineComment(Lad _parent)
            : base(_parent)
        {
            LadNet net = new LadNet(_parent);
            net.ProgType = Enum_ProgramType.Symbol;
            // The ID and insert index are fixed here, at construction, as the net count at that
            // moment.
            net.ID = _parent.Count;
            this.Adds.Add(net);
            this.AddIDs.Add(net.ID);
        }

        public bool Handled { get { return handled; } }

        public override ILadCmd Redo()
        {
            ILadCmd _r=base.Redo();

            if (!handled && Adds.Count > 0)
            {
                LadNet net = Adds.LastOrDefault();
                // Set before dispatching, so any later Redo only re-runs the insert and does not
                // open the line comment again.
                handled = true;
                App.MW.DispatcherInvoke(() =>
                    {
                        App.MC.GXW3LineComment(net);
                    }
                    );
            }

            return _r;
        }

    }
}
