/*
 * Holds one difference between two STBs as a pair of ranges, R0 in Stb0 and R1 in Stb1, and can
 * create a location sync for either STB.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Compares.Ladders
{
    public class STBDifference :
        ISTBDifference
    {

        private ISTB stb0 = null;
        private ISTB stb1 = null;
        private ISTBRange r0 = null;
        private ISTBRange r1 = null;

        public STBDifference(ISTB _stb0, ISTB _stb1, ISTBRange _r0, ISTBRange _r1)
        {
            this.stb0 = _stb0;
            this.stb1 = _stb1;
            this.r0 = _r0;
            this.r1 = _r1;
        }

        public ISTB Stb0 { get { return this.stb0; } }
        public ISTB Stb1 { get { return this.stb1; } }
        public ISTBRange R0 { get { return this.r0; } }
        public ISTBRange R1 { get { return this.r1; } }

        /// <summary>
        /// The sync subscribes to the STB's CodeChanged event at once, so the caller should dispose
        /// it.
        /// </summary>
        public ISTBDifference_LocationSync CreateLocationSync(ISTB stb)
        {
            return new STBDifference_LocationSync(stb);
        }

        /// <summary>
        /// STBs are matched by reference. A null or zero-length range counts as empty, an STB on
        /// neither side yields true, and R0 decides when both sides are the same STB.
        /// </summary>
        public bool IsEmpty(ISTB stb)
        {
            if (stb == this.stb0)
            { return this.r0 == null || this.r0.IsEmpty(); }
            if (stb == this.stb1)
            { return this.r1 == null || this.r1.IsEmpty(); }
            return true;
        }

    }

}
