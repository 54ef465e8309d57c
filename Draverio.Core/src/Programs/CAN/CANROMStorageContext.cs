/*
 * Carries the base address and three record lists that CANModel.Save fills in node order, one slot
 * per node and possibly null, then hands to each record's Save; index i of every list refers to
 * the same node.
 */
using System.Collections.Generic;

using Draverio.Common.Collection;
using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    public class CANROMStorageContext : ICANROMStorageContext
    {
        private uint startaddress;
        private List<Draverio.Common.Programs.CAN.IOD_ram_t> od_rams = new List<IOD_ram_t>();
        private List<Draverio.Common.Programs.CAN.IOD_obj_t> od_objs = new List<IOD_obj_t>();
        private List<Draverio.Common.Programs.CAN.IOD_entry_t> od_entrys = new List<IOD_entry_t>();
        public CANROMStorageContext(uint _startaddress)
        {
            startaddress = _startaddress;
        }
        public uint StartAddress { get { return startaddress; } }
        public IList<IOD_ram_t> OD_RAMs { get { return od_rams; } }
        public IList<IOD_obj_t> OD_OBJs { get { return od_objs; } }
        public IList<IOD_entry_t> OD_ENTRYs { get { return od_entrys; } }
    }
}
