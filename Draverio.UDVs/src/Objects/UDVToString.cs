/*
 * Presents a typed source value as text and parses text back into it, shaped by three settings:
 * number base, minimum digit count and digits after the dot. Reading Value formats the source's
 * current value with these settings. Writing parses the text and stores the result into the
 * source, leaving the source untouched when parsing fails. Changing a setting also announces
 * Value, since the same source then renders differently.
 */
namespace Draverio.UDVs.Objects
{
    using Draverio.Common.Converters.Objects;
    using Draverio.Common.UDVs.Objects;
    using System;

    public class UDVToString<T> : UDVConvert<T, string>, IUDVToString<T>
    {
        /// <summary>
        /// Defaults used until the setters change them: base 10, at least 1 digit, 4 digits after
        /// the dot.
        /// </summary>
        private int numberbase = 10;
        private int numberless = 1;
        private int accuracyafterdot = 4;

        /// <summary>
        /// For T = int with default settings this yields "(STRING(Int32,10,1,4))" followed by the
        /// source's own text.
        /// </summary>
        public override string ToString() => string.Format("(STRING({0},{1},{2},{3})){4}",typeof(T).Name,NumberBase,NumberLess,AccuracyAfterDot,Source);

        /// <summary>
        /// Only the three settings are compared, not Source, so two instances of the same closed
        /// type over different sources but equal settings are equal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj == null)
                return false;
            else if (obj.GetType() != GetType())
                return false;
            var v = (UDVToString<T>)obj;
            if (numberbase != v.numberbase)
                return false;
            if (numberless != v.numberless)
                return false;
            if (accuracyafterdot != v.accuracyafterdot)
                return false;
            return true;
        }

        /// <summary>
        /// XOR of the same three fields Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode() => 0
            ^ numberbase.GetHashCode()
            ^ numberless.GetHashCode()
            ^ accuracyafterdot.GetHashCode();

        public int NumberBase
        {
            get => numberbase;
            set => _SetNumberBase(value);
        }

        public int NumberLess
        {
            get => numberless;
            set => _SetNumberLess(value);
        }

        public int AccuracyAfterDot
        {
            get => accuracyafterdot;
            set => _SetAccuracyAfterDot(value);
        }

        public override string Value
        {
            get
            {
                // With no source, the default of T is formatted, e.g. false for bool gives
                // "False".
                var v = default(T);
                if (source != null)
                    v = source.Value!;
                if (typeof(T) == typeof(float))
                    return new QConverter_S_F32(accuracyafterdot).ToSource((float)(object)v!);
                else if (typeof(T) == typeof(double))
                    return new QConverter_S_F64(accuracyafterdot).ToSource((double)(object)v!);
                else if (typeof(T) == typeof(bool))
                    return v.ToString()!;
                else if (typeof(T) == typeof(ulong) && numberbase == 10)
                {
                    // A ulong at base 10 is printed without passing through long, whose range ends
                    // at 9223372036854775807, so 18446744073709551615 stays intact.
                    var str = v.ToString()!;
                    // Left-pads with zeros to NumberLess digits: 42 with NumberLess 5 gives
                    // "00042", while a longer string is kept whole.
                    if (str.Length < numberless)
                        return new string('0', numberless - str.Length) + str;
                    return str;
                }
                // Every other T, including ulong in a base other than 10, is turned into long and
                // formatted by QConverter_S_I64 using the base and the minimum digit count.
                var x = Convert<T, long>(v!);
                return new QConverter_S_I64(numberbase, numberless).ToSource(x);
            }
            set
            {
                // Null or empty text is ignored, so it never clears the value.
                if (source == null)
                    return;
                else if (string.IsNullOrEmpty(value))
                    return;
                else if (typeof(T) == typeof(float))
                {
                    {
                        var v = 0F;
                        // float.TryParse without a provider uses the current culture; unparsable
                        // text leaves the source unchanged, as in every branch below.
                        if (!float.TryParse(value, out v))
                            return;
                        source.Value = (T)(object)v;
                        return;
                    }
                }
                else if (typeof(T) == typeof(double))
                {
                    {
                        var v = 0D;
                        if (!double.TryParse(value, out v))
                            return;
                        source.Value = (T)(object)v;
                        return;
                    }
                }
                else if (typeof(T) == typeof(bool))
                {
                    var v = false;
                    // bool.TryParse takes True or False in any case. ON, OFF, 1 and 0 are also
                    // accepted, compared without regard to case; anything else is ignored.
                    if (!bool.TryParse(value, out v))
                    {
                        if (value.Equals("ON", StringComparison.CurrentCultureIgnoreCase))
                            v = true;
                        else if (value.Equals("OFF", StringComparison.CurrentCultureIgnoreCase))
                            v = false;
                        else if (value.Equals("1", StringComparison.CurrentCultureIgnoreCase))
                            v = true;
                        else if (value.Equals("0", StringComparison.CurrentCultureIgnoreCase))
                            v = false;
                        else
                            return;
                    }
                    source.Value = (T)(object)v;
                    return;
                }
                else if (typeof(T) == typeof(ulong) && numberbase == 10)
                {
                    {
                        var v = 0UL;
                        if (!ulong.TryParse(value, out v))
                            return;
                        source.Value = (T)(object)v;
                        return;
                    }
                }
                // All remaining cases parse with QConverter_S_I64 under the current base and
                // minimum digit count, then convert the long to T before storing.
                var v2 = new QConverter_S_I64(numberbase, numberless).ToTarget(value);
                var y = Convert<long, T>(v2);
                source.Value = y;
            }
        }

        protected void _SetNumberBase(int value)
        {
            // Each setter stores its field, then calls IvProp for its own name and for Value,
            // because the formatted text depends on the setting. No range check is made here.
            numberbase = value;
            IvProp("NumberBase");
            IvProp("Value");
        }

        protected void _SetNumberLess(int value)
        {
            numberless = value;
            IvProp("NumberLess");
            IvProp("Value");
        }

        protected void _SetAccuracyAfterDot(int value)
        {
            accuracyafterdot = value;
            IvProp("AccuracyAfterDot");
            IvProp("Value");
        }

        /// <summary>
        /// Source is cloned rather than shared, so text written into the copy does not reach the
        /// original's source.
        /// </summary>
        public override IUDVValue<string> Clone() => new UDVToString<T>
        {
            Source = Source?.Clone(),
            NumberBase = NumberBase,
            NumberLess = NumberLess,
            AccuracyAfterDot = AccuracyAfterDot,
        };
    }
}
