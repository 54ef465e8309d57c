/*
 * Each test builds a ProjectComparer over two fake projects that supply only Para. Function blocks
 * and Modbus tables go through Compare, whose results land in Fbks and Modbuses. Parameter
 * differences come from the two Para objects given at construction and are read from
 * ParamsComparer.
 */
using System;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Params;
using Draverio.Common;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Properties;
using Draverio.Core.Compares;
using Xunit;

namespace Draverio.Tests.CoreCompares
{
    // 039's BytesPairComparer keeps its DP tables static: the comparer tests run one at a time
    [Collection("Comparer")]
    public class ProjectComparerTests
    {
        /// <summary>
        /// The comparer reads each project's parameters through the Para member.
        /// </summary>
        private static ProjectComparer NewComparer(IProjectParams params0, IProjectParams params1)
        {
            return new ProjectComparer(
                Fake.Of<IProject>(("Para", params0)),
                Fake.Of<IProject>(("Para", params1)));
        }

        private static IFuncBlock Block(string code)
        {
            return new FakeFuncBlock { Code = code };
        }

        private const string Text0 = "alpha\nbravo\nINSERTED\ncharlie\nvalue 1\ndelta\necho\nfoxtrot\n";
        private const string Text1 = "alpha\nbravo\ncharlie\nvalue 2\ndelta\necho\nREMOVED\nfoxtrot\n";

        [Fact]
        public void FuncBlocks_InsertedRemovedAndChangedLines_AreRangesOnBothSides()
        {
            var comparer = NewComparer(Fake.Of<IProjectParams>(), Fake.Of<IProjectParams>());
            comparer.Compare(Block(Text0), Block(Text1));

            // One pair of blocks gives one entry in Fbks.
            var diffs = comparer.Fbks.Single().GetResults();
            var shown = diffs.Select(d => (Shown(Text0, d.R0), Shown(Text1, d.R1)));
            // The side without the lines shows an empty range.
            Assert.Equal(new[] { ("INSERTED", ""), ("1", "2"), ("", "REMOVED") }, shown);
            Assert.Equal((4, 3), (diffs[1].R0.LineStart, diffs[1].R1.LineStart));
            // An inserted line leaves Fbk1's range empty, and a removed line leaves Fbk0's range
            // empty.
            Assert.True(diffs[0].IsEmpty(diffs[0].Fbk1) && diffs[2].IsEmpty(diffs[2].Fbk0));
        }

        /// <summary>The text the compare view marks: TextCount - 1 characters from TextStart (034 DifferenceLayer).</summary>
        private static string Shown(string text, IFuncBlockRange range)
        {
            return range.IsEmpty() ? "" : text.Substring(range.TextStart, range.TextCount - 1).Trim('\n');
        }

        [Fact]
        public void FuncBlocks_OneCharacterBlocks_GiveTheirDifference()
        {
            var comparer = NewComparer(Fake.Of<IProjectParams>(), Fake.Of<IProjectParams>());
            comparer.Compare(Block("a"), Block("b"));

            var diff = comparer.Fbks.Single().GetResults().Single();
            Assert.Equal((0, 0), (diff.R0.LineStart, diff.R1.LineStart));
        }

        [Fact]
        public void FuncBlocks_HiddenBlock_IsNotCompared()
        {
            var comparer = NewComparer(Fake.Of<IProjectParams>(), Fake.Of<IProjectParams>());
            // A block with IsVisibled false makes the pair skip comparison entirely, so no entry
            // is added.
            comparer.Compare(Block("a();\n"), new FakeFuncBlock { Code = "b();\n", IsVisibled = false });
            Assert.Empty(comparer.Fbks);
        }

        private static ILadVal Const(int value)
        {
            // GetInt ignores its arguments and always returns the given value.
            return Fake.Of<ILadVal>(("IsConst", true), ("GetInt", (Func<object[], object>)(a => value)));
        }

        private static IModbus Table(params int[] counts)
        {
            var items = counts.Select(n => Fake.Of<IModbusItem>(
                ("SlavePort", Const(1)), ("SlaveAddress", Const(100)), ("SlaveCount", Const(n)), ("MasteAddress", Const(200)))).ToArray();
            // The indexer receives the index in a[0] and returns that item. Count is the item
            // count.
            return Fake.Of<IModbus>(("Count", items.Length), ("Item", (Func<object[], object>)(a => items[(int)a[0]])));
        }

        [Fact]
        public void Modbus_TablesDifferingInOneItem_GiveThatRow()
        {
            var comparer = NewComparer(Fake.Of<IProjectParams>(), Fake.Of<IProjectParams>());
            // The tables differ only at index 2, so each side reports start 2, count 1.
            comparer.Compare(Table(1, 2, 3, 4), Table(1, 2, 7, 4));

            var diff = comparer.Modbuses.Single().GetResults().Single();
            Assert.Equal((2, 1, 2, 1), (diff.Start0, diff.Count0, diff.Start1, diff.Count1));
        }

        [Fact]
        public void Modbus_InsertedItem_LiesInAReportedRange()
        {
            var comparer = NewComparer(Fake.Of<IProjectParams>(), Fake.Of<IProjectParams>());
            // Only asserts that some reported range on side 1 covers the inserted item at index 2.
            comparer.Compare(Table(5, 5, 5, 5), Table(5, 5, 6, 5, 5));

            Assert.Contains(comparer.Modbuses.Single().GetResults(), d => d.Start1 <= 2 && 2 < d.Start1 + d.Count1);
        }

        private static IProjectParams Params(int station, bool watchdog, int rtcformat, bool monitorpassword)
        {
            // All three password hashes get the same parsed value, so only HasMonitor can differ
            // among password settings.
            var md5 = MD5String.Parse("0:");
            return Fake.Of<IProjectParams>(
                ("Com232", Fake.Of<IPLCCommParams>(("StationNumber", station))),
                ("Password", Fake.Of<IPasswordParams>(
                    ("MD5Upload", md5), ("MD5Download", md5), ("MD5Monitor", md5), ("HasMonitor", monitorpassword))),
                ("Other", Fake.Of<IOtherParams>(("IsWatchDog", watchdog), ("RTCFormat", rtcformat))));
        }

        [Fact]
        public void Params_EachChangedSetting_IsOneNewToOldLine()
        {
            // Station (1 vs 2), RTC format (0 vs 1) and monitor password (true vs false) differ,
            // but the watchdog does not, so three lines are expected.
            var comparer = NewComparer(Params(1, true, 0, true), Params(2, true, 1, false));

            var lines = comparer.ParamsComparer.GetResults().Select(d => d.Message).ToList();

            // Each line shows the second project's value first: station (2=>1) and monitor
            // No=>Yes. The expected text pairs RTCFormat 1 with Dec and 0 with BCD.
            Assert.Equal(new[]
            {
                $"{Resources.ProjectParamsCompare_Com232},{Resources.ProjectParamsCompare_StationNumber},(2=>1)",
                $"{Resources.ProjectParamsCompare_Password},{Resources.ProjectParamsCompare_MonitorPassword},{Resources.ProjectParamsCompare_Used},({Resources.ProjectParamsCompare_No}=>{Resources.ProjectParamsCompare_Yes})",
                $"{Resources.ProjectParamsCompare_Other},{Resources.ProjectParamsCompare_RealTimeFormat}({Resources.ProjectParamsDialog_RTCFormat_Dec}=>{Resources.ProjectParamsDialog_RTCFormat_BCD})",
            }, lines);
        }
    }
}
