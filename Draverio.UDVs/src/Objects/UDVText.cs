/*
 * Holds one line of text made of styled runs: each run takes its string from a value object and
 * copies its font, style and brush onto WPF controls, text blocks or text elements. UDVText owns
 * an observable collection of UDVTextItem runs. It hooks each run's change event as runs are added
 * and unhooks it as they are removed, and it turns both list changes and run changes into one
 * TextChanged event. Saving is two-pass: Counter first tallies every run's style into the file
 * store, then Save writes only values that differ from the most frequent ones. Load starts each
 * run from those most frequent values and then applies the run's own attributes.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 文本对象：一段字体、字号、样式、颜色统一的文本，内容来自 Getter（可随控制器数据变化）。
    /// </summary>
    public class UDVTextItem : IUDVTextItem
    {
        private double fontsize = 12;
        private FontFamily fontfamily = new FontFamily("Microsoft YaHei");
        private UDVFontStyle fontstyle = UDVFontStyle.Normal;
        private Brush foreground = Brushes.Black;
        /// <summary>
        /// The getter starts as a constant empty string, so a new run shows "" and the Getter
        /// setter always has an object to unhook.
        /// </summary>
        private IUDVValue<string> getter = new UDVValue<string>() { Value = string.Empty };

        /// <summary>
        /// Each setter raises PropertyChanging before the assignment and PropertyChanged after it,
        /// so listeners can read the old and the new value; both events fire even when the value is
        /// unchanged.
        /// </summary>
        public double FontSize { get { return fontsize; } set { IvProp0(nameof(FontSize)); fontsize = value; IvProp1(nameof(FontSize)); } }
        public FontFamily FontFamily { get { return fontfamily; } set { IvProp0(nameof(FontFamily)); fontfamily = value; IvProp1(nameof(FontFamily)); } }
        public UDVFontStyle FontStyle { get { return fontstyle; } set { IvProp0(nameof(FontStyle)); fontstyle = value; IvProp1(nameof(FontStyle)); } }
        public Brush Foreground { get { return foreground; } set { IvProp0(nameof(Foreground)); foreground = value; IvProp1(nameof(Foreground)); } }

        public IUDVValue<string> Getter
        {
            get { return getter; }
            set
            {
                IvProp0(nameof(Getter));
                // Unhooking the old value object first means a replaced getter no longer raises
                // this run's Getter change; a null getter is allowed and simply has no
                // subscription.
                if (getter != null) getter.PropertyChanged -= OnGetterPropertyChanged;
                getter = value;
                if (getter != null) getter.PropertyChanged += OnGetterPropertyChanged;
                IvProp1(nameof(Getter));
            }
        }

        public Typeface GetTypeface()
        {
            // The flags are read independently: Bold|Italic gives an italic, bold, normal-stretch
            // typeface, and Underline has no effect here because a typeface carries no
            // decorations.
            return new Typeface(fontfamily,
                fontstyle.HasFlag(UDVFontStyle.Italic) ? FontStyles.Italic : FontStyles.Normal,
                fontstyle.HasFlag(UDVFontStyle.Bold) ? FontWeights.Bold : FontWeights.Normal,
                FontStretches.Normal);
        }

        public string GetText()
        {
            // A null getter or a null getter value both give an empty string, so callers never
            // receive null.
            return getter?.Value ?? string.Empty;
        }

        /// <summary>
        /// Control has no TextDecorations property, so unlike the other two overloads this one
        /// cannot apply the Underline flag.
        /// </summary>
        public void MakeSameStyle(Control control)
        {
            control.FontSize = fontsize;
            control.FontFamily = fontfamily;
            control.FontStyle = fontstyle.HasFlag(UDVFontStyle.Italic) ? FontStyles.Italic : FontStyles.Normal;
            control.FontWeight = fontstyle.HasFlag(UDVFontStyle.Bold) ? FontWeights.Bold : FontWeights.Normal;
            control.Foreground = foreground;
        }

        public void MakeSameStyle(TextBlock textblock)
        {
            textblock.FontSize = fontsize;
            textblock.FontFamily = fontfamily;
            textblock.FontStyle = fontstyle.HasFlag(UDVFontStyle.Italic) ? FontStyles.Italic : FontStyles.Normal;
            textblock.FontWeight = fontstyle.HasFlag(UDVFontStyle.Bold) ? FontWeights.Bold : FontWeights.Normal;
            // Assigning null when Underline is off clears an underline left by an earlier style.
            textblock.TextDecorations = fontstyle.HasFlag(UDVFontStyle.Underline) ? TextDecorations.Underline : null;
            textblock.Foreground = foreground;
        }

        public void MakeSameStyle(TextElement textelement)
        {
            textelement.FontSize = fontsize;
            textelement.FontFamily = fontfamily;
            textelement.FontStyle = fontstyle.HasFlag(UDVFontStyle.Italic) ? FontStyles.Italic : FontStyles.Normal;
            textelement.FontWeight = fontstyle.HasFlag(UDVFontStyle.Bold) ? FontWeights.Bold : FontWeights.Normal;
            // Underline is applied only when the element is an Inline; other text elements keep
            // whatever decorations they already had.
            if (textelement is Inline) ((Inline)textelement).TextDecorations = fontstyle.HasFlag(UDVFontStyle.Underline) ? TextDecorations.Underline : null;
            textelement.Foreground = foreground;
        }

        public IUDVTextItem Clone()
        {
            // The style is copied through LoadCommon, which also clones the brush, and the getter
            // through its own Clone. A null getter stays null in the copy.
            UDVTextItem ret = new UDVTextItem();
            ret.LoadCommon(this);
            ret.Getter = Getter?.Clone();
            return ret;
        }

        /// <summary>Copies the font and brush, not the text.</summary>
        public void LoadCommon(IUDVTextItem item)
        {
            // The public setters are used so that each copied property raises its change events on
            // this run.
            FontSize = item.FontSize;
            FontFamily = item.FontFamily;
            FontStyle = item.FontStyle;
            // Brush.Clone gives a separate, modifiable copy even of a frozen brush such as
            // Brushes.Black, so the two runs do not share one brush object.
            Foreground = item.Foreground?.Clone();
        }

        public void Counter(UDVFileStored fs)
        {
            // Each call adds one vote per property under these keys, which Save and Load read back
            // with PropMostlyOften, so the key strings must match exactly in all three methods.
            // The brush is wrapped so that tallying and the later comparison use UDVEquatableBrush
            // equality rather than brush references.
            fs.PropCountUp("UDVTextItem.FontSize", FontSize);
            fs.PropCountUp("UDVTextItem.FontFamily", FontFamily?.Source);
            fs.PropCountUp("UDVTextItem.FontStyle", FontStyle);
            fs.PropCountUp("UDVTextItem.Foreground", new UDVEquatableBrush(Foreground));
        }

        /// <summary>The text is always written; the style only where it differs from the file's most frequent one.</summary>
        public void Save(UDVFileStored fs, XElement xe)
        {
            // The text is written only when a getter exists; its ToString form is what
            // UDVValue<string>.Parse reads back in Load.
            if (Getter != null) xe.SetV(nameof(Getter), Getter.ToString());
            // Invariant culture keeps "12.5" readable on any locale and matches the invariant
            // parse in Load. For example, a size of 14 against a most frequent 12 writes
            // FontSize="14", while a size of 12 writes nothing.
            if (FontSize != fs.PropMostlyOften<double>("UDVTextItem.FontSize")) xe.SetV(nameof(FontSize), FontSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (FontFamily?.Source != fs.PropMostlyOften<string>("UDVTextItem.FontFamily")) xe.SetV(nameof(FontFamily), FontFamily?.Source);
            if (FontStyle != fs.PropMostlyOften<UDVFontStyle>("UDVTextItem.FontStyle")) xe.SetV(nameof(FontStyle), FontStyle.ToString());
            if (!new UDVEquatableBrush(Foreground).Equals(fs.PropMostlyOften<UDVEquatableBrush>("UDVTextItem.Foreground"))) xe.SetV(nameof(Foreground), new QConverter_Brush().ToTarget(Foreground));
        }

        public void Load(UDVFileStored fs, XElement xe)
        {
            // Every property first takes the file's most frequent value, so an attribute omitted
            // by Save falls back to exactly the value it was compared against.
            FontSize = fs.PropMostlyOften<double>("UDVTextItem.FontSize");
            string family = fs.PropMostlyOften<string>("UDVTextItem.FontFamily");
            // An empty or missing most frequent family keeps the run's current font.
            if (!string.IsNullOrEmpty(family)) FontFamily = new FontFamily(family);
            FontStyle = fs.PropMostlyOften<UDVFontStyle>("UDVTextItem.FontStyle");
            Foreground = fs.PropMostlyOften<UDVEquatableBrush>("UDVTextItem.Foreground").Brush;
            foreach (XAttribute xa in xe.Attributes())
            {
                try
                {
                    switch (xa.Name.LocalName)
                    {
                        // Assigning through the property moves the change subscription to the
                        // parsed value object.
                        case nameof(Getter): Getter = UDVValue<string>.Parse(xa.Value); break;
                        case nameof(FontSize): FontSize = double.Parse(xa.Value, System.Globalization.CultureInfo.InvariantCulture); break;
                        case nameof(FontFamily): FontFamily = new FontFamily(xa.Value); break;
                        case nameof(FontStyle): FontStyle = (UDVFontStyle)Enum.Parse(typeof(UDVFontStyle), xa.Value); break;
                        case nameof(Foreground): Foreground = new QConverter_Brush().ToSource(xa.Value); break;
                    }
                }
                catch (Exception) { }
            }
        }

        private void OnGetterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the getter's Value is forwarded, reported as a Getter change, so
            // UDVText raises TextChanged when the content changes; other getter properties are
            // ignored.
            if (e.PropertyName == "Value") IvProp1(nameof(Getter));
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        protected void IvProp1(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// 文本类：若干文本对象连成一行，按 TextAlignment 对齐。
    /// </summary>
    public class UDVText : UDVObject, IUDVText
    {
        private ObservableCollection<IUDVTextItem> items = new ObservableCollection<IUDVTextItem>();
        private TextAlignment textalignment = TextAlignment.Center;

        /// <summary>A text starts with one empty item.</summary>
        public UDVText()
        {
            // The handler is hooked before the first Add, so the initial run also gets its change
            // subscription.
            items.CollectionChanged += OnItemsCollectionChanged;
            SizeToContent = true;
            Add(new UDVTextItem());
        }

        /// <summary>A text of one item showing the given constant text.</summary>
        public static UDVText CreateWithText(string text)
        {
            UDVText ret = new UDVText();
            // Index 0 is the empty run the constructor added.
            ret[0].Getter = new UDVValue<string>() { Value = text };
            return ret;
        }

        public override string ToString()
        {
            // Runs are joined without separators: "Speed: " and "120" give "Speed: 120".
            return string.Concat(items.Select(_i => _i.GetText()));
        }

        public override Type WpfTargetType { get { return typeof(TextBlock); } }

        public TextAlignment TextAlignment { get { return textalignment; } set { IvProp0(nameof(TextAlignment)); textalignment = value; IvProp1(nameof(TextAlignment)); } }

        public int Count { get { return items.Count; } }
        public IUDVTextItem this[int id] { get { return items[id]; } }

        public void Clear() { items.Clear(); }
        /// <summary>
        /// A null run is ignored, so the list never holds null.
        /// </summary>
        public void Add(IUDVTextItem item) { if (item != null) items.Add(item); }
        public void Remove(IUDVTextItem item) { items.Remove(item); }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler TextChanged;

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Hooking added runs and unhooking removed ones lets each run's changes reach
            // TextChanged.
            if (e.OldItems != null) foreach (IUDVTextItem i in e.OldItems) i.PropertyChanged -= OnItemPropertyChanged;
            if (e.NewItems != null) foreach (IUDVTextItem i in e.NewItems) i.PropertyChanged += OnItemPropertyChanged;
            CollectionChanged?.Invoke(this, e);
            // Any change to the list also counts as a text change.
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        public override IUDVObject Create()
        {
            return new UDVText();
        }

        /// <summary>Takes the other text's items (copies) after the shared members.</summary>
        public override void Load(IUDVObject _that)
        {
            // The shared members are loaded first. If the source is not a text, loading stops
            // there; otherwise each run is cloned, so the two texts share no run objects.
            base.Load(_that);
            if (!(_that is IUDVText)) return;
            IUDVText that = (IUDVText)_that;
            Clear();
            for (int i = 0; i < that.Count; i++) Add(that[i].Clone());
        }

        /// <summary>Alignment and the font of every item from the other text's first item.</summary>
        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            if (!(_that is IUDVText)) return;
            IUDVText that = (IUDVText)_that;
            TextAlignment = that.TextAlignment;
            // If the source has no runs, this text's runs keep their own styles.
            if (that.Count > 0)
                foreach (IUDVTextItem item in items) item.LoadCommon(that[0]);
        }

        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp("UDVText.TextAlignment", TextAlignment);
            // Only UDVTextItem runs are tallied; other IUDVTextItem implementations are skipped
            // here and in Save.
            foreach (IUDVTextItem item in items) (item as UDVTextItem)?.Counter(fs);
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            if (TextAlignment != fs.PropMostlyOften<TextAlignment>("UDVText.TextAlignment")) xe.SetV(nameof(TextAlignment), TextAlignment.ToString());
            // Each run gets its own child element named UDVTextItem in list order, and Load
            // rebuilds the runs in that same order.
            foreach (IUDVTextItem item in items) (item as UDVTextItem)?.Save(fs, xe.AddC(nameof(UDVTextItem)));
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            TextAlignment = fs.PropMostlyOften<TextAlignment>("UDVText.TextAlignment");
            TextAlignment ta;
            // A missing or unparsable attribute makes TryParse fail, which keeps the file's most
            // frequent alignment set just above.
            if (Enum.TryParse(xe.GetV(nameof(TextAlignment)), out ta)) TextAlignment = ta;
            var xitems = xe.Elements(nameof(UDVTextItem)).ToList();
            // A layout saved without items keeps the one empty item it was made with.
            if (xitems.Count == 0) return;
            // Clearing removes the constructor's empty run before the saved runs are added.
            Clear();
            foreach (XElement xitem in xitems)
            {
                UDVTextItem item = new UDVTextItem();
                item.Load(fs, xitem);
                Add(item);
            }
        }
    }
}
