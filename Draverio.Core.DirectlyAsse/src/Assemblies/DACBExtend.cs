/*
 * Stands in for a compare-and-branch on zero. A register and a target label become a CMP against
 * #0 followed by BEQ for CBZ or BNE for CBNZ. ToString renders the pair as two text lines.
 * GetThumbs yields the same pair as separate DAThumb entries through IDAThumbCollection, and
 * GetOccupiedSize reports a fixed 8 for the pair.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// cbz/cbnz的替代品
	/// </summary>
	public class DACBExtend : DAThumb , IDAThumbCollection
	{
		public DACBExtend(Enum_DAThumb _e, string _register , string _targetlabel) : base(_e, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
			register = _register;
			targetlabel = _targetlabel;
			// Operands is reset so it holds exactly two entries: the register first, then the
			// label.
			Operands.Clear();
			Operands.Add(register);
			Operands.Add(targetlabel);
		}
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CMP");
			sb.Append(" ");
			sb.Append(register);
			sb.Append(",#0");
			sb.Append("\n");
			if (E == Enum_DAThumb.CBZ) sb.Append("BEQ ");
			if (E == Enum_DAThumb.CBNZ) sb.Append("BNE ");
			sb.Append(targetlabel);
			return sb.ToString();
		}
		private string register;
		/// <summary>
		/// 目标寄存器
		/// </summary>
		public string Register { get { return register; } }

		private string targetlabel;
		/// <summary>
		/// 目标标签
		/// </summary>
		public string TargetLabel { get { return targetlabel; } }

		/// <summary>
		/// 取得占用空间
		/// </summary>
		/// <returns></returns>
		public override int GetOccupiedSize()
		{
			// Fixed for the CMP plus branch pair; it does not depend on the register or label
			// text.
			return 8;
		}

		public IEnumerable<DAThumb> GetThumbs()
		{
			var ths = new List<DAThumb>();
			var th = new DAThumb(Enum_DAThumb.CMP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			th.Operands.Add(register);
			th.Operands.Add("#0");
			ths.Add(th);
			// Any E other than CBZ or CBNZ yields only the CMP entry, and ToString likewise adds
			// no branch mnemonic before the label.
			if (E == Enum_DAThumb.CBZ)
			{
				th = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.EQ);
				th.Operands.Add(targetlabel);
				ths.Add(th);
			}
			if (E == Enum_DAThumb.CBNZ)
			{
				th = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.NE);
				th.Operands.Add(targetlabel);
				ths.Add(th);
			}
			return ths;
		}
	}
}
