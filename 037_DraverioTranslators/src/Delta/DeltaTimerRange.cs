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
	}
}
