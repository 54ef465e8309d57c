/*
 * Difference item for a ladder difference that also carries an STB difference; the base class
 * builds every displayed property from the ladder part.
 */
namespace Draverio.View.Mains.Compares
{
    public class CompareProgramDifferenceItem_STB : CompareProgramDifferenceItem
    {
        /// <summary>
        /// Only kept for callers to read through Diff_Stb.
        /// </summary>
        private Draverio.Common.Compares.Ladders.ISTBDifference diff_stb;
        public CompareProgramDifferenceItem_STB(Draverio.Common.Compares.Ladders.ILadDifference _diff, Draverio.Common.Compares.Ladders.ISTBDifference _diff_stb)
            : base(_diff)
        {
            this.diff_stb = _diff_stb;
        }
        public Draverio.Common.Compares.Ladders.ISTBDifference Diff_Stb
        {
            get { return this.diff_stb; }
        }
    }
}
