/*
 * Modbus framing mode: binary RTU or text ASCII.
 */
namespace Draverio.Common.Comm.Modbus
{
    public enum ModbusMode
    {
        RTU, ASCII
    }
}
