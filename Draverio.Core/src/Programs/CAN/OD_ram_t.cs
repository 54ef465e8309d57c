using System.Collections.Generic;
using System.IO;

using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    /// <summary>
    /// Values of one object in the image, laid out like its member of the C struct OD_ram_t:
    /// a VAR holds entry 0, an ARRAY its counter (entry 1) and then its elements, a RECORD
    /// entries 1 onward. Each value is aligned to its own size.
    /// </summary>
    public class OD_ram_t : IOD_ram_t
    {
        private CANParam node;
        private uint startaddress;
        private uint sizeof_;
        private Dictionary<ICANSubParam, uint> offsets = new Dictionary<ICANSubParam, uint>();
        private List<ICANSubParam> values = new List<ICANSubParam>();

        public OD_ram_t(CANParam _node, uint _startaddress)
        {
            node = _node;
            startaddress = _startaddress;
            int first = node.ObjectType.E == Enum_CANObjectType.VAR ? 0 : 1;
            int last = node.ObjectType.E == Enum_CANObjectType.VAR ? 0 : node.Count - 1;
            uint offset = 0;
            for (int i = first; i <= last && i < node.Count; i++)
            {
                var sub = node[i];
                uint size = sub.DataType.SizeOf;
                while (offset % size != 0) offset++;
                offsets[sub] = offset;
                values.Add(sub);
                offset += size;
            }
            sizeof_ = offset;
        }

        public ICANParam Node { get { return node; } }
        public uint StartAddress { get { return startaddress; } }
        public uint SizeOf { get { return sizeof_; } }

        /// <summary>
        /// The address of a sub-entry's value, or 0 when this block does not hold it.
        /// </summary>
        public uint GetAddress(ICANSubParam sub)
        {
            uint offset;
            if (sub != null && offsets.TryGetValue(sub, out offset))
                return startaddress + offset;
            return 0;
        }

        public void Save(ICANROMStorageContext ctx, BinaryWriter bw)
        {
            long start = bw.BaseStream.Position;
            foreach (var sub in values)
            {
                long at = start + offsets[sub];
                if (bw.BaseStream.Position < at)
                    bw.Write(new byte[at - bw.BaseStream.Position]);
                sub.SaveDefaultValue(bw);
            }
        }
    }
}
