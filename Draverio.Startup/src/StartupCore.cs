namespace Draverio.Startup
{
	using Draverio.Startup.Unit;
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// The model of the splash animation: Rows rungs of random ladder units, Width columns long,
	/// drawn once into Geometry, and a caret that each tick moves along them. The view keeps the
	/// caret in its middle and lights the units around it.
	/// </summary>
	public class StartupCore
	{
		/// <summary>The width of one unit in pixels.</summary>
		public const double UnitWidth = 72;

		/// <summary>The height of one rung in pixels.</summary>
		public const double UnitHeight = 40;

		public const int Rows = 4;

		/// <summary>Units the caret moves each tick: about 130 pixels a second at 10 ms.</summary>
		private const double Speed = 0.018;

		private const double Line = 1.5;

		private const double FontSize = 9;

		/// <summary>The operators of the six-member comparison groups, in the enum's order.</summary>
		private static readonly string[] Operators = { "=", "<>", ">=", "<=", ">", "<" };

		private static readonly Typeface Font = new Typeface("Consolas");

		private static readonly Random random = new Random();

		private StreamGeometryContext ctx;

		private GeometryGroup group;

		public StartupCore()
		{
			this.Width = 120;
			this.Units = new List<LadderUnit>();
			for (int y = 0; y < Rows; y++)
			{
				for (int x = 0; x < this.Width; x++)
				{
					LadderUnit unit = LadderUnit.Rand();
					unit.X = x;
					unit.Y = y;
					// About one unit in eight joins the rung below it.
					unit.HasVLine = y < Rows - 1 && random.Next(8) == 0;
					this.Units.Add(unit);
				}
			}
			this.Geometry = this.BuildGeometry();
		}

		/// <summary>The number of unit columns.</summary>
		public int Width { get; }

		/// <summary>The caret's place in units, 0 up to Width.</summary>
		public double Caret { get; private set; }

		public List<LadderUnit> Units { get; }

		/// <summary>The rails and units as filled shapes, from x 0 to Width * UnitWidth.</summary>
		public Geometry Geometry { get; }

		/// <summary>Moves the caret on; past the last column it starts again at the first.</summary>
		public void UpdateTick()
		{
			this.Caret = (this.Caret + Speed) % this.Width;
		}

		private Geometry BuildGeometry()
		{
			StreamGeometry shapes = new StreamGeometry() { FillRule = FillRule.Nonzero };
			this.group = new GeometryGroup() { FillRule = FillRule.Nonzero };
			this.group.Children.Add(shapes);
			using (this.ctx = shapes.Open())
			{
				this.AddRect(0, 0, Line * 2, Rows * UnitHeight);
				this.AddRect(this.Width * UnitWidth - Line * 2, 0, Line * 2, Rows * UnitHeight);
				foreach (LadderUnit unit in this.Units)
				{
					this.AddUnit(unit);
				}
			}
			this.group.Freeze();
			return this.group;
		}

		private void AddUnit(LadderUnit unit)
		{
			double x = unit.X * UnitWidth;
			double y = unit.Y * UnitHeight;
			double mid = y + UnitHeight * 0.65;
			this.AddText(unit.Text0, x + 6, y + 2);
			if (unit.E >= Enum_LadderUnit.LDWEQ && unit.E <= Enum_LadderUnit.LDFL)
			{
				// A compare box on the rung: the first operand above it, the operator and the
				// second operand inside.
				this.AddRect(x, mid, 6, Line);
				this.AddRect(x + UnitWidth - 6, mid, 6, Line);
				this.AddFrame(x + 6, mid - 9, UnitWidth - 12, 18);
				this.AddText(Operators[(unit.E - Enum_LadderUnit.LDWEQ) % 6] + " " + unit.Text1, x + 10, mid - 6);
			}
			else
			{
				double left = x + UnitWidth * 0.4;
				double right = x + UnitWidth * 0.6;
				double top = mid - UnitHeight * 0.2;
				double bottom = mid + UnitHeight * 0.2;
				this.AddRect(x, mid, left - x, Line);
				this.AddRect(right, mid, x + UnitWidth - right, Line);
				switch (unit.E)
				{
					case Enum_LadderUnit.INV:
						this.AddSlash(left, right, top, bottom);
						break;
					case Enum_LadderUnit.MEP:
						this.AddRect(left, mid, right - left, Line);
						this.AddArrow(x + UnitWidth / 2, top, bottom, true);
						break;
					case Enum_LadderUnit.MEF:
						this.AddRect(left, mid, right - left, Line);
						this.AddArrow(x + UnitWidth / 2, top, bottom, false);
						break;
					default:
						// A contact: two bars, with a slash when negated and an arrow on a pulse.
						this.AddRect(left, top, Line, bottom - top);
						this.AddRect(right - Line, top, Line, bottom - top);
						if (unit.E == Enum_LadderUnit.LDI || unit.E == Enum_LadderUnit.LDIIM)
							this.AddSlash(left + 3, right - 3, top, bottom);
						if (unit.E == Enum_LadderUnit.LDP || unit.E == Enum_LadderUnit.LDF)
							this.AddArrow(x + UnitWidth / 2, top, bottom, unit.E == Enum_LadderUnit.LDP);
						break;
				}
			}
			if (unit.HasVLine)
			{
				this.AddRect(x + UnitWidth - Line, mid, Line, UnitHeight);
			}
		}

		// Every shape goes clockwise, so that where shapes overlap the nonzero rule fills them.
		private void AddPolygon(params Point[] points)
		{
			this.ctx.BeginFigure(points[0], true, true);
			this.ctx.PolyLineTo(new List<Point>(points).GetRange(1, points.Length - 1), false, false);
		}

		private void AddRect(double x, double y, double width, double height)
		{
			this.AddPolygon(new Point(x, y), new Point(x + width, y), new Point(x + width, y + height), new Point(x, y + height));
		}

		private void AddFrame(double x, double y, double width, double height)
		{
			this.AddRect(x, y, width, Line);
			this.AddRect(x, y + height - Line, width, Line);
			this.AddRect(x, y, Line, height);
			this.AddRect(x + width - Line, y, Line, height);
		}

		private void AddSlash(double left, double right, double top, double bottom)
		{
			this.AddPolygon(new Point(left, bottom), new Point(right - Line, top), new Point(right, top), new Point(left + Line, bottom));
		}

		private void AddArrow(double x, double top, double bottom, bool up)
		{
			this.AddRect(x - Line / 2, top, Line, bottom - top);
			if (up)
				this.AddPolygon(new Point(x, top), new Point(x + 3, top + 5), new Point(x - 3, top + 5));
			else
				this.AddPolygon(new Point(x - 3, bottom - 5), new Point(x + 3, bottom - 5), new Point(x, bottom));
		}

		private void AddText(string text, double x, double y)
		{
			if (string.IsNullOrEmpty(text)) return;
			this.group.Children.Add(text.GetFormattedText(Font, FontSize, Brushes.White).BuildGeometry(new Point(x, y)));
		}
	}
}
