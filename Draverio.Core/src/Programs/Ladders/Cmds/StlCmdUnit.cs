/*
 * Sets one STL unit on an STL net, replacing any unit that already has its ID, whatever that
 * unit's type. Redo runs the work through a StlCmdU and returns it in place of this command. The
 * report is flagged Stl and names the owning ladder net.
 */
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.STLs;
using System;
using Prg = Draverio.Core.Programs;
using Cmn = Draverio.Common;

namespace  Draverio.Core.Programs.Ladders.Cmds
{
	public partial class StlCmdUnit : LadCmd
	{
		private Draverio.Core.Programs.STLs.StlNet stlnet;
		private Draverio.Core.Programs.STLs.StlUnit stladd;
		public StlCmdUnit(StlNet _stlnet, StlUnit _stladd) : base(_stlnet?.Parent?.Lad)
		{
			stlnet = _stlnet;
			stladd = _stladd;
		}
	}
	public partial class StlCmdUnit : LadCmd
	{
		public StlNet StlNet { get { return stlnet; } }
		public StlUnit StlAdd { get { return stladd; } }
	}
	public partial class StlCmdUnit : LadCmd
	{
		public override Cmn.Programs.Ladders.ILadCmd Redo()
		{
			// A missing net or unit leaves the net unchanged, and the command returns itself.
			if (stlnet == null) { return this; }
			if (stladd == null) { return this; }
			IStlUnit re = stlnet[stladd.ID];
			StlCmdU su = new StlCmdU(stlnet);
			su.StlAdds.Add(stladd);
			if(re!=null) { su.StlRemoves.Add((Draverio.Core.Programs.STLs.StlUnit)re); }
				su.Redo();
			return su;
		}

		protected override void _GatherReport(LadCmdReport rep)
		{
			base._GatherReport(rep);
			rep.E |= Cmn.Programs.Ladders.Enum_ILadCmdReport.Stl;
			rep.Add(stlnet.LadNet);
		}

	}
}
