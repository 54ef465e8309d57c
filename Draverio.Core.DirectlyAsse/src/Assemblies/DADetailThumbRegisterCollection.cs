/*
 * A braced register list such as {r4,r7}, filled by Parse through the mutable Items list and
 * printed back in brace form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 寄存器集，{r4,r7}
	/// </summary>
	public class DADetailThumbRegisterCollection : DADetailThumbItem
	{
		public IList<DADetailThumbRegister> Items { get { return items; } }
		public override string ToString()
		{
			var sb = new StringBuilder();
			foreach (var item in items)
			{
				// The first item opens the brace and later ones are preceded by commas; an empty
				// list prints only the closing brace.
				sb.Append(sb.Length == 0 ? "{" : ",");
				sb.Append(item);
			}
			sb.Append("}");
			return sb.ToString();
		}

		private List<DADetailThumbRegister> items = new List<DADetailThumbRegister>();
	}
}
