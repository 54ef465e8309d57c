/*
 * Loads a binary from a file or a stream, together with an address map that is saved or loaded by
 * file name. Callers add named IDADEntry objects by name, address and size, and look them up again
 * by name.
 */
using System.IO;

namespace Draverio.Common.Compile.DirectlyAsse
{
    public interface IDADSystem
    {
        uint StartAddress { get; set; }
        Stream BinaryStream { get; }

        void Clear();
        void LoadMap(string filename);
        void SaveMap(string filename);
        void LoadBin(string filename);
        void LoadBin(Stream stream);
        void LoadGccMapper(int binsize);
        void Print(string filename);
        void AddEntry(string entryname, uint address, uint size);
        IDADEntry GetEntry(string entryname);
        void CloseBin();
    }
}
