/*
 * Provides tables that combine appearance settings with a fixed-capacity ring buffer of items. The
 * abstract base holds header and alternating brushes plus text layouts and templates. UDVTable<T>
 * stores items so that adding to a full buffer drops the oldest one, and it reports every change
 * through CollectionChanged. Persistence works against file-wide statistics: Counter tallies each
 * setting into the file store, Save writes only values that differ from the most frequent one, and
 * Load starts from the most frequent values before applying the attributes found.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI.DataGrids;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// Appearance settings shared by tables of any item type, each setter wrapped in IvProp0 and
    /// IvProp1; derived classes supply the columns, the list view and the ColumnsChanged event.
    /// </summary>
    public abstract class UDVTable
        : UDVObject,
        IUDVTable
    {
        protected bool isuserdefinevisual = false;
        public bool IsUserDefineVisual
        {
            get
            {
                return this.isuserdefinevisual;
            }
            set
            {
                this.IvProp0("IsUserDefineVisual");
                this.isuserdefinevisual = value;
                this.IvProp1("IsUserDefineVisual");
            }
        }

        private Brush headerbrush = null;
        private Brush alternativebrush = null;
        private IUDVText headertextlayout = null;
        private IUDVTextItem headertexttemplate = null;
        private IUDVText itemtextlayout = null;
        private IUDVTextItem itemtexttemplate = null;

        public Brush HeaderBrush
        {
            get
            {
                return this.headerbrush;
            }
            set
            {
                this.IvProp0("HeaderBrush");
                this.headerbrush = value;
                this.IvProp1("HeaderBrush");
            }
        }
        public Brush AlternativeBrush
        {
            get
            {
                return this.alternativebrush;
            }
            set
            {
                this.IvProp0("AlternativeBrush");
                this.alternativebrush = value;
                this.IvProp1("AlternativeBrush");
            }
        }
        public IUDVText HeaderTextLayout
        {
            get
            {
                return this.headertextlayout;
            }
            set
            {
                this.IvProp0("HeaderTextLayout");
                this.headertextlayout = value;
                this.IvProp1("HeaderTextLayout");
            }
        }
        public IUDVTextItem HeaderTextTemplate
        {
            get
            {
                return this.headertexttemplate;
            }
            set
            {
                this.IvProp0("HeaderTextTemplate");
                this.headertexttemplate = value;
                this.IvProp1("HeaderTextTemplate");
            }
        }
        public IUDVText ItemTextLayout
        {
            get
            {
                return this.itemtextlayout;
            }
            set
            {
                this.IvProp0("ItemTextLayout");
                this.itemtextlayout = value;
                this.IvProp1("ItemTextLayout");
            }
        }
        public IUDVTextItem ItemTextTemplate
        {
            get
            {
                return this.itemtexttemplate;
            }
            set
            {
                this.IvProp0("ItemTextTemplate");
                this.itemtexttemplate = value;
                this.IvProp1("ItemTextTemplate");
            }
        }

        protected UDVTable()
        {
        }

        public abstract IEnumerable<MDataGridColumn> CreateColumns();
        public abstract IList ToList();

        public abstract event EventHandler ColumnsChanged;
    }
    /// <summary>
    /// Items sit in a ring buffer over a list whose length is the capacity. itemstart is the slot
    /// of the oldest item and itemend the next slot to write. One slot always stays empty so that
    /// equal indices mean empty, and with the default capacity of 1024 the table holds at most 1023
    /// items.
    /// </summary>
    public abstract class UDVTable<T>
        : UDVTable,
        IUDVTable<T>
    {
        private List<T> items = new List<T>();

        private int itemstart = 0;
        private int itemend = 0;
        public UDVTable()
        {
            // Sizes the buffer through _SetCapacity, which also resets it to empty.
            this.Capacity = 1024;
        }

        public int Count
        {
            get
            {
                // Wrapped case: with Capacity 4, itemstart 2 and itemend 1, the items sit in slots
                // 2, 3 and 0, giving 4 - 2 + 1 = 3.
                if (this.itemend < this.itemstart)
                    return this.Capacity - this.itemstart + this.itemend;
                return this.itemend - this.itemstart;
            }
        }
        public int Capacity
        {
            get
            {
                // The physical slot count, one more than the largest possible Count.
                return this.items.Count();
            }
            set
            {
                this._SetCapacity(value);
            }
        }
        public T this[int id]
        {
            get
            {
                // Index 0 is the oldest item; the index is offset by itemstart and wrapped, so
                // with Capacity 4 and itemstart 3, index 2 reads slot (2 + 3) % 4 = 1.
                if (this.Capacity == 0)
                    return default(T);
                id += this.itemstart;
                id %= this.Capacity;
                return this.items[id];
            }
        }

        protected void _SetCapacity(int value)
        {
            // Negative sizes and the current size are ignored. Otherwise the list is trimmed from
            // the end or padded with default(T), and Clear resets the indices, so any resize drops
            // all items and raises a Reset.
            if (value < 0)
                return;
            if (value == this.items.Count())
                return;
            while (this.items.Count() > value)
                this.items.RemoveAt(this.items.Count() - 1);
            while (this.items.Count() < value)
                this.items.Add(default(T));
            this.Clear();
        }

        /// <summary>
        /// Copies appearance only when the source is a table of any item type; brushes are assigned
        /// as they are, while text layouts and templates go through Clone.
        /// </summary>
        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            if (!(_that is UDVTable))
                return;
            var That = _that as UDVTable;
            this.IsUserDefineVisual = That.IsUserDefineVisual;
            this.HeaderBrush = That.HeaderBrush;
            this.AlternativeBrush = That.AlternativeBrush;
            this.HeaderTextLayout = That.HeaderTextLayout?.Clone() as IUDVText;
            this.HeaderTextTemplate = That.HeaderTextTemplate?.Clone();
            this.ItemTextLayout = That.ItemTextLayout?.Clone() as IUDVText;
            this.ItemTextTemplate = That.ItemTextTemplate?.Clone();
        }

        /// <summary>
        /// Tallies each setting into the file store so Save can later omit values that match the
        /// most common one across the file. Layout values use the unprefixed keys Margin,
        /// VerticalAlignment and HorizontalAlignment, so header and item layouts share one tally
        /// per key.
        /// </summary>
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp("UDVTable.IsUserDefineVisual", this.IsUserDefineVisual);
            fs.PropCountUp("UDVTable.HeaderBrush", new UDVEquatableBrush(this.HeaderBrush));
            fs.PropCountUp("UDVTable.AlternativeBrush", new UDVEquatableBrush(this.AlternativeBrush));
            if (this.HeaderTextTemplate != null)
                (this.HeaderTextTemplate as UDVTextItem).Counter(fs);
            if (this.ItemTextTemplate != null)
                (this.ItemTextTemplate as UDVTextItem).Counter(fs);
            if(this.HeaderTextLayout != null)
            {
                fs.PropCountUp("Margin", this.HeaderTextLayout.Margin);
                fs.PropCountUp("VerticalAlignment", this.HeaderTextLayout.VerticalAlignment);
                fs.PropCountUp("HorizontalAlignment", this.HeaderTextLayout.HorizontalAlignment);
            }
            if (this.ItemTextLayout != null)
            {
                fs.PropCountUp("Margin", this.ItemTextLayout.Margin);
                fs.PropCountUp("VerticalAlignment", this.ItemTextLayout.VerticalAlignment);
                fs.PropCountUp("HorizontalAlignment", this.ItemTextLayout.HorizontalAlignment);
            }
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            var cvtThickness = new QConverter_Thickness();
            var cvtBrush = new QConverter_Brush();
            // Each attribute is written only when it differs from the file's most frequent value,
            // so Counter must have run first. If most tables have IsUserDefineVisual false, a
            // false table writes no attribute and a true one writes it; brushes are compared
            // through UDVEquatableBrush wrappers.
            if(this.IsUserDefineVisual != fs.PropMostlyOften<bool>("UDVTable.IsUserDefineVisual"))
                xe.SetB("IsUserDefineVisual", this.IsUserDefineVisual);
            if (!new UDVEquatableBrush(this.HeaderBrush).Equals(fs.PropMostlyOften<UDVEquatableBrush>("UDVTable.HeaderBrush")))
                xe.SetV("HeaderBrush", cvtBrush.ToTarget(this.HeaderBrush));
            if (!new UDVEquatableBrush(this.AlternativeBrush).Equals(fs.PropMostlyOften<UDVEquatableBrush>("UDVTable.AlternativeBrush")))
                xe.SetV("AlternativeBrush", cvtBrush.ToTarget(this.AlternativeBrush));
            base.Save(fs, xe);
            if (this.HeaderTextTemplate != null)
                (this.HeaderTextTemplate as UDVTextItem).Save(fs, xe.AddC("HeaderTextTemplate"));
            if (this.ItemTextTemplate != null)
                (this.ItemTextTemplate as UDVTextItem).Save(fs, xe.AddC("ItemTextTemplate"));
            // The layout element is added whenever a layout exists, even when all three values
            // match the common ones and it ends up with no attributes.
            if (this.HeaderTextLayout != null)
            {
                var xeL = xe.AddC("HeaderTextLayout");
                if(this.HeaderTextLayout.Margin!= fs.PropMostlyOften<Thickness>("Margin"))
                    xeL.SetV("Margin", cvtThickness.ToTarget(this.HeaderTextLayout.Margin));
                if(this.HeaderTextLayout.VerticalAlignment!= fs.PropMostlyOften<VerticalAlignment>("VerticalAlignment"))
                    xeL.SetV("VerticalAlignment", this.HeaderTextLayout.VerticalAlignment.ToString());
                if(this.HeaderTextLayout.HorizontalAlignment!=fs.PropMostlyOften<HorizontalAlignment>("HorizontalAlignment"))
                    xeL.SetV("HorizontalAlignment", this.HeaderTextLayout.HorizontalAlignment.ToString());
            }
            if (this.ItemTextLayout != null)
            {
                var xeL = xe.AddC("ItemTextLayout");
                if (this.ItemTextLayout.Margin != fs.PropMostlyOften<Thickness>("Margin"))
                    xeL.SetV("Margin", cvtThickness.ToTarget(this.ItemTextLayout.Margin));
                if (this.ItemTextLayout.VerticalAlignment != fs.PropMostlyOften<VerticalAlignment>("VerticalAlignment"))
                    xeL.SetV("VerticalAlignment", this.ItemTextLayout.VerticalAlignment.ToString());
                if (this.ItemTextLayout.HorizontalAlignment != fs.PropMostlyOften<HorizontalAlignment>("HorizontalAlignment"))
                    xeL.SetV("HorizontalAlignment", this.ItemTextLayout.HorizontalAlignment.ToString());
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            var cvtBrush = new QConverter_Brush();
            base.Load(fs, xe);
            // Starts every setting from the file's most frequent value and then lets the
            // attributes below override it, so an attribute left out by Save reads back as the
            // common value it matched.
            this.IsUserDefineVisual = fs.PropMostlyOften<bool>("UDVTable.IsUserDefineVisual");
            this.HeaderBrush = fs.PropMostlyOften<UDVEquatableBrush>("UDVTable.HeaderBrush").Brush;
            this.AlternativeBrush = fs.PropMostlyOften<UDVEquatableBrush>("UDVTable.AlternativeBrush").Brush;
            foreach (XAttribute att in xe.Attributes())
            {
                switch (att.Name.LocalName)
                {
                    case "IsUserDefineVisual":
                        // Parses straight into the field; a value that bool.TryParse rejects
                        // leaves false there.
                        bool.TryParse(att.Value, out this.isuserdefinevisual);
                        break;
                    case "HeaderBrush":
                        this.HeaderBrush = cvtBrush.ToSource(att.Value);
                        break;
                    case "AlternativeBrush":
                        this.AlternativeBrush = cvtBrush.ToSource(att.Value);
                        break;
                    default:
                        break;
                }
            }
            // Each known child element is loaded into a new object and assigned through its
            // setter; unknown children are skipped, and a missing child leaves the property as it
            // was.
            foreach (XElement xe2 in xe.Elements())
            {
                switch (xe2.Name.LocalName)
                {
                    case "HeaderTextTemplate":
                        var ht = new UDVTextItem();
                        ht.Load(fs, xe2);
                        this.HeaderTextTemplate = ht;
                        break;
                    case "HeaderTextLayout":
                        var hl = new UDVText();
                        hl.Load(fs, xe2);
                        this.HeaderTextLayout = hl;
                        break;
                    case "ItemTextTemplate":
                        var it = new UDVTextItem();
                        it.Load(fs, xe2);
                        this.ItemTextTemplate = it;
                        break;
                    case "ItemTextLayout":
                        var il = new UDVText();
                        il.Load(fs, xe2);
                        this.ItemTextLayout = il;
                        break;
                    default:
                        break;
                }
            }
        }
        
        public void Clear()
        {
            // Only the indices move: the slots keep their old contents until they are overwritten,
            // and listeners get a Reset.
            this.itemstart = 0;
            this.itemend = 0;
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public void Add(T newitem)
        {
            if (this.Capacity == 0)
                return;
            // Full when advancing itemend would reach itemstart, and then the oldest item is
            // dropped first. With Capacity 4, itemstart 0 and itemend 3, slot 0 is dropped and
            // itemstart becomes 1. The new item goes in slot 3 and itemend wraps to 0, leaving
            // Count at 3.
            if ((this.itemend + 1) % this.Capacity == this.itemstart)
            {
                var dropped = this.items[this.itemstart];
                var had = this.Count;
                this.itemstart++;
                this.itemstart %= this.Capacity;
                // The Remove notice reports the dropped item at index 0, the oldest position, and
                // is raised only when Count was above zero before the drop.
                if (had > 0)
                    this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, dropped, 0));
            }
            this.items[this.itemend++] = newitem;
            this.itemend %= this.Capacity;
            // The Add notice places the new item at Count - 1, the newest position.
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newitem, this.Count - 1));
        }
        public override IList ToList()
        {
            return new QListFace<T>(this);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
