/*
 * Wraps each bit alert type enum value in an object whose ToString gives a display name, and keeps
 * one shared list of the three wrapped types for selection lists.
 */
using Draverio.Common.UDVs.Alerts;
using System.Collections.Generic;

namespace Draverio.UDVs.Alerts
{
	public class UDVBitAlertType : IUDVBitAlertType
	{
		public readonly static List<IUDVBitAlertType> List = new List<IUDVBitAlertType>()
		{
			new UDVBitAlertType(Enum_UDVBitAlertType.SequentlyBit),
			new UDVBitAlertType(Enum_UDVBitAlertType.SequentlyWordBit),
			new UDVBitAlertType(Enum_UDVBitAlertType.Word),
		};

		private Enum_UDVBitAlertType e;

		public UDVBitAlertType(Enum_UDVBitAlertType _e) { e = _e; }
		public Enum_UDVBitAlertType E { get { return e; } }
		public override string ToString()
		{
			switch (e)
			{
				case Enum_UDVBitAlertType.SequentlyBit: return "连续位";
				case Enum_UDVBitAlertType.SequentlyWordBit: return "连续字的位";
				case Enum_UDVBitAlertType.Word: return "字取值";
			}
			// Any enum value outside the three cases above falls back to the text from
			// object.ToString.
			return base.ToString();
		}
	}
}
