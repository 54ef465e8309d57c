/*
 * Holds an ordered list of histogram items, two text templates and an item width, and raises
 * Render whenever the list changes or an item's value or bounds change. Add and Remove wire and
 * unwire each item's change events through AttachEvent and DetachEvent. The item handlers then
 * move the subscription from an outgoing Value, Mininum or Maxinum to its replacement. Copying
 * from another histogram and loading from XML both clear the list first and rebuild it through
 * Add, so every rebuilt item is wired. Save writes the width as an attribute and the templates and
 * items as child elements, which Load reads back.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// UDV直方圖表物件類
    /// </summary>
    public class UDVHistogram : UDVObject, IUDVHistogram
    {

        private IUDVTextItem nametexttemplate;

        public IUDVTextItem NameTextTemplate
        {
            get { return nametexttemplate; }
            set
            {
                IvProp0(nameof(NameTextTemplate));
                nametexttemplate = value;
                IvProp1(nameof(NameTextTemplate));
            }
        }

        private IUDVTextItem rulertexttemplate;

        public IUDVTextItem RulerTextTemplate
        {
            get { return rulertexttemplate; }
            set
            {
                IvProp0(nameof(RulerTextTemplate));
                rulertexttemplate = value;
                IvProp1(nameof(RulerTextTemplate));
            }
        }

        /// <summary>
        /// A freshly created histogram keeps 60 when loaded XML has no parseable ItemWidth
        /// attribute, because Load only overwrites the width on a successful parse.
        /// </summary>
        private double itemwidth = 60.0;

        /// <summary>
        /// 項目寬度
        /// </summary>
        public double ItemWidth
        {
            get
            {
                return itemwidth;
            }
            set
            {
                IvProp0(nameof(ItemWidth));
                itemwidth = value;
                IvProp1(nameof(ItemWidth));
            }
        }

        /// <summary>
        /// Items exposes this same list, so adding or removing through Items skips AttachEvent,
        /// DetachEvent and Render; Add, Remove and Clear are the paths that keep the handlers in
        /// step with the contents.
        /// </summary>
        private List<IUDVHistogramItem> items = new List<IUDVHistogramItem>();

        public IList<IUDVHistogramItem> Items { get { return items; } }

        public int Count { get { return items.Count(); } }

        public IUDVHistogramItem this[int id]
        {
            get
            {
                // Out-of-range ids give null rather than an exception; with three items, both
                // this[3] and this[-1] return null.
                if (id < 0 || id >= Count) return null;
                return items[id];
            }
        }

        /// <summary>
        /// 附掛值事件
        /// </summary>
        /// <param name="item">項目</param>
        protected void AttachEvent(IUDVHistogramItem item)
        {
            // Subscribes to the item itself, so later replacements of Value, Mininum or Maxinum
            // are tracked, and to whichever of those three are present now; null ones are skipped
            // and get wired when OnItemPropertyChanged sees them set.
            item.PropertyChanging += OnItemPropertyChanging;
            item.PropertyChanged += OnItemPropertyChanged;
            if (item.Value != null) item.Value.PropertyChanged += OnItemValuePropertyChanged;
            if (item.Mininum != null) item.Mininum.PropertyChanged += OnItemMininumPropertyChanged;
            if (item.Maxinum != null) item.Maxinum.PropertyChanged += OnItemMaxinumPropertyChanged;
        }

        /// <summary>
        /// 脫離值事件
        /// </summary>
        /// <param name="item">項目</param>
        protected void DetachEvent(IUDVHistogramItem item)
        {
            // Mirrors AttachEvent and reads the item's current Value, Mininum and Maxinum, which
            // are the subscribed ones because every replacement moved the subscription along.
            item.PropertyChanging -= OnItemPropertyChanging;
            item.PropertyChanged -= OnItemPropertyChanged;
            if (item.Value != null) item.Value.PropertyChanged -= OnItemValuePropertyChanged;
            if (item.Mininum != null) item.Mininum.PropertyChanged -= OnItemMininumPropertyChanged;
            if (item.Maxinum != null) item.Maxinum.PropertyChanged -= OnItemMaxinumPropertyChanged;
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            // Handlers are detached before the list is emptied, since afterwards the items are no
            // longer reachable and their later changes would still raise Render.
            foreach (var item in items) DetachEvent(item);
            items.Clear();
            Render?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="item">項目</param>
        public void Add(IUDVHistogramItem item)
        {
            // There is no duplicate check: adding the same item twice lists it twice and
            // subscribes each handler twice, so one change then raises Render twice.
            AttachEvent(item);
            items.Add(item);
            Render?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="item">項目</param>
        public void Remove(IUDVHistogramItem item)
        {
            // List.Remove drops only the first occurrence and reports whether it found one, so an
            // item not in the list is neither detached nor causes a Render.
            if (items.Remove(item))
            {
                DetachEvent(item);
                Render?.Invoke(this, new EventArgs());
            }
        }

        public override IUDVObject Create()
        {
            return new UDVHistogram();
        }

        /// <summary>
        /// Copies width and templates through their setters, then clears and re-adds Clone() of
        /// each source item so every new item is wired by Add rather than reusing the source's
        /// references.
        /// </summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            if (_that is IUDVHistogram)
            {
                var d = (IUDVHistogram)_that;
                ItemWidth = d.ItemWidth;
                NameTextTemplate = d.NameTextTemplate?.Clone();
                RulerTextTemplate = d.RulerTextTemplate?.Clone();
                Clear();
                for (int id = 0; id < d.Count; id++)
                {
                    var i = d[id].Clone();
                    Add(i);
                }
            }
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // Invariant culture keeps the decimal point fixed, so 60.5 is written as "60.5" under
            // any locale.
            xe.SetV(nameof(ItemWidth), ItemWidth.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (NameTextTemplate != null)
            {
                ((UDVTextItem)NameTextTemplate).Save(fs, xe.AddC($"UDVHistogram.{nameof(NameTextTemplate)}"));
            }
            if (RulerTextTemplate != null)
            {
                ((UDVTextItem)RulerTextTemplate).Save(fs, xe.AddC($"UDVHistogram.{nameof(RulerTextTemplate)}"));
            }
            // Each item becomes a child element named by its XName, e.g. UDVHistogramItem<int>
            // writes "Int32", which UDVHistogramItem.LoadXml maps back to the same type.
            foreach (UDVHistogramItem item in items)
            {
                item.Save(fs, xe.AddC(item.XName));
            }

        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // Clearing first makes loading into a used histogram replace its items instead of
            // appending; the templates are not reset, so one missing from the XML keeps its
            // previous value.
            Clear();
            foreach (var attr in xe.Attributes())
            {
                if (attr.Name.LocalName == nameof(ItemWidth))
                    try
                    {
                        // A width that fails to parse is ignored and ItemWidth keeps its current
                        // value.
                        ItemWidth = UDVFileStored.ParseNumber(attr.Value);
                    }
                    catch (Exception)
                    {
                    }
            }
            foreach (var subxe in xe.Elements())
            {
                switch (subxe.Name.LocalName)
                {
                    case "UDVHistogram.NameTextTemplate":
                        {
                            var x = new UDVTextItem();
                            x.Load(fs, subxe);
                            NameTextTemplate = x;
                        }
                        break;
                    case "UDVHistogram.RulerTextTemplate":
                        {
                            var x = new UDVTextItem();
                            x.Load(fs, subxe);
                            RulerTextTemplate = x;
                        }
                        break;
                    // Any child not named as a template is treated as an item; LoadXml returns
                    // null for names it doesn't know, and those are skipped.
                    default:
                        {
                            var item = UDVHistogramItem.LoadXml(fs, subxe);
                            if (item != null)
                                Add(item);
                        }
                        break;

                }
            }
        }

        /// <summary>
        /// Runs before the item replaces a value, since UDVHistogramItem&lt;T&gt; raises Changing
        /// before assigning, so the outgoing Value, Mininum or Maxinum is still visible here and
        /// can be unsubscribed; otherwise the old object would keep raising Render.
        /// </summary>
        private void OnItemPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (!(sender is IUDVHistogramItem)) return;
            var item = (IUDVHistogramItem)sender;
            switch (e.PropertyName)
            {
                case nameof(IUDVHistogramItem.Value):
                    if (item.Value != null) item.Value.PropertyChanged -= OnItemValuePropertyChanged;
                    break;
                case nameof(IUDVHistogramItem.Mininum):
                    if (item.Mininum != null) item.Mininum.PropertyChanged -= OnItemMininumPropertyChanged;
                    break;
                case nameof(IUDVHistogramItem.Maxinum):
                    if (item.Maxinum != null) item.Maxinum.PropertyChanged -= OnItemMaxinumPropertyChanged;
                    break;
            }
        }

        /// <summary>
        /// Runs after the assignment, so it subscribes to the new object and requests a redraw;
        /// other property names such as Name or Fill pass through without raising Render here.
        /// </summary>
        private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVHistogramItem)) return;
            var item = (IUDVHistogramItem)sender;
            switch (e.PropertyName)
            {
                case nameof(IUDVHistogramItem.Value):
                    if (item.Value != null) item.Value.PropertyChanged += OnItemValuePropertyChanged;
                    Render?.Invoke(this, e);
                    break;
                case nameof(IUDVHistogramItem.Mininum):
                    if (item.Mininum != null) item.Mininum.PropertyChanged += OnItemMininumPropertyChanged;
                    Render?.Invoke(this, e);
                    break;
                case nameof(IUDVHistogramItem.Maxinum):
                    if (item.Maxinum != null) item.Maxinum.PropertyChanged += OnItemMaxinumPropertyChanged;
                    Render?.Invoke(this, e);
                    break;
            }
        }

        /// <summary>
        /// Forwards any change of the item's current Value to Render, passing on the value's own
        /// event arguments.
        /// </summary>
        private void OnItemValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Render?.Invoke(this, e);
        }

        private void OnItemMininumPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Render?.Invoke(this, e);
        }

        private void OnItemMaxinumPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Render?.Invoke(this, e);
        }

        /// <summary>
        /// 渲染後
        /// </summary>
        public event EventHandler Render;
    }
}
