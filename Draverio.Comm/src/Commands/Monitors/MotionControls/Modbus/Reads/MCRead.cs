/*
 * Base for Modbus read requests with a 6-byte request: slave number, function code, start address
 * and quantity. Slave 0 throws ArgumentException, since reads cannot be broadcast. Subclasses
 * supply FunctionCode and OriginResponseLength, and readdata starts empty.
 */
using Draverio.Common;
using Draverio.Common.Comm.Commands.Monitors;
using Draverio.Common.Comm.Modbus;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using System;

// 01,02,03,04

namespace Draverio.Comm.Commands.Monitors.MotionControls.Modbus.Reads
{
    public abstract class MCRead : MCModbusBase
    {
        protected ushort number, startaddress;

        protected byte[] readdata;

        protected IMonitorSegment segment;
 
        public MCRead(byte _slavenumber, ushort _startaddress, ushort _number, ModbusMode _mode = ModbusMode.RTU)
        {
            if (_slavenumber == 0)
                throw new ArgumentException("Not AllowBoradCast Address!");

            slavenumber  = _slavenumber;
            startaddress = _startaddress;
            number       = _number;
            mode         = _mode;

            protocoldata    = new byte[6];
            readdata        = new byte[0];

            protocoldata[0] = slavenumber;
            // FunctionCode is a virtual call made during construction, before any subclass
            // constructor body runs, so an override must not depend on fields the subclass sets.
            protocoldata[1] = FunctionCode;
            CommByteWriter.WriteShort(protocoldata, 2, System.Net.IPAddress.HostToNetworkOrder((short)startaddress));
            CommByteWriter.WriteShort(protocoldata, 4, System.Net.IPAddress.HostToNetworkOrder((short)number));
        }

        public override bool AllowBroadCast { get { return false; } }

        public ushort Number { get { return number; } }
        public ushort StartAddress { get { return startaddress; } }

        public byte[] ReadData { get { return readdata; } }
        
        public IMonitorSegment Segment { get { return segment; } set { segment = value; } }
    }
}
