/*
 * Holds a register as an offset, a byte count and an access flag. The fields are set only in the
 * constructor, so a value never changes after it is created.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.ESC {
	using System;
	using System.Xml.Serialization;
	using Draverio.Common.Converters.Objects;
	using Draverio.Common.MotionControls.Parser.ESI.Base;

	public struct ESCRegister {
		private UInt16 _offset;
		private byte _byteCount;
		private Access_Flag _access;

		/// <summary>
		/// Access is Access_Flag.RO when the caller omits it.
		/// </summary>
		public ESCRegister(UInt16 offset, byte byteCount, Access_Flag access = Access_Flag.RO) {
			this._offset = offset;
			this._byteCount = byteCount;
			this._access = access;
		}

		public UInt16 Offset {
			get {
				return this._offset;
			}
		}
		public byte ByteCount {
			get {
				return this._byteCount;
			}
		}
		public Access_Flag Access {
			get {
				return this._access;
			}
		}
	}
	
}
