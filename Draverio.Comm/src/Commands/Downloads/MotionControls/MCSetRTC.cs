/*
 * Sends the date and time given at construction as six 16-bit fields under the USB_CMD_SET_RTC
 * header.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using System;
    using Draverio.Common.Comm.MotionControls;
    public class MCSetRTC : MCPackage
    {
        protected DateTime rtc;
        public MCSetRTC(DateTime _rtc) { this.rtc = _rtc; }

        public DateTime RTC { get { return this.rtc; } }

        protected override byte[] WriteHeader { get { return MCCommDefines.USB_CMD_SET_RTC; } }

        protected override byte[] ReadHeader { get { return MCCommDefines.USB_CMD_SET_RTC_OK; } }

        protected override void _Write(byte[] data, int start, int count, out int nwrite)
        {
            // The body is 12 bytes: year, month, day, hour, minute and second, in that order. No
            // base body is written first, and milliseconds and time zone are not sent; 13:05:09
            // gives hour 13, minute 5, second 9.
            nwrite = 0;
            CommByteWriter.WriteShort(data, start + nwrite, (short)this.rtc.Year);
            nwrite += 2;
            CommByteWriter.WriteShort(data, start + nwrite, (short)this.rtc.Month);
            nwrite += 2;
            CommByteWriter.WriteShort(data, start + nwrite, (short)this.rtc.Day);
            nwrite += 2;
            CommByteWriter.WriteShort(data, start + nwrite, (short)this.rtc.Hour);
            nwrite += 2;
            CommByteWriter.WriteShort(data, start + nwrite, (short)this.rtc.Minute);
            nwrite += 2;
            CommByteWriter.WriteShort(data, start + nwrite, (short)this.rtc.Second);
            nwrite += 2;
        }
    }
}
