/*
 * Runs the base net split and, on the first redo whose result adds nets, opens the line-comment
 * step for the last added net through MW.DispatcherInvoke, passing the AI_Generating flag.
 */
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using System.Linq;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3.Cmds
{
	public class GXW3LadCmdNetSplit_PrepareForLineComment : LadCmdNetSplit
	{
		/// <summary>
		/// Set once the comment step has fired, so later redos of this command skip it.
		/// </summary>
		private bool handled = false;
		private bool ai_generating = false;

		public GXW3LadCmdNetSplit_PrepareForLineComment(LadNet _net, int _y) : base(_net, _y)
		{
		}

		public bool Handled => handled;
		/// <summary>
		/// Set before the first Redo to open the comment editor for AI generation.
		/// </summary>
		public bool AI_Generating { get { return this.ai_generating; } set { this.ai_generating = value; } }
		public override ILadCmd Redo()
		{
			var cmd = base.Redo();
			// Only a LadCmdN result with at least one added net triggers the comment step.
			if (!handled && cmd is LadCmdN cmdN && cmdN.Adds.Count > 0) {
				var net = cmdN.Adds.LastOrDefault();
				handled = true;
				Draverio.Common.App.MW.DispatcherInvoke(() => Draverio.Common.App.MC.GXW3LineComment(net, this.AI_Generating));
			}
			return cmd;
		}
	}
}
