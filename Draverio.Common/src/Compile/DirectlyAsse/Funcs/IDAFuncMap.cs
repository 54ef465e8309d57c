/*
 * Two-way lookup between symbol names and uint addresses, saved to and loaded from a file given by
 * name.
 */
namespace Draverio.Common.Compile.DirectlyAsse.Funcs
{
    public interface IDAFuncMap
    {
        bool TryGetAddress(string symbol, out uint address);
        string GetAddressSymbol(uint address);
        void SaveFile(string filename);
        void LoadFile(string filename);
    }
}
