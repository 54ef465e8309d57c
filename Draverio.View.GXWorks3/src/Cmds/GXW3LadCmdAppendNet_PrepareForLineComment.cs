/*
 * Inserts one ladder-type net at the end of a ladder. The first time it is redone, it asks the UI
 * thread, through the main window's dispatcher, to open line-comment editing for that net, passing
 * the AI_Generating flag along.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdAppendNet_PrepareForLineComment : LadCmdN
    {
        /// <summary>
        /// Set by the first Redo, so later redos insert the net but do not open the line-comment
        /// step again.
        /// </summary>
        private bool handled = false;
        private bool ai_generating = false;
        public GXW3LadCmdAppendNet_PrepareForLineComment(Lad _parent) : base(_parent)
        {
            var net = new LadNet(_parent);
            net.ProgType = Enum_ProgramType.LADDER;
            // The ID equals the current net count, so the net lands after every existing net.
            net.ID = _parent.Count;
            this.Adds.Add(net);
            this.AddIDs.Add(net.ID);
        }

        public bool Handled { get { return this.handled; } }

        public bool AI_Generating { get { return this.ai_generating; } set { this.ai_generating = value; } }

        public override ILadCmd Redo()
        {
            var e = base.Redo();
            if (!this.handled && base.Adds.Count > 0)
            {
                // Picks the last entry in Adds, which is the net created in the constructor unless
                // Adds was extended afterwards.
                var net = base.Adds.LastOrDefault();
                this.handled = true;
                App.MW.DispatcherInvoke(() =>
                {
                    App.MC.GXW3LineComment(net, this.AI_Generating);
                });
            }
            return e;
        }
    }
}
