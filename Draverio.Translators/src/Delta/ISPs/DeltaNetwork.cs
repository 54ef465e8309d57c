using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Translators.Delta.ISPs
{
	/// <summary>
	/// A ladder network: the input blocks placed side by side and the output blocks stacked after
	/// them.
	/// </summary>
	public class DeltaNetwork
	{
		private List<DeltaUnit> inputs = new List<DeltaUnit>();
		private List<DeltaUnit> outputs = new List<DeltaUnit>();

		public DeltaNetwork(DeltaRoutine _parent)
		{
			Parent = _parent;
		}

		public DeltaRoutine Parent { get; private set; }
		public IList<DeltaUnit> Inputs { get { return inputs; } }
		public IList<DeltaUnit> Outputs { get { return outputs; } }

		/// <summary>
		/// Each child named after a unit kind (LD=X0, OUT=Y0, RECT_IN=MOV K1 D0) is one unit; a
		/// child block holds one row a child. Outputs, boxes with outputs and output blocks go to
		/// Outputs, all else to Inputs. END and EMPTY add nothing.
		/// </summary>
		public void Load(DeltaDMLElement de)
		{
			foreach (var item in de.Items)
			{
				DeltaUnit unit = Parse(item);
				if (unit == null)
					continue;
				switch (unit.E)
				{
					case Enum_DeltaUnit.OUT:
					case Enum_DeltaUnit.SET:
					case Enum_DeltaUnit.RST:
					case Enum_DeltaUnit.RECT_OUT:
					case Enum_DeltaUnit.COMBINE_OUT:
					case Enum_DeltaUnit.Call:
					case Enum_DeltaUnit.LCall2:
					case Enum_DeltaUnit.MCAL:
						outputs.Add(unit);
						break;
					default:
						inputs.Add(unit);
						break;
				}
			}
		}

		protected static DeltaUnit Parse(DeltaDMLElement item)
		{
			string kind = item.Items.Count > 0 && item.Name.EndsWith("_START") ? item.Name.Substring(0, item.Name.Length - 6) : item.Name;
			Enum_DeltaUnit e;
			if (!Enum.TryParse(kind, out e) || e == Enum_DeltaUnit.END || e == Enum_DeltaUnit.EMPTY)
				return null;
			if (item.Items.Count > 0)
			{
				DeltaLogicUnit grid = e == Enum_DeltaUnit.COMBINE_OUT ? new DeltaLogicOutputUnit() : new DeltaLogicBranchUnit();
				grid.E = e;
				foreach (var row in item.Items)
					grid.Rows.Add(row.Items.Count > 0 ? row.Items.Select(Parse).Where(u => u != null).ToList() : new List<DeltaUnit> { Parse(row) }.Where(u => u != null).ToList());
				return grid;
			}
			string[] words = (item.Value ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (e == Enum_DeltaUnit.RECT_IN || e == Enum_DeltaUnit.RECT_OUT)
			{
				DeltaRect rect = new DeltaRect { E = e, InstName = words.FirstOrDefault() ?? string.Empty };
				foreach (var w in words.Skip(1))
					(e == Enum_DeltaUnit.RECT_OUT ? rect.Outputs : rect.Inputs).Add(w);
				return rect;
			}
			return new DeltaUnit { E = e, DevName = words.FirstOrDefault() };
		}
	}
}
