/*
 * Immutable event data pairing an Enum_MTendencyCoreEvent kind with an integer, both fixed at
 * construction and read-only.
 */
using System;

namespace Draverio.Common.UI.Tendencies
{
	public class MTendencyCoreEventArgs : EventArgs
	{
		private Enum_MTendencyCoreEvent e;
		private int i;

		public MTendencyCoreEventArgs(Enum_MTendencyCoreEvent _e, int _i)
		{
			e = _e;
			i = _i;
		}
		public Enum_MTendencyCoreEvent E
		{
			get { return e; }
		}
		public int I
		{
			get { return i; }
		}
	}
}
