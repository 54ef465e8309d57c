/*
 * Detailed-operand form of a label-targeted instruction. It keeps source index, target index,
 * memory span and span capacity next to the parsed operands inherited from DADetailThumb. When
 * built from a DALabelTargeted, these four values are copied over. Otherwise, as with the enum
 * constructor, they start at -1, -1, 0 and 130.
 */
namespace Draverio.Core.DirectlyAsse.Assemblies
{
	public class DADetailLabelTargeted : DADetailThumb
	{
		public DADetailLabelTargeted(Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None) : base(_e, _enumsize, _enumcond)
		{
			// Same starting values that DALabelTargeted uses: indexes at -1, span 0, capacity 130.
			sourceindex = -1;
			targetindex = -1;
			memoryspan = 0;
			spancapacity = 130;
		}

		public DADetailLabelTargeted(DAThumb _that) : base(_that)
		{
			// Any other DAThumb skips the copy and gets the defaults below.
			if(_that is DALabelTargeted)
			{
				var dlt = (DALabelTargeted)_that;
				sourceindex = dlt.SourceIndex;
				targetindex = dlt.TargetIndex;
				memoryspan = dlt.MemorySpan;
				spancapacity = dlt.SpanCapacity;
				return;
			}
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
