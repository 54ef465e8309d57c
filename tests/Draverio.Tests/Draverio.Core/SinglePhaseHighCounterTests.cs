using System;
using System.Collections.Generic;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using Draverio.Core.Params;
using Draverio.Tests.CoreCompares;
using Xunit;

namespace Draverio.Tests.Core
{
    public class SinglePhaseHighCounterTests
    {
        /// <summary>
        /// ProjectParams.Save and Load carry each counter through its FSD600 word: direction in
        /// bits 0-1, the negative signal in bits 2-3, EnableCycle in bit 4. The value area is a
        /// double, as the real one loads WPF; it keeps each written word by register and index.
        /// </summary>
        [Fact]
        public void A_double_output_counter_reads_back_its_direction_and_negative_signal()
        {
            var registers = new Dictionary<object, IValInfo>();
            var words = new Dictionary<(IValInfo, object), object>();
            var vs = Fake.Of<IValSystem>(
                ("Item", (Func<object[], object>)(a => registers.TryGetValue(a[0], out IValInfo r) ? r : registers[a[0]] = Fake.Of<IValInfo>())),
                ("Write", (Func<object[], object>)(a => words[((IValInfo)a[0], a[2])] = a[1])),
                ("Read", (Func<object[], object>)(a => words[((IValInfo)a[0], a[1])])));
            var saved = (SinglePhaseHighCounter)new HighCounterParams(null)[8];
            saved.EnableCycle = true;
            saved.Direction = SinglePhaseHighCounter._G_DirectionList.Find(d => d.E == Enum_SinglePhaseHighCounterDirection.RisingEdge);
            saved.Negative = SinglePhaseHighCounter._G_DirectionList.Find(d => d.E == Enum_SinglePhaseHighCounterDirection.BothEdge);
            saved.Save(vs);

            var loaded = (SinglePhaseHighCounter)new HighCounterParams(null)[8];
            loaded.Load(vs);
            Assert.True(loaded.EnableCycle);
            Assert.Equal(Enum_SinglePhaseHighCounterDirection.RisingEdge, loaded.Direction?.E);
            Assert.Equal(Enum_SinglePhaseHighCounterDirection.BothEdge, loaded.Negative?.E);
        }
    }
}
