/*
 * A bindable column and row model for a history table: a column wraps one history item with a
 * visibility flag, and a row pairs a timestamp with an array of cell texts. Each raises
 * PropertyChanged when its settable properties are assigned, so a bound view can refresh.
 */
using System;
using System.ComponentModel;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVHistoryTableColumn : IUDVHistoryTableColumn, INotifyPropertyChanged
    {

        private IUDVHistoryItem source;
        private bool isvisible;

        /// <summary>
        /// New columns start visible. The source cannot change afterwards because it has no setter.
        /// </summary>
        public UDVHistoryTableColumn(IUDVHistoryItem _source)
        {
            source = _source;
            isvisible = true;
        }

        public IUDVHistoryItem Source { get { return source; } }

        public bool IsVisible
        {
            get { return isvisible; }
            set
            {
                isvisible = value;
                IvProp("IsVisible");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // The event is raised only when at least one handler is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }


    public class UDVHistoryTableItem:IUDVHistoryTableItem, INotifyPropertyChanged
    {
        private DateTime datetime;
        private string[] datas;

        public UDVHistoryTableItem(DateTime _datetime,string[] _datas)
        {
            datetime = _datetime;
            datas = _datas;
        }

        public DateTime DateTime
        {
            get { return datetime; }
            set
            {
                datetime = value;
                IvProp("DateTime");
            }
        }

        public string[] Datas
        {
            get { return datas; }
            set
            {
                datas = value;
                IvProp("Datas");
            }
        }


        /// <summary>
        /// Month and day are not zero-padded, so month 3 and day 7 appear as 3 and 7.
        /// </summary>
        public string DateText { get { return string.Format("{0}/{1}/{2}", DateTime.Year, DateTime.Month, DateTime.Day); } }
        /// <summary>
        /// Hour and minute are padded to two digits, so 9:05 becomes 09:05. Hour runs 0 to 23, so
        /// this is 24-hour form.
        /// </summary>
        public string TimeText { get { return string.Format("{0:d2}:{1:d2}", DateTime.Hour, DateTime.Minute); } }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
