/*
 * Adds ladder units to a net and queues every existing unit they overlap for removal, using a
 * fresh tick so no unit is queued twice. When a new unit replaces one with the same known params
 * layout, value text carries over into slots that have no Store. If the new units reach below the
 * net, Redo returns a group that appends rows with LadCmdR and then swaps units through LadCmdU.
 * Otherwise it runs the base swap. Throughout Redo, the value system's Lad points at this
 * command's parent and is restored afterward.
 */
using System;
using Prg = Draverio.Core.Programs;
using Cmn = Draverio.Common;

namespace  Draverio.Core.Programs.Ladders.Cmds
{
	public partial class LadCmdUnit : LadCmdU
	{
		public LadCmdUnit(LadNet _net) : base(_net) { }
	}
	public partial class LadCmdUnit : LadCmdU
	{
		public override Cmn.Programs.Ladders.ILadCmd Redo()
		{
			int maxy = 0;
			int curtick = Common.App.MC.CreateTick();
			// The previous Lad is saved here and restored in the finally block, even when Redo
			// throws.
			Common.Programs.Values.IValSystem cursys = parent?.Parent?.VS;
			Common.Programs.Ladders.ILad lad = cursys?.Lad;
			if (cursys != null) { cursys.Lad = parent; }
			try
			{
				foreach (LadUnit cu in LadRemoves)
				{
					cu.Tick0 = curtick;
				}
				foreach (LadUnit cu in LadAdds)
				{
					// Only Y is tracked, plus one for a vertical line, so unit height does not add
					// rows here.
					maxy = Math.Max(maxy, cu.Y + (cu.IsVLine ? 1 : 0));
					if (cu.IsVLine)
					{
						Common.Programs.Ladders.ILadUnit up = net.GetU(cu.X, cu.Y);
						Common.Programs.Ladders.ILadUnit uq = net.GetU(cu.X, cu.Y + 1);
						Common.Programs.Ladders.ILadUnit v = net.GetV(cu.X, cu.Y);
						if (up != null && up.Tick0 != curtick && up.X + up.Width > cu.X + 1)
						{
							LadRemoves.Add((LadUnit)up);
							up.Tick0 = curtick;
						}
						if (uq != null && uq.Tick0 != curtick && uq.X + uq.Width > cu.X + 1)
						{
							LadRemoves.Add((LadUnit)uq);
							uq.Tick0 = curtick;
						}
						if (v != null && v.Tick0 != curtick)
						{
							LadRemoves.Add((LadUnit)v);
							v.Tick0 = curtick;
						}
					}
					else
					{
						for (int x = cu.X; x < cu.X + cu.Width; x++)
						{
							for (int y = cu.Y; y < cu.Y + cu.Height; y++)
							{
								Common.Programs.Ladders.ILadUnit up = net.GetU(x, y);
								Common.Programs.Ladders.ILadUnit v = net.GetV(x, y);
								if (up != null && up.Tick0 != curtick)
								{
									LadRemoves.Add((LadUnit)up);
									up.Tick0 = curtick;
									// Text is copied only when both layouts are known and equal.
									// Slots are matched by index up to the new unit's Count, and
									// only into values without a Store.
									if (cu.Type.ParamsLayout != Common.Programs.Ladders.Enum_ILadUnitParamsLayout.Unknowned &&
										up.Type.ParamsLayout != Common.Programs.Ladders.Enum_ILadUnitParamsLayout.Unknowned &&
										cu.Type.ParamsLayout == up.Type.ParamsLayout
										)
									{
										for (int i = 0; i < cu.Count; i++)
										{
											Common.Programs.Ladders.ILadVal v1 = cu[i];
											Common.Programs.Ladders.ILadVal v2 = up[i];
											if (v1 != null && v2 != null && v1.Store == null)
											{
												v1.Text = v2.Text;
											}
										}
										cu.AnothorRepair();
									}
								}
								// As in the FBD version, a vertical line on the new unit's right
								// edge is kept.
								if (v != null && v.Tick0 != curtick && v.X + 1 < cu.X + cu.Width)
								{
									LadRemoves.Add((LadUnit)v);
									v.Tick0 = curtick;
								}
							}
						}
					}
				}
				// Example: Height 5 and maxy 6 give extend 2, so two rows are appended at index 5
				// before the swap.
				int extend = maxy - net.Height + 1;
				if (extend > 0)
				{
					LadCmdGroup g = new LadCmdGroup(parent);
					LadCmdR r = new LadCmdR(net, net.Height, extend);
					LadCmdU u = new LadCmdU(net);
					foreach (LadUnit cu1 in LadAdds) { u.LadAdds.Add(cu1); }
					foreach (LadUnit cu1 in LadRemoves) { u.LadRemoves.Add(cu1); }
					g.Cmds.Add(r);
					g.Cmds.Add(u);
					return g.Redo();
				}
				else
				{
					return base.Redo();
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (cursys != null) { cursys.Lad = lad; }
			}
		}
	}

}
