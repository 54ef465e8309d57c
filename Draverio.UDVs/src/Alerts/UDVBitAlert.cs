/*
 * Holds a bit alert: one start register (Getter), a type that decides how items read from it, and
 * a list of items, each with its own message, language and enabled flag. SetCount builds the items
 * from Getter's address. Load and Save carry everything through XML attributes and child elements,
 * and Clone goes through Load. Every change to the item list ends in IvReset, a collection Reset
 * notice, so listeners reread all items. Single property setters raise PropertyChanged instead.
 * UDVCmpAlertType supplies the shared list of compare-alert kinds and their display names.
 */
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Alerts
{
    /// <summary>
    /// 位报警的一项：启用、消息与语言；子类决定读什么和何时报警（上升沿）。
    /// </summary>
    public abstract class UDVBitAlertItem : IUDVBitAlertItem
    {
        /// <summary>
        /// Defaults to enabled; Load(XElement) also falls back to true when the attribute is
        /// missing.
        /// </summary>
        private bool isenabled = true;
        private string message = string.Empty;
        private bool isoffalert;
        /// <summary>
        /// Starts as the first entry of the shared language list.
        /// </summary>
        private IUDVAlertLanguage language = UDVAlertLanguage.List[0];
        /// <summary>The condition held at the last poll, so an alert fires once per rising edge.</summary>
        protected bool hasalerted;

        /// <summary>
        /// Each setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsEnabled { get { return isenabled; } set { isenabled = value; IvProp(nameof(IsEnabled)); } }
        public string Message { get { return message; } set { message = value; IvProp(nameof(Message)); } }
        public bool IsOffAlert { get { return isoffalert; } set { isoffalert = value; IvProp(nameof(IsOffAlert)); } }
        public IUDVAlertLanguage Language { get { return language; } set { language = value; IvProp(nameof(Language)); } }
        public IList<IUDVAlertLanguage> LanguageList { get { return UDVAlertLanguage.List; } }

        /// <summary>The element name of the item's kind.</summary>
        public abstract string XName { get; }

        /// <summary>
        /// Must return a fresh item of the same concrete kind; Clone relies on this so the copy
        /// keeps its subclass.
        /// </summary>
        public abstract UDVBitAlertItem Create();

        public UDVBitAlertItem Clone()
        {
            // Load is virtual, so a subclass that overrides it copies its own fields into the new
            // item as well.
            UDVBitAlertItem ret = Create();
            ret.Load(this);
            return ret;
        }

        public virtual void Load(UDVBitAlertItem that)
        {
            IsEnabled = that.IsEnabled;
            Message = that.Message;
            IsOffAlert = that.IsOffAlert;
            Language = that.Language;
        }

        /// <summary>
        /// The language is stored by its enum name; Load(XElement) matches that name back against
        /// LanguageList.
        /// </summary>
        public virtual void Save(XElement xe)
        {
            xe.SetB(nameof(IsEnabled), IsEnabled);
            xe.SetV(nameof(Message), Message);
            xe.SetB(nameof(IsOffAlert), IsOffAlert);
            if (Language != null) xe.SetV(nameof(Language), Language.E.ToString());
        }

        public virtual void Load(XElement xe)
        {
            IsEnabled = xe.GetB(nameof(IsEnabled), true);
            Message = xe.GetV(nameof(Message));
            IsOffAlert = xe.GetB(nameof(IsOffAlert), false);
            Enum_UDVAlertLanguage e;
            // Text that does not parse as a language leaves the current Language in place.
            if (Enum.TryParse(xe.GetV(nameof(Language)), out e)) Language = LanguageList.FirstOrDefault(_l => _l.E == e);
        }

        public abstract void ForEachValue(Action<IUDVValue> action);

        public abstract bool Alert();

        /// <summary>
        /// Clears the memory of the last poll, so a condition that still holds can be reported
        /// again.
        /// </summary>
        public void AlertReset()
        {
            hasalerted = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 位报警：从 Getter 的地址起连续若干位（连续位、连续字的位）或若干字（字取值），每项一条消息。
    /// </summary>
    public class UDVBitAlert : IUDVBitAlert
    {
        private int id;
        private string name = "位报警";
        private IUDVBitAlertType type = UDVBitAlertType.List[0];
        private IUDVAlertLanguage language = UDVAlertLanguage.List[0];
        private IUDVValue getter = new UDVPlcValue<bool>();
        /// <summary>
        /// TimeSpan is saved, loaded and copied; TimeSpanLast is none of these.
        /// </summary>
        private int timespan = 10;
        private int timespanlast;
        protected List<UDVBitAlertItem> items = new List<UDVBitAlertItem>();

        public override string ToString()
        {
            // The ID is padded to two digits: ID 7 with the default name gives "B07:位报警", while
            // 123 gives "B123".
            return string.Format("B{0:d2}:{1}", ID, Name);
        }

        public string XName { get { return "UDVBitAlert"; } }
        public int ID { get { return id; } set { id = value; IvProp(nameof(ID)); } }
        public string Name { get { return name; } set { name = value; IvProp(nameof(Name)); } }
        public int TimeSpan { get { return timespan; } set { timespan = value; IvProp(nameof(TimeSpan)); } }
        public int TimeSpanLast { get { return timespanlast; } set { timespanlast = value; IvProp(nameof(TimeSpanLast)); } }
        public IList<IUDVBitAlertType> TypeList { get { return UDVBitAlertType.List; } }
        public IUDVAlertLanguage Language { get { return language; } set { language = value; IvProp(nameof(Language)); } }
        public IList<IUDVAlertLanguage> LanguageList { get { return UDVAlertLanguage.List; } }
        public IEnumerable<IUDVAlertItemBase> Items { get { return items; } }
        public int Count { get { return items.Count; } }
        /// <summary>
        /// An index out of range gives null rather than throwing.
        /// </summary>
        public IUDVBitAlertItem this[int id] { get { return id < 0 || id >= items.Count ? null : items[id]; } }

        /// <summary>The item kinds depend on the type, so changing it drops every item.</summary>
        public IUDVBitAlertType Type
        {
            get { return type; }
            set
            {
                type = value;
                IvProp(nameof(Type));
                // Clearing comes after the property notice, and IvReset then tells collection
                // listeners that the list changed.
                items.Clear();
                IvReset();
            }
        }

        /// <summary>The first register: a bit for consecutive bits, a word otherwise.</summary>
        public IUDVValue Getter { get { return getter; } set { getter = value; IvProp(nameof(Getter)); } }

        /// <summary>
        /// Resizes the items to newcount, pointing item i at the i-th bit (or word) after Getter's
        /// register. An unusable register is shown to the user and leaves the list as far as it got.
        /// </summary>
        public void SetCount(int newcount)
        {
            try
            {
                while (items.Count > newcount) items.RemoveAt(items.Count - 1);
                // A count of zero or less leaves an empty list; the finally block still raises the
                // reset.
                if (newcount <= 0) return;
                var vallad = UDVCmpAlert.GetPlcValue(getter);
                // Any error, including these address errors, is caught below and shown to the user
                // instead of leaving the method.
                if (vallad?.Error != null) throw new ArgumentException(vallad.Error.Message);
                IValStore store = vallad?.Store;
                if (store == null || store.IsConst || store.IsLocal) throw new ArgumentException("读取地址不合法！");
                // tag is the register kind's enum name, the prefix of every generated address.
                string tag = store.Bas.E.ToString();
                for (int i = 0; i < newcount; i++)
                {
                    // An existing item is kept when its kind fits the type, so its message,
                    // language and flags survive. Otherwise a new item replaces it.
                    UDVBitAlertItem item = i < items.Count ? items[i] : null;
                    // A null type takes the default branch, consecutive bits.
                    switch (type?.E)
                    {
                        case Enum_UDVBitAlertType.Word:
                            {
                                var word = item as UDVBitAlertWordItem ?? new UDVBitAlertWordItem();
                                // Word i reads the i-th word after the start: with tag D and Idx
                                // 100, item 2 reads "D102".
                                word.Getter = string.Format("{0}{1}", tag, store.Idx + i);
                                item = word;
                            }
                            break;
                        case Enum_UDVBitAlertType.SequentlyWordBit:
                            {
                                // Bits of consecutive words: D0.0 .. D0.15, D1.0 ..
                                var bit = item as UDVBitAlertBitItem ?? new UDVBitAlertBitItem();
                                // g counts bits across words from the start bit. For example, Idx
                                // 10, Arg 14 and i 3 give g = 177, which reads word 11, bit 1,
                                // that is "D11.1".
                                int g = store.Idx * 16 + store.Arg + i;
                                bit.Getter = string.Format("{0}{1}.{2}", tag, g / 16, g % 16);
                                item = bit;
                            }
                            break;
                        default:
                            {
                                var bit = item as UDVBitAlertBitItem ?? new UDVBitAlertBitItem();
                                bit.Getter = string.Format("{0}{1}", tag, store.Idx + i);
                                item = bit;
                            }
                            break;
                    }
                    // Replaces in place while i is within the old list, and appends beyond it.
                    if (i < items.Count) items[i] = item; else items.Add(item);
                }
            }
            catch (Exception err)
            {
                Common.App.MW.ShowUnder(err.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on success, early return and error alike, so listeners always reread the
                // list.
                IvReset();
            }
        }

        public IUDVBitAlert Clone()
        {
            UDVBitAlert alert = new UDVBitAlert();
            alert.Load(this);
            return alert;
        }

        /// <summary>
        /// Setting Type clears the items, and each item is then copied through its own Clone.
        /// Entries that are not UDVBitAlertItem are skipped.
        /// </summary>
        public void Load(IUDVBitAlert that)
        {
            ID = that.ID;
            Name = that.Name;
            Type = that.Type;
            Language = that.Language;
            Getter = that.Getter?.Clone();
            TimeSpan = that.TimeSpan;
            items.Clear();
            for (int i = 0; i < that.Count; i++)
                if (that[i] is UDVBitAlertItem item) items.Add(item.Clone());
            IvReset();
        }

        public void Save(XElement xe)
        {
            xe.SetI(nameof(ID), ID);
            xe.SetV(nameof(Name), Name);
            if (Type != null) xe.SetV(nameof(Type), Type.E.ToString());
            if (Language != null) xe.SetV(nameof(Language), Language.E.ToString());
            if (Getter != null) xe.SetV(nameof(Getter), UDVValue.ToStringWithTypeUnknown(Getter));
            xe.SetI(nameof(TimeSpan), TimeSpan);
            // Each item becomes a child element named by its XName; Load(XElement) reads back only
            // children named Bit and Word.
            foreach (UDVBitAlertItem item in items) item.Save(xe.AddC(item.XName));
        }

        public void Load(XElement xe)
        {
            // A missing attribute keeps these defaults. An attribute that fails Enum.TryParse sets
            // the default enum value instead.
            Enum_UDVBitAlertType etype = Enum_UDVBitAlertType.SequentlyBit;
            Enum_UDVAlertLanguage elanguage = Enum_UDVAlertLanguage.Chinese;
            foreach (XAttribute attr in xe.Attributes())
            {
                switch (attr.Name.LocalName)
                {
                    // ID and TimeSpan are written to their fields without PropertyChanged, and
                    // text that fails int.TryParse stores 0.
                    case nameof(ID): int.TryParse(attr.Value, out id); break;
                    case nameof(Name): Name = attr.Value; break;
                    case nameof(Type): Enum.TryParse(attr.Value, out etype); break;
                    case nameof(Language): Enum.TryParse(attr.Value, out elanguage); break;
                    case nameof(Getter): Getter = UDVValue.ParseWithTypeUnknown(attr.Value); break;
                    case nameof(TimeSpan): int.TryParse(attr.Value, out timespan); break;
                }
            }
            // Type is assigned before the items are read, because its setter clears the list.
            Type = TypeList.FirstOrDefault(_t => _t.E == etype);
            Language = LanguageList.FirstOrDefault(_l => _l.E == elanguage);
            items.Clear();
            foreach (XElement xitem in xe.Elements())
            {
                UDVBitAlertItem item;
                switch (xitem.Name.LocalName)
                {
                    case "Bit": item = new UDVBitAlertBitItem(); break;
                    case "Word": item = new UDVBitAlertWordItem(); break;
                    // Child elements of any other name are skipped.
                    default: continue;
                }
                item.Load(xitem);
                items.Add(item);
            }
            IvReset();
        }

        public void InvokeAlert(IUDVAlertItemBase item)
        {
            // Raises Alerted with the given item; this method does not check the item's enabled
            // flag.
            Alerted?.Invoke(this, new UDVAlertEventArgs(item));
        }

        private void IvReset()
        {
            // A Reset notice carries no item detail, so listeners reread the whole list.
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

    public class UDVCmpAlertType : IUDVCmpAlertType
    {
        /// <summary>Shared selection list; saving uses E, not the instance.</summary>
        public readonly static List<IUDVCmpAlertType> List = new List<IUDVCmpAlertType>()
        {
            new UDVCmpAlertType(Enum_UDVCmpAlertType.ValueCompare),
            new UDVCmpAlertType(Enum_UDVCmpAlertType.Value),
        };
        private Enum_UDVCmpAlertType e;
        public UDVCmpAlertType(Enum_UDVCmpAlertType _e) { e = _e; }
        public Enum_UDVCmpAlertType E { get { return e; } }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_UDVCmpAlertType.ValueCompare: return "比较报警";
                case Enum_UDVCmpAlertType.Value: return "数值报警";
            }
            // Values without a display name fall back to the type name.
            return base.ToString();
        }
    }
}
