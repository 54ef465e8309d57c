/*
 * Checks two parts of the simulation support: SimulateFunctionExchange, which renames listed math
 * calls in C source and writes definitions for the new names, and RTC_Info, which converts a clock
 * between BCD and plain numbers and checks its ranges. One test compiles the exchanged source with
 * gcc and runs it, so it needs gcc on the path.
 */
using System;
using System.Diagnostics;
using System.IO;
using Draverio.Simulate;
using Draverio.Simulate.Contexts;
using Xunit;

namespace Draverio.Tests.Simulate
{
    public class SimulateTests
    {
        [Fact]
        public void Exchange_RenamesOnlyListedCallsAndImplementCodeDefinesThem()
        {
            var fx = new SimulateFunctionExchange();
            // As the expected text shows, only a listed name directly followed by "(" is renamed:
            // "myround(x)" and "round (x)" with a space stay as written.
            string code = fx.Exchange("y = round(x) + fabsf(z) + myround(x) + round (x);");
            Assert.Equal("y = __simulate_round_UNIQUEDNAMEABC123(x) + __simulate_fabsf_UNIQUEDNAMEABC123(z) + myround(x) + round (x);", code);
            Assert.Equal("__simulate_fabs_UNIQUEDNAMEABC123(a)", fx.Exchange("fabs(a)"));
            string impl = fx.ImplementCode();
            // Each entry of Items must have a definition in the ImplementCode text, so a renamed
            // call never lacks one.
            foreach (var item in fx.Items)
            {
                Assert.Contains(item.NewName + "(", impl);
            }
        }

        /// <summary>
        /// The replacements as the simulation's C build takes them: round goes half away from
        /// zero on both sides, as the round it replaces.
        /// </summary>
        [Fact]
        public void ImplementCode_RoundsNegativesAsRoundDoes()
        {
            var fx = new SimulateFunctionExchange();
            string dir = Path.Combine(Path.GetTempPath(), "round_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // The definitions come before the exchanged main so every replacement is declared
                // before use. Expected values: -2.7 gives -3, -2.5 gives -3 (away from zero, not
                // to even), -2.2 gives -2, 2.5 gives 3.
                File.WriteAllText(Path.Combine(dir, "r.c"), "#include <stdio.h>\n" + fx.ImplementCode()
                    + fx.Exchange("int main(void) { printf(\"%d %d %d %d\", round(-2.7), roundf(-2.5f), round(-2.2), round(2.5)); return 0; }\n"));
                string Run(string file, string args)
                {
                    var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                    // Standard error is joined to the output so a failed compile shows its
                    // messages as the assertion text.
                    string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    Assert.True(p.ExitCode == 0, output);
                    return output;
                }
                Run("gcc", $"-w -o \"{dir}/r\" \"{dir}/r.c\"");
                Assert.Equal("-3 -3 -2 3", Run(Path.Combine(dir, "r"), string.Empty));
            }
            finally
            {
                // Runs even when an assertion fails, so the temporary folder and binary are always
                // removed.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RtcInfo_ReadsBcdAndRejectsOutOfRangeDates()
        {
            // Each hex digit is one decimal digit in BCD, so 0x2024 stands for year 2024 and 0x59
            // for minute 59.
            var bcd = new RTC_Info { Year = 0x2024, Month = 0x12, Day = 0x31, Hour = 0x23, Minute = 0x59, Second = 0x58, Week = 0x02 };
            var rtc = default(RTC_Info);
            rtc.LoadFromBCD(bcd);
            Assert.True(rtc.Assert());
            Assert.Equal(new DateTime(2024, 12, 31, 23, 59, 58), rtc.ToDateTime());

            var back = default(RTC_Info);
            // LoadFromUINT16 converts back, so the plain year 2024 becomes 0x2024 again.
            back.LoadFromUINT16(rtc);
            Assert.Equal(bcd.Year, back.Year);
            Assert.Equal(bcd.Second, back.Second);

            // Month 13 and year 1999 each fall outside the range Assert accepts.
            rtc.Month = 13;
            Assert.False(rtc.Assert());
            rtc.Month = 12;
            rtc.Year = 1999;
            Assert.False(rtc.Assert());
        }
    }
}
