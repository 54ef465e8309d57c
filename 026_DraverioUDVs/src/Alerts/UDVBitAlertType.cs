using Draverio.Common.UDVs.Alerts;
using System.Collections.Generic;

namespace Draverio.UDVs.Alerts
{
	public class UDVBitAlertType : IUDVBitAlertType
	{
		/// <summary>
		/// Shared selection list; entries are shared instances, and saving uses E rather than the
		/// instance.
		/// </summary>
		public readonly static List<IUDVBitAlertType> List = new List<IUDVBitAlertType>()
		{
			new UDVBitAlertType(Enum_UDVBitAlertType.Bits),
			new UDVBitAlertType(Enum_UDVBitAlertType.WordBits),
			new UDVBitAlertType(Enum_UDVBitAlertType.WordGet),
		};

		private Enum_UDVBitAlertType e;

		public UDVBitAlertType(Enum_UDVBitAlertType _e) { e = _e; }
		public Enum_UDVBitAlertType E { get { return e; } }
		public override string ToString()
		{
			switch (e)
			{
				case Enum_UDVBitAlertType.Bits: return "连续位";
				case Enum_UDVBitAlertType.WordBits: return "连续字的位";
				case Enum_UDVBitAlertType.WordGet: return "字取值";
			}
			// Values outside the three named ones show the type name.
			return base.ToString();
		}
	}
}
