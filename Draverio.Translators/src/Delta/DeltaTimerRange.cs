namespace Draverio.Translators.Delta
{
	/// <summary>
	/// 台达计时器区间
	/// </summary>
	public class DeltaTimerRange
	{
		private Enum_DeltaTimer e;
		public Enum_DeltaTimer E
		{
			get { return e; }
		}

		private int start;
		public int Start
		{
			get { return start; }
		}

		private int count;
		public int Count
		{
			get { return count; }
		}

		/// <summary>
		/// The range is fixed at construction because the properties have no setters.
		/// </summary>
		public DeltaTimerRange(Enum_DeltaTimer _e, int _start, int _count)
		{
			e = _e;
			start = _start;
			count = _count;
		}

		/// <summary>
		/// A catalogue row: _first to _last inside, timing in _ms milliseconds (100, 10 or 1).
		/// </summary>
		public DeltaTimerRange(string _group, string _name, string _caption, int _first, int _last, ushort _min, ushort _max, int _ms)
			: this(_ms == 1 ? Enum_DeltaTimer.ms_1 : _ms == 10 ? Enum_DeltaTimer.ms_10 : Enum_DeltaTimer.ms_100, _first, _last - _first + 1)
		{
		}

		/// <summary>A note shown with the range.</summary>
		public string Tag { get; set; }
	}
}
