/*
 * Builds a Modbus diagnostic request (function 0x08): slave number, function code, the 16-bit
 * sub-function code and a data field of two zero bytes, with a 6-byte reply before the checksum.
 * Slave 0, the broadcast address, is accepted only for sub-functions 0x0001, 0x0004 and 0x000A.
 * Any other code with slave 0 throws ArgumentException.
 */
using Draverio.Common.Comm.Modbus;
using System;

// 08


namespace Draverio.Comm.Commands.Monitors.MotionControls.Modbus
{
    public class MCDiagnostic : MCModbusBase
    {
        /// <summary>
        /// 是否允许广播地址。
        /// </summary>
        internal static bool IsAllowBoradCast(ushort _diagnosticcode)
        {
            switch (_diagnosticcode)
            {
                case 0x0001: case 0x0004: case 0x000A: return true;
                default: return false;
            }
        }
        private bool allowboardcast;

        /// <summary>
        /// 指定诊断码。
        /// </summary>
        private ushort diagnosticcode;


        /// 构造诊断包。
        public MCDiagnostic(byte _slavenumber, ushort _diagnosticcode, ModbusMode _mode = ModbusMode.RTU)
        {
            slavenumber = _slavenumber;
            diagnosticcode = _diagnosticcode;
            allowboardcast = IsAllowBoradCast(diagnosticcode);
            if (!allowboardcast && slavenumber == 0)
                throw new ArgumentException("Not AllowBoradCast Address!");

            mode = _mode;
            // Sub-function 0x0004 expects no reply, so the package is marked as not needing a
            // read.
            if (diagnosticcode == 0x0004)
                isneedtoread = false;

            protocoldata    = new byte[6];
            protocoldata[0] = slavenumber;
            protocoldata[1] = FunctionCode;
            CommByteWriter.WriteShort(protocoldata, 2, System.Net.IPAddress.HostToNetworkOrder((short)diagnosticcode));
            protocoldata[4] = 0x00;
            protocoldata[5] = 0x00;
        }

        public override byte FunctionCode { get { return 0x08; } }
        public override bool AllowBroadCast { get { return allowboardcast; } }
        public ushort DiagnosticCode { get { return diagnosticcode; } }

        public override int OriginResponseLength { get { return 6; } }
    }

}
