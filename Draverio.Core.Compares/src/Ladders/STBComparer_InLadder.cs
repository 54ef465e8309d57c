/*
 * Compares the STBs placed in two ladders, looking only at the stretches that lie between known
 * ladder differences. GetResults walks the difference list and handles the part before the first
 * difference, each gap between neighbouring differences, and the part after the last one. For each
 * part it uses the differences' ranges to locate the matching stretch in each ladder. The STBs met
 * in each stretch are collected in scan order and paired by position, and every new pair is
 * compared with STBComparer. Two dictionaries record which STBs are already paired, so each STB
 * takes part in at most one comparison per instance.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Maths;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Compares.Ladders
{
    public class STBComparer_InLadder :
        ISTBComparer_InLadder, IDisposable
    {

        private ILad lad0 = null;
        private ILad lad1 = null;
        /// <summary>
        /// Copy of the ladder differences in the order given. Their R0s ranges locate the stretch
        /// bounds in Lad0 and their R1s ranges in Lad1.
        /// </summary>
        private List<ILadDifference> diffs = new List<ILadDifference>();
        /// <summary>
        /// Left-to-right and right-to-left maps of paired STBs. Only Dispose clears them, so a
        /// second GetResults call on the same instance skips every pair the first call compared.
        /// </summary>
        private Dictionary<ISTB, ISTB> stb_l2rs = new Dictionary<ISTB, ISTB>();
        private Dictionary<ISTB, ISTB> stb_r2ls = new Dictionary<ISTB, ISTB>();

        public STBComparer_InLadder(
            ILad _lad0, ILad _lad1,
            IList<ILadDifference> _diffs)
        {
            this.lad0 = _lad0;
            this.lad1 = _lad1;
            this.diffs = _diffs.ToList();
        }

        public void Dispose()
        {
            this.stb_l2rs?.Clear();
            this.stb_l2rs = null;
            this.stb_r2ls?.Clear();
            this.stb_r2ls = null;
            this.diffs?.Clear();
            this.diffs = null;
            this.lad0 = null;
            this.lad1 = null;
        }

        public ILad Lad0 { get { return this.lad0; } }
        public ILad Lad1 { get { return this.lad1; } }
        public List<ILadDifference> Diffs { get { return this.diffs; } }

        /// <summary>
        /// With no differences, the first and only call covers both ladders whole. Example with
        /// differences A, B, C: the stretches are (start, A), (A, B), (B, C) and (C, end).
        /// </summary>
        public IList<ISTBDifference> GetResults()
        {
            var sdiffs = new List<ISTBDifference>();
            if (this.diffs == null) { return sdiffs; }
            var diff_pre = this.diffs.FirstOrDefault();
            sdiffs.AddRange(
                this.GetResults(null, diff_pre));
            var diff_in = diff_pre;
            foreach (var diff_next in this.diffs)
            {
                // Skips the first difference, which was already used as a start, and any entry
                // equal to the one just handled.
                if (diff_next == diff_in) { continue; }
                sdiffs.AddRange(
                    this.GetResults(diff_in, diff_next));
                diff_in = diff_next;
            }
            // Null only when the list is empty, in which case the whole-ladder stretch has already
            // covered everything.
            if (diff_in != null)
            {
                sdiffs.AddRange(
                    this.GetResults(diff_in, null));
            }
            return sdiffs;
        }

        /// <summary>
        /// Compares the STBs in one stretch of each ladder. The stretch runs from the cell after
        /// diff_begin's last range to the cell before diff_end's first range, and a null bound
        /// means the ladder's start or end. Returns an empty list when either ladder is missing, a
        /// bound cannot be stepped, or either stretch holds no STB.
        /// </summary>
        protected IList<ISTBDifference> GetResults(
            ILadDifference diff_begin,
            ILadDifference diff_end)
        {
            var sdiffs = new List<ISTBDifference>();
            if (this.lad0 == null) { return sdiffs; }
            if (this.lad1 == null) { return sdiffs; }
            // By default the stretch runs from cell (0,0) of net 0 to the bottom-right cell of the
            // last net.
            var n00 = 0;
            var n01 = this.lad0.Count - 1;
            var x00 = 0;
            var x01 = this.lad0[this.lad0.Count - 1].Width - 1;
            var y00 = 0;
            var y01 = this.lad0[this.lad0.Count - 1].Height - 1;
            if (diff_begin != null)
            {
                // The stretch starts one cell past the end of the difference's last left-side
                // range. This step fails after the last cell of the ladder.
                if (!this.GetNXYAfter(
                    diff_begin.R0s.LastOrDefault(),
                    out n00, out x00, out y00))
                {
                    return sdiffs;
                }
            }
            if (diff_end != null)
            {
                // The stretch ends one cell before the start of the next difference's first
                // left-side range.
                if (!this.GetNXYBefore(
                    diff_end.R0s.FirstOrDefault(),
                    out n01, out x01, out y01))
                {
                    return sdiffs;
                }
            }
            var stbs0 = this.GetNXYSTBs(
                this.lad0,
                n00, n01,
                x00, x01,
                y00, y01);
            if (stbs0 == null) { return sdiffs; }
            if (stbs0.Count == 0) { return sdiffs; }
            var n10 = 0;
            var n11 = this.lad1.Count - 1;
            var x10 = 0;
            var x11 = this.lad1[this.lad1.Count - 1].Width - 1;
            var y10 = 0;
            var y11 = this.lad1[this.lad1.Count - 1].Height - 1;
            // The right ladder's bounds come the same way from the R1s ranges.
            if (diff_begin != null)
            {
                if (!this.GetNXYAfter(
                    diff_begin.R1s.LastOrDefault(),
                    out n10, out x10, out y10))
                {
                    return sdiffs;
                }
            }
            if (diff_end != null)
            {
                if (!this.GetNXYBefore(
                    diff_end.R1s.FirstOrDefault(),
                    out n11, out x11, out y11))
                {
                    return sdiffs;
                }
            }
            var stbs1 = this.GetNXYSTBs(
                this.lad1,
                n10, n11,
                x10, x11,
                y10, y11);
            if (stbs1 == null) { return sdiffs; }
            if (stbs1.Count == 0) { return sdiffs; }
            // STBs are paired purely by their order in the two stretches, and any extra STBs in
            // the longer list are left uncompared.
            for (int i = 0; i < stbs0.Count; i++)
            {
                if (i >= stbs1.Count) { break; }
                var stb0 = stbs0[i];
                var stb1 = stbs1[i];
                // An STB already paired in an earlier stretch is not paired again, on either side.
                if (this.stb_l2rs.ContainsKey(stb0)) { continue; }
                if (this.stb_r2ls.ContainsKey(stb1)) { continue; }
                this.stb_l2rs[stb0] = stb1;
                this.stb_r2ls[stb1] = stb0;
                // Each pair's comparer is disposed as soon as its results have been copied.
                using (var comparer = new STBComparer(stb0, stb1))
                {
                    sdiffs.AddRange(
                        comparer.GetResults());
                }
            }
            return sdiffs;
        }

        /// <summary>
        /// Moves (ni, xi, yi) one cell back in row-major order within net ni, and from cell (0,0)
        /// crosses to the bottom-right cell of the previous net. Returns false for a null ladder, a
        /// net index out of range, a null net, or cell (0,0) of net 0. Example with width 4: (0,2)
        /// becomes (3,1), and (2,1) becomes (1,1).
        /// </summary>
        protected bool GetNXYBefore(
            ILad lad,
            ref int ni, ref int xi, ref int yi)
        {
            if (lad == null) { return false; }
            if (ni < 0 || ni >= lad.Count) { return false; }
            var net = lad[ni];
            if (net == null) { return false; }
            if (xi <= 0 && yi <= 0)
            {
                if (ni <= 0) { return false; }
                net = lad[--ni];
                if (net == null) { return false; }
                xi = net.Width - 1;
                yi = net.Height - 1;
                return true;
            }
            if (xi <= 0)
            {
                xi = net.Width - 1;
                yi -= 1;
                return true;
            }
            xi -= 1;
            return true;
        }

        /// <summary>
        /// Starts from the range's first cell (N0, X0, Y0) in the range's own ladder. All outputs
        /// are -1 when the range is null.
        /// </summary>
        protected bool GetNXYBefore(
            ILadRange range,
            out int ni, out int xi, out int yi)
        {
            ni = -1;
            xi = -1;
            yi = -1;
            if (range == null) { return false; }
            ni = range.N0;
            xi = range.X0;
            yi = range.Y0;
            return this.GetNXYBefore(
                range.Lad, ref ni, ref xi, ref yi);
        }

        /// <summary>
        /// Moves one cell forward in row-major order. At the end of a row it wraps to the next row,
        /// and after the bottom-right cell it goes to cell (0,0) of the next net. Example with
        /// width 4 and height 3: (3,1) becomes (0,2), and (3,2) becomes (0,0) of net ni + 1.
        /// Returns false on the last cell of the last net and on the same invalid inputs as
        /// GetNXYBefore.
        /// </summary>
        protected bool GetNXYAfter(
            ILad lad,
            ref int ni, ref int xi, ref int yi)
        {
            if (lad == null) { return false; }
            if (ni < 0 || ni >= lad.Count) { return false; }
            var net = lad[ni];
            if (net == null) { return false; }
            if (xi + 1 >= net.Width && yi + 1 >= net.Height)
            {
                if (ni + 1 >= lad.Count) { return false; }
                net = lad[++ni];
                if (net == null) { return false; }
                xi = 0;
                yi = 0;
                return true;
            }
            if (xi + 1 >= net.Width)
            {
                xi = 0;
                yi += 1;
                return true;
            }
            xi += 1;
            return true;
        }

        /// <summary>
        /// Starts from the range's last cell (N1, X1, Y1).
        /// </summary>
        protected bool GetNXYAfter(
            ILadRange range,
            out int ni, out int xi, out int yi)
        {
            ni = -1;
            xi = -1;
            yi = -1;
            if (range == null) { return false; }
            ni = range.N1;
            xi = range.X1;
            yi = range.Y1;
            return this.GetNXYAfter(
                range.Lad, ref ni, ref xi, ref yi);
        }

        /// <summary>
        /// Scans nets n0 to n1 row by row and column by column, starting at (x0, y0) in the first
        /// net and stopping after (x1, y1) in the last. When n0 equals n1, both limits apply to the
        /// same net. Null nets and null units are skipped.
        /// </summary>
        protected IList<ISTB> GetNXYSTBs(
            ILad lad,
            int n0, int n1,
            int x0, int x1,
            int y0, int y1)
        {
            var stbs = new List<ISTB>();
            if (lad == null) { return stbs; }
            for (int n = n0; n <= n1; n++)
            {
                var net = lad[n];
                if (net == null) { continue; }
                for (int y = 0; y < net.Height; y++)
                {
                    if (n == n0 && y < y0) { continue; }
                    if (n == n1 && y > y1) { break; }
                    for (int x = 0; x < net.Width; x++)
                    {
                        if (n == n0 && y == y0 && x < x0) { continue; }
                        if (n == n1 && y == y1 && x > x1) { break; }
                        var unit = net.GetU(x, y);
                        if (unit == null) { continue; }
                        // Only units typed as STB whose Ex is an ISTB are collected.
                        if (unit.Type.E != Enum_ILadUnitType.STB)
                        { continue; }
                        var stb = unit.Ex as ISTB;
                        if (stb == null) { continue; }
                        // An STB that covers several consecutively scanned cells is added once,
                        // but it is added again if it reappears after a different STB.
                        if (stb == stbs.LastOrDefault()) { continue; }
                        stbs.Add(stb);
                    }
                }
            }
            return stbs;
        }
    }
}
