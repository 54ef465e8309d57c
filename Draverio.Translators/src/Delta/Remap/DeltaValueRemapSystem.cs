/*
 * Builds lookup tables that rewrite Delta operand strings for the target value system: range
 * remaps from the device's ranges, and single-operand points from system elements and from the
 * timers a project uses. Both constructors fill the tables in the same order and then sort them,
 * because GetRemapPoint and GetRemap binary-search those lists. Convert tries a point first, then
 * a range, and otherwise returns the operand unchanged. Timer gathering shares the existtimers set
 * and the three slot counters, which InitializeTimer resets before assignment.
 */
using Draverio.Common.Programs.Values;
using Draverio.Translators.Delta.Remap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Translators.Delta.Remap
{
	public class DeltaValueRemapSystem
	{
		public DeltaValueRemapSystem(ISPs.DeltaProject _project)
		{
			remaps = new List<DeltaValueRemap>();
			points = new List<DeltaValueRemapPoint>();
			existtimers = new HashSet<string>();
			InitializeCustomRegisters(_project.Device);
			InitializeSystemRegisters(_project.Device);
			InitializeTimer(_project);
			remaps.Sort();
			points.Sort();
		}
		public DeltaValueRemapSystem(Draverio.Translators.Delta.DVPs.DeltaProject _project)
		{
			remaps = new List<DeltaValueRemap>();
			points = new List<DeltaValueRemapPoint>();
			existtimers = new HashSet<string>();
			InitializeCustomRegisters(_project.Device);
			InitializeSystemRegisters(_project.Device);
			InitializeTimer(_project);
			remaps.Sort();
			points.Sort();
		}
		protected Enum_IValBaseType ConvertBaseType(Enum_DeltaValue edelta)
		{
			Enum_IValBaseType obj = 0;
			switch (edelta)
			{
				case Enum_DeltaValue.E:
					return Enum_IValBaseType.V;
				case Enum_DeltaValue.F:
					return Enum_IValBaseType.Z;
				case Enum_DeltaValue.I:
				case Enum_DeltaValue.P:
					return Enum_IValBaseType.P;
				default:
					if (Enum.TryParse(edelta.ToString(), out obj))
					{
						return obj;
					}
					return Enum_IValBaseType.NULL;
			}
		}
		protected void InitializeCustomRegisters(DeltaDevice dev)
		{
			foreach (DeltaRange item in dev.Ranges)
			{
				Enum_IValBaseType Bas = ConvertBaseType(item.Base);
				// Ranges whose kind has no target base type get no remap, so their operands only
				// convert through a point or stay as written.
				if (Bas != Enum_IValBaseType.NULL)
				{
					DeltaValueRemap remap = new DeltaValueRemap(item.Base, item.Start, item.Count, Bas, 0, item.Count);
					remaps.Add(remap);
				}
			}
		}
		protected void InitializeSystemRegisters(DeltaDevice dev)
		{
			foreach (DeltaSystemElement item in dev.SystemElements.Values)
			{
				// System elements without a Target are skipped.
				if (!string.IsNullOrEmpty(item.Target))
				{
					DeltaValue dv = new DeltaValue(item.Source);
					// The target string is resolved through the shared value system, and the point
					// maps the parsed source kind and index to that base and index.
					IValAna ana = Draverio.Common.App.VS.GetAna(item.Target);
					DeltaValueRemapPoint point = new DeltaValueRemapPoint(dv.E, dv.Index, ana.Bas.E, ana.Idx);
					points.Add(point);
				}
			}
		}
		/// <summary>
		/// Collects timers from both the inputs and the outputs of every network before assigning
		/// slots.
		/// </summary>
		protected void InitializeTimer(ISPs.DeltaProject _project)
		{
			n1ms = 0;
			n10ms = 0;
			n100ms = 0;
			foreach (var item in _project.Routines)
			{
				foreach (var net in item.Networks)
				{
					foreach (var unit2 in net.Inputs)
					{
						GatherExistTimer(unit2);
					}
					foreach (var unit in net.Outputs)
					{
						GatherExistTimer(unit);
					}
				}
			}
			InitializeTimerAfterGather(_project.Device);
		}
		/// <summary>
		/// This project type keeps all network parts in Units, so one loop covers them.
		/// </summary>
		protected void InitializeTimer(Draverio.Translators.Delta.DVPs.DeltaProject _project)
		{
			n1ms = 0;
			n10ms = 0;
			n100ms = 0;
			foreach (var item in _project.Routines)
			{
				foreach (var net in item.Networks)
				{
					foreach (var unit in net.Units)
					{
						GatherExistTimer(unit);
					}
				}
			}
			InitializeTimerAfterGather(_project.Device);

		}
		/// <summary>
		/// Every timer in a range gets a point, grouped by resolution. The first 16 of each
		/// resolution take fast timers: 1 ms from 240, 10 ms from 200, 100 ms from 0. Later timers
		/// fall back to 1000 plus their index.
		/// </summary>
		protected void InitializeTimerAfterGather(DeltaDevice dev)
		{
			List<DeltaValue> list = new List<DeltaValue>();
			// The set holds every string starting with T, so each is parsed and only those whose
			// kind is T are kept.
			foreach (var item in existtimers)
			{
				DeltaValue dv = new DeltaValue(item);
				if (dv.E == Enum_DeltaValue.T)
				{
					list.Add(dv);
				}
			}
			// Sorting by index hands the fast slots to the lowest-numbered timers. For example,
			// the third 10 ms timer in index order gets timer 202.
			list.Sort((DeltaValue v0, DeltaValue v1) => v0.Index.CompareTo(v1.Index));
			foreach (var timer in list)
			{
				// There is no break after a match, so a timer inside several ranges gets a point
				// from each of them; a timer inside none gets no point.
				foreach (var range in dev.TimerRanges)
				{
					if (timer.Index < range.Start || timer.Index >= range.Start + range.Count)
					{
						continue;
					}
					switch (range.E)
					{
						case Enum_DeltaTimer.ms_1:
							if (n1ms < 16)
							{
								points.Add(new DeltaValueRemapPoint(Enum_DeltaValue.T, timer.Index, Enum_IValBaseType.T, 240 + n1ms++));
							}
							else
							{
								// Example: if this is the seventeenth 1 ms timer and its index is
								// 5, it maps to 1005.
								points.Add(new DeltaValueRemapPoint(Enum_DeltaValue.T, timer.Index, Enum_IValBaseType.T, 1000 + timer.Index));
							}
							break;
						case Enum_DeltaTimer.ms_10:
							if (n10ms < 16)
							{
								points.Add(new DeltaValueRemapPoint(Enum_DeltaValue.T, timer.Index, Enum_IValBaseType.T, 200 + n10ms++)); 
							}
							else
							{
								points.Add(new DeltaValueRemapPoint(Enum_DeltaValue.T, timer.Index, Enum_IValBaseType.T, 1000 + timer.Index));
							}
							break;
						case Enum_DeltaTimer.ms_100:
							if (n100ms < 16)
							{
								points.Add(new DeltaValueRemapPoint(Enum_DeltaValue.T, timer.Index, Enum_IValBaseType.T, n100ms++));
							}
							else
							{
								points.Add(new DeltaValueRemapPoint(Enum_DeltaValue.T, timer.Index, Enum_IValBaseType.T, 1000 + timer.Index));
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// Grids are walked recursively; for rects, every input and output starting with T in
		/// either case is collected, and other unit kinds add nothing.
		/// </summary>
		protected void GatherExistTimer(ISPs.DeltaUnit unit)
		{
			if (unit is ISPs.DeltaGrid)
			{
				foreach (var item in ((ISPs.DeltaGrid)unit).Items)
				{
					GatherExistTimer(item);
				}
				return;
			}
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect dr = (ISPs.DeltaRect)unit;
				foreach (var input in dr.Inputs)
				{
					// The set compares exact strings, so T5 and t5 are kept as two entries.
					if (input.StartsWith("T", StringComparison.CurrentCultureIgnoreCase) && !existtimers.Contains(input))
					{
						existtimers.Add(input);
					}
				}
				foreach (var output in dr.Outputs)
				{
					if (output.StartsWith("T", StringComparison.CurrentCultureIgnoreCase) && !existtimers.Contains(output))
					{
						existtimers.Add(output);
					}
				}
				return;
			}
		}
		/// <summary>
		/// Items of this unit type are plain strings, so no recursion is needed.
		/// </summary>
		protected void GatherExistTimer(DVPs.DeltaUnit unit)
		{
			foreach (var item in unit.Items)
			{
				if (item.StartsWith("T", StringComparison.CurrentCultureIgnoreCase) && !existtimers.Contains(item))
				{
					existtimers.Add(item);
				}
			}
		}
		
		/// <summary>
		/// The search keeps the inclusive window f0..f1, drops the middle index after each miss and
		/// stops when at most two candidates remain, then checks both ends. Example: with five
		/// points, f=2 compares greater, so f1=1 and the loop ends with 0 and 1 checked. An empty
		/// list gives f1=-1 and returns null. The sorted order of points must agree with CompareTo
		/// against a DeltaValue.
		/// </summary>
		public DeltaValueRemapPoint GetRemapPoint(string _v)
		{
			DeltaValue dv = new DeltaValue(_v);
			int f0 = 0, f1 = points.Count() - 1;
			while (f1 - f0 > 1)
			{
				int f = (f0 + f1) >> 1;
				var p = points[f];
				int c = p.CompareTo(dv);
				if (c == 0)
				{
					return p;
				}
				else if (c > 0)
				{
					f1 = f - 1;
				}
				else if (c < 0)
				{
					f0 = f + 1;
				}
			}
			{
				if (f0 >= 0 && f0 < points.Count())
				{
					var p0 = points[f0];
					if (p0.CompareTo(dv) == 0)
					{
						return p0;
					}
				}
				if (f1 >= 0 && f1 < points.Count())
				{
					var p1 = points[f1];
					if (p1.CompareTo(dv) == 0)
					{
						return p1;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// The same search as GetRemapPoint, run over the range remaps; a match is whatever
		/// DeltaValueRemap.CompareTo reports as 0.
		/// </summary>
		public DeltaValueRemap GetRemap(string _v)
		{
			DeltaValue dv = new DeltaValue(_v);
			int f0 = 0, f1 = remaps.Count() - 1;
			while (f1 - f0 > 1)
			{
				int f = (f0 + f1) >> 1;
				var p = remaps[f];
				int c = p.CompareTo(dv);
				if (c == 0)
				{
					return p;
				}
				else if (c > 0)
				{
					f1 = f - 1;
				}
				else if (c < 0)
				{
					f0 = f + 1;
				}
			}
			{
				if (f0 >= 0 && f0 < remaps.Count())
				{
					var p0 = remaps[f0];
					if (p0.CompareTo(dv) == 0)
					{
						return p0;
					}
				}
				if (f1 >= 0 && f1 < remaps.Count())
				{
					var p1 = remaps[f1];
					if (p1.CompareTo(dv) == 0)
					{
						return p1;
					}
				}
			}
			return null;
		}
		public string Convert(string _v)
		{
			DeltaValue dv = new DeltaValue(_v);
			// Points are tried first, so a system element or timer point overrides a range that
			// also covers the operand.
			DeltaValueRemapPoint drp = GetRemapPoint(_v);
			if (drp != null)
			{
				return drp.Convert(dv);
			}
			DeltaValueRemap dr = GetRemap(_v);
			if (dr != null)
			{
				return dr.Convert(dv);
			}
			return _v;
		}
		public string Convert(string _v, Enum_IValDataType _dat)
		{
			DeltaValue dv = new DeltaValue(_v);
			DeltaValueRemapPoint drp = GetRemapPoint(_v);
			if (drp != null)
			{
				return drp.Convert(dv, _dat);
			}
			DeltaValueRemap dr = GetRemap(_v);
			if (dr != null)
			{
				return dr.Convert(dv, _dat);
			}
			return _v;
		}

		/// <summary>
		/// K and H constants are joined as two 16-bit halves, the first the low word and the second
		/// the high word; for example, values 1 and 2 give K131073, and 0x10 with 1 gives H10010.
		/// Other kinds convert only the first operand.
		/// </summary>
		public string Convert(string _v0, string _v1, Enum_IValDataType _dat)
		{
			DeltaValue v0 = new DeltaValue(_v0);
			DeltaValue v1 = new DeltaValue(_v1);
			switch (v0.E)
			{
				case Enum_DeltaValue.K:
					return string.Format("K{0}", v0.Value + (v1.Value << 16));
				case Enum_DeltaValue.H:
					return string.Format("H{0:X}", v0.Value + (v1.Value << 16));
			}
			return Convert(_v0 , _dat);
		}
		private List<DeltaValueRemap> remaps;
		private List<DeltaValueRemapPoint> points;
		private HashSet<string> existtimers;
		/// <summary>
		/// Counts of fast timer slots handed out per resolution; each stops growing at 16.
		/// </summary>
		private int n1ms;
		private int n10ms;
		private int n100ms;
	}
}
