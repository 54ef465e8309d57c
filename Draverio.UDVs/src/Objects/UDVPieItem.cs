/*
 * Defines pie slices that carry a name, a fill brush and a typed value, and turn that value into a
 * non-negative weight. The abstract base raises PropertyChanging before and PropertyChanged after
 * each setter, which a containing pie uses to follow Value replacements. The generic subclass
 * fixes the value type T and writes itself as attributes on an element named after T. LoadXml maps
 * such an element name back to the matching T to rebuild the slice.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public abstract class UDVPieItem
    : IUDVPieItem
    {
        protected string name = "数值";
        protected Brush fill = Brushes.Black;

        public abstract string XName
        {
            get;
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.IvProp0("Name");
                this.name = value;
                this.IvProp1("Name");
            }
        }
        public abstract IUDVValue Value
        {
            get;
            set;
        }
        public Brush Fill
        {
            get
            {
                return this.fill;
            }
            set
            {
                this.IvProp0("Fill");
                this.fill = value;
                this.IvProp1("Fill");
            }
        }

        public abstract double GetWeight();
        public abstract IUDVPieItem Clone();

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// IvProp0 and IvProp1 must bracket each change, so listeners reading the object during
        /// PropertyChanging still see the old value.
        /// </summary>
        protected void IvProp0(string name)
        {
            this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        protected void IvProp1(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        // 储存读取抽象化
        public abstract void Save(UDVFileStored fs, XElement xe);
        public abstract void Load(UDVFileStored fs, XElement xe);

        // 储存读取静态加工
        public static UDVPieItem LoadXml(UDVFileStored fs, XElement xe)
        {
            var name = xe.Name.LocalName.ToUpperInvariant();
            switch (name)
            {
                case "USHORT":
                case "UINT16":
                    {
                        var item = new UDVPieItem<ushort>();
                        item.Load(fs, xe);
                        return item;
                    }
                case "UINT":
                case "UINT32":
                    {
                        var item = new UDVPieItem<uint>();
                        item.Load(fs, xe);
                        return item;
                    }
                case "ULONG":
                case "UINT64":
                    {
                        var item = new UDVPieItem<ulong>();
                        item.Load(fs, xe);
                        return item;
                    }
                case "SHORT":
                case "INT16":
                    {
                        var item = new UDVPieItem<short>();
                        item.Load(fs, xe);
                        return item;
                    }
                case "INT":
                case "INT32":
                    {
                        var item = new UDVPieItem<int>();
                        item.Load(fs, xe);
                        return item;
                    }
                case "LONG":
                case "INT64":
                    {
                        var item = new UDVPieItem<long>();
                        item.Load(fs, xe);
                        return item;
                    }
                case "FLOAT":
                case "SINGLE":
                    {
                        var item = new UDVPieItem<float>();
                        item.Load(fs, xe);
                        return item;
                    }
                case "DOUBLE":
                    {
                        var item = new UDVPieItem<double>();
                        item.Load(fs, xe);
                        return item;
                    }
                default:
                    break;
            }
            return null;
        }
    }
    public class UDVPieItem<T>
        : UDVPieItem,
        IUDVPieItem<T>
    {
        /// <summary>
        /// Starts with a fresh value object so a new slice has a Value before one is assigned or
        /// loaded.
        /// </summary>
        protected IUDVValue<T> value = new UDVPlcValue<T>();

        public override string XName
        {
            get
            {
                return typeof(T).Name;
            }
        }
        /// <summary>
        /// The setter casts with as, so assigning a value that is not an IUDVValue&lt;T&gt; stores
        /// null; PropertyChanging and PropertyChanged still fire around it.
        /// </summary>
        public override IUDVValue Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.IvProp0("Value");
                this.value = value as IUDVValue<T>;
                this.IvProp1("Value");
            }
        }
        /// <summary>
        /// The interface-typed Value goes through the overridden property, so notifications fire
        /// whichever way it is set.
        /// </summary>
        IUDVValue<T> IUDVPieItem<T>.Value
        {
            get
            {
                return this.Value as IUDVValue<T>;
            }
            set
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// A null value weighs 0, and the converted number is clamped at zero: a value of -5 gives
        /// weight 0, a value of 3 gives 3.0.
        /// </summary>
        public override double GetWeight()
        {
            if (this.value == null)
                return 0;
            var converter = new UDVConvert<T, double>() { Source = this.value };
            return Math.Max(0, converter.Value);
        }
        public override IUDVPieItem Clone()
        {
            // Properties go through the setters of a fresh item that has no listeners yet, so
            // nothing is notified; Fill and Value are cloned when present and set to null
            // otherwise.
            return new UDVPieItem<T>() { Name = this.Name, Fill = this.Fill?.Clone(), Value = this.Value?.Clone() };
        }

        // 文件储存
        public override void Save(UDVFileStored fs, XElement xe)
        {
            var converter = new QConverter_Brush();
            // Name is always written; Fill and Value only when set, and Value is written with
            // ToString, which UDVValue<T>.Parse in Load must be able to read back.
            xe.SetV("Name", this.Name);
            if (this.Fill != null)
                xe.SetV("Fill", converter.ToTarget(this.Fill));
            if (this.Value != null)
                xe.SetV("Value", this.Value.ToString());
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            var converter = new QConverter_Brush();
            // Attributes missing from the element leave the defaults in place and unknown ones are
            // ignored; each known one goes through its setter so listeners are notified.
            foreach (XAttribute att in xe.Attributes())
            {
                switch (att.Name.LocalName)
                {
                    case "Name":
                        this.Name = att.Value;
                        break;
                    case "Fill":
                        this.Fill = converter.ToSource(att.Value);
                        break;
                    case "Value":
                        this.Value = UDVValue<T>.Parse(att.Value);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
