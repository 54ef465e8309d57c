/*
 * A record for one ICANParam with address and size; GetAddress maps a sub-entry to a uint address.
 */
using System.IO;

namespace Draverio.Common.Programs.CAN
{
    public interface IOD_ram_t
    {
        ICANParam Node { get; }
        uint StartAddress { get; }
        uint SizeOf { get; }

        uint GetAddress(ICANSubParam sub);

        void Save(ICANROMStorageContext ctx, BinaryWriter bw);
    }
}
