/*
 * Places new FBD units on a net and builds a single LadCmdGroup holding every step, so the whole
 * edit undoes as one. Redo first finds each existing unit the new ones overlap and queues it for
 * removal. A fresh tick marks queued units so none is added twice. It then inserts columns and
 * rows with FbdCmdC and FbdCmdR when the new units fall outside the grid. It hands both lists to a
 * plain FbdCmdU, which does the swap. Last, it adds a column wherever an empty cell sits between
 * two unrouted values.
 */
using System;
using System.Linq;
using Cmn = Draverio.Common;

namespace  Draverio.Core.Programs.Ladders.Cmds
{
	public partial class FbdCmdUnit : FbdCmdU
	{
		public FbdCmdUnit(Draverio.Core.Programs.FBDs.FbdNet _net) : base(_net) { }
	}
	public partial class FbdCmdUnit : FbdCmdU
	{
		public override Cmn.Programs.Ladders.ILadCmd Redo()
		{
			int minx = net.Height;
			int maxx = 0;
			int miny = net.Width;
			int maxy = 0;

			// Units already in FbdRemoves get the tick first, so the overlap scan below never
			// queues them again.
			int curtick = Cmn.App.MC.CreateTick();

			foreach (var cu in FbdRemoves)
			{
				cu.Tick0 = curtick;
			}
			foreach (var cu in FbdAdds)
			{
				minx = Math.Min(minx, cu.X); maxx = Math.Max(maxx, cu.X+cu.Width);
				// A vertical line joins row Y to row Y+1, so it counts one extra row toward the
				// lower bound.
				miny = Math.Min(miny, cu.Y); maxy = Math.Max(maxy, cu.Y+cu.Height-1 + (cu.IsVLine?1:0));
				// For a vertical line, the units in its two cells are replaced only when they
				// reach past column X+1, and any vertical line already at that point is always
				// replaced.
				if (cu.IsVLine)
				{
					var up = net.GetU(cu.X, cu.Y);
					var uq = net.GetU(cu.X, cu.Y + 1);
					var v = net.GetV(cu.X, cu.Y);
					if (up != null && up.Tick0!=curtick && up.X + up.Width > cu.X + 1)
					{
						FbdRemoves.Add((Draverio.Core.Programs.FBDs.FbdUnit)up);
						up.Tick0 = curtick;
					}
					if (uq != null && uq.Tick0!=curtick && uq.X + uq.Width > cu.X + 1)
					{
						FbdRemoves.Add((Draverio.Core.Programs.FBDs.FbdUnit)uq);
						uq.Tick0 = curtick;
					}
					if (v != null && v.Tick0!=curtick)
					{
						FbdRemoves.Add((Draverio.Core.Programs.FBDs.FbdUnit)v);
						v.Tick0 = curtick;
					}
				}
				else
				{
					// Every cell of a block's footprint is checked. A vertical line there is
					// replaced only when X+1 lies inside the footprint, so one on the block's
					// right edge stays.
					for (int x = cu.X; x < cu.X + cu.Width; x++)
					{
						for (int y = cu.Y; y < cu.Y + cu.Height; y++)
						{
							var up = net.GetU(x, y);
							var v = net.GetV(x, y);
							if (up != null && up.Tick0!=curtick)
							{
								FbdRemoves.Add((Draverio.Core.Programs.FBDs.FbdUnit)up);
								up.Tick0 = curtick;
							}
							if (v != null && v.Tick0!=curtick && v.X + 1 < cu.X + cu.Width)
							{
								FbdRemoves.Add((Draverio.Core.Programs.FBDs.FbdUnit)v);
								v.Tick0 = curtick;
							}
						}
					}
				}
			}
			// Example: Width 10 and a unit at X 8 with Width 3 give maxx 11 and exleft 2, so two
			// columns are appended at the right.
			int exleft = maxx - net.Width+1;
			int extend = maxy - net.Height+1;
			var group = new LadCmdGroup(parent);

			if (FbdAdds.Count()>0)
			{
				// Example: minx -2 inserts 3 columns at index 0 and moves every added unit 3 to
				// the right, so the leftmost one lands at X 1.
				if (minx <= 0)
				{
					var colright = new FbdCmdC(net, 0, -minx + 1);
					group.Cmds.Add(colright.Redo());
					foreach(var au in FbdAdds) { au.X += -minx + 1; }
				}
				if (miny <= 0)
				{
					var rowdown = new FbdCmdR(net, 0, -miny + 1);
					group.Cmds.Add(rowdown.Redo());
					foreach (var au in FbdAdds) { au.Y += -miny + 1; }
				}
				if (exleft > 0)
				{
					var cr = new FbdCmdC(net, net.Width, exleft);
					group.Cmds.Add(cr.Redo());
				}
				if (extend > 0)
				{
					var rd = new FbdCmdR(net, net.Height, extend);
					group.Cmds.Add(rd.Redo());
				}
			}
			{
				// The actual removal and placement runs through a plain FbdCmdU, which copies both
				// lists so the group can undo it.
				var u = new FbdCmdU(net);
				foreach (var cu1 in FbdAdds) { u.FbdAdds.Add(cu1); }
				foreach (var cu1 in FbdRemoves) { u.FbdRemoves.Add(cu1); }
				group.Cmds.Add(u.Redo());


				// Columns are checked from Width-1 down to 1. One column is inserted at x when
				// some empty cell there has units on both sides whose values at that cell both
				// lack a route.
				for(int x=net.Width-1; x >0; x--)
				{
					bool creatable = false;
					for(int y =0; y < net.Height; y++)
					{
						if(net.GetU(x, y)==null)
						{
							var vl = net.GetU(x-1, y)?.GetValue(x, y);
							var vr = net.GetU(x+1, y)?.GetValue(x, y);
							if(vl!=null && vr!=null && !vl.HasRoute && !vr.HasRoute)
							{
								creatable = true;
							}
						}
						// Once one row qualifies, the rest of the column is not scanned.
						if (creatable) { break; }
					}
					if (creatable)
					{
						var cell = new FbdCmdColumn(net, x, 1);
						group.Cmds.Add(cell.Redo());
					}
				}
				return group;
			}

		}
	}


}
