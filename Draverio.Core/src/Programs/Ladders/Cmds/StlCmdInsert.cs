/*
 * Adds one STL unit to an STL net. Redo builds a StlCmdU holding the new unit and runs it. An
 * existing unit with the same ID is removed only when its type is NULL. Redo returns the StlCmdU
 * so later undo acts on that command. The report is flagged Stl and names the net's ladder net.
 */
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.STLs;
using System;
using Prg = Draverio.Core.Programs;
using Cmn = Draverio.Common;

namespace  Draverio.Core.Programs.Ladders.Cmds
{
	public partial class StlCmdInsert : LadCmd
	{
		private Draverio.Core.Programs.STLs.StlNet stlnet;
		private Draverio.Core.Programs.STLs.StlUnit stladd;
		public StlCmdInsert(Prg.STLs.StlNet _stlnet, Prg.STLs.StlUnit _stladd) : base(_stlnet?.Parent?.Lad)
		{
			stlnet = _stlnet;
			stladd = _stladd;
		}
	}
	public partial class StlCmdInsert : LadCmd
	{
		public Prg.STLs.StlNet StlNet { get { return stlnet; } }
		public Prg.STLs.StlUnit StlAdd { get { return stladd; } }
	}
	public partial class StlCmdInsert : LadCmd
	{
		public override Cmn.Programs.Ladders.ILadCmd Redo()
		{
			// With no net or no unit, nothing changes and this command returns itself.
			if (stlnet == null) { return this; }
			if (stladd == null) { return this; }
			IStlUnit re = stlnet[stladd.ID];
			StlCmdU su = new StlCmdU(stlnet);
			su.StlAdds.Add(stladd);
			// A unit under the same ID whose type is not NULL is left in place and not queued for
			// removal.
			if (re != null && re.Type?.E == Cmn.Programs.STLs.Enum_IStlUnitType.NULL)
				su.StlRemoves.Add((Draverio.Core.Programs.STLs.StlUnit)re);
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
