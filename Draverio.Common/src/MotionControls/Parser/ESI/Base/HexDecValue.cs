/*
 * Wraps an unsigned 32-bit value parsed from decimal text or '#'-prefixed hex text. Equality,
 * ordering, hashing and comparison all use that one value, and it formats as fixed-width hex.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base {
	using System;
	using System.Xml.Linq;

	[Serializable]
	public struct HexDecValue : IComparable<HexDecValue> {
		private UInt32 _value;

		private HexDecValue(UInt32 value) {
			this._value = value;
		}

		public UInt32 Value {
			get {
				return this._value;
			}
		}

		/// <summary>
		/// Text starting with "-" gives 0. Text starting with "#" drops its first two characters
		/// and parses the rest as hex, so "#x1A00" gives 0x1A00 (6656). Anything else is parsed as
		/// decimal, and invalid or out-of-range text throws from UInt32.Parse.
		/// </summary>
		public static HexDecValue Parse(string value) {
			if (value.StartsWith("-")) {
				return new HexDecValue(0);
			}

			return new HexDecValue(
				value.StartsWith("#") ? 
				UInt32.Parse(value.Substring(2), System.Globalization.NumberStyles.HexNumber) : 
				UInt32.Parse(value)
				);
		}

		public static bool operator ==(HexDecValue v1, HexDecValue v2) {
			return v1._value == v2._value;
		}
		public static bool operator !=(HexDecValue v1, HexDecValue v2) {
			return !(v1 == v2);
		}

		public static bool operator >(HexDecValue v1, HexDecValue v2) {
			return v1._value > v2._value;
		}
		public static bool operator <(HexDecValue v1, HexDecValue v2) {
			return v1._value < v2._value;
		}
		public static bool operator >=(HexDecValue v1, HexDecValue v2) {
			return v1._value >= v2._value;
		}
		public static bool operator <=(HexDecValue v1, HexDecValue v2) {
			return v1._value <= v2._value;
		}

		public static explicit operator UInt32(HexDecValue v) {
			return v._value;
		}
		public static explicit operator int(HexDecValue v) {
			return (int)v._value;
		}

		public static implicit operator HexDecValue(UInt32 v) {
			return new HexDecValue(v);
		}

		public int CompareTo(HexDecValue other) {
			return this._value.CompareTo(other._value);
		}

		/// <summary>
		/// Builds the format string first: digits 4 with with0x gives "0x{0:X4}", so 6656 prints as
		/// "0x1A00" and 5 as "0x0005". Values wider than digits are not cut.
		/// </summary>
		public string ToString(int digits, bool with0x = false) {
			return string.Format(string.Format("{0}{{0:X{1}}}", with0x ? "0x" : "", digits), this._value);
		}

		public override string ToString() {
			return ToString(4, true);
		}

		/// <summary>
		/// Equal only to a boxed HexDecValue with the same value. GetHashCode uses that same value,
		/// so the two agree.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			return obj is HexDecValue && this == (HexDecValue)obj;
		}

		public override int GetHashCode() {
			return this._value.GetHashCode();
		}
	}
}
