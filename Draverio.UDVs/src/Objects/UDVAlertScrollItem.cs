/*
 * Holds one entry of the alert scroll: the time it was recorded, its message, and the date and
 * time strings derived from the time, raising PropertyChanged when either value is set.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.Collection;
using Draverio.UDVs.Alerts;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;
using System;
using System.ComponentModel;

namespace Draverio.UDVs.Objects
{
    public class UDVAlertScrollItem :
        IUDVAlertScrollItem
    {
        private System.DateTime datetime;

        private string message;

        public UDVAlertScrollItem(
            System.DateTime _datetime, string _message)
        {
            this.datetime = _datetime;
            this.message = _message;
        }

        /// <summary>
        /// テーブルに表示する時刻。
        /// </summary>
        public System.DateTime DateTime
        {
            get { return this.datetime; }
            set { this._SetDateTime(value); }
        }
        /// <summary>
        /// テーブルに表示するメッセージ。
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set
            {
                // Notifies even when the new message equals the old one.
                this.message = value;
                this.IvProp("Message");
            }
        }
        /// <summary>
        /// テーブルに表示する文字列。
        /// </summary>
        public string DateText
        {
            get
            {
                // Year, month and day are joined by slashes without zero padding.
                return
                    string.Format(
                        "{0}/{1}/{2}",
                        this.DateTime.Year,
                        this.DateTime.Month,
                        this.DateTime.Day);
            }
        }
        /// <summary>
        /// テーブルに表示する文字列。
        /// </summary>
        public string TimeText
        {
            get
            {
                // Hour and minute are padded to two digits and seconds are dropped, so 9:05:30
                // shows as 09:05.
                return
                    string.Format(
                        "{0:d2}:{1:d2}",
                        this.DateTime.Hour,
                        this.DateTime.Minute);
            }
        }

        protected void _SetDateTime(System.DateTime value)
        {
            // DateText and TimeText are computed from this value, so their change is announced
            // together with DateTime.
            this.datetime = value;
            this.IvProp("DateTime");
            this.IvProp("DateText");
            this.IvProp("TimeText");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            // Raises PropertyChanged for one property name and does nothing when no handler is
            // attached.
            this.PropertyChanged?.Invoke(
                this, new PropertyChangedEventArgs(name));
        }
    }
}
