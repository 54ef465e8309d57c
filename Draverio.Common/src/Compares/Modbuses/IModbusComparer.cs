/*
 * Compares two IModbus objects and returns the differences it finds as a list of IModbusDifference
 * entries.
 */
using Draverio.Common.Programs.Modbuses;
using System.Collections.Generic;

namespace Draverio.Common.Compares.Modbuses
{
    public interface IModbusComparer
    {
        IModbus Modbus0 { get; }
        IModbus Modbus1 { get; }
        IList<IModbusDifference> GetResults();
    }
}
