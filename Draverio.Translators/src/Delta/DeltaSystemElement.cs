namespace Draverio.Translators.Delta
{
	/// <summary>
	/// 台达系统元件
	/// </summary>
	public class DeltaSystemElement
	{
		/// <summary>
		/// 原
		/// </summary>
		private string source;
		/// <summary>
		/// Source is the element name in the source program and Target is the name written in its
		/// place.
		/// </summary>
		public string Source
		{
			get { return source; }
			set { source = value; }
		}
		/// <summary>
		/// 目标
		/// </summary>
		private string target;
		public string Target
		{
			get { return target; }
			set { target = value; }
		}
		/// <summary>
		/// 注解
		/// </summary>
		private string comment;
		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="_source">原</param>
		/// <param name="_target">目标</param>
		public DeltaSystemElement(string _source, string _target)
		{
			// Comment is left null until set.
			source = _source;
			target = _target;
		}

		/// <summary>
		/// A catalogue row: the register D_address described by _comment, with no target.
		/// </summary>
		public DeltaSystemElement(string _comment, int _address)
			: this("D" + _address, null)
		{
			comment = _comment;
		}

		/// <summary>The number of registers the element spans beyond its first.</summary>
		public int Weight { get; set; }
	}
}
