/*
 * Keeps a set of alerts and adds a time-stamped row to the table each time one of them fires.
 * Alerts are stored in files by name only: Save writes the names, the file Load reads them into
 * alertnames, and LoadInstance then looks them up in the application-wide UDV alert list, so
 * Alerts stays empty until LoadInstance has run after a file load. Every change to the alerts
 * collection goes through OnAlertsCollectionChanged, which attaches OnAlerted to added alerts and
 * detaches it from removed ones. OnAlerted turns each event that carries an item into a
 * UDVAlertTableItem holding the current time and the message, shown in time, date and message
 * columns.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVAlertTable : UDVTable<IUDVAlertTableItem>, IUDVAlertTable
    {
        ObservableCollection<IUDVAlertBase> alerts;
        /// <summary>
        /// Holds the alerts that OnAlerted is currently attached to; after Clear the collection is
        /// already empty, so this set is the only record of which handlers to detach.
        /// </summary>
        HashSet<IUDVAlertBase> alerthash = new HashSet<IUDVAlertBase>();
        /// <summary>
        /// Names read from a file; they become alert objects only when LoadInstance resolves them.
        /// </summary>
        List<string> alertnames = new List<string>();

        public UDVAlertTable()
        {
            this.alerts = new ObservableCollection<IUDVAlertBase>();
            // Subscribing in the constructor routes every later change through the handler,
            // including the Clear calls made by the Load methods and LoadInstance.
            this.alerts.CollectionChanged += new NotifyCollectionChangedEventHandler(OnAlertsCollectionChanged);
        }

        public IList<string> AlertNames { get { return this.alertnames; } }
        public IList<IUDVAlertBase> Alerts { get { return this.alerts; } }

        #region Override Members
        public override string XName
        {
            get { return "UDVAlertTable"; }
        }

        public override IUDVObject Create()
        {
            return new UDVAlertTable();
        }
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVAlertTable))
                return;
            // Copies the other table's alert references but not its alertnames, so a later
            // LoadInstance rebuilds alerts from this table's own names instead.
            var that = (UDVAlertTable)_that;
            this.alerts.Clear();
            foreach (var alert in that.Alerts)
                this.alerts.Add(alert);
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // For example, two alerts produce one Alerts element with two Alert children, each
            // holding only the alert's Name as text.
            var xal = xe.AddC("Alerts");
            foreach(var alert in this.alerts)
            {
                xal.AddC("Alert").Value = alert.Name;
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            var xal = xe.Element("Alerts");
            // With no Alerts element, the names from any earlier load are kept.
            if (xal != null)
            {
                this.alertnames.Clear();
                // Takes the text of every child element, whatever the element is called.
                this.alertnames.AddRange(xal.Elements().Select(_xc=>_xc.Value));
            }
        }

        public override void LoadInstance()
        {
            base.LoadInstance();
            var uddb = Draverio.Common.App.MC.UDV;
            // Without the application-wide store, the current alerts are left as they are.
            if (uddb == null)
                return;
            this.alerts.Clear();
            foreach (var alertname in this.alertnames)
            {
                // Uses the first alert whose name matches exactly; a name with no match is dropped
                // without any error.
                var alert = uddb.Alerts.FirstOrDefault(_alert => _alert.Name.Equals(alertname));
                if (alert != null)
                    this.alerts.Add(alert);
            }
        }

        public override IEnumerable<Draverio.Common.UI.DataGrids.MDataGridColumn> CreateColumns()
        {
            yield return new Draverio.Common.UI.DataGrids.MDataGridColumn()
            {
                E = Common.UI.DataGrids.Enum_MDataGridColumn.Text,
                Binding = new System.Windows.Data.Binding("TimeText"),
                Header = "时间",
                Width = 100,
            };
            yield return new Draverio.Common.UI.DataGrids.MDataGridColumn()
            {
                E = Common.UI.DataGrids.Enum_MDataGridColumn.Text,
                Binding = new System.Windows.Data.Binding("DateText"),
                Header = "日期",
                Width = 100,
            };
            yield return new Draverio.Common.UI.DataGrids.MDataGridColumn()
            {
                E = Common.UI.DataGrids.Enum_MDataGridColumn.Text,
                Binding = new System.Windows.Data.Binding("Message"),
                Header = "消息",
                Width = 200,
                IsStretch = true,
                StretchWeight = 1,
            };
        }

        public override event EventHandler ColumnsChanged;
        #endregion

        #region Internal Events
        void OnAlertsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Clear raises Reset with no OldItems, so the handlers are detached by going through
            // alerthash.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach(var alert in this.alerthash)
                    alert.Alerted -= new UDVAlertEventHandler(OnAlerted);
                this.alerthash.Clear();
                foreach(var alert in this.alerts)
                {
                    alert.Alerted += new UDVAlertEventHandler(OnAlerted);
                    this.alerthash.Add(alert);
                }
            }
            else
            {
                // Add, Remove, Replace and Move list their items here; a Move lists the same alert
                // as both old and new, so it is detached and then attached again.
                if (e.OldItems != null)
                    foreach (IUDVAlertBase alert in e.OldItems)
                    {
                        alert.Alerted -= new UDVAlertEventHandler(OnAlerted);
                        this.alerthash.Remove(alert);
                    }
                if (e.NewItems != null)
                    foreach (IUDVAlertBase alert in e.NewItems)
                    {
                        alert.Alerted += new UDVAlertEventHandler(OnAlerted);
                        this.alerthash.Add(alert);
                    }
            }
        }
        void OnAlerted(object sender, UDVAlertEventArgs e)
        {
            // Events without an item add no row.
            if (e.Item == null)
                return;
            // The time recorded is the moment the event is handled here.
            var ti = new UDVAlertTableItem(DateTime.Now, e.Item.Message);
            this.Add(ti);
        }
        #endregion
    }
}
