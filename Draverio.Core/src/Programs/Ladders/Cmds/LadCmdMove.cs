/*
 * Moves the ladder unit at (x, y) one cell in a direction, together with the units connected to
 * it. Redo builds three child commands in a group: a LadCmdU that removes units lying in the way,
 * a LadCmdM that shifts the collected units, and a LadCmdU that adds new line pieces so the
 * connections stay joined. The collection works as a growing worklist, and tick stamps on each
 * unit's Tick0 keep any unit from being queued twice. A LadCmdRow is put at the front of the group
 * when a unit on the last row moves down. If any unit is at the left or top edge and the move goes
 * past it, the group never runs.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdMove : LadCmd
    {
        private LadNet net;
        private int x;
        private int y;
        /// <summary>
        /// Only Left, Right, Up and Down are handled. Any other value leaves both offsets at zero.
        /// </summary>
        private Enum_ILadDirect dir;

        /// <summary>
        /// These are stamps from MC.CreateTick. tick marks units queued to move, tickoccupied marks
        /// units queued for removal, and ticklink marks verticals whose link has already been
        /// added.
        /// </summary>
        private int tick;
        private int tickoccupied;
        private int ticklink;

        /// <summary>
        /// Collects units to remove. It is the first of the remove, move and add commands placed in
        /// the group.
        /// </summary>
        private LadCmdU cmdr;

        private LadCmdM cmdm;

        private LadCmdU cmdu;

        /// <summary>
        /// The constructor only stores its arguments. All analysis happens in Redo.
        /// </summary>
        public LadCmdMove(LadNet _net, int _x, int _y, Enum_ILadDirect _dir) : base(_net.Parent)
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

        /// <summary>
        /// Each call rebuilds the three child commands and the tick stamps from the current state
        /// of the net, then runs them as a group.
        /// </summary>
        public override ILadCmd Redo()
        {
            cmdr = new LadCmdU(net);
            cmdm = new LadCmdM(net);
            cmdu = new LadCmdU(net);

            LadCmdGroup cmd = new LadCmdGroup(Parent);
            // Exactly one offset becomes ±1. Left and Up are negative, so moving Up lowers Y by 1.
            switch (dir)
            {
            case Enum_ILadDirect.Left: cmdm.DX = -1; break;
            case Enum_ILadDirect.Right: cmdm.DX = +1; break;
            case Enum_ILadDirect.Up: cmdm.DY = -1; break;
            case Enum_ILadDirect.Down: cmdm.DY = +1; break;
            }
            cmd.Cmds.Add(cmdr);
            cmd.Cmds.Add(cmdm);
            cmd.Cmds.Add(cmdu);

            tick = MC.CreateTick();
            tickoccupied = MC.CreateTick();
            ticklink = MC.CreateTick();
            // If the cell is empty, Moves stays empty and no neighbour is ever collected.
            if (net.GetU(x, y) != null)
            {
                var u = (LadUnit)net.GetU(x, y);
                u.Tick0 = tick;
                cmdm.Moves.Add(u);
            }

            // Count() is checked again on every pass, so units appended inside the loop are
            // processed too. This pulls in everything connected, transitively.
            for (int i = 0; i < cmdm.Moves.Count(); i++)
            {
                LadUnit u = cmdm.Moves[i];
                // A vertical line only drags neighbours for horizontal moves. For Up or Down it
                // adds nothing further.
                if (u.IsVLine)
                {
                    if (dir == Enum_ILadDirect.Left || dir == Enum_ILadDirect.Right)
                    {
                        // For Right it checks cells X+1 on rows Y and Y+1, and for Left it checks
                        // cells X on those rows. It also checks the verticals directly above and
                        // below in the same column, so a chain of stacked verticals moves as one.
                        LadUnit u0 = (LadUnit)net.GetU(u.X + 1, u.Y);
                        LadUnit u1 = (LadUnit)net.GetU(u.X + 1, u.Y + 1);
                        LadUnit v0 = (LadUnit)net.GetV(u.X, u.Y - 1);
                        LadUnit v1 = (LadUnit)net.GetV(u.X, u.Y + 1);
                        if (dir == Enum_ILadDirect.Left)
                        {
                            u0 = (LadUnit)net.GetU(u.X, u.Y);
                            u1 = (LadUnit)net.GetU(u.X, u.Y + 1);
                        }
                        // Horizontal lines are not dragged along. They stay in place and are later
                        // removed or re-linked by the cover and link phases.
                        if (u0 != null && !u0.IsHLine && u0.Tick0 != tick)
                        {
                            u0.Tick0 = tick;
                            cmdm.Moves.Add(u0);
                        }
                        if (u1 != null && !u1.IsHLine && u1.Tick0 != tick)
                        {
                            u1.Tick0 = tick;
                            cmdm.Moves.Add(u1);
                        }
                        if (v0 != null && v0.Tick0 != tick)
                        {
                            v0.Tick0 = tick;
                            cmdm.Moves.Add(v0);
                        }
                        if (v1 != null && v1.Tick0 != tick)
                        {
                            v1.Tick0 = tick;
                            cmdm.Moves.Add(v1);
                        }
                        // When MC.S7Pro is set, rows Y through Y+Height inclusive are also
                        // scanned, at column X+2 for Right or X-1 for Left.
                        if (MC.S7Pro != null)
                        {
                            for (int j = u.Y; j <= u.Y + u.Height; j++)
                            {
                                LadUnit ux = (LadUnit)net.GetU(u.X + 2, j);
                                if (dir == Enum_ILadDirect.Left)
                                {
                                    ux = (LadUnit)net.GetU(u.X - 1, j);
                                }
                                if (ux != null && ux.Tick0 != tick)
                                {
                                    ux.Tick0 = tick;
                                    cmdm.Moves.Add(ux);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (dir == Enum_ILadDirect.Left || dir == Enum_ILadDirect.Right)
                    {
                        // For Right it checks the cell just past the unit's right edge, plus the
                        // verticals on its last column. For example, X=3, Width=2 gives GetU(5,Y),
                        // GetV(4,Y-1) and GetV(4,Y). For Left it uses column X-1 for all three.
                        LadUnit u0 = (LadUnit)net.GetU(u.X + u.Width, u.Y);
                        LadUnit v0 = (LadUnit)net.GetV(u.X + u.Width - 1, u.Y - 1);
                        LadUnit v1 = (LadUnit)net.GetV(u.X + u.Width - 1, u.Y);
                        if (dir == Enum_ILadDirect.Left)
                        {
                            u0 = (LadUnit)net.GetU(u.X - 1, u.Y);
                            v0 = (LadUnit)net.GetV(u.X - 1, u.Y - 1);
                            v1 = (LadUnit)net.GetV(u.X - 1, u.Y);
                        }
                        if (u0 != null && !u0.IsHLine && u0.Tick0 != tick)
                        {
                            u0.Tick0 = tick;
                            cmdm.Moves.Add(u0);
                        }
                        if (v0 != null && v0.Tick0 != tick)
                        {
                            v0.Tick0 = tick;
                            cmdm.Moves.Add(v0);
                        }
                        if (v1 != null && v1.Tick0 != tick)
                        {
                            v1.Tick0 = tick;
                            cmdm.Moves.Add(v1);
                        }
                        if (MC.S7Pro != null)
                        {
                            // A LINEUD unit spans several rows. For each row below its first, it
                            // pulls the cell one column further out and the verticals beside that
                            // cell. On every row it also pulls any LINEUD unit two columns out.
                            if (u.Type.Shape.E == Enum_ILadUnitShape.LINEUD)
                            {
                                for (int j = u.Y; j < u.Y + u.Height; j++)
                                {
                                    if (j > u.Y)
                                    {
                                        if (dir == Enum_ILadDirect.Left)
                                        {
                                            u0 = (LadUnit)net.GetU(u.X - 2, j);
                                        }
                                        else
                                        {
                                            u0 = (LadUnit)net.GetU(u.X + u.Width + 1, j);
                                        }
                                        if (u0 != null && u0.Tick0 != tick)
                                        {
                                            u0.Tick0 = tick;
                                            cmdm.Moves.Add(u0);
                                        }
                                    }
                                    if (dir == Enum_ILadDirect.Left)
                                    {
                                        v0 = (LadUnit)net.GetV(u.X - 2, j - 1);
                                        v1 = (LadUnit)net.GetV(u.X - 2, j);
                                    }
                                    else
                                    {
                                        v0 = (LadUnit)net.GetV(u.X + u.Width, j - 1);
                                        v1 = (LadUnit)net.GetV(u.X + u.Width, j);
                                    }
                                    if (v0 != null && v0.Tick0 != tick)
                                    {
                                        v0.Tick0 = tick;
                                        cmdm.Moves.Add(v0);
                                    }
                                    if (v1 != null && v1.Tick0 != tick)
                                    {
                                        v1.Tick0 = tick;
                                        cmdm.Moves.Add(v1);
                                    }
                                    if (dir == Enum_ILadDirect.Left)
                                    {
                                        u0 = (LadUnit)net.GetU(u.X - 3, j);
                                    }
                                    else
                                    {
                                        u0 = (LadUnit)net.GetU(u.X + u.Width + 2, j);
                                    }
                                    if (u0 != null && u0.Tick0 != tick && u0.Type.Shape.E == Enum_ILadUnitShape.LINEUD)
                                    {
                                        u0.Tick0 = tick;
                                        cmdm.Moves.Add(u0);
                                    }
                                }
                            }
                            else
                            {
                                // A unit that is not LINEUD only pulls a LINEUD unit one column
                                // out that starts on a higher row than itself.
                                if (dir == Enum_ILadDirect.Left)
                                {
                                    u0 = (LadUnit)net.GetU(u.X - 2, u.Y);
                                }
                                else
                                {
                                    u0 = (LadUnit)net.GetU(u.X + u.Width + 1, u.Y);
                                }
                                if (u0 != null && u0.Tick0 != tick && u0.Type.Shape.E == Enum_ILadUnitShape.LINEUD && u0.Y < u.Y)
                                {
                                    u0.Tick0 = tick;
                                    cmdm.Moves.Add(u0);
                                }
                            }
                        }
                    }
                    if (dir == Enum_ILadDirect.Up || dir == Enum_ILadDirect.Down)
                    {
                        // For Up or Down it pulls every unit in the row above (or below) across
                        // the unit's full width, from X to X+Width-1.
                        for (int j = u.X; j < u.X + u.Width; j++)
                        {
                            LadUnit uy = (LadUnit)net.GetU(j, u.Y - 1);
                            if (dir == Enum_ILadDirect.Down)
                            {
                                uy = (LadUnit)net.GetU(j, u.Y + 1);
                            }
                            if (uy != null && uy.Tick0 != tick)
                            {
                                uy.Tick0 = tick;
                                cmdm.Moves.Add(uy);
                            }
                        }
                        LadUnit v00 = (LadUnit)net.GetV(u.X - 1, u.Y - 1);
                        LadUnit v01 = (LadUnit)net.GetV(u.X - 1, u.Y);
                        LadUnit v10 = (LadUnit)net.GetV(u.X + u.Width - 1, u.Y - 1);
                        LadUnit v11 = (LadUnit)net.GetV(u.X + u.Width - 1, u.Y);
                        LadUnit u0 = (LadUnit)net.GetU(u.X - 1, u.Y);
                        LadUnit u1 = (LadUnit)net.GetU(u.X + u.Width, u.Y);
                        // A side unit at X-1 or X+Width moves along unless both verticals at that
                        // edge (rows Y-1 and Y) exist. For example, if v00 is present and v01 is
                        // null, u0 is pulled.
                        if (u0 != null)
                        {
                            if (v00 == null || v01 == null)
                            {
                                if (u0.Tick0 != tick)
                                {
                                    u0.Tick0 = tick;
                                    cmdm.Moves.Add(u0);
                                }
                            }
                        }
                        if (u1 != null)
                        {
                            if (v10 == null || v11 == null)
                            {
                                if (u1.Tick0 != tick)
                                {
                                    u1.Tick0 = tick;
                                    cmdm.Moves.Add(u1);
                                }
                            }
                        }
                        // For Down with MC.S7Pro set, it also pulls the units diagonally below
                        // both edges, at row Y+Height.
                        if (MC.S7Pro != null && dir == Enum_ILadDirect.Down)
                        {
                            u0 = (LadUnit)net.GetU(u.X - 1, u.Y + u.Height);
                            u1 = (LadUnit)net.GetU(u.X + u.Width, u.Y + u.Height);
                            if (u0 != null && u0.Tick0 != tick)
                            {
                                u0.Tick0 = tick;
                                cmdm.Moves.Add(u0);
                            }
                            if (u1 != null && u1.Tick0 != tick)
                            {
                                u1.Tick0 = tick;
                                cmdm.Moves.Add(u1);
                            }
                        }
                    }
                }
            }
            // Returning here leaves the group unexecuted, so the net is unchanged when any
            // collected unit would cross column 0 or row 0.
            foreach (LadUnit u in cmdm.Moves)
            {
                if (u.X == 0 && dir == Enum_ILadDirect.Left)
                {
                    return this;
                }
                if (u.Y == 0 && dir == Enum_ILadDirect.Up)
                {
                    return this;
                }
            }
            // There is no matching check at the bottom. Instead, a unit on the last row moving
            // Down makes the net grow.
            bool bneed = false;
            foreach (LadUnit u in cmdm.Moves)
            {
                if (u.Y == net.Height - 1 && dir == Enum_ILadDirect.Down)
                {
                    bneed = true;
                }
            }
            if (bneed)
            {
                // Inserting the row command at index 0 places it ahead of the remove, move and add
                // commands in the group.
                var rm = new LadCmdRow(net, net.Height, +1);
                cmd.Cmds.Insert(0, rm);
            }

            // Cover phase: it queues removal of units that sit in the cell a moved unit will
            // occupy and are not moving themselves.
            foreach (LadUnit u in cmdm.Moves)
            {
                if (dir == Enum_ILadDirect.Left || dir == Enum_ILadDirect.Right)
                {
                    if (u.IsVLine)
                    {
                        if (dir == Enum_ILadDirect.Left)
                        {
                            // For a vertical line, _CoverHorizontal(X+1, X+1, …) looks at cell X
                            // when moving Left. _CoverHorizontal(X, X, …) looks at cell X+1 when
                            // moving Right.
                            _CoverHorizontal(u.X + 1, u.X + 1, u.Y);
                            _CoverHorizontal(u.X + 1, u.X + 1, u.Y + 1);
                        }
                        else
                        {
                            _CoverHorizontal(u.X, u.X, u.Y);
                            _CoverHorizontal(u.X, u.X, u.Y + 1);
                        }
                    }
                    else
                    {
                        // A normal unit checks cell X-1 when moving Left, or X+Width when moving
                        // Right.
                        _CoverHorizontal(u.X, u.X + u.Width - 1, u.Y);
                    }
                }
                if (dir == Enum_ILadDirect.Up || dir == Enum_ILadDirect.Down)
                {
                    LadUnit v00 = (LadUnit)net.GetV(u.X - 1, u.Y - 1);
                    LadUnit v01 = (LadUnit)net.GetV(u.X - 1, u.Y);
                    LadUnit v10 = (LadUnit)net.GetV(u.X + u.Width - 1, u.Y - 1);
                    LadUnit v11 = (LadUnit)net.GetV(u.X + u.Width - 1, u.Y);
                    // Swapping the pair for Up lets the same test below work for both directions.
                    // After the swap, v01 is the vertical on the side the unit moves toward.
                    if (dir == Enum_ILadDirect.Up)
                    {
                        var v = v00;
                        v00 = v01;
                        v01 = v;
                        v = v10;
                        v10 = v11;
                        v11 = v;
                    }
                    // For Down, a vertical at row Y with none at row Y-1 is removed. After the
                    // swap for Up, a vertical at row Y-1 with none at row Y is removed.
                    if (v00 == null && v01 != null && v01.Tick0 != tickoccupied)
                    {
                        v01.Tick0 = tickoccupied;
                        cmdr.LadRemoves.Add(v01);
                    }
                    if (v10 == null && v11 != null && v11.Tick0 != tickoccupied)
                    {
                        v11.Tick0 = tickoccupied;
                        cmdr.LadRemoves.Add(v11);
                    }
                }
            }
            
            // Link phase: it queues new line pieces to fill gaps left behind, and this must run
            // after the cover phase has finished stamping tickoccupied.
            foreach (LadUnit u in cmdm.Moves)
            {
                if (dir == Enum_ILadDirect.Left || dir == Enum_ILadDirect.Right)
                {
                    if (u.IsVLine)
                    {
                        if (dir == Enum_ILadDirect.Left)
                        {
                            _LinkHorizontal(u.X, u.X, u.Y);
                            _LinkHorizontal(u.X, u.X, u.Y + 1);
                        }
                        else
                        {
                            _LinkHorizontal(u.X + 1, u.X + 1, u.Y);
                            _LinkHorizontal(u.X + 1, u.X + 1, u.Y + 1);
                        }
                    }
                    else
                    {
                        _LinkHorizontal(u.X, u.X + u.Width - 1, u.Y);
                    }
                }
                if (dir == Enum_ILadDirect.Up || dir == Enum_ILadDirect.Down)
                {
                    LadUnit v00 = (LadUnit)net.GetV(u.X - 1, u.Y - 1);
                    LadUnit v01 = (LadUnit)net.GetV(u.X - 1, u.Y);
                    LadUnit v10 = (LadUnit)net.GetV(u.X + u.Width - 1, u.Y - 1);
                    LadUnit v11 = (LadUnit)net.GetV(u.X + u.Width - 1, u.Y);
                    if (dir == Enum_ILadDirect.Up)
                    {
                        var v = v00;
                        v00 = v01;
                        v01 = v;
                        v = v10;
                        v10 = v11;
                        v11 = v;
                    }
                    // With v00 present and v01 missing, a new LadV is queued one row past v00 in
                    // the move direction. For example, for Down with v00 at row 3, the new LadV
                    // goes at row 4.
                    if (v00 != null && v01 == null && v00.Tick0 != ticklink)
                    {
                        v00.Tick0 = ticklink;
                        var cmd01 = new LadUnits.LadV(net);
                        cmd01.X = v00.X;
                        cmd01.Y = v00.Y + 1;
                        if (dir == Enum_ILadDirect.Up)
                        {
                            cmd01.Y = v00.Y - 1;
                        }
                        cmdu.LadAdds.Add(cmd01);
                    }
                    if (v10 != null && v11 == null && v10.Tick0 != ticklink)
                    {
                        v10.Tick0 = ticklink;
                        var cmd11 = new LadUnits.LadV(net);
                        cmd11.X = v10.X;
                        cmd11.Y = v10.Y + 1;
                        if (dir == Enum_ILadDirect.Up)
                        {
                            cmd11.Y = v10.Y - 1;
                        }
                        cmdu.LadAdds.Add(cmd11);
                    }
                }
            }

            // Returns whatever the group's Redo returns, not this command.
            return cmd.Redo();
        }

        /// <summary>
        /// It looks at the cell just beyond the range [x0, x1] in the move direction. That is x0-1
        /// for Left and x1+1 for Right. For any other direction it does nothing.
        /// </summary>
        private void _CoverHorizontal(int x0, int x1, int y)
        {
            LadUnit u0 = (LadUnit)net.GetU(x0 - 1, y);
            if (dir == Enum_ILadDirect.Right)
            {
                u0 = (LadUnit)net.GetU(x1 + 1, y);
            }
            else if (dir != Enum_ILadDirect.Left)
            {
                return;
            }
            // Units being moved, stamped with tick, or already queued for removal are skipped. The
            // stamp is then switched to tickoccupied.
            if (u0 != null && u0.Tick0 != tick && u0.Tick0 != tickoccupied)
            {
                u0.Tick0 = tickoccupied;
                cmdr.LadRemoves.Add(u0);
            }
        }

        /// <summary>
        /// It checks the trailing side of the range [x0, x1]. If any non-moving unit or vertical is
        /// there, a LadH is queued in the cell the unit leaves: x1 for Left, x0 for Right.
        /// </summary>
        private void _LinkHorizontal(int x0, int x1, int y)
        {
            LadUnit u0 = (LadUnit)net.GetU(x1 + 1, y);
            LadUnit v00 = (LadUnit)net.GetV(x1, y - 1);
            LadUnit v01 = (LadUnit)net.GetV(x1, y);
            if (dir == Enum_ILadDirect.Right)
            {
                u0 = (LadUnit)net.GetU(x0 - 1, y);
                v00 = (LadUnit)net.GetV(x0 - 1, y - 1);
                v01 = (LadUnit)net.GetV(x0 - 1, y);
            }
            // Because && binds tighter than ||, any one of the four tests is enough. For example,
            // a Left move with x0=3 and x1=4 checks GetU(5,y), GetV(4,y-1) and GetV(4,y), and
            // queues a LadH at X=4. A Right move starting at column 0 always queues a link.
            if (u0 != null && u0.Tick0 != tick || v00 != null && v00.Tick0 != tick || v01 != null && v01.Tick0 != tick || dir == Enum_ILadDirect.Right && x0 == 0)
            {
                var cmd0 = new LadUnits.LadH(net);
                cmd0.X = x0;
                cmd0.Y = y;
                if (dir == Enum_ILadDirect.Left)
                {
                    cmd0.X = x1;
                }
                cmdu.LadAdds.Add(cmd0);
            }
        }
    }
}
