/*
 * Holds one difference between two function blocks as a pair of ranges, R0 in Fbk0 and R1 in Fbk1,
 * and reports whether the side that belongs to a given block covers no text.
 */
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.Core.Compares.FuncBlocks
{
    public class FuncBlockDifference :
        IFuncBlockDifference
    {

        private IFuncBlock fbk0 = null;
        private IFuncBlock fbk1 = null;
        private IFuncBlockRange r0 = null;
        private IFuncBlockRange r1 = null;

        public FuncBlockDifference(
                IFuncBlock _fbk0,
                IFuncBlock _fbk1,
                IFuncBlockRange _r0,
                IFuncBlockRange _r1)
        {
            this.fbk0 = _fbk0;
            this.fbk1 = _fbk1;
            this.r0 = _r0;
            this.r1 = _r1;
        }

        public IFuncBlock Fbk0 { get { return this.fbk0; } }
        public IFuncBlock Fbk1 { get { return this.fbk1; } }
        public IFuncBlockRange R0 { get { return this.r0; } }
        public IFuncBlockRange R1 { get { return this.r1; } }

        /// <summary>
        /// Blocks are matched by reference. A null range or a range with zero text count counts as
        /// empty, and a block that is on neither side also yields true. If both sides are the same
        /// block, R0 decides.
        /// </summary>
        public bool IsEmpty(IFuncBlock fbk)
        {
            if (fbk == this.fbk0)
            { return this.r0 == null || this.r0.IsEmpty(); }
            if (fbk == this.fbk1)
            { return this.r1 == null || this.r1.IsEmpty(); }
            return true;
        }

    }

}
