namespace Draverio.Translators.Delta
{
	/// <summary>
	/// 台达元件区间
	/// </summary>
	public class DeltaRange
	{
		private Enum_DeltaValue bas;
		public Enum_DeltaValue Base
		{
			get { return bas; }
			set { bas = value; }
		}

		private bool issystem;
		public bool IsSystem
		{
			get { return issystem; }
			set { issystem = value; }
		}

		/// <summary>
		/// Start and Count describe the half-open index span [Start, Start + Count).
		/// </summary>
		private int start;
		public int Start
		{
			get { return start; }
			set { start = value; }
		}

		private int count;
		public int Count
		{
			get { return count; }
			set { count = value; }
		}

		public DeltaRange(Enum_DeltaValue _bas, int _start, int _count)
		{
			bas = _bas;
			start = _start;
			count = _count;
		}

		/// <summary>
		/// A catalogue row: the device letter leads _name ("D", "N0"); _first to _last are both
		/// inside. The group, caption and value bounds are not kept.
		/// </summary>
		public DeltaRange(string _group, string _name, string _caption, int _first, int _last, ushort _min, ushort _max)
			: this(DeltaValueLetter(_name), _first, _last - _first + 1)
		{
		}

		internal static Enum_DeltaValue DeltaValueLetter(string _name)
		{
			Enum_DeltaValue e;
			System.Enum.TryParse(_name.Substring(0, 1), out e);
			return e;
		}
	}
}
