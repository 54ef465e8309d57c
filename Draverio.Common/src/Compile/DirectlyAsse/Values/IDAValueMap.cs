/*
 * Returns the IDAValueAddress that belongs to a given Enum_IValBaseType value.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Compile.DirectlyAsse.Values
{
    public interface IDAValueMap
    {
        IDAValueAddress GetAddress(Enum_IValBaseType e);
    }
}
