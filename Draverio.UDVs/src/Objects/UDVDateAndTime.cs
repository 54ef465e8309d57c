/*
 * Produces the current local date and time as text, rebuilt from DateTime.Now on each read of
 * Value according to the flags in Format. Both Value setters discard their input, and the value
 * never announces a change by itself, so listeners learn of a new time only when ClockTick raises
 * "Value". Changing Format also raises "Value" so that bound text refreshes with the new layout.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Draverio.Common.UDVs.Objects;
using System.Media;


namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// UDV外部控制器。
    /// 负责获取当前的系统时间。
    /// </summary>
    public class UDVDateAndTime : IUDVDateAndTime
    {
        // ----------------------------

        /// <summary>
        /// 输出 {dateandtime 格式}
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Doubled braces print as literal braces, so the output is the word dateandtime
            // followed by the Format value, inside braces.
            return string.Format("{{dateandtime {0}}}", this.Format);
        }

        // ----------------------------

        /// <summary>
        /// UDV值
        /// </summary>
        UDVTimeFormat format = 0;
        /// <summary>
        /// UDV值
        /// </summary>
        public UDVTimeFormat Format
        {
            set
            {
                this._SetFormat(value);
            }
            get
            {
                return this.format;
            }
        }

        // ----------------------------

        /// <summary>
        /// UDV值
        /// </summary>
        public string Value
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // The clock is read once, so every part comes from the same instant; reading
                // DateTime.Now for each part could pair a date with a time from after a midnight
                // rollover.
                DateTime time = DateTime.Now;

                // 日期
                if ((this.format & UDVTimeFormat.Date) != 0)
                {
                    // Parts are always added in the fixed order date, 12-hour clock, 24-hour
                    // clock, weekday, with one space between them; with no flags set the result is
                    // an empty string.
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }
                    sb.Append(this._GetDateString(time));
                }

                // 12小时制
                if ((this.format & UDVTimeFormat.Clock_12) != 0)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }
                    // Second changes only how the clock parts print; with no clock flag set it
                    // adds nothing.
                    if ((this.format & UDVTimeFormat.Second) != 0)
                    {
                        sb.Append(this._GetClock12SecString(time));
                    }
                    else
                    {
                        sb.Append(this._GetClock12String(time));
                    }
                }

                // 24小时制
                if ((this.format & UDVTimeFormat.Clock_24) != 0)
                {
                    // When both clock flags are set, the 12-hour and the 24-hour times both
                    // appear.
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }
                    if ((this.format & UDVTimeFormat.Second) != 0)
                    {
                        sb.Append(this._GetClock24SecString(time));
                    }
                    else
                    {
                        sb.Append(this._GetClock24String(time));
                    }
                }

                // 星期代码
                if((this.format & UDVTimeFormat.Weekday) != 0)
                {
                    if(sb.Length > 0)
                    {
                        sb.Append(" ");
                    }
                    sb.Append(this._GetWeekdayString(time));
                }

                return sb.ToString();
            }
            // Writes are ignored; the text always comes from the clock.
            set
            {
            }
        }

        /// <summary>
        /// UDV值
        /// </summary>
        object IUDVValue.Value
        {
            get
            {
                return this.Value;
            }
            set
            {
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public IUDVValue<string> Clone()
        {
            // Copies only Format; event subscribers stay with this instance.
            return new UDVDateAndTime()
            {
                Format = this.Format
            };
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        IUDVValue IUDVValue.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// UDV值
        /// </summary>
        protected void _SetFormat(UDVTimeFormat value)
        {
            // Assigning the current format returns early, so no events fire.
            if (format == value)
            {
                return;
            }
            this.format = value;
            this.IvProp("Format");
            this.IvProp("Value");
        }

        /// <summary>
        /// 获取日期信息
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        protected string _GetDateString(DateTime time)
        {
            // No part is zero-padded, so a single-digit month or day prints as one digit.
            return string.Format("{0}/{1}/{2}", time.Year, time.Month, time.Day);
        }

        /// <summary>
        /// 获取星期信息
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        protected string _GetWeekdayString(DateTime time)
        {
            // Uses the DayOfWeek enum name, such as Monday, which doesn't follow the current
            // culture.
            return string.Format("{0}", time.DayOfWeek);
        }

        /// <summary>
        /// 获取12小时制信息
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        protected string _GetClock12String(DateTime time)
        {
            // Maps hours 0 to 23 onto 1 to 12: hour 0 becomes 12 am. and 13:05 becomes 1:05 pm.;
            // minutes are padded to two digits but the hour is not.
            int hour = time.Hour % 12;
            if (hour == 0)
            {
                hour = 12;
            }
            if (time.Hour >= 12)
            {
                return string.Format("{0}:{1:d2} pm.", hour, time.Minute);
            }
            return string.Format("{0}:{1:d2} am.", hour, time.Minute);
        }

        /// <summary>
        /// 获取24小时制信息
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        protected string _GetClock24String(DateTime time)
        {
            // Hour and minute are both padded to two digits, so 9:05 prints as 09:05.
            return string.Format("{0:d2}:{1:d2}", time.Hour, time.Minute);
        }

        /// <summary>
        /// 获取12小时制信息（带秒级）
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        protected string _GetClock12SecString(DateTime time)
        {
            // Same hour mapping as _GetClock12String with seconds added, so 13:05:07 becomes
            // 1:05:07 pm.
            int hour = time.Hour % 12;
            if (hour == 0)
            {
                hour = 12;
            }
            if (time.Hour >= 12)
            {
                return string.Format("{0}:{1:d2}:{2:d2} pm.", hour, time.Minute, time.Second);
            }
            return string.Format("{0}:{1:d2}:{2:d2} am.", hour, time.Minute, time.Second);
        }

        /// <summary>
        /// 获取24小时制信息（带秒级）
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        protected string _GetClock24SecString(DateTime time)
        {
            return string.Format("{0:d2}:{1:d2}:{2:d2}", time.Hour, time.Minute, time.Second);
        }

        // ----------------------------

        /// <summary>
        /// 属性变化事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 设定属性
        /// </summary>
        /// <param name="name">属性名</param>
        protected void IvProp(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// 进行时钟滴答
        /// </summary>
        public void ClockTick()
        {
            // Only raises the event; the new time is computed when listeners read Value in
            // response, so bound text advances only as often as something calls this method.
            this.IvProp("Value");
        }
    }
}
