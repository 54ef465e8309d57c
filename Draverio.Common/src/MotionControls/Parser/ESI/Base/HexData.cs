/*
 * Wraps a byte array and hands parsing from hex text, and formatting back to it, to
 * QConverter_SHex_Bytes, passing the 0x and space options through.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base {
	using System;
	using Draverio.Common.Converters.Objects;

	[Serializable]
	public struct HexData {
		private byte[] _data;

		/// <summary>
		/// Stores the array reference itself, so the implicit conversion from byte[], Data and the
		/// explicit conversion all share one array with the caller.
		/// </summary>
		private HexData(byte[] data) {
			this._data = data;
		}

		/// <summary>
		/// A default HexData has a null array and counts as empty.
		/// </summary>
		public bool IsEmpty {
			get {
				return this._data == null || this._data.Length == 0;
			}
		}

		public byte[] Data {
			get {
				return this._data;
			}
		}

		public static HexData Parse(string str) {
			QConverter_SHex_Bytes conv = new QConverter_SHex_Bytes(false, false);

			return new HexData(conv.ToTarget(str));
		}

		public static explicit operator byte[](HexData data) {
			return data._data;
		}

		public static implicit operator HexData(byte[] data) {
			return new HexData(data);
		}

		public override string ToString() {
			return this.ToString(false, false);
		}

		public string ToString(bool with0x = false, bool withspace = false) {
			QConverter_SHex_Bytes conv = new QConverter_SHex_Bytes(with0x, withspace);

			return conv.ToSource(this._data);
		}
	}
}
