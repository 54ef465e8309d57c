/*
 * Has the same comparison shape as IModbusComparer, applied to two ISDOModbus objects and yielding
 * ISDOModbusDifference entries.
 */
using Draverio.Common.Programs.Modbuses;
using System.Collections.Generic;

namespace Draverio.Common.Compares.Modbuses
{
    public interface ISDOModbusComparer
    {
        ISDOModbus Modbus0 { get; }
        ISDOModbus Modbus1 { get; }
        IList<ISDOModbusDifference> GetResults();
    }
}
