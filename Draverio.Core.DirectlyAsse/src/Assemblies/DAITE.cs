/*
 * An ITE instruction bundled with a then instruction and an else instruction. ToString prints the
 * ITE line and then each branch that is set. GetOccupiedSize sums the ITE's own size and the sizes
 * of any set branches. GetThumbs flattens everything into a plain DAThumb copy of this ITE
 * followed by the then and else entries, in that order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// If..Then..Else
	/// </summary>
	public class DAITE : DAThumb , IDAThumbCollection
	{
		public DAITE() : base(Enum_DAThumb.ITE, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append(base.ToString());
			sb.Append("\n");
			if(thumbthen != null)
			{
				sb.Append(thumbthen);
				sb.Append("\n");
			}
			if(thumbelse != null)
			{
				sb.Append(thumbelse);
				sb.Append("\n");
			}
			return sb.ToString();
		}
		private DAThumb thumbthen;
		/// <summary>
		/// 这立刻执行的子ASM
		/// </summary>
		public DAThumb ThumbThen { get { return thumbthen; } set { thumbthen = value; } }
		private DAThumb thumbelse;
		/// <summary>
		/// 这不立刻执行的子ASM
		/// </summary>
		public DAThumb ThumbElse { get { return thumbelse; } set { thumbelse = value; } }
		/// <summary>
		/// 取得乘员大小
		/// </summary>
		/// <returns></returns>
		public override int GetOccupiedSize()
		{
			// Unset branches add nothing, so an ITE with only ThumbThen set is sized as the ITE
			// plus one instruction.
			var rst = base.GetOccupiedSize();
			if (thumbthen != null)
				rst += thumbthen.GetOccupiedSize();
			if (thumbelse != null)
				rst += thumbelse.GetOccupiedSize();
			return rst;
		}

		public IEnumerable<DAThumb> GetThumbs()
		{
			// Both branch slots are always present in the result, as null when unset.
			return new List<DAThumb>() { new DAThumb(this), thumbthen, thumbelse };
		}
	}
}
