/*
 * Defines histogram items: an abstract base that holds a name and fill brush and raises
 * PropertyChanging before and PropertyChanged after each set, and a generic subclass that stores
 * Value, Mininum and Maxinum as IUDVValue<T>. GetOccupied turns those three into a 0 to 1 fraction
 * of the bar. Clone and Load assign through the setters, and Save persists the item as attributes.
 * LoadXml chooses the generic type from the element name, which matches the XName the subclass
 * writes, so saved items come back with the same T.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// UDV直方圖表項目物件類
    /// </summary>
    public abstract class UDVHistogramItem : IUDVHistogramItem
    {

        /// <summary>
        /// Used as the element name when a histogram saves its items, and matched again by LoadXml.
        /// </summary>
        public abstract string XName { get; }

        /// <summary>
        /// This default name remains when Load finds no Name attribute.
        /// </summary>
        protected string name = "数值";

        public string Name
        {
            get { return name; }
            set
            {
                IvProp0(nameof(Name));
                name = value;
                IvProp1(nameof(Name));
            }
        }

        public abstract IUDVValue Value { get; set; }

        protected System.Windows.Media.Brush fill = System.Windows.Media.Brushes.Black;

        /// <summary>
        /// 填滿
        /// </summary>
        public System.Windows.Media.Brush Fill
        {
            get { return fill; }
            set
            {
                IvProp0(nameof(Fill));
                fill = value;
                IvProp1(nameof(Fill));
            }
        }

        public abstract IUDVValue Mininum { get; set; }

        public abstract IUDVValue Maxinum { get; set; }

        public abstract double GetOccupied();

        public abstract IUDVHistogramItem Clone();

        public abstract void Save(UDVFileStored fs, XElement xe);

        public abstract void Load(UDVFileStored fs, XElement xe);

        /// <summary>
        /// Upper-cases the element name so matching ignores case, and accepts both C# keywords and
        /// CLR names: an element "Single" from UDVHistogramItem&lt;float&gt; becomes "SINGLE" and
        /// takes the float branch. Other names, such as byte or decimal, return null.
        /// </summary>
        public static UDVHistogramItem LoadXml(UDVFileStored fs, XElement xe)
        {
            switch (xe.Name.LocalName.ToUpperInvariant())
            {
                case "USHORT":
                case "UINT16":
                    {
                        var x = new UDVHistogramItem<ushort>();
                        x.Load(fs, xe);
                        return x;
                    }
                case "UINT":
                case "UINT32":
                    {
                        var x = new UDVHistogramItem<uint>();
                        x.Load(fs, xe);
                        return x;
                    }
                case "ULONG":
                case "UINT64":
                    {
                        var x = new UDVHistogramItem<ulong>();
                        x.Load(fs, xe);
                        return x;
                    }
                case "SHORT":
                case "INT16":
                    {
                        var x = new UDVHistogramItem<short>();
                        x.Load(fs, xe);
                        return x;
                    }
                case "INT":
                case "INT32":
                    {
                        var x = new UDVHistogramItem<int>();
                        x.Load(fs, xe);
                        return x;
                    }
                case "LONG":
                case "INT64":
                    {
                        var x = new UDVHistogramItem<long>();
                        x.Load(fs, xe);
                        return x;
                    }
                case "FLOAT":
                case "SINGLE":
                    {
                        var x = new UDVHistogramItem<float>();
                        x.Load(fs, xe);
                        return x;
                    }
                case "DOUBLE":
                    {
                        var x = new UDVHistogramItem<double>();
                        x.Load(fs, xe);
                        return x;
                    }

            }
            return null;
        }

        /// <summary>
        /// 屬性變更前
        /// </summary>
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// 屬性變更後
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 前置作業移入相容
        /// </summary>
        protected void IvProp0(string name)
        {
            // Raised before the field changes, which lets UDVHistogram unhook the outgoing value;
            // setters therefore call IvProp0 before assigning and IvProp1 after.
            PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// 後續作業移入相容
        /// </summary>
        protected void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        protected UDVHistogramItem() { }

    }

    /// <summary>
    /// UDV直方圖表項目物件類
    /// </summary>
    public class UDVHistogramItem<T> : UDVHistogramItem, IUDVHistogramItem<T>
    {

        /// <summary>
        /// Gives the CLR type name, e.g. Int32 or UInt64, not the C# keyword.
        /// </summary>
        public override string XName { get { return typeof(T).Name; } }

        /// <summary>
        /// Value starts set while Mininum and Maxinum start null, so GetOccupied returns 0 until
        /// both bounds are assigned.
        /// </summary>
        protected IUDVValue<T> value = new UDVPlcValue<T>();

        public override IUDVValue Value
        {
            get
            {
                return value;
            }
            set
            {
                IvProp0(nameof(Value));
                // The as-cast stores null for a value of another element type, yet both change
                // events still fire.
                this.value = value as IUDVValue<T>;
                IvProp1(nameof(Value));
            }
        }

        /// <summary>
        /// Forwards through the overriding property, so typed callers also raise the change events;
        /// the same holds for Mininum and Maxinum below.
        /// </summary>
        IUDVValue<T> IUDVHistogramItem<T>.Value
        {
            get { return Value as IUDVValue<T>; }
            set { Value = value; }
        }

        protected IUDVValue<T> mininum;

        public override IUDVValue Mininum
        {
            get
            {
                return mininum;
            }
            set
            {
                IvProp0(nameof(Mininum));
                mininum = value as IUDVValue<T>;
                IvProp1(nameof(Mininum));
            }
        }

        IUDVValue<T> IUDVHistogramItem<T>.Mininum
        {
            get { return Mininum as IUDVValue<T>; }
            set { Mininum = value; }
        }

        protected IUDVValue<T> maxinum;

        public override IUDVValue Maxinum
        {
            get
            {
                return maxinum;
            }
            set
            {
                IvProp0(nameof(Maxinum));
                maxinum = value as IUDVValue<T>;
                IvProp1(nameof(Maxinum));
            }
        }

        IUDVValue<T> IUDVHistogramItem<T>.Maxinum
        {
            get { return Maxinum as IUDVValue<T>; }
            set { Maxinum = value; }
        }

        public override double GetOccupied()
        {
            // A missing value or bound yields 0 instead of a partial fill.
            if (value == null) return 0;
            if (mininum == null) return 0;
            if (maxinum == null) return 0;
            // Each of the three is read as a double through UDVConvert<T, double> so the fraction
            // is computed in floating point whatever T is.
            var w0d = new UDVConvert<T, double>() { Source = value };
            var w1d = new UDVConvert<T, double>() { Source = mininum };
            var w2d = new UDVConvert<T, double>() { Source = maxinum };
            var v = w0d.Value;
            var d1 = w1d.Value;
            var d2 = w2d.Value;
            // Equal bounds would divide by zero, so they also give 0.
            if (d1 == d2) return 0;
            // The position is (value − min) / (max − min), clamped to [0, 1]: with min 0 and max
            // 200, value 50 gives 0.25 and value 250 gives 1.25, clamped to 1; with min 100 and
            // max 0, value 25 gives 0.75.
            return Math.Min(Math.Max((v - d1) / (d2 - d1), 0), 1);
        }

        public override IUDVHistogramItem Clone()
        {
            // Assigns through the setters, but a fresh item has no subscribers yet, so the change
            // events reach no one; the brush and each value are taken through their own Clone().
            return new UDVHistogramItem<T>()
            {
                Name = Name,
                Fill = Fill?.Clone(),
                Value = Value?.Clone(),
                Mininum = Mininum?.Clone(),
                Maxinum = Maxinum?.Clone(),
            };
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            // Writes attributes only, omitting null members; Fill goes through
            // QConverter_Brush.ToTarget and values through ToString, which Load reverses with
            // ToSource and UDVValue<T>.Parse.
            var cbrush = new QConverter_Brush();
            xe.SetV(nameof(Name), Name);
            if (Fill != null) xe.SetV(nameof(Fill), cbrush.ToTarget(Fill));
            if (Value != null) xe.SetV(nameof(Value), Value.ToString());
            if (Mininum != null) xe.SetV(nameof(Mininum), Mininum.ToString());
            if (Maxinum != null) xe.SetV(nameof(Maxinum), Maxinum.ToString());
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            var cbrush = new QConverter_Brush();
            // Attributes that are absent leave current values untouched, so a new item keeps its
            // default name, black fill and initial Value; unknown attributes are ignored.
            foreach (var attr in xe.Attributes())
            {
                switch (attr.Name.LocalName)
                {
                    case nameof(Name):
                        Name = attr.Value;
                        break;
                    case nameof(Fill):
                        Fill = cbrush.ToSource(attr.Value);
                        break;
                    case nameof(Value):
                        Value = UDVValue<T>.Parse(attr.Value);
                        break;
                    case nameof(Mininum):
                        Mininum = UDVValue<T>.Parse(attr.Value);
                        break;
                    case nameof(Maxinum):
                        Maxinum = UDVValue<T>.Parse(attr.Value);
                        break;
                }
            }
        }
    }
}
