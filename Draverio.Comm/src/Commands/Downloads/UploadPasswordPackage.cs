/*
 * A PasswordPackage variant that differs only by using handle code 5.
 */
namespace Draverio.Comm.Commands.Downloads
{
    public class UploadPasswordPackage : PasswordPackage
    {
        public override byte HandleCode { get { return 5; } }
    }
}
