/*
 * Checks when IsAllSame holds for ExpansionDetectReport and ExpansionDetectReport2 as pairs are
 * added to them.
 */
using Draverio.Common.Comm;
using Draverio.Common.Programs.Devices;
using Xunit;

namespace Draverio.Tests.Common.Comm
{
    public class ExpansionDetectReportTests
    {
        [Fact]
        public void ReportIsAllSameOnlyWhileEveryPairMatches()
        {
            var report = new ExpansionDetectReport();
            // A report with no pairs counts as all same.
            Assert.True(report.IsAllSame);
            report.Pairs.Add(new ExpansionPair(2, 2));
            Assert.True(report.IsAllSame);
            report.Pairs.Add(new ExpansionPair(3, 2));
            Assert.False(report.IsAllSame);
        }

        [Fact]
        public void ReportWithoutTheDevicePairIsNeverAllSame()
        {
            // With no DevicePair set, a matching module pair and a mismatched pair, the report is
            // not all same.
            var report = new ExpansionDetectReport2();
            report.ModulePairs.Add(new ExpansionPair(1, 1));
            report.Pairs.Add(new ExpansionPair(1, 2));
            Assert.False(report.IsAllSame);
        }

        [Fact]
        public void DevicePairWithoutASettingDeviceIsAMismatch()
        {
            // When both devices are null, the pair counts as a mismatch even though its two sides
            // are equal.
            var report = new ExpansionDetectReport2 { DevicePair = new ExpansionPair((IDevice)null, (IDevice)null) };
            Assert.False(report.IsAllSame);
        }
    }
}
