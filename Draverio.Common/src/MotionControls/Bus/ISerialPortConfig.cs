/*
 * Declares a serial port configuration: id, name, Modbus framing, protocol and line settings as
 * wrapper types. It also holds timeout, slave number and retry count, plus read-only flags for the
 * Modbus RTU master, RTU slave and free-port roles.
 */
using Draverio.Common.Comm.Ports;

namespace Draverio.Common.MotionControls.Bus
{
  public interface ISerialPortConfig : IConfigBase
  {
    #region [Property]
    int ID { get; set; }
    string Name { get; }

    IModbusMode ModbusMode { get; set; }
    IProtocolType Protocol { get; set; }
    IBaudRate BaudRate { get; set; }
    IDataBits DataBits { get; set; }
    IStopBits StopBits { get; set; }
    int Timeout { get; set; }
    IParity Parity { get; set; }
    int SlaveNumber { get; set; }
    int RetransCount { get; set; }
    IBufferBits BufferBits { get; set; }

    bool IsModbusRtuMaster { get; }
    bool IsModbusRtuSlave { get; }
    bool IsFreePort { get; }
    #endregion
  }
}
