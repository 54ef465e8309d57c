/*
 * Builds Modbus write requests. MCWrite only stores the slave number, start address, data and
 * mode. Each subclass constructor, which runs after it, lays out protocoldata: single coil 0x05,
 * multiple coils 0x0F, single register 0x06 and multiple registers 0x10. Every reply is expected
 * to be 6 bytes before the checksum, and none allows broadcast.
 */
using Draverio.Common;
using Draverio.Common.Comm.Commands.Monitors;
using Draverio.Common.Comm.Modbus;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using System;

// 05,0F

namespace Draverio.Comm.Commands.Monitors.MotionControls.Modbus.Writes
{
    public class MCForceCoil : MCWrite
    {
        public MCForceCoil(byte _slavenumber, ushort _startaddress, byte[] _writedata, ModbusMode _mode = ModbusMode.RTU) : base(_slavenumber, _startaddress, _writedata, _mode)
        {
            protocoldata    = new byte[6];
            protocoldata[0] = slavenumber;
            protocoldata[1] = FunctionCode;
            CommByteWriter.WriteShort(protocoldata, 2, System.Net.IPAddress.HostToNetworkOrder((short)startaddress));
            // Only a first data byte of exactly 1 turns the coil on (0xFF00); any other value
            // sends 0x0000, and an empty array throws IndexOutOfRangeException.
            protocoldata[4] = (byte)(writedata[0] == 0x01 ? 0xFF : 0x00);
            protocoldata[5] = 0x00;
        }

        public override byte FunctionCode { get { return 0x05; } }
    }
    public class MCForceCoilMulti : MCWrite
    {
        private ushort number;

        public MCForceCoilMulti(byte _slavenumber, ushort _startaddress, ushort _number, byte[] _writedata, ModbusMode _mode = ModbusMode.RTU) : base(_slavenumber, _startaddress, _writedata, _mode)
        {
            number = _number;
            // The data must hold exactly ceil(number/8) bytes of packed coil states, otherwise
            // ArgumentException is thrown; number 10 needs (10+7)/8 = 2 bytes.
            if ((number + 7) / 8 != writedata.Length)
                throw new ArgumentException("WriteData format is error!");
            // Layout: slave, function code, 2-byte start, 2-byte quantity, a byte count and the
            // data, so 7 header bytes plus the data.
            protocoldata = new byte[7 + writedata.Length];

            protocoldata[0] = slavenumber;
            protocoldata[1] = FunctionCode;
            CommByteWriter.WriteShort(protocoldata, 2, System.Net.IPAddress.HostToNetworkOrder((short)startaddress));
            CommByteWriter.WriteShort(protocoldata, 4, System.Net.IPAddress.HostToNetworkOrder((short)number));
            // The byte count keeps only the low 8 bits of the data length.
            protocoldata[6] = (byte)writedata.Length;
            Array.Copy(writedata, 0, protocoldata, 7, writedata.Length);
        }

        public override byte FunctionCode { get { return 0x0F; } }
        public ushort Number { get { return number; } }
    }

    public abstract class MCWrite : MCModbusBase
    {
        protected byte[] writedata;

        protected ushort startaddress;

        public MCWrite(byte _slavenumber, ushort _startaddress, byte[] _writedata, ModbusMode _mode = ModbusMode.RTU)
        { slavenumber = _slavenumber; startaddress = _startaddress; writedata = _writedata; mode = _mode; }

        public override bool AllowBroadCast { get { return false; } }

        /// <summary>
        /// A write reply echoes slave, function code, address and value or quantity: 6 bytes before
        /// the checksum that ResponseLength adds.
        /// </summary>
        public override int OriginResponseLength { get { return 6; } }

        public byte[] WriteData { get { return writedata; } }

        public ushort StartAddress { get { return startaddress; } }
    }
    public class MCWriteMulti : MCWrite
    {
        private ushort number;

        public MCWriteMulti(byte _slavenumber, ushort _startaddress, ushort _number, byte[] _writedata, ModbusMode _mode = ModbusMode.RTU) : base(_slavenumber, _startaddress, _writedata, _mode)
        {
            // The register count is not compared with the data length, so callers must pass 2
            // bytes per register themselves, such as 6 bytes for 3 registers.
            number = _number;
            protocoldata = new byte[7 + writedata.Length];

            protocoldata[0] = slavenumber;
            protocoldata[1] = FunctionCode;
            CommByteWriter.WriteShort(protocoldata, 2, System.Net.IPAddress.HostToNetworkOrder((short)startaddress));
            CommByteWriter.WriteShort(protocoldata, 4, System.Net.IPAddress.HostToNetworkOrder((short)number));
            protocoldata[6] = (byte)writedata.Length;
            Array.Copy(writedata, 0, protocoldata, 7, writedata.Length);
        }

        public override byte FunctionCode { get { return 0x10; } }
        public ushort Number { get { return number; } }
    }
    public class MCWriteSingle : MCWrite
    {
        public MCWriteSingle(byte _slavenumber, ushort _startaddress, byte[] _writedata, ModbusMode _mode = ModbusMode.RTU) : base(_slavenumber, _startaddress, _writedata, _mode)
        {
            protocoldata = new byte[6];

            protocoldata[0] = slavenumber;
            protocoldata[1] = FunctionCode;
            CommByteWriter.WriteShort(protocoldata, 2, System.Net.IPAddress.HostToNetworkOrder((short)startaddress));
            // The two data bytes are copied as given into the value field, so the caller supplies
            // them in wire order; fewer than 2 bytes throws IndexOutOfRangeException.
            protocoldata[4] = writedata[0];
            protocoldata[5] = writedata[1];
        }

        public override byte FunctionCode { get { return 0x06; } }
    }
}
