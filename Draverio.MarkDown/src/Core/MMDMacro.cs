using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// マクロ: "{{KEY}}" or "{{KEY,arg1,arg2}}". A line that is only a command macro (EXCEL,
    /// CODE_START ...) is a directive to the translator; a text macro shows its value from Map.
    /// </summary>
    public class MMDMacro : MMDTextLine
    {
        /// <summary>
        /// Group 1 is the key with its arguments.
        /// </summary>
        public static readonly Regex Regex = new Regex(@"\{\{([^\{\}]+)\}\}", RegexOptions.Compiled);

        /// <summary>
        /// Text of each text macro, filled from Documents/MacroMap.csv.
        /// </summary>
        public static readonly Dictionary<string, string> Map = new Dictionary<string, string>();

        public MMDMacro(MMDInline _parent) : base(_parent)
        {
            this.args = new List<string>();
        }

        /// <summary>
        /// Setting the key splits it at ',' into the command and its arguments.
        /// </summary>
        public string Key
        {
            get { return key; }
            set
            {
                key = value ?? string.Empty;
                string[] parts = key.Split(',').Select(s => s.Trim()).ToArray();
                Enum_MMDMacro e0;
                e = Enum.TryParse(parts[0], out e0) && Enum.IsDefined(typeof(Enum_MMDMacro), e0) ? e0 : Enum_MMDMacro.None;
                args = parts.Skip(1).ToList();
            }
        }
        private string key;

        public Enum_MMDMacro E { get { return e; } }
        private Enum_MMDMacro e;

        public IList<string> Args { get { return args; } }
        private List<string> args;

        /// <summary>
        /// A text macro's value from Map, its key when Map lacks it; a command macro has no text.
        /// </summary>
        public override string Text
        {
            get
            {
                if (e != Enum_MMDMacro.None) return string.Empty;
                string value;
                if (key != null && Map.TryGetValue(key, out value)) return value;
                return key ?? string.Empty;
            }
        }
    }
}
