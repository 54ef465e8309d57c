/*
 * Finds the byte ranges that differ between two byte arrays and returns them as
 * BytesPairDifference pairs. MinimizeDifferences starts from one difference spanning both arrays,
 * kept in an RBTree keyed by Start0. The first pass walks a suffix array built over both inputs
 * from the largest MaxSame down, and cuts each long common run out of the difference it falls in.
 * The second pass runs a windowed dynamic program over every remaining difference, matching runs
 * of at least DpSameLeast equal bytes, and emits the gaps between matched bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Collection;

namespace Draverio.Common.Maths {
    public class BytesPairComparer : IDisposable {
        /// <summary>
        /// Runs with MaxSame of at least this value are cut out in the first pass even when
        /// neighbouring suffix-array entries also share them.
        /// </summary>
        public static int HugePassThreshold = 512;
        /// <summary>
        /// Lower bound on MaxSame for the first pass; entries are visited in descending MaxSame, so
        /// the first one below it ends the pass.
        /// </summary>
        public static int MiddlePassThreshold = 64;
        public static int DpCapacity = 512;
        /// <summary>
        /// Shortest run of equal bytes the DP counts as a match; shorter equal runs add nothing to
        /// the score.
        /// </summary>
        public static int DpSameLeast = 4;
        /// <summary>
        /// DpOptis[o,u] is the most matched bytes for the first o bytes of the data0 window against
        /// the first u of the data1 window; the tables are allocated once, at type initialisation,
        /// from DpCapacity as it is then, and every instance shares them.
        /// </summary>
        private static ushort[,] DpOptis = new ushort[DpCapacity, DpCapacity];
        /// <summary>
        /// Back-pointer per cell: 0 on row 0, 1 from (o-1,u), 2 from (o,u-1), 3 from (o-1,u-1), and
        /// 3+k for a run of k equal bytes ending at the cell.
        /// </summary>
        private static ushort[,] DpSteps = new ushort[DpCapacity, DpCapacity];
        /// <summary>
        /// Two rolling rows holding the length of the equal-byte run that ends at each cell of the
        /// previous and the current DP row.
        /// </summary>
        private static ushort[,] DpSames = new ushort[2, DpCapacity];
        private byte[] data0, data1;

        public BytesPairComparer(byte[] _data0, byte[] _data1) {
            this.data0 = _data0;
            this.data1 = _data1;
        }
        /// <summary>
        /// Only drops the array references; a later MinimizeDifferences throws
        /// NullReferenceException at data0.Length.
        /// </summary>
        public void Dispose() {
            this.data0 = null;
            this.data1 = null;
        }

        public byte[] Data0 {
            get { return this.data0; }
        }
        public byte[] Data1 {
            get { return this.data1; }
        }
        public List<BytesPairDifference> MinimizeDifferences() {
            RBTree<int, BytesPairDifference> difs = new RBTree<int, BytesPairDifference>();
            List<int> rm0 = new List<int>();
            List<int> rm1 = new List<int>();
            // Seed difference covering both arrays; for two empty arrays both counts are zero and
            // nothing is emitted.
            difs.Add(0, new BytesPairDifference(0, data0.Length, 0, data1.Length));
            using (SuffixArray sa = new SuffixArray(this.data0, this.data1)) {
                var lsa = new QListFace<SuffixArrayItem>(sa).ToList();
                // Descending MaxSame, so the longest common runs are cut out first and the break
                // below can end the loop.
                lsa.Sort((r0, r1) => -r0.MaxSame.CompareTo(r1.MaxSame));
                for (int i = 0; i < lsa.Count(); i++) {
                    var c = lsa[i];
                    int csz = c.MaxSame;
                    if (c.Index < 0) continue;
                    var p = sa.GetNext(c);
                    if (csz < MiddlePassThreshold) break;
                    // Below HugePassThreshold a run is skipped when min(csz, a neighbour's
                    // MaxSame) reaches MiddlePassThreshold; e.g. csz 100 with p.MaxSame 80 gives
                    // sz 80, so it is skipped.
                    if (csz < HugePassThreshold) {
                        var q = sa.GetPrevious(c);
                        int sz = 0;
                        sz = Math.Max(sz, Math.Min(csz, p.MaxSame));
                        if (q.Index >= 0) sz = Math.Max(sz, Math.Min(csz, q.MaxSame));
                        if (sz >= MiddlePassThreshold) continue;
                    }
                    // A common run needs its two entries to come from different inputs.
                    if (p.Index < 0 || (c.IsData1 ^ p.IsData1) == false) continue;
                    // 如果c为data1则交换c和p
                    if (c.IsData1) {
                        var t = c;
                        c = p;
                        p = t;
                    }
                    // The run is used only where it overlaps, on both sides, the difference that
                    // GetLess returns for its data0 start.
                    BytesPairDifference dif = difs.GetLess(c.Index);
                    int d0s = dif.Start0, d0e = dif.Start0 + dif.Count0 - 1;
                    int d1s = dif.Start1, d1e = dif.Start1 + dif.Count1 - 1;
                    int c0s = c.Index, c0e = c.Index + csz - 1;
                    int c1s = p.Index, c1e = p.Index + csz - 1;
                    if (c0e < d0s || c0s > d0e || c1e < d1s || c1s > d1e) continue;
                    // Clip both ends to the difference and shift the other side by the same amount
                    // so the ranges stay aligned and equal in length; e.g. d0s 10, c0s 7, c1s 40
                    // gives c0s 10, c1s 43.
                    if (c0s < d0s) { c1s += d0s - c0s; c0s = d0s; }
                    if (c0e > d0e) { c1e += d0e - c0e; c0e = d0e; }
                    if (c1s < d1s) { c0s += d1s - c1s; c1s = d1s; }
                    if (c1e > d1e) { c0e += d1e - c1e; c1e = d1e; }
                    // Clipping one side can push the other past its end, leaving nothing to cut.
                    if (c0s > c0e || c1s > c1e) continue;
                    // Replace dif by the parts before and after the run; a part stays if it has
                    // bytes on either side, so one-sided insertions or deletions survive.
                    difs.Remove(dif.Start0);
                    if (d0s < c0s || d1s < c1s) {
                        var d = new BytesPairDifference(d0s, c0s - d0s, d1s, c1s - d1s);
                        difs.Add(d.Start0, d);
                    }
                    if (c0e < d0e || c1e < d1e) {
                        var d = new BytesPairDifference(c0e + 1, d0e - c0e, c1e + 1, d1e - c1e);
                        difs.Add(d.Start0, d);
                    }
                }
            }
            List<BytesPairDifference> ret = new List<BytesPairDifference>();
            foreach (var dif in difs.Values) {
                int d0s = dif.Start0, d0e = dif.Start0 + dif.Count0 - 1;
                int d1s = dif.Start1, d1e = dif.Start1 + dif.Count1 - 1;
                int fd0s = d0s, fd1s = d1s;
                // Windows of at most DpCapacity-1 bytes per side, until one side is used up; fd0s
                // and fd1s mark where the current unmatched gap began.
                while (d0s <= d0e && d1s <= d1e) {
                    int n0 = Math.Min(DpCapacity - 1, d0e - d0s + 1);
                    int n1 = Math.Min(DpCapacity - 1, d1e - d1s + 1);
                    // DP
                    int curr = 0, next = 1;
                    // Row 0 and both run rows start at zero; every other row is fully written
                    // before it is read.
                    for (int j = 0; j <= n1; j++) {
                        DpOptis[0, j] = 0;
                        DpSteps[0, j] = 0;
                        DpSames[0, j] = 0;
                        DpSames[1, j] = 0;
                    }
                    for (int i = d0s + 1; i <= d0s + n0; i++) {
                        for (int j = d1s; j <= d1s + n1; j++) {
                            var o = i - d0s;
                            var u = j - d1s;
                            int npt = -1;
                            int npp = 0;
                            int sm = 0;
                            // sm is the length of the equal-byte run ending at data0[d0s+o-1] and
                            // data1[d1s+u-1], taken from the previous row's diagonal.
                            if (o - 1 >= 0 && u - 1 >= 0 && data0[i - 1] == data1[j - 1])
                                sm = DpSames[curr, u - 1] + 1;
                            // Strict comparisons starting from npt -1 let the first option win
                            // ties, in the order up, left, diagonal, run; column 0 therefore
                            // always gets step 1.
                            if (o - 1 >= 0 && DpOptis[o - 1, u] > npt) { npt = DpOptis[o - 1, u]; npp = 1; }
                            if (u - 1 >= 0 && DpOptis[o, u - 1] > npt) { npt = DpOptis[o, u - 1]; npp = 2; }
                            if (o - 1 >= 0 && u - 1 >= 0 && DpOptis[o - 1, u - 1] > npt) { npt = DpOptis[o - 1, u - 1]; npp = 3; }
                            // A run is taken whole: sm 5 at (20,30) scores DpOptis[15,25]+5 with
                            // step 8.
                            if (sm >= DpSameLeast && DpOptis[o - sm, u - sm] + sm > npt) { npt = DpOptis[o - sm, u - sm] + sm; npp = 3 + sm; }
                            DpSames[next, u] = (ushort)sm;
                            DpOptis[o, u] = (ushort)npt;
                            DpSteps[o, u] = (ushort)npp;
                        }
                        // The row just written becomes the previous row for the next i.
                        curr = next;
                        next = 1 - next;
                    }
                    // Backtrack from the window corner; after clamping these equal n0 and n1.
                    int cur0 = d0e - d0s + 1, cur1 = d1e - d1s + 1;
                    if (cur0 >= DpCapacity) cur0 = DpCapacity - 1;
                    if (cur1 >= DpCapacity) cur1 = DpCapacity - 1;
                    rm0.Clear(); rm1.Clear();
                    while (cur0 >= 0 && cur1 >= 0) {
                        int step = DpSteps[cur0, cur1];
                        if (step == 0) break;
                        else if (step > 3) {
                            int f = step - 3;
                            for (int k = 0; k < f; k++) {
                                rm0.Add(d0s + cur0 - k - 1);
                                rm1.Add(d1s + cur1 - k - 1);
                            }
                            cur0 -= f;
                            cur1 -= f;
                        }
                        else switch (step) {
                                case 1: cur0--; break;
                                case 2: cur1--; break;
                                case 3: cur0--; cur1--; break;
                            }
                    }
                    // With matches in ascending order, emit the gap before each matched byte when
                    // either side of it is non-empty; adjacent matched bytes emit nothing.
                    rm0.Reverse(); rm1.Reverse();
                    for (int i = 0; i < rm0.Count(); i++) {
                        if (fd0s < rm0[i] || fd1s < rm1[i]) {
                            var dph = new BytesPairDifference(fd0s, rm0[i] - fd0s, fd1s, rm1[i] - fd1s);
                            ret.Add(dph);
                        }
                        fd0s = rm0[i] + 1;
                        fd1s = rm1[i] + 1;
                    }
                    // No match: skip the window on both sides and leave fd0s/fd1s, so its bytes
                    // join the next gap; otherwise resume right after the last match.
                    if (rm0.Count() == 0) {
                        d0s = Math.Min(d0e + 1, d0s + DpCapacity - 1);
                        d1s = Math.Min(d1e + 1, d1s + DpCapacity - 1);
                    }
                    else {
                        d0s = fd0s;
                        d1s = fd1s;
                    }
                    // DP<end>
                }
                // Emit what follows the last match, including the bytes of the side that did not
                // run out.
                if (fd0s <= d0e || fd1s <= d1e) {
                    var dph = new BytesPairDifference(fd0s, d0e - fd0s + 1, fd1s, d1e - fd1s + 1);
                    ret.Add(dph);
                }
            }
            return ret;
        }
    }
    /// <summary>
    /// count0 bytes from start0 in data0 paired with count1 bytes from start1 in data1; either
    /// count may be zero.
    /// </summary>
    public struct BytesPairDifference {
        private int start0, count0, start1, count1;
        public BytesPairDifference(int _start0, int _count0, int _start1, int _count1) {
            this.start0 = _start0; this.count0 = _count0; this.start1 = _start1; this.count1 = _count1;
        }
        /// <summary>
        /// Ends are inclusive, so a zero count shows as [s, s-1].
        /// </summary>
        public override string ToString() {
            return string.Format("[{0},{1}] <==> [{2},{3}]", start0, start0 + count0 - 1, start1, start1 + count1 - 1);
        }

        public int Start0 {
            get { return this.start0; }
        }
        public int Count0 {
            get { return this.count0; }
        }
        public int Start1 {
            get { return this.start1; }
        }
        public int Count1 {
            get { return this.count1; }
        }
    }
}
