/*
 * Typed oscilloscope entry that keeps an IUDVValue<T> behind the untyped Value of its base, writes
 * and reads its name, stroke and value as XML attributes, and records samples. When IvValueChanged
 * is called, it converts the current value to a double and appends the point (milliseconds since
 * starttime, value) to data.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVOscilloscopeItem<T> : UDVOscilloscopeItem, IUDVOscilloscopeItem<T>
    {
        /// <summary>
        /// The element name is T's short type name, for example "Double" for T = double or "Int32"
        /// for int.
        /// </summary>
        public override string XName => typeof(T).Name;

        protected IUDVValue<T> value = new UDVPlcValue<T>();
        public override IUDVValue Value
        {
            get
            {
                return value;
            }
            set
            {
                // A value that is not an IUDVValue<T> becomes null through the as cast, so
                // assigning an IUDVValue<string> to a UDVOscilloscopeItem<double> clears Value.
                _SetValue(value as IUDVValue<T>);
            }
        }
        /// <summary>
        /// The typed interface property forwards to Value, so both views share one field and one
        /// setter path.
        /// </summary>
        IUDVValue<T> IUDVOscilloscopeItem<T>.Value {
            get {
                return Value as IUDVValue<T>;
            }
            set {
                Value = value;
            }
        }

        protected void _SetValue(IUDVValue<T> value)
        {
            IvProp0("Value");
            this.value = value;
            IvProp1("Value");
        }

        /// <summary>
        /// Copies Name and clones Stroke and Value so the copy can change independently; the Value
        /// setter keeps the clone only if it is still an IUDVValue&lt;T&gt;.
        /// </summary>
        public override IUDVOscilloscopeItem Clone()
        {
            return new UDVOscilloscopeItem<T>()
            {
                Name = Name,
                Stroke = Stroke?.Clone(),
                Value = Value?.Clone(),
            };
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            QConverter_Brush qconverter = new QConverter_Brush();
            xe.SetV("Name", Name);
            if (Stroke != null)
            {
                xe.SetV("Stroke", qconverter.ToTarget(Stroke));
            }
            // Value is written with ToString and read back with UDVValue<T>.Parse, so its text
            // must parse as a T value.
            if (Value != null)
            {
                xe.SetV("Value", Value.ToString());
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            QConverter_Brush qconverter = new QConverter_Brush();
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case "Name":
                        Name = xa.Value;
                        break;
                    case "Stroke":
                        Stroke = qconverter.ToSource(xa.Value);
                        break;
                    case "Value":
                        Value = UDVValue<T>.Parse(xa.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Does the same sampling as IvValueChanged, but only for change events whose property name
        /// is "Value".
        /// </summary>
        private void OnValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                TimeSpan ts = DateTime.Now - starttime;
                UDVConvert<T, double> nval = new UDVConvert<T, double>();
                nval.Source = value;
                double x = ts.TotalMilliseconds;
                double y = nval.Value;

                //当表示时间超出起动时间后
                if (x >= 0)
                {
                    this.data.Add(new Point(x, y));
                }
            }
        }

        /// <summary>
        /// Example: with starttime 2.5 seconds ago and a value of 7, the point (2500, 7) is
        /// appended. While starttime is still ahead, x is negative and no point is added.
        /// </summary>
        public override void IvValueChanged()
        {
            TimeSpan ts = DateTime.Now - starttime;
            UDVConvert<T, double> nval = new UDVConvert<T, double>();
            nval.Source = value;
            double x = ts.TotalMilliseconds;
            double y = nval.Value;

            //当表示时间超出起动时间后
            if(x >= 0)
            {
                data.Add(new Point(x, y));
            }
        }
    }
}
