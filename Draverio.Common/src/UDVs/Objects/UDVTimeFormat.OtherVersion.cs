/*
 * Bit flags choosing which parts of a time value to show. Composite members OR the single flags
 * together; for example, Date_Clock_24_Sec = 0x4 | 0x2 | 0x10 = 0x16.
 */
namespace Draverio.Common.UDVs.Objects
{
	public enum UDVTimeFormat
	{
		None = 0,
		Clock_12 = 0x1,
		Clock_24 = 0x2,
		Date = 0x4,
		Weekday = 0x8,
		Second = 0x10,
		Clock_12_Sec = Clock_12 | Second,
		Clock_24_Sec = Clock_24 | Second,
		Date_Clock_12 = Date | Clock_12,
		Date_Clock_24 = Date | Clock_24,
		Weekday_Date_Clock_12 = Weekday | Date_Clock_12,
		Weekday_Date_Clock_24 = Weekday | Date_Clock_24,
		Date_Clock_12_Sec = Date | Clock_12 | Second,
		Date_Clock_24_Sec = Date | Clock_24 | Second,
		Weekday_Date_Clock_12_Sec = Weekday | Date_Clock_12_Sec,
		Weekday_Date_Clock_24_Sec = Weekday | Date_Clock_24_Sec,
	};
}
