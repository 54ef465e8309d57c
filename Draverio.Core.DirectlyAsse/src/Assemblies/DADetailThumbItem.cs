/*
 * Base of the parsed operand kinds and home of Parse, which turns one operand string into a
 * register, immediate, address, register list or quoted string. Parse returns null for empty or
 * unrecognised text. Checks run in a fixed order: pc, lr and sp first (mapped to R15, R14 and
 * R13), then the letter prefixes r, s, f, d and q followed by an integer, then # immediates. After
 * those come bracketed addresses and braced lists, which recurse into Parse for their parts, and
 * finally double-quoted strings.
 */
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// DAThumbs的一个操作数
	/// 可以是非法情形的（也许把它当做一个标签？）
	/// 立即值、寄存器、内存地址
	/// </summary>
	public abstract class DADetailThumbItem
	{
		/// <summary>
		/// 字符转这个
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static DADetailThumbItem Parse(string text)
		{
			// i and u serve only as out targets for the TryParse calls below.
			var i = 0;
			var u = 0U;
			if (string.IsNullOrEmpty(text)) return null;
			text = text.Trim();
			if(text.Equals("pc" , StringComparison.CurrentCultureIgnoreCase))
				return new DADetailThumbRegister(Enum_DADetailThumbRegister.R, 15);
			if (text.Equals("lr", StringComparison.CurrentCultureIgnoreCase))
				return new DADetailThumbRegister(Enum_DADetailThumbRegister.R, 14);
			if (text.Equals("sp", StringComparison.CurrentCultureIgnoreCase))
				return new DADetailThumbRegister(Enum_DADetailThumbRegister.R, 13);
			// Prefix letters match case-insensitively and the rest must parse as an int, so R3 and
			// r3 both become register R with index 3.
			if (text.StartsWith("r", StringComparison.CurrentCultureIgnoreCase) && 
				int.TryParse(text.SafeSub(1), out i))
				return new DADetailThumbRegister(Enum_DADetailThumbRegister.R, i);
			if (text.StartsWith("s", StringComparison.CurrentCultureIgnoreCase) &&
				int.TryParse(text.SafeSub(1), out i))
				return new DADetailThumbRegister(Enum_DADetailThumbRegister.S, i);
			if (text.StartsWith("f", StringComparison.CurrentCultureIgnoreCase) &&
				int.TryParse(text.SafeSub(1), out i))
				return new DADetailThumbRegister(Enum_DADetailThumbRegister.F, i);
			if (text.StartsWith("d", StringComparison.CurrentCultureIgnoreCase) &&
				int.TryParse(text.SafeSub(1), out i))
				return new DADetailThumbRegister(Enum_DADetailThumbRegister.D, i);
			if (text.StartsWith("q", StringComparison.CurrentCultureIgnoreCase) &&
				int.TryParse(text.SafeSub(1), out i))
				return new DADetailThumbRegister(Enum_DADetailThumbRegister.Q, i);
			// Signed parsing is tried first so #-4 keeps its sign. The uint retry accepts values
			// above int.MaxValue and casts them, so #4294967295 is stored as -1.
			if (text.StartsWith("#") &&
				int.TryParse(text.SafeSub(1), out i))
				return new DADetailThumbImmediate(i);
			if (text.StartsWith("#") &&
				uint.TryParse(text.SafeSub(1), out u))
				return new DADetailThumbImmediate((int)u);
			if (text.StartsWith("[") && text.EndsWith("]"))
			{
				// The first comma splits the inside of the brackets: text before it is parsed as
				// the base, text after it as the offset.
				var ps = text.IndexOf(',');
				DADetailThumbItem dti;
				if (ps >= 0)
				{
					var bas = Parse(text.SafeSubE(1, ps - 1));
					dti = Parse(text.SafeSubE(ps + 1, text.Length - 2));
					// An offset that fails to parse is replaced by #0, while a base that fails
					// stays null.
					if (dti == null) dti = new DADetailThumbImmediate(0);
					return new DADetailThumbAddress(bas, dti);
				}
				// With no comma the whole inside is the base and the offset is #0, so [r6] reads
				// as [R6, #0].
				var bas2 = Parse(text.SafeSubE(1, text.Length - 2));
				var ofs2 = new DADetailThumbImmediate(0);
				return new DADetailThumbAddress(bas2, ofs2);
			}
			if (text.StartsWith("{") && text.EndsWith("}"))
			{
				// Every comma splits an entry and each entry is parsed on its own. An entry that
				// is not a single register, such as the range r4-r7, is stored as null by the as
				// cast.
				var ss = text.SafeSub(1, text.Length - 2).Split(',');
				var rst = new DADetailThumbRegisterCollection();
				foreach (var s in ss)
					rst.Items.Add(Parse(s) as DADetailThumbRegister);
				return rst;
			}
			if (text.StartsWith("\"") && text.EndsWith("\""))
			{
				return new DADetailThumbString(text.SafeSub(1, text.Length - 2));
			}
			// Anything matching none of the forms above, such as a plain label name like loop,
			// yields null.
			return null;
		}
	}
}
