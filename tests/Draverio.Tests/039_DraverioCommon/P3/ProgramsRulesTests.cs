using Draverio.Common.Programs.Authorizes;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Properties;
using Xunit;

namespace Draverio.Tests.Common.Programs
{
    public class DownloadAuthorizeTests
    {
        [Fact]
        public void CountLimitShowsOnlyWhenSwitchedOn()
        {
            DownloadAuthorize authorize = new DownloadAuthorize() { Time = 3 };
            // A count set without IsTimeLimit is no limit.
            Assert.Equal(Resources.MC_Download, authorize.ToString());
            authorize.IsTimeLimit = true;
            Assert.Equal(string.Format(Resources.Authorize_Limit_downloads_to_0times, 3), authorize.ToString());
            Assert.Contains("3", authorize.ToString());
        }

        [Fact]
        public void CloneCarriesTheLimitAndStaysApart()
        {
            DownloadAuthorize authorize = new DownloadAuthorize() { IsTimeLimit = true, Time = 2 };
            DownloadAuthorize clone = (DownloadAuthorize)authorize.Clone();
            Assert.True(clone.IsTimeLimit);
            Assert.Equal(2, clone.Time);
            clone.Time = 9;
            clone.IsTimeLimit = false;
            Assert.Equal(2, authorize.Time);
            Assert.True(authorize.IsTimeLimit);
        }

        [Fact]
        public void AuthorizeTypeTextComesFromItsKeyAndAnUnknownTypeHasNone()
        {
            Assert.Equal(Resources.RemoteAuthorizeType_Download, new RemoteAuthorizeType(Enum_RemoteAuthorizeType.Download).ToString());
            Assert.Null(new RemoteAuthorizeType((Enum_RemoteAuthorizeType)7).ToString());
        }
    }

    public class CommDebuggerTextTests
    {
        [Fact]
        public void PackageStateTextComesFromResourcesAndAnUnknownStateShowsItsNumber()
        {
            Assert.Equal(Resources.CommDebugger_PackageStatus_ReceivedOk, new CommDebuggerPackageStat(Enum_CommDebuggerPackageStat.ReceivedOk).ToString());
            Assert.Equal("9", new CommDebuggerPackageStat((Enum_CommDebuggerPackageStat)9).ToString());
        }

        [Fact]
        public void DefaultSocketShowsAsZero()
        {
            Assert.Equal("0", new CommDebuggerSocketNumber(Enum_CommDebuggerSocketNumber.DEFAULT).ToString());
            Assert.Equal("Socket3", new CommDebuggerSocketNumber(Enum_CommDebuggerSocketNumber.Socket3).ToString());
        }
    }

    public class LadNetCellBoolFlowTests
    {
        [Fact]
        public void FlowsAreEqualByBothSidesAndNeverEqualToAnotherType()
        {
            LadNetCellBoolFlow left = new LadNetCellBoolFlow() { TrueLeft = true };
            LadNetCellBoolFlow both = new LadNetCellBoolFlow() { TrueLeft = true, TrueRight = true };
            Assert.True(left == new LadNetCellBoolFlow() { TrueLeft = true });
            Assert.True(left != both);
            Assert.Equal(1, left.GetHashCode());
            Assert.Equal(3, both.GetHashCode());
            Assert.False(left.Equals(1));
            Assert.False(left.Equals(null));
        }
    }
}
