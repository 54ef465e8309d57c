using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using Xunit;

namespace Draverio.Tests.Core
{
    public class ValRangeWithDataTests
    {
        /// <summary>
        /// ValSystem.AddRange joins a range written at CV201 into one that starts at CV200; CV from
        /// index 200 holds 4 bytes an entry (as _Di2Range packs them), so CV201's bytes go to 4..7.
        /// </summary>
        [Fact]
        public void Joining_CV200_ranges_places_each_entry_at_four_bytes()
        {
            var cv = ValBaseType.Get(Enum_IValBaseType.CV);
            var join = new ValRangeWithData(new ValInfo(null) { Bas = cv, Idx = 200 }, 3);
            join.ReadData(new ValRangeWithData(new ValInfo(null) { Bas = cv, Idx = 201 }, 1, new byte[] { 1, 2, 3, 4 }));

            Assert.Equal(12, join.Data.Length);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 2, 3, 4, 0, 0, 0, 0 }, join.Data);
        }

        /// <summary>
        /// ValStore.ToCIndexFromBase adds a V or Z index register once to a CV index, as for any other base.
        /// </summary>
        [Fact]
        public void CV_indexed_by_V_adds_the_register_once()
        {
            var store = new ValStore(new ValInfo(null) { Bas = ValBaseType.Get(Enum_IValBaseType.CV), Idx = 5 })
            {
                Vzb = ValBaseType.Get(Enum_IValBaseType.V), Vzi = 2
            };

            Assert.Equal("5+VWord[2]", store.ToCIndexFromBase());
        }
    }
}
