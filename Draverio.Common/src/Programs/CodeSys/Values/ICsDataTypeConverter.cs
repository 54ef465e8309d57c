/*
 * One layer applied to a data type; MemoryOccupyChange maps a unit size to the size after this
 * layer.
 */
using System;

namespace Draverio.Common.Programs.CodeSys.Values
{

    public interface ICsDataTypeConverter : IComparable<ICsDataTypeConverter>
    {
        ICsDataTypeConverter Clone();

        int MemoryOccupyChange(int unitsize);
    }
    
}
