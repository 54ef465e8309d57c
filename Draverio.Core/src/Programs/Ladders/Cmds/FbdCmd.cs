/*
 * Records the FBD units that a change adds to and removes from one FBD net, so that the change can
 * be applied and reversed. Callers fill the two lists through the FbdAdds and FbdRemoves
 * properties before calling Redo. Redo and Undo mirror each other: each takes one list off the
 * net, places the other, and re-registers value info for both. Each then updates the placed units
 * and invalidates the rows that either list touches. SetArguments is a separate static helper that
 * copies argument text into a unit's value slots.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Prg = Draverio.Core.Programs;
using Cmn = Draverio.Common;

namespace  Draverio.Core.Programs.Ladders.Cmds
{
	public partial class FbdCmdU : LadCmd
	{
		/// <summary>
		/// Base-type units keep slot 0 apart, and the unit grows until every argument has a slot:
		/// with 3 args and Count 2, values are inserted until Count is 4, then slots 1..3 get
		/// args[0..2]. Other units start at slot 2 and never grow, so extra arguments are dropped.
		/// </summary>
		public static void SetArguments(Draverio.Common.Programs.FBDs.IFbdUnit unit, IList<string> args)
		{
			if (args == null) { return; }
			if (unit == null) { return; }
			if (unit.Type?.IsBase ?? false)
			{
				while (unit.Count < args.Count() + 1) { unit.InsertValueAt(unit.Count); }
				for (int i = 1; i < unit.Count; i++)
				{
					if (i - 1 >= args.Count) { break; }
					unit[i].Text = args[i-1];
				}
			}
			else
			{
				for (int i = 2; i < unit.Count; i++)
				{
					if(i-2 >= args.Count) { break;  }
					unit[i].Text =args[i - 2];
				}
			}
		}
	}
}
namespace  Draverio.Core.Programs.Ladders.Cmds
{
	public partial class FbdCmdU
	{
		protected Prg.FBDs.FbdNet net;
		protected List<Prg.FBDs.FbdUnit> fbdadds;
		protected List<Prg.FBDs.FbdUnit> fbdremoves;
	}
	public partial class FbdCmdU
	{
		public FbdCmdU(Prg.FBDs.FbdNet _net) : base(_net.LadNet.Parent)
		{
			net = _net;
			fbdadds = new List<Prg.FBDs.FbdUnit>();
			fbdremoves = new List<Prg.FBDs.FbdUnit>();
		}
	}
	public partial class FbdCmdU
	{
		public override void Dispose()
		{
			base.Dispose();
			fbdadds?.Clear();
			fbdremoves?.Clear();
			net = null;
			fbdadds=null;
			fbdremoves=null;
		}
	}
	public partial class FbdCmdU
	{
		public Prg.FBDs.FbdNet Net { get { return net; } }
		public List<Prg.FBDs.FbdUnit> FbdAdds { get { return fbdadds; } }
		public List<Prg.FBDs.FbdUnit> FbdRemoves { get { return fbdremoves; } }
	}
	public partial class FbdCmdU : LadCmd
	{
		public override Cmn.Programs.Ladders.ILadCmd Undo()
		{
			// The added units are removed before the removed ones are set back, so their cells are
			// free when the old units return.
			net.Remove(fbdadds);
			net.Set(fbdremoves);

			// GMIdList is cleared on both Undo and Redo whenever the set of units on the net
			// changes.
			net.LadNet.GMIdList = null;

			Prg.FBDs.FbdUnit.ValInfoUnregist(fbdadds);
			Prg.FBDs.FbdUnit.ValInfoRegist(fbdremoves);
			Prg.FBDs.FbdUnit.UpdateEx(fbdremoves);
			Prg.FBDs.FbdUnit.ClearUsedIds(fbdremoves);
			// Rows under both the old and the new units are remeasured, from Y to Y+Height-1;
			// missing rows are skipped by the null check.
			foreach (var u in fbdadds.Concat(fbdremoves))
			{
				for (int y = u.Y; y < u.Y + u.Height; y++)
				{
					net[y]?.InvalidateMeasure();

				}
			}
			return this;
		}
		public override Cmn.Programs.Ladders.ILadCmd Redo()
		{
			net.Remove(fbdremoves);
			net.Set(fbdadds);

			net.LadNet.GMIdList = null;

			Prg.FBDs.FbdUnit.ValInfoUnregist(fbdremoves);
			Prg.FBDs.FbdUnit.ValInfoRegist(fbdadds);
			Prg.FBDs.FbdUnit.UpdateEx(fbdadds);
			Prg.FBDs.FbdUnit.ClearUsedIds(fbdadds);
			foreach (var u in fbdadds.Concat(fbdremoves))
			{
				for (int y = u.Y; y < u.Y + u.Height; y++)
				{
					net[y]?.InvalidateMeasure();

				}
			}
			return this;
		}

		protected override void _GatherReport(LadCmdReport rep)
		{
			base._GatherReport(rep);
			// The report is flagged Cur and names the owning ladder net.
			rep.E |= Cmn.Programs.Ladders.Enum_ILadCmdReport.Cur;
			rep.Add(net.LadNet);
		}
	}


}
