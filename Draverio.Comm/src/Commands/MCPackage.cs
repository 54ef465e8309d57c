/*
 * Base for motion-controller commands framed as USB_FRAME_HEADER, a 32-bit little-endian length, a
 * command-specific header and body, then a CRC16. Subclasses supply WriteHeader and ReadHeader and
 * fill or parse the body through _Write and _Read. Read takes the length from bytes 4–7 and
 * expects ReadHeader from byte 8 on. CalcCheckSum is a separate 16-bit checksum that
 * MCUsbCmdHandleRegPackage uses in place of the CRC.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.MotionControls;
using System;

namespace Draverio.Comm.Commands
{
    public abstract class MCPackage : CommPackage
    {
        #region Properties
        /// <summary>
        /// WriteHeader goes right after the length field of every request; ReadHeader must open the
        /// payload of every reply.
        /// </summary>
        protected abstract byte[]   WriteHeader { get; }
        protected abstract byte[]   ReadHeader { get; }
        #endregion
        #region Method
        /// <summary>
        /// Calc check sum.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static byte[]  CalcCheckSum(byte[] data, int start, int count)
        {
            // Adds the range as little-endian 16-bit words, a lone last byte counting as a low
            // byte, and returns the complement low byte first. Example: bytes 01 02 03 give 0x0201
            // + 0x0003 = 0x0204, complement 0xFDFB, result {FB, FD}; an empty range gives {FF,
            // FF}.
            uint u32_value = 0;
            for (int i = start; i < start + count; i += 2)
            {
                u32_value += data[i];
                if (i + 1 < start + count)
                    u32_value += (uint)data[i + 1] << 8;
            }
            //  Superposition of high-order and low-order 
            u32_value = (u32_value >> 16) + (u32_value & 0xffff);
            //  Optional If the result is still greater than 0xFFFF, add its high-order and low-order 
            if ((u32_value & 0xFFFF0000) != 0)
                u32_value = (u32_value >> 16) + (u32_value & 0xffff);
            //  Take its complement
            ushort u16_value;
            // Keeps the narrowing cast from throwing in a checked build; the upper 16 bits of the
            // complemented value are dropped.
            unchecked
            {
                u16_value = (ushort)~u32_value;
            }
            return new byte[] { (byte)(u16_value & 0xFF), (byte)(u16_value >> 8) };
        }
        protected virtual void _Write(byte[] data, int start, int count, out int nwrite) { nwrite = 0; }
        protected virtual void _Read(byte[] data, int start, int count) { }
        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            int _nwrite;
            // The body is written first, at its final place 8 bytes past start plus the write
            // header, so its length is known before the prefix is filled; _nwrite then grows to
            // cover the write header as well.
            _Write(data, start + WriteHeader.Length + 8, count - WriteHeader.Length - 8, out _nwrite);
            _nwrite += WriteHeader.Length;
            nwrite = 0;
            Array.Copy(MCCommDefines.USB_FRAME_HEADER, 0, data, start, MCCommDefines.USB_FRAME_HEADER.Length);
            nwrite += MCCommDefines.USB_FRAME_HEADER.Length;
            // The length field holds the write header plus body size, lowest byte first, and
            // excludes the frame header, the length field itself and the CRC.
            data[start + nwrite++] = (byte)(_nwrite);
            data[start + nwrite++] = (byte)(_nwrite >> 8);
            data[start + nwrite++] = (byte)(_nwrite >> 16);
            data[start + nwrite++] = (byte)(_nwrite >> 24);
            Array.Copy(WriteHeader, 0, data, start + nwrite, WriteHeader.Length);
            nwrite += _nwrite;
            // The CRC covers everything from start through the body and is appended after it.
            CRC16.WriteCRC(data, start, nwrite, data, start + nwrite);
            nwrite += 2;
            return null;
        }
        public override ICommError Read(byte[] data, int start, int count)
        {
            if (count < 8)
                return new CommError(Enum_CommError.CommBufferLittle);
            int _nread = data[start + 4] + (data[start + 5] << 8) + (data[start + 6] << 16) + (data[start + 7] << 24);
            // A reply needs 8 prefix bytes, _nread bytes of header and body, and 2 CRC bytes; with
            // _nread 6 the buffer must hold 16 bytes and the CRC sits at offsets 14–15.
            if (count < _nread + 10)
                return new CommError(Enum_CommError.CommBufferLittle);
            if (!CRC16.CheckCRC(data, start, _nread + 8, data, start + _nread + 8))
                return new CommError(Enum_CommError.CommUncorrect);
            // A reply must begin with the read header; any body follows it.
            if (_nread < ReadHeader.Length)
                return new CommError(Enum_CommError.CommNoFind);
            for (int i = 0; i < ReadHeader.Length; i++)
            {
                if (data[start + 8 + i] != ReadHeader[i])
                    return new CommError(Enum_CommError.CommNoFind);
            }
            // The body starts right after ReadHeader; its length is computed from count, the
            // buffer size, minus prefix, CRC and header.
            _Read(data, start + 8 + ReadHeader.Length, count - 10 - ReadHeader.Length);
            return null;
        }
        #endregion
    }
}
