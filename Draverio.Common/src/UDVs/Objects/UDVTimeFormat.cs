/*
 * Flags for time display built from the base bits Clock_12, Clock_24, Date, Weekday and Second
 * plus named combinations, e.g. Weekday_Date_Clock_24_Sec = 0x08 | 0x04 | 0x02 | 0x10 = 0x1E.
 */
using System;

namespace Draverio.Common.UDVs.Objects
{
    [Flags]
    public enum UDVTimeFormat
    {
        None = 0,

        Clock_12 = 0x01,

        Clock_24 = 0x02,

        Date = 0x04,

        Weekday = 0x08,

        Second = 0x10,

        Clock_12_Sec = 0x11,

        Clock_24_Sec = 0x12,

        Date_Clock_12 = 0x05,

        Date_Clock_24 = 0x06,

        Weekday_Date_Clock_12 = 0x0D,

        Weekday_Date_Clock_24 = 0x0E,

        Date_Clock_12_Sec = 0x15,

        Date_Clock_24_Sec = 0x16,

        Weekday_Date_Clock_12_Sec = 0x1D,

        Weekday_Date_Clock_24_Sec = 0x1E,
    }
}
