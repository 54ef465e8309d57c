/*
 * Keeps a list of choice items and turns a picked item into a write to the controller. In word
 * mode the item's own value goes into SelectedIndex; in bit mode each item's bit is set or
 * cleared. Whether the list is in bit mode is judged by its first item, so the list is kept all
 * one kind: SetCount, SetWordControl and SetBitControl rebuild it that way. Changes to the items,
 * to a bit item's bit and to the SelectedIndex value all end up as one SelectionChanged event.
 * Save writes the items under a child element, and Load rebuilds each item from its element name.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 选择项：显示文本，以及选中时写给控制器的值（字项）或位（比特项）。
    /// </summary>
    public abstract class UDVSelectorItem : IUDVSelectorItem
    {
        /// <summary>
        /// The owning selector, given at construction; Clone is handed the new owner, so a copied
        /// item never points back at the original selector.
        /// </summary>
        protected UDVSelector selector;
        private IUDVValue<string> udvtext = new UDVValue<string>() { Value = string.Empty };

        protected UDVSelectorItem(UDVSelector _selector)
        {
            selector = _selector;
        }

        public UDVSelector Selector { get { return selector; } }
        IUDVSelector IUDVSelectorItem.Selector { get { return selector; } }

        public IUDVValue<string> UDVText
        {
            get { return udvtext; }
            // Raises events for Text as well as UDVText, because Text is only a view of udvtext.
            set { IvProp0(nameof(UDVText)); IvProp0(nameof(Text)); udvtext = value; IvProp1(nameof(UDVText)); IvProp1(nameof(Text)); }
        }

        /// <summary>The text's source as text; setting it parses it.</summary>
        public string Text
        {
            // A null value reads as an empty string, so Save never writes null.
            get { return udvtext?.ToString() ?? string.Empty; }
            // A null string is parsed as empty text.
            set { UDVText = UDVValue<string>.Parse(value ?? string.Empty); }
        }

        public abstract string XName { get; }

        /// <summary>Whether the controller's state says this item is the selected one.</summary>
        public abstract bool Assert();

        public abstract IUDVSelectorItem Clone(IUDVSelector newselector);

        public virtual void Save(XElement xe)
        {
            // Stores the text's source form, which Load parses back through the Text setter.
            xe.SetV(nameof(Text), Text);
        }

        public virtual void Load(XElement xe)
        {
            Text = xe.GetV(nameof(Text));
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        protected void IvProp1(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// 选择器（下拉框、单选框组）：字控制时选中项 i 把它的值写入 SelectedIndex，比特控制时按各项的
    /// 置位/复位方式写它的位；显示的选中项是第一个 Assert 成立的项。
    /// </summary>
    public abstract class UDVSelector : UDVObject, IUDVSelector
    {
        private ObservableCollection<UDVSelectorItem> items = new ObservableCollection<UDVSelectorItem>();
        private IUDVValue<int> selectedindex;

        protected UDVSelector()
        {
            items.CollectionChanged += OnItemsCollectionChanged;
            // Assigned through the property rather than the field, so the new value's
            // PropertyChanged gets hooked.
            SelectedIndex = new UDVPlcValue<int>();
        }

        public IUDVValue<int> SelectedIndex
        {
            get { return selectedindex; }
            set
            {
                IvProp0(nameof(SelectedIndex));
                // Unhooks the old value so it can no longer raise SelectionChanged once it is
                // replaced.
                if (selectedindex != null) selectedindex.PropertyChanged -= OnValuePropertyChanged;
                selectedindex = value;
                if (selectedindex != null) selectedindex.PropertyChanged += OnValuePropertyChanged;
                IvProp1(nameof(SelectedIndex));
                // Raised on every assignment, even when the same value is assigned again.
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int Count { get { return items.Count; } }
        /// <summary>
        /// The list's own indexer throws when id is out of range.
        /// </summary>
        public IUDVSelectorItem this[int id] { get { return items[id]; } }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler SelectionChanged;

        /// <summary>True while the items write the selection by bits.</summary>
        private bool IsBitControl { get { return items.Count > 0 && items[0] is UDVSelectorBitItem; } }

        /// <summary>Adds or removes items at the end; a new word item's value is its index.</summary>
        public void SetCount(int newcount)
        {
            // A negative count is ignored.
            if (newcount < 0) return;
            // The mode is read before any item is removed; an empty list counts as word mode, so
            // it grows with word items.
            bool bits = IsBitControl;
            while (items.Count > newcount) items.RemoveAt(items.Count - 1);
            while (items.Count < newcount)
            {
                // Example: an empty selector given SetCount(3) gets word items with values 0, 1
                // and 2, and their texts are numbered 1 to 3.
                int i = items.Count;
                UDVSelectorItem item = bits
                    ? new UDVSelectorBitItem(this)
                    : new UDVSelectorWordItem(this) { UDVSetValue = new UDVValue<int>() { Value = i } };
                item.UDVText = new UDVValue<string>() { Value = string.Format("选项{0}", i + 1) };
                items.Add(item);
            }
        }

        /// <summary>Turns every item into a word item with the same text, its value its index.</summary>
        public void SetWordControl()
        {
            // Returns only for a non-empty word list, so in practice this converts bit items; an
            // empty list passes through and stays empty.
            if (items.Count > 0 && !IsBitControl) return;
            // The text value objects are reused, not copied, so the new items share them with the
            // old ones.
            var texts = items.Select(_i => _i.UDVText).ToList();
            items.Clear();
            for (int i = 0; i < texts.Count; i++)
                items.Add(new UDVSelectorWordItem(this) { UDVText = texts[i], UDVSetValue = new UDVValue<int>() { Value = i } });
        }

        /// <summary>Turns every item into a bit item with the same text.</summary>
        public void SetBitControl()
        {
            // An empty list is not bit control, so it passes this check but stays empty.
            if (IsBitControl) return;
            var texts = items.Select(_i => _i.UDVText).ToList();
            items.Clear();
            foreach (var text in texts)
                items.Add(new UDVSelectorBitItem(this) { UDVText = text });
        }

        /// <summary>Writes the choice of item index to the controller.</summary>
        public void Select(int index)
        {
            // An out-of-range index writes nothing.
            if (index < 0 || index >= items.Count) return;
            UDVSelectorItem item = items[index];
            if (item is UDVSelectorWordItem word)
            {
                // Writes the item's own set value, not its position; after SetCount they are
                // equal, but a loaded item may carry any value.
                if (selectedindex != null && word.UDVSetValue != null) selectedindex.Value = word.UDVSetValue.Value;
            }
            else if (item is UDVSelectorBitItem bit)
            {
                // Writes true only when the mode is Set; any other mode, or no mode at all, writes
                // false.
                if (bit.UDVBit != null) bit.UDVBit.Value = bit.SetMode?.E == Enum_UDVSelectorBitSetMode.Set;
            }
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Moves the item-change handler from removed items to added ones before forwarding the
            // change to listeners.
            if (e.OldItems != null) foreach (UDVSelectorItem i in e.OldItems) i.PropertyChanged -= OnItemPropertyChanged;
            if (e.NewItems != null) foreach (UDVSelectorItem i in e.NewItems) i.PropertyChanged += OnItemPropertyChanged;
            CollectionChanged?.Invoke(this, e);
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A bit item's bit is watched through its value, which it replaces on a new address.
            if (e.PropertyName == nameof(UDVSelectorBitItem.UDVBit) && sender is UDVSelectorBitItem bit && bit.UDVBit != null)
            {
                // Removing the handler before adding it stops a repeated notification from
                // attaching it twice.
                bit.UDVBit.PropertyChanged -= OnValuePropertyChanged;
                bit.UDVBit.PropertyChanged += OnValuePropertyChanged;
            }
            // Any change to any item counts as a possible change of the shown selection.
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Value matters; other properties of the watched value are ignored.
            if (e.PropertyName == "Value") SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Copies the item list (as copies) and the selected-index value.</summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVSelector)) return;
            UDVSelector that = (UDVSelector)_that;
            // A copy, so the two selectors don't share one controller value.
            SelectedIndex = that.SelectedIndex?.Clone();
            items.Clear();
            // Each item is cloned with this selector as its owner.
            foreach (UDVSelectorItem item in that.items) items.Add((UDVSelectorItem)item.Clone(this));
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // A null SelectedIndex is not written, so Load keeps its current value.
            if (SelectedIndex != null) xe.SetV(nameof(SelectedIndex), SelectedIndex.ToString());
            // Each item becomes a child element named by its XName, which Load uses to pick the
            // item type.
            XElement xitems = xe.AddC("UDVSelector.Items");
            foreach (UDVSelectorItem item in items) item.Save(xitems.AddC(item.XName));
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            string index = xe.GetV(nameof(SelectedIndex));
            // A missing or empty attribute leaves the current SelectedIndex in place.
            if (!string.IsNullOrEmpty(index)) SelectedIndex = UDVValue<int>.Parse(index);
            XElement xitems = xe.Element("UDVSelector.Items");
            // Without an items element the existing items are left untouched.
            if (xitems == null) return;
            items.Clear();
            foreach (XElement xitem in xitems.Elements())
            {
                UDVSelectorItem item;
                switch (xitem.Name.LocalName)
                {
                    case "UDVSelectorWordItem": item = new UDVSelectorWordItem(this); break;
                    case "UDVSelectorBitItem": item = new UDVSelectorBitItem(this); break;
                    // Elements with unknown names are skipped.
                    default: continue;
                }
                // Loaded before it is added, so the item is not yet hooked and reading its text
                // raises no SelectionChanged.
                item.Load(xitem);
                items.Add(item);
            }
        }
    }
}
