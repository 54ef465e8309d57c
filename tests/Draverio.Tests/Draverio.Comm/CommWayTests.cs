using Draverio.Comm;
using Draverio.Common.Comm;
using Xunit;

namespace Draverio.Tests.Comm
{
    public class CommWayTests
    {
        // The comm settings' way is applied to the system: USB, chosen after Ethernet, switches it.
        [Fact]
        public void ChoosingUsbInTheSettingsSwitchesTheWay()
        {
            var com = new CommSystem();
            com.UICore.Way = Enum_CommWay.TcpIp;
            com.UIApply();
            Assert.Equal(Enum_CommWay.TcpIp, com.Way.E);
            com.UICore.Way = Enum_CommWay.Usb;
            com.UIApply();
            Assert.Equal(Enum_CommWay.Usb, com.Way.E);
        }
    }
}
