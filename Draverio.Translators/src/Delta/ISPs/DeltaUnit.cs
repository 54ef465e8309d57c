using System.Collections.Generic;
using System.Linq;

namespace Draverio.Translators.Delta.ISPs
{
	/// <summary>
	/// One element of a ladder network: a contact, coil or line of one cell, named by its kind and
	/// device.
	/// </summary>
	public class DeltaUnit
	{
		public Enum_DeltaUnit E { get; set; }
		/// <summary>The device of a contact, coil or call, such as X0 or P1.</summary>
		public string DevName { get; set; }
		public virtual int Width { get { return 1; } }
		public virtual int Height { get { return 1; } }
		/// <summary>The unit as one instruction-list word: its kind and device.</summary>
		public virtual string Symbol
		{
			get { return string.IsNullOrEmpty(DevName) ? E.ToString() : string.Format("{0} {1}", E, DevName); }
		}
	}

	/// <summary>
	/// An instruction box: its mnemonic, input operands and output operands.
	/// </summary>
	public class DeltaRect : DeltaUnit
	{
		private List<string> inputs = new List<string>();
		private List<string> outputs = new List<string>();

		public string InstName { get; set; }
		public IList<string> Inputs { get { return inputs; } }
		public IList<string> Outputs { get { return outputs; } }
		public override int Height { get { return System.Math.Max(1, System.Math.Max(inputs.Count, outputs.Count)); } }
		public override string Symbol { get { return InstName; } }
	}

	/// <summary>
	/// Units in rows: each row runs left to right, and the rows stand in parallel one under the
	/// other.
	/// </summary>
	public class DeltaGrid : DeltaUnit
	{
		private List<List<DeltaUnit>> rows = new List<List<DeltaUnit>>();

		public IList<List<DeltaUnit>> Rows { get { return rows; } }
		/// <summary>Every unit of every row.</summary>
		public IEnumerable<DeltaUnit> Items { get { return rows.SelectMany(r => r); } }
		public IEnumerable<IEnumerable<DeltaUnit>> Grid() { return rows; }
		/// <summary>As wide as the widest row.</summary>
		public override int Width { get { return rows.Count == 0 ? 0 : rows.Max(r => r.Sum(u => u.Width)); } }
		public override int Height { get { return rows.Sum(r => r.Count == 0 ? 0 : r.Max(u => u.Height)); } }
	}

	/// <summary>
	/// A logic block of a network: its branch (input) or output grid.
	/// </summary>
	public class DeltaLogicUnit : DeltaGrid
	{
	}
}
