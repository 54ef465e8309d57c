using System.Collections.Generic;
using Draverio.Common.Programs.Values;

namespace Draverio.Translators.Delta
{
	/// <summary>
	/// 台達PLC等级
	/// </summary>
	public partial class DeltaDevice
	{
		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="_name">等级名</param>
		public DeltaDevice(string _name)
		{
			// All collections start empty so the getters never return null.
			name = _name;
			ranges = new List<DeltaRange>();
			timerranges = new List<DeltaTimerRange>();
			counterranges = new List<DeltaCounterRange>();
			systemelements = new Dictionary<string, DeltaSystemElement>();
		}

		/// <summary>
		/// A catalogue model; a null list adds nothing. A later system element with the same
		/// register replaces an earlier one.
		/// </summary>
		public DeltaDevice(string _name, List<DeltaRange> _ranges, List<DeltaSystemElement> _systems, List<DeltaTimerRange> _timers, List<DeltaCounterRange> _counters)
			: this(_name)
		{
			if (_ranges != null) ranges.AddRange(_ranges);
			if (_timers != null) timerranges.AddRange(_timers);
			if (_counters != null) counterranges.AddRange(_counters);
			if (_systems != null)
				foreach (var item in _systems)
					systemelements[item.Source] = item;
		}

		/// <summary>
		/// 转换到字符串
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// 等级名
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// 元件区间
		/// </summary>
		public IList<DeltaRange> Ranges
		{
			get { return ranges; }
		}

		/// <summary>
		/// 系统元件
		/// </summary>
		public Dictionary<string, DeltaSystemElement> SystemElements
		{
			get { return systemelements; }
		}

		/// <summary>
		/// 计时器区间
		/// </summary>
		public IList<DeltaTimerRange> TimerRanges
		{
			get { return timerranges; }
		}

		/// <summary>
		/// 计数器区间
		/// </summary>
		public IList<DeltaCounterRange> CounterRanges
		{
			get { return counterranges; }
		}

		/// <summary>
		/// 克隆
		/// </summary>
		/// <param name="_newname">新等级名</param>
		/// <returns></returns>
		public DeltaDevice Clone(string _newname)
		{
			// The clone shares the same system element dictionary, so edits through either device
			// show in both.
			DeltaDevice ret = new DeltaDevice(_newname);

			ret.systemelements = systemelements;

			// Ranges are copied into new lists, but each range object is shared with the source
			// device.
			foreach (var range in ranges)
				ret.Ranges.Add(range);

			foreach (var range in timerranges)
				ret.TimerRanges.Add(range);

			foreach (var range in counterranges)
				ret.CounterRanges.Add(range);

			return ret;
		}
	}
}
