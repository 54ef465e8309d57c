/*
 * A memory-address operand made of a base item and an offset item, printed in bracket form, e.g.
 * [R6, #4].
 */
namespace Draverio.Core.DirectlyAsse.Assemblies
{
	public class DADetailThumbAddress : DADetailThumbItem
	{
		public DADetailThumbAddress(DADetailThumbItem _bas , DADetailThumbItem _ofs)
		{
			bas = _bas;
			ofs = _ofs;
		}

		public override string ToString()
		{
			// Parse always supplies an offset (#0 when the text had none), so the offset slot is
			// filled even for [r6]; a base that failed to parse prints empty.
			return string.Format("[{0}, {1}]" , bas , ofs);
		}

		private DADetailThumbItem bas;
		public DADetailThumbItem Bas { get { return bas; } }
		private DADetailThumbItem ofs;
		public DADetailThumbItem Ofs { get { return ofs; } }
	}
}
