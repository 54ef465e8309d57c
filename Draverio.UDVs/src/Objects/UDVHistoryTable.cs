/*
 * Keeps a bounded table of rows that mirrors a history object. Each Record event from the listened
 * history becomes one row holding its time and one string per column, and RecordReset clears the
 * rows. Setting ListenedHistory moves the event subscriptions, builds one column per history
 * entry, sizes Capacity from SampleMaxinum and raises ColumnsChanged. CreateColumns then yields
 * time and date columns plus one grid column per visible entry, bound through
 * UDVHistoryTableDataConverter. File Load only stores the history name and column visibilities;
 * LoadInstance resolves them afterwards, so it must run after Load.
 */
using Draverio.Common.Collection;
using Draverio.Common;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVHistoryTable : UDVTable<IUDVHistoryTableItem>, IUDVHistoryTable
    {
        public UDVHistoryTable()
        {
            // 1024 is the capacity while no history is listened; detaching an old history restores
            // it.
            Capacity = 1024;
            // Each change to the rows triggers the full-handle checks in OnCollectionChanged.
            CollectionChanged += OnCollectionChanged;
        }

        public override string XName
        {
            get { return "UDVHistoryTable"; }
        }

        public IUDVHistory ListenedHistory
        {
            get { return listenedhistory; }
            set { _SetListenedHistory(value); }
        }

        private IUDVHistory listenedhistory;
        private string listenedhistoryname;
        /// <summary>
        /// Set by a stop-sample handle when the table is nearly full; new records are dropped until
        /// RecordReset clears it.
        /// </summary>
        private bool isstopsample;

        protected void _SetListenedHistory(IUDVHistory value)
        {
            // Both notifications are opened because replacing the history also rebuilds the column
            // list.
            IvProp0("ListenedHistory");
            IvProp0("ColumnSettings");

            if (listenedhistory != null)
            {
                Capacity = 1024;
                listenedhistory.Record -= OnListenedHistoryRecord;
                listenedhistory.RecordReset -= OnListenedHistoryRecordReset;
                listenedhistory.PropertyChanged -= OnListenedHistoryPropertyChanged;
            }
            listenedhistory = value;
            // A fresh list replaces the old one, so visibility settings are lost; Load and
            // LoadInstance reapply them after assigning the history.
            columns = new List<IUDVHistoryTableColumn>();
            if (listenedhistory != null)
            {
                // Capacity is one more than SampleMaxinum, e.g. 100 gives 101, which
                // OnCollectionChanged relies on when it tests Count >= Capacity - 1.
                Capacity = listenedhistory.SampleMaxinum + 1;
                listenedhistory.Record += OnListenedHistoryRecord;
                listenedhistory.RecordReset += OnListenedHistoryRecordReset;
                listenedhistory.PropertyChanged += OnListenedHistoryPropertyChanged;
                // Columns follow the history's index order, which is also the order of each row's
                // data array.
                for (int i = 0; i < listenedhistory.Count; i++)
                {
                    var column = new UDVHistoryTableColumn(listenedhistory[i]);
                    columns.Add(column);
                }
            }

            IvProp1("ListenedHistory");
            IvProp1("ColumnSettings");
            // Raised after the notifications so listeners can rebuild the grid through
            // CreateColumns.
            if (ColumnsChanged != null)
                ColumnsChanged(this, new EventArgs());
        }

        private List<IUDVHistoryTableColumn> columns = new List<IUDVHistoryTableColumn>();

        public IList<IUDVHistoryTableColumn> ColumnSettings
        {
            get
            {
                return columns;
            }
        }

        public override IEnumerable<MDataGridColumn> CreateColumns()
        {
            {
                var mdgc = new MDataGridColumn();
                mdgc.E = Enum_MDataGridColumn.Text;
                mdgc.Binding = new Binding("TimeText");
                mdgc.Header = "时间";
                mdgc.Width = 100;
                yield return mdgc;
            }

            {
                var mdgc = new MDataGridColumn();
                mdgc.E = Enum_MDataGridColumn.Text;
                mdgc.Binding = new Binding("DateText");
                mdgc.Header = "日期";
                mdgc.Width = 100;
                yield return mdgc;
            }

            // i counts hidden columns too, so it stays the column's position in Datas; if column 0
            // is hidden and column 1 visible, the visible grid column uses index 1.
            for (int i = 0; i < columns.Count(); i++)
            {
                IUDVHistoryTableColumn column = columns[i];

                if (column.IsVisible)
                {
                    {
                        var binding = new Binding("Datas");
                        binding.Converter = new UDVHistoryTableDataConverter();
                        binding.ConverterParameter = i;
                        var mdgc = new MDataGridColumn();
                        mdgc.E = Enum_MDataGridColumn.Text;
                        mdgc.Binding = binding;
                        mdgc.Header = column.Source.Name;
                        mdgc.Width = 100;
                        yield return mdgc;
                    }
                }
            }
        }

        public override IUDVObject Create()
        {
            return new UDVHistoryTable();
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            if (_that is UDVHistoryTable)
            {
                var that = (UDVHistoryTable)_that;
                // Assigning the history rebuilds the columns, then visibilities are copied by
                // position up to the shorter of the two lists.
                ListenedHistory = that.ListenedHistory;

                for (int i = 0; i < ColumnSettings.Count; i++)
                {
                    if (i >= that.ColumnSettings.Count)
                        break;

                    var column = ColumnSettings[i];
                    var thatcolumn = that.ColumnSettings[i];
                    column.IsVisible = thatcolumn.IsVisible;
                }
            }
        }

        public override event EventHandler ColumnsChanged;
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            
            if (ListenedHistory != null)
                xe.SetV("History", ListenedHistory.Name);

            // Columns are saved in list order, and file Load reads back only IsVisible by
            // position, not by Name.
            foreach (var column in columns)
            {
                var xec = xe.AddC("Column");
                xec.SetV("Name", column.Source.Name);
                xec.SetB("IsVisible",column.IsVisible);
            }
         
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            // Only the name and visibilities are kept here; the history is looked up later in
            // LoadInstance.
            listenedhistoryname = xe.GetV("History");
            columnvisibles = new List<bool>();
            foreach (var xec in xe.Elements("Column"))
            {
                columnvisibles.Add(xec.GetB("IsVisible"));
            }
        }
        public override void LoadInstance()
        {
            base.LoadInstance();

            var pj = App.MC.UDV;
            // With no project, the history and columns are left as they were.
            if (pj == null)
                return;

            // The first history whose name matches is used; no match yields null, which detaches
            // the table and leaves it with no columns.
            ListenedHistory = pj.Histories.FirstOrDefault(_history => _history.Name.Equals(listenedhistoryname));
            // Saved visibilities beyond the current column count are ignored.
            for (int i = 0; i < columnvisibles.Count(); i++)
                if (i < columns.Count())
                    columns[i].IsVisible = columnvisibles[i];
        }

        private List<bool> columnvisibles = new List<bool>();

        private void OnListenedHistoryRecord(object sender, UDVHistoryDataEventArgs e)
        {
            if (isstopsample)
                return;
            // Builds exactly one string per column, using an empty string when a column has no
            // source or the record has no value for it, so the data converter's indexes line up.
            var datas = new List<string>();
            foreach (var ch in columns)
            {
                string data = null;
                if (ch.Source == null)
                {
                    datas.Add(string.Empty);
                    continue;
                }
                if (!e.Datas.TryGetValue(ch.Source, out data))
                {
                    datas.Add(string.Empty);
                    continue;
                }
                datas.Add(data);
            }

            var n = new UDVHistoryTableItem(e.DateTime, datas.ToArray());

            Add(n);
        }
        private void OnListenedHistoryRecordReset(object sender, EventArgs e)
        {
            // Clearing the stop flag lets sampling resume after a reset.
            isstopsample = false;
            Clear();
        }
        private void OnListenedHistoryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (listenedhistory == null)
                return;

            // Capacity tracks later changes to SampleMaxinum with the same +1 rule.
            if (e.PropertyName == "SampleMaxinum")
                Capacity = listenedhistory.SampleMaxinum + 1;
        }
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (listenedhistory != null)
            {
                foreach (var full in listenedhistory.FullHandles)
                    if (full is IUDVStopSample)
                    {
                        // With SampleMaxinum 100 the capacity is 101, so sampling stops once the
                        // table holds 100 rows.
                        if (Count >= Capacity - 1)
                            isstopsample = true;
                    }
                    else if (full is IUDVNotice)
                    {
                        IUDVNotice _notice = (IUDVNotice)full;
                        // Compares the fill ratio Count / SampleMaxinum with FullPercentage / 100;
                        // the signal is only ever set to true here, never cleared.
                        if ((double)Count / listenedhistory.SampleMaxinum >= _notice.FullPercentage / 100)
                            if (_notice.Signal != null)
                                _notice.Signal.Value = true;
                    }
            }
        }
    }

    [ValueConversion(typeof(string[]), typeof(string))]
    public class UDVHistoryTableDataConverter : IValueConverter
    {
        /// <summary>
        /// Bad input yields a marker text starting with '#' instead of an exception: a
        /// non-string-array value, a non-int parameter, or an index out of range (e.g. index 3 on
        /// three items gives the too-large marker).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is string[]))
                return "#数据源不是字串组";

            var datas = (string[])value;
            if (!(parameter is int))
                return "#没有指定参数作为索引";
            var i = (int)parameter;

            if (i < 0)
                return "#索引过小";
            if (i >= datas.Length)
                return "#索引过大";
            return datas[i];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns an empty array whatever the input.
            return new string[0];
        }
    }
}
