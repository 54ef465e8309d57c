/*
 * An IT instruction bundled with the single instruction it governs. ToString prints the IT line
 * followed by the governed instruction. GetOccupiedSize adds the governed instruction's size to
 * the IT's own. GetThumbs flattens the pair into a plain DAThumb copy of this IT followed by
 * ThumbThen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// If..Then
	/// </summary>
	public class DAIT : DAThumb , IDAThumbCollection
	{
		public DAIT() : base(Enum_DAThumb.IT, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append(base.ToString());
			sb.Append("\n");
			if (thumbthen != null)
			{
				sb.Append(thumbthen);
				sb.Append("\n");
			}
			return sb.ToString();
		}
		private DAThumb thumbthen;
		/// <summary>
		/// 这立刻执行的子ASM
		/// </summary>
		public DAThumb ThumbThen { get { return thumbthen; } set { thumbthen = value; } }
		/// <summary>
		/// 取得乘员大小
		/// </summary>
		/// <returns></returns>
		public override int GetOccupiedSize()
		{
			var rst = base.GetOccupiedSize();
			if (thumbthen != null)
				rst += thumbthen.GetOccupiedSize();
			return rst;
		}

		public IEnumerable<DAThumb> GetThumbs()
		{
			// new DAThumb(this) yields a plain DAThumb rather than this composite; ThumbThen is
			// included in the list even when null.
			return new List<DAThumb>() { new DAThumb(this), thumbthen };
		}
	}
}
