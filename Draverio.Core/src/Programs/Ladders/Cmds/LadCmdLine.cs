/*
 * Toggles wire segments on ladder and function-block grids. LadCmdLine toggles one step on a
 * ladder net. FbdCmdLine toggles a run of cells on a function-block net and inserts columns when a
 * vertical run borders a block rectangle. FbdCmdLineEx draws an L-shaped wire as two FbdCmdLine
 * legs plus an optional one-cell stub, run in order as a LadCmdGroup. A cell already holding the
 * matching line loses it, and an empty cell gets one; vertical links for cursor column x go in
 * column x-1.
 */
using Draverio.Common;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;
using Draverio.Core.Programs.Ladders.LadUnits;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdLine : LadCmd
    {
        LadNet net = null;
        int x = 0;
        int y = 0;
        /// <summary>
        /// The step direction also decides where the cursor moves afterwards.
        /// </summary>
        Enum_ILadDirect dir = Enum_ILadDirect.Up;

        public LadCmdLine(LadNet _net, int _x, int _y, Enum_ILadDirect _dir) : base(_net?.Parent) 
        {
            net = _net;
            x = _x;
            y = _y;
            dir = _dir;
        }

        public LadNet Net { get { return net; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }
        public Enum_ILadDirect Dir { get { return dir; } }

        public override ILadCmd Redo()
        {
            if (parent == null)
            {
                return null;
            }
            ILadUnit unit = null;

            LadCmdUnit cmdunit = new LadCmdUnit(net);
            // When App.MC.GXW3Pro is null and one cell is selected, the selection replaces the
            // constructor coordinates.
            if (App.MC.GXW3Pro == null && parent.Select.E == Enum_ILadSelect.Single)
            {
                x = parent.Select.X;
                y = parent.Select.Y;
            }
            switch (dir)
            {
                case Enum_ILadDirect.Left:
                    // Column 0 has nothing to its left. Otherwise the horizontal line at (x-1,y)
                    // is added to an empty cell or removed if present, and any other unit is left
                    // untouched.
                    if (x == 0) { return null; }
                    if ((unit = net.GetU(x-1,y))==null)
                    {
                        cmdunit.LadAdds.Add(new LadH(net)
                        {
                            X = x-1,
                            Y = y
                        });
                    } else if (unit.IsHLine)
                    {
                        cmdunit.LadRemoves.Add((LadUnit)unit);
                    }
                    break;
                case Enum_ILadDirect.Right:
                    // Right toggles the cursor cell itself, so no bound check is made.
                    if ((unit = net.GetU(x, y)) == null)
                    {
                        cmdunit.LadAdds.Add(new LadH(net)
                        {
                            X = x,
                            Y = y
                        });
                    } else if (unit.IsHLine)
                    {
                        cmdunit.LadRemoves.Add((LadUnit)unit);
                    }
                    break;
                case Enum_ILadDirect.Up:
                    // Up first snaps x and y to the origin of any unit under the cursor, so a tall
                    // unit is linked from its top row. The link then toggles at (x-1, y-1), and
                    // column 0 or row 0 yields null.
                    if ((unit = net.GetU(x, y)) != null)
                    {
                        x = unit.X;
                        y = unit.Y;
                    }
                    if (x == 0 || y == 0) { return null; }
                    if ((unit = net.GetV(x-1, y-1))==null)
                    {
                        cmdunit.LadAdds.Add(new LadV(net)
                        {
                            X = x-1,
                            Y = y-1
                        });
                    } else
                    {
                        cmdunit.LadRemoves.Add((LadUnit)unit);
                    }
                    break;
                case Enum_ILadDirect.Down:
                    // Down snaps to the unit's bottom row, Y+Height-1. For example, a unit at Y=2
                    // with Height 3 gives y=4 and toggles the link at (x-1,4).
                    if ((unit = net.GetU(x, y)) != null)
                    {
                        x = unit.X;
                        y = unit.Y + unit.Height - 1;
                    }
                    if (x == 0) { return null; }
                    if ((unit = net.GetV(x-1, y))==null)
                    {
                        cmdunit.LadAdds.Add(new LadV(net)
                        {
                            X = x-1,
                            Y = y
                        });
                    } else
                    {
                        cmdunit.LadRemoves.Add((LadUnit)unit);
                    }
                    break;
                case Enum_ILadDirect.None:
                    break;
                default:
                    break;
            }
            // The cursor moves one cell in dir from the possibly snapped (x,y). Up and Left are
            // skipped when that would go below zero.
            App.MW.DispatcherInvoke(() =>
            {
                switch (dir)
                {
                    case Enum_ILadDirect.Up:
                        if (y-1<0) { break; }
                        parent.Select.Enter(net, x, y - 1);
                        parent.View?.SelectIntoView();
                        break;
                    case Enum_ILadDirect.Down:
                        parent.Select.Enter(net, x, y + 1);
                        parent.View?.SelectIntoView();
                        break;
                    case Enum_ILadDirect.Left:
                        if (x - 1 < 0) { break; }
                        parent.Select.Enter(net, x - 1, y );
                        parent.View?.SelectIntoView();
                        break;
                    case Enum_ILadDirect.Right:
                        parent.Select.Enter(net, x + 1, y);
                        parent.View?.SelectIntoView();
                        break;
                    case Enum_ILadDirect.None:
                        break;
                    default:
                        break;
                }
            });
            // For None, or Left/Right over a non-line unit, the unit command still runs with empty
            // add and remove lists.
            return cmdunit.Redo();
        }

        public override ILadCmd Undo()
        {
            return this;
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(net);
        }
    }

    /// <summary>
    /// Toggles a straight run of length cells on a function-block net, starting from (x, y).
    /// </summary>
    public class FbdCmdLine : LadCmd
    {
        protected FbdNet net = null;
        protected int x = 0;
        protected int y = 0;
        protected int length = 0;
        protected Enum_ILadDirect dir = Enum_ILadDirect.Up;
        /// <summary>
        /// When true, a single-cell selection replaces x and y in Redo. FbdCmdLineEx clears it so
        /// its legs keep the coordinates it computes.
        /// </summary>
        protected bool lockedatselecting = true;

        public FbdCmdLine(FbdNet _net, int _x, int _y, int _length, Enum_ILadDirect _dir) : base(_net.Parent.Lad)
        {
            net = _net;
            x = _x;
            y = _y;
            length = _length;
            dir = _dir;
        }

        public FbdNet Net { get { return net; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }
        public int Length { get { return length; } }
        public Enum_ILadDirect Dir { get { return dir; } }

        public bool LockedAtSelecting { get { return lockedatselecting; } set { lockedatselecting = value; } }

        public override ILadCmd Redo()
        {
            IFbdUnit unit = null;

            FbdCmdUnit cmdunit = new FbdCmdUnit(net);
            ILadCmd cmd = cmdunit;
            bool rectleft = false;
            bool rectright = false;
            if (lockedatselecting && parent.Select.E == Enum_ILadSelect.Single)
            {
                x = parent.Select.X;
                y = parent.Select.Y;
            }
            switch (dir)
            {
                case Enum_ILadDirect.Left:
                    // Left covers columns x-1 down to x-length and stops at column 0. A cell
                    // holding a horizontal line loses it, and every other cell, empty or not, gets
                    // a new FbdH.
                    for (int i = x-1; i >= x - length; i--)
                    {
                        if (i < 0) { break;  }
                        if ((unit = net.GetU(i, y)) == null || !unit.IsHLine)
                        {
                            cmdunit.FbdAdds.Add(new FbdH(net)
                            {
                                X = i,
                                Y = y
                            });
                        } else
                        {
                            cmdunit.FbdRemoves.Add((FbdUnit)unit);
                        }
                    }
                    break;
                case Enum_ILadDirect.Right:
                    // Right covers columns x to x+length-1 in the same way, with no bound check.
                    for (int i = x; i < x + length; i++)
                    {
                        if ((unit = net.GetU(i, y)) == null || !unit.IsHLine)
                        {
                            cmdunit.FbdAdds.Add(new FbdH(net)
                            {
                                X = i,
                                Y = y
                            });
                        } else
                        {
                            cmdunit.FbdRemoves.Add((FbdUnit)unit);
                        }
                    }
                    break;
                case Enum_ILadDirect.Up:
                    // A vertical link needs column x-1, so column 0 yields null.
                    if (x == 0) { return null; }
                    // Up checks rows y down to y-length for rectangles at x-1 or x, but toggles
                    // links only above y. For example, y=5 and length=2 check rows 5, 4 and 3 and
                    // toggle (x-1,4) and (x-1,3).
                    for (int i = y; i >= y - length; i--)
                    {
                        IFbdUnit left = net.GetU(x - 1, i);
                        IFbdUnit right = net.GetU(x, i);
                        if (left != null && left.IsRect) { rectleft = true; }
                        if (right != null && right.IsRect) { rectright = true; }

                        if (i == y) { continue; }
                        if ((unit = net.GetV(x - 1, i))==null)
                        {
                            cmdunit.FbdAdds.Add(new FbdV(net)
                            {
                                X = x-1,
                                Y = i
                            });
                        } else
                        {
                            cmdunit.FbdRemoves.Add((FbdUnit)unit);
                        }
                    }
                    break;
                case Enum_ILadDirect.Down:
                    if (x == 0) { return null; }
                    // Down checks rows y to y+length for rectangles and toggles links at rows y to
                    // y+length-1. For example, y=5 and length=2 toggle rows 5 and 6 and also check
                    // row 7.
                    for (int i = y; i <= y + length; i++)
                    {
                        IFbdUnit left = net.GetU(x - 1, i);
                        IFbdUnit right = net.GetU(x, i);
                        if (left != null && left.IsRect) { rectleft = true; }
                        if (right != null && right.IsRect) { rectright = true; }

                        if (i == y + length) { break; }
                        if ((unit = net.GetV(x - 1, i))==null)
                        {
                            cmdunit.FbdAdds.Add(new FbdV(net)
                            {
                                X = x-1,
                                Y = i
                            });
                        } else
                        {
                            cmdunit.FbdRemoves.Add((FbdUnit)unit);
                        }
                    }
                    break;
                case Enum_ILadDirect.None:
                    break;
                default:
                    break;
            }
            // Only the vertical cases set these flags. Each bordering side adds one column to the
            // insertion at x, and a left rectangle also moves the added links from x-1 to x.
            if (rectleft || rectright)
            {
                LadCmdGroup cmdgroup = new LadCmdGroup(parent);
                int columnlength = 0;

                if (rectleft)
                {
                    columnlength++;
                    foreach (var v in cmdunit.FbdAdds)
                    {
                        v.X++;
                    }
                }
                if (rectright)
                {
                    columnlength++;
                }

                FbdCmdColumn cmdxy = new FbdCmdColumn(net, x, columnlength);

                // The column command runs first so the links are placed into the widened grid.
                cmdgroup.Cmds.Add(cmdxy);
                cmdgroup.Cmds.Add(cmdunit);
                cmd = cmdgroup;
            }
            cmd = cmd.Redo();
            // The cursor starts at (x,y), steps right if a left column was added, then moves
            // length cells in dir to end at the far end of the run.
            App.MW.DispatcherInvoke(() =>
            {
                parent.Select.Enter(net.LadNet, x, y);
                if (rectleft) { parent.Select.Move(Enum_ILadDirect.Right); }
                for (int i = 0; i < length; i++)
                {
                    parent.Select.Move(dir);
                }
                parent.View?.SelectIntoView();
            });
            return cmd;
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Fbd;
            rep.Add(net.LadNet);
        }
    }

    public class FbdCmdLineEx : FbdCmdLine
    {
        /// <summary>
        /// Direction and length of the second leg, which starts where the first leg ends.
        /// </summary>
        protected Enum_ILadDirect dir2 = Enum_ILadDirect.Right;
        protected int length2 = 0;

        public FbdCmdLineEx(FbdNet _net, int _x, int _y, int _length, Enum_ILadDirect _dir, int _length2, Enum_ILadDirect _dir2) : base (_net, _x, _y, _length, _dir)
        {
            dir2 = _dir2;
            length2 = _length2;
        }

        public Enum_ILadDirect Dir2 { get { return dir2; } }
        public int Length2 { get { return length2; } }

        public override ILadCmd Redo()
        {
            // Uses the constructor x and y, not the selection. (x2,y2) is the corner where the
            // legs meet and (xe,ye) is the end of the second leg.
            int xfirst = x;
            int yfirst = y;

            int x2 = xfirst;
            int y2 = yfirst;
            Move(ref x2, ref y2, length, dir);
            
            int xe = x2;
            int ye = y2;
            Move(ref xe, ref ye, length2, dir2);
            
            bool rectleft = false;
            bool rectright = false;
            // Only vertical legs are scanned, over the same cells the vertical child FbdCmdLine
            // checks itself. The flags therefore match the columns that child will insert.
            CheckNearRectangle(xfirst, yfirst, length, dir, ref rectleft, ref rectright);
            CheckNearRectangle(x2, y2, length2, dir2, ref rectleft, ref rectright);
            
            LadCmdGroup cmdgroup = new LadCmdGroup(parent);
            FbdCmdLine cmdline1 = null;
            FbdCmdLine cmdline2 = null;
            FbdCmdLine cmdline3 = null;
            // cmdline1 is the first leg when dir is vertical and the second leg otherwise. It is
            // built from the original coordinates, and the other leg and any stub are shifted to
            // positions in the grid it may widen.
            if (dir == Enum_ILadDirect.Up || dir == Enum_ILadDirect.Down)
            {
                cmdline1 = new FbdCmdLine(net, xfirst, yfirst, length, dir);
                if (dir2 == Enum_ILadDirect.Left)
                {
                    // A left rectangle moves the corner right by one and lengthens the left-going
                    // leg, so it still ends at the original xe. A right rectangle adds a one-cell
                    // stub going right from the start point.
                    if (rectleft)
                    {
                        xfirst++;
                        x2++;
                        length2++;
                    }
                    if (rectright)
                    {
                        cmdline3 = new FbdCmdLine(net, xfirst, yfirst, 1, Enum_ILadDirect.Right);
                    }
                    cmdline2 = new FbdCmdLine(net, x2, y2, length2, dir2);
                } else
                {
                    // Example: x=3, y=1, length=2 Down, length2=3 Right gives corner (3,3) and end
                    // (6,3). A left rectangle makes xfirst=4 and x2=4, so the stub puts a line at
                    // (3,1) and the leg covers columns 4 to 6 of row 3.
                    if (rectleft) {
                        xfirst++;
                        x2++;
                        xe++;
                    }
                    if (rectright)
                    {
                        xe++;
                        length2++;
                    }
                    if (rectleft)
                    {
                        cmdline3 = new FbdCmdLine(net, xfirst, yfirst, 1, Enum_ILadDirect.Left);
                    }
                    cmdline2 = new FbdCmdLine(net, x2, y2, length2, dir2);
                }
            } else
            {
                cmdline1 = new FbdCmdLine(net, x2, y2, length2, dir2);
                if (dir == Enum_ILadDirect.Left)
                {
                    // Both flags move the start right, and a right rectangle also lengthens the
                    // first leg by one. A left rectangle adds a one-cell stub going left from the
                    // end point.
                    if (rectleft)
                    {
                        xfirst++;
                        x2++;
                        xe++;
                    }
                    if (rectright)
                    {
                        xfirst++;
                        length++;
                    }
                    if (rectleft)
                    {
                        cmdline3 = new FbdCmdLine(net, xe, ye, 1, Enum_ILadDirect.Left);
                    }
                    cmdline2 = new FbdCmdLine(net, xfirst, yfirst, length, dir);
                }
                else
                {
                    // A left rectangle shifts the corner and end right and lengthens the first leg
                    // by one. A right rectangle adds a one-cell stub going right from the end
                    // point.
                    if (rectleft)
                    {
                        x2++;
                        xe++;
                        length++;
                    }
                    if (rectright)
                    {
                        cmdline3 = new FbdCmdLine(net, xe, ye, 1, Enum_ILadDirect.Right);
                    }
                    cmdline2 = new FbdCmdLine(net, xfirst, yfirst, length, dir);
                }
            }
            // The children run in the order cmdline1, cmdline2, cmdline3, each using the
            // coordinates computed here.
            if (cmdline1 != null)
            {
                cmdline1.LockedAtSelecting = false;
                cmdgroup.Cmds.Add(cmdline1);
            }

            if (cmdline2 != null)
            {
                cmdline2.LockedAtSelecting = false;
                cmdgroup.Cmds.Add(cmdline2);
            }
            if (cmdline3 != null)
            {
                cmdline3.LockedAtSelecting = false;
                cmdgroup.Cmds.Add(cmdline3);
            }
            return cmdgroup.Redo();
        }

        /// <summary>
        /// Shifts (x,y) by len cells in dir, with Down increasing y and Right increasing x; None
        /// leaves them unchanged.
        /// </summary>
        protected void Move(ref int x, ref int y, int len, Enum_ILadDirect dir)
        {
            switch (dir)
            {
                case Enum_ILadDirect.Down:
                    y=y+len;
                    break;
                case Enum_ILadDirect.Up:
                    y=y-len;
                    break;
                case Enum_ILadDirect.Right:
                    x=x+len;
                    break;
                case Enum_ILadDirect.Left:
                    x=x-len;
                    break;
                case Enum_ILadDirect.None:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the flags for Up and Down runs over the same inclusive row range FbdCmdLine.Redo
        /// checks, and never clears them. Horizontal directions leave the flags as they are.
        /// </summary>
        protected void CheckNearRectangle(int x, int y, int len, Enum_ILadDirect dir, ref bool rectleft, ref bool rectright)
        {
            switch (dir)
            {
                case Enum_ILadDirect.Up:
                    for (int i = y; i >= y - len; i--)
                    {
                        IFbdUnit left = net.GetU(x - 1, i);
                        IFbdUnit right = net.GetU(x, i);
                        if (left != null && left.IsRect) { rectleft = true; }
                        if (right != null && right.IsRect) { rectright = true; }
                    }
                    break;
                case Enum_ILadDirect.Down:
                    for (int i = y; i <= y + len; i++)
                    {
                        IFbdUnit left = net.GetU(x - 1, i);
                        IFbdUnit right = net.GetU(x, i);
                        if (left != null && left.IsRect) { rectleft = true; }
                        if (right != null && right.IsRect) { rectright = true; }
                    }
                    break;
            }
        }
    }
}
