/*
 * A command with no payload, defined only by its fixed handle code.
 */
using Draverio.Common.Comm;

namespace Draverio.Comm.Commands.Downloads
{
    public class OneStepDownloadEnd : F0F1F2Package
    {
        public override byte HandleCode
        {
            get { return 0x2F; }
        }
    }
}
