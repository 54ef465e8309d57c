/*
 * Declares the bus protocols, numbered from Modbus_Tcp_Server = 0 in the listed order, and a
 * wrapper interface exposing one.
 */
namespace Draverio.Common.MotionControls.Bus
{
  public enum Enum_ProtocolType
  {
    Modbus_Tcp_Server = 0, Modbus_Tcp_Client, Modbus_RTU_Master, Modbus_RTU_Slave, Free_Port,
    MILERIA, MODBUS, DNET, MILERIA_TCP, MODBUS_TCP
  }

  public interface IProtocolType
  {
    Enum_ProtocolType E { get; }
  }
}
