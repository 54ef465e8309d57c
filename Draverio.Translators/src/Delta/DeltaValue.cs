using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Draverio.Common.Converters.Objects;

namespace Draverio.Translators.Delta
{
    /// <summary>
    /// An operand as the translators write it: a device (M10, X17 in octal, TV5 and CV5 for the
    /// timer and counter T5 and C5), a constant (K100, H1F), a bit group (K4Y0) and an index
    /// suffix (D10E2). Text that fits none of these gives E = None.
    /// </summary>
    public class DeltaValue
    {
        private static readonly Regex Pattern = new Regex(@"^(?:K(\d+)(?=[A-Z]))?([A-Z]+)(-?[0-9A-F]+?)(?:([EF])(\d+))?$", RegexOptions.IgnoreCase);
        private static readonly Regex HexPattern = new Regex(@"^(?:K(\d+)(?=[A-Z]))?(H)([0-9A-F]+)$", RegexOptions.IgnoreCase);

        public DeltaValue(string _text)
        {
            string text = (_text ?? string.Empty).Trim();
            Match m = HexPattern.Match(text);
            if (!m.Success)
                m = Pattern.Match(text);
            if (!m.Success)
                return;
            string name = m.Groups[2].Value.ToUpperInvariant();
            string number = m.Groups[3].Value;
            Enum_DeltaValue e;
            if (name == "TV") e = Enum_DeltaValue.T;
            else if (name == "CV") e = Enum_DeltaValue.C;
            else if (!Enum.TryParse(name, out e) || e == Enum_DeltaValue.None) return;
            int num;
            if (e == Enum_DeltaValue.H)
            {
                if (!int.TryParse(number, NumberStyles.HexNumber, null, out num)) return;
            }
            else if (e == Enum_DeltaValue.X || e == Enum_DeltaValue.Y)
            {
                if (!QConverters.SXY.Assert(number)) return;
                num = QConverters.SXY.ToTarget(number);
            }
            else if (!int.TryParse(number, out num)) return;
            E = e;
            Index = num;
            Value = num;
            if (m.Groups[1].Success) BWCount = int.Parse(m.Groups[1].Value);
            if (m.Groups[4].Success)
            {
                EF = m.Groups[4].Value.ToUpperInvariant() == "E" ? Enum_DeltaValue.E : Enum_DeltaValue.F;
                EFIndex = int.Parse(m.Groups[5].Value);
            }
        }

        public Enum_DeltaValue E { get; private set; }
        /// <summary>The device number; for X and Y read from its octal text.</summary>
        public int Index { get; private set; }
        /// <summary>The number a constant stands for.</summary>
        public int Value { get; private set; }
        /// <summary>The digit count of a bit group such as K4Y0, else 0.</summary>
        public int BWCount { get; private set; }
        /// <summary>The index register of a suffix such as E2, else None.</summary>
        public Enum_DeltaValue EF { get; private set; }
        public int EFIndex { get; private set; }
    }
}
