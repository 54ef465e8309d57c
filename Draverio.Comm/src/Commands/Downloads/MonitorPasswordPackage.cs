/*
 * A PasswordPackage variant that differs only by using handle code 7.
 */
namespace Draverio.Comm.Commands.Downloads
{
    public class MonitorPasswordPackage : PasswordPackage
    {
        public override byte HandleCode { get { return 7; } }
    }
}
