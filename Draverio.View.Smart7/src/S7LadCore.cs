/*
 * Rebuilds the layout of ladder networks and turns editing requests into command objects handed to
 * the ladder's CmdSync. Normalize snapshots each accepted ladder network, clears it and has
 * _NormalizeLadder write the units back from the snapshot. That layout tries, in order, stacking
 * row bands, placing column segments side by side, laying out the inputs of a unit with
 * left-direction EAs before that unit, and finally placing what remains in one row through
 * _NormalizeSequenceStructure. Each recursive call reads a source rectangle in the snapshot,
 * writes at a target origin and reports through ref the width and height it used, which the caller
 * uses to place the next piece. NormalizeBeforeConversion only tags units with a preferred
 * position, and the Cmd methods check the selection, build a command and pass it on.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;

using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Maths;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Smart7;
using Draverio.Core.Programs.Ladders;

using Draverio.View.Smart7.Cmds;

using System.IO;

using Draverio.Common.Programs.Syncs;


namespace Draverio.View.Smart7
{
    /// <summary>
    /// Works on one ladder in place: layout rewrites that ladder's nets and units directly, while
    /// the command methods only build commands and hand them to the ladder.
    /// </summary>
    public class S7LadCore : IS7LadCore, INotifyPropertyChanged
    {

        /// <summary>
        /// The ladder every method reads and changes; it is set once in the constructor.
        /// </summary>
        private ILad lad;
        public S7LadCore(ILad _lad)
        {
            this.lad = _lad;
        }

        public ILad Lad { get { return lad; } }
        /// <summary>
        /// Every unit of each ladder-type network first has PositionPreferred reset to None, so
        /// flags from an earlier run never survive; line units keep None because only non-line
        /// units are scanned.
        /// </summary>
        public void NormalizeBeforeConversion()
        {
            for (int n = 0; n < lad.Count; n++)
            {
                var net = lad[n];
                if (net.ProgType == Enum_ProgramType.LADDER)
                    foreach (var u in net.GetAll())
                    {
                        // Scanning goes left on the unit's row. A vertical line reaching this row
                        // marks Branch, the first non-line unit marks AsEno if it is box-shaped,
                        // and either case ends the scan.
                        int u_x = u.X - 1, u_y = u.Y;
                        u.PositionPreferred = Enum_LadPositionPreferred.None;
                        if (!u.IsHLine && !u.IsVLine)
                            for (; u_x >= 0; u_x--)
                            {
                                var u11 = net.GetU(u_x, u_y);
                                var u12 = net.GetV(u_x, u_y - 1);
                                var u21 = net.GetV(u_x, u_y);
                                if (u12 != null) { u.PositionPreferred |= Enum_LadPositionPreferred.Branch; break; }
                                // Only the nearest non-line unit to the left decides: a box-shaped
                                // one ends the scan with AsEno, any other ends it with no flag,
                                // and horizontal lines are stepped over.
                                if (u11 != null && !u11.IsHLine) { if (u11.Type.Shape.E == Enum_ILadUnitShape.OutputRect) { u.PositionPreferred |= Enum_LadPositionPreferred.AsEno; break; } else break; }
                            }
                    }
            }
        }
        /// <summary>
        /// Only ladder networks whose structure is accepted are rebuilt. The snapshot must be taken
        /// before Clear, because the recursion reads the old layout from the snapshot while writing
        /// into the emptied net, starting at source and target origin (0,0) with both rails off.
        /// </summary>
        public void Normalize()
        {
            for (int n = 0; n < lad.Count; n++)
            {
                var net = lad[n];
                int w = net.Width, h = net.Height;
                if (net.ProgType == Enum_ProgramType.LADDER && net.IsStructureAccepted)
                {
                    using (var snap = new S7LadNetSnap(net))
                    {
                        net.Clear();
                        _NormalizeLadder(net, snap, 0, 0, 0, 0, ref w, ref h, false, false);
                    }
                    // w and h come back as the size the rebuilt layout actually uses and become
                    // the network's new dimensions.
                    net.Width = w;
                    net.Height = h;
                }
            }
        }
        /// <summary>
        /// Copies the source rectangle (xs, ys, w, h) of the snapshot into the net with its
        /// top-left at (xt, yt); on return w and h hold the size used in the net. verticalleft and
        /// verticalright ask for vertical rails along column xt - 1 and along the block's last
        /// column. The first strategy that applies does the work and returns.
        /// </summary>
        protected void _NormalizeLadder(ILadNet net, S7LadNetSnap snap, int xs, int ys, int xt, int yt, ref int w, ref int h, bool verticalleft, bool verticalright)
        {
            // remove empty rows
            while (h > 0 && snap.IsEmpty(ys, xs, xs + w - 1)) { ys++; h--; }
            // Empty top rows shift ys down and empty bottom rows shrink h; for example ys = 0 and
            // h = 6 with rows 0 and 5 empty leaves ys = 1, h = 4. An all-empty region ends with h
            // = 0.
            while (h > 0 && snap.IsEmpty(ys + h - 1, xs, xs + w - 1)) { h--; }

            // check row that need to expand
            var splits = new List<int>();
            // The last row is never a split candidate, so every split leaves at least one row
            // below it.
            for (int y = ys; y < ys + h - 1; y++)
                if (snap.IsSplit(y, xs, xs + w - 1))
                    splits.Add(y);

            // row embedding
            if (splits.Count() > 0)
            {
                // row splits
                var ws = new List<int>();
                var ys2 = new List<int>();
                // yls is the first source row of the current band and yld its target row; each
                // band's used height comes back through h2 and pushes yld down, so bands stack
                // without gaps even when trimming shrank them.
                int yls = ys, yld = yt, maxw = 0;
                foreach (var y in splits)
                {
                    var w2 = w;
                    var h2 = y - yls + 1;
                    // A band keeps the right rail only when its top row ends, seen from the right,
                    // in a non-output unit or a vertical line.
                    bool _v = _CheckOutputUnitInAndCancelVerticalRight(net, snap, xs, yls, w2, h2, verticalleft, verticalright);
                    _NormalizeLadder(net, snap, xs, yls, xt, yld, ref w2, ref h2, verticalleft, _v);
                    ws.Add(w2);
                    ys2.Add(yld);
                    maxw = Math.Max(maxw, w2);
                    yls = y + 1;
                    yld += h2;
                }
                // Because splits stop one row above the end, at least one row remains here, so a
                // final band always follows the last split.
                if (yls < ys + h)
                {
                    var w2 = w;
                    var h2 = ys + h - yls;
                    bool _v = _CheckOutputUnitInAndCancelVerticalRight(net, snap, xs, yls, w2, h2, verticalleft, verticalright);
                    _NormalizeLadder(net, snap, xs, yls, xt, yld, ref w2, ref h2, verticalleft, _v);
                    ws.Add(w2);
                    ys2.Add(yld);
                    maxw = Math.Max(maxw, w2);
                    yld += h2;
                }
                // The block is as wide as its widest band and as tall as the stacked bands; for
                // example heights 2 and 3 at yt = 4 end at yld = 9, so h = 5.
                w = maxw;
                h = yld - yt;

                // row embedding 
                if (verticalright)
                {
                    // Narrower bands get a horizontal line on their top row from their own right
                    // edge towards the common right edge. The scan from the right stops at the
                    // first unit or vertical line, and when that is an output unit the line ends
                    // just left of it; for example band width 3, w = 6, xt = 0 gives a line on 3
                    // to 5, or 3 to 4 if an output unit sits at column 5.
                    for (int n = 0; n < ws.Count(); n++)
                    {
                        int _w = ws[n];
                        int _y = ys2[n];
                        int rs = xt + _w;
                        int re = xt + w - 1;
                        for (int _x = xt + w - 1; _x >= xt; _x--)
                        {
                            var u = net.GetU(_x, _y);
                            var v1 = net.GetV(_x - 1, _y - 1);
                            var v2 = net.GetV(_x - 1, _y);
                            if (u != null && u.IsOutput) { re = _x - 1; break; }
                            else if (u != null || v1 != null || v2 != null) break;
                        }
                        // No line is drawn for a band already at full width or when the range is
                        // empty.
                        if (_w < w && rs <= re) net.SetH(_y, rs, re);
                    }
                }
                if (verticalleft)
                {
                    // The left rail runs from the block's top row to the top row of the last band;
                    // ys2 is never empty here, since at least one band was added.
                    int _y = ys2.LastOrDefault();
                    net.SetV(xt - 1, yt, _y);
                }
                if (verticalright)
                {
                    int _y = ys2.LastOrDefault();
                    // The right rail sits on the block's last column, the same column the padding
                    // lines above run up to.
                    net.SetV(xt + w - 1, yt, _y);
                }

                return;
            }

            // column embedding
            {
                var xs2 = new List<int>();
                // Column split candidates run from xs to xs + w - 2; the last column is never a
                // split point.
                for (int x = xs; x < xs + w - 1; x++)
                {
                    // check column is element parent
                    bool isparent = false;
                    for (int y = ys; y < ys + h; y++)
                    {
                        var u = snap.GetU(x, y);
                        // A unit ending at column x, read at its top row, with nothing to its
                        // right and no vertical line at x on its row or the row above, ends the
                        // candidate search entirely, so no column from x on is split.
                        if (u != null && x == u.X + u.Width - 1 && y == u.Y
                            && (x + 1 < xs + w ? snap.GetU(x + 1, y) : null) == null
                            && (y - 1 >= ys ? snap.GetV(x, y - 1) : null) == null
                            && (y + 1 < ys + h ? snap.GetV(x, y) : null) == null) { isparent = true; break; }
                    }
                    if (isparent) break;

                    // check upper is flat and lower is vertical
                    bool flat = false;
                    int vs = -1, vd = -1;
                    // flat ends true only when column x holds exactly one run of vertical lines
                    // that stops before the last row; vs is the run's first row and vd the first
                    // row after it. A second run clears flat, and a run reaching the bottom leaves
                    // vd at -1. For example verticals at rows 1 and 2 of rows 0 to 4 give vs = 1,
                    // vd = 3.
                    for (int y = ys; y < ys + h; y++)
                    {
                        if (snap.GetV(x, y) != null)
                        {
                            if (vd >= 0) flat = false;
                            else if (vs < 0) vs = y;
                        }
                        else if (vs >= 0 && vd < 0)
                        {
                            vd = y;
                            flat = true;
                        }
                    }
                    // The column also fails if a unit covering column x or x + 1 has its top row
                    // outside vs to vd, so the vertical run must span every unit on either side of
                    // it.
                    if (flat)
                        for (int y = ys; y < ys + h; y++)
                        {
                            var u1 = snap.GetU(x, y);
                            var u2 = x + 1 < xs + w ? snap.GetU(x + 1, y) : null;
                            if ((u1 != null && (u1.Y < vs || u1.Y > vd)) ||
                                (u2 != null && (u2.Y < vs || u2.Y > vd)))
                            {
                                flat = false; break;
                            }
                        }
                    if (flat) xs2.Add(x);
                }
                if (xs2.Count() > 0)
                {
                    int xls = xs, xld = xt, maxh = 0;
                    foreach (var x in xs2)
                    {
                        var h2 = h;
                        var w2 = x - xls + 1;
                        // Segments are placed left to right at xld; only the first inherits
                        // verticalleft and only the last inherits verticalright, while inner
                        // boundaries get rails on both sides. For example used widths 2 and 4 at
                        // xt = 1 end at xld = 7, so w = 6.
                        _NormalizeLadder(net, snap, xls, ys, xld, yt, ref w2, ref h2, x == xs2[0] ? verticalleft : true, true);
                        maxh = Math.Max(maxh, h2);
                        xls = x + 1;
                        xld += w2;
                    }
                    if (xls < xs + w)
                    {
                        var h2 = h;
                        var w2 = xs + w - xls;
                        _NormalizeLadder(net, snap, xls, ys, xld, yt, ref w2, ref h2, true, verticalright);
                        maxh = Math.Max(maxh, h2);
                        xld += w2;
                    }
                    h = maxh;
                    w = xld - xt;

                    return;
                }
            }

            {
                ILadUnit lp = null;
                // The box is the unit with EAs found first when scanning columns from right to
                // left, and top to bottom within a column.
                for (int _x = xs + w - 1; _x >= xs; _x--)
                {
                    for (int _y = ys; _y < ys + h; _y++)
                    {
                        var u = snap.GetU(_x, _y);
                        if (u != null && u.CountEA > 0)
                        {
                            lp = u;
                            break;
                        }
                    }
                    if (lp != null) break;
                }
                if (lp != null)
                {
                    int yp = -1, yp2 = -1;
                    int yeo = -1;
                    int xpw = 0;
                    // xpw1 and ypy keep the box's source right edge and top row and must be read
                    // before the box is moved below; ct1 and cy1 keep the region size, since w and
                    // h are overwritten.
                    int xpw1 = lp.X + lp.Width, ypy = lp.Y;
                    int ct1 = w, cy1 = h;
                    ILadEA eao = null;
                    // Left-direction EAs are walked in order, yp being the previous one's absolute
                    // row and yp2 the current one's. Each previous EA gets the source rows from
                    // its own row up to the next EA's row, left of the box, laid out without rails
                    // and stacked downward at yeo; a region is formed only when yp < yp2. Rows
                    // above the first EA are not copied.
                    for (int n = 0; n < lp.CountEA; n++)
                    {
                        var ea = lp.GetEA(n);
                        if (ea.Dir == Enum_LadEADirection.Left)
                        {
                            yp = yp2;
                            yp2 = lp.Y + ea.Y;
                            if (yp >= 0 && yp2 >= 0 && yp < yp2 && eao != null)
                            {
                                int ct2 = lp.X - xs, cy2 = yp2 - yp;
                                if (yeo < 0) yeo = yp - ys + yt;
                                _NormalizeLadder(net, snap, xs, yp, xt, yeo, ref ct2, ref cy2, false, false);
                                var uend = net.GetU(xt + ct2 - 1, yeo);
                                // The feed counts one more column when its last cell on its top
                                // row is a vertical line and two more when it is a box-shaped
                                // unit, leaving wire room before the box; xpw keeps the widest
                                // feed, so feeds of 3 and 5 put the box at xt + 5. eao.Y is then
                                // rewritten to the target row of its feed, relative to the box
                                // top.
                                if (net.GetV(xt + ct2 - 1, yeo) != null) ct2 += 1;
                                else if (uend != null && uend.Type?.Shape?.E == Enum_ILadUnitShape.OutputRect) ct2 += 2;
                                xpw = Math.Max(xpw, ct2);
                                eao.Y = yeo - yt;
                                yeo = yeo + cy2;
                            }
                            eao = ea;
                        }
                    }
                    // The last left EA takes every remaining row down to the region's bottom.
                    if (yp2 >= 0 && yp2 < ys + h && eao != null)
                    {
                        int ct2 = lp.X - xs, cy2 = ys + h - yp2;
                        if (yeo < 0) yeo = yp2 - ys + yt;
                        _NormalizeLadder(net, snap, xs, yp2, xt, yeo, ref ct2, ref cy2, false, false);
                        var uend = net.GetU(xt + ct2 - 1, yeo);
                        if (net.GetV(xt + ct2 - 1, yeo) != null) ct2 += 1;
                        else if (uend != null && uend.Type?.Shape?.E == Enum_ILadUnitShape.OutputRect) ct2 += 2;
                        xpw = Math.Max(xpw, ct2);
                        eao.Y = yeo - yt;
                        yeo = yeo + cy2;
                    }
                    // yo is the largest EA row after the rewrite above, so the box needs at least
                    // yo + 1 rows to reach its lowest input.
                    int yo = 0;
                    for (int n = 0; n < lp.CountEA; n++)
                    {
                        var ea = lp.GetEA(n);
                        if (ea.Dir == Enum_LadEADirection.Left)
                            yo = Math.Max(yo, ea.Y);
                    }
                    var tval1 = new List<ILadVal>();
                    var tval2 = new List<ILadVal>();
                    for (int n = 0; n < lp.Count; n++)
                    {
                        var val = lp[n];
                        // Values placed on top add no height; the rest are counted in two groups.
                        if (!val.Type.IsPlaceTop)
                        {
                            switch (val.Type.E)
                            {
                                case Enum_ILadValType.EMPTY:
                                case Enum_ILadValType.NO:
                                case Enum_ILadValType.NC:
                                    tval1.Add(val);
                                    break;
                                default:
                                    tval2.Add(val);
                                    break;
                            }
                        }
                    }
                    lp.X = xt + xpw;
                    lp.Y = yt;
                    lp.Width = 1;
                    lp.Height = yo + 1;
                    // Empty, NO and NC values go three per row below the lowest EA. For example,
                    // yo = 2 with 4 values gives 2 + (3 / 3) + 2 = 5 rows.
                    if (tval1.Count() > 0) lp.Height = Math.Max(lp.Height, yo + (tval1.Count() - 1) / 3 + 2);
                    // Other values also go three per row, counted from the top plus one row: 5
                    // values give (5 - 1) / 3 + 2 = 3 rows.
                    if (tval2.Count() > 0) lp.Height = Math.Max(lp.Height, (tval2.Count() - 1) / 3 + 2);
                    // The box is collapsed to width 1 at (xt + xpw, yt), and its height is the
                    // largest of the EA need and the two value needs.
                    net.Set(lp);

                    // Width covers the widest feed plus the box column; height is the larger of
                    // the stacked feeds and the box.
                    w = xpw + 1;
                    h = Math.Max(yeo - yt, lp.Height);

                    for (int n = 0; n < lp.CountEA; n++)
                    {
                        var ea = lp.GetEA(n);
                        if (ea.Dir == Enum_LadEADirection.Left)
                        {
                            // For each left EA the scan moves left from just before the box until
                            // a placed unit or column 0, and a horizontal line fills the cells
                            // between that point and the box input.
                            int _x = lp.X - 1, _y = lp.Y + ea.Y;
                            while (_x > 0 && _y >= 0 && net.GetU(_x, _y) == null) _x--;
                            if (_x >= 0 && _y >= 0 && _x < lp.X - 1)
                                net.SetH(_y, _x + 1, lp.X - 1);
                        }
                    }
                    // When the snapshot has a unit right of the box's old right edge on its old
                    // top row, the rest of the region is laid out as one row starting at the box's
                    // new right edge. The box is passed as previous, so it is not placed twice,
                    // and as the last box-shaped unit for spacing.
                    if (xpw1 < xs + ct1 && snap.GetU(xpw1, ypy) != null)
                    {
                        var lp1 = lp; var p1 = lp; int p1x = lp.X + lp.Width; int p1y = lp.Y;
                        var ct2 = xs + ct1 - xpw1;
                        var cy2 = cy1;
                        _NormalizeSequenceStructure(net, snap, xpw1, ypy, p1x, p1y, ref ct2, ref cy2, false, verticalright, lp1, p1);
                        w = w + ct2;
                        h = Math.Max(h, cy2);
                    }

                    return;
                }
            }

            {
                _NormalizeSequenceStructure(net, snap, xs, ys, xt, yt, ref w, ref h, verticalleft, verticalright, null, null);
            }
        }
        /// <summary>
        /// The first thing found scanning the band's top row from the right decides: an output unit
        /// gives false, any other unit or a vertical line in the column to its left on this row or
        /// the row above gives true, and an empty row gives false.
        /// </summary>
        protected bool _CheckOutputUnitInAndCancelVerticalRight(ILadNet net, S7LadNetSnap snap, int xs, int ys, int w, int h, bool verticalleft, bool verticalright)
        {
            if (!verticalright) return false;
            for (int x = xs + w - 1; x >= xs; x--)
            {
                var u = snap.GetU(x, ys);
                var v1 = snap.GetV(x - 1, ys - 1);
                var v2 = snap.GetV(x - 1, ys);
                if (u != null && u.IsOutput) return false;
                else if (u != null) return true;
                else if (v1 != null) return true;
                else if (v2 != null) return true;
            }
            return false;
        }
        /// <summary>
        /// Places units in one target row at yt, left to right, taking the topmost unit of each
        /// column. previous and previous_rect are the last placed unit and last box-shaped unit,
        /// and callers may seed them so spacing continues after an earlier box. On return w is the
        /// width used and h the tallest unit, or w = 1 and h = 0 when nothing is placed.
        /// </summary>
        protected void _NormalizeSequenceStructure(ILadNet net, S7LadNetSnap snap, int xs, int ys, int xt, int yt, ref int w, ref int h, bool verticalleft, bool verticalright, ILadUnit previous, ILadUnit previous_rect)
        {
            int maxh = 0;
            // A single row made only of horizontal lines becomes one line across the target width,
            // and w and h are left unchanged.
            if (h == 1 && w > 0)
            {
                bool flat = true;
                for (int x = xs; x < xs + w; x++)
                {
                    if (snap.GetU(x, ys)?.IsHLine != true) flat = false;
                    if (!flat) break;
                }
                if (flat)
                {
                    net.SetH(yt, xt, xt + w - 1);
                    return;
                }
            }
            for (int x = xs; x < xs + w; x++)
            {
                ILadUnit lq = null;
                for (int y = ys; y < ys + h; y++)
                {
                    lq = snap.GetU(x, y);
                    if (lq != null) break;
                }
                // Skipping previous stops a unit wider than one column from being placed again at
                // each column it covers; horizontal lines are not copied, since placement draws
                // its own connecting lines.
                if (lq != null && lq != previous && !lq.IsHLine)
                {
                    if (lq.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                    {
                        if (previous == null)
                        {
                            // A leading box-shaped unit gets one wire cell at xt and starts at xt
                            // + 1.
                            lq.X = xt + 1;
                            lq.Y = yt;
                            net.SetH(yt, xt, xt);
                            net.Set(lq);
                        }
                        else if (previous.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                        {
                            // Consecutive box-shaped units are kept two wire cells apart; a
                            // previous box at X = 3 with width 2 ends at 5, so the next starts at
                            // 7 with a line on 5 and 6.
                            lq.X = previous.X + previous.Width + 2;
                            lq.Y = yt;
                            net.SetH(yt, previous.X + previous.Width, previous.X + previous.Width + 1);
                            net.Set(lq);
                        }
                        else
                        {
                            lq.X = previous.X + previous.Width;
                            lq.Y = yt;
                            // After a non-box unit, a box still keeps two cells from the last box:
                            // if it would start closer, it is moved right and the gap is filled
                            // with a line.
                            if (previous_rect != null && lq.X - (previous_rect.X + previous_rect.Width) < 2)
                            {
                                int x2 = lq.X;
                                lq.X = previous_rect.X + previous_rect.Width + 2;
                                net.SetH(yt, x2, lq.X - 1);
                            }
                            net.Set(lq);
                        }
                    }
                    else
                    {
                        if (previous == null)
                        {
                            lq.X = xt;
                            lq.Y = yt;
                            net.Set(lq);
                        }
                        else
                        {
                            // Non-box units are packed directly after the previous unit with no
                            // gap.
                            lq.X = previous.X + previous.Width;
                            lq.Y = yt;
                            net.Set(lq);
                        }
                    }

                    maxh = Math.Max(maxh, lq.Height);
                    previous = lq;
                    if (lq.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                        previous_rect = lq;
                }
            }
            // With the right rail requested, a trailing box gets one more wire cell after it, and
            // that cell is counted in w.
            if (previous != null && previous.Type.Shape.E == Enum_ILadUnitShape.OutputRect && verticalright)
            {
                net.SetH(previous.Y, previous.X + previous.Width, previous.X + previous.Width);
                w = previous.X + previous.Width + 1 - xt;
                h = maxh;
            }
            else
            {
                w = previous != null ? (previous.X + previous.Width - xt) : 1;
                h = maxh;
            }
        }

        // INotifyPropertyChanged 구현
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property; nothing is raised when there are no
        /// subscribers.
        /// </summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        public void Update()
        {
        }
        /// <summary>
        /// After a unit-add command the selection moves to the cell just right of the new unit,
        /// then the active item is asked through a dispatched call to select itself into view.
        /// </summary>
        public void Update(ILadCmd cmd)
        {
            if (cmd is S7LadCmdUnit)
            {
                var cmd2 = (S7LadCmdUnit)cmd;
                lad.Select.Enter(cmd2.Net, cmd2.NewUnit.X + 1, cmd2.NewUnit.Y);
                MW.DispatcherInvoke(() => { LV.ActivedItem?.SelectIntoView(); });
            }
        }
        public void CmdAddU(ILadUnitType unittype)
        {
            this.CmdAddU(unittype, new List<string>());
        }
        public void CmdAddU(ILadUnitType unittype, IList<string> args)
        {
            this.CmdAddU(unittype, args, false);
        }
        /// <summary>
        /// Does nothing unless the ladder can run a command now and exactly one cell or unit is
        /// selected in a LadNet. The new unit takes the selected unit's position, or the selection
        /// cell when no unit is selected. Argument texts fill the unit's values by index; extra
        /// arguments are ignored and values beyond them keep their text.
        /// </summary>
        public void CmdAddU(ILadUnitType unittype, IList<string> args, bool isrisingedge)
        {
            if (unittype == null) return;
            if (!lad.CanSyncExecute()) return;
            if (lad.Select.E != Enum_ILadSelect.Single) return;
            var net = lad.Select.Net as LadNet; if (net == null) return;

            var unit = LadUnit.Create(net, unittype as LadUnitType);
            var selected = lad.Select.Selected;
            unit.X = selected != null ? selected.X : lad.Select.X;
            unit.Y = selected != null ? selected.Y : lad.Select.Y;
            unit.IsRisingEdge = isrisingedge;
            for (int n = 0; n < unit.Count; n++)
            {
                var val = unit[n];
                if (args != null && n < args.Count)
                    val.Text = args[n];
            }

            var cmd = new S7LadCmdUnit(this, net, unit);
            lad.CmdSync(cmd);

        }
        public void CmdAddUP(ILadUnitType unittype, IList<string> args)
        {
            this.CmdAddU(unittype, args, true);
        }
        public void CmdInsertU(ILadUnitType unittype)
        {
            this.CmdInsertU(unittype, new List<string>());
        }
        public void CmdInsertU(ILadUnitType unittype, IList<string> args)
        {
            this.CmdInsertU(unittype, args, false);
        }
        /// <summary>
        /// Same checks as CmdAddU, but the unit is always placed at the selection cell and an
        /// insert command is issued.
        /// </summary>
        public void CmdInsertU(ILadUnitType unittype, IList<string> args, bool isrisingedge)
        {
            if (unittype == null) return;
            if (!lad.CanSyncExecute()) return;
            if (lad.Select.E != Enum_ILadSelect.Single) return;
            var net = lad.Select.Net as LadNet;
            if (net == null) return;

            var unit = LadUnit.Create(net, unittype as LadUnitType);
            unit.X = lad.Select.X;
            unit.Y = lad.Select.Y;
            unit.IsRisingEdge = isrisingedge;
            for (int n = 0; n < unit.Count; n++)
            {
                var val = unit[n];
                if (args != null && n < args.Count)
                    val.Text = args[n];
            }

            var cmd = new S7LadCmdInsert(this, net, unit);
            lad.CmdSync(cmd);

        }
        public void CmdInsertUP(ILadUnitType unittype, IList<string> args)
        {
            this.CmdInsertU(unittype, args, true);
        }
        /// <summary>
        /// Builds a line command from the selection cell in the given direction; only a selection
        /// without a LadNet stops it.
        /// </summary>
        public void CmdLine(Enum_ILadDirect dir)
        {
            var net = lad.Select.Net as LadNet;
            if (net == null) return;
            var cmd = new S7LadCmdLine(this, net, lad.Select.X, lad.Select.Y, dir);
            lad.CmdSync(cmd);
        }
        public void CmdRemoveColumn(ILadNet net, int x)
        {
            // A net that is not a LadNet is passed to the command as null.
            var cmd = new S7LadCmdRemoveColumn(this, net as LadNet, x);
            lad.CmdSync(cmd);
        }
        public void CmdArg(ILadVal val, string text)
        {
            CmdArg(val, text, null, null);
        }
        /// <summary>
        /// The value's index is found by reference within its parent unit, and nothing happens if
        /// it is not there. The command keeps the old and new text, the new text is recorded as
        /// recent, and the optional start and end actions go to CmdSync with it. The direct cast
        /// throws when the parent is not a LadUnit.
        /// </summary>
        public void CmdArg(ILadVal val, string text, IProgramSyncAction startaction, IProgramSyncAction endaction)
        {
            var unit = (LadUnit)val.Parent;
            if (unit == null) return;
            int n = -1;
            for (int ix = 0; ix < unit.Count; ix++) if (unit[ix] == val) { n = ix; break; }
            if (n < 0) return;
            var cmd = new S7LadCmdArg(this, unit, n, val.Text, text);
            VS.AddRecent(text);
            lad.CmdSync(cmd, startaction, endaction);

        }
        /// <summary>
        /// Only LadUnit clipboard data with a single or multi selection is pasted. The payload is
        /// two version integers, a unit count and that many serialized units, each created in the
        /// target net. The paste area is the inclusive selection rectangle, so X0 = 2 and X1 = 4
        /// give width 3.
        /// </summary>
        public void CmdPaste()
        {
            var data = ClipboardHelper.GetData();
            if (data != null && data.E == Enum_ClipboardDataType.LadUnit)
            {
                var select = Lad.Select;
                if (select.E != Enum_ILadSelect.Single && select.E != Enum_ILadSelect.Multi) return;
                using (BinaryReader reader = data.ToReader())
                {
                    int major = reader.ReadInt32(); // version
                    int minor = reader.ReadInt32();
                    int count = reader.ReadInt32();
                    var dst = select.Net as LadNet;
                    var units = new List<LadUnit>();
                    if (dst != null)
                    {
                        while (count-- > 0)
                        {
                            var net = LadUnit.Create(dst, reader);
                            units.Add(net);
                        }
                        var cmd = new S7LadCmdPaste(this, dst, units, new IntRect(select.X0, select.Y0, select.X1 - select.X0 + 1, select.Y1 - select.Y0 + 1));
                        Lad.CmdSync(cmd);
                    }
                }
            }
        }
    }
}
