using Draverio.Common.Files.Pys;

namespace Draverio.Comm
{
    /// <summary>
    /// The CRC16 of the PLC frames: the one of <see cref="PyCaller.CRC16"/>, low byte first.
    /// </summary>
    public class CRC16 : PyCaller.CRC16
    {
    }

    /// <summary>
    /// The Modbus RTU CRC (polynomial 0xA001, start 0xFFFF, low byte first), the same sum.
    /// </summary>
    public class CRC16_Modbus : PyCaller.CRC16
    {
    }
}
