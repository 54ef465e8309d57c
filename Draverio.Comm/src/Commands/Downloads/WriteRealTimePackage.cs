/*
 * Sets the device clock to the PC's current local time as 16-bit fields.
 */
namespace Draverio.Comm.Commands.Downloads
{
    using System;
    public class WriteRealTimePackage : F0F1F2Package
    {
        public override byte HandleCode { get { return 0x89; } }
        public override int SizeOfWrite { get { return 24; } }

        protected override void _Write(byte[] data, int start, int count)
        {
            // Clearing the cached time zone data lets a zone or daylight-saving change made while
            // the program is running show up in the converted local time.
            TimeZoneInfo.ClearCachedData();
            var rtc = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.Local);
            // Eight 16-bit fields: year, month, day, hour, minute, second, a zero, then day of
            // week, with Sunday as 0 and Saturday as 6.
            CommByteWriter.WriteShort(data, start, (short)rtc.Year);
            CommByteWriter.WriteShort(data, start + 2, (short)rtc.Month);
            CommByteWriter.WriteShort(data, start + 4, (short)rtc.Day);
            CommByteWriter.WriteShort(data,start+ 6,(short)rtc.Hour);
            CommByteWriter.WriteShort(data, start + 8, (short)rtc.Minute);
            CommByteWriter.WriteShort(data, start + 10, (short)rtc.Second);
            CommByteWriter.WriteShort(data, start + 12, 0);
            CommByteWriter.WriteShort(data, start + 14, (short)rtc.DayOfWeek);
        }
    }
}
