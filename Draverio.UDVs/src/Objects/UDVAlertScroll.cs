/*
 * Keeps a bounded, scrolling history of alert messages and saves and loads the scroll's display
 * settings. A fixed-size list used as a ring buffer holds the entries between itemstart and
 * itemend, and every change is reported through CollectionChanged with positions counted from the
 * oldest entry. Alerts placed in the Alerts collection are subscribed to automatically, and each
 * Alerted event with an item appends a timestamped entry, dropping the oldest one when the buffer
 * is full. When reading a file, alert names are stored first and only turned into alert objects by
 * LoadInstance, so Load(fs, xe) must run before LoadInstance. Saving writes a setting only when it
 * differs from the PropMostlyOften value for the key that Counter tallies.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.Converters.Objects;
using Draverio.UDVs.Alerts;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVAlertScroll :
        UDVObject,
        IUDVAlertScroll,
        IQObserveList<IUDVAlertScrollItem>
    {
        /// <summary>
        /// Ring buffer storage whose length is Capacity; slots not yet written hold null. One slot
        /// is always left free, so at most Capacity - 1 entries are held: with Capacity 4, Count
        /// stops growing at 3 and Add starts dropping the oldest entry.
        /// </summary>
        private List<UDVAlertScrollItem> items = new List<UDVAlertScrollItem>();

        /// <summary>
        /// Alerts whose Alerted event is currently subscribed to. It is needed because a Reset
        /// notification from the Alerts collection carries no old items to unsubscribe from.
        /// </summary>
        private HashSet<IUDVAlertBase> alerthash = new HashSet<IUDVAlertBase>();

        /// <summary>
        /// Slot of the oldest entry; itemend is the slot the next entry is written to, and equal
        /// values mean the buffer is empty.
        /// </summary>
        private int itemstart;

        private int itemend;

        private IUDVContentControl itemtemplate;

        private IUDVTextItem texttemplate;

        private ObservableCollection<IUDVAlertBase> alerts;

        private Enum_UDVAlertScrollDirection direction;

        private Enum_UDVAlertScrollOrder order;

        /// <summary>
        /// Alert names read from the file by Load(fs, xe); LoadInstance looks them up to fill
        /// Alerts.
        /// </summary>
        private List<string> alertnames = new List<string>();

        private int velocity = 1;

        public UDVAlertScroll()
        {
            // Grows items from zero to 1024 null slots through _SetCapacity, which also resets
            // both indices.
            this.Capacity = 1024;

            this.alerts = new ObservableCollection<IUDVAlertBase>();
            // Keeps the Alerted subscriptions in step with whatever is added to or removed from
            // Alerts.
            this.alerts.CollectionChanged += this.OnAlertsCollectionChanged;
        }

        public override string XName => "UDVAlertScroll";

        /// <summary>
        /// Number of held entries, derived from the two indices with wrap-around: with Capacity
        /// 1024, itemstart 1000 and itemend 10, the entries fill slots 1000 to 1023 and 0 to 9,
        /// giving 1024 - 1000 + 10 = 34.
        /// </summary>
        public int Count
        {
            get
            {
                if (this.itemend < this.itemstart)
                    return this.Capacity - this.itemstart + this.itemend;
                return this.itemend - this.itemstart;
            }
        }
        /// <summary>
        /// リストの容量上限です。
        /// </summary>
        public int Capacity
        {
            get { return this.items.Count(); }
            // Changing the size discards all held entries, because _SetCapacity ends with Clear.
            set { this._SetCapacity(value); }
        }

        public IUDVAlertScrollItem this[int id]
        {
            get
            {
                // 登録可能数が 0 の時
                if (this.Capacity == 0)
                    return null;

                // Position id is counted from the oldest entry and mapped to a slot with
                // wrap-around: with Capacity 4 and itemstart 3, id 2 reads slot (2 + 3) % 4 = 1.
                // The slot is computed without comparing id to Count, so callers keep id within 0
                // to Count - 1.
                id += this.itemstart;
                id %= this.Capacity;
                return this.items[id];
            }
        }
        /// <summary>
        /// 行ごとの表示方法。
        /// </summary>
        public IUDVContentControl ItemTemplate
        {
            get
            {
                return this.itemtemplate;
            }
            set
            {
                // The assignment sits between IvProp0 and IvProp1, the same pattern used by
                // TextTemplate, Velocity, Direction and Order.
                this.IvProp0("ItemTemplate");
                this.itemtemplate = value;
                this.IvProp1("ItemTemplate");
            }
        }
        /// <summary>
        /// テキストの情報。
        /// </summary>
        public IUDVTextItem TextTemplate
        {
            get
            {
                return this.texttemplate;
            }
            set
            {
                this.IvProp0("TextTemplate");
                this.texttemplate = value;
                this.IvProp1("TextTemplate");
            }
        }
        /// <summary>
        /// 警報一覧の文字列。
        /// </summary>
        public IList<string> AlertNames
        {
            // Returns the live list, so callers can edit it; edits reach Alerts only at the next
            // LoadInstance.
            get { return this.alertnames; }
        }
        /// <summary>
        /// 警報の一覧。
        /// </summary>
        public IList<IUDVAlertBase> Alerts
        {
            // Returns the observable collection itself, so adding or removing through this list
            // subscribes or unsubscribes the alert via OnAlertsCollectionChanged.
            get { return this.alerts; }
        }
        /// <summary>
        /// 文字の流れる速さ。
        /// </summary>
        public int Velocity
        {
            get
            {
                return this.velocity;
            }
            set
            {
                this.IvProp0("Velocity");
                this.velocity = value;
                this.IvProp1("Velocity");
            }
        }
        /// <summary>
        /// 項目スクロール方向の指定。
        /// </summary>
        public Enum_UDVAlertScrollDirection Direction
        {
            get
            {
                return this.direction;
            }
            set
            {
                this.IvProp0("Direction");
                this.direction = value;
                this.IvProp1("Direction");
            }
        }
        /// <summary>
        /// 項目の並び順の指定。
        /// </summary>
        public Enum_UDVAlertScrollOrder Order
        {
            get
            {
                return this.order;
            }
            set
            {
                this.IvProp0("Order");
                this.order = value;
                this.IvProp1("Order");
            }
        }
        /// <summary>
        /// Negative sizes and the current size are ignored without any notification. Otherwise
        /// slots are cut from the end or padded with null, and Clear then resets both indices and
        /// raises Reset, since the old indices may point past the new size.
        /// </summary>
        protected void _SetCapacity(int value)
        {
            if (value < 0)
                return;
            if (value == this.items.Count())
                return;

            while (this.items.Count() > value)
                this.items.RemoveAt(this.items.Count() - 1);

            while (this.items.Count() < value)
                this.items.Add(null);

            this.Clear();
        }

        public void Clear()
        {
            // Empties the buffer only by resetting the indices; the slots keep their old
            // references until they are overwritten. Subscribers receive Reset and must re-read
            // everything.
            this.itemstart = 0;
            this.itemend = 0;

            this.CollectionChanged?.Invoke(this,
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Reset));
        }
        /// <summary>
        /// 項目を追加します。
        /// </summary>
        /// <param name="newitem">追加する項目</param>
        public void Add(UDVAlertScrollItem newitem)
        {
            // 登録可能数が 0 の時
            if (this.Capacity == 0)
                return;

            // 全体が一杯の時は先頭に追記
            if ((this.itemend + 1) % this.Capacity == this.itemstart)
            {
                // Full case, for example Capacity 4, itemstart 0 and itemend 3: (3 + 1) % 4 equals
                // itemstart, so the entry in slot 0 is the one dropped and itemstart moves to 1
                // before the new entry is written.
                UDVAlertScrollItem olditem = this.items[this.itemstart];
                // Count is read before itemstart moves, so the Remove event depends on what was
                // held before the drop.
                int had = this.Count;
                this.itemstart++;
                this.itemstart %= this.Capacity;

                // The dropped entry was at position 0, counted from the oldest entry; with
                // Capacity 1 nothing is held, so nothing is dropped.
                if (had > 0)
                    this.CollectionChanged?.Invoke(this,
                        new NotifyCollectionChangedEventArgs(
                            NotifyCollectionChangedAction.Remove,
                            olditem,
                            0));
            }

            // Writes at itemend and then wraps it: continuing the example, the entry goes to slot
            // 3, itemend becomes 4 % 4 = 0, and Count is 4 - 1 + 0 = 3.
            this.items[this.itemend++] = newitem;
            this.itemend %= this.Capacity;

            // The new entry is reported at position Count - 1, which is the newest position
            // counted from the oldest entry.
            this.CollectionChanged?.Invoke(this,
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add,
                    newitem,
                    this.Count - 1));
        }

        public override IUDVObject Create()
        {
            // Returns a fresh instance with default settings, not a copy of this one.
            return new UDVAlertScroll();
        }

        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);

            UDVAlertScroll that = _that as UDVAlertScroll;
            if (that == null)
                return;

            // Copies only display settings. Templates go through Clone instead of being assigned
            // directly, and the alert list and held entries are left as they are.
            this.ItemTemplate = that.ItemTemplate?.Clone() as IUDVContentControl;
            this.TextTemplate = that.TextTemplate?.Clone();
            this.Velocity = that.Velocity;
            this.Direction = that.Direction;
            this.Order = that.Order;
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            UDVAlertScroll that = _that as UDVAlertScroll;
            if (that == null)
                return;

            // Clear raises Reset, which unsubscribes every previously held alert, and each
            // following Add subscribes the copied alert. The same alert objects as the source's
            // are added, not clones.
            this.alerts.Clear();
            foreach (var v in that.Alerts)
                this.alerts.Add(v);
        }

        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);

            // Tallies this object's values under the same keys that Save compares against
            // PropMostlyOften, so that values matching the common one can be left out of the file.
            if (this.ItemTemplate != null)
            {
                fs.PropCountUp(
                    "Margin",
                    this.ItemTemplate.Margin);
                fs.PropCountUp(
                    "Background",
                    new UDVEquatableBrush(
                        this.ItemTemplate.Background));
            }

            // TextTemplate must be a UDVTextItem here; any other implementation makes the cast
            // throw InvalidCastException.
            if (this.TextTemplate != null)
                ((UDVTextItem)this.TextTemplate).Counter(fs);
            fs.PropCountUp(
                "UDVAlertScroll.Velocity",
                this.Velocity);
            fs.PropCountUp(
                "UDVAlertScroll.Direction",
                this.Direction);
            fs.PropCountUp(
                "UDVAlertScroll.Order",
                this.Order);
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);

            QConverter_Thickness conv_thickness = new QConverter_Thickness();
            QConverter_Brush conv_brush = new QConverter_Brush();

            // The Alerts element is always added, even when Alerts is empty, and is filled at the
            // end with one Alert child per alert name.
            XElement xealert = xe.AddC("Alerts");

            if (this.ItemTemplate != null)
            {
                // The ItemTemplate element is written whenever a template exists, even when both
                // of its values match the common ones and it ends up with no attributes.
                XElement xeitem = xe.AddC("ItemTemplate");
                if (this.ItemTemplate.Margin != fs.PropMostlyOften<System.Windows.Thickness>("Margin"))
                    xeitem.SetV(
                        "Margin",
                        conv_thickness.ToTarget(this.ItemTemplate.Margin));
                // Brushes are compared through the UDVEquatableBrush wrapper, the same form in
                // which Counter tallied them.
                if (!new UDVEquatableBrush(this.ItemTemplate.Background).Equals(fs.PropMostlyOften<UDVEquatableBrush>("Background")))
                    xeitem.SetV(
                        "Background",
                        conv_brush.ToTarget(this.ItemTemplate.Background));
            }
            if (this.TextTemplate != null)
                ((UDVTextItem)this.TextTemplate).Save(fs, xe.AddC("TextTemplate"));
            // Velocity, Direction and Order are written only when they differ from the common
            // value. Direction and Order are stored as enum names, which Load parses back with
            // Enum.TryParse.
            if (this.Velocity != fs.PropMostlyOften<int>("UDVAlertScroll.Velocity"))
                xe.SetI(
                    "Velocity",
                    this.Velocity);
            if (this.Direction != fs.PropMostlyOften<Enum_UDVAlertScrollDirection>("UDVAlertScroll.Direction"))
                xe.SetV(
                    "Direction",
                    this.Direction.ToString());
            if (this.Order != fs.PropMostlyOften<Enum_UDVAlertScrollOrder>("UDVAlertScroll.Order"))
                xe.SetV(
                    "Order",
                    this.Order.ToString());

            foreach (var v2 in this.Alerts)
                xealert.AddC("Alert").Value = v2.Name;
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            // Starts from the most common values, so an attribute that Save left out restores the
            // value it was equal to.
            this.Velocity = fs.PropMostlyOften<int>("UDVAlertScroll.Velocity");
            this.Direction = fs.PropMostlyOften<Enum_UDVAlertScrollDirection>("UDVAlertScroll.Direction");
            this.Order = fs.PropMostlyOften<Enum_UDVAlertScrollOrder>("UDVAlertScroll.Order");

            // Attributes are written straight into the fields, so unlike the property setters no
            // IvProp0/IvProp1 notification is raised for them.
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    default: break;
                    case "Velocity":
                        // If a value does not parse, TryParse still stores 0, or the enum's zero
                        // value, which replaces the common value set above.
                        int.TryParse(xa.Value, out this.velocity);
                        break;
                    case "Direction":
                        Enum.TryParse<Enum_UDVAlertScrollDirection>(xa.Value, out this.direction);
                        break;
                    case "Order":
                        Enum.TryParse<Enum_UDVAlertScrollOrder>(xa.Value, out this.order);
                        break;
                }
            }
            foreach (XElement _xe in xe.Elements())
            {
                switch (_xe.Name.LocalName)
                {
                    default: break;
                    case "ItemTemplate":
                        {
                            // An existing UDVContentControl template is reused and loaded into;
                            // anything else, including null, is first replaced by a new
                            // UDVContentControl.
                            UDVContentControl itemtemplate = this.ItemTemplate as UDVContentControl;
                            if (itemtemplate == null)
                                this.ItemTemplate = itemtemplate = new UDVContentControl();

                            itemtemplate.Load(fs, _xe);
                        }
                        break;
                    case "TextTemplate":
                        {
                            UDVTextItem texttemplate = this.TextTemplate as UDVTextItem;
                            if (texttemplate == null)
                                this.TextTemplate = texttemplate = new UDVTextItem();

                            texttemplate.Load(fs, _xe);
                        }
                        break;
                    case "Alerts":
                        {
                            // Only the names are kept here, and Alerts itself is untouched;
                            // LoadInstance later turns the names into alert objects.
                            this.alertnames.Clear();
                            this.alertnames.AddRange(
                                _xe
                                // 子要素
                                .Elements()
                                // 文字列変換
                                .Select(_xc => _xc.Value));
                        }
                        break;
                }
            }
        }

        public override void LoadInstance()
        {
            base.LoadInstance();

            // With no App.MC.UDV available, Alerts is left as it was.
            var uproj = App.MC.UDV;
            if (uproj == null)
                return;

            this.alerts.Clear();
            // Each name is matched case-sensitively against the project's alerts and the first
            // match is added; a name with no match is skipped without notice. The Clear and each
            // Add update subscriptions through OnAlertsCollectionChanged.
            foreach (string alertname in this.alertnames)
            {
                IUDVAlertBase alert = uproj.Alerts.FirstOrDefault(
                        _alert => _alert.Name.Equals(alertname));
                if (alert != null)
                    this.alerts.Add(alert);
            }
        }

        // コレクションが変更された時
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        // 警報用コレクションが変更された時
        private void OnAlertsCollectionChanged(
            object sender, NotifyCollectionChangedEventArgs e)
        {
            // コレクションに対する一斉操作の場合
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no OldItems, so the recorded set is used for unsubscribing, and
                // the subscriptions are then rebuilt from the current contents of Alerts.
                foreach (var v in this.alerthash)
                    v.Alerted -= this.OnAlerted;
                this.alerthash.Clear();
                foreach (var v in this.Alerts)
                {
                    v.Alerted += this.OnAlerted;
                    this.alerthash.Add(v);
                }

                return;
            }

            // コレクションから削除された場合
            if (e.OldItems != null)
            {
                // Replace supplies both OldItems and NewItems and is handled by both blocks. A
                // Move lists the same item in both, so that item is unsubscribed and resubscribed
                // with no net change.
                foreach (IUDVAlertBase item in e.OldItems)
                {
                    item.Alerted -= this.OnAlerted;
                    this.alerthash.Remove(item);
                }
            }
            // コレクションに追加された場合
            if (e.NewItems != null)
            {
                foreach (IUDVAlertBase item in e.NewItems)
                {
                    item.Alerted += this.OnAlerted;
                    this.alerthash.Add(item);
                }
            }
        }

        // 警報が更新された時
        private void OnAlerted(object sender, UDVAlertEventArgs e)
        {
            // ScrollViewer 内の要素を操作するとリフレッシュが正常に行われない。
            // 添付ビヘイビア内で処理を行え。

            if (e.Item == null)
                return;

            // 警報情報を追加
            UDVAlertScrollItem newitem =
                new UDVAlertScrollItem(
                    System.DateTime.Now,
                    e.Item.Message);
            // Each notified alert item becomes one entry stamped with the local time of receipt;
            // when the buffer is full, the oldest entry is dropped first.
            this.Add(newitem);
        }
    }
}
