/*
 * Looks up variables in both directions between symbol name and uint address, like IDAFuncMap but
 * without file persistence.
 */
namespace Draverio.Common.Compile.DirectlyAsse.Vars
{
    public interface IDAVarsMap
    {
        string GetAddressSymbol(uint address);
        bool TryGetAddress(string symbol, out uint address);
    }
}
