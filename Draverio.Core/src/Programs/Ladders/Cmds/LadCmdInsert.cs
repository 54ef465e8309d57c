/*
 * Inserts a ladder unit at its X,Y. If a unit other than a horizontal line already sits there, it
 * is first moved right with LadCmdMove. The new unit is then added through LadCmdUnit, and both
 * steps run as one group.
 */
using System;
using Prg = Draverio.Core.Programs;
using Cmn = Draverio.Common;

namespace  Draverio.Core.Programs.Ladders.Cmds
{
	public partial class LadCmdInsert : LadCmdU
	{
		private LadUnit unitinsert;
		public LadCmdInsert(LadNet _net, LadUnit _unitinsert) : base(_net)
		{
			unitinsert = _unitinsert;
		}
	}
	public partial class LadCmdInsert : LadCmdU
	{
		public override Cmn.Programs.Ladders.ILadCmd Redo()
		{
			LadCmdGroup g = new LadCmdGroup(parent);
			var tar = net.GetU(unitinsert.X, unitinsert.Y);
			// A horizontal line is not moved; LadCmdUnit replaces it as an overlapped unit.
			if (tar!=null && !tar.IsHLine)
			{
				LadCmdMove m = new LadCmdMove(net, unitinsert.X, unitinsert.Y, Common.Programs.Ladders.Enum_ILadDirect.Right);
				g.Cmds.Add(m);
			}
			LadCmdUnit u = new LadCmdUnit(net);
			u.LadAdds.Add(unitinsert);
			g.Cmds.Add(u);
			return g.Redo();
		}
	}

}
