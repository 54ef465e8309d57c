using System;
using System.Text.RegularExpressions;
using Draverio.Common.Converters.Objects;

namespace Draverio.Translators.XD
{
    /// <summary>
    /// An operand such as M10, HD200 or X17 (X and Y in octal): its register kind and offset.
    /// Text that names no kind gets an E of -1, which no remap holds, and IsValid false.
    /// </summary>
    public class XDValue
    {
        private static readonly Regex Pattern = new Regex(@"^([A-Z]+)(\d+)$", RegexOptions.IgnoreCase);

        public XDValue(string _text)
        {
            Text = _text;
            E = (Enum_XDValue)(-1);
            Match m = Pattern.Match((_text ?? string.Empty).Trim());
            Enum_XDValue e;
            if (!m.Success || !Enum.TryParse(m.Groups[1].Value.ToUpperInvariant(), out e))
                return;
            string number = m.Groups[2].Value;
            if (e == Enum_XDValue.X || e == Enum_XDValue.Y)
            {
                if (!QConverters.SXY.Assert(number)) return;
                Ofs = QConverters.SXY.ToTarget(number);
            }
            else if (!int.TryParse(number, out int ofs)) return;
            else Ofs = ofs;
            E = e;
            IsValid = true;
        }

        public string Text { get; private set; }
        public Enum_XDValue E { get; private set; }
        public int Ofs { get; private set; }
        public bool IsValid { get; private set; }
    }
}
