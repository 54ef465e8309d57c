namespace Draverio.Startup
{
	using Draverio.Startup.Unit;
	using System.Collections.Generic;

	/// <summary>
	/// The splash animation's state: a strip of Width ladder columns, each UnitWidth pixels wide,
	/// that the caret sweeps across. Each column the caret enters gets a new random ladder unit.
	/// </summary>
	public class StartupCore
	{
		public const double UnitWidth = 40;
		public const double CaretStep = 0.1;

		private double caret;
		private readonly List<LadderUnit> units = new List<LadderUnit>();

		public StartupCore(int width = 32)
		{
			this.Width = width;
			for (int x = 0; x < width; x++)
				this.units.Add(NewUnit(x));
		}

		public int Width { get; }
		public double Caret => this.caret;
		public IList<LadderUnit> Units => this.units;

		private static LadderUnit NewUnit(int x)
		{
			LadderUnit unit = LadderUnit.Rand();
			unit.X = x;
			return unit;
		}

		/// <summary>
		/// Moves the caret one step, wrapping at the end of the strip, and renews the column it
		/// has just entered.
		/// </summary>
		public void UpdateTick()
		{
			int before = (int)this.caret;
			this.caret += CaretStep;
			if (this.caret >= this.Width)
				this.caret -= this.Width;
			int after = (int)this.caret;
			if (after != before)
				this.units[after] = NewUnit(after);
		}
	}
}
