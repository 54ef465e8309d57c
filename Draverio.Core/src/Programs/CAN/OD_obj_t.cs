using System.IO;

using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    /// <summary>
    /// Descriptor of one object in the image, as the C types of CANCCodeBuilder declare it on a
    /// 32-bit target: OD_obj_var_t (12 bytes), OD_obj_array_t (20 bytes) or one OD_obj_record_t
    /// (12 bytes) for each entry after entry 0. Data pointers are addresses in Ram_T, 0 when the
    /// object has no RAM block.
    /// </summary>
    public class OD_obj_t : IOD_obj_t
    {
        private CANParam node;
        private IOD_ram_t ram_t;
        private uint startaddress;

        /// <summary>
        /// Gives null for an object that is no VAR, ARRAY or RECORD.
        /// </summary>
        public static OD_obj_t Create(CANParam node, uint startaddress)
        {
            switch (node.ObjectType.E)
            {
                case Enum_CANObjectType.VAR:
                case Enum_CANObjectType.ARRAY:
                case Enum_CANObjectType.RECORD:
                    return new OD_obj_t(node, startaddress);
                default:
                    return null;
            }
        }

        public OD_obj_t(CANParam _node, uint _startaddress)
        {
            node = _node;
            startaddress = _startaddress;
        }

        public ICANParam Node { get { return node; } }
        public IOD_ram_t Ram_T { get { return ram_t; } set { ram_t = value; } }
        public uint StartAddress { get { return startaddress; } }
        public uint SizeOf
        {
            get
            {
                switch (node.ObjectType.E)
                {
                    case Enum_CANObjectType.ARRAY: return 20;
                    case Enum_CANObjectType.RECORD: return (uint)(12 * System.Math.Max(0, node.Count - 1));
                    default: return 12;
                }
            }
        }

        private uint AddressOf(int id)
        {
            if (ram_t == null || id >= node.Count) return 0;
            return ram_t.GetAddress(node[id]);
        }

        public void Save(ICANROMStorageContext ctx, BinaryWriter bw)
        {
            switch (node.ObjectType.E)
            {
                case Enum_CANObjectType.VAR:
                    bw.Write(AddressOf(0));
                    node[0].SaveODAttr(bw);
                    bw.Write(new byte[3]);
                    bw.Write(node[0].DataType.SizeOf);
                    break;
                case Enum_CANObjectType.ARRAY:
                    bw.Write(AddressOf(1));
                    bw.Write(AddressOf(2));
                    if (node.Count > 1) node[1].SaveODAttr(bw); else bw.Write((byte)0);
                    node[0].SaveODAttr(bw);
                    bw.Write(new byte[2]);
                    bw.Write(node[0].DataType.SizeOf);
                    bw.Write(node[0].DataType.SizeOf);
                    break;
                case Enum_CANObjectType.RECORD:
                    for (int j = 1; j < node.Count; j++)
                    {
                        var sub = node[j];
                        bw.Write(AddressOf(j));
                        bw.Write((byte)sub.SubIndex);
                        sub.SaveODAttr(bw);
                        bw.Write(new byte[2]);
                        bw.Write(sub.DataType.SizeOf);
                    }
                    break;
            }
        }
    }
}
