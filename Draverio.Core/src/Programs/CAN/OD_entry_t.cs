using System.IO;

using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    /// <summary>
    /// One 12-byte entry of the image's entry table, the C struct OD_entry_t: index, number of
    /// sub-entries, object type (1 VAR, 2 ARRAY, 3 RECORD), the address of its descriptor and an
    /// empty extension pointer.
    /// </summary>
    public class OD_entry_t : IOD_entry_t
    {
        private CANParam node;
        private IOD_obj_t obj_t;
        private uint startaddress;

        public OD_entry_t(CANParam _node, uint _startaddress)
        {
            node = _node;
            startaddress = _startaddress;
        }

        public ICANParam Node { get { return node; } }
        public IOD_obj_t Obj_T { get { return obj_t; } set { obj_t = value; } }
        public uint StartAddress { get { return startaddress; } }
        public uint SizeOf { get { return 12; } }

        public void Save(ICANROMStorageContext ctx, BinaryWriter bw)
        {
            byte type = 0;
            switch (node.ObjectType.E)
            {
                case Enum_CANObjectType.VAR: type = 1; break;
                case Enum_CANObjectType.ARRAY: type = 2; break;
                case Enum_CANObjectType.RECORD: type = 3; break;
            }
            // Entry 0 is the object itself; the sub-entries follow it, so a VAR counts one.
            byte count = (byte)(node.ObjectType.E == Enum_CANObjectType.VAR ? 1 : System.Math.Max(0, node.Count - 1));
            bw.Write((ushort)node.Index);
            bw.Write(count);
            bw.Write(type);
            bw.Write(obj_t != null ? obj_t.StartAddress : 0u);
            bw.Write(0u);
        }
    }
}
