/*
 * Reads Modbus holding registers, function 0x03, which take two bytes each. ReadCheck takes the
 * byte count from the reply before copying the register bytes and handing them to segment.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Comm.Modbus;
using Draverio.Common.Params;
using System;

namespace Draverio.Comm.Commands.Monitors.MotionControls.Modbus.Reads
{
    public class MCReadHold : MCRead
    {
        public MCReadHold(byte _slavenumber, ushort _startaddress, ushort _number, ModbusMode _mode = ModbusMode.RTU)
            : base(_slavenumber, _startaddress, _number, _mode) { }

        public override byte FunctionCode { get { return 0x03; } }

        public override int OriginResponseLength
        {
            // Two bytes per register plus the address, function and byte-count bytes, so 4
            // registers give 11.
            get { return (number * 2) + 3; }
        }

        protected override ICommError ReadCheck(byte[] data, int start, int count)
        {
            ICommError err;
            if ((err = base.ReadCheck(data, start, count)) != null) return err;
            byte rlength = data[start + 2];
            readdata = new byte[rlength];
            // At most count − 3 bytes are copied, so a reply shorter than its byte count claims
            // leaves the tail of readdata at zero.
            Array.Copy(data, start + 3, readdata, 0, Math.Min(count - 3, readdata.Length));
            if (segment != null) segment.Read(readdata, 0, readdata.Length);
            return null;
        }
    }
}
