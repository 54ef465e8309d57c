/*
 * These are the editing commands of the ladder editor: pasting clipboard content in six formats
 * (ladder, STL and FBD, each as units or as whole nets), "paste more" repeated copies, and line,
 * vertical-link, branch, move, argument and FBD edits. Each method first checks the program type,
 * the selection state in `select` and the selected net. It then builds one command object that
 * lists the units or nets to add and remove, and hands it to `CmdSync`. Several ladder operations
 * are passed to `App.LV.ActivedItem?.S7Lad` instead when `App.MC.S7Pro` is set. Clipboard data is
 * read as a binary stream: a header of `Int32` values followed by serialized units or nets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.Core.Programs.Ladders
{
    public partial class Lad
    {
        /// <summary>
        /// Pastes by dispatching on the clipboard data type. Each kind is accepted only when
        /// `ProgType` matches it. Unit kinds need a Single or Multi selection; net kinds reject
        /// Idle and MuitiCross. A null clipboard, or a kind that matches no branch, leaves the
        /// program unchanged.
        /// </summary>
        public void CmdPaste()
        {
            LocalizedDataObject dat;

            dat = ClipboardHelper.GetData();

            LadNet net;

            // A selected net is required for every kind, including whole-net pastes.
            net = select.Net;
            if (net == null)
                return;

            if (dat != null && dat.E == Enum_ClipboardDataType.LadUnit)
            {
                if (ProgType != Enum_ProgramType.Lad)
                    return;

                // With `S7Pro` set, a ladder unit paste goes entirely to the active item's
                // `S7Lad`, and nothing is read from the clipboard here.
                if (App.MC.S7Pro != null)
                {
                    App.LV.ActivedItem?.S7Lad?.CmdPaste();

                    return;
                }

                if (select.E != Enum_ILadSelect.Single && select.E != Enum_ILadSelect.Multi)
                    return;

                using (BinaryReader r = dat.ToReader())
                {
                    int x0, y0, number;
                    LadUnit unit;
                    LadCmdUnit cmd;

                    // Ladder unit stream layout: the copied block's origin X and Y, then the unit
                    // count, then that many serialized units.
                    x0 = r.ReadInt32();
                    y0 = r.ReadInt32();
                    number = r.ReadInt32();

                    // All units are collected in one `LadCmdUnit`, so the whole paste is synced as
                    // a single command.
                    cmd = new LadCmdUnit(net);

                    // `number-- > 0` runs exactly `number` times. A zero or negative count adds no
                    // units, but the empty command is still synced.
                    while (number-- > 0)
                    {
                        unit = LadUnit.Create(net, r);
                        // Shifts each unit so the copied origin lands on the selected cell. For
                        // example, origin (2,3) and selection (5,3) move a unit at (4,4) to (7,4).
                        unit.X += select.X - x0;
                        unit.Y += select.Y - y0;

                        cmd.LadAdds.Add(unit);
                    }

                    CmdSync(cmd);
                }
            }
            else if (dat != null && dat.E == Enum_ClipboardDataType.LadNet)
            {
                if (ProgType != Enum_ProgramType.Lad)
                    return;

                if (select.E == Enum_ILadSelect.Idle || select.E == Enum_ILadSelect.MuitiCross)
                    return;

                using (BinaryReader r = dat.ToReader())
                {
                    int n0, number;
                    LadCmdN cmd;

                    // Net stream layout: the ID of the first copied net, the net count, then the
                    // serialized nets.
                    n0 = r.ReadInt32();
                    number = r.ReadInt32();
                    cmd = new LadCmdN(this);

                    while (number-- > 0)
                    {
                        LadNet n;

                        n = new LadNet(this);
                        n.Load(r);
                        // The program type is set after `Load`, so the new net carries this
                        // branch's type.
                        n.ProgType = Enum_ProgramType.Lad;

                        cmd.Adds.Add(n);
                        // The target position keeps each net's offset from the first copied net
                        // and starts at `select.N0`. For example, n0 = 4, loaded IDs 4 and 5, and
                        // N0 = 10 give targets 10 and 11.
                        cmd.AddIDs.Add(n.ID - n0 + select.N0);
                    }

                    CmdSync(cmd);
                }
            }
            else if (dat != null && dat.E == Enum_ClipboardDataType.StlUnit)
            {
                if (ProgType != Enum_ProgramType.Stl)
                    return;

                if (select.E != Enum_ILadSelect.Single && select.E != Enum_ILadSelect.Multi)
                    return;

                using (BinaryReader r = dat.ToReader())
                {
                    int number;
                    StlCmdU cmd;

                    // The STL unit stream has only a count, with no origin, because units are
                    // placed by row.
                    number = r.ReadInt32();
                    cmd = new StlCmdU(net.StlNet);

                    for (int i = 0; i < number; i++)
                    {
                        STLs.StlUnit u;

                        u = STLs.StlUnit.Create(net.StlNet, r);
                        // Rows are assigned consecutively from `select.Y0`, replacing whatever ID
                        // was read. Three units with Y0 = 3 get IDs 3, 4 and 5.
                        u.ID = select.Y0 + i;

                        cmd.StlAdds.Add(u);
                    }

                    // Each existing STL unit in the selected rows Y0..Y1 (inclusive) is removed,
                    // so the paste replaces the selection. Empty rows are skipped.
                    for (int i = select.Y0; i <= select.Y1; i++)
                    {
                        STLs.StlUnit u;

                        u = (STLs.StlUnit)net.StlNet[i];
                        if (u != null)
                            cmd.StlRemoves.Add(u);
                    }

                    CmdSync(cmd);
                }
            }
            else if (dat != null && dat.E == Enum_ClipboardDataType.StlNet)
            {
                if (ProgType != Enum_ProgramType.Stl)
                    return;

                if (select.E == Enum_ILadSelect.Idle || select.E == Enum_ILadSelect.MuitiCross)
                    return;

                using (BinaryReader r = dat.ToReader())
                {
                    int n0, number;
                    LadCmdN cmd;

                    n0 = r.ReadInt32();
                    number = r.ReadInt32();
                    cmd = new LadCmdN(this);

                    while (number-- > 0)
                    {
                        LadNet n;

                        n = new LadNet(this);
                        // Only the STL part of the new `LadNet` is loaded from the stream.
                        n.StlNet.Load(r);
                        n.ProgType = Enum_ProgramType.Stl;

                        cmd.Adds.Add(n);
                        cmd.AddIDs.Add(n.ID - n0 + select.N0);
                    }

                    CmdSync(cmd);
                }
            }
            else if (dat != null && dat.E == Enum_ClipboardDataType.FbdUnit)
            {
                if (ProgType != Enum_ProgramType.Fbd)
                    return;

                if (select.E != Enum_ILadSelect.Single && select.E != Enum_ILadSelect.Multi)
                    return;

                using (BinaryReader r = dat.ToReader())
                {
                    int x0, y0, number;
                    FBDs.FbdUnit unit;
                    FbdCmdUnit cmd;

                    // Uses the same origin/count layout and offset rule as the ladder unit branch,
                    // but on the FBD part of the net.
                    x0 = r.ReadInt32();
                    y0 = r.ReadInt32();
                    number = r.ReadInt32();

                    cmd = new FbdCmdUnit(net.FbdNet);

                    while (number-- > 0)
                    {
                        unit = FBDs.FbdUnit.Create(net.FbdNet, r);
                        unit.X += select.X - x0;
                        unit.Y += select.Y - y0;

                        cmd.FbdAdds.Add(unit);
                    }

                    CmdSync(cmd);
                }
            }
            else if (dat != null && dat.E == Enum_ClipboardDataType.FbdNet)
            {
                if (ProgType != Enum_ProgramType.Fbd)
                    return;

                if (select.E == Enum_ILadSelect.Idle || select.E == Enum_ILadSelect.MuitiCross)
                    return;

                using (BinaryReader r = dat.ToReader())
                {
                    int n0, number;
                    LadCmdN cmd;

                    n0 = r.ReadInt32();
                    number = r.ReadInt32();
                    cmd = new LadCmdN(this);

                    while (number-- > 0)
                    {
                        LadNet n;

                        n = new LadNet(this);
                        // Only the FBD part of the new `LadNet` is loaded from the stream.
                        n.FbdNet.Load(r);
                        n.ProgType = Enum_ProgramType.Fbd;

                        cmd.Adds.Add(n);
                        cmd.AddIDs.Add(n.ID - n0 + select.N0);
                    }

                    CmdSync(cmd);
                }
            }
        }
        /// <summary>
        /// Reads clipboard units into a list for paste-more. Units are created without a net.
        /// Ladder units are shifted so the block origin becomes (0,0). STL units are converted
        /// through their `LadUnit` property, and their positions are not adjusted. Any other
        /// clipboard kind, or an empty clipboard, returns null.
        /// </summary>
        protected List<LadUnit> GetClipboardUnitList()
        {
            LocalizedDataObject dat;

            dat = ClipboardHelper.GetData();

            if (dat != null && dat.E == Enum_ClipboardDataType.LadUnit)
            {
                List<LadUnit> units;

                units = new List<LadUnit>();

                using (BinaryReader r = dat.ToReader())
                {
                    int x0, y0, number;
                    LadUnit unit;

                    x0 = r.ReadInt32();
                    y0 = r.ReadInt32();
                    number = r.ReadInt32();

                    while (number-- > 0)
                    {
                        unit = LadUnit.Create(null, r);
                        // The origin is subtracted here and added back to the selection by
                        // `PasteMore`. With origin (2,3), a unit at (4,4) becomes (2,1).
                        unit.X -= x0;
                        unit.Y -= y0;

                        units.Add(unit);
                    }
                }

                return units;
            }
            else if (dat != null && dat.E == Enum_ClipboardDataType.StlUnit)
            {
                List<LadUnit> units;

                units = new List<LadUnit>();

                using (BinaryReader r = dat.ToReader())
                {
                    int number;
                    STLs.StlUnit unit;

                    number = r.ReadInt32();

                    for (int i = 0; i < number; i++)
                    {
                        unit = STLs.StlUnit.Create(null, r);
                        // STL units with no ladder form are dropped, so the list can be shorter
                        // than the stored count.
                        if (unit?.LadUnit != null)
                            units.Add(unit.LadUnit);
                    }
                }

                return units;
            }
            else
                return null;
        }
        /// <summary>
        /// Needs a Single or Multi selection and clipboard units. It then passes those units on to
        /// `App.MC.GXW3PasteMore`.
        /// </summary>
        public void PasteMore()
        {
            if (Select.E != Enum_ILadSelect.Single && Select.E != Enum_ILadSelect.Multi)
                return;

            var us = GetClipboardUnitList();
            if (us == null)
                return;

            App.MC.GXW3PasteMore(us.Cast<ILadUnit>());
        }
        /// <summary>
        /// Pastes `number` copies of `units`, stacked downward or to the right of the selection.
        /// `items` change one argument's text in each copy. When `overrides` is false, existing
        /// content is accounted for rather than overlapped. Unit positions are taken as relative
        /// and are added to `Select.X0`/`Y0`. Every element must be a `LadUnit`, because each
        /// `foreach` casts to that type.
        /// </summary>
        public void PasteMore(IList<ILadUnit> units, IList<IPasteMoreItem> items, int number, bool downward, bool overrides)
        {
            LadNet net;

            net = select.Net;
            if (net == null)
                return;

            if (ProgType == Enum_ProgramType.Lad)
            {
                if (select.E != Enum_ILadSelect.Single && select.E != Enum_ILadSelect.Multi)
                    return;

                LadCmdUnit cmd;
                List<LadUnit> ladies;
                Dictionary<LadUnit, LadUnit> ladMap;
                int maxX, maxY;

                cmd = new LadCmdUnit(net);

                ladies = new List<LadUnit>();
                ladMap = new Dictionary<LadUnit, LadUnit>();
                
                // `maxX`/`maxY` are the block's extent measured from 0, and the stride between
                // copies is that extent plus 1. Units on rows 0..1 give maxY = 1, so copy i goes
                // at `Y0 + unit.Y + 2i`. Because both start at 0, the stride is at least 1.
                maxX = 0;
                maxY = 0;

                foreach (LadUnit unit in units)
                {
                    maxX = Math.Max(maxX, unit.X + unit.Width - 1);
                    maxY = Math.Max(maxY, unit.Y + unit.Height - 1);
                    // Each source unit becomes a key. `Dictionary.Add` throws on a duplicate key,
                    // so the units must be distinct.
                    ladMap.Add(unit, null);
                }

                for (int i = 0; i < number; i++)
                {
                    foreach (LadUnit unit in units)
                    {
                        LadUnit lady;

                        // Each copy is a clone bound to the target net.
                        lady = unit.Clone(net) as LadUnit;

                        if (downward)
                        {
                            lady.X = Select.X0 + unit.X;
                            lady.Y = Select.Y0 + unit.Y + (maxY + 1) * i;
                        }
                        else
                        {
                            lady.X = Select.X0 + unit.X + (maxX + 1) * i;
                            lady.Y = Select.Y0 + unit.Y;
                        }

                        ladies.Add(lady);
                        // The map now points to this copy's clone, so the item loop below edits
                        // only the copy for iteration i.
                        ladMap[unit] = lady;
                        cmd.LadAdds.Add(lady);
                    }

                    // Each item finds its value's owning source unit, then that unit's clone in
                    // this copy. It then sets the clone's argument at the same ID to `GetAfter(i +
                    // 1)`, using a 1-based copy number. Items whose parent is not in `units` are
                    // ignored.
                    foreach (IPasteMoreItem item in items)
                    {
                        LadUnit lady_p, u;

                        lady_p = item.Val?.Parent as LadUnit;

                        if (lady_p != null && ladMap.TryGetValue(lady_p, out u))
                        {
                            if (u != null && u[item.Val.ID] != null)
                                u[item.Val.ID].Text = item.GetAfter(i + 1);
                        }
                    }
                }

                // Without override, this finds where the pasted block meets existing content. A
                // row or column command for that span is placed before the unit additions.
                if (!overrides)
                {
                    LadCmd subCmd;

                    subCmd = null;

                    if (downward)
                    {
                        int subY0, subY1;

                        // `subY0` ends as the lowest row covered by any clone. `subY1` ends as the
                        // first row where, inside a clone's footprint, an existing unit or a
                        // vertical link appears. Vertical links are checked from one row above the
                        // clone and not in its last column. If nothing is found, `subY1` stays at
                        // `int.MaxValue` and no row command is built.
                        subY0 = -1;
                        subY1 = int.MaxValue;

                        foreach (var lady in ladies)
                        {
                            subY0 = Math.Max(subY0, lady.Y + lady.Height - 1);

                            for (int x = lady.X; x < lady.X + lady.Width; x++)
                                for (int y = lady.Y - 1; y < lady.Y + lady.Height; y++)
                                {
                                    if (x < lady.X + lady.Width - 1 && net.GetV(x, y) != null)
                                        subY1 = Math.Min(subY1, y);

                                    if (y >= lady.Y && net.GetU(x, y) != null)
                                        subY1 = Math.Min(subY1, y);
                                }
                        }

                        // Example: clones cover rows 2..5 and an existing unit sits at row 4. That
                        // gives a `LadCmdRow` starting at row 4 with count 2.
                        if (subY1 <= subY0)
                            subCmd = new LadCmdRow(net, subY1, subY0 - subY1 + 1);
                    }
                    else
                    {
                        // The same scan as the downward case, tracking columns instead of rows.
                        // `subX0` is the rightmost covered column, and `subX1` is the first column
                        // where content was found.
                        int subX0, subX1;

                        subX0 = -1;
                        subX1 = int.MaxValue;

                        foreach (var lady in ladies)
                        {
                            subX0 = Math.Max(subX0, lady.X + lady.Width - 1);

                            for (int x = lady.X; x < lady.X + lady.Width; x++)
                                for (int y = lady.Y - 1; y < lady.Y + lady.Height; y++)
                                {
                                    if (x < lady.X + lady.Width - 1 && net.GetV(x, y) != null)
                                        subX1 = Math.Min(subX1, x);

                                    if (y >= lady.Y && net.GetU(x, y) != null)
                                        subX1 = Math.Min(subX1, x);
                                }
                        }

                        if (subX1 <= subX0)
                            subCmd = new LadCmdColumn(net, subX1, subX0 - subX1 + 1);
                    }

                    if (subCmd != null)
                    {
                        LadCmdGroup group;

                        // The row or column command is added before the unit command, and both are
                        // synced as one group.
                        group = new LadCmdGroup(this);

                        group.Cmds.Add(subCmd);
                        group.Cmds.Add(cmd);

                        CmdSync(group);

                        // Returns so `cmd` is not synced a second time below.
                        return;
                    }
                }

                CmdSync(cmd);
            }
            else if (ProgType == Enum_ProgramType.Stl)
            {
                if (select.E != Enum_ILadSelect.Single && select.E != Enum_ILadSelect.Multi)
                    return;

                StlCmdU cmd;
                List<STLs.StlUnit> sts;
                Dictionary<LadUnit, STLs.StlUnit> stMap;
                int y;

                // For STL, each source unit is cloned and converted through `StlUnit`. Units
                // without an STL form are skipped. IDs run consecutively from `select.Y0` across
                // all copies. For example, 2 units, 3 copies and Y0 = 5 give IDs 5..10.
                cmd = new StlCmdU(net.StlNet);

                sts = new List<STLs.StlUnit>();
                stMap = new Dictionary<LadUnit, STLs.StlUnit>();
                y = select.Y0;

                for (int i = 0; i < number; i++)
                {
                    foreach (LadUnit unit in units)
                    {
                        STLs.StlUnit st;

                        st = unit.Clone(net)?.StlUnit as STLs.StlUnit;
                        if (st != null)
                        {
                            st.ID = y++;

                            sts.Add(st);
                            stMap[unit] = st;
                            cmd.StlAdds.Add(st);
                        }
                    }

                    foreach (IPasteMoreItem item in items)
                    {
                        LadUnit lady_p;
                        STLs.StlUnit st_p;

                        lady_p = item.Val?.Parent as LadUnit;

                        // Only sources that produced an STL unit have a map entry, so items on
                        // other units do nothing.
                        if (lady_p != null && stMap.TryGetValue(lady_p, out st_p) && st_p != null)
                        {
                            if (st_p[item.Val.ID] != null)
                                st_p[item.Val.ID].Text = item.GetAfter(i + 1);
                        }
                    }
                }

                // Without override, every existing STL unit from `Y0` to the end is replaced by a
                // clone with its ID raised by the number of pasted lines. With 6 pasted lines, the
                // unit at 7 moves to 13. With override, nothing is removed or shifted.
                if (!overrides)
                {
                    for (int i = select.Y0; i < net.StlNet.Count; i++)
                    {
                        STLs.StlUnit st;

                        st = net.StlNet[i] as STLs.StlUnit;
                        if (st != null)
                        {
                            STLs.StlUnit stAdd;

                            stAdd = st.Clone(net.StlNet) as STLs.StlUnit;

                            if (stAdd != null)
                            {
                                stAdd.ID += sts.Count;
                                cmd.StlRemoves.Add(st);
                                cmd.StlAdds.Add(stAdd);
                            }
                        }
                    }
                }

                CmdSync(cmd);
            }
        }
        /// <summary>
        /// Draws a line from the single selected cell in direction `dir`. For FBD the length is 1.
        /// STL programs get no command.
        /// </summary>
        public void CmdLine(Enum_ILadDirect dir)
        {
            if (!CanSyncExecute())
                return;

            if (select.E != Enum_ILadSelect.Single)
                return;

            LadNet net;

            net = select.Net;
            if (net == null)
                return;

            if (ProgType == Enum_ProgramType.Lad)
            {
                if (App.MC.S7Pro != null)
                {
                    // With `S7Pro` set, the line is drawn by the active item's `S7Lad`, and no
                    // ladder command is built here.
                    App.LV.ActivedItem?.S7Lad?.CmdLine(dir);

                    return;
                }

                LadCmdLine cmd;

                cmd = new LadCmdLine(net, select.X, select.Y, dir);

                CmdSync(cmd);
            }
            else if (ProgType == Enum_ProgramType.Fbd)
            {
                FbdCmdLine cmd;

                cmd = new FbdCmdLine(net.FbdNet, select.X, select.Y, 1, dir);

                CmdSync(cmd);
            }
        }
        /// <summary>
        /// Inserts a vertical link at the selected cell. For FBD the count is 1.
        /// </summary>
        public void CmdInsertV()
        {
            if (!CanSyncExecute())
                return;

            if (select.E != Enum_ILadSelect.Single)
                return;

            LadNet net;

            net = select.Net;
            if (net == null)
                return;

            if (ProgType == Enum_ProgramType.Lad)
            {
                if (App.MC.S7Pro != null)
                {
                    // Under `S7Pro`, inserting a vertical link uses the same downward line call as
                    // `CmdLine`.
                    App.LV.ActivedItem?.S7Lad?.CmdLine(Enum_ILadDirect.Down);

                    return;
                }

                LadCmdInsertV cmd;

                cmd = new LadCmdInsertV(net, select.X, select.Y);

                CmdSync(cmd);
            }
            else if (ProgType == Enum_ProgramType.Fbd)
            {
                FbdCmdInsertV cmd;

                cmd = new FbdCmdInsertV(net.FbdNet, select.X, select.Y, 1);

                CmdSync(cmd);
            }
        }
        /// <summary>
        /// Removes the vertical link at the selected cell. For FBD the count is 1.
        /// </summary>
        public void CmdRemoveV()
        {
            if (!CanSyncExecute())
                return;

            if (select.E != Enum_ILadSelect.Single)
                return;

            LadNet net;

            net = select.Net;
            if (net == null)
                return;

            if (ProgType == Enum_ProgramType.Lad)
            {
                if (App.MC.S7Pro != null)
                {
                    // The S7 line command toggles: it is sent only when there is a line to remove.
                    if (net.GetV(select.X, select.Y) != null)
                        App.LV.ActivedItem?.S7Lad?.CmdLine(Enum_ILadDirect.Down);

                    return;
                }

                LadCmdRemoveV cmd;

                cmd = new LadCmdRemoveV(net, select.X, select.Y);

                CmdSync(cmd);
            }
            else if (ProgType == Enum_ProgramType.Fbd)
            {
                FbdCmdRemoveV cmd;

                cmd = new FbdCmdRemoveV(net.FbdNet, select.X, select.Y, 1);

                CmdSync(cmd);
            }
        }
        /// <summary>
        /// Inserts a branch at the selected cell. This method has no `S7Pro` path, and STL programs
        /// get no command.
        /// </summary>
        public void CmdInsertBranch()
        {
            if (!CanSyncExecute())
                return;

            if (select.E != Enum_ILadSelect.Single)
                return;

            LadNet net;

            net = select.Net;
            if (net == null)
                return;

            if (ProgType == Enum_ProgramType.Lad)
            {
                LadCmdInsertBranch cmd;

                cmd = new LadCmdInsertBranch(net, select.X, select.Y);

                CmdSync(cmd);
            }
            else if (ProgType == Enum_ProgramType.Fbd)
            {
                FbdCmdInsertBranch cmd;

                cmd = new FbdCmdInsertBranch(net.FbdNet, select.X, select.Y);

                CmdSync(cmd);
            }
        }
        /// <summary>
        /// Moves the content at the selected cell in direction `dir`. `ProgType` is not checked, so
        /// a `LadCmdMove` is always built on the selected net.
        /// </summary>
        public void CmdMove(Enum_ILadDirect dir)
        {
            if (!CanSyncExecute())
                return;

            if (select.E != Enum_ILadSelect.Single)
                return;

            LadNet net;

            net = select.Net;
            if (net == null)
                return;

            LadCmdMove cmd;

            cmd = new LadCmdMove(net, select.X, select.Y, dir);

            CmdSync(cmd);
        }
        public void CmdArg(ILadVal val, string text)
        {
            CmdArg(val, text, null, null);
        }
        /// <summary>
        /// Changes the text of one argument of a ladder unit. The parent is cast directly to
        /// `LadUnit`, so a parent of another type throws. The argument's index is found by
        /// reference comparison with `val`.
        /// </summary>
        public void CmdArg(ILadVal val, string text, IProgramSyncAction startaction, IProgramSyncAction endaction)
        {
            if (!CanSyncExecute())
                return;

            LadUnit parent;

            parent = (LadUnit)val.Parent;
            if (parent == null)
                return;

            int index;
            LadCmdArg cmd;

            index = -1;

            for (int i = 0; i < parent.Count; i++)
            {
                if (parent[i] == val)
                {
                    index = i;
                    break;
                }
            }

            // A value that does not belong to its parent's arguments produces no command.
            if (index < 0)
                return;

            // Null and empty are treated as the same text, so changing between them is a no-op.
            if (string.IsNullOrEmpty(val.Text) && string.IsNullOrEmpty(text))
                return;

            // `string.Equals` compares ordinally, so a change in letter case alone still produces
            // a command.
            if (!string.IsNullOrEmpty(val.Text) && !string.IsNullOrEmpty(text) && val.Text.Equals(text))
                return;

            cmd = new LadCmdArg(parent, index, val.Text, text);

            // The new text is passed to `App.VS.AddRecent` before the command is synced with the
            // optional start and end actions.
            App.VS.AddRecent(text);

            CmdSync(cmd, startaction, endaction);
        }
        public void CmdConv(IFbdVal val, Enum_FbdValConv conv)
        {
            if (!CanSyncExecute())
                return;

            FbdCmdConvert cmd;

            // `val` is cast directly to `FbdVal`.
            cmd = new FbdCmdConvert((FBDs.FbdVal)val, conv);

            CmdSync(cmd);
        }
        /// <summary>
        /// Draws a ladder path from (sx,sy) to (tx,ty): horizontal units along row `sy` first, then
        /// vertical units along column `tx`. The net is cast with `as`, so a non-`LadNet` gives
        /// null. Equal points give an empty command that is still synced.
        /// </summary>
        public void CmdLineHV(ILadNet net, int sx, int sy, int tx, int ty)
        {
            if (!CanSyncExecute())
                return;

            LadCmdUnit cmd;

            cmd = new LadCmdUnit(net as LadNet);

            if (sx < tx)
            {
                // Rightward, the H units go at columns sx+1..tx: sx = 2, tx = 5 gives 3, 4, 5. The
                // leftward loop covers tx+1..sx, which is the same span in either direction.
                for (int x = sx; x < tx; x++)
                {
                    LadUnit h;

                    h = new LadUnits.LadH(net as LadNet);
                    h.X = x + 1;
                    h.Y = sy;

                    cmd.LadAdds.Add(h);
                }
            }

            if (sx > tx)
            {
                for (int x = sx; x > tx; x--)
                {
                    LadUnit h;

                    h = new LadUnits.LadH(net as LadNet);
                    h.X = x;
                    h.Y = sy;

                    cmd.LadAdds.Add(h);
                }
            }

            if (sy < ty)
            {
                // Downward, the V units go at rows sy..ty-1: sy = 1, ty = 4 gives 1, 2, 3. The
                // upward loop subtracts 1 and also covers rows ty..sy-1.
                for (int y = sy; y < ty; y++)
                {
                    LadUnit v;

                    v = new LadUnits.LadV(net as LadNet);
                    v.X = tx;
                    v.Y = y;

                    cmd.LadAdds.Add(v);
                }
            }

            if (sy > ty)
            {
                for (int y = sy; y > ty; y--)
                {
                    LadUnit v;

                    v = new LadUnits.LadV(net as LadNet);
                    v.X = tx;
                    v.Y = y - 1;

                    cmd.LadAdds.Add(v);
                }
            }

            CmdSync(cmd);
        }
        /// <summary>
        /// The vertical leg comes first, along column `sx`, then the horizontal leg along row `ty`.
        /// Each leg uses the same cell ranges as `CmdLineHV`.
        /// </summary>
        public void CmdLineVH(ILadNet net, int sx, int sy, int tx, int ty)
        {
            if (!CanSyncExecute())
                return;

            LadCmdUnit cmd;

            cmd = new LadCmdUnit(net as LadNet);

            if (sy < ty)
            {
                for (int y = sy; y < ty; y++)
                {
                    LadUnit v;

                    v = new LadUnits.LadV(net as LadNet);
                    v.X = sx;
                    v.Y = y;

                    cmd.LadAdds.Add(v);
                }
            }

            if (sy > ty)
            {
                for (int y = sy; y > ty; y--)
                {
                    LadUnit v;

                    v = new LadUnits.LadV(net as LadNet);
                    v.X = sx;
                    v.Y = y - 1;

                    cmd.LadAdds.Add(v);
                }
            }

            if (sx < tx)
            {
                for (int x = sx; x < tx; x++)
                {
                    LadUnit h;

                    h = new LadUnits.LadH(net as LadNet);
                    h.X = x + 1;
                    h.Y = ty;

                    cmd.LadAdds.Add(h);
                }
            }

            if (sx > tx)
            {
                for (int x = sx; x > tx; x--)
                {
                    LadUnit h;

                    h = new LadUnits.LadH(net as LadNet);
                    h.X = x;
                    h.Y = ty;

                    cmd.LadAdds.Add(h);
                }
            }

            CmdSync(cmd);
        }
        /// <summary>
        /// The sign of each delta picks the direction value, and its magnitude becomes the count.
        /// For example, (2,1) to (6,4) gives h = 4 with `Left` and v = 3 with `Down`. The selection
        /// is moved to (sx+1, sy), where the FBD line command starts, before the command is built.
        /// </summary>
        public void CmdLineHV(IFbdNet net, int sx, int sy, int tx, int ty)
        {
            Enum_ILadDirect hDir, vDir;
            int h, v;

            hDir = Enum_ILadDirect.Left;
            vDir = Enum_ILadDirect.Down;

            h = tx - sx;
            v = ty - sy;

            if (h < 0)
            {
                hDir = Enum_ILadDirect.Right;
                h = -h;
            }

            if (v < 0)
            {
                vDir = Enum_ILadDirect.Up;
                v = -v;
            }

            Select.Enter(net.LadNet, sx + 1, sy);

            FbdCmdLineEx cmd;

            // The horizontal segment is passed first and the vertical segment second.
            cmd = new FbdCmdLineEx(net as FbdNet, sx + 1, sy, h, hDir, v, vDir);

            CmdSync(cmd);
        }
        /// <summary>
        /// Same as the FBD `CmdLineHV`, except the vertical segment is passed to `FbdCmdLineEx`
        /// first and the horizontal one second.
        /// </summary>
        public void CmdLineVH(IFbdNet net, int sx, int sy, int tx, int ty)
        {
            Enum_ILadDirect hDir, vDir;
            int h, v;

            hDir = Enum_ILadDirect.Left;
            vDir = Enum_ILadDirect.Down;

            h = tx - sx;
            v = ty - sy;

            if (h < 0)
            {
                hDir = Enum_ILadDirect.Right;
                h = -h;
            }

            if (v < 0)
            {
                vDir = Enum_ILadDirect.Up;
                v = -v;
            }

            Select.Enter(net.LadNet, sx + 1, sy);

            FbdCmdLineEx cmd;

            cmd = new FbdCmdLineEx(net as FbdNet, sx + 1, sy, v, vDir, h, hDir);

            CmdSync(cmd);
        }

        /// <summary>
        /// `CmdInsertAA` and `CmdInsertAB` differ only in the flag given to `FbdCmdInsertA`: false
        /// here, true in `CmdInsertAB`.
        /// </summary>
        public void CmdInsertAA(IFbdNet net, int x, int y)
        {
            FbdCmdInsertA cmd;

            cmd = new FbdCmdInsertA(net as FbdNet, x, y, false);

            CmdSync(cmd);
        }
        public void CmdInsertAB(IFbdNet net, int x, int y)
        {
            FbdCmdInsertA cmd;

            cmd = new FbdCmdInsertA(net as FbdNet, x, y, true);

            CmdSync(cmd);
        }
        /// <summary>
        /// Builds an `FbdCmdInsertAE` at (x, y), with the net cast by `as`.
        /// </summary>
        public void CmdInsertAE(IFbdNet net, int x, int y)
        {
            FbdCmdInsertAE cmd;

            cmd = new FbdCmdInsertAE(net as FbdNet, x, y);

            CmdSync(cmd);
        }
        /// <summary>
        /// Builds an `FbdCmdRemoveA` at (x, y), with the net cast by `as`.
        /// </summary>
        public void CmdRemoveA(IFbdNet net, int x, int y)
        {
            FbdCmdRemoveA cmd;

            cmd = new FbdCmdRemoveA(net as FbdNet, x, y);

            CmdSync(cmd);
        }
    }
}
