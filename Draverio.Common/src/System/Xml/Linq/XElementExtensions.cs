/*
 * Reads and writes XML attributes as strings, booleans, integers and floats. The getters fall back
 * to a default when an attribute is missing or does not parse, and a further helper appends a
 * named child element. The setters write each value's ToString form, which the matching getter's
 * TryParse reads back.
 */
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;

namespace System.Xml.Linq
{
    public static class XElementExtensions
    {
        public static string GetV(this XElement xe, string name)
        {
            XAttribute xa = xe.Attribute(name);
            return xa?.Value ?? string.Empty;
        }
        public static string GetV(this XElement xe, string name, string defaultvalue)
        {
            XAttribute xa = xe.Attribute(name);
            // An attribute that exists but is empty returns an empty string, not the default; the
            // default applies only when the attribute is missing.
            return xa?.Value ?? defaultvalue;
        }
        public static bool GetB(this XElement xe, string name)
        {
            return xe.GetB(name, false);
        }
        public static bool GetB(this XElement xe, string name, bool defaultvalue)
        {
            XAttribute xa = xe.Attribute(name);
            bool retbool = false;
            // bool.TryParse ignores case and surrounding whitespace, so both "True" written by
            // SetB and "false" parse. "1" does not parse and yields the default.
            if (xa == null || !bool.TryParse(xa.Value, out retbool)) return defaultvalue;
            return retbool;
        }
        public static int GetI(this XElement xe, string name)
        {
            return xe.GetI(name, 0);
        }
        public static int GetI(this XElement xe, string name, int defaultvalue)
        {
            XAttribute xa = xe.Attribute(name);
            int retbool = 0;
            if (xa == null || !int.TryParse(xa.Value, out retbool)) return defaultvalue;
            return retbool;
        }
        public static float GetF(this XElement xe, string name)
        {
            return xe.GetF(name, 0f);
        }
        public static float GetF(this XElement xe, string name, float defaultvalue)
        {
            XAttribute xa = xe.Attribute(name);
            float retbool = 0;
            // float.TryParse follows the current culture, as does the ToString call in SetF, so a
            // value round-trips only under the same culture.
            if (xa == null || !float.TryParse(xa.Value, out retbool)) return defaultvalue;
            return retbool;
        }
        /// <summary>
        /// XElement.SetAttributeValue removes the attribute when value is null and adds or replaces
        /// it otherwise.
        /// </summary>
        public static void SetV(this XElement xe, XName name, string value)
        {
            xe.SetAttributeValue(name, value);
        }
        public static void SetB(this XElement xe, XName name, bool b)
        {
            xe.SetAttributeValue(name, b.ToString());
        }
        public static void SetI(this XElement xe, XName name, int i)
        {
            xe.SetAttributeValue(name, i.ToString());
        }
        public static void SetF(this XElement xe, XName name, float f)
        {
            xe.SetAttributeValue(name, f.ToString());
        }

        /// <summary>
        /// Returns the new child so that further attributes or children can be chained onto it.
        /// </summary>
        public static XElement AddC(this XElement xe, string name)
        {
            XElement ele = new XElement(name);
            xe.Add(ele);
            return ele;
        }
    }
}
