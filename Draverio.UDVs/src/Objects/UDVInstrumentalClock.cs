/*
 * Holds the settings of the clock object (angles, direction, two split counts, two brushes, three
 * IUDVValue objects, a ruler accuracy and an optional ruler text template) and moves them between
 * instances and XML. Every setter calls IvProp0 before and IvProp1 after storing its field, so
 * changes must go through the properties to get both calls. Saving takes two passes. Counter first
 * tallies each value under a "UDVInstrumentalClock.*" key in the UDVFileStored, then Save writes
 * an attribute only where the object differs from the common value for that key. Load reverses
 * this: it starts every tallied property from that common value and lets attributes and a template
 * child element override it.
 */
using Draverio.Common;
using Draverio.Common.Converters;
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVInstrumentalClock : UDVObject, IUDVInstrumentalClock
    {
        public override string XName => "UDVInstrumentalClock";

        /// <summary>
        /// These defaults only hold for objects made with new or Create. Load(UDVFileStored,
        /// XElement) overwrites every field except RulerTextTemplate from the file's tally.
        /// </summary>
        private double startangle = 180;
        public double StartAngle
        {
            get
            {
                return startangle;
            }
            set
            {
                // Every setter below follows this pattern. IvProp0 runs while the old value is
                // still in the field and IvProp1 runs after the new one is stored, each with the
                // property's name. The value is stored without any range check, even when it
                // equals the old one.
                IvProp0("StartAngle");
                startangle = value;
                IvProp1("StartAngle");
            }
        }

        private double containsangle = 180;
        public double ContainsAngle
        {
            get
            {
                return containsangle;
            }
            set
            {
                IvProp0("ContainsAngle");
                containsangle = value;
                IvProp1("ContainsAngle");
            }
        }

        private bool isclockwise = true;
        public bool IsClockwise
        {
            get
            {
                return isclockwise;
            }
            set
            {
                IvProp0("IsClockwise");
                isclockwise = value;
                IvProp1("IsClockwise");
            }
        }

        private int mainsplit = 6;
        public int MainSplit
        {
            get
            {
                return mainsplit;
            }
            set
            {
                IvProp0("MainSplit");
                mainsplit = value;
                IvProp1("MainSplit");
            }
        }

        private int subsplit = 2;
        public int SubSplit
        {
            get
            {
                return subsplit;
            }
            set
            {
                IvProp0("SubSplit");
                subsplit = value;
                IvProp1("SubSplit");
            }
        }

        private Brush pointerbrush = Brushes.Black;
        public Brush PointerBrush
        {
            get
            {
                return pointerbrush;
            }
            set
            {
                IvProp0("PointerBrush");
                pointerbrush = value;
                IvProp1("PointerBrush");
            }
        }

        private Brush pointerchairbrush = Brushes.Black;
        public Brush PointerChairBrush
        {
            get
            {
                return pointerchairbrush;
            }
            set
            {
                IvProp0("PointerChairBrush");
                pointerchairbrush = value;
                IvProp1("PointerChairBrush");
            }
        }

        /// <summary>
        /// Getter starts as a UDVPlcValue&lt;int&gt;, while Mininum and Maxinum start as plain
        /// UDVValue&lt;int&gt; objects holding 0, so a fresh instance has both limits equal.
        /// </summary>
        private IUDVValue getter = new UDVPlcValue<int>();
        public IUDVValue Getter
        {
            get
            {
                return getter;
            }
            set
            {
                IvProp0("Getter");
                getter = value;
                IvProp1("Getter");
            }
        }

        private IUDVValue mininum = new UDVValue<int>() { Value = 0 };
        public IUDVValue Mininum
        {
            get
            {
                return mininum;
            }
            set
            {
                IvProp0("Mininum");
                mininum = value;
                IvProp1("Mininum");
            }
        }

        private IUDVValue maxinum = new UDVValue<int>() { Value = 0 };
        public IUDVValue Maxinum
        {
            get
            {
                return maxinum;
            }
            set
            {
                IvProp0("Maxinum");
                maxinum = value;
                IvProp1("Maxinum");
            }
        }

        private double ruleraccuracy = 2;
        public double RulerAccuracy
        {
            get
            {
                return ruleraccuracy;
            }
            set
            {
                IvProp0("RulerAccuracy");
                ruleraccuracy = value;
                IvProp1("RulerAccuracy");
            }
        }

        /// <summary>
        /// Null by default. It has no tally key in Counter, so Save writes it as a child element
        /// whenever it is set, and Load leaves it unchanged when no such element is present.
        /// </summary>
        private IUDVTextItem rulertexttemplate;
        public IUDVTextItem RulerTextTemplate
        {
            get
            {
                return rulertexttemplate;
            }
            set
            {
                IvProp0("RulerTextTemplate");
                rulertexttemplate = value;
                IvProp1("RulerTextTemplate");
            }
        }

        /// <summary>
        /// Returns a new instance with the defaults above and copies nothing from this one; copying
        /// state is done by Load(IUDVObject).
        /// </summary>
        public override IUDVObject Create()
        {
            return new UDVInstrumentalClock();
        }
        /// <summary>
        /// Copies another clock's settings through the setters, so IvProp0/IvProp1 run for each.
        /// Brushes are assigned by reference and end up shared by both objects, while the three
        /// values and the template are cloned so later edits of one object's values do not reach
        /// the other. A source that is not a UDVInstrumentalClock gets only the base copy, and a
        /// null value on the source stays null here.
        /// </summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (_that is UDVInstrumentalClock that)
            {
                StartAngle = that.StartAngle;
                ContainsAngle = that.ContainsAngle;
                IsClockwise = that.IsClockwise;
                MainSplit = that.MainSplit;
                SubSplit = that.SubSplit;
                PointerBrush = that.PointerBrush;
                PointerChairBrush = that.PointerChairBrush;
                Getter = that.Getter?.Clone();
                Mininum = that.Mininum?.Clone();
                Maxinum = that.Maxinum?.Clone();
                RulerAccuracy = that.RulerAccuracy;
                RulerTextTemplate = that.RulerTextTemplate?.Clone();
            }
        }
        /// <summary>
        /// Records each tracked property under its key in fs; Save and Load read them back through
        /// PropMostlyOften with the same keys. It must run for a file's objects before Save, or
        /// Save has no common value to compare with. Brushes are wrapped in UDVEquatableBrush so
        /// the tally compares them through that wrapper's Equals; RulerTextTemplate is not
        /// recorded.
        /// </summary>
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp("UDVInstrumentalClock.StartAngle", StartAngle);
            fs.PropCountUp("UDVInstrumentalClock.ContainsAngle", ContainsAngle);
            fs.PropCountUp("UDVInstrumentalClock.IsClockwise", IsClockwise);
            fs.PropCountUp("UDVInstrumentalClock.MainSplit", MainSplit);
            fs.PropCountUp("UDVInstrumentalClock.SubSplit", SubSplit);
            fs.PropCountUp("UDVInstrumentalClock.PointerBrush", new UDVEquatableBrush(PointerBrush));
            fs.PropCountUp("UDVInstrumentalClock.PointerChairBrush", new UDVEquatableBrush(PointerChairBrush));
            fs.PropCountUp("UDVInstrumentalClock.Getter", Getter);
            fs.PropCountUp("UDVInstrumentalClock.Mininum", Mininum);
            fs.PropCountUp("UDVInstrumentalClock.Maxinum", Maxinum);
            fs.PropCountUp("UDVInstrumentalClock.RulerAccuracy", RulerAccuracy);
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);

            // One converter serves both brush attributes: ToTarget turns a Brush into attribute
            // text, and Load reads it back with ToSource.
            QConverter_Brush qconverter = new QConverter_Brush();
            // Each check writes an attribute only when the object's value differs from the common
            // value for its key. For example, if the common StartAngle is 180, a clock at 180
            // writes nothing and Load gets 180 back from the tally, while a clock at 90 writes
            // StartAngle="90", which overrides the tally on Load. Doubles use the invariant
            // culture so the text does not depend on the machine's decimal separator.
            if (StartAngle != fs.PropMostlyOften<double>("UDVInstrumentalClock.StartAngle"))
            {
                xe.SetV("StartAngle", StartAngle.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (ContainsAngle != fs.PropMostlyOften<double>("UDVInstrumentalClock.ContainsAngle"))
            {
                xe.SetV("ContainsAngle", ContainsAngle.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsClockwise != fs.PropMostlyOften<bool>("UDVInstrumentalClock.IsClockwise"))
            {
                xe.SetB("IsClockwise", IsClockwise);
            }
            if (MainSplit != fs.PropMostlyOften<int>("UDVInstrumentalClock.MainSplit"))
            {
                xe.SetI("MainSplit", MainSplit);
            }
            if (SubSplit != fs.PropMostlyOften<double>("UDVInstrumentalClock.SubSplit"))
            {
                xe.SetI("SubSplit", SubSplit);
            }
            if (!(new UDVEquatableBrush(PointerBrush).Equals(fs.PropMostlyOften<UDVEquatableBrush>("UDVInstrumentalClock.PointerBrush"))))
            {
                xe.SetV("PointerBrush", qconverter.ToTarget(PointerBrush));
            }
            if (!(new UDVEquatableBrush(PointerChairBrush).Equals(fs.PropMostlyOften<UDVEquatableBrush>("UDVInstrumentalClock.PointerChairBrush"))))
            {
                xe.SetV("PointerChairBrush", qconverter.ToTarget(PointerChairBrush));
            }
            // A null Getter, Mininum or Maxinum writes no attribute, so on Load that property gets
            // a clone of the common value instead of null. Values are written with
            // ToStringWithTypeUnknown and turned back into values by ParseWithTypeUnknown in Load.
            if (Getter != null && !Getter.Equals(fs.PropMostlyOften<IUDVValue>("UDVInstrumentalClock.Getter")))
            {
                xe.SetV("Getter", UDVValue.ToStringWithTypeUnknown(Getter));
            }
            if (Mininum != null && !Mininum.Equals(fs.PropMostlyOften<IUDVValue>("UDVInstrumentalClock.Mininum")))
            {
                xe.SetV("Mininum", UDVValue.ToStringWithTypeUnknown(Mininum));
            }
            if (Maxinum != null && !Maxinum.Equals(fs.PropMostlyOften<IUDVValue>("UDVInstrumentalClock.Maxinum")))
            {
                xe.SetV("Maxinum", UDVValue.ToStringWithTypeUnknown(Maxinum));
            }
            if (RulerAccuracy != fs.PropMostlyOften<int>("UDVInstrumentalClock.RulerAccuracy"))
            {
                xe.SetV("RulerAccuracy", RulerAccuracy.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            // The template is saved as a child element named after the property, filled in by
            // UDVTextItem's own Save.
            if (RulerTextTemplate != null)
            {
                (RulerTextTemplate as UDVTextItem).Save(fs, xe.AddC("UDVInstrumentalClock.RulerTextTemplate"));
            }
        }
        /// <summary>
        /// Restores in layers. First every tallied property is set to the common value for its key,
        /// then each attribute Save wrote replaces its property, and then a template child element,
        /// if present, is loaded. Both steps use the setters, so a property that also has an
        /// attribute goes through IvProp0/IvProp1 twice.
        /// </summary>
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            QConverter_Brush qconverter = new QConverter_Brush();
            StartAngle = fs.PropMostlyOften<double>("UDVInstrumentalClock.StartAngle");
            ContainsAngle = fs.PropMostlyOften<double>("UDVInstrumentalClock.ContainsAngle");
            IsClockwise = fs.PropMostlyOften<bool>("UDVInstrumentalClock.IsClockwise");
            MainSplit = fs.PropMostlyOften<int>("UDVInstrumentalClock.MainSplit");
            SubSplit = fs.PropMostlyOften<int>("UDVInstrumentalClock.SubSplit");
            PointerBrush = fs.PropMostlyOften<UDVEquatableBrush>("UDVInstrumentalClock.PointerBrush").Brush;
            PointerChairBrush = fs.PropMostlyOften<UDVEquatableBrush>("UDVInstrumentalClock.PointerChairBrush").Brush;
            // Assigns a clone of the tally's object, so gauges loaded with the common value do not
            // share one Getter, Mininum and Maxinum instance.
            Getter = fs.PropMostlyOften<IUDVValue>("UDVInstrumentalClock.Getter")?.Clone();
            Mininum = fs.PropMostlyOften<IUDVValue>("UDVInstrumentalClock.Mininum")?.Clone();
            Maxinum = fs.PropMostlyOften<IUDVValue>("UDVInstrumentalClock.Maxinum")?.Clone();
            RulerAccuracy = fs.PropMostlyOften<int>("UDVInstrumentalClock.RulerAccuracy");
            // Save writes numbers with the invariant culture; a number an older save wrote with the
            // current culture is still read. Unknown attributes are ignored.
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case "StartAngle":
                        StartAngle = UDVFileStored.ParseNumber(xa.Value);
                        break;
                    case "ContainsAngle":
                        ContainsAngle = UDVFileStored.ParseNumber(xa.Value);
                        break;
                    case "IsClockwise":
                        // bool.Parse and int.Parse throw a FormatException on malformed text,
                        // which ends this Load with the later attributes and the template unread.
                        IsClockwise = bool.Parse(xa.Value);
                        break;
                    case "MainSplit":
                        MainSplit = int.Parse(xa.Value);
                        break;
                    case "SubSplit":
                        SubSplit = int.Parse(xa.Value);
                        break;
                    case "PointerBrush":
                        PointerBrush = qconverter.ToSource(xa.Value);
                        break;
                    case "PointerChairBrush":
                        PointerChairBrush = qconverter.ToSource(xa.Value);
                        break;
                    case "Getter":
                        Getter = UDVValue.ParseWithTypeUnknown(xa.Value);
                        break;
                    case "Mininum":
                        Mininum = UDVValue.ParseWithTypeUnknown(xa.Value);
                        break;
                    case "Maxinum":
                        Maxinum = UDVValue.ParseWithTypeUnknown(xa.Value);
                        break;
                    case "RulerAccuracy":
                        RulerAccuracy = UDVFileStored.ParseNumber(xa.Value);
                        break;
                }
            }
            foreach (XElement xe_ in xe.Elements())
            {
                // Each child with this name builds a fresh UDVTextItem; if several are present,
                // the last one read is kept.
                if (xe_.Name.LocalName == "UDVInstrumentalClock.RulerTextTemplate")
                {
                    UDVTextItem item = new UDVTextItem();
                    item.Load(fs, xe_);
                    RulerTextTemplate = item;
                }
            }
        }
    }
}
