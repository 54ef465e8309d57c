/*
 * Decodes a device reply about a dynamic IP setting. The reply holds an attribute byte, a status
 * byte and three 4-byte values stored as address, mask and gateway. The results are exposed
 * through read-only properties for IPlcCatchDynamicIP.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Catchs;

namespace Draverio.Comm.Commands.Downloads
{
    public class DynamicIPDeterminePackage : F0F1F2Package, IPlcCatchDynamicIP
    {
        private Enum_IP_Attribute attribute;
        private Enum_IP_CatchingStatus status;
        private uint ipaddress;
        private uint mask;
        private uint gateway;

        public override byte HandleCode { get { return 0x92; } }

        public override int SizeOfRead { get { return -1; } }

        public Enum_IP_Attribute Attribute
        {
            get { return attribute; }
        }

        public Enum_IP_CatchingStatus Status { get { return status; } }

        public uint IPAddress { get { return ipaddress; } }

        public uint Mask { get { return mask; } }

        public uint Gateway { get { return gateway; } }

        protected override void _Read(byte[] data, int start, int count)
        {
            // The base read runs first. The fields are then taken from payload offsets 0, 1, 2, 6
            // and 10.
            base._Read(data, start, count);
            attribute = (Enum_IP_Attribute)data[start];
            status = (Enum_IP_CatchingStatus)data[start + 1];
            ipaddress = (uint)CommByteReader.ReadInt(data, start + 2);
            mask = (uint)CommByteReader.ReadInt(data, start + 6);
            gateway = (uint)CommByteReader.ReadInt(data, start + 10);
            // Each value's byte order is reversed, so a ReadInt result of 0x11223344 is stored as
            // 0x44332211.
            ipaddress = (ipaddress >> 24 & 0xFF) | ((ipaddress >> 16 & 0xFF) << 8) | ((ipaddress >> 8 & 0xFF) << 16) | ((ipaddress & 0xFF) << 24);
            mask = (mask >> 24 & 0xFF) | ((mask >> 16 & 0xFF) << 8) | ((mask >> 8 & 0xFF) << 16) | ((mask & 0xFF) << 24);
            gateway = (gateway >> 24 & 0xFF) | ((gateway >> 16 & 0xFF) << 8) | ((gateway >> 8 & 0xFF) << 16) | ((gateway & 0xFF) << 24);
        }
    }
}
