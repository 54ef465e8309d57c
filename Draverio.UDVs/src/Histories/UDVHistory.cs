/*
 * Keeps a history's columns (items) in a list plus a name index and decides, for each call to
 * InvokeRecord, whether to record a row, formatting every item's current value into the data
 * raised through Record. Sample modes and full handles are fixed instances created once per
 * history, and SampleMode and FullHandles only ever point at those instances. Loading from another
 * history or from XML therefore copies settings into them and reselects them by runtime type or by
 * XName. recordcount is raised by InvokeRecord, zeroed by InvokeRecordReset, and compared with
 * SampleMaxinum to stop recording or to set notice signals.
 */
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Histories
{
    /// <summary>
    /// 历史数据：一组历史项（列），按采样方式（定时、触发、整点）记录一行；记录数到满时按满处理
    /// （停止采样、发出通知）。
    /// </summary>
    public class UDVHistory : IUDVHistory
    {
        /// <summary>
        /// Static, so every history shares these two instances; Language always holds one of them
        /// by reference, and Load(XElement) finds one by its E value.
        /// </summary>
        private static readonly List<IUDVHistoryLanguage> languagelist = new List<IUDVHistoryLanguage>()
        {
            new UDVHistoryLanguage(Enum_UDVHistoryLanguage.Chinese),
            new UDVHistoryLanguage(Enum_UDVHistoryLanguage.English),
        };

        private string name = "历史数据";
        private int id;
        /// <summary>
        /// A value of 0 or less turns off both the stop check and the notice check in InvokeRecord,
        /// since both test samplemaxinum &gt; 0.
        /// </summary>
        private int samplemaxinum = 1000;
        /// <summary>
        /// One instance of each mode per history; index 0, the timer mode, is the fallback used by
        /// the constructor and both Load methods.
        /// </summary>
        private IList<IUDVHistorySampleMode> samplemodelist = new List<IUDVHistorySampleMode>() { new UDVTimerSample(), new UDVTriggerSample(), new UDVClockSample() };
        private IUDVHistorySampleMode samplemode;
        private IList<IUDVHistoryFullHandle> fullhandlelist = new List<IUDVHistoryFullHandle>() { new UDVStopSample(), new UDVNotice() };
        /// <summary>
        /// The chosen subset of fullhandlelist, holding the same instances, so a chosen handle and
        /// its FullHandleList entry are one object.
        /// </summary>
        private List<IUDVHistoryFullHandle> fullhandles = new List<IUDVHistoryFullHandle>();
        private IUDVHistoryLanguage language = languagelist[0];
        private List<UDVHistoryItem> items = new List<UDVHistoryItem>();
        /// <summary>
        /// Holds only items that have a non-empty name and are in items; when names collide, the
        /// item indexed last wins.
        /// </summary>
        private Dictionary<string, UDVHistoryItem> name2items = new Dictionary<string, UDVHistoryItem>();
        /// <summary>
        /// Rows recorded since the last InvokeRecordReset; it is not saved, and neither Load nor
        /// Clone copies it.
        /// </summary>
        private int recordcount;

        public UDVHistory()
        {
            samplemode = samplemodelist[0];
        }

        public override string ToString()
        {
            // For example, ID 3 and Name "A" give "H03:A"; an ID of 123 gives "H123:A", because d2
            // pads but never cuts.
            return string.Format("H{0:d2}:{1}", ID, Name);
        }

        public string XName { get { return "UDVHistory"; } }
        public string Name { get { return name; } set { name = value; IvProp(nameof(Name)); } }
        public int ID { get { return id; } set { id = value; IvProp(nameof(ID)); } }
        public int SampleMaxinum { get { return samplemaxinum; } set { samplemaxinum = value; IvProp(nameof(SampleMaxinum)); } }
        public IList<IUDVHistorySampleMode> SampleModeList { get { return samplemodelist; } }
        public IUDVHistorySampleMode SampleMode { get { return samplemode; } set { samplemode = value; IvProp(nameof(SampleMode)); } }
        public IList<IUDVHistoryFullHandle> FullHandleList { get { return fullhandlelist; } }
        public IList<IUDVHistoryFullHandle> FullHandles { get { return fullhandles; } }
        public IList<IUDVHistoryLanguage> LanguageList { get { return languagelist; } }
        public IUDVHistoryLanguage Language { get { return language; } set { language = value; IvProp(nameof(Language)); } }
        public int Count { get { return items.Count; } }
        /// <summary>
        /// Indexes by list position, not by ID, and throws outside 0..Count-1.
        /// </summary>
        public IUDVHistoryItem this[int id] { get { return items[id]; } }

        /// <summary>The items by name, which an item's name setter keeps unique.</summary>
        public IDictionary<string, UDVHistoryItem> Name2Items { get { return name2items; } }

        /// <summary>Takes the item out of the name index before its name changes.</summary>
        public void IvName0(UDVHistoryItem item)
        {
            // Removes the entry only when it points at this very item, so another item that holds
            // the same name keeps its entry.
            if (!string.IsNullOrEmpty(item.Name) && name2items.TryGetValue(item.Name, out var i) && i == item)
                name2items.Remove(item.Name);
        }

        /// <summary>Puts the item back in the name index after its name changed.</summary>
        public void IvName1(UDVHistoryItem item)
        {
            // The Contains check keeps items that were removed or never added out of the index.
            if (!string.IsNullOrEmpty(item.Name) && items.Contains(item)) name2items[item.Name] = item;
        }

        public void Clear()
        {
            items.Clear();
            name2items.Clear();
            // recordcount is left as it is; only InvokeRecordReset zeroes it.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Add(IUDVHistoryItem item)
        {
            // Items of any other implementation are dropped without an event.
            if (!(item is UDVHistoryItem hi)) return;
            items.Add(hi);
            // Must follow items.Add, because IvName1 indexes only items already in the list.
            IvName1(hi);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, hi, items.Count - 1));
        }

        public void AddRange(IEnumerable<IUDVHistoryItem> adds)
        {
            // Takes a snapshot of the source first, then raises one Add event per item.
            foreach (var item in adds.ToList()) Add(item);
        }

        public void RemoveRange(IEnumerable<IUDVHistoryItem> removeds)
        {
            foreach (var item in removeds.OfType<UDVHistoryItem>().ToList())
            {
                IvName0(item);
                items.Remove(item);
            }
            // A single Reset is raised after the loop, even when nothing was removed.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>A name not used by any item yet: the given one, else with _1, _2 ... added.</summary>
        public string GetUniqueName(string name)
        {
            string ret = name;
            // The suffix goes on the original name each time: with "T" and "T_1" taken, "T" yields
            // "T_2".
            for (int i = 1; name2items.ContainsKey(ret); i++) ret = string.Format("{0}_{1}", name, i);
            return ret;
        }

        public IUDVHistory Clone()
        {
            UDVHistory history = new UDVHistory();
            // The new history starts with its own fresh mode and handle instances; Load copies
            // settings into them, and no event subscribers carry over.
            history.Load(this);
            return history;
        }

        public void Load(IUDVHistory that)
        {
            Name = that.Name;
            ID = that.ID;
            SampleMaxinum = that.SampleMaxinum;
            Language = that.Language;
            // Copies settings pairwise by position, so both lists must keep the same type order.
            for (int i = 0; i < samplemodelist.Count && i < that.SampleModeList.Count; i++) samplemodelist[i].Load(that.SampleModeList[i]);
            // Chosen by runtime type; a null source mode falls back to the timer mode.
            SampleMode = samplemodelist.FirstOrDefault(_m => _m.GetType() == that.SampleMode?.GetType()) ?? samplemodelist[0];
            for (int i = 0; i < fullhandlelist.Count && i < that.FullHandleList.Count; i++) fullhandlelist[i].Load(that.FullHandleList[i]);
            fullhandles.Clear();
            foreach (var handle in that.FullHandles)
            {
                // Rebuilds the selection from this history's own instances; a source handle with
                // no instance of its type here is dropped.
                var mine = fullhandlelist.FirstOrDefault(_h => _h.GetType() == handle.GetType());
                if (mine != null) fullhandles.Add(mine);
            }
            Clear();
            // Clear raises Reset, then each cloned item, given this history as owner, raises its
            // own Add.
            for (int i = 0; i < that.Count; i++) Add(that[i].Clone(this));
        }

        /// <summary>
        /// Records one row: each item's value as shown (scaled and formatted), unless the history is
        /// full and told to stop; a notice's signal is set once the fill reaches its percentage.
        /// </summary>
        public void InvokeRecord()
        {
            // Skips the row without counting it only when a positive limit has been reached and
            // UDVStopSample is chosen; otherwise recording continues past the limit and the count
            // keeps rising.
            if (samplemaxinum > 0 && recordcount >= samplemaxinum && fullhandles.Any(_h => _h is UDVStopSample)) return;
            // Counted before the notice check, so the row just recorded counts toward the fill.
            recordcount++;
            var args = new UDVHistoryDataEventArgs();
            foreach (UDVHistoryItem item in items) args.Datas[item] = FormatValue(item);
            Record?.Invoke(this, args);
            // Integer form of count/max >= percentage/100: with a max of 1000 at 80%, the signal
            // is set on the 800th row (80000 >= 80000). It is only ever set to true here.
            foreach (UDVNotice notice in fullhandles.OfType<UDVNotice>())
                if (notice.Signal != null && samplemaxinum > 0 && recordcount * 100 >= samplemaxinum * notice.FullPercentage)
                    notice.Signal.Value = true;
        }

        public void InvokeRecordReset()
        {
            // Zeroing the count lets recording resume after a stop.
            recordcount = 0;
            RecordReset?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The item's value as a row shows it: Profit * value + Offset when scaled, in the item's radix and digits.</summary>
        public static string FormatValue(IUDVHistoryItem item)
        {
            object v = item.Getter?.Value;
            // A missing getter or a null value gives an empty row cell.
            if (v == null) return string.Empty;
            // Strings and bools are shown as they are, with no scaling.
            if (v is string || v is bool) return v.ToString();
            // Any other value must convert to double; if it cannot, the conversion throws.
            double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
            // For example, with Profit 0.1 and Offset 5, a raw value of 200 shows as 25.
            if (item.IsScaled) d = d * item.Profit + item.Offset;
            int radix = 10;
            // A null ShowType, or any other show type, keeps radix 10.
            switch (item.ShowType?.E)
            {
                case Enum_UDVHistoryItemShowType.ShortBase2: case Enum_UDVHistoryItemShowType.IntBase2: radix = 2; break;
                case Enum_UDVHistoryItemShowType.ShortBase8: case Enum_UDVHistoryItemShowType.IntBase8: radix = 8; break;
                case Enum_UDVHistoryItemShowType.ShortBase16: case Enum_UDVHistoryItemShowType.IntBase16: radix = 16; break;
            }
            // The cast truncates toward zero, so 10.7 in base 16 becomes "A", padded to
            // TotalPoints 4 as "000A". PadLeft never shortens a longer result, and a negative
            // value comes out in two's complement.
            if (radix != 10) return Convert.ToString((long)d, radix).ToUpper().PadLeft(item.TotalPoints, '0');
            // A negative DecimalPoints is clamped to 0; 25 with 2 decimal points gives "25.00".
            return d.ToString("F" + Math.Max(0, item.DecimalPoints), CultureInfo.InvariantCulture);
        }

        public void Save(XElement xe)
        {
            xe.SetV(nameof(Name), Name);
            xe.SetI(nameof(ID), ID);
            xe.SetI(nameof(SampleMaxinum), SampleMaxinum);
            // Written as the enum name, which Load parses back with Enum.TryParse.
            if (Language != null) xe.SetV(nameof(Language), Language.E.ToString());
            if (SampleMode is UDVHistorySampleMode mode) xe.SetV(nameof(SampleMode), mode.XName);
            // The settings of all three modes are written, chosen or not; only the chosen mode's
            // XName marks which one is active.
            foreach (UDVHistorySampleMode m in samplemodelist) m.Save(xe.AddC(m.XName));
            XElement xhandles = xe.AddC(nameof(FullHandles));
            // Only the chosen handles are written, so an unchosen handle's settings are not kept
            // in the XML.
            foreach (UDVHistoryFullHandle h in fullhandles) h.Save(xhandles.AddC(h.XName));
            XElement xitems = xe.AddC("Items");
            foreach (UDVHistoryItem item in items) item.Save(xitems.AddC("Item"));
        }

        public void Load(XElement xe)
        {
            Name = xe.GetV(nameof(Name));
            ID = xe.GetI(nameof(ID), 0);
            // A missing value keeps the current limit, while a missing ID becomes 0.
            SampleMaxinum = xe.GetI(nameof(SampleMaxinum), samplemaxinum);
            Enum_UDVHistoryLanguage elanguage;
            // A missing or unparseable language keeps the current one.
            if (Enum.TryParse(xe.GetV(nameof(Language)), out elanguage)) Language = languagelist.FirstOrDefault(_l => _l.E == elanguage);
            foreach (UDVHistorySampleMode m in samplemodelist)
            {
                XElement xm = xe.Element(m.XName);
                // A mode with no element keeps its current settings.
                if (xm != null) m.Load(xm);
            }
            string modename = xe.GetV(nameof(SampleMode));
            // A missing or unknown mode name falls back to the timer mode.
            SampleMode = samplemodelist.OfType<UDVHistorySampleMode>().FirstOrDefault(_m => _m.XName == modename) ?? samplemodelist[0];
            fullhandles.Clear();
            foreach (XElement xh in xe.Element(nameof(FullHandles))?.Elements() ?? Enumerable.Empty<XElement>())
            {
                // Matched by element name against XName; unknown elements are skipped.
                var handle = fullhandlelist.OfType<UDVHistoryFullHandle>().FirstOrDefault(_h => _h.XName == xh.Name.LocalName);
                if (handle == null) continue;
                handle.Load(xh);
                fullhandles.Add(handle);
            }
            Clear();
            foreach (XElement xi in xe.Element("Items")?.Elements("Item") ?? Enumerable.Empty<XElement>())
            {
                // Each item is built with this history as owner before it loads and is added.
                UDVHistoryItem item = new UDVHistoryItem(this);
                item.Load(xi);
                Add(item);
            }
        }

        public event UDVHistoryDataEventHandler Record;
        public event EventHandler RecordReset;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class UDVHistoryLanguage : IUDVHistoryLanguage
    {
        private Enum_UDVHistoryLanguage e;
        public UDVHistoryLanguage(Enum_UDVHistoryLanguage _e) { e = _e; }
        public Enum_UDVHistoryLanguage E { get { return e; } }
        /// <summary>
        /// Any value other than English shows as "中文".
        /// </summary>
        public override string ToString() { return e == Enum_UDVHistoryLanguage.English ? "English" : "中文"; }
    }

    public class UDVHistoryItemShowType : IUDVHistoryItemShowType
    {
        private Enum_UDVHistoryItemShowType e;
        public UDVHistoryItemShowType(Enum_UDVHistoryItemShowType _e) { e = _e; }
        public Enum_UDVHistoryItemShowType E { get { return e; } }
        /// <summary>
        /// Looks up the text under "UDV.ShowType." plus the enum name, such as
        /// "UDV.ShowType.IntBase16"; when the entry is null, the result is null.
        /// </summary>
        public override string ToString() { return ((object)Common.App.LS["UDV.ShowType." + e.ToString()])?.ToString(); }
    }

    /// <summary>满处理：历史记录满时做的事；子类保存自己的设置。</summary>
    public abstract class UDVHistoryFullHandle : IUDVHistoryFullHandle
    {
        /// <summary>
        /// The XML element name that UDVHistory.Save writes and UDVHistory.Load matches against.
        /// </summary>
        public abstract string XName { get; }
        public abstract void Load(IUDVHistoryFullHandle that);
        public abstract void Save(XElement xe);
        public abstract void Load(XElement xe);

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>采样方式：何时记录一行。</summary>
    public abstract class UDVHistorySampleMode : IUDVHistorySampleMode
    {
        /// <summary>
        /// The element name that UDVHistory uses both to write these settings and to pick the
        /// active mode.
        /// </summary>
        public abstract string XName { get; }
        public abstract void Load(IUDVHistorySampleMode that);
        public abstract void Save(XElement xe);
        public abstract void Load(XElement xe);

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>定时采样：每 TimeSpan 秒记录一行（运行时的 1 秒时钟倒数 TimeSpanLast）。</summary>
    public class UDVTimerSample : UDVHistorySampleMode, IUDVTimerSample
    {
        /// <summary>
        /// The interval defaults to 1; timespanlast is neither saved nor copied by Load.
        /// </summary>
        private int timespan = 1, timespanlast;
        public override string XName { get { return "UDVTimerSample"; } }
        public int TimeSpan { get { return timespan; } set { timespan = value; IvProp(nameof(TimeSpan)); } }
        public int TimeSpanLast { get { return timespanlast; } set { timespanlast = value; IvProp(nameof(TimeSpanLast)); } }
        public override string ToString() { return "定时采样"; }
        /// <summary>
        /// Copies only TimeSpan, and only from a timer mode; any other source is ignored.
        /// </summary>
        public override void Load(IUDVHistorySampleMode that) { if (that is IUDVTimerSample t) TimeSpan = t.TimeSpan; }
        public override void Save(XElement xe) { xe.SetI(nameof(TimeSpan), TimeSpan); }
        public override void Load(XElement xe) { TimeSpan = xe.GetI(nameof(TimeSpan), timespan); }
    }

    /// <summary>触发采样：Trigger 为 ON 时记录一行，AutoReset 时随即复位。</summary>
    public class UDVTriggerSample : UDVHistorySampleMode, IUDVTriggerSample
    {
        /// <summary>
        /// A fresh trigger by default, so Trigger is not null until something sets it.
        /// </summary>
        private IUDVValue<bool> trigger = new UDVPlcValue<bool>();
        private bool autoreset = true;
        public override string XName { get { return "UDVTriggerSample"; } }
        public IUDVValue<bool> Trigger { get { return trigger; } set { trigger = value; IvProp(nameof(Trigger)); } }
        public bool AutoReset { get { return autoreset; } set { autoreset = value; IvProp(nameof(AutoReset)); } }
        public override string ToString() { return "触发采样"; }
        /// <summary>
        /// The trigger is cloned, so the two histories never share one trigger object.
        /// </summary>
        public override void Load(IUDVHistorySampleMode that) { if (that is IUDVTriggerSample t) { Trigger = t.Trigger?.Clone(); AutoReset = t.AutoReset; } }
        /// <summary>
        /// The trigger is stored as its ToString text, which Load reads back through
        /// UDVValue&lt;bool&gt;.Parse.
        /// </summary>
        public override void Save(XElement xe) { if (Trigger != null) xe.SetV(nameof(Trigger), Trigger.ToString()); xe.SetB(nameof(AutoReset), AutoReset); }
        public override void Load(XElement xe)
        {
            string text = xe.GetV(nameof(Trigger));
            // An empty or missing text keeps the current trigger.
            if (!string.IsNullOrEmpty(text)) Trigger = UDVValue<bool>.Parse(text);
            AutoReset = xe.GetB(nameof(AutoReset), autoreset);
        }
    }

    /// <summary>整点采样：每 Minute 分钟记录一行。</summary>
    public class UDVClockSample : UDVHistorySampleMode, IUDVClockSample
    {
        /// <summary>
        /// The interval defaults to 60 minutes; timespanlast is neither saved nor copied.
        /// </summary>
        private int minute = 60, timespanlast;
        public override string XName { get { return "UDVClockSample"; } }
        public int Minute { get { return minute; } set { minute = value; IvProp(nameof(Minute)); } }
        public int TimeSpanLast { get { return timespanlast; } set { timespanlast = value; IvProp(nameof(TimeSpanLast)); } }
        public override string ToString() { return "时钟采样"; }
        public override void Load(IUDVHistorySampleMode that) { if (that is IUDVClockSample c) Minute = c.Minute; }
        public override void Save(XElement xe) { xe.SetI(nameof(Minute), Minute); }
        public override void Load(XElement xe) { Minute = xe.GetI(nameof(Minute), minute); }
    }
}
