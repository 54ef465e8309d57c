/*
 * Passed to each Save of IOD_ram_t, IOD_obj_t and IOD_entry_t, giving a start address and the
 * lists of all three record kinds.
 */
using System.Collections.Generic;

namespace Draverio.Common.Programs.CAN
{
    public interface ICANROMStorageContext
    {
        uint StartAddress { get; }

        IList<IOD_ram_t> OD_RAMs { get; }
        IList<IOD_obj_t> OD_OBJs { get; }
        IList<IOD_entry_t> OD_ENTRYs { get; }
    }
}
