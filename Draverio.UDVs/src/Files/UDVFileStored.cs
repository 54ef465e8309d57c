using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Medias;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Files
{
    /// <summary>
    /// The shared defaults of one UDV file. Before saving, every object counts its property values
    /// (Counter); the most frequent value of each property is written once into the file, and an
    /// object writes a property only where it differs from it. Loading reads those values back
    /// first, so an omitted property takes the file's most frequent value.
    /// </summary>
    public class UDVFileStored
    {
        /// <summary>The file being loaded now, so that values read during loading can reach its project.</summary>
        public static UDVFileStored Loading { get; private set; }

        /// <summary>Stands for a counted null, which a dictionary cannot hold as a key.</summary>
        private static readonly object nullkey = new object();

        private Dictionary<string, Dictionary<object, int>> counts = new Dictionary<string, Dictionary<object, int>>();
        private Dictionary<string, object> mostlyoften = new Dictionary<string, object>();
        private Dictionary<string, string> storedtexts = new Dictionary<string, string>();
        private UDVProject loadingproject;

        /// <summary>A file to count and save.</summary>
        public UDVFileStored()
        {
        }

        /// <summary>A file to load into the given project; xstored is the element Save wrote (null for none).</summary>
        public UDVFileStored(UDVProject _loadingproject, XElement xstored)
        {
            loadingproject = _loadingproject;
            if (xstored == null) return;
            foreach (XElement xprop in xstored.Elements("Prop"))
            {
                string name = xprop.GetV("Name");
                if (string.IsNullOrEmpty(name)) continue;
                // A property without a Value attribute stands for a null most frequent value.
                storedtexts[name] = xprop.Attribute("Value")?.Value;
            }
        }

        public UDVProject LoadingProject { get { return loadingproject; } }

        /// <summary>Makes this the file being loaded until EndLoading.</summary>
        public void BeginLoading() { Loading = this; }

        public void EndLoading() { if (Loading == this) Loading = null; }

        /// <summary>Counts one value of the named property.</summary>
        public void PropCountUp<T>(string name, T value)
        {
            Dictionary<object, int> count;
            if (!counts.TryGetValue(name, out count))
            {
                count = new Dictionary<object, int>();
                counts.Add(name, count);
            }
            object key = (object)value ?? nullkey;
            int n;
            count.TryGetValue(key, out n);
            count[key] = n + 1;
            mostlyoften.Remove(name);
        }

        /// <summary>
        /// The most frequent value of the named property: the counted one while saving, the stored
        /// one while loading, and default(T) for a property never counted or stored.
        /// </summary>
        public T PropMostlyOften<T>(string name)
        {
            object value;
            if (!mostlyoften.TryGetValue(name, out value))
            {
                Dictionary<object, int> count;
                string text;
                if (counts.TryGetValue(name, out count) && count.Count > 0)
                {
                    // Ties go to the value counted first.
                    value = count.Aggregate((a, b) => b.Value > a.Value ? b : a).Key;
                    if (value == nullkey) value = null;
                }
                else if (storedtexts.TryGetValue(name, out text))
                {
                    value = text == null ? null : FromText(typeof(T), text);
                }
                else
                {
                    value = default(T);
                }
                mostlyoften[name] = value;
            }
            return value is T ? (T)value : default(T);
        }

        /// <summary>Writes the most frequent value of every counted property under xe.</summary>
        public void Save(XElement xe)
        {
            foreach (string name in counts.Keys.ToList())
            {
                object value = PropMostlyOften<object>(name);
                XElement xprop = xe.AddC("Prop");
                xprop.SetV("Name", name);
                string text = value == null ? null : ToText(value);
                if (text != null) xprop.SetV("Value", text);
            }
        }

        private static string ToText(object value)
        {
            if (value is UDVEquatableBrush) return ((UDVEquatableBrush)value).Brush == null ? null : new QConverter_Brush().ToTarget(((UDVEquatableBrush)value).Brush);
            if (value is Brush) return new QConverter_Brush().ToTarget((Brush)value);
            if (value is Thickness) return new QConverter_Thickness().ToTarget((Thickness)value);
            if (value is IUDVValue) return UDVValue.ToStringWithTypeUnknown((IUDVValue)value);
            if (value is IConvertible) return Convert.ToString(value, CultureInfo.InvariantCulture);
            return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
        }

        /// <summary>
        /// Reads a number written with the invariant culture, or, failing that, one an older save
        /// wrote with the current culture.
        /// </summary>
        internal static double ParseNumber(string text)
        {
            double d;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            return double.Parse(text);
        }

        private static object FromText(Type type, string text)
        {
            if (type == typeof(UDVEquatableBrush)) return new UDVEquatableBrush(new QConverter_Brush().ToSource(text));
            if (typeof(Brush).IsAssignableFrom(type)) return new QConverter_Brush().ToSource(text);
            if (type == typeof(Thickness)) return new QConverter_Thickness().ToSource(text);
            if (type == typeof(IUDVValue)) return UDVValue.ParseWithTypeUnknown(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(string) || type == typeof(object)) return text;
            if (typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }
    }
}
