/*
 * Encodes a cancel-force request. After the base class writes its part, byte 0 of the payload is a
 * flag: 0 when Bas is set and its kind is X, and 1 otherwise, including when Bas is null. The next
 * two bytes hold Offset as a 16-bit value, and a negative Offset marks cancel-all.
 */
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Commands;
using Draverio.Common.Comm.Commands.Monitors;
using Draverio.Common.Programs.Values;

namespace Draverio.Comm.Commands.Monitors
{
    public class CancelForcePackage : F0F1F2Package
    {
        private IValBaseType bas;

        private int offset;

        public override byte HandleCode { get { return 0x15; } }
        public override int SizeOfWrite { get { return 11; } }

        public IValBaseType Bas    { get { return bas;    } set { bas    = value; } }
        public int          Offset { get { return offset; } set { offset = value; } }


        public bool IsCancelAll { get { return offset < 0; } set { offset = value ? -1 : 0; } }

        protected override void _Write(byte[] data, int start, int count)
        {
            base._Write(data, start, count);
            data[start] = (byte)(bas != null && bas.E == Enum_IValBaseType.X ? 0 : 1);
            CommByteWriter.WriteShort(data, start + 1, (short)offset);
        }
    }
}
