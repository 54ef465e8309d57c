using System;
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
            string code = fx.Exchange("y = round(x) + fabsf(z) + myround(x) + round (x);");
            Assert.Equal("y = __simulate_round_UNIQUEDNAMEABC123(x) + __simulate_fabsf_UNIQUEDNAMEABC123(z) + myround(x) + round (x);", code);
            Assert.Equal("__simulate_fabs_UNIQUEDNAMEABC123(a)", fx.Exchange("fabs(a)"));
            string impl = fx.ImplementCode();
            foreach (var item in fx.Items)
            {
                Assert.Contains(item.NewName + "(", impl);
            }
        }

        [Fact]
        public void RtcInfo_ReadsBcdAndRejectsOutOfRangeDates()
        {
            var bcd = new RTC_Info { Year = 0x2024, Month = 0x12, Day = 0x31, Hour = 0x23, Minute = 0x59, Second = 0x58, Week = 0x02 };
            var rtc = default(RTC_Info);
            rtc.LoadFromBCD(bcd);
            Assert.True(rtc.Assert());
            Assert.Equal(new DateTime(2024, 12, 31, 23, 59, 58), rtc.ToDateTime());

            var back = default(RTC_Info);
            back.LoadFromUINT16(rtc);
            Assert.Equal(bcd.Year, back.Year);
            Assert.Equal(bcd.Second, back.Second);

            rtc.Month = 13;
            Assert.False(rtc.Assert());
            rtc.Month = 12;
            rtc.Year = 1999;
            Assert.False(rtc.Assert());
        }
    }
}
