/*
 * Compares two ladder programs and returns the places where they differ, as pairs of ranges: one
 * range list for side 0 and one for side 1. GetResults runs three passes in order. First it
 * encodes both programs as byte data and turns each byte-level difference into net/x/y ranges.
 * Next it walks the stretch before each such difference unit by unit to find finer differences.
 * Last it merges stacked single-column differences from the same nets into one. Optional SFC units
 * narrow the compared nets and switch results to the SFC difference type. The result list is
 * cached after the first call.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Maths;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Compares.Ladders
{
    /**********************************/
    /// <summary>ラダー比較</summary>
    public class LadComparer : ILadComparer, IDisposable
    {
        /// <summary>
        /// Per-side comparison state for side 0. It holds the ladder, the optional SFC unit, the
        /// shared standard width and the byte data used by GetResults.
        /// </summary>
        private LadCompareContext ctx0;
        /// <summary>
        /// Per-side comparison state for side 1. It mirrors ctx0 field for field.
        /// </summary>
        private LadCompareContext ctx1;
        /// <summary>
        /// Cache for GetResults. It is null until the first call finishes. While GetResults runs,
        /// it also serves as the working input list for the second and third passes.
        /// </summary>
        private List<ILadDifference> lastresults;

        /**********************************/
        /// <summary>コンストラクタ</summary>
        /// <param name="_lad0">ラダー0</param>
        /// <param name="_lad1">ラダー1</param>
        public LadComparer(ILad _lad0, ILad _lad1)
        {
            this.ctx0 = new LadCompareContext(_lad0);
            this.ctx1 = new LadCompareContext(_lad1);
            // A null cache means the next GetResults call computes from scratch.
            this.lastresults = null;
        }

        /**********************************/
        /// <summary>リソース解放</summary>
        public void Dispose()
        {
            // Disposes both contexts and drops all references. Any member that reads ctx0 or ctx1
            // afterwards, such as Lad0, throws NullReferenceException.
            this.ctx0?.Dispose();
            this.ctx1?.Dispose();
            // The cached list is the same instance GetResults returned, so clearing it here also
            // empties any list a caller still holds.
            this.lastresults?.Clear();

            this.ctx0 = null;
            this.ctx1 = null;
            this.lastresults = null;
        }

        /**********************************/
        public override string ToString()
        {
            // Describes the comparer by its side-0 ladder only.
            return this.Lad0.ToString();
        }

        /**********************************/
        /// <summary>ラダー０</summary>
        public ILad Lad0
        {
            get
            {
                // The ladder given to the constructor is read through the context, not kept in a
                // field of its own.
                return this.ctx0.Lad;
            }
        }

        /**********************************/
        /// <summary>ラダー１</summary>
        public ILad Lad1
        {
            get
            {
                return this.ctx1.Lad;
            }
        }

        /**********************************/
        /// <summary>SFC０</summary>
        public Common.Programs.SFCs.ISfcUnit SfcUnit0
        {
            set
            {
                // Set this before the first GetResults call. Results are cached, so a value
                // assigned later does not change what GetResults returns.
                this.ctx0.SfcUnit = value;
            }
            get
            {
                return this.ctx0.SfcUnit;
            }
        }

        /**********************************/
        /// <summary>SFC１</summary>
        public Common.Programs.SFCs.ISfcUnit SfcUnit1
        {
            set
            {
                // Set this before the first GetResults call, for the same reason as SfcUnit0.
                this.ctx1.SfcUnit = value;
            }
            get
            {
                return this.ctx1.SfcUnit;
            }
        }

        /**********************************/
        /// <summary>比較開始位置を取得する</summary>
        /// <param name="lad">ラダー</param>
        /// <param name="n">ネットNo</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        protected void GetStartPosition(ILad lad, out int n, out int x, out int y)
        {
            // x and y are always 0, and n is 0 unless an SFC unit applies. The start is therefore
            // the top-left of the first net, or of the SFC unit's first net.
            n = 0;
            x = 0;
            y = 0;

            Common.Programs.SFCs.ISfcUnit sfcunit = null;
            // Both comparisons test object identity, because an interface cannot overload ==. If
            // the same object is passed as both ladders, the second test wins and SfcUnit1 is
            // used. A ladder that is neither gets no SFC unit.
            if (lad == this.Lad0)
            {
                sfcunit = this.SfcUnit0;
            }
            if (lad == this.Lad1)
            {
                sfcunit = this.SfcUnit1;
            }

            if (sfcunit != null)
            {
                // Only the net number moves. The comparison begins at column 0, row 0 of the SFC
                // unit's first net.
                n = sfcunit.NetStart;
            }
        }

        /**********************************/
        /// <summary>比較終了位置を取得する</summary>
        /// <param name="lad">ラダー</param>
        /// <param name="n">ネットNo</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        protected void GetEndPosition(ILad lad, out int n, out int x, out int y)
        {
            // Without an SFC unit the end is the last net, Count - 1. An empty ladder gives -1
            // here.
            n = lad.Count - 1;
            x = 0;
            y = 0;

            Common.Programs.SFCs.ISfcUnit sfcunit = null;
            if (lad == this.Lad0)
            {
                sfcunit = this.SfcUnit0;
            }
            if (lad == this.Lad1)
            {
                sfcunit = this.SfcUnit1;
            }

            if (sfcunit != null)
            {
                // The end is the SFC unit's last net. For example, NetStart 10 and NetCount 5 give
                // n = 10 + 5 - 1 = 14.
                n = sfcunit.NetStart + sfcunit.NetCount - 1;
            }

            // x and y become the bottom-right cell of net n, using the width and height of the
            // representation that matches the program type. If that net or representation is null,
            // they stay at 0.
            switch (lad.ProgType)
            {
                case Common.Programs.Ladders.Enum_ProgramType.LADDER:
                    if (lad[n] != null)
                    {
                        x = lad[n].Width - 1;
                        y = lad[n].Height - 1;
                    }
                    break;

                case Common.Programs.Ladders.Enum_ProgramType.STL:
                    if (lad[n]?.StlNet != null)
                    {
                        x = lad[n].StlNet.Width - 1;
                        y = lad[n].StlNet.Height - 1;
                    }
                    break;

                case Common.Programs.Ladders.Enum_ProgramType.FBD:
                    if (lad[n]?.FbdNet != null)
                    {
                        x = lad[n].FbdNet.Width - 1;
                        y = lad[n].FbdNet.Height - 1;
                    }
                    break;

                // Programs with no known type end at column 0, row 0 of the end net.
                case Common.Programs.Ladders.Enum_ProgramType.NON:
                default:
                    x = 0;
                    y = 0;
                    break;
            }
        }

        /**********************************/
        /// <summary>比較実行</summary>
        /// <returns>比較結果</returns>
        public IList<ILadDifference> GetResults()
        {
            // A repeated call returns the cached list itself. Nothing is recomputed, so later
            // changes to the ladders or SFC units are not seen.
            if (this.lastresults != null)
            {
                return this.lastresults;
            }

            var diffs = new List<ILadDifference>();
            // Each set records the unit pairs already reported. The sets live for the whole call,
            // so a pair found again later, in the same gap or another one, is reported only once.
            var mms_u = new HashSet<LadUnitPair>();
            var mms_stlu = new HashSet<StlUnitPair>();
            var mms_fbdu = new HashSet<FbdUnitPair>();

            // n, x and y hold the current start position per side, e_* the end position, and i_*
            // are cursors that MovePosition keeps across iterations.
            int n0 = 0, n1 = 0;
            int i_s0 = 0, i_e0 = 0;
            int i_s1 = 0, i_e1 = 0;

            int s_x0 = 0, s_x1 = 0;
            int s_y0 = 0, s_y1 = 0;

            int e_n0 = 0, e_n1 = 0;
            int e_x0 = 0, e_x1 = 0;
            int e_y0 = 0, e_y1 = 0;

            ILadRange beg0 = null;
            ILadRange beg1 = null;

            /** プログラム形式が異なる場合 **/
            /// <remarks>プログラム形式が異なる場合は全体を一致しないと認識</remarks>
            if (this.Lad0.ProgType != this.Lad1.ProgType)
            {
                this.GetStartPosition(this.Lad0, out n0, out s_x0, out s_y0);
                this.GetEndPosition(this.Lad0, out e_n0, out e_x0, out e_y0);
                this.GetStartPosition(this.Lad1, out n1, out s_x1, out s_y1);
                this.GetEndPosition(this.Lad1, out e_n1, out e_x1, out e_y1);

                // When the program types differ, the two programs are not compared at all. The
                // whole comparison becomes one difference whose range lists are both empty.
                if (this.SfcUnit0 != null || this.SfcUnit1 != null)
                {
                    /* SFC */
                    diffs.Add(new LadDifferenceInSfc(this.Lad0, this.Lad1, this.SfcUnit0, this.SfcUnit1, new LadRange[] { }, new LadRange[] { }));
                }
                else
                {
                    /* 通常 */
                    diffs.Add(new LadDifference(this.Lad0, this.Lad1, new LadRange[] { }, new LadRange[] { }));
                }
                this.lastresults = diffs;
                return diffs;
            }

            /** バイナリデータで比較を実施 **/
            switch (this.Lad0.ProgType)
            {
                // Both contexts get the same StandardWidth, the larger of the two widths in the
                // matching representation, before their byte data is built. For type NON neither
                // width is set here.
                case Common.Programs.Ladders.Enum_ProgramType.LADDER:
                    this.ctx0.StandardWidth = this.ctx1.StandardWidth = Math.Max(
                        this.ctx0.Lad.Width,
                        this.ctx1.Lad.Width
                    );
                    break;

                case Common.Programs.Ladders.Enum_ProgramType.STL:
                    this.ctx0.StandardWidth = this.ctx1.StandardWidth = Math.Max(
                        this.ctx0.Lad.Stl.Width,
                        this.ctx1.Lad.Stl.Width
                    );
                    break;

                case Common.Programs.Ladders.Enum_ProgramType.FBD:
                    this.ctx0.StandardWidth = this.ctx1.StandardWidth = Math.Max(
                        this.ctx0.Lad.Fbd.Width,
                        this.ctx1.Lad.Fbd.Width
                    );
                    break;
            }

            // Builds each side's byte encoding, which BytesPairComparer compares and MovePosition
            // maps back to positions.
            this.ctx0.InitializeBytesData();
            this.ctx1.InitializeBytesData();

            this.GetStartPosition(this.Lad0, out n0, out s_x0, out s_y0);
            this.GetStartPosition(this.Lad1, out n1, out s_x1, out s_y1);

            // End positions start equal to the start positions. They then serve as running state
            // for the end-side MovePosition calls.
            e_n0 = n0;
            e_x0 = s_x0;
            e_y0 = s_y0;

            e_n1 = n1;
            e_x1 = s_x1;
            e_y1 = s_y1;

            // Each result from MinimizeDifferences gives a start offset and a count in each side's
            // byte data. Each result becomes one difference.
            using (var diff = new BytesPairComparer(this.ctx0.BytesData, this.ctx1.BytesData))
            {
                foreach (var result in diff.MinimizeDifferences())
                {
                    // Converts the byte offset into net, x and y for side 0. The ref cursor i_s0
                    // and the previous position carry over from the last result.
                    this.ctx0.MovePosition(result.Start0, ref i_s0, ref n0, ref s_x0, ref s_y0);
                    // The last differing byte is Start + Count - 1. For example, Start0 = 20 and
                    // Count0 = 4 map the end to byte 23.
                    this.ctx0.MovePosition(result.Start0 + result.Count0 - 1, ref i_e0, ref e_n0, ref e_x0, ref e_y0);

                    this.ctx1.MovePosition(result.Start1, ref i_s1, ref n1, ref s_x1, ref s_y1);
                    this.ctx1.MovePosition(result.Start1 + result.Count1 - 1, ref i_e1, ref e_n1, ref e_x1, ref e_y1);

                    // Turns each side's start/end net and cell pair into the range list stored in
                    // the difference.
                    var range0 = this.ctx0.GetRanges(n0, e_n0, s_x0, e_x0, s_y0, e_y0);
                    var range1 = this.ctx1.GetRanges(n1, e_n1, s_x1, e_x1, s_y1, e_y1);

                    LadDifference diff0 = null;
                    // If either side has an SFC unit, the SFC variant is created. The same rule is
                    // used everywhere this class builds a difference.
                    if (this.SfcUnit0 != null || this.SfcUnit1 != null)
                    {
                        /* SFC */
                        diff0 = new LadDifferenceInSfc(this.ctx0.Lad, this.ctx1.Lad, this.SfcUnit0, this.SfcUnit1, range0, range1);
                    }
                    else
                    {
                        /* 通常 */
                        diff0 = new LadDifference(this.ctx0.Lad, this.ctx1.Lad, range0, range1);
                    }
                    diffs.Add(diff0);
                }
            }

            /** 差異と差異の間の区間をユニット単位で比較する **/
            {
                // Second pass. The pass-1 differences are copied into the cache and used as input,
                // and diffs is rebuilt as each gap's unit differences followed by the pass-1
                // difference that closes the gap.
                this.lastresults = diffs.ToList();
                diffs.Clear();

                // The cast to LadDifference succeeds because every item was built here as
                // LadDifference or its SFC subclass.
                foreach (LadDifference lastresult in this.lastresults)
                {
                    var range0 = lastresult.R0s.FirstOrDefault();
                    var range1 = lastresult.R1s.FirstOrDefault();

                    // The gap starts just after the previous difference's last range. For the
                    // first difference beg0 and beg1 are still null, and GetPositionAfter is
                    // passed that null.
                    this.ctx0.GetPositionAfter(beg0, out n0, out s_x0, out s_y0);
                    this.ctx1.GetPositionAfter(beg1, out n1, out s_x1, out s_y1);

                    // The gap ends just before the current difference's first range on each side.
                    this.ctx0.GetPositionBefore(range0, out e_n0, out e_x0, out e_y0);
                    this.ctx1.GetPositionBefore(range1, out e_n1, out e_x1, out e_y1);

                    // The current difference's last ranges become the starting point of the next
                    // gap. No gap is walked after the final difference, and when pass 1 found
                    // nothing this pass adds nothing.
                    beg0 = lastresult.R0s.LastOrDefault();
                    beg1 = lastresult.R1s.LastOrDefault();

                    // The walk continues only while both sides are still before their gap end.
                    // Whichever side reaches its end first stops the walk for both.
                    while (this.ctx0.ComparePosition(n0, s_x0, s_y0, e_n0, e_x0, e_y0) < 0 &&
                           this.ctx1.ComparePosition(n1, s_x1, s_y1, e_n1, e_x1, e_y1) < 0)
                    {
                        bool is_diff = false;
                        // By default each side's range is the single cell at its current position.
                        // The right-hand values of bl_x1 and bl_y1 repeat the start, so x and y
                        // span zero extra cells.
                        int bl_x0 = s_x0, bl_x1 = s_x0;
                        int bl_y0 = s_y0, bl_y1 = s_y0;
                        int br_x0 = s_x1, br_x1 = s_x1;
                        int br_y0 = s_y1, br_y1 = s_y1;

                        switch (this.Lad0.ProgType)
                        {
                            case Common.Programs.Ladders.Enum_ProgramType.LADDER:
                                {
                                    // Fetches the ladder unit at each side's current cell. Either
                                    // may be null.
                                    var u0 = this.Lad0.GetU(n0, s_x0, s_y0);
                                    var u1 = this.Lad1.GetU(n1, s_x1, s_y1);

                                    // It is a difference when exactly one side has a unit.
                                    is_diff = ((u0 != null) ^ (u1 != null));
                                    if (is_diff == false && u0 != null && u1 != null)
                                    {
                                        // When both units exist, they differ if their element
                                        // counts differ, or at the first index where only one
                                        // element is null or CompareTo is non-zero.
                                        if (u0.Count != u1.Count)
                                        {
                                            is_diff = true;
                                        }
                                        if (is_diff == false)
                                        {
                                            for (int v = 0; v < u0.Count; v++)
                                            {
                                                var v0 = u0[v];
                                                var v1 = u1[v];
                                                if (v0 != null && v1 == null)
                                                {
                                                    is_diff = true;
                                                }
                                                else if (v0 == null && v1 != null)
                                                {
                                                    is_diff = true;
                                                }
                                                else if (v0 != null && v1 != null &&
                                                         v0.CompareTo(v1) != 0)
                                                {
                                                    is_diff = true;
                                                }
                                                if (is_diff)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // A differing pair equal to one already recorded is
                                    // suppressed. The pair is added to the set either way.
                                    if (is_diff)
                                    {
                                        var test = new LadUnitPair(u0, u1);
                                        if (mms_u.Contains(test))
                                        {
                                            is_diff = false;
                                        }
                                        mms_u.Add(test);
                                    }

                                    if (is_diff)
                                    {
                                        if (u0 != null)
                                        {
                                            // Side 0's range widens to the unit's inclusive
                                            // rectangle. For example, X = 3 and Width = 2 give
                                            // columns 3 to 4.
                                            bl_x0 = u0.X;
                                            bl_x1 = u0.X + u0.Width - 1;
                                            bl_y0 = u0.Y;
                                            bl_y1 = u0.Y + u0.Height - 1;
                                        }
                                        if (u1 != null)
                                        {
                                            br_x0 = u1.X;
                                            br_x1 = u1.X + u1.Width - 1;
                                            br_y0 = u1.Y;
                                            br_y1 = u1.Y + u1.Height - 1;
                                        }
                                    }
                                }
                                break;

                            case Common.Programs.Ladders.Enum_ProgramType.STL:
                                {
                                    // For STL, side 0's row s_y0 and side 1's row s_y1 of the
                                    // net's statement list are compared as units.
                                    var stlu0 = this.Lad0[n0].StlNet[s_y0];
                                    var stlu1 = this.Lad1[n1].StlNet[s_y1];

                                    is_diff = (stlu0 != null) ^ (stlu1 != null);
                                    if (is_diff == false && stlu0 != null && stlu1 != null)
                                    {
                                        if (stlu0.Count != stlu1.Count)
                                        {
                                            is_diff = true;
                                        }
                                        if (is_diff == false)
                                        {
                                            for (int v = 0; v < stlu0.Count; v++)
                                            {
                                                var v0 = stlu0[v];
                                                var v1 = stlu1[v];
                                                if (v0 != null && v1 == null)
                                                {
                                                    is_diff = true;
                                                }
                                                else if (v0 == null && v1 != null)
                                                {
                                                    is_diff = true;
                                                }
                                                else if (v0 != null && v1 != null &&
                                                         v0.CompareTo(v1) != 0)
                                                {
                                                    is_diff = true;
                                                }
                                                if (is_diff)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (is_diff)
                                    {
                                        var test = new StlUnitPair(stlu0, stlu1);
                                        if (mms_stlu.Contains(test))
                                        {
                                            is_diff = false;
                                        }
                                        mms_stlu.Add(test);
                                    }

                                    if (is_diff)
                                    {
                                        if (stlu0 != null)
                                        {
                                            bl_x0 = 0;
                                            // The STL range keeps the current row and spans x from
                                            // 0 to the unit's Count. It does not use a rectangle.
                                            bl_x1 = stlu0.Count;
                                        }
                                        if (stlu1 != null)
                                        {
                                            br_x0 = 0;
                                            br_x1 = stlu1.Count;
                                        }
                                    }
                                }
                                break;

                            case Common.Programs.Ladders.Enum_ProgramType.FBD:
                                {
                                    // FBD units are looked up by cell within the net and compared
                                    // like ladder units.
                                    var fbdu0 = this.Lad0[n0].FbdNet.GetU(s_x0, s_y0);
                                    var fbdu1 = this.Lad1[n1].FbdNet.GetU(s_x1, s_y1);

                                    is_diff = (fbdu0 != null) ^ (fbdu1 != null);
                                    if (is_diff == false && fbdu0 != null && fbdu1 != null)
                                    {
                                        if (fbdu0.Count != fbdu1.Count)
                                        {
                                            is_diff = true;
                                        }
                                        if (is_diff == false)
                                        {
                                            for (int v = 0; v < fbdu0.Count; v++)
                                            {
                                                var v0 = fbdu0[v];
                                                var v1 = fbdu1[v];
                                                if (v0 != null && v1 == null)
                                                {
                                                    is_diff = true;
                                                }
                                                else if (v0 == null && v1 != null)
                                                {
                                                    is_diff = true;
                                                }
                                                else if (v0 != null && v1 != null &&
                                                         v0.CompareTo(v1) != 0)
                                                {
                                                    is_diff = true;
                                                }
                                                if (is_diff)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (is_diff)
                                    {
                                        // FBD pairs are deduplicated across the whole call, just
                                        // as ladder and STL pairs are.
                                        var test = new FbdUnitPair(fbdu0, fbdu1);
                                        if (mms_fbdu.Contains(test))
                                        {
                                            is_diff = false;
                                        }
                                        mms_fbdu.Add(test);
                                    }

                                    if (is_diff)
                                    {
                                        if (fbdu0 != null)
                                        {
                                            bl_x0 = fbdu0.X;
                                            bl_x1 = fbdu0.X + fbdu0.Width - 1;
                                            bl_y0 = fbdu0.Y;
                                            bl_y1 = fbdu0.Y + fbdu0.Height - 1;
                                        }
                                        if (fbdu1 != null)
                                        {
                                            br_x0 = fbdu1.X;
                                            br_x1 = fbdu1.X + fbdu1.Width - 1;
                                            br_y0 = fbdu1.Y;
                                            br_y1 = fbdu1.Y + fbdu1.Height - 1;
                                        }
                                    }
                                }
                                break;
                        }

                        // Each unit difference becomes its own difference with exactly one range
                        // per side, confined to the current net on each side.
                        if (is_diff)
                        {
                            LadDifference diff0 = null;
                            var lrngs0 = new ILadRange[] { new LadRange(this.Lad0, n0, n0, bl_x0, bl_x1, bl_y0, bl_y1) };
                            var lrngs1 = new ILadRange[] { new LadRange(this.Lad1, n1, n1, br_x0, br_x1, br_y0, br_y1) };

                            if (this.SfcUnit0 != null || this.SfcUnit1 != null)
                            {
                                /* SFC */
                                diff0 = new LadDifferenceInSfc(this.Lad0, this.Lad1, this.SfcUnit0, this.SfcUnit1, lrngs0, lrngs1);
                            }
                            else
                            {
                                /* 通常 */
                                diff0 = new LadDifference(this.Lad0, this.Lad1, lrngs0, lrngs1);
                            }
                            diffs.Add(diff0);
                        }

                        /*****/
                        if (this.ctx0.NextPosition(ref n0, ref s_x0, ref s_y0) == false ||
                            this.ctx1.NextPosition(ref n1, ref s_x1, ref s_y1) == false)
                        {
                            // The gap walk also ends when either side has no next position.
                            break;
                        }
                    }
                    // The pass-1 difference is kept after the unit differences found in the gap
                    // before it, which preserves position order.
                    diffs.Add(lastresult);
                }
            }

            /** 同じネット番地に位置するデータを一つにする **/
            /// <remarks>ほぼ含まれる差異がある同一ネット番地位置を一つにマージ</remarks>
            {
                // Third pass. The pass-2 list becomes input, and diffs is rebuilt with some
                // differences absorbed into an earlier one.
                this.lastresults = diffs.ToList();
                diffs.Clear();

                LadDifference prev_adj_diff = null;
                // These four lists act as lookup tables indexed by column. Each holds the most
                // recently kept single-column difference by its first column (top) or last column
                // (bot), on side 0 and side 1.
                var top_diff0 = new List<LadDifference>();
                var bot_diff0 = new List<LadDifference>();
                var top_diff1 = new List<LadDifference>();
                var bot_diff1 = new List<LadDifference>();

                foreach (LadDifference lastresult in this.lastresults)
                {
                    bool is_noadj = true;
                    bool is_one = true;

                    // A difference qualifies for merging only if both sides have ranges. On each
                    // side, every range must sit in one net shared by all ranges and use the same
                    // X0/X1 as the first range.
                    is_one &= lastresult.R0s.Count() > 0;
                    is_one &= lastresult.R1s.Count() > 0;

                    if (is_one)
                    {
                        LadRange prev_r0 = null;
                        foreach (LadRange r0 in lastresult.R0s)
                        {
                            is_one &= r0.N0 == r0.N1;
                            is_one &= r0.N0 == lastresult.R0s[0].N0;
                            is_one &= r0.X0 == lastresult.R0s[0].X0;
                            is_one &= r0.X1 == lastresult.R0s[0].X1;
                            // A difference whose consecutive ranges on a side are directly
                            // stacked, with the previous Y1 equal to Y0 - 1, does not qualify. Its
                            // ranges are neither merged into others nor registered for merging.
                            is_one &= !(prev_r0 != null && prev_r0.Y1 == r0.Y0 - 1);
                            if(is_one == false)
                            {
                                break;
                            }
                            prev_r0 = r0;
                        }
                        prev_r0 = null;
                        foreach (LadRange r1 in lastresult.R1s)
                        {
                            is_one &= r1.N0 == r1.N1;
                            is_one &= r1.N0 == lastresult.R1s[0].N0;
                            is_one &= r1.X0 == lastresult.R1s[0].X0;
                            is_one &= r1.X1 == lastresult.R1s[0].X1;
                            is_one &= !(prev_r0 != null && prev_r0.Y1 == r1.Y0 - 1);
                            if (is_one == false)
                            {
                                break;
                            }
                            prev_r0 = r1;
                        }
                    }

                    if (is_one)
                    {
                        // A merge candidate exists only if one difference fills all four tables at
                        // this difference's first and last columns. The indices must be
                        // non-negative and inside the padded lists.
                        int idx_b0 = lastresult.R0s[0].X0;
                        int idx_e0 = lastresult.R0s[0].X1;
                        int idx_b1 = lastresult.R1s[0].X0;
                        int idx_e1 = lastresult.R1s[0].X1;
                        if (idx_b0 >= 0 && idx_e0 >= 0 &&
                            idx_b1 >= 0 && idx_e1 >= 0 &&
                            idx_b0 < top_diff0.Count() && idx_e0 < bot_diff0.Count() &&
                            idx_b1 < top_diff1.Count() && idx_e1 < bot_diff1.Count() &&
                            top_diff0[idx_b0] != null && top_diff0[idx_b0] == bot_diff0[idx_e0] &&
                            top_diff0[idx_b0] == top_diff1[idx_b1] && top_diff0[idx_b0] == bot_diff1[idx_e1]
                        )
                        {
                            // The candidate is the latest kept difference registered for exactly
                            // this column span.
                            prev_adj_diff = top_diff0[idx_b0];

                            is_noadj = false;
                            // Merging needs the same nets on both sides and equal X0/X1. The
                            // candidate's last range must also end the row just above this
                            // difference's first range on both sides. For example, Y1 = 2 matches
                            // Y0 = 3.
                            is_noadj |= !(prev_adj_diff.R0s[0].N0 == lastresult.R0s[0].N0);
                            is_noadj |= !(prev_adj_diff.R1s[0].N0 == lastresult.R1s[0].N0);
                            is_noadj |= !(prev_adj_diff.R0s.Last().X0 == lastresult.R0s.First().X0);
                            is_noadj |= !(prev_adj_diff.R0s.Last().X1 == lastresult.R0s.First().X1);
                            is_noadj |= !(prev_adj_diff.R1s.Last().X0 == lastresult.R1s.First().X0);
                            is_noadj |= !(prev_adj_diff.R1s.Last().X1 == lastresult.R1s.First().X1);
                            is_noadj |= !(prev_adj_diff.R0s.Last().Y1 == lastresult.R0s.First().Y0 - 1);
                            is_noadj |= !(prev_adj_diff.R1s.Last().Y1 == lastresult.R1s.First().Y0 - 1);
                            // The ranges are appended to the candidate, which is already in diffs.
                            // The current difference is dropped, and later differences can extend
                            // the same candidate because its last range moved down.
                            if(is_noadj == false)
                            {
                                foreach (LadRange r0 in lastresult.R0s)
                                {
                                    prev_adj_diff.R0s.Add(r0);
                                }
                                foreach (LadRange r1 in lastresult.R1s)
                                {
                                    prev_adj_diff.R1s.Add(r1);
                                }
                            }
                        }
                    }

                    // Any difference that was not absorbed is kept in order.
                    if (is_noadj)
                    {
                        diffs.Add(lastresult);
                        if (is_one)
                        {
                            int idx_b0 = lastresult.R0s[0].X0;
                            int idx_e0 = lastresult.R0s[0].X1;
                            int idx_b1 = lastresult.R1s[0].X0;
                            int idx_e1 = lastresult.R1s[0].X1;
                            // The tables grow with null entries up to the needed column index. For
                            // example, X1 = 4 on an empty list adds five nulls.
                            while (idx_b0 >= top_diff0.Count())
                            {
                                top_diff0.Add(default(LadDifference));
                            }
                            while (idx_e0 >= bot_diff0.Count())
                            {
                                bot_diff0.Add(default(LadDifference));
                            }
                            while (idx_b1 >= top_diff1.Count())
                            {
                                top_diff1.Add(default(LadDifference));
                            }
                            while (idx_e1 >= bot_diff1.Count())
                            {
                                bot_diff1.Add(default(LadDifference));
                            }
                            // A kept qualifying difference replaces any earlier entry at its
                            // columns. Negative columns are not registered.
                            if (idx_b0 >= 0)
                            {
                                top_diff0[idx_b0] = lastresult;
                            }
                            if (idx_e0 >= 0)
                            {
                                bot_diff0[idx_e0] = lastresult;
                            }
                            if (idx_b1 >= 0)
                            {
                                top_diff1[idx_b1] = lastresult;
                            }
                            if (idx_e1 >= 0)
                            {
                                bot_diff1[idx_e1] = lastresult;
                            }
                        }
                    }
                }
            }

            // The merged list becomes the cache that later calls return.
            this.lastresults = diffs;
            return diffs;
        }

        /**********************************/
        /// <summary>ステートメント(IL/FBD)命令比較コンテキストを生成する</summary>
        /// <param name="diffs">検索してラダー差異情報</param>
        /// <returns>ステートメント(IL/FBD)命令比較コンテキスト</returns>
        public ISTBComparer_InLadder CreateSTBComparer(IList<ILadDifference> diffs)
        {
            // The new comparer receives both ladders and the given differences. Any list may be
            // passed, including one from GetResults.
            return new STBComparer_InLadder(this.Lad0, this.Lad1, diffs);
        }

        /**********************************/
        /// <summary>プログラム内差異情報から、ラダー内差異情報を取得する</summary>
        /// <param name="stbdiff">プログラム内差異情報</param>
        /// <returns>ラダー内差異情報</returns>
        public ILadDifference GetLadderLocation(ISTBDifference stbdiff)
        {
            // Builds one range per side from the statement difference's two statements. If either
            // side has an SFC unit, the SFC variant is returned.
            var lrngs0 = new ILadRange[] { this.GetLadderLocation(stbdiff.Stb0) };
            var lrngs1 = new ILadRange[] { this.GetLadderLocation(stbdiff.Stb1) };

            if (this.SfcUnit0 != null || this.SfcUnit1 != null)
            {
                return new LadDifferenceInSfc(this.Lad0, this.Lad1, this.SfcUnit0, this.SfcUnit1, lrngs0, lrngs1);
            }

            return new LadDifference(this.Lad0, this.Lad1, lrngs0, lrngs1);
        }

        /**********************************/
        /// <summary>プログラム内データからラダー内データを取得する</summary>
        /// <param name="stb">プログラム内データ</param>
        /// <returns>ラダー内データ</returns>
        public ILadRange GetLadderLocation(ISTB stb)
        {
            // Climbs from the statement to its unit, net and ladder through Parent. A null
            // anywhere in the chain leaves lad null.
            var unit = stb.Parent;
            var net = unit?.Parent;
            var lad = net?.Parent;
            if (lad == null)
            {
                // Without a full parent chain, the range has a null ladder and all coordinates 0.
                return new LadRange(null, 0, 0, 0, 0, 0, 0);
            }
            // The range covers the single net given by the net's ID and the unit's inclusive
            // rectangle. For example, unit X = 2, Width = 3, Y = 1, Height = 1 give x 2 to 4 and y
            // 1 to 1.
            return new LadRange(lad, net.ID, net.ID,
                                unit.X, unit.X + unit.Width - 1,
                                unit.Y, unit.Y + unit.Height - 1);
        }
    }
}
