/*
 * The reverse of the BCD wrapper: the source holds a plain binary number, and Value shows it
 * packed as BCD, one decimal digit per nibble. Writing decodes the BCD nibbles and stores the
 * plain number into the source. Only byte, ushort and uint are handled: other T read as default(T)
 * and ignore writes. Equality, hashing and cloning follow the source.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVBcdValueBack<T> : UDVConvert<T, T>, IUDVBcdValueBack<T>
    {
        public override string ToString()
        {
            return string.Format("(bcd_back){0}", Source);
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != GetType()) return false;
            var cast = (UDVBcdValueBack<T>)obj;
            if (source == null && cast.Source != null) return false;
            if (source != null && cast.Source == null) return false;
            if (source != null && cast.Source != null && !source.Equals(cast.Source)) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return Source?.GetHashCode() ?? 0;
        }
        public override IUDVValue<T> Clone()
        {
            var ret = new UDVBcdValueBack<T>();
            ret.Source = Source?.Clone();
            return ret;
        }
        public override T Value
        {
            get
            {
                // With no source, reads give default(T) and writes are ignored.
                if (source == null) return default(T);
                if (typeof(T) == typeof(byte))
                {
                    var b = (byte)(object)source.Value;
                    // A source of 42 reads as 0x42 (66). Digits above the tens are dropped, so 142
                    // also reads as 0x42.
                    return (T)(object)(byte)((((b / 10) % 10) << 4) + ((b) % 10));
                }
                else if (typeof(T) == typeof(ushort))
                {
                    var b = (ushort)(object)source.Value;
                    // A source of 1234 reads as 0x1234 (4660), and only the low four decimal
                    // digits fit.
                    return (T)(object)(ushort)((((b / 1000) % 10) << 12) + (((b / 100) % 10) << 8) + (((b / 10) % 10) << 4) + ((b) % 10));
                }
                else if (typeof(T) == typeof(uint))
                {
                    var b = (uint)(object)source.Value;
                    // Up to eight decimal digits are packed, with the highest in the top nibble.
                    return (T)(object)((((b / 10000000U) % 10U) << 28) + (((b / 1000000U) % 10U) << 24) + (((b / 100000U) % 10U) << 20) + (((b / 10000U) % 10U) << 16) + (((b / 1000U) % 10U) << 12) + (((b / 100U) % 10U) << 8) + (((b / 10U) % 10U) << 4) + ((b) % 10U));
                }
                // Any T other than byte, ushort or uint reads as default(T).
                return default(T);
            }
            set
            {
                if (source == null) return;
                if (typeof(T) == typeof(byte))
                {
                    var b = (byte)(object)value;
                    // Writing 0x42 stores 4*10+2 = 42 in the source. A nibble above 9, such as
                    // 0x1A, is still summed and stores 20.
                    source.Value = (T)(object)(byte)(((b >> 4) * 10) + (b & 0xF));
                }
                if (typeof(T) == typeof(ushort))
                {
                    var b = (ushort)(object)value;
                    // Writing 0x1234 stores 1234 in the source.
                    source.Value = (T)(object)(ushort)((((b >> 12) & 0xF) * 1000) + (((b >> 8) & 0xF) * 100) + (((b >> 4) & 0xF) * 10) + ((b) & 0xF));
                }
                if (typeof(T) == typeof(uint))
                {
                    var b = (uint)(object)value;
                    // Each of the eight nibbles is weighted by its decimal position before being
                    // stored.
                    source.Value = (T)(object)(((((b >> 28) & 0xFU) * 10000000U) + (((b >> 24) & 0xFU) * 1000000U) + (((b >> 20) & 0xFU) * 100000U) + (((b >> 16) & 0xFU) * 10000U) + (((b >> 12) & 0xFU) * 1000U) + (((b >> 8) & 0xFU) * 100U) + (((b >> 4) & 0xFU) * 10U) + ((b) & 0xF)));
                }
            }
        }
    }

}
