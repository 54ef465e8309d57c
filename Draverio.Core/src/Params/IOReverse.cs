/*
 * Wraps one Enum_IOReverse mode for selection; the static List supplies a Positive and a Negative
 * instance, and ToString shows them as "+" and "-".
 */
using Draverio.Common.Params;
using System.Collections.Generic;

namespace Draverio.Core.Params
{
	//
	// IO 信号反转模式
	public class IOReverse : IIOReverse
	{
		/// <summary>
		/// Assigned only by the List initializers within this class.
		/// </summary>
		private Enum_IOReverse e;

		public override string ToString()
		{
			switch (this.e)
			{
				case Enum_IOReverse.Positive: return "+";
				case Enum_IOReverse.Negative: return "-";
			}
			// Other modes fall back to the type name.
			return base.ToString();
		}

		public Enum_IOReverse E { get { return this.e; } }

		//
		// Static
		public static readonly List<IOReverse> List = new List<IOReverse>()
		{
			new IOReverse(){ e = Enum_IOReverse.Positive },
			new IOReverse(){ e = Enum_IOReverse.Negative },
		};
	}
}
