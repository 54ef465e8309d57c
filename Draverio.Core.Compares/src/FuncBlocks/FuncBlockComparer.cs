/*
 * Compares the code of two function blocks and turns each byte-level difference into a
 * FuncBlockDifference that holds one FuncBlockRange per block. Each block gets its own
 * FuncBlockComparerContext, which encodes the code as UTF-8 and maps byte offsets back to
 * character index, line and column. GetResults passes both contexts' byte arrays to
 * BytesPairComparer and converts every minimized difference through those mappings. It then caches
 * the list, so later calls return it without reading the code again.
 */
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Maths;
using Draverio.Common.Programs.FuncBlocks;
using System.Collections.Generic;

namespace Draverio.Core.Compares.FuncBlocks
{
    public class FuncBlockComparer :
        IFuncBlockComparer
    {


        /// <summary>
        /// One context per side: index 0 is always the left block and index 1 the right block.
        /// </summary>
        private FuncBlockComparerContext ctx0 = null;
        private FuncBlockComparerContext ctx1 = null;
        /// <summary>
        /// Null until GetResults first runs; after that it holds the list that call returned.
        /// </summary>
        private List<IFuncBlockDifference> lastresults = null;

        public FuncBlockComparer(
            IFuncBlock _fbk0,
            IFuncBlock _fbk1)
        {
            this.ctx0 = new FuncBlockComparerContext(_fbk0);
            this.ctx1 = new FuncBlockComparerContext(_fbk1);
            this.lastresults = null;
        }

        public override string ToString()
        { return this.Fbk0.ToString(); }

        public IFuncBlock Fbk0 { get { return this.ctx0.Fbk; } }
        public IFuncBlock Fbk1 { get { return this.ctx1.Fbk; } }

        /// <summary>
        /// The returned object subscribes to the block's CodeChanged event in its constructor, so
        /// the caller should dispose it to unsubscribe.
        /// </summary>
        public IFuncBlockDifference_LocationSync CreateLocationSync(IFuncBlock fbk)
        {
            return new FuncBlockDifference_LocationSync(fbk);
        }

        public IList<IFuncBlockDifference> GetResults()
        {
            if (this.lastresults != null)
            { return this.lastresults; }
            var retdiffs = new List<IFuncBlockDifference>();
            // Both byte arrays and their offset tables must be built before comparing, because
            // GetPosition reads the tables built here.
            this.ctx0.InitializeBytesData();
            this.ctx1.InitializeBytesData();
            using (var comparer = new BytesPairComparer(this.ctx0.Data, this.ctx1.Data))
            {
                foreach (var diff in comparer.MinimizeDifferences())
                {
                    int ti0, l0, c0;
                    int ti1, l1, c1;
                    // A difference is dropped when either start offset resolves to no position,
                    // and that includes every difference on a side whose code is empty.
                    if (!this.ctx0.GetPosition(diff.Start0, out ti0, out l0, out c0))
                    { continue; }
                    if (!this.ctx1.GetPosition(diff.Start1, out ti1, out l1, out c1))
                    { continue; }
                    int ti0r, l0r, c0r;
                    int ti1r, l1r, c1r;
                    // A side with no bytes is an insertion point. Its end is set one before the
                    // start, so the range below gets text count 0 and line count 1. For example,
                    // start index 7 gives end 6, and 6 - 7 + 1 = 0.
                    if (diff.Count0 == 0)
                    {
                        ti0r = ti0 - 1;
                        l0r = l0;
                        c0r = c0 - 1;
                    }
                    else
                    {
                        // Otherwise the end is the position resolved from the byte offset just
                        // past the difference.
                        if (!this.ctx0.GetPosition(
                            diff.Start0 + diff.Count0, out ti0r, out l0r, out c0r)) { continue; }
                    }
                    if (diff.Count1 == 0)
                    {
                        ti1r = ti1 - 1;
                        l1r = l1;
                        c1r = c1 - 1;
                    }
                    else
                    {
                        if (!this.ctx1.GetPosition(
                            diff.Start1 + diff.Count1, out ti1r, out l1r, out c1r)) { continue; }
                    }
                    // Counts span inclusively from the start to the end position. GetRange builds
                    // FuncBlockRange objects for this type argument.
                    var range0 = this.ctx0.GetRange<FuncBlockRange>(
                        ti0, ti0r - ti0 + 1, l0, l0r - l0 + 1);
                    var range1 = this.ctx1.GetRange<FuncBlockRange>(
                        ti1, ti1r - ti1 + 1, l1, l1r - l1 + 1);
                    var d = new FuncBlockDifference(
                        this.Fbk0, this.Fbk1,
                        range0, range1);
                    retdiffs.Add(d);
                }
            }
            this.lastresults = retdiffs;
            return retdiffs;
        }

    }

}
