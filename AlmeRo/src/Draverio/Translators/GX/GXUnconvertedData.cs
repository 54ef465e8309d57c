/*
 * Holds the GX comments that found no variable or converted unit, keyed by STL unit and by
 * register name, and exposes both maps through IGXUnconvertedData.
 */
using Draverio.Common.Programs.STLs;
using Draverio.Common.Translators.GX;
using System.Collections.Generic;

namespace Draverio.Translators.GX
{
    public class GXUnconvertedData : IGXUnconvertedData
    {
        public readonly Dictionary<IStlUnit, string> OutputComments = new Dictionary<IStlUnit, string>();
        public readonly Dictionary<string, string> RegisterComments = new Dictionary<string, string>();
        IDictionary<IStlUnit, string> IGXUnconvertedData.OutputComments => OutputComments;
        IDictionary<string, string> IGXUnconvertedData.RegisterComments => RegisterComments;

        /// <summary>
        /// Returns null for a null unit or for a unit with no stored comment.
        /// </summary>
        public string GetComment(IStlUnit unit)
        {
            if (unit == null)
                return null;
            if (OutputComments.ContainsKey(unit))
                return OutputComments[unit];
            return null;
        }

        /// <summary>
        /// The lookup is exact and case-sensitive, while Translate stores the keys upper-cased.
        /// </summary>
        public string GetComment(string register_name)
        {
            if (string.IsNullOrEmpty(register_name))
                return null;
            if (RegisterComments.ContainsKey(register_name))
                return RegisterComments[register_name];
            return null;
        }
    }
}
