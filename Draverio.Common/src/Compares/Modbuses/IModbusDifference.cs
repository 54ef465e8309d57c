/*
 * One difference between two IModbus objects, with a start and a count on each side, so the two
 * sides can differ in length.
 */
using Draverio.Common.Programs.Modbuses;

namespace Draverio.Common.Compares.Modbuses
{
    public interface IModbusDifference
    {
        IModbus Modbus0 { get; }
        int Start0 { get; }
        int Count0 { get; }

        IModbus Modbus1 { get; }
        int Start1 { get; }
        int Count1 { get; }
    }
}
