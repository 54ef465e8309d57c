namespace Draverio.Translators.Delta
{
	/// <summary>
	/// 台达计数器区间
	/// </summary>
	public class DeltaCounterRange
	{
		private Enum_DeltaCounter e;
		public Enum_DeltaCounter E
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
		public DeltaCounterRange(Enum_DeltaCounter _e, int _start, int _count)
		{
			e = _e;
			start = _start;
			count = _count;
		}

		/// <summary>
		/// A catalogue row: _first to _last inside, _kind the Enum_DeltaCounter value.
		/// </summary>
		public DeltaCounterRange(string _group, string _name, string _caption, int _first, int _last, ushort _min, ushort _max, int _kind)
			: this((Enum_DeltaCounter)_kind, _first, _last - _first + 1)
		{
		}
	}
}
