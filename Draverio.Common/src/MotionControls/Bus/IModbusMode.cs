/*
 * Declares the Modbus framing modes RTU and ASCII, plus Unknown, and a wrapper exposing one.
 */
namespace Draverio.Common.MotionControls.Bus
{
  public enum Enum_ModbusMode
  {
    RTU, ASCII, Unknown
  }

  public interface IModbusMode
  {
    Enum_ModbusMode E { get; }
  }

}
