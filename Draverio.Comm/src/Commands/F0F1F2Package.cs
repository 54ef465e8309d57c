/*
 * Base for commands in a frame that starts with the bytes F0 F1 F2, then a 16-bit little-endian
 * total length, one code byte, an optional body and a CRC16 in the last two bytes. Write builds a
 * request with the subclass's HandleCode at offset 5 and lets _Write fill any body from offset 6.
 * Read checks a reply's size, CRC, echoed handle code and status byte, in that order, before
 * handing the payload at offset 7 to _Read. Device status codes become CommError values through
 * _GetError, and a null return means success.
 */
using Draverio.Common.Comm;

namespace Draverio.Comm.Commands
{
    public abstract class F0F1F2Package : CommPackage
    {
        #region Properties
        public abstract byte HandleCode { get; }
        #endregion
        #region Access
        /// <summary>
        /// 8 bytes is a bare frame: six header bytes and two CRC bytes; subclasses with a body
        /// raise SizeOfWrite.
        /// </summary>
        public virtual int SizeOfWrite => 8;
        public virtual int SizeOfRead => 9;
        public virtual int SizeOfError => 8;
        #endregion
        #region Method
        /// <summary>
        /// Hooks for subclasses: _Write fills the request body and _Read parses the reply payload;
        /// both do nothing here.
        /// </summary>
        protected virtual void _Write(byte[] data, int start, int count)
        {

        }
        protected virtual void _Read(byte[] data, int start, int count)
        {

        }
        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            // The total frame length, CRC included, comes from SizeOfWrite and is stored low byte
            // first in bytes 3–4.
            nwrite = SizeOfWrite;
            data[start] = 0xF0;
            data[start + 1] = 0xF1;
            data[start + 2] = 0xF2;
            data[start + 3] = (byte)nwrite;
            data[start + 4] = (byte)(nwrite >> 8);
            data[start + 5] = HandleCode;
            // The body space is the frame minus six header bytes and two CRC bytes; with
            // SizeOfWrite 25, _Write gets 17 bytes at offset 6.
            if (nwrite > 8)
                _Write(data, start + 6, nwrite - 8);
            // The CRC covers bytes 0 through nwrite-3 and fills the last two bytes of the frame.
            CRC16.WriteCRC(data, start, nwrite - 2, data, start + nwrite - 2);
            return null;
        }
        public override ICommError Read(byte[] data, int start, int count)
        {
            // The size checks come before the CRC check so that no byte past count is read.
            if (count < 8)
                return new CommError(Enum_CommError.CommBufferLittle);
            int nwrite = data[start + 3] + (data[start + 4] << 8);
            if (count < nwrite)
                return new CommError(Enum_CommError.CommBufferLittle);
            // A declared length below 8 cannot hold the header and the CRC.
            if (nwrite < 8)
                return new CommError(Enum_CommError.DataPackageIndicate);
            if (!CRC16.CheckCRC(data, start, nwrite - 2, data, start + nwrite - 2))
                return new CommError(Enum_CommError.CommUncorrect);
            // Recorded as soon as the CRC holds, so it is set even when the handle code or the
            // device status then gives an error.
            lastavaliablereadsize = nwrite;
            // In a reply, offset 5 carries the device status and offset 6 echoes the handle code;
            // an 8-byte reply has no echo and skips this check.
            if (nwrite > 8 && data[start + 6] != HandleCode)
                return new CommError(Enum_CommError.FunctionNotMatched);
            FGs_ERR_CODE err = (FGs_ERR_CODE)data[start + 5];
            if (err != FGs_ERR_CODE.RC_OK)
                return _GetError(err);
            // The payload is the frame minus seven leading bytes and two CRC bytes, so a 47-byte
            // reply gives _Read 38 bytes at offset 7, and a 9-byte reply calls nothing.
            if (nwrite > 9)
                _Read(data, start + 7, nwrite - 9);
            return null;
        }
        /// <summary>
        /// Maps each device status code to its CommError; RC_OK gives null and any code not listed
        /// becomes InternalError.
        /// </summary>
        protected virtual ICommError _GetError(FGs_ERR_CODE rc)
        {
            switch (rc)
            {
                case FGs_ERR_CODE.RC_OK:
                    return null;
                case FGs_ERR_CODE.RC_ERR_TIMEOUT:
                    return new CommError(Enum_CommError.DevExecuteTimeOut);
                case FGs_ERR_CODE.RC_ERR_INVALID_CODE:
                    return new CommError(Enum_CommError.BadFunctionCode);
                case FGs_ERR_CODE.RC_ERR_LOST_CODE:
                    return new CommError(Enum_CommError.CommUncorrect);
                case FGs_ERR_CODE.RC_ERR_INVALID_COUNT:
                    return new CommError(Enum_CommError.LosePara);
                case FGs_ERR_CODE.RC_ERR_INVALID_SUM:
                    return new CommError(Enum_CommError.CRCCheckFailed);
                case FGs_ERR_CODE.RC_ERR_INVALID_ADDR:
                    return new CommError(Enum_CommError.CommDeviceNotSame);
                case FGs_ERR_CODE.RC_ERR_INVALID_CMD:
                    return new CommError(Enum_CommError.BadParaCode);
                case FGs_ERR_CODE.RC_ERR_WORKING:
                    return new CommError(Enum_CommError.DevBusy);
                case FGs_ERR_CODE.RC_ERR_ARGCNT:
                    return new CommError(Enum_CommError.BadParaCount);
                case FGs_ERR_CODE.RC_ERR_LOST_CNT:
                    return new CommError(Enum_CommError.BadPackageSize);
                case FGs_ERR_CODE.RC_ERR_INVALID_STRIDE:
                    return new CommError(Enum_CommError.BadParaStride);
                case FGs_ERR_CODE.RC_ERR_INVALID_PARA:
                    return new CommError(Enum_CommError.BadPara);
                case FGs_ERR_CODE.RC_ERR_INVALID_ARRAYSIZE:
                    return new CommError(Enum_CommError.BadArraySize);
                case FGs_ERR_CODE.RC_ERR_INVALID_ARRAYDIM:
                    return new CommError(Enum_CommError.BadArrayDim);
                case FGs_ERR_CODE.RC_ERR_OUT_OF_REMAIN_PROG:
                    return new CommError(Enum_CommError.DownloadSizeBefore);
                case FGs_ERR_CODE.RC_ERR_OUT_OF_MEM:
                    return new CommError(Enum_CommError.DevMemoryTooLittle);
                case FGs_ERR_CODE.RC_ERR_OUT_OF_VAR:
                    return new CommError(Enum_CommError.DevVariableNumberTooMuch);
                default:
                    return new CommError(Enum_CommError.InternalError);
            }
        }
        #endregion
    }
}
