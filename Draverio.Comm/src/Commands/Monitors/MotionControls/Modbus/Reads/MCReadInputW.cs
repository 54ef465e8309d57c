/*
 * Modbus read-input-registers request, function 0x04. Each register takes two reply bytes, and
 * ReadCheck copies them into readdata and passes them on to segment when one is attached.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Comm.Modbus;
using Draverio.Common.Params;
using System;

namespace Draverio.Comm.Commands.Monitors.MotionControls.Modbus.Reads
{
    public class MCReadInputW : MCRead
    {
        public MCReadInputW(byte _slavenumber, ushort _startaddress, ushort _number, ModbusMode _mode = ModbusMode.RTU)
            : base(_slavenumber, _startaddress, _number, _mode) { }

        public override byte FunctionCode { get { return 0x04; } }

        public override int OriginResponseLength
        {
            // Two bytes per register plus 3 leading bytes, so 6 registers give 15.
            get { return (number * 2) + 3; }
        }

        protected override ICommError ReadCheck(byte[] data, int start, int count)
        {
            ICommError err;
            if ((err = base.ReadCheck(data, start, count)) != null) return err;
            byte rlength = data[start + 2];
            readdata = new byte[rlength];
            Array.Copy(data, start + 3, readdata, 0, Math.Min(count - 3, readdata.Length));
            // segment receives the whole readdata, including any zeroed tail left by a short
            // reply.
            if (segment != null) segment.Read(readdata, 0, readdata.Length);
            return null;
        }
    }
}
