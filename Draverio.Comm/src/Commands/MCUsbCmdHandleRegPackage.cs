/*
 * Wraps an MCRawDataPackage in a USB frame: the frame header, a 4-byte length, the
 * USB_CMD_HANDLE_REG marker, the raw payload and a two-byte checksum from MCPackage.CalcCheckSum
 * instead of a CRC16. Write lets the raw package write its bytes in place, then patches the length
 * and appends the checksum. Read checks length, checksum and marker before passing the rest of the
 * reply to the raw package and returning its result.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.MotionControls;
using System;
using System.Linq;

namespace Draverio.Comm.Commands
{
    public class MCUsbCmdHandleRegPackage : CommPackage
    {
        #region Fields
        private MCRawDataPackage    rawdata;
        #endregion
        #region CTor
        public MCUsbCmdHandleRegPackage ( MCRawDataPackage _rawdata)
        {
            this.rawdata = _rawdata;
        }
        #endregion
        #region Access
        public MCRawDataPackage RawData => rawdata;
        #endregion
        #region Method
        public override unsafe ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            int offset = 0;
            Array.Copy(MCCommDefines.USB_FRAME_HEADER, 0, data, start + offset, MCCommDefines.USB_FRAME_HEADER.Length);
            offset += MCCommDefines.USB_FRAME_HEADER.Length;
            // Position of the length field, reserved here and filled once the payload size is
            // known.
            int segOff = offset;
            offset += 4;
            int begin = offset;
            Array.Copy(MCCommDefines.USB_CMD_HANDLE_REG, 0, data, start + offset, MCCommDefines.USB_CMD_HANDLE_REG.Length);
            offset += MCCommDefines.USB_CMD_HANDLE_REG.Length;
            int rwn;
            RawData.Write(data, start + offset, count - offset, out rwn);
            offset += rwn;
            // The stored length and the checksum cover the marker plus the raw payload, not the
            // frame header or the length field.
            rwn = offset - begin;
            // Writes the 32-bit length into the four reserved bytes in the machine's byte order.
            fixed (byte* ptr = &data[start + segOff])
            {
                *(int*)ptr = rwn;
            }
            byte[] chksum = MCPackage.CalcCheckSum(data, start + begin, rwn);
            Array.Copy(chksum, 0, data, start + offset, chksum.Length);
            offset += chksum.Length;
            nwrite = offset;
            return null;
        }
        public override ICommError Read(byte[] data, int start, int count)
        {
            if (count < 8)
                return new CommError(Enum_CommError.CommBufferLittle);
            int _nread = data[start + 4] + (data[start + 5] << 8) + (data[start + 6] << 16) + (data[start + 7] << 24);
            if (count < _nread + 10)
                return new CommError(Enum_CommError.CommBufferLittle);
            // The checksum covers the _nread bytes from offset 8 and must equal the two bytes
            // right after them.
            byte[] chksum = MCPackage.CalcCheckSum(data, start + 8, _nread);
            byte[] rdby = data.Skip(start + _nread + 8).Take(2).ToArray();
            if (!chksum.SequenceEqual(rdby))
                return new CommError(Enum_CommError.CommUncorrect);
            // A reply too short to hold the marker is reported as DevExecuteTimeOut, and a wrong
            // marker as InternalError.
            if (_nread < MCCommDefines.USB_CMD_HANDLE_REG.Length)
                return new CommError(Enum_CommError.DevExecuteTimeOut);
            if (!data.Skip(start + 8).Take(MCCommDefines.USB_CMD_HANDLE_REG.Length).ToArray().SequenceEqual(MCCommDefines.USB_CMD_HANDLE_REG))
                return new CommError(Enum_CommError.InternalError);
            // The raw package gets the payload after the marker, with a length derived from
            // _nread, and its error, if any, becomes this call's result.
            return RawData.Read(data, start + 8 + MCCommDefines.USB_CMD_HANDLE_REG.Length, _nread - MCCommDefines.USB_CMD_HANDLE_REG.Length);
        }
        #endregion
    }
}
