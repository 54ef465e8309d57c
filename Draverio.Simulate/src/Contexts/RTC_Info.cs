/*
 * Models the simulated real-time clock as eight UInt16 fields and keeps the simulated time as a
 * static tick offset from the host clock, shared by all instances. RTC_GetInfo builds the current
 * time from DateTime.Now plus that offset and hands it back either plain or through
 * QConverter_BCD, depending on the project's IsRTCBCD setting. RTC_SetInfo reverses that
 * conversion, validates the fields and turns the requested time into a new offset. RTC_Init resets
 * the offset to zero, so the clock follows the host time.
 */
using System;

using Draverio.Common.Converters.Objects;
using static Draverio.Common.App;

namespace Draverio.Simulate.Contexts
{
    /// <summary>
    /// RTC信息
    /// </summary>
    public struct RTC_Info
    {
        public UInt16 Year;
        public UInt16 Month;
        public UInt16 Day;
        public UInt16 Hour;
        public UInt16 Minute;
        public UInt16 Second;
        public UInt16 Reserved1;
        public UInt16 Week;

        static long ticksdelta;

        /// <summary>
        /// Shifts the host time by tickdelta before splitting it into fields. Week takes DayOfWeek,
        /// 0 for Sunday through 6 for Saturday, and Reserved1 is always 0.
        /// </summary>
        public RTC_Info(DateTime datetime, long tickdelta)
        {
            long ticks_now = datetime.Ticks + tickdelta;
            DateTime now = new DateTime(ticks_now);
            this.Year = (UInt16)now.Year;
            this.Month = (UInt16)now.Month;
            this.Day = (UInt16)now.Day;
            this.Hour = (UInt16)now.Hour;
            this.Minute = (UInt16)now.Minute;
            this.Second = (UInt16)now.Second;
            this.Reserved1 = 0;
            this.Week = (UInt16)now.DayOfWeek;
        }

        /// <summary>
        /// Ignores Week and Reserved1. It throws ArgumentOutOfRangeException for a date that does
        /// not exist, such as day 31 of a 30-day month, which Assert lets through.
        /// </summary>
        public DateTime ToDateTime()
        {
            return new DateTime(this.Year, this.Month, this.Day, this.Hour, this.Minute, this.Second);
        }

        public long ToTicks()
        {
            return this.ToDateTime().Ticks;
        }

        /// <summary>
        /// Range checks only: year 2000–2099, day 1–31 regardless of month, week 0–6.
        /// </summary>
        public bool Assert()
        {
            if (this.Year < 2000 || this.Year > 2099)
            {
                return false;
            }

            if (this.Month < 1 || this.Month > 12)
            {
                return false;
            }

            if (this.Day < 1 || this.Day > 31)
            {
                return false;
            }

            if (this.Hour < 0 || this.Hour > 23)
            {
                return false;
            }

            if (this.Minute < 0 || this.Minute > 59)
            {
                return false;
            }

            if (this.Second < 0 || this.Second > 59)
            {
                return false;
            }

            if (this.Week < 0 || this.Week > 6)
            {
                return false;
            }

            return true;
        }

        public void Load(RTC_Info that)
        {
            this.Year = that.Year;
            this.Month = that.Month;
            this.Day = that.Day;
            this.Hour = that.Hour;
            this.Minute = that.Minute;
            this.Second = that.Second;
            this.Reserved1 = that.Reserved1;
            this.Week = that.Week;
        }

        /// <summary>
        /// RTC_GetInfo uses this when IsRTCBCD is set, passing each field through
        /// QConverter_BCD.ToTarget. LoadFromBCD applies ToSource, the opposite direction, for
        /// RTC_SetInfo.
        /// </summary>
        public void LoadFromUINT16(RTC_Info that)
        {
            QConverter_BCD q = new QConverter_BCD();
            this.Year = q.ToTarget(that.Year);
            this.Month = q.ToTarget(that.Month);
            this.Day = q.ToTarget(that.Day);
            this.Hour = q.ToTarget(that.Hour);
            this.Minute = q.ToTarget(that.Minute);
            this.Second = q.ToTarget(that.Second);
            this.Reserved1 = q.ToTarget(that.Reserved1);
            this.Week = q.ToTarget(that.Week);
        }

        public void LoadFromBCD(RTC_Info that)
        {
            QConverter_BCD q = new QConverter_BCD();
            this.Year = q.ToSource(that.Year);
            this.Month = q.ToSource(that.Month);
            this.Day = q.ToSource(that.Day);
            this.Hour = q.ToSource(that.Hour);
            this.Minute = q.ToSource(that.Minute);
            this.Second = q.ToSource(that.Second);
            this.Reserved1 = q.ToSource(that.Reserved1);
            this.Week = q.ToSource(that.Week);
        }

        public static void RTC_Init()
        {
            ticksdelta = 0;
        }

        /// <summary>
        /// Fills the caller's struct in place from the host clock plus the stored offset.
        /// </summary>
        public static void RTC_GetInfo(ref RTC_Info rtcinfo)
        {
            RTC_Info rtctarget = new RTC_Info(DateTime.Now, ticksdelta);
            if (MC.Pro.Para.Other.IsRTCBCD)
            {
                rtcinfo.LoadFromUINT16(rtctarget);
            }
            else
            {
                rtcinfo.Load(rtctarget);
            }
        }

        public static void RTC_SetInfo(ref RTC_Info rtcinfo)
        {

            RTC_Info rtctarget = default(RTC_Info);
            if (MC.Pro.Para.Other.IsRTCBCD)
            {
                rtctarget.LoadFromBCD(rtcinfo);
            }
            else
            {
                rtctarget.Load(rtcinfo);
            }

            // Out-of-range writes are dropped silently. A valid time only changes the offset: if
            // it is one hour ahead of the host clock, ticksdelta becomes 36,000,000,000 ticks and
            // later reads return host time plus one hour.
            if (!rtctarget.Assert())
            {
                return;
            }

            // ToDateTime can throw for impossible dates; the exception is swallowed and the
            // previous offset is kept.
            try
            {
                long ticks_now = DateTime.Now.Ticks;
                ticksdelta = rtctarget.ToTicks() - ticks_now;
            }
            catch(Exception)
            {

            }
        }
    }
}
