/*
 * Holds one row of an alert table: its time, its message and the date and time strings derived
 * from the time. Every change is announced through INotifyPropertyChanged, and the strings are
 * built the same way as in UDVAlertScrollItem.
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
    public class UDVAlertTableItem :
        IUDVAlertTableItem,
        INotifyPropertyChanged
    {
        private System.DateTime datetime;

        private string message;

        public UDVAlertTableItem(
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
                // A notification is raised on every set, whether or not the message changed.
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
                // Month and day keep their natural width, so single digits are not zero-padded.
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
                // The d2 format pads hour and minute to two digits, and seconds are not shown:
                // 9:05:30 becomes 09:05.
                return
                    string.Format(
                        "{0:d2}:{1:d2}",
                        this.DateTime.Hour,
                        this.DateTime.Minute);
            }
        }

        protected void _SetDateTime(System.DateTime value)
        {
            // Setting the time also announces DateText and TimeText, because both are recomputed
            // from it on every read.
            this.datetime = value;
            this.IvProp("DateTime");
            this.IvProp("DateText");
            this.IvProp("TimeText");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            // Sends the given property name to any attached handlers; with none attached, nothing
            // happens.
            this.PropertyChanged?.Invoke(
                this, new PropertyChangedEventArgs(name));
        }
    }
}
