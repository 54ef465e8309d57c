/*
 * Concrete diagram elements laid on a unit grid: a function block sized from its text, a polyline
 * route, a connector, a start block and a text value. Rectangles report the grid points where
 * routes may attach. A route is a start point plus a list of run lengths that alternate between
 * vertical and horizontal. Its occupied cells and its end flag are derived from those runs, and
 * cells on vertical runs are flagged true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI.Fonts;
using Draverio.View.GXWorks3.FBDs.View;

namespace Draverio.View.GXWorks3.FBDs.Core.Objects
{
	/// <summary>
	/// Function block with inputs listed down the left side and outputs down the right, starting
	/// two rows below its top.
	/// </summary>
	public class GXW3FbdRect : GXW3FbdRectObject
	{
		private ILadUnitType type;
		private int leftwidth;
		private int rightwidth;

		public ILadUnitType Type { get { return type; } set { type = value; IvProp("Type"); } }
		public int LeftWidth { get { return leftwidth; } set { leftwidth = value; IvProp("LeftWidth"); } }
		public int RightWidth { get { return rightwidth; } set { rightwidth = value; IvProp("RightWidth"); } }

		/// <summary>
		/// Inputs are the type's entries whose E is In or InPtr; a null Type gives an empty list.
		/// </summary>
		public IList<ILadValType> GetInputs()
		{
			List<ILadValType> list = new List<ILadValType>();
			if (Type != null)
			{
				for (int i = 0; i < Type.Count; i++)
				{
					ILadValType result = Type[i];
					switch (result.E)
					{
						case Enum_ILadValType.In:
						case Enum_ILadValType.InPtr:
							list.Add(result);
							break;
					}
				}
			}
			return list;
		}
		/// <summary>
		/// Out and InOut entries count as outputs, so an InOut entry appears only on the right
		/// side.
		/// </summary>
		public IList<ILadValType> GetOutputs()
		{
			List<ILadValType> list = new List<ILadValType>();
			if (Type != null)
			{
				for (int i = 0; i < Type.Count; i++)
				{
					ILadValType result = Type[i];
					switch (result.E)
					{
						case Enum_ILadValType.Out:
						case Enum_ILadValType.InOut:
							list.Add(result);
							break;
					}
				}
			}
			return list;
		}
		/// <summary>
		/// X-1 is the column just left of the block and X+Width-1 is its last column. Row Y+1
		/// carries the first pair of points, and pin i sits at row Y+2+i, which matches the height
		/// set by Resize.
		/// </summary>
		public override IEnumerable<GXW3FbdPointEx> GetConnectablePoints()
		{
			yield return new GXW3FbdPointEx(X - 1, Y + 1, false);
			yield return new GXW3FbdPointEx(X + Width - 1, Y + 1, false);
			var ins = GetInputs();
			var outs = GetOutputs();
			for (int i = 0; i < ins.Count(); i++) yield return new GXW3FbdPointEx(X - 1, Y + 2 + i, false);
			for (int i = 0; i < outs.Count(); i++) yield return new GXW3FbdPointEx(X + Width - 1, Y + 2 + i, false);
		}
		public override void Resize()
		{
			// Text widths are turned into grid units as (width + 8) / UnitWidth, truncated. If
			// UnitWidth were 12, a name 100 wide would give 108 / 12 = 9 units.
			FontUnit font = App.FS[Enum_FontUsage.FbdComment, Enum_FontStatus.Normal];
			double fsize = font.FontSize * GXW3FbdView.Scale;
			var ins = GetInputs();
			var outs = GetOutputs();
			int width = 7, height = 2;
			int lwidth = 3, rwidth = 3;
			if (Type != null)
			{
				var ff = WPFExtends.GetFormattedText(Type.Name, font.Typeface, fsize, font.Foreground);
				width = Math.Max(width, (int)((ff.Width + 8) / GXW3FbdView.UnitWidth));
			}
			// The left and right columns grow to the widest input and output label, each at least
			// 3. The block is at least lwidth + rwidth + 1 wide, so 4 and 5 give 10.
			for (int i = 0; i < Math.Max(ins.Count(), outs.Count()); i++)
			{
				var ii = i < ins.Count() ? ins[i] : null;
				var oi = i < outs.Count() ? outs[i] : null;
				if (ii != null)
				{
					var ff = WPFExtends.GetFormattedText(ii.Name, font.Typeface, fsize, font.Foreground);
					lwidth = Math.Max(lwidth, (int)((ff.Width + 8) / GXW3FbdView.UnitWidth));
				}
				if (oi != null)
				{
					var ff = WPFExtends.GetFormattedText(oi.Name, font.Typeface, fsize, font.Foreground);
					rwidth = Math.Max(rwidth, (int)((ff.Width + 8) / GXW3FbdView.UnitWidth));
				}
				width = Math.Max(width, lwidth + rwidth + 1);
			}
			// Two rows plus one row per pin on the longer side; with no pins the height is 2 and
			// the default width of 7 stays.
			height = 2 + Math.Max(ins.Count(), outs.Count());
			LeftWidth = lwidth; RightWidth = rwidth;
			Width = width; Height = height;
		}
	}
	public class GXW3FbdRoute : GXW3FbdObject
	{
		private int x0;
		private int y0;
		private int x1;
		private int y1;
		private bool isverticalfirst;
		private List<int> paths = new List<int>();

		public int X0 { get { return x0; } set { x0 = value; IvProp("X0"); } }
		public int Y0 { get { return y0; } set { y0 = value; IvProp("Y0"); } }
		public int X1 { get { return x1; } set { x1 = value; IvProp("X1"); } }
		public int Y1 { get { return y1; } set { y1 = value; IvProp("Y1"); } }
		public bool IsVerticalFirst { get { return isverticalfirst; } set { isverticalfirst = value; IvProp("IsVerticalFirst"); } }

		public IList<int> Paths { get { return paths; } }

		/// <summary>
		/// Runs alternate, starting vertical when IsVerticalFirst is set. A positive run includes
		/// its start cell, while a negative run skips it and includes its end, so a run of -3 from
		/// y=5 yields rows 4, 3 and 2. A zero run yields no cells.
		/// </summary>
		public override IEnumerable<GXW3FbdPointEx> GetOccupiedPoints()
		{
			int x = x0;
			int y = y0;
			bool isv = isverticalfirst;
			foreach (var line in paths)
			{
				if (isv)
				{
					if (line < 0) for (int i = y - 1; i >= y + line; i--) yield return new GXW3FbdPointEx(x, i, true);
					else if (line > 0) for (int i = y; i < y + line; i++) yield return new GXW3FbdPointEx(x, i, true);
					y += line;
				}
				else
				{
					if (line < 0) for (int i = x - 1; i >= x + line; i--) yield return new GXW3FbdPointEx(i, y, false);
					else for (int i = x; i < x + line; i++) yield return new GXW3FbdPointEx(i, y, false);
					x += line;
				}
				isv = !isv;
			}
		}
		public override IEnumerable<GXW3FbdPointEx> GetConnectablePoints()
		{
			yield return new GXW3FbdPointEx(x0, y0, isverticalfirst);
			// The end flag is true when the last run is vertical. A vertical-first route with 2
			// runs ends horizontal: true == false gives false. The end point itself comes from
			// X1/Y1 and not from the runs.
			yield return new GXW3FbdPointEx(x1, y1, isverticalfirst == ((paths.Count() & 1) == 1));
		}
		public override bool IsRoute()
		{
			return true;
		}
	}
	/// <summary>
	/// Single-cell connector: an input attaches in the column to its left, and an output attaches
	/// on its own cell, since Resize sets Width to 1 and X+Width-1 equals X.
	/// </summary>
	public class GXW3FbdRouteCon : GXW3FbdRectObject
	{
		private int id;
		private bool isinput;

		public int ID { get { return id; } set { id = value; IvProp("ID"); } }
		public bool IsInput { get { return isinput; } set { isinput = value; IvProp("IsInput"); } }

		public override IEnumerable<GXW3FbdPointEx> GetConnectablePoints()
		{
			if (IsInput) yield return new GXW3FbdPointEx(X - 1, Y, false);
			else yield return new GXW3FbdPointEx(X + Width - 1, Y, false);
		}
		public override void Resize()
		{
			Width = 1; Height = 1;
		}
	}
	public class GXW3FbdRouteEx : GXW3FbdRoute
	{
		public IList<GXW3FbdRouteEx> Branchs { get { return branchs; } }

		private List<GXW3FbdRouteEx> branchs = new List<GXW3FbdRouteEx>();
	}
	/// <summary>
	/// A 3x3 start block with one attach point on its right column, middle row.
	/// </summary>
	public class GXW3FbdStart : GXW3FbdRectObject
	{
		public override IEnumerable<GXW3FbdPointEx> GetConnectablePoints()
		{
			yield return new GXW3FbdPointEx(X + Width - 1, Y + 1, false);
		}
		public override void Resize()
		{
			Width = 3; Height = 3;
		}
	}
	public class GXW3FbdValue : GXW3FbdRectIncludeText
	{
	}
}
