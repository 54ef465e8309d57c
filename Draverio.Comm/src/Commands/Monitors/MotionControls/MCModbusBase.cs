/*
 * Frames a Modbus request for the transport in use and checks the reply. Each subclass fills
 * protocoldata in its constructor with the slave number, function code and fields. Write wraps it
 * as an ASCII line with LRC, a raw RTU frame with CRC, or a TCP frame with an MBAP-style header
 * and no checksum. Read undoes the transport framing and hands the plain bytes, slave number
 * first, to ReadCheck, which matches the function code and the exact length.
 */
using System;
using System.Linq;
using System.Text;
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Commands;
using Draverio.Common.Comm.Commands.Monitors;
using Draverio.Common.Comm.Modbus;
using Draverio.Common.Comm.MotionControls;
using Draverio.Common.Mains;

namespace Draverio.Comm.Commands.Monitors.MotionControls
{
    /// <summary>
    /// MCModBus协议的包。
    /// 发送包：[站号A][功能码1字节][....]
    /// 接收正常响应包：[站号A][功能码1字节][....]
    /// 接收异常响应包：[站号A][功能码1字节+0x80][异常码][校检Code][校检Code](RTU、ASCII)[异常码][校检Code](TCP)
    /// </summary>
    public abstract class MCModbusBase : MCRawDataPackage
    {
        /// <summary>
        /// COMM传输包编号。
        /// </summary>
        private static ushort _g_transactionid = 0x0;
        /// <summary>
        /// Shared by every package: counts up to 0xFFFF and then wraps to 1, so 0 is never handed
        /// out.
        /// </summary>
        internal static ushort GetNewTransactionId()
        {
            _g_transactionid = (ushort)(_g_transactionid == 0xFFFF ? 1 : _g_transactionid + 1);
            return _g_transactionid;
        }

        private object            datacontext;

        /// <summary>
        /// 是否为TCP/IP协议
        /// </summary>
        protected bool isnettransport;

        /// <summary>
        /// 传输模式
        /// </summary>
        protected ModbusMode mode;

        /// <summary>
        /// 设备站号
        /// </summary>
        protected byte slavenumber;

        /// <summary>
        /// ModBus协议部分数据
        /// </summary>
        protected byte[] protocoldata;
        
        public     object DataContext { get { return datacontext; } set { datacontext = value; } }

        /// <summary>
        /// 是否为TCP/IP协议。
        /// </summary>
        public bool      IsNetTransport { get { return isnettransport; } }

        /// <summary>
        /// 当前传输模式。
        /// </summary>
        public ModbusMode     Mode           { get { return mode;           } }

        /// <summary>
        /// 设备站号
        /// </summary>
        public byte      SlaveNumber    { get { return slavenumber; } }

        /// <summary>
        /// 功能码。
        /// </summary>
        public abstract byte FunctionCode { get; }

        /// <summary>
        /// 原始应答长度。
        /// </summary>
        public abstract int OriginResponseLength { get; }

        /// <summary>
        /// 应答长度。
        /// </summary>
        public virtual int ResponseLength { get { return Mode == ModbusMode.ASCII ? OriginResponseLength + 1 : (IsNetTransport ? OriginResponseLength : OriginResponseLength + 2); } }

        /// <summary>
        /// Modbus协议部分数据。
        /// </summary>
        public byte[] ProtocolData { get { return protocoldata; } }

        public abstract bool AllowBroadCast { get; }

        /// <summary>
        /// Sets nwrite to the number of bytes written; data must have room for the whole frame. The
        /// mode is tested before IsNetTransport, so ASCII mode uses ASCII framing even on a network
        /// transport.
        /// </summary>
        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            /// 生成ASCII、RTU协议数据。
            byte[] _data = new byte[0];
            // The checksum covers all of protocoldata, slave number included: one LRC byte for
            // ASCII, two CRC bytes otherwise.
            if (Mode == ModbusMode.ASCII)
            {
                _data = new byte[protocoldata.Length + 1];
                Array.Copy(protocoldata, _data, protocoldata.Length);

                LRC8.WriteLRC(protocoldata, 0, protocoldata.Length, _data, _data.Length - 1);
            }
            else
            {
                _data = new byte[protocoldata.Length + 2];
                Array.Copy(protocoldata, _data, protocoldata.Length);

                CRC16_Modbus.WriteCRC(protocoldata, 0, protocoldata.Length, _data, _data.Length - 2);
            }

            if (Mode == ModbusMode.ASCII)
            {
                byte[] nd = Encoding.UTF8.GetBytes(_data.SelectMany( n => 
                {
                    return n.ToString("X2");
                } ).ToArray());

                nwrite = 0;
                // The ASCII frame is ':' followed by hex characters and CR LF, so 6 protocol bytes
                // plus the LRC give 14 characters and nwrite 17.
                data[start + nwrite++] = 0x3A;
                Array.Copy(nd, 0, data, start + nwrite, nd.Length);
                nwrite += nd.Length;
                data[start + nwrite++] = 0x0D;
                data[start + nwrite++] = 0x0A;
            }
            else if (IsNetTransport)
            {
                nwrite = 0;
                // The header holds a transaction id, protocol id 0, and a length equal to
                // protocoldata.Length, which already counts the unit byte plus the function code
                // and fields; 6 protocol bytes give a 12-byte frame.
                CommByteWriter.WriteShort(data, start + nwrite, (short)GetNewTransactionId());    nwrite += 2;
                data[start + nwrite++] = 0;
                data[start + nwrite++] = 0;
                CommByteWriter.WriteShort(data, start + nwrite, (short)protocoldata.Length);      nwrite += 2;
                // The unit byte is written here and protocoldata is copied from index 1, so the
                // slave number is not repeated.
                data[start + nwrite++] = slavenumber;
                Array.Copy(protocoldata, 1, data, start + nwrite, protocoldata.Length - 1);       nwrite += protocoldata.Length - 1;
            }
            else
            {
                Array.Copy(_data, 0, data, start, _data.Length);
                nwrite = _data.Length;
            }

            return null;
        }
        public override ICommError Read(byte[] data, int start, int count)
        {
            if (Mode == ModbusMode.ASCII)
            {
                // An ASCII reply is ':' plus an even number of hex characters plus CR LF, so its
                // length must be odd and at least 3.
                if (count < 3 || (count % 2) == 0)
                    return new CommError(Enum_CommError.Comm_Lack);
                // Drops the leading ':' and the trailing CR LF, so count 17 leaves 14 characters,
                // decoded into 7 bytes. Convert.ToByte throws FormatException on a non-hex
                // character.
                byte[] bases = new byte[count - 3];
                Array.Copy(data, start + 1, bases, 0, bases.Length);

                char[] nda = Encoding.UTF8.GetChars(bases);
                if ((nda.Length & 0x01) != 0)
                    return new CommError(Enum_CommError.VarNoRegister);

                byte[] ndd = new byte[bases.Length / 2];
                for (int i = 0; i < nda.Length; i += 2)
                {
                    ndd[i / 2] = Convert.ToByte(new string(new char[] { nda[i], nda[i + 1] }), 16);
                }

                return ReadCheck(ndd, 0, ndd.Length);
            }
            else if (IsNetTransport)
            {
                // Skips the 6-byte transaction, protocol and length fields, leaving the unit byte
                // at offset 0 and the function code at offset 1, the same layout ReadCheck sees
                // for RTU.
                if (count < 6)
                    return new CommError(Enum_CommError.Comm_Lack);
                return ReadCheck(data, start + 6, count - 6);
            }
            else
            {
                return ReadCheck(data, start, count);
            }
        }

        /// <summary>
        /// Expects data in protocol layout: slave number, function code, fields, then a checksum
        /// except on TCP. A function code other than the expected one, or that code plus 0x80,
        /// returns ModbusSAFC.
        /// </summary>
        protected virtual ICommError ReadCheck(byte[] data, int start, int count)
        {
            if (count < 2)
                return new CommError(Enum_CommError.Comm_Lack);
            byte fc = data[start + 1];
            if (fc != FunctionCode)
            {
                if (fc == FunctionCode + 0x80)
                {
                    // An exception reply is slave, function code and exception code: 3 bytes on
                    // TCP, plus 2 CRC bytes for RTU or 1 LRC byte for ASCII. Its length is checked
                    // before the checksum.
                    int maxlength = IsNetTransport ? 3 : (Mode == ModbusMode.RTU ? 5 : 4);

                    if (count < maxlength)
                        return new CommError(Enum_CommError.Comm_Lack);
                    if (count > maxlength)
                        return new CommError(Enum_CommError.Comm_Beyond);

                    // The exception code is returned offset by 0x1F as an Enum_CommError;
                    // exception code 2 gives 0x21.
                    int xccode = 0x1F + data[start + 2];
                    if (!(IsNetTransport || CheckCRCOrLRC(data, start, count)))
                        return new CommError(Enum_CommError.ModbusChecksum);

                    return new CommError((Enum_CommError)xccode);
                }
                else
                    return new CommError(Enum_CommError.ModbusSAFC);
            }

            // A normal reply must match ResponseLength exactly: OriginResponseLength plus 1 for
            // ASCII, plus 2 for RTU, and unchanged for TCP.
            if (count < ResponseLength)
                return new CommError(Enum_CommError.Comm_Lack);
            if (count > ResponseLength)
                return new CommError(Enum_CommError.Comm_Beyond);
            if (!(IsNetTransport || CheckCRCOrLRC(data, start, count)))
                return new CommError(Enum_CommError.ModbusChecksum);

            return null;
        }
        
        /// <summary>
        /// The trailing 1 or 2 bytes hold the checksum of everything before them.
        /// </summary>
        protected bool CheckCRCOrLRC(byte[] data, int start, int count)
        {
            if (Mode == ModbusMode.ASCII)
                return LRC8.CheckLRC(data, start, count - 1, data, start + count - 1);
            else
                return CRC16_Modbus.CheckCRC(data, start, count - 2, data, start + count - 2);
        }
    }

    /// <summary>
    /// USB的Modbus协议包。
    /// 发送包：[0x01][命令段]
    /// 接受包：[0x01][...]
    /// </summary>
    public class MCUsbModbus : MCPackage
    {
        /// <summary>
        /// Carries a Modbus package over USB: writing and reading go to the wrapped package, with
        /// the USB handle as both header values.
        /// </summary>
        private MCModbusBase origin;
        public MCUsbModbus(MCModbusBase _origin)
        {
            origin = _origin;
        }

        protected override byte[] WriteHeader { get { return MCCommDefines.USB_CMD_HANDLE_REG; } }
        protected override byte[] ReadHeader  { get { return MCCommDefines.USB_CMD_HANDLE_REG; } }

        public MCModbusBase Origin { get { return origin; } }

        /// <summary>
        /// Any ICommError from the wrapped package is not passed on, since _Write and _Read return
        /// nothing.
        /// </summary>
        protected override void _Write(byte[] data, int start, int count, out int nwrite)
        {
            origin.Write(data, start, count, out nwrite);
        }
        protected override void _Read(byte[] data, int start, int count)
        {
            origin.Read(data, start, count);
        }
    }
}
