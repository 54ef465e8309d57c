/*
 * Modbus read-coils request, function 0x01. The expected reply size comes from the bit count, and
 * ReadCheck copies the returned bit bytes into readdata, then passes them to segment when one is
 * attached.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Modbus;
using System;

namespace Draverio.Comm.Commands.Monitors.MotionControls.Modbus.Reads
{
    public class MCReadCoil : MCRead
    {
        public MCReadCoil(byte _slavenumber, ushort _startaddress, ushort _number, ModbusMode _mode = ModbusMode.RTU)
            : base(_slavenumber, _startaddress, _number, _mode) { }

        public override byte FunctionCode { get { return 0x01; } }

        public override int OriginResponseLength
        {
            // Bits pack eight to a byte, plus 3 leading bytes, so 10 coils give 2 + 3 = 5.
            get { return ((number + 7) / 8) + 3; }
        }

        protected override ICommError ReadCheck(byte[] data, int start, int count)
        {
            ICommError err;
            if ((err = base.ReadCheck(data, start, count)) != null) return err;
            byte rlength = data[start + 2];
            readdata = new byte[rlength];
            Array.Copy(data, start + 3, readdata, 0, Math.Min(count - 3, readdata.Length));
            if (segment != null) segment.Read(readdata, 0, readdata.Length);
            return null;
        }
    }
}
