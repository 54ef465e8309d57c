/*
 * A PasswordPackage that differs only in the handle code it sends.
 */
namespace Draverio.Comm.Commands.Downloads
{
    public class DownloadPasswordPackage : PasswordPackage
    {
        public override byte HandleCode
        {
            get { return 0x06; }
        }
    }
}
