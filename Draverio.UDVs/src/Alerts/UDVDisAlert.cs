/*
 * Display alerts: each condition decides from one read value whether to alarm, each item polls its
 * read value against its chosen condition, and the alert holds a list of items and saves or loads
 * it as XML. An item owns one condition of every kind from CreateList, so values entered for
 * unselected kinds are kept when the choice changes. An item fires only on the poll where its
 * condition turns from false to true, keeping that state in hasalerted. On that poll it can also
 * write a notice value and reset the read value. Item loading sets the data types before the
 * values and loads the conditions before picking one.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Alerts
{
    /// <summary>
    /// 显示报警的条件：位为 ON、位为 OFF；有设定值与范围的条件由子类加上。
    /// </summary>
    public class UDVDisAlertCondition : IUDVDisAlertCondition, INotifyPropertyChanged
    {
        /// <summary>
        /// Kind of this condition, fixed at construction; Message, ValueName0 and Alert here and in
        /// the subclass branch on it.
        /// </summary>
        protected Enum_UDVDisAlertCondition e;

        public UDVDisAlertCondition(Enum_UDVDisAlertCondition _e)
        {
            e = _e;
        }

        public Enum_UDVDisAlertCondition E { get { return e; } }

        /// <summary>
        /// Kinds not handled here yield an empty string, so a subclass override can supply its own
        /// text and fall back to this one.
        /// </summary>
        public virtual string Message
        {
            get
            {
                switch (e)
                {
                    case Enum_UDVDisAlertCondition.BitOn: return "当 X=ON 时报警";
                    case Enum_UDVDisAlertCondition.BitOff: return "当 X=OFF 时报警";
                }
                return string.Empty;
            }
        }

        public override string ToString()
        {
            return Message;
        }

        /// <summary>The conditions an item chooses from, one of each kind with its own values.</summary>
        public static IList<IUDVDisAlertCondition> CreateList()
        {
            // Each call builds new instances, so every item owns its own conditions.
            // UDVDisAlertItem.Load copies them by position, so this order is what lines two items'
            // lists up.
            return new List<IUDVDisAlertCondition>()
            {
                new UDVDisAlertCondition(Enum_UDVDisAlertCondition.BitOn),
                new UDVDisAlertCondition(Enum_UDVDisAlertCondition.BitOff),
                new UDVDisAlertCondition1(Enum_UDVDisAlertCondition.FixedValue),
                new UDVDisAlertCondition2(Enum_UDVDisAlertCondition.RangeValue),
                new UDVDisAlertCondition2(Enum_UDVDisAlertCondition.OutOfRangeValue),
            };
        }

        /// <summary>
        /// The bit kinds carry no values, so these do nothing; subclasses call them first and then
        /// handle their own fields.
        /// </summary>
        public virtual void Load(IUDVDisAlertCondition that)
        {
        }

        public virtual void Save(XElement xe)
        {
        }

        public virtual void Load(XElement xe)
        {
        }

        /// <summary>Whether the value read now meets the condition.</summary>
        public virtual bool Alert(IUDVValue getter)
        {
            object v = getter?.Value;
            // A missing getter or a null read never alerts.
            if (v == null) return false;
            bool on = v is bool ? (bool)v : Convert.ToDouble(v) != 0;
            switch (e)
            {
                case Enum_UDVDisAlertCondition.BitOn: return on;
                case Enum_UDVDisAlertCondition.BitOff: return !on;
            }
            // Kinds other than the two bit kinds never alert at this level.
            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property; subclass setters such as Value0 use it
        /// too.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 有一个设定值的条件：等于设定值时报警（范围条件的下限值也在此）。
    /// </summary>
    public class UDVDisAlertCondition1 : UDVDisAlertCondition, IUDVDisAlertCondition1
    {
        /// <summary>
        /// Starts as a ushort value; UDVDisAlertItem.DataType replaces it with whatever
        /// ReplaceNewValue returns for the chosen type.
        /// </summary>
        protected IUDVValue value0 = new UDVValue<ushort>();

        public UDVDisAlertCondition1(Enum_UDVDisAlertCondition _e) : base(_e)
        {
        }

        /// <summary>
        /// Editor label for Value0: the set value for FixedValue, the lower limit for both range
        /// kinds, which reuse this field.
        /// </summary>
        public string ValueName0
        {
            get
            {
                switch (e)
                {
                    case Enum_UDVDisAlertCondition.FixedValue: return "设定值";
                    case Enum_UDVDisAlertCondition.RangeValue:
                    case Enum_UDVDisAlertCondition.OutOfRangeValue: return "下限值";
                }
                return string.Empty;
            }
        }

        public IUDVValue Value0 { get { return value0; } set { value0 = value; IvProp(nameof(Value0)); } }

        public override string Message
        {
            get
            {
                // The value goes in through its ToString, so a Value0 holding 5 shows the text
                // with X=5.
                if (e == Enum_UDVDisAlertCondition.FixedValue) return string.Format("当 X={0} 时报警", value0);
                return base.Message;
            }
        }

        public override void Load(IUDVDisAlertCondition _that)
        {
            base.Load(_that);
            // Takes a clone of the other condition's value rather than its reference. A source of
            // another class leaves Value0 as it was.
            if (_that is UDVDisAlertCondition1 that) Value0 = that.Value0?.Clone();
        }

        public override void Save(XElement xe)
        {
            base.Save(xe);
            // A null Value0 writes no attribute, and Load then keeps the current value.
            if (Value0 != null) xe.SetV(nameof(Value0), UDVValue.ToStringWithTypeUnknown(Value0));
        }

        public override void Load(XElement xe)
        {
            base.Load(xe);
            string text = xe.GetV(nameof(Value0));
            // Missing or empty text keeps the current value instead of clearing it.
            if (!string.IsNullOrEmpty(text)) Value0 = UDVValue.ParseWithTypeUnknown(text);
        }

        public override bool Alert(IUDVValue getter)
        {
            // Only FixedValue compares against value0 here; every other kind goes to the base
            // method.
            if (e != Enum_UDVDisAlertCondition.FixedValue) return base.Alert(getter);
            object v = getter?.Value, v0 = value0?.Value;
            if (v == null || v0 == null) return false;
            // Both sides are compared as doubles, so a ushort 3 matches a read of 3.0. Equality is
            // exact, so a read of 2.9999 does not match 3.
            return Convert.ToDouble(v).Equals(Convert.ToDouble(v0));
        }
    }

    /// <summary>
    /// 显示报警的一项：读 Getter，条件从不成立变为成立时报警；可同时向 NoticeSetter 写入
    /// NoticeSetValue（通知），并把 Getter 复位为 AutoResetValue（自动复位）。
    /// </summary>
    public class UDVDisAlertItem : IUDVDisAlertItem
    {
        private bool isenabled = true;
        private string message = string.Empty;
        private IUDVAlertDataType datatype = UDVAlertDataType.List[0];
        private IUDVAlertLanguage language = UDVAlertLanguage.List[0];
        private IUDVValue getter;
        /// <summary>
        /// The constructor and both Load methods point Condition at an entry of this list, so
        /// switching the kind keeps the values typed for the others.
        /// </summary>
        private IList<IUDVDisAlertCondition> conditionlist = UDVDisAlertCondition.CreateList();
        private IUDVDisAlertCondition condition;
        private Brush brush = Brushes.Red;
        private int priority;
        private bool isnotice;
        private IUDVAlertDataType noticedatatype = UDVAlertDataType.List[0];
        private IUDVValue noticesetter;
        private IUDVValue noticesetvalue;
        private bool isautoreset;
        private IUDVValue autoresetvalue;
        /// <summary>
        /// Result of the previous Alert call; it limits firing to the poll where the condition
        /// starts to hold.
        /// </summary>
        private bool hasalerted;

        public UDVDisAlertItem()
        {
            condition = conditionlist[0];
            // Getter and NoticeSetter pass false as ReplaceNewValue's last argument, and the
            // values written into them pass true, the same pairing the type setters use.
            getter = UDVAlertHelper.ReplaceNewValue(datatype, null, false);
            noticesetter = UDVAlertHelper.ReplaceNewValue(noticedatatype, null, false);
            noticesetvalue = UDVAlertHelper.ReplaceNewValue(noticedatatype, null, true);
            autoresetvalue = UDVAlertHelper.ReplaceNewValue(datatype, null, true);
        }

        public bool IsEnabled { get { return isenabled; } set { isenabled = value; IvProp(nameof(IsEnabled)); } }
        public string Message { get { return message; } set { message = value; IvProp(nameof(Message)); } }
        public IList<IUDVAlertDataType> DataTypeList { get { return UDVAlertDataType.List; } }
        public IUDVAlertLanguage Language { get { return language; } set { language = value; IvProp(nameof(Language)); } }
        public IList<IUDVAlertLanguage> LanguageList { get { return UDVAlertLanguage.List; } }
        public IUDVValue Getter { get { return getter; } set { getter = value; IvProp(nameof(Getter)); } }
        public IUDVDisAlertCondition Condition { get { return condition; } set { condition = value; IvProp(nameof(Condition)); } }
        public IList<IUDVDisAlertCondition> ConditionList { get { return conditionlist; } }
        public Brush Brush { get { return brush; } set { brush = value; IvProp(nameof(Brush)); } }
        public int Priority { get { return priority; } set { priority = value; IvProp(nameof(Priority)); } }
        public bool IsNotice { get { return isnotice; } set { isnotice = value; IvProp(nameof(IsNotice)); } }
        public IUDVValue NoticeSetter { get { return noticesetter; } set { noticesetter = value; IvProp(nameof(NoticeSetter)); } }
        public IUDVValue NoticeSetValue { get { return noticesetvalue; } set { noticesetvalue = value; IvProp(nameof(NoticeSetValue)); } }
        public bool IsAutoReset { get { return isautoreset; } set { isautoreset = value; IvProp(nameof(IsAutoReset)); } }
        public IUDVValue AutoResetValue { get { return autoresetvalue; } set { autoresetvalue = value; IvProp(nameof(AutoResetValue)); } }

        /// <summary>A new data type turns the read value, the reset value and the condition values into that type.</summary>
        public IUDVAlertDataType DataType
        {
            get { return datatype; }
            set
            {
                datatype = value;
                // These go through the property setters so each replacement raises its own change.
                // The loop converts the values of every condition, not only the selected one.
                Getter = UDVAlertHelper.ReplaceNewValue(datatype, getter, false);
                AutoResetValue = UDVAlertHelper.ReplaceNewValue(datatype, autoresetvalue, true);
                foreach (var c in conditionlist)
                {
                    if (c is UDVDisAlertCondition1 c1) c1.Value0 = UDVAlertHelper.ReplaceNewValue(datatype, c1.Value0, true);
                    if (c is UDVDisAlertCondition2 c2) c2.Value1 = UDVAlertHelper.ReplaceNewValue(datatype, c2.Value1, true);
                }
                IvProp(nameof(DataType));
            }
        }

        public IUDVAlertDataType NoticeDataType
        {
            get { return noticedatatype; }
            set
            {
                noticedatatype = value;
                // Only the notice address and value follow this type; Getter stays on DataType.
                NoticeSetter = UDVAlertHelper.ReplaceNewValue(noticedatatype, noticesetter, false);
                NoticeSetValue = UDVAlertHelper.ReplaceNewValue(noticedatatype, noticesetvalue, true);
                IvProp(nameof(NoticeDataType));
            }
        }

        public override string ToString()
        {
            return Message;
        }

        public IUDVDisAlertItem Clone()
        {
            // A fresh item followed by Load gives the clone its own condition list and cloned
            // values.
            UDVDisAlertItem item = new UDVDisAlertItem();
            item.Load(this);
            return item;
        }

        public void Load(IUDVDisAlertItem that)
        {
            IsEnabled = that.IsEnabled;
            Message = that.Message;
            // Assigned to the field rather than the DataType property, so the copied Getter and
            // values are not converted again. The change is announced at the end.
            datatype = that.DataType;
            Language = that.Language;
            Getter = that.Getter?.Clone();
            // Copies condition values by position up to the shorter list, which lines up kind for
            // kind when both lists come from CreateList.
            for (int i = 0; i < conditionlist.Count && i < that.ConditionList.Count; i++) conditionlist[i].Load(that.ConditionList[i]);
            // Picks this item's own condition of the same kind, not the other item's instance. The
            // result is null if the other has no condition or no kind matches.
            Condition = conditionlist.FirstOrDefault(_c => _c.E == that.Condition?.E);
            // A copy, so changing one item's brush does not change the other's.
            Brush = that.Brush?.Clone();
            Priority = that.Priority;
            IsNotice = that.IsNotice;
            noticedatatype = that.NoticeDataType;
            NoticeSetter = that.NoticeSetter?.Clone();
            NoticeSetValue = that.NoticeSetValue?.Clone();
            IsAutoReset = that.IsAutoReset;
            AutoResetValue = that.AutoResetValue?.Clone();
            IvProp(nameof(DataType));
            IvProp(nameof(NoticeDataType));
        }

        /// <summary>
        /// Visits Getter when set and NoticeSetter only while notice is on. NoticeSetValue and
        /// AutoResetValue are never visited.
        /// </summary>
        public void ForEachValue(Action<IUDVValue> action)
        {
            if (action == null) return;
            if (getter != null) action(getter);
            if (isnotice && noticesetter != null) action(noticesetter);
        }

        /// <summary>True on the poll where the condition starts to hold.</summary>
        public bool Alert()
        {
            if (getter == null || condition == null) return false;
            bool now = condition.Alert(getter);
            // Rising edge: if the condition reads false, true, true, false, true over five polls,
            // fire is true on the second and fifth only.
            bool fire = now && !hasalerted;
            hasalerted = now;
            if (fire)
            {
                // Both writes happen only on the firing poll. If the reset value does not meet the
                // condition, the next poll reads false, so a later rise can fire again.
                if (isnotice && noticesetter != null && noticesetvalue != null) noticesetter.Value = noticesetvalue.Value;
                if (isautoreset && autoresetvalue != null) getter.Value = autoresetvalue.Value;
            }
            return fire;
        }

        public void AlertReset()
        {
            // A condition that still holds fires again on the next Alert call.
            hasalerted = false;
        }

        public void Save(XElement xe)
        {
            xe.SetB(nameof(IsEnabled), IsEnabled);
            xe.SetV(nameof(Message), Message);
            // Data type, language and condition are saved as enum names, which Load matches back
            // against the lists.
            if (DataType != null) xe.SetV(nameof(DataType), DataType.E.ToString());
            if (Language != null) xe.SetV(nameof(Language), Language.E.ToString());
            if (Getter != null) xe.SetV(nameof(Getter), UDVValue.ToStringWithTypeUnknown(Getter));
            if (Condition != null) xe.SetV(nameof(Condition), Condition.E.ToString());
            if (Brush != null) xe.SetV(nameof(Brush), new QConverter_Brush().ToTarget(Brush));
            xe.SetI(nameof(Priority), Priority);
            xe.SetB(nameof(IsNotice), IsNotice);
            if (NoticeDataType != null) xe.SetV(nameof(NoticeDataType), NoticeDataType.E.ToString());
            if (NoticeSetter != null) xe.SetV(nameof(NoticeSetter), UDVValue.ToStringWithTypeUnknown(NoticeSetter));
            if (NoticeSetValue != null) xe.SetV(nameof(NoticeSetValue), UDVValue.ToStringWithTypeUnknown(NoticeSetValue));
            xe.SetB(nameof(IsAutoReset), IsAutoReset);
            if (AutoResetValue != null) xe.SetV(nameof(AutoResetValue), UDVValue.ToStringWithTypeUnknown(AutoResetValue));
            // Each condition writes into a child element named after its kind, which Load looks up
            // by that name. Every kind is saved, not only the selected one.
            foreach (UDVDisAlertCondition c in conditionlist) c.Save(xe.AddC(c.E.ToString()));
        }

        public void Load(XElement xe)
        {
            Enum_UDVAlertDataType edatatype, enoticedatatype;
            Enum_UDVAlertLanguage elanguage;
            Enum_UDVDisAlertCondition econdition;
            // When attributes are missing, enabled defaults to true, priority to 0, and notice and
            // reset to off. Missing or unparsable values and types keep what the constructor
            // built.
            IsEnabled = xe.GetB(nameof(IsEnabled), true);
            Message = xe.GetV(nameof(Message));
            // The data types are assigned to their fields, so the Getter and values parsed below
            // keep the type they were saved with.
            if (Enum.TryParse(xe.GetV(nameof(DataType)), out edatatype)) datatype = DataTypeList.FirstOrDefault(_d => _d.E == edatatype) ?? datatype;
            if (Enum.TryParse(xe.GetV(nameof(Language)), out elanguage)) Language = LanguageList.FirstOrDefault(_l => _l.E == elanguage);
            if (Enum.TryParse(xe.GetV(nameof(NoticeDataType)), out enoticedatatype)) noticedatatype = DataTypeList.FirstOrDefault(_d => _d.E == enoticedatatype) ?? noticedatatype;
            Getter = UDVValue.ParseWithTypeUnknown(xe.GetV(nameof(Getter))) ?? Getter;
            Brush = new QConverter_Brush().ToSource(xe.GetV(nameof(Brush))) ?? Brush;
            Priority = xe.GetI(nameof(Priority), 0);
            IsNotice = xe.GetB(nameof(IsNotice), false);
            NoticeSetter = UDVValue.ParseWithTypeUnknown(xe.GetV(nameof(NoticeSetter))) ?? NoticeSetter;
            NoticeSetValue = UDVValue.ParseWithTypeUnknown(xe.GetV(nameof(NoticeSetValue))) ?? NoticeSetValue;
            IsAutoReset = xe.GetB(nameof(IsAutoReset), false);
            AutoResetValue = UDVValue.ParseWithTypeUnknown(xe.GetV(nameof(AutoResetValue))) ?? AutoResetValue;
            foreach (UDVDisAlertCondition c in conditionlist)
            {
                XElement xc = xe.Element(c.E.ToString());
                if (xc != null) c.Load(xc);
            }
            // Chosen only after the conditions have loaded their values; an unknown name keeps the
            // current condition.
            if (Enum.TryParse(xe.GetV(nameof(Condition)), out econdition)) Condition = conditionlist.FirstOrDefault(_c => _c.E == econdition) ?? Condition;
            // Announced once here because the fields were set without the property setters.
            IvProp(nameof(DataType));
            IvProp(nameof(NoticeDataType));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 显示报警：一组各自读值、各有条件的报警项。
    /// </summary>
    public class UDVDisAlert : IUDVDisAlert
    {
        private int id;
        private string name = "显示报警";
        /// <summary>
        /// TimeSpan defaults to 10 here and in Load. TimeSpanLast is neither saved nor copied by
        /// Load.
        /// </summary>
        private int timespan = 10;
        private int timespanlast;
        private IUDVAlertLanguage language = UDVAlertLanguage.List[0];
        private List<UDVDisAlertItem> items = new List<UDVDisAlertItem>();

        public override string ToString()
        {
            // ID 3 gives D03 followed by a colon and the name; d2 pads to two digits but does not
            // shorten longer IDs.
            return string.Format("D{0:d2}:{1}", ID, Name);
        }

        public string XName { get { return "UDVDisAlert"; } }
        public int ID { get { return id; } set { id = value; IvProp(nameof(ID)); } }
        public string Name { get { return name; } set { name = value; IvProp(nameof(Name)); } }
        public int TimeSpan { get { return timespan; } set { timespan = value; IvProp(nameof(TimeSpan)); } }
        public int TimeSpanLast { get { return timespanlast; } set { timespanlast = value; IvProp(nameof(TimeSpanLast)); } }
        public IUDVAlertLanguage Language { get { return language; } set { language = value; IvProp(nameof(Language)); } }
        public IList<IUDVAlertLanguage> LanguageList { get { return UDVAlertLanguage.List; } }
        public IEnumerable<IUDVAlertItemBase> Items { get { return items; } }
        public int Count { get { return items.Count; } }
        /// <summary>
        /// A position out of range returns null instead of throwing.
        /// </summary>
        public IUDVDisAlertItem this[int id] { get { return id < 0 || id >= items.Count ? null : items[id]; } }

        public void Clear()
        {
            items.Clear();
            IvReset();
        }

        public IUDVDisAlertItem Create()
        {
            // New items take the alert's current language. The Add event carries the new index so
            // views can insert the item in place.
            UDVDisAlertItem item = new UDVDisAlertItem() { Language = Language };
            items.Add(item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, items.Count - 1));
            return item;
        }

        public IList<IUDVDisAlertItem> CreateRange(int count)
        {
            var list = new List<IUDVDisAlertItem>();
            for (int i = 0; i < count; i++) list.Add(Create());
            return list;
        }

        public void Remove(IUDVDisAlertItem item)
        {
            // Reset is raised only when the item was in the list. An item of another class casts
            // to null and removes nothing.
            if (items.Remove(item as UDVDisAlertItem)) IvReset();
        }

        public void RemoveRange(IEnumerable<IUDVDisAlertItem> removes)
        {
            // ToList snapshots the argument, so Items itself can be passed. One Reset follows
            // however many items were removed, including none.
            foreach (var item in removes.ToList()) items.Remove(item as UDVDisAlertItem);
            IvReset();
        }

        public IUDVDisAlert Clone()
        {
            UDVDisAlert alert = new UDVDisAlert();
            alert.Load(this);
            return alert;
        }

        public void Load(IUDVDisAlert that)
        {
            ID = that.ID;
            Name = that.Name;
            TimeSpan = that.TimeSpan;
            Language = that.Language;
            items.Clear();
            // Each source item is cloned, so the two alerts never share items. The cast needs the
            // clones to be UDVDisAlertItem.
            for (int i = 0; i < that.Count; i++) items.Add((UDVDisAlertItem)that[i].Clone());
            // A single Reset covers the whole refill instead of one Add per item.
            IvReset();
        }

        public void Save(XElement xe)
        {
            xe.SetI(nameof(ID), ID);
            xe.SetV(nameof(Name), Name);
            xe.SetI(nameof(TimeSpan), TimeSpan);
            if (Language != null) xe.SetV(nameof(Language), Language.E.ToString());
            // One Item child per item, in list order; Load rebuilds them in that order.
            foreach (UDVDisAlertItem item in items) item.Save(xe.AddC("Item"));
        }

        public void Load(XElement xe)
        {
            ID = xe.GetI(nameof(ID), 0);
            Name = xe.GetV(nameof(Name));
            TimeSpan = xe.GetI(nameof(TimeSpan), 10);
            Enum_UDVAlertLanguage elanguage;
            if (Enum.TryParse(xe.GetV(nameof(Language)), out elanguage)) Language = LanguageList.FirstOrDefault(_l => _l.E == elanguage);
            items.Clear();
            foreach (XElement xitem in xe.Elements("Item"))
            {
                UDVDisAlertItem item = new UDVDisAlertItem();
                item.Load(xitem);
                items.Add(item);
            }
            IvReset();
        }

        public void InvokeAlert(IUDVAlertItemBase item)
        {
            // UDVDisAlertItem.Alert only returns whether the item fired, and this is the method
            // that raises Alerted for an item.
            Alerted?.Invoke(this, new UDVAlertEventArgs(item));
        }

        private void IvReset()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event UDVAlertEventHandler Alerted;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
