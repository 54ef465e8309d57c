/*
 * Wraps a source value whose raw form is packed BCD (one decimal digit per 4-bit nibble) and shows
 * it as an ordinary binary number. Reading decodes the source's nibbles, and writing encodes the
 * number and stores it back into the source. Only byte, ushort and uint are handled: any other T
 * reads as default(T) and ignores writes. Equality and hashing depend only on the wrapped source.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVBcdValue<T> : UDVConvert<T, T>, IUDVBcdValue<T>
    {
        public override string ToString()
        {
            return string.Format("(bcd){0}", Source);
        }
        /// <summary>
        /// Two wrappers are equal only when their runtime types match exactly and both sources are
        /// null or the sources are Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != GetType()) return false;
            var cast = (UDVBcdValue<T>)obj;
            if (source == null && cast.Source != null) return false;
            if (source != null && cast.Source == null) return false;
            if (source != null && cast.Source != null && !source.Equals(cast.Source)) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return Source?.GetHashCode() ?? 0;
        }
        /// <summary>
        /// The new wrapper holds the source's own Clone result, and a null source stays null.
        /// </summary>
        public override IUDVValue<T> Clone()
        {
            var ret = new UDVBcdValue<T>();
            ret.Source = Source?.Clone();
            return ret;
        }
        public override T Value
        {
            get
            {
                // With no source, reads give default(T), which is zero for the handled types.
                if (source == null) return default(T);
                if (typeof(T) == typeof(byte))
                {
                    var b = (byte)(object)source.Value;
                    // Each nibble becomes one digit, so 0x42 (66) reads as 4*10+2 = 42. Nibbles
                    // above 9 are not rejected: 0x1A reads as 1*10+10 = 20.
                    return (T)(object)(byte)((b >> 4) * 10 + (b & 0xF));
                }
                else if (typeof(T) == typeof(ushort))
                {
                    var b = (ushort)(object)source.Value;
                    // Four nibbles give four digits, so 0x1234 reads as 1234.
                    return (T)(object)(ushort)(((b >> 12) & 0xF) * 1000 + ((b >> 8) & 0xF) * 100 + ((b >> 4) & 0xF) * 10 + (b & 0xF));
                }
                else if (typeof(T) == typeof(uint))
                {
                    var b = (uint)(object)source.Value;
                    // Eight nibbles give at most 99999999 for valid BCD.
                    return (T)(object)(((b >> 28) & 0xFU) * 10000000U + ((b >> 24) & 0xFU) * 1000000U + ((b >> 20) & 0xFU) * 100000U + ((b >> 16) & 0xFU) * 10000U + ((b >> 12) & 0xFU) * 1000U + ((b >> 8) & 0xFU) * 100U + ((b >> 4) & 0xFU) * 10U + (b & 0xFU));
                }
                return default(T);
            }
            set
            {
                // Without a source, a written value is dropped.
                if (source == null) return;
                if (typeof(T) == typeof(byte))
                {
                    var b = (byte)(object)value;
                    // Only the last two decimal digits fit, so 42 is stored as (4<<4)+2 = 0x42,
                    // and 142 is also stored as 0x42.
                    source.Value = (T)(object)(byte)((((b / 10) % 10) << 4) + ((b) % 10));
                }
                if (typeof(T) == typeof(ushort))
                {
                    var b = (ushort)(object)value;
                    // Digits above the fourth are lost, so 1234 is stored as 0x1234 and 51234 is
                    // stored the same way.
                    source.Value = (T)(object)(ushort)((((b / 1000) % 10) << 12) + (((b / 100) % 10) << 8) + (((b / 10) % 10) << 4) + ((b) % 10));
                }
                if (typeof(T) == typeof(uint))
                {
                    var b = (uint)(object)value;
                    // Only the low eight decimal digits of the value are encoded.
                    source.Value = (T)(object)((((b / 10000000U) % 10U) << 28) + (((b / 1000000U) % 10U) << 24) + (((b / 100000U) % 10U) << 20) + (((b / 10000U) % 10U) << 16) + (((b / 1000U) % 10U) << 12) + (((b / 100U) % 10U) << 8) + (((b / 10U) % 10U) << 4) + ((b) % 10U));
                }
            }
        }
    }
}
