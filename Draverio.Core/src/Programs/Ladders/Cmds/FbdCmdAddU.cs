/*
 * Places a function-block unit into an FBD net at a requested cell and reshapes the grid around it
 * so its values line up with existing wiring. Redo runs a fixed sequence. It removes any unit
 * already at the cell and strips loose horizontal lines beside it. It then bounds the usable
 * columns by accepting shooters or blocking knockers on each side, inserting columns or rows when
 * the unit does not fit. Finally it walks down the rows giving each remaining left and right value
 * a row offset and drawing lines to shooters that accept them. Each step is a sub-command that is
 * executed at once and collected in the LadCmdGroup that Redo returns, and Redo writes the
 * adjusted position back into x and y as it goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using System.Collections;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class FbdCmdAddU : FbdCmdU
    {
        private FbdUnitType unittype;
        /// <summary>
        /// The unit being placed; Redo sets its X, Y, Height and the Y offsets of its values before
        /// adding it to the net.
        /// </summary>
        private FbdUnit unitadd;
        /// <summary>
        /// Target column and row. Redo overwrites both: y moves to the anchor row of a replaced
        /// unit or down past inserted rows, and x is clamped into the free span, so a repeated Redo
        /// starts from the adjusted cell.
        /// </summary>
        private int x;
        private int y;
        
        /// <summary>
        /// Passes null arguments, so SetArguments receives null for the freshly created unit.
        /// </summary>
        public FbdCmdAddU(FbdNet _net, FbdUnitType _unittype, int _x, int _y)
            : this(_net, _unittype, _x, _y, null)
        {
        }
        /// <summary>
        /// Builds a new unit of the given type for the net and applies the argument strings to it
        /// before anything is placed.
        /// </summary>
        public FbdCmdAddU(FbdNet _net, FbdUnitType _unittype, int _x, int _y, IList<string> _args)
            : base(_net)
        {
            this.unittype = _unittype;
            this.unitadd = FbdUnit.Create(net, unittype);
            this.x = _x;
            this.y = _y;
            SetArguments(unitadd, _args);
        }
        /// <summary>
        /// Reuses an already built unit, as FbdCmdInsertU does, and takes its type from it; no
        /// arguments are applied.
        /// </summary>
        public FbdCmdAddU(FbdNet _net, FbdUnit _unitadd, int _x, int _y)
            : base(_net)
        {
            this.unitadd = _unitadd;
            this.unittype = unitadd.Type;
            this.x = _x;
            this.y = _y;
        }
        /// <summary>
        /// Each sub-command is executed immediately with Redo and its returned command is stored in
        /// the group, so every later step sees a grid that already reflects the earlier ones.
        /// </summary>
        public override ILadCmd Redo()
        {
            LadCmdGroup cmdg;
            IFbdVal vleft, vup;
            IFbdShooter shtleft, shtup;
            IFbdKnocker ack, ackleft, ackup;
            int left, right;
            List<IFbdUnit> upleftun, upvallun; 
            FbdUnit before;
            cmdg = new LadCmdGroup(parent);
            // When replacing, the occupant is removed first and y is re-anchored to the row of its
            // value 0 if placed, otherwise value 1, otherwise its top row; e.g. an occupant at Y=4
            // whose value 0 has offset 2 gives y=6.
            before = net.GetU(x, y) as FbdUnit;
            if (before != null)
            {
                FbdCmdUnit cu1;
                cu1 = new FbdCmdUnit(net);
                cu1.FbdRemoves.Add(before);
                cmdg.Cmds.Add(cu1.Redo());
                if (before.Count > 0 && before[0].Y >= 0)
                {
                    y = before.Y + before[0].Y;
                }
                else if (before.Count > 1 && before[1].Y >= 0)
                {
                    y = before.Y + before[1].Y;
                }
                else
                {
                    y = before.Y;
                }
            }
            // Value 1 serves as the left-side anchor and value 0 as the right-side anchor; a
            // negative Y offset marks a value as not placed, so it is dropped from anchoring.
            vleft = unitadd[1];
            vup = unitadd[0];
            if (vleft != null && vleft.Y < 0)
                vleft = null;
            if (vup != null && vup.Y < 0)
                vup = null;
            if (vleft != null)
            {
                FbdCmdUnit cu1;
                cu1 = new FbdCmdUnit(net);
                // Walks leftward from x-1 removing horizontal-line units on row y and stops at the
                // first cell that is not a plain line or has a vertical above it or at it, so only
                // a contiguous run of bare wiring is cleared.
                for (int i = x - 1; i >= 0; i--)
                {
                    FbdUnit un1 = net.GetU(i, y) as FbdUnit;
                    FbdUnit un2 = net.GetV(i, y - 1) as FbdUnit;
                    FbdUnit un3 = net.GetV(i, y) as FbdUnit;
                    if (un1 != null && un2 == null && un3 == null && un1.IsHLine)
                    {
                        cu1.FbdRemoves.Add(un1);
                    }
                    else
                    {
                        break;
                    }
                }
                cmdg.Cmds.Add(cu1.Redo());
            }
            if (vup != null)
            {
                FbdCmdUnit cu1;
                cu1 = new FbdCmdUnit(net);
                // Mirror of the left scan running toward the net's right edge; here verticals are
                // checked one column to the left of each cell, at i-1, rather than at i.
                for (int i = x + 1; i < net.Width; i++)
                {
                    FbdUnit un1 = net.GetU(i, y) as FbdUnit;
                    FbdUnit un2 = net.GetV(i - 1, y - 1) as FbdUnit;
                    FbdUnit un3 = net.GetV(i - 1, y) as FbdUnit;
                    if (un1 != null && un2 == null && un3 == null && un1.IsHLine)
                    {
                        cu1.FbdRemoves.Add(un1);
                    }
                    else
                    {
                        break;
                    }
                }
                cmdg.Cmds.Add(cu1.Redo());
            }
            shtleft = null;
            shtup = null;
            ackleft = null;
            ackup = null;
            // Looks for a shooter on each anchored side; one that does not accept is discarded,
            // and only a side without a usable shooter falls back to a knocker probe.
            if (vleft != null)
            {
                shtleft = net.Shooter(x - 1, y, Enum_FbdDirection.Left);
            }
            if (vup != null)
            {
                shtup = net.Shooter(x, y, Enum_FbdDirection.Right);
            }
            if (shtleft != null && !shtleft.IsAccepted)
                shtleft = null;
            if (shtup !=null && !shtup.IsAccepted)
                shtup = null;
            if (shtleft == null)
            {
                ackleft = net.Knocker(x + 1, x + 1, y, y, Enum_FbdDirection.Left);
            }
            if (shtup == null)
            {
                ackup = net.Knocker(x - 1, x - 1, y, y, Enum_FbdDirection.Right);
            }
            // left and right bound the columns the unit may occupy; they start at column 1 and the
            // last column and are tightened by the shooters or knockers below.
            left = 1;
            right = net.Width - 1;
            upleftun = new List<IFbdUnit>();
            upvallun = new List<IFbdUnit>();
            // A vertical above or at the shooter's cell forces left to shtleft.X+2; otherwise a
            // unit there sets left to shtleft.X or shtleft.X+1 via GetLeftDistance. That unit is
            // recorded in upleftun so the row scan later accepts it without rechecking.
            if (shtleft != null)
            {
                IFbdUnit uphV = net.GetV(shtleft.X, shtleft.Y - 1);
                IFbdUnit vall = net.GetV(shtleft.X, shtleft.Y);
                IFbdUnit leftall = net.GetU(shtleft.X, shtleft.Y);
                if (leftall != null)
                {
                    upleftun.Add(leftall);
                }
                if (uphV != null || vall != null)
                {
                    left = shtleft.X + 2;
                }
                else if (leftall != null)
                {
                    left = shtleft.X + GetLeftDistance(leftall);
                }
            }
            // Right-side mirror using the cell after the shooter; with no vertical there and a
            // unit at it, right becomes shtup.X+1 or shtup.X depending on GetRightDistance.
            if (shtup != null)
            {
                IFbdUnit upnext = net.GetV(shtup.X + 1, shtup.Y - 1);
                IFbdUnit vupall = net.GetV(shtup.X + 1, shtup.Y);
                IFbdUnit upall = net.GetU(shtup.X + 1, shtup.Y);
                if (upall != null)
                {
                    upvallun.Add(upall);
                }
                if (upnext != null || vupall != null)
                {
                    right = shtup.X - 1;
                }
                else if (upall != null)
                {
                    right = shtup.X - GetRightDistance(upall) + 1;
                }
            }
            // The knocker's kind sets the margin kept from it, 3, 2 or 1 columns; kinds not listed
            // leave the bound unchanged.
            if (ackleft != null)
            {
                switch (ackleft.E)
                {
                    case Enum_IFbdKnocker.LeftValue:
                        left = ackleft.X + 3;
                        break;
                    case Enum_IFbdKnocker.RightVerticalLine:
                        left = ackleft.X + 2;
                        break;
                    case Enum_IFbdKnocker.RightValue:
                        left = ackleft.X + 1;
                        break;
                }
            }
            if (ackup != null)
            {
                switch (ackup.E)
                {
                    case Enum_IFbdKnocker.LeftValue:
                        right = ackup.X - 3;
                        break;
                    case Enum_IFbdKnocker.LeftVerticalLine:
                        right = ackup.X - 2;
                        break;
                    case Enum_IFbdKnocker.OutOfRange:
                        right = ackup.X - 1;
                        break;
                }
            }
            // If the span is narrower than the unit, columns are inserted at x and right is
            // widened to fit exactly; e.g. left=3, right=5, Width=5 gives a span of 3, inserts 2
            // columns and sets right=7.
            if (right - left + 1 < unitadd.Width)
            {
                FbdCmdColumn cc;
                cc = new FbdCmdColumn(net, x, unitadd.Width - (right - left + 1));
                cmdg.Cmds.Add(cc.Redo());
                right = left + unitadd.Width - 1;
            }
            // Clamps x so columns x..x+Width-1 lie inside left..right; e.g. left=3, right=7,
            // Width=5 and x=1 gives x=3.
            x = Math.Max(x, left);
            x = Math.Min(x, right - unitadd.Width + 1);
            // The anchor row gets horizontal lines from each accepting shooter up to the unit's
            // edge.
            if (shtleft != null)
            {
                LineLeft(cmdg, shtleft, y);
            }
            if (shtup != null)
            {
                LineRight(cmdg, shtup, y);
            }
            // Probes downward under the unit's columns; if the obstacle reaches the unit's top row
            // (y minus value 1's offset), rows are inserted at y to clear it. E.g. y=5, offset 2,
            // obstacle at row 4: i=4-3+1=2 rows and y becomes 7.
            ack = net.Knocker(x, x + unitadd.Width - 1, y, y, Enum_FbdDirection.Down);
            if (vleft != null && ack.Y >= y - vleft.Y)
            {
                int i;
                FbdCmdRow cr;
                i = ack.Y - (y - vleft.Y) + 1;
                cr = new FbdCmdRow(net, y, i);
                cmdg.Cmds.Add(cr.Redo());
                y += i;
            }
            {
                int maxy;
                int i, j, o, q;
                // Assigns rows to the remaining values: i and j walk the value list from index 1
                // picking the next left and right values, and maxy scans down from the anchor row
                // until all are placed, the net ends, or a row is blocked.
                maxy = y;
                i = 1;
                j = 1;
                GetNextInput(ref i, out vleft);
                GetNextOutput(ref j, out vup);
                for (; maxy < net.Height && (i < unitadd.Count || j < unitadd.Count); maxy++)
                {
                    bool flprog;
                    bool flleft;
                    bool flup;
                    bool flcontleft;
                    bool flcontup;
                    flprog = false;
                    flleft = false;
                    flup = false;
                    flcontleft = true;
                    flcontup = true;
                    // Line Entry
                    if (maxy == y)
                    {
                        if (unitadd[0] != null && unitadd[0].Y >= 0)
                        {
                            flup = true;
                        }
                        if (unitadd[1] != null && unitadd[1].Y >= 0)
                        {
                            flleft = true;
                        }
                    }
                    if (flleft && flup)
                    {
                        continue;
                    }
                    // Line Check (Existance)
                    {
                        // Any unit inside the unit's own columns, or any vertical from column x-1
                        // through them, on this row stops the scan; the remaining values then get
                        // new rows at maxy.
                        for (o = x - 1; o < x + unitadd.Width; o++)
                        {
                            IFbdUnit unu;
                            IFbdUnit unv;
                            unu = o >= x ? net.GetU(o, maxy) : null;
                            unv = net.GetV(o, maxy);
                            if (unu != null)
                            {
                                flprog = true;
                            }
                            if (unv != null)
                            {
                                flprog = true;
                            }
                        }
                        if (flprog)
                        {
                            break;
                        }
                    }
                    { // Line Check (Left)
                        // Checks the two cells to the left. A unit reaching into column x with a
                        // value at the next cell blocks the row. A unit already in upleftun is
                        // accepted. A new one is accepted only if the pending left value and its
                        // value 0 can both route, value 0 is placed and unrouted, and the gap is
                        // at least GetLeftDistance. flcontleft stays true only when nothing there
                        // touches or faces the unit.
                        for (o = x - 1; o >= x - 2; o--)
                        {
                            IFbdUnit unu;
                            IFbdVal valu;
                            unu = net.GetU(o, maxy);
                            if (unu != null)
                            {
                                flcontleft &= (unu.X + unu.Width < x);
                                if (!unu.IsHLine)
                                {
                                    valu = unu.GetValue(o + 1, maxy);
                                    flcontleft &= (valu == null);
                                    if ((flprog |= (unu.X + unu.Width >= x && valu != null)) == true)
                                        continue;
                                    if (upleftun.Contains(unu))
                                        break;
                                    if ((flprog |= vleft == null) == true)
                                        break;
                                    if ((flprog |= !vleft.CanRoute) == true)
                                        break;
                                    if ((flprog |= ((IQList<IFbdVal>)unu)[0] == null) == true)
                                        break;
                                    if ((flprog |= ((IQList<IFbdVal>)unu)[0].Y < 0) == true)
                                        break;
                                    if ((flprog |= !((IQList<IFbdVal>)unu)[0].CanRoute) == true)
                                        break;
                                    if ((flprog |= ((IQList<IFbdVal>)unu)[0].HasRoute) == true)
                                        break;
                                    if ((flprog |= (x - (unu.X + unu.Width)) < GetLeftDistance(unu, i)) == true)
                                        break;
                                    upleftun.Add(unu);
                                }
                            }
                        }
                        if (flprog)
                        {
                            break;
                        }
                    }
                    { // Line Check (Right)
                        // Right-hand mirror over the two cells after the unit, using each
                        // neighbour's value 1 and GetRightDistance and recording accepted units in
                        // upvallun.
                        for (o = x + unitadd.Width; o < x + unitadd.Width + 2; o++)
                        {
                            IFbdUnit unu;
                            IFbdVal valu;
                            unu = net.GetU(o, maxy);
                            if (unu != null)
                            {
                                flcontup &= (x + unitadd.Width <= unu.X);
                                if (!unu.IsHLine)
                                {
                                    valu = unu.GetValue(o - 1, maxy);
                                    flcontup &= (valu == null);
                                    if ((flprog |= (x + unitadd.Width >= unu.X && valu != null)) == true)
                                        continue;
                                    if (upvallun.Contains(unu))
                                        break;
                                    if ((flprog |= vup == null) == true)
                                        break;
                                    if ((flprog |= !vup.CanRoute) == true)
                                        break;
                                    if ((flprog |= ((IQList<IFbdVal>)unu)[1] == null) == true)
                                        break;
                                    if ((flprog |= ((IQList<IFbdVal>)unu)[1].Y < 0) == true)
                                        break;
                                    if ((flprog |= !((IQList<IFbdVal>)unu)[1].CanRoute) == true)
                                        break;
                                    if ((flprog |= ((IQList<IFbdVal>)unu)[1].HasRoute) == true)
                                        break;
                                    if ((flprog |= (unu.X - (x + unitadd.Width)) < GetRightDistance(unu, j)) == true)
                                        break;
                                    upvallun.Add(unu);
                                }
                            }
                        }
                        if (flprog)
                        {
                            break;
                        }
                    }
                    // Where a shooter on this row accepts and the pending value can route, the
                    // value's offset becomes the anchor offset plus the distance below the anchor
                    // row (e.g. anchor offset 1 and maxy=y+2 give 3), a line is drawn, and the
                    // next value is fetched.
                    shtleft = net.Shooter(x - 1, maxy, Enum_FbdDirection.Left);
                    shtup = net.Shooter(x + unitadd.Width - 1, maxy, Enum_FbdDirection.Right);
                    if (!flleft && shtleft != null && shtleft.IsAccepted && vleft != null && vleft.CanRoute)
                    {
                        flleft = true;
                        vleft.Y = Math.Max(0, unitadd[1].Y) + (maxy - y);
                        LineLeft(cmdg, shtleft, maxy);
                        GetNextInput(ref i, out vleft);
                    }
                    if (!flup && shtup != null && shtup.IsAccepted && vup != null && vup.CanRoute)
                    {
                        flup = true;
                        vup.Y = Math.Max(0, unitadd[0].Y) + (maxy - y);
                        LineRight(cmdg, shtup, maxy);
                        GetNextOutput(ref j, out vup);
                    }
                    // With free space but no accepting shooter, a routable value whose shooter
                    // lies beyond column 0 waits for a later row; the continue also skips the
                    // right side for this row. Otherwise the value is placed here without a line.
                    if (!flleft & flcontleft && vleft != null)
                    {
                        if (vleft.CanRoute && shtleft != null && shtleft.X > 0)
                            continue;
                        flleft = true;
                        vleft.Y = Math.Max(0, unitadd[1].Y) + (maxy - y);
                        GetNextInput(ref i, out vleft);
                    }
                    if (!flup & flcontup && vup != null)
                    {
                        flup = true;
                        vup.Y = Math.Max(0, unitadd[0].Y) + (maxy - y);
                        GetNextOutput(ref j, out vup);
                    }
                }
                // o and q count the left and right values still unplaced; when y has run past the
                // net's height the counts also include the anchors, and the replay restarts from
                // indexes 1 and 0.
                o = 0;
                q = 0;
                {
                    int ii;
                    int jj;
                    IFbdVal vleftcur, vupcur;
                    ii = i;
                    jj = j;
                    vleftcur = vleft;
                    vupcur = vup;
                    while (i < unitadd.Count)
                    {
                        o++;
                        GetNextInput(ref i, out vleft);
                    }
                    while (j < unitadd.Count)
                    {
                        q++;
                        GetNextOutput(ref j, out vup);
                    }
                    if (y >= net.Height)
                    {
                        o++;
                        q++;
                        ii = 1;
                        jj = 0;
                        vleftcur = unitadd[1];
                        vupcur = unitadd[0];
                    }
                    // Inserts rows at maxy for the larger count, then replays from the saved
                    // position, giving pending values consecutive offsets; e.g. two left values
                    // get base+(maxy-y) and base+(maxy-y)+1.
                    if (o > 0 || q > 0)
                    {
                        FbdCmdRow cmdrow;
                        cmdrow = new FbdCmdRow(net, maxy, Math.Max(o, q));
                        cmdg.Cmds.Add(cmdrow.Redo());
                        i = ii;
                        j = jj;
                        vleft = vleftcur;
                        vup = vupcur;
                        o = 0;
                        q = 0;
                        while (i < unitadd.Count && vleft != null)
                        {
                            vleft.Y = Math.Max(0, unitadd[1].Y) + (maxy - y) + o++;
                            GetNextInput(ref i, out vleft);
                        }
                        while (j < unitadd.Count && vup != null)
                        {
                            vup.Y = Math.Max(0, unitadd[0].Y) + (maxy - y) + q++;
                            GetNextOutput(ref j, out vup);
                        }
                    }
                }
            }
            {
                // Height becomes one more than the largest value offset, e.g. offsets 0, 1 and 3
                // give Height 4; since maxy starts at 0, Height is at least 1.
                int maxy = 0;
                int i;
                for (i = 0; i < unitadd.Count; i++)
                {
                    IFbdVal val;
                    val = unitadd[i];
                    maxy = Math.Max(maxy, val.Y);
                }
                unitadd.Height = maxy + 1;
            }
            {
                FbdCmdUnit cu1;
                cu1 = new FbdCmdUnit(net);
                // The top row is y minus the anchor value's offset (value 0 first, then value 1),
                // so that value lands on row y; e.g. y=7 with offset 2 gives Y=5.
                unitadd.X = x;
                unitadd.Y = y;
                if (unitadd[0] != null && unitadd[0].Y >= 0)
                {
                    unitadd.Y -= unitadd[0].Y;
                }
                else if (unitadd[1] != null && unitadd[1].Y >= 0)
                {
                    unitadd.Y -= unitadd[1].Y;
                }
                cu1.FbdAdds.Add(unitadd);
                cmdg.Cmds.Add(cu1.Redo());
            }
            return cmdg;
        }
        /// <summary>
        /// Adds one horizontal-line unit per column strictly between the shooter and x as one
        /// sub-command executed at once; the command is empty when the shooter sits at x-1.
        /// </summary>
        protected void LineLeft(LadCmdGroup cmdg, IFbdShooter s, int y)
        {
            FbdCmdUnit cu;
            cu = new FbdCmdUnit(net);
            for(int i = s.X + 1; i < x; i++)
            {
                FbdUnit u = new FbdH(net);
                u.X = i;
                u.Y = y;
                cu.FbdAdds.Add(u);
            }
            cmdg.Cmds.Add(cu.Redo());
        }
        /// <summary>
        /// Fills from just past the unit's right edge through the shooter's column inclusive,
        /// unlike LineLeft, which stops short of its shooter.
        /// </summary>
        protected void LineRight(LadCmdGroup cmdg, IFbdShooter s, int y)
        {
            FbdCmdUnit cu;
            cu = new FbdCmdUnit(net);
            for (int i = x + unitadd.Width; i <= s.X; i++)
            {
                FbdUnit u = new FbdH(net);
                u.X = i;
                u.Y = y;
                cu.FbdAdds.Add(u);
            }
            cmdg.Cmds.Add(cu.Redo());
        }
        /// <summary>
        /// Advances i past the current index to the next value that exists and is a left value; at
        /// the end v is null, i equals Count and false is returned, which ends the callers' loops.
        /// </summary>
        protected bool GetNextInput(ref int i, out IFbdVal v)
        {
            while (++i < unitadd.Count)
            {
                v = unitadd[i];
                if (v != null && v.IsLeft)
                {
                    return true;
                }
            }
            v = null;
            return false;
        }
        /// <summary>
        /// Same scan, selecting right values.
        /// </summary>
        protected bool GetNextOutput(ref int i, out IFbdVal v)
        {
            while (++i < unitadd.Count)
            {
                v = unitadd[i];
                if (v != null && v.IsRight)
                {
                    return true;
                }
            }
            v = null;
            return false;
        }
        protected int GetLeftDistance(IFbdUnit that)
        {
            return GetLeftDistance(that, 1);
        }
        /// <summary>
        /// Returns 1 when an extra column is wanted between the neighbour and the new unit, which
        /// happens only if the new unit has left values after index i0 and the neighbour has right
        /// values from index 2 on; otherwise it returns 0.
        /// </summary>
        protected int GetLeftDistance(IFbdUnit that, int i0)
        {
            int count1;
            int count2;
            count1 = 0;
            count2 = 0;
            for (int i = i0 + 1; i < unitadd.Count; i++)
            {
                count1 += unitadd[i] != null && unitadd[i].IsLeft ? 1 : 0;
            }
            for (int i = 2; i < that.Count; i++)
            {
                count2 += ((IQList<IFbdVal>)that)[i] != null && ((IQList<IFbdVal>)that)[i].IsRight ? 1 : 0;
            }
            if (count1 == 0 || count2 == 0)
                return 0;
            return 1;
        }
        protected int GetRightDistance(IFbdUnit that)
        {
            return GetRightDistance(that, 1);
        }
        /// <summary>
        /// Mirror that counts the new unit's right values after i0 against the neighbour's left
        /// values from index 2.
        /// </summary>
        protected int GetRightDistance(IFbdUnit that, int i0)
        {
            int count1;
            int count2;
            count1 = 0;
            count2 = 0;
            for (int i = i0 + 1; i < unitadd.Count; i++)
            {
                count1 += unitadd[i] != null && unitadd[i].IsRight ? 1 : 0;
            }
            for (int i = 2; i < that.Count; i++)
            {
                count2 += ((IQList<IFbdVal>)that)[i] != null && ((IQList<IFbdVal>)that)[i].IsLeft ? 1 : 0;
            }
            if (count1 == 0 || count2 == 0)
                return 0;
            return 1;
        }
    }
}
