/*
 * An object record tied to an ICANParam and an IOD_ram_t, with start address and size, saved
 * through a BinaryWriter.
 */
using Draverio.Common.Collection;
using System.IO;

namespace Draverio.Common.Programs.CAN
{
    public interface IOD_obj_t
    {
        ICANParam Node { get; }
        IOD_ram_t Ram_T { get; set; }
        uint StartAddress { get; }
        uint SizeOf { get; }

        void Save(ICANROMStorageContext ctx, BinaryWriter bw);
    }
}
