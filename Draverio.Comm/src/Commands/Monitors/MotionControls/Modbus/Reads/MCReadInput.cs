/*
 * Modbus read-discrete-inputs request, function 0x02. It sizes the reply from the bit count and
 * copies the returned bit bytes into readdata, forwarding them to segment when one is attached.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Comm.Modbus;
using Draverio.Common.Params;
using System;

namespace Draverio.Comm.Commands.Monitors.MotionControls.Modbus.Reads
{
    public class MCReadInput : MCRead
    {
        public MCReadInput(byte _slavenumber, ushort _startaddress, ushort _number, ModbusMode _mode = ModbusMode.RTU)
            : base(_slavenumber, _startaddress, _number, _mode) { }

        public override byte FunctionCode { get { return 0x02; } }

        public override int OriginResponseLength
        {
            // Eight inputs per byte plus 3 leading bytes, so 20 inputs give 3 + 3 = 6.
            get { return ((number + 7) / 8) + 3; }
        }

        protected override ICommError ReadCheck(byte[] data, int start, int count)
        {
            ICommError err;
            if ((err = base.ReadCheck(data, start, count)) != null) return err;
            // readdata is sized from the byte count in the reply, not from number.
            byte rlength = data[start + 2];
            readdata = new byte[rlength];
            Array.Copy(data, start + 3, readdata, 0, Math.Min(count - 3, readdata.Length));
            if (segment != null) segment.Read(readdata, 0, readdata.Length);
            return null;
        }
    }
}
