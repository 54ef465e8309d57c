/*
 * Address data for one IValBaseType: a base Address and an AddressEx, plus address and span
 * lookups for each ILadVal.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Compile.DirectlyAsse.Values
{
    public interface IDAValueAddress
    {
        IValBaseType Bas { get; }
        uint Address { get; }
        uint AddressEx { get; }
        uint GetSpan(ILadVal val);
        uint GetAddress(ILadVal val);
    }
}
