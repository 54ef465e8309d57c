/*
 * An entry record tied to an ICANParam and an IOD_obj_t, with its address and size.
 */
using System.IO;

namespace Draverio.Common.Programs.CAN
{
    public interface IOD_entry_t
    {
        ICANParam Node { get; }
        IOD_obj_t Obj_T { get; set; }
        uint StartAddress { get; }
        uint SizeOf { get; }

        void Save(ICANROMStorageContext ctx, BinaryWriter bw);
    }
}
