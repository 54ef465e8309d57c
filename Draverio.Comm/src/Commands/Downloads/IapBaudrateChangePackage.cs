/*
 * Sends new serial settings taken from IapPortParams as four configuration index bytes, in the
 * order baud rate, stop bits, data bits, parity.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Ports;

namespace Draverio.Comm.Commands.Downloads
{
    public class IapBaudrateChangePackage : F0F1F2Package
    {
        private IPortParams iapportparams;

        public override byte HandleCode
        {
            get { return 0x09; }
        }

        #region 属性

        public IPortParams IapPortParams
        {
            get { return iapportparams; }
            set { iapportparams = value; }
        }

        #endregion

        public override int SizeOfWrite
        {
            get { return 12; }
        }

        protected override void _Write(byte[] data, int start, int count)
        {
            // Without parameters nothing is written, yet SizeOfWrite still declares 12, so the
            // four payload bytes keep whatever the buffer held.
            if (iapportparams == null) return;
            data[start] = iapportparams.BaudRate.ConfigIndex;
            data[start + 1] = iapportparams.StopBits.ConfigIndex;
            data[start + 2] = iapportparams.DataBits.ConfigIndex;
            data[start + 3] = iapportparams.Parity.ConfigIndex;
        }
    }
}
