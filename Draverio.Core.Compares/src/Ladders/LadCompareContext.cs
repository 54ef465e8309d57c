/*
 * Flattens one ladder, STL or FBD program into a byte array holding one 4-byte value per grid
 * cell, then converts between byte offsets, cell positions and rectangular ranges.
 * InitializeBytesData must run first. It walks the nets in order, rows top to bottom and columns 0
 * to StandardWidth-1, and the position methods step through and compare positions in that same
 * row-major order. GetRanges splits a span between two positions into rectangular LadRange pieces.
 * StandardWidth is shared by the serialization and all the position math, so it must not change
 * between them.
 */
using Draverio.Common.Collection;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using System;
using System.Collections.Generic;
using System.IO;

namespace Draverio.Core.Compares.Ladders
{
    public class LadCompareContext : IDisposable
    {
        private ILad lad;
        private ISfcUnit sfcunit;

        /// <summary>
        /// Columns per row for every net; each row serializes to exactly this many cells, whatever
        /// the net holds.
        /// </summary>
        private int standardwidth; 

        private byte[] bytesdata;

        public LadCompareContext(ILad _lad)
        {
            lad = _lad;
            standardwidth = lad.Width;
            bytesdata = new byte[0];
        }

        public void Dispose()
        {
            // After this, any method that indexes lad throws NullReferenceException.
            lad = null;
            bytesdata = null;
        }

        public ILad Lad { get => lad; }
        public ISfcUnit SfcUnit { get => sfcunit; set => sfcunit = value; }

        public int StandardWidth { get => standardwidth; set => standardwidth = value; }

        public byte[] BytesData { get => bytesdata; }

        internal void InitializeBytesData()
        {
            // Each cell goes through BinaryWriter.Write(int) as 4 little-endian bytes, so a net of
            // height h takes h * standardwidth * 4 bytes, which is the layout MovePosition
            // inverts.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            // With an SFC unit only its nets are written, e.g. NetStart 5 and NetCount 3 give nets
            // 5 to 7; a null net stops the walk early.
            int n0 = 0, n1 = lad.Count - 1;
            if (sfcunit != null)
            {
                n0 = sfcunit.NetStart;
                n1 = sfcunit.NetCount + n0 - 1;
            }
            for (int i = n0; i <= n1; i++)
            {
                ILadNet net = lad[i];
                if (net == null) { break; }
                switch (lad.ProgType)
                {
                    case Enum_ProgramType.Ladder:
                        for (int y = 0; y < net.Height; y++)
                        {
                            for (int x = 0; x < standardwidth; x++)
                            {
                                // The cell value is the GetU object's hash, with the lowest bit
                                // flipped when GetV returns an object; an empty cell is 0.
                                ILadUnit u = net.GetU(x, y), v = net.GetV(x, y);
                                int b = 0;
                                if (u != null)
                                {
                                    b ^= u.GetHashCode();
                                }
                                if (v != null)
                                {
                                    b ^= 1;
                                }
                                bw.Write(b);
                            }
                        }
                        break;
                    case Enum_ProgramType.Stl:
                        for (int j = 0; j < net.StlNet.Height; j++)
                        {
                            IStlUnit u = net.StlNet[j];
                            for (int x = 0; x < standardwidth; x++)
                            {
                                // An STL row spreads over standardwidth cells: cell 0 holds the
                                // Type hash, the next cells hold the item hashes, and any cells
                                // after them repeat the Type hash; a null row writes zeros. E.g.
                                // width 4 with two items gives Type, item 0, item 1, Type, and
                                // items from index standardwidth-1 on are not written.
                                if (u == null) { bw.Write(0); }
                                else if (x == 0) { bw.Write(u.Type.GetHashCode()); }
                                else if (x - 1 >= u.Count) { bw.Write(u.Type.GetHashCode()); }
                                else { bw.Write(u[x - 1].GetHashCode()); }
                            }
                        }
                        break;
                    case Enum_ProgramType.Fbd:
                        for (int y = 0; y < net.FbdNet.Height; y++)
                        {
                            for (int x = 0; x < standardwidth; x++)
                            {
                                IFbdUnit u = net.FbdNet.GetU(x, y), v = net.FbdNet.GetV(x, y);
                                int b = 0;
                                // Only the cell equal to the unit's own X and Y writes its hash,
                                // so other cells where GetU returns that unit add nothing.
                                if (u != null && x == u.X && y == u.Y)
                                {
                                    b ^= u.GetHashCode();
                                }
                                if (v != null)
                                {
                                    b ^= 1;
                                }
                                bw.Write(b);
                            }
                        }
                        break;
                }
            }
            bytesdata = ms.ToArray();
            bw.Close();
        }

        /// <summary>
        /// Null gives net 0 at the origin and an empty range gives its own start; otherwise
        /// NextPosition steps once past the range's end, possibly onto x 0, y 0 of the next net.
        /// </summary>
        internal void GetPositionAfter(ILadRange range, out int ni, out int x, out int y)
        {
            if (range == null) { ni = 0; x = 0; y = 0; return; }
            else if (range.IsEmpty()) { ni = range.N0; x = range.X0; y = range.Y0; return; }
            else { ni = range.N1; x = range.X1; y = range.Y1;
                NextPosition(ref ni, ref x, ref y); return;
            }
        }

        internal void GetPositionBefore(ILadRange range, out int ni, out int x, out int y)
        {
            if (range == null) { ni = 0; x = 0; y = 0; return; }
            else { ni = range.N0; x = range.X0; y = range.Y0;
                PreviousPosition(ref ni, ref x, ref y); return; }
        }

        /// <summary>
        /// Steps back one cell: left within the row, else to the last column of the row above, else
        /// to the last cell of the previous net, whose height is chosen by program type. Returns
        /// false if the current or previous net is null, and in the latter case ni has already been
        /// decremented.
        /// </summary>
        internal bool PreviousPosition(ref int ni, ref int x, ref int y)
        {
            ILadNet net = lad[ni];
            if (net == null) { return false; }

            if (x - 1 >= 0)
            {
                x -= 1;
                return true;
            }
            else if (y - 1 >= 0)
            {
                y -= 1;
                x = standardwidth - 1;
                return true;
            }
            else
            {
                net = lad[--ni];
                if (net == null) { return false; }
                x = standardwidth - 1;
                y = (lad.ProgType == Enum_ProgramType.Stl) ? net.StlNet.Height - 1 : (lad.ProgType == Enum_ProgramType.Fbd) ? net.FbdNet.Height - 1 : net.Height - 1;
                return true;
            }
        }

        /// <summary>
        /// Steps forward in serialization order; past a net's last cell it moves to x 0, y 0 of net
        /// ni+1 without checking that this net exists.
        /// </summary>
        internal bool NextPosition(ref int ni, ref int x, ref int y)
        {
            ILadNet net = lad[ni];
            if (net == null) { return false; }
            switch (lad.ProgType)
            {
                case Enum_ProgramType.Ladder:
                    if (x + 1 < StandardWidth) { x += 1; return true; }
                    if (y + 1 < net.Height) { y += 1; x = 0; return true; }
                    ni += 1; y = x = 0; return true;
                case Enum_ProgramType.Stl:
                    if (x + 1 < StandardWidth) { x += 1; return true; }
                    if (y + 1 < net.StlNet.Height) { y += 1; x = 0; return true; }
                    ni += 1; y = x = 0; return true;
                case Enum_ProgramType.Fbd:
                    if (x + 1 < StandardWidth) { x += 1; return true; }
                    if (y + 1 < net.FbdNet.Height) { y += 1; x = 0; return true; }
                    ni += 1; y = x = 0; return true;
            }
            return false;
        }

        /// <summary>
        /// Maps byte offset i of BytesData to a cell. i0 is the offset where net ni starts, and
        /// both are carried across calls, so offsets must not fall below i0; for an SFC unit the
        /// walk starts at its NetStart with i0 at 0. E.g. with width 10, a first net of height 2
        /// takes 80 bytes: i 95 moves i0 to 80 and ni on by one, then y = 15 / 40 = 0 and x = (15 /
        /// 4) % 10 = 3.
        /// </summary>
        internal bool MovePosition(int i, ref int i0, ref int ni, ref int x, ref int y)
        {
            ILadNet net = lad[ni];
            if (net == null) { return false; }
            switch (lad.ProgType)
            {
                case Enum_ProgramType.Ladder:
                    while (i >= i0 + net.Height * standardwidth * 4) { i0 = i0 + net.Height * standardwidth * 4; net = lad[++ni]; if (net == null) { return false; } }
                    y = (i - i0) / (4 * standardwidth);
                    x = ((i - i0) / 4) % standardwidth;
                    return true;
                case Enum_ProgramType.Stl:
                    while (i >= i0 + net.StlNet.Height * standardwidth * 4) { i0 = i0 + net.StlNet.Height * standardwidth * 4; net = lad[++ni]; if (net == null) { return false; } }
                    y = (i - i0) / (4 * standardwidth);
                    x = ((i - i0) / 4) % standardwidth;
                    return true;
                case Enum_ProgramType.Fbd:
                    while (i >= i0 + net.FbdNet.Height * standardwidth * 4) { i0 = i0 + net.FbdNet.Height * standardwidth * 4; net = lad[++ni]; if (net == null) { return false; } }
                    y = (i - i0) / (4 * standardwidth);
                    x = ((i - i0) / 4) % standardwidth;
                    return true;
                default:return false;
            }
        }

        internal int ComparePosition(int n0, int x0, int y0, int n1, int x1, int y1)
        {
            int icp;
            if ((icp = n0.CompareTo(n1)) != 0) { return icp; }
            if ((icp = y0.CompareTo(y1)) != 0) { return icp; }
            if ((icp = x0.CompareTo(x1)) != 0) { return icp; }
            return 0;
        }

        /// <summary>
        /// Splits the inclusive span from (n0, y0, x0) to (n1, y1, x1) into LadRange pieces in
        /// forward order: a partial first row, then whole rows or nets, then a partial last row; an
        /// end before the start yields one empty range.
        /// </summary>
        internal List<LadRange> GetRanges(int n0, int n1, int x0, int x1, int y0, int y1)
        {
            List<LadRange> list0 = new List<LadRange>(), list1 = new List<LadRange>();
            if (n0 > n1)
            {
                list0.Add(new LadRange(lad, n0, n0, 0, -1, 0, -1));
                return list0;
            }
            else if (n0 == n1 && y0 > y1)
            {
                list0.Add(new LadRange(lad, n0, n0, x0, x0 - 1, y0, y0 - 1));
                return list0;
            }
            else if (n0 == n1 && y0 == y1)
            {
                list0.Add(new LadRange(lad, n0, n0, x0, x1, y0, y0));
                return list0;
            }
            else
            {
                // A first row starting after column 0 becomes its own piece and the start moves
                // down a row; likewise a last row ending before the final column goes to list1 and
                // the end moves up a row.
                if(x0 > 0)
                {
                    list0.Add(new LadRange(lad, n0, n0, x0, standardwidth - 1, y0, y0));
                    x0 = 0;
                    y0 += 1;
                }
                if(x1 + 1 < standardwidth)
                {
                    list1.Add(new LadRange(lad, n1, n1, 0, x1, y1, y1));
                    x1 = standardwidth - 1;
                    y1 -= 1;
                }
                if (n0 == n1)
                {
                    // E.g. width 10, from row 2 col 3 to row 5 col 4, gives row 2 cols 3-9, rows
                    // 3-4, and row 5 cols 0-4; adjacent head and tail rows leave y0 above y1, so
                    // no middle piece is added.
                    if(y0 <= y1) { list0.Add(new LadRange(lad, n0, n0, 0, standardwidth - 1, y0, y1)); }
                    list1.Reverse();
                    list0.AddRange(list1);
                    return list0;
                }
                else
                {
                    if(y0 > 0)
                    {
                        // This tail uses the height matching the program type, like the
                        // end-side check below.
                        list0.Add(new LadRange(lad, n0, n0, 0, standardwidth - 1, y0, ((lad.ProgType == Enum_ProgramType.Stl) ? lad[n0].StlNet.Height : (lad.ProgType == Enum_ProgramType.Fbd) ? lad[n0].FbdNet.Height : lad[n0].Height) - 1));
                        y0 = 0;
                        n0 += 1;
                    }
                    // A partly covered end net contributes its rows 0 to y1, and the end moves to
                    // the last row of the previous net.
                    if(y1 + 1 < ((lad.ProgType == Enum_ProgramType.Stl) ? lad[n1].StlNet.Height : (lad.ProgType == Enum_ProgramType.Fbd) ? lad[n1].FbdNet.Height : lad[n1].Height))
                    {
                        list1.Add(new LadRange(lad, n1, n1, 0, standardwidth - 1, 0, y1));
                        y1 = ((lad.ProgType == Enum_ProgramType.Stl) ? lad[--n1].StlNet.Height - 1 : (lad.ProgType == Enum_ProgramType.Fbd) ? lad[--n1].FbdNet.Height - 1 : lad[--n1].Height - 1);
                    }
                    if(n0 <= n1)
                    {
                        list0.Add(new LadRange(lad, n0, n1, 0, standardwidth - 1, 0, 0));
                    }
                    // list1 collected the tail pieces backwards; reversing it puts them after the
                    // middle in forward order.
                    list1.Reverse();
                    list0.AddRange(list1);
                    return list0;
                }
            }
        }
    }
}
