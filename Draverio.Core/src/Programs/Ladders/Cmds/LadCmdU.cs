/*
 * Undoable edit of a ladder network built from two lists of units, which callers fill through
 * LadAdds and LadRemoves before calling Redo. Redo takes the removed units out and sets the added
 * ones, and Undo does the mirror image, so the lists stay valid for repeated undo and redo. After
 * each swap, GMIdList is set to null, and the static LadUnit helpers unregister value info for
 * units leaving, register it for units entering, and refresh them. Dispose clears and nulls the
 * network and lists, so the command cannot run afterwards.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Ladders.LadUnits;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdU : LadCmd
    {
        protected LadNet net;

        protected List<LadUnit> ladadds;

        protected List<LadUnit> ladremoves;

        public LadCmdU(LadNet _net) : base(_net.Parent)
        {
            this.net = _net;
            this.ladadds = new List<LadUnit>();
            this.ladremoves = new List<LadUnit>();
        }

        public override void Dispose()
        {
            base.Dispose();
            this.ladadds?.Clear();
            this.ladremoves?.Clear();
            this.net = null;
            this.ladadds = null;
            this.ladremoves = null;
        }

        public LadNet Net => this.net;

        public List<LadUnit> LadAdds => this.ladadds;

        public List<LadUnit> LadRemoves => this.ladremoves;

        /// <summary>
        /// Undo is Redo with the two lists swapped; the units removed by Redo are set back, and the
        /// units it added are taken out.
        /// </summary>
        public override ILadCmd Undo()
        {
            base.Undo();
            this.net.Remove(this.ladadds);
            this.net.Set(this.ladremoves);
            this.net.GMIdList = null;
            LadUnit.ValInfoUnregist(this.ladadds);
            LadUnit.ValInfoRegist(this.ladremoves);
            LadUnit.UpdateEx(this.ladremoves);
            LadUnit.ClearUsedIds(this.ladremoves);
            return this;
        }

        public override ILadCmd Redo()
        {
            base.Redo();
            this.net.Remove(this.ladremoves);
            this.net.Set(this.ladadds);
            this.net.GMIdList = null;
            LadUnit.ValInfoUnregist(this.ladremoves);
            LadUnit.ValInfoRegist(this.ladadds);
            LadUnit.UpdateEx(this.ladadds);
            LadUnit.ClearUsedIds(this.ladadds);
            return this;
        }
        /// <summary>
        /// Flags a ladder change and records this network.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(net);
        }
    }
}
