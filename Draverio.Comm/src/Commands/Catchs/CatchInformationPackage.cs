/*
 * Wraps the device information reply. After the base read, the whole buffer goes to PlcCatchInfo,
 * so its offsets are measured from the buffer start.
 */
namespace Draverio.Comm.Commands.Catchs
{
    using Comm.Catchs;
    public class CatchInformationPackage : F0F1F2Package
    {
        private PlcCatchInfo catched;

        public override byte HandleCode { get { return 0x8A; } }

        public override int SizeOfRead { get { return -1; } }

        public PlcCatchInfo Catched { get { return this.catched; } }

        protected override void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            this.catched = new PlcCatchInfo(data);
        }
    }
}
