/*
 * Describes named entries with a uint address, a size and writable raw bytes; IDADEntry lists its
 * IDADThumb items.
 */
using System.Collections.Generic;

namespace Draverio.Common.Compile.DirectlyAsse
{
    public interface IDADEntry
    {
        string Name { get; }
        uint Address { get; }
        uint Size { get; }
        byte[] RawData { get; set; }
        IList<IDADThumb> GetThumbList();
    }

    /// <summary>
    /// Repeats IDADEntry's members but does not inherit from it, so it cannot be passed where an
    /// IDADEntry is expected; it fills itself from a BinaryReader instead.
    /// </summary>
    public interface IDADEntry_OtherASM
    {
        string Name { get; }
        uint Address { get; }
        uint Size { get; }
        byte[] RawData { get; set; }
        void DisasmFromBinary(System.IO.BinaryReader br);
    }
}
