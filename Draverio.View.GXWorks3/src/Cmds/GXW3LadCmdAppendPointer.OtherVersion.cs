/*
 * Appends a new net holding a pointer: Redo inserts an empty LadNet and then runs
 * GXW3LadCmdPointer on it with the NewPointer text, both as one LadCmdGroup.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using System;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdAppendPointer : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected string newpointer;
        protected ISfcUnit sfcunit;
        public GXW3LadCmdAppendPointer(GXW3LadCore _gxw_parent, string _newpointer)
            : base(_gxw_parent?.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
            this.newpointer = _newpointer;
            // With no SFC unit, Redo inserts at the ladder's current net count, after the last
            // net.
            this.sfcunit = null;
        }

        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }
        public string NewPointer { get { return this.newpointer; } }

        public ISfcUnit SfcUnit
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
            LadCmdGroup g = new LadCmdGroup(this.parent);
            LadNet net = new LadNet(this.parent);
            LadCmdN c = new LadCmdN(this.parent);
            GXW3LadCmdPointer c1 = new GXW3LadCmdPointer(this.gxw_parent, net, this.newpointer);
            c.Adds.Add(net);                    //  准备默认的网络
            // Example: an SFC unit with NetStart 4 and NetCount 3 puts the net at index 7, right
            // after that unit's nets.
            c.AddIDs.Add(this.sfcunit != null ? this.sfcunit.NetStart + this.sfcunit.NetCount : this.parent.Count);    //  追加位置为最后一个
            g.Cmds.Add(c);                      //  创建网络
            g.Cmds.Add(c1);                     //  最为元件
            return g.Redo();
        }
    }
}
