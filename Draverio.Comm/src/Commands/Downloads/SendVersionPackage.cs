/*
 * Sends a four-part version as four 16-bit fields under handle code 4.
 */
namespace Draverio.Comm.Commands.Downloads
{
    using Draverio.Common;
    using Draverio.Common.Programs.Devices;
    public class SendVersionPackage : F0F1F2Package
    {
        public override byte HandleCode { get { return 4; } }

        public override int SizeOfWrite { get { return 18; } }

        protected override void _Write(byte[] data, int start, int count)
        {
            base._Write(data, start, count);
            // Uses the loaded project's CPU app version. When there is no project, device or CPU,
            // App.Version_Iap is sent instead. The fields go out as main, sub, modify and
            // temporary at offsets 0, 2, 4 and 6.
            var c = App.MC.Pro?.Device?.Cpu;
            var v = c == null ? App.Version_Iap : c.AppVersion;
            CommByteWriter.WriteShort(data, start, (short)v.Ver_Main);
            CommByteWriter.WriteShort(data, start + 2, (short)v.Ver_Sub);
            CommByteWriter.WriteShort(data, start + 4, (short)v.Ver_Modify);
            CommByteWriter.WriteShort(data, start + 6, (short)v.Ver_Temporary);
        }
    }
}
