/*
 * Checks the ordered collections: RBTree and SegTree keep their keys sorted whatever the insertion
 * order, answer lookups by position and by nearest key, and combine IContextValue range contexts
 * in key order. It also checks how far SuffixArray's common prefix reaches across two arrays, and
 * the area, interpolation and locking of the trend list MTendencyBoxCore.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Xunit;

namespace Draverio.Tests.Common
{
    public class CollectionTests
    {
        /// <summary>
        /// A range value that records the keys it covers, so a combine out of order shows.
        /// </summary>
        private class Span : IContextValue
        {
            /// <summary>
            /// Holds the keys joined by Combine, so the final string shows which values were
            /// combined and in what order.
            /// </summary>
            public readonly string Keys;
            public Span(string keys) { Keys = keys; }
            /// <summary>
            /// That is appended after this, so a result such as "23456" only arises when contexts
            /// are combined left to right in key order.
            /// </summary>
            public IContextValue Combine(IContextValue that) { return new Span(Keys + ((Span)that).Keys); }
        }

        [Fact]
        public void RBTreeKeepsKeysInOrderAndAnswersByPosition()
        {
            var tree = new RBTree<int, string>();
            // Keys go in out of order, so the tree has to rebalance to stay sorted.
            foreach (int k in new[] { 50, 20, 80, 10, 30, 70, 90, 60, 40 })
                tree.Add(k, "v" + k);

            Assert.Equal(new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90 }, tree.Keys.ToArray());
            IQList<string> list = tree;
            // In sorted order 10, 20, 30, 40, position 3 holds key 40.
            Assert.Equal("v40", list[3]);
            Assert.Equal(5, tree.IndexOf(60));
            // GetLess(45) gives the value of the largest key below 45, while GetLess(50) returns
            // 50's own value, so an equal key counts.
            Assert.Equal("v40", tree.GetLess(45));
            Assert.Equal("v50", tree.GetMore(45));
            Assert.Equal("v50", tree.GetLess(50));

            var events = new List<NotifyCollectionChangedEventArgs>();
            tree.CollectionChanged += (s, e) => events.Add(e);
            // Only a removal that succeeds raises an event: 31 is absent, so it returns false and
            // raises none, hence Single.
            Assert.True(tree.Remove(30));
            Assert.False(tree.Remove(31));
            Assert.Single(events);
            Assert.Equal(NotifyCollectionChangedAction.Remove, events[0].Action);
            // Key 30 stood at position 2 in 10, 20, 30.
            Assert.Equal(2, events[0].OldStartingIndex);
            Assert.Equal(new[] { 10, 20, 40, 50, 60, 70, 80, 90 }, tree.Keys.ToArray());
        }

        [Fact]
        public void RBTreeCombinesRangeContextsInKeyOrder()
        {
            var tree = new RBTree<int, Span>();
            foreach (int k in new[] { 4, 2, 6, 1, 3, 5, 7 })
                tree.Add(k, new Span(k.ToString()));

            // Both bounds are inclusive, so keys 2 through 6 are combined.
            Assert.Equal("23456", ((Span)tree.GetRangeContext(2, 6)).Keys);
            // Bounds that go past the stored keys cover all seven.
            Assert.Equal("1234567", ((Span)tree.GetRangeContext(0, 9)).Keys);
            Assert.Equal("5", ((Span)tree.GetRangeContext(5, 5)).Keys);
            // A reversed range, or a range holding no keys, gives null rather than an empty
            // context.
            Assert.Null(tree.GetRangeContext(6, 2));
            Assert.Null(tree.GetRangeContext(8, 9));
        }

        [Fact]
        public void SegTreeKeepsKeysInOrderAndCombinesRanges()
        {
            var tree = new SegTree<int, Span>();
            foreach (int k in new[] { 300, 7, 42, 1000, 0 })
                tree.Add(k, new Span(k + ";"));

            Assert.Equal(new[] { 0, 7, 42, 300, 1000 }, tree.Keys.ToArray());
            IQList<Span> list = tree;
            Assert.Equal("42;", list[2].Keys);
            Assert.Equal("7;42;300;", ((Span)tree.GetRangeContext(5, 500)).Keys);
            Assert.Equal("0;7;42;300;1000;", ((Span)tree.GetRootContext()).Keys);
            // GetMore(43) gives the next key above 43, which is 300, and reports its position 3 in
            // 0, 7, 42, 300, 1000.
            Assert.Equal("300;", tree.GetMore(43, out int more).Keys);
            Assert.Equal(3, more);

            Assert.True(tree.Remove(42));
            Assert.False(tree.ContainsKey(42));
            // After Remove, range contexts no longer include 42.
            Assert.Equal("7;300;", ((Span)tree.GetRangeContext(5, 500)).Keys);
        }

        [Fact]
        public void SegTreeRefusesSlotsFromTheTopBitUp()
        {
            // A negative int key converts to a slot at or above 0x80000000, which is not stored.
            var tree = new SegTree<int, Span>();
            tree.Add(7, new Span("7;"));
            // Setting the indexer with a negative key neither throws nor stores anything.
            tree[-1] = new Span("-1;");
            Assert.False(tree.ContainsKey(-1));
            Assert.Equal(new[] { 7 }, tree.Keys.ToArray());
        }

        [Fact]
        public void SuffixArrayCommonPrefixEndsWithTheFirstArray()
        {
            // data1 repeats data0 and goes on with 0xFF, the separator's own byte value.
            using (var sa = new SuffixArray(new byte[] { 1, 2 }, new byte[] { 1, 2, 0xFF }))
            {
                // The longest match is 2: it stops at the end of data0 even though data1 goes on
                // with 0xFF.
                Assert.Equal(2, Enumerable.Range(0, sa.Count).Max(i => sa[i].MaxSame));
            }
        }

        /// <summary>
        /// 600 points on y = 2x fill four blocks of the trend list (split at 257 points).
        /// </summary>
        private static MTendencyBoxCore Line600()
        {
            var core = new MTendencyBoxCore();
            for (int i = 0; i < 600; i++)
                core.Add(new MTendencyPoint() { X = i, Y = 2 * i });
            return core;
        }

        [Fact]
        public void TendencyCoreGrowsItsAreaAndInterpolatesAcrossBlockGaps()
        {
            var core = Line600();
            // X plus W is 599, so the area runs from the first point's x to the last point's x.
            Assert.Equal(599, core.Dimension.X + core.Dimension.W);
            for (int i = 0; i < 599; i++)
                Assert.Equal(2 * i + 1, core.GetY(i + 0.5));
        }

        [Fact]
        public void TendencyCoreReleasesItsLockWhenEnumerationStopsEarly()
        {
            var core = Line600();
            // Leaving foreach disposes the enumerator, which has to release the lock taken for the
            // enumeration.
            foreach (MTendencyPoint p in core)
                break;
            // If the lock were still held, Add would block and Wait would return false after five
            // seconds.
            Assert.True(Task.Run(() => core.Add(new MTendencyPoint() { X = 600, Y = 1200 })).Wait(5000));
            Assert.Equal(601, core.Count);
        }
    }
}
