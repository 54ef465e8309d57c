/*
 * A DAThumb that also records a source index, target index, memory span and span capacity, all
 * settable. Both constructors start them at -1, -1, 0 and 130. DADetailLabelTargeted copies these
 * four values when it wraps one.
 */
namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 带地址标签的
	/// </summary>
	public class DALabelTargeted : DAThumb
	{
		public DALabelTargeted(Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None) : base(_e, _enumsize, _enumcond)
		{
			sourceindex = -1;
			targetindex = -1;
			memoryspan = 0;
			spancapacity = 130;
		}

		public DALabelTargeted(DAThumb _that) : base(_that)
		{
			// Copying from another DALabelTargeted does not carry these four fields over; they are
			// reset to the defaults.
			sourceindex = -1;
			targetindex = -1;
			memoryspan = 0;
			spancapacity = 130;
		}

		private int sourceindex;
		/// <summary>
		/// 来源索引
		/// </summary>
		public int SourceIndex { get { return sourceindex; } set { sourceindex = value; } }
		private int targetindex;
		/// <summary>
		/// 目标索引
		/// </summary>
		public int TargetIndex { get { return targetindex; } set { targetindex = value; } }
		private int memoryspan;
		/// <summary>
		/// 内存占用
		/// </summary>
		public int MemorySpan { get { return memoryspan; } set { memoryspan = value; } }
		private int spancapacity;
		/// <summary>
		/// 偏移值容量
		/// </summary>
		public int SpanCapacity { get { return spancapacity; } set { spancapacity = value; } }
	}
}
