/*
 * Declares command 0x8F. Only the handle code is overridden; framing and payload come from
 * F0F1F2Package.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;

namespace Draverio.Comm.Commands.Tools
{
    public class SwitchUsb2HmiPackage : F0F1F2Package
    {
        public override byte HandleCode
        {
            get
            {
                return 0x8F;
            }
        }
    }
}
