/*
 * Wraps a byte array as a serializable value that is parsed from text and formatted back to text
 * through QConverter_SHex_Bytes.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base
{
    using Draverio.Common.Converters.Objects;
    using System;

    [Serializable]
    public struct HexData
    {
        private byte[] _data;
        private HexData(byte[] data)
        {
            _data = data;
        }

        /// <summary>
        /// A default HexData has a null array, so null and zero-length arrays both count as empty.
        /// </summary>
        public bool IsEmpty => _data == null || _data.Length == 0;

        public byte[] Data => _data;

        public static HexData Parse(string str)
        {
            return new HexData(new QConverter_SHex_Bytes(false, false).ToTarget(str));
        }

        /// <summary>
        /// Hands back the wrapped array itself, so writing to it changes this value's bytes.
        /// </summary>
        public static explicit operator byte[](HexData data)
        {
            return data._data;
        }
        public static implicit operator HexData(byte[] data)
        {
            return new HexData(data);
        }

        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>
        /// The parameterless override calls this with both flags false.
        /// </summary>
        public string ToString(bool with0x = false, bool withspace = false)
        {
            return new QConverter_SHex_Bytes(@with0x, withspace).ToSource(_data);
        }

    }

}
