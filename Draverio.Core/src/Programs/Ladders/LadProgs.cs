/*
 * Implements the ladder editor's structural editing and clipboard commands for merging and
 * splitting networks, inserting and removing rows, columns and networks, and copying or cutting
 * selections. The merge, split, insert and remove commands first check CanSyncExecute and read the
 * current range from `select`. They then build a command object for the program type (Lad, STL or
 * FBD) and pass it to CmdSync. Row and column edits are wrapped in a LadCmdGroup, and removals of
 * rows and columns reuse the insert command types with a negative count. Copy serialises units or
 * networks through a BinaryWriter into a byte array tagged with a clipboard type, and STL copies
 * also get a readable text form. Cut copies without moving the selection and then removes, so the
 * removal still sees the copied range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.STLs;

namespace Draverio.Core.Programs.Ladders
{
    partial class Lad
    {

        public void CmdNetMerge()
        {
            if (!CanSyncExecute()) return;
            // The range is captured before select.Enter runs, so the merge command receives the
            // networks as selected when the call was made, whatever Enter does to the selection.
            var y0 = select.N0;
            var y1 = select.N1;
            // Moves the selection into the first selected network, if it exists, before the merge
            // command is built.
            var net = this[select.N0];
            if (net != null) select.Enter(net);
            switch (ProgType)
            {
                case Enum_ProgramType.Lad:
                    var c1 = new LadCmdNetMerge(this, y0, y1);
                    this.CmdSync(c1);
                    break;
                case Enum_ProgramType.STL:
                    var c2 = new StlCmdNetMerge(this, y0, y1);
                    this.CmdSync(c2);
                    break;
                case Enum_ProgramType.FBD:
                    var c3 = new FbdCmdNetMerge(this, y0, y1);
                    this.CmdSync(c3);
                    break;
                // For an unset or unknown program type, no command is issued.
                case Enum_ProgramType.None:
                default:
                    break;
            }
        }

        public void CmdNetSplit()
        {
            if (!CanSyncExecute()) return;
            // The selected network is split at row select.Y0. STL and FBD pass the network's
            // StlNet or FbdNet view instead of the ladder network itself.
            switch (ProgType)
            {
                case Enum_ProgramType.Lad:
                    var c1 = new LadCmdNetSplit(this.select.Net, this.select.Y0);
                    this.CmdSync(c1);
                    break;
                case Enum_ProgramType.STL:
                    var c2 = new StlCmdNetSplit(this.select.Net.StlNet, this.select.Y0);
                    this.CmdSync(c2);
                    break;
                case Enum_ProgramType.FBD:
                    var c3 = new FbdCmdNetSplit(this.select.Net.FbdNet, this.select.Y0);
                    this.CmdSync(c3);
                    break;
                case Enum_ProgramType.None:
                default:
                    break;
            }
        }

        public void CmdRemoveR()
        {
            if (!CanSyncExecute()) return;
            var net = select.Net;
            switch (select.E)
            {
                // A selection that crosses networks cannot be removed row by row, so it falls back
                // to the general CmdRemove.
                case Enum_ILadSelect.MuitiCross: this.CmdRemove(); break;
                // The row range is inclusive. For example, Y0=2 and Y1=4 remove 3 rows starting at
                // row 2.
                case Enum_ILadSelect.Multi: if (net != null) this.CmdRemoveR(net, select.Y0, select.Y1 - select.Y0 + 1); break;
                case Enum_ILadSelect.Single: if (net != null) this.CmdRemoveR(net, select.Y, 1); break;
                default:
                    break;
            }
        }

        public void CmdRemoveC()
        {
            if (!CanSyncExecute()) return;
            var net = select.Net;
            switch (select.E)
            {
                case Enum_ILadSelect.MuitiCross: this.CmdRemove(); break;
                // The column count is inclusive, like the rows in CmdRemoveR. For example, X0=1
                // and X1=1 remove one column at X=1.
                case Enum_ILadSelect.Multi: if (net != null) this.CmdRemoveC(net, select.X0, select.X1 - select.X0 + 1); break;
                case Enum_ILadSelect.Single: if (net != null) this.CmdRemoveC(net, select.X, 1); break;
                default:
                    break;
            }
        }

        public void CmdRemoveN()
        {
            if (!CanSyncExecute()) return;
            // An ALL selection is ignored here, and nothing is removed.
            if (select.E == Enum_ILadSelect.ALL) return;
            // Removes N1-N0+1 networks starting at N0. For example, N0=0 and N1=2 remove three
            // networks.
            this.CmdRemoveN(select.N0, select.N1 - select.N0 + 1);
        }

        public void CmdInsertR(ILadNet net, int y, int count)
        {
            if (!CanSyncExecute()) return;
            // The group is passed to CmdSync even when no branch adds to it. For example, with
            // type None an empty group is still synced.
            var g = new LadCmdGroup(this);
            if (this.ProgType == Enum_ProgramType.Lad)
            {
                var c1 = new LadCmdRow((LadNet)net, y, count);
                g.Cmds.Add(c1);
            }
            else if (this.ProgType == Enum_ProgramType.STL)
            {
                // STL has no row command, so inserted rows become empty units added through a
                // single StlCmdU.
                var stl = (StlNet)net.StlNet;
                var c2 = new StlCmdU(stl);
                g.Cmds.Add(c2);
                for (int i = 0; i < count; i++)
                {
                    var u = new StlUnit(stl, StlUnitType.NULL);
                    // Each new unit takes a consecutive ID starting at y. For example, y=3 and
                    // count=2 give IDs 3 and 4.
                    u.ID = y + i;
                    c2.StlAdds.Add(u);
                }
            }
            else if (this.ProgType == Enum_ProgramType.FBD)
            {
                var c3 = new FbdCmdRow((FbdNet)net.FbdNet, y, count);
                g.Cmds.Add(c3);
            }
            this.CmdSync(g);
        }
        public void CmdInsertC(ILadNet net, int x, int count)
        {
            if (!CanSyncExecute()) return;
            // Only Lad and FBD add a command. For an STL program the group stays empty.
            var g = new LadCmdGroup(this);
            if (this.ProgType == Enum_ProgramType.Lad)
            {
                var c1 = new LadCmdColumn(net as LadNet, x, count);
                g.Cmds.Add(c1);
            }
            else if (this.ProgType == Enum_ProgramType.FBD)
            {
                var c3 = new FbdCmdColumn((FbdNet)net.FbdNet, x, count);
                g.Cmds.Add(c3);
            }
            this.CmdSync(g);
        }

        public void CmdInsertCXY(ILadNet net, int x, int y, int count)
        {
            if (!CanSyncExecute()) return;
            var g = new LadCmdGroup(this);
            if (this.ProgType == Enum_ProgramType.Lad)
            {
                var c = new LadCmdColumnXY(net as LadNet, x, y, count);
                g.Cmds.Add(c);
            }
            else if (this.ProgType == Enum_ProgramType.FBD)
            {
                // FBD ignores y and inserts whole columns at x, so this behaves like CmdInsertC
                // for FBD.
                var c3 = new FbdCmdColumn((FbdNet)net.FbdNet, x, count);
                g.Cmds.Add(c3);
            }
            this.CmdSync(g);
        }

        public void CmdRemoveR(ILadNet net, int y, int count)
        {
            if (!CanSyncExecute()) return;
            var g = new LadCmdGroup(this);
            if (this.ProgType == Enum_ProgramType.Lad)
            {
                // A negative count turns the row insert command into a removal of count rows
                // starting at y. STL adds nothing to the group here.
                var c1 = new LadCmdRow(net as LadNet, y, -count);
                g.Cmds.Add(c1);
            }
            else if (this.ProgType == Enum_ProgramType.FBD)
            {
                var c3 = new FbdCmdRow((FbdNet)net.FbdNet, y, -count);
                g.Cmds.Add(c3);
            }
            this.CmdSync(g);
        }
        public void CmdRemoveC(ILadNet net, int x, int count)
        {
            if (!CanSyncExecute()) return;
            // When S7Pro is present, a ladder column removal goes to the active item's S7Lad and
            // returns without CmdSync. Only the single column at x is passed, whatever count is.
            // If ActivedItem or S7Lad is null, the null-conditional calls do nothing.
            if (this.ProgType == Enum_ProgramType.Lad && App.MC.S7Pro != null)
            {
                App.LV.ActivedItem?.S7Lad?.CmdRemoveColumn(net, x);
                return;
            }
            var g = new LadCmdGroup(this);
            if (this.ProgType == Enum_ProgramType.Lad)
            {
                var c1 = new LadCmdColumn(net as LadNet, x, -count);
                g.Cmds.Add(c1);
            }
            else if (this.ProgType == Enum_ProgramType.FBD)
            {
                var c3 = new FbdCmdColumn((FbdNet)net.FbdNet, x, -count);
                g.Cmds.Add(c3);
            }
            this.CmdSync(g);
        }

        public void CmdCopy()
        {
            // After copying, the selection is re-entered at the top-left corner of the same
            // network's selection.
            _CmdCopy();
            select.Enter(select.Net, select.X0, select.Y0);
        }

        public void CmdCut()
        {
            // The false argument matters only for a cross-network selection. It stops CmdNetCopy
            // from moving the selection before CmdRemove uses it.
            _CmdCopy(false);
            CmdRemove();
            select.Enter(select.Net, select.X0, select.Y0);
        }

        public void CmdNetCut()
        {
            // The copy keeps the selection so that CmdNetRemove deletes the same networks that
            // were just copied.
            CmdNetCopy(false);
            CmdNetRemove();
        }

        void _CmdCopy(bool release_selected = true)
        {
            // A selection that spans networks is copied as whole networks through CmdNetCopy
            // instead of as units.
            if (select.E == Enum_ILadSelect.MuitiCross)
            {
                CmdNetCopy(release_selected);
                return;
            }
            // Ladder and FBD payloads are laid out as X, Y and a unit count (each an int),
            // followed by each unit's own Save data. STL payloads have only the count and the
            // units.
            MemoryStream memory = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(memory);
            var sb = new StringBuilder();
            var t = Enum_ClipboardDataType.None;
            if (ProgType == Enum_ProgramType.Lad)
            {
                if (select.E == Enum_ILadSelect.Single)
                {
                    var u = select.Selected;
                    t = Enum_ClipboardDataType.LadUnit;
                    // With no selected unit this writes X=0, Y=0 and count 0. The payload then has
                    // the same shape as a selection that holds no units.
                    bw.Write(u?.X ?? 0);
                    bw.Write(u?.Y ?? 0);
                    bw.Write(u == null ? 0 : 1);
                    if (u != null) u.Save(bw);
                }
                else if (select.E == Enum_ILadSelect.Multi)
                {
                    // When there is no network, an empty array stands in, so the payload is still
                    // written with count 0.
                    var collection = select.Net?.GetR(select.X0, select.X1, select.Y0, select.Y1) ?? new ILadUnit[] { };
                    t = Enum_ClipboardDataType.LadUnit;
                    // The selection's top-left corner is written before the units.
                    bw.Write(select.X0);
                    bw.Write(select.Y0);
                    bw.Write(collection.Count());
                    foreach (var f in collection) f.Save(bw);
                }
            }
            else if (ProgType == Enum_ProgramType.STL)
            {
                if (select.E == Enum_ILadSelect.Single)
                {
                    var u = (StlUnit)select.SelectedStl;
                    t = Enum_ClipboardDataType.StlUnit;
                    bw.Write(u == null ? 0 : 1);
                    if (u != null) u.Save(bw);

                    if (u != null)
                    {
                        // The text form is the unit's type name followed by each operand's
                        // ShowName, separated by spaces.
                        sb.Append(u.Type.Name);
                        for (int i = 0; i < u.Count; i++)
                        {
                            sb.Append(" ");
                            sb.Append(u[i].ShowName);
                        }
                    }
                }
                else if (select.E == Enum_ILadSelect.Multi)
                {
                    var us = new List<IStlUnit>();
                    t = Enum_ClipboardDataType.StlUnit;
                    // Rows Y0 through Y1 are visited inclusively, and missing rows are skipped.
                    // The written count is therefore the number of units found, not Y1-Y0+1.
                    for (int r = select.Y0; r <= select.Y1; r++)
                    {
                        var u = select.Net?.StlNet[r];
                        if (u != null)
                        {
                            us.Add(u);
                        }
                    }
                    bw.Write(us.Count());
                    foreach (StlUnit u in us)
                    {
                        u.Save(bw);

                        sb.Append(u.Type.Name);
                        for (int i = 0; i < u.Count; i++)
                        {
                            sb.Append(" ");
                            sb.Append(u[i].ShowName);
                        }
                        // Each unit goes on its own line, so a multi-row copy yields one text line
                        // per instruction.
                        sb.Append("\n");
                    }
                }
            }
            else if (ProgType == Enum_ProgramType.FBD)
            {
                if (select.E == Enum_ILadSelect.Single)
                {
                    var u = (FbdUnit)select.SelectedFbd;
                    t = Enum_ClipboardDataType.FbdUnit;
                    bw.Write(u?.X ?? 0);
                    bw.Write(u?.Y ?? 0);
                    bw.Write(u == null ? 0 : 1);
                    if (u != null) u.Save(bw);
                }
                else if (select.E == Enum_ILadSelect.Multi)
                {
                    var collection = select.Net?.FbdNet?.GetR(select.X0, select.X1, select.Y0, select.Y1) ?? new IFbdUnit[] { };
                    t = Enum_ClipboardDataType.FbdUnit;
                    bw.Write(select.X0);
                    bw.Write(select.Y0);
                    bw.Write(collection.Count());
                    foreach (FbdUnit f in collection) f.Save(bw);
                }
            }
            // The clipboard is set only if a branch chose a data type. Other selection kinds leave
            // the clipboard untouched.
            if (t != Enum_ClipboardDataType.None)
            {
                var data = memory.ToArray();
                // Text is attached only when some was built, which happens only for STL units that
                // were found.
                if (sb.Length > 0)
                {
                    ClipboardHelper.SetDataAndText(t, data, sb.ToString());
                }
                else
                {
                    ClipboardHelper.SetData(t, data);
                }
            }
            // The data has already been copied out by ToArray, so closing the writer and stream
            // here does not affect what went to the clipboard.
            bw.Close();
            memory.Close();
        }

        public void CmdNetCopy(bool release_selected = true)
        {
            MemoryStream memory = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(memory);
            var sb = new StringBuilder();
            var t = Enum_ClipboardDataType.None;
            if (ProgType == Enum_ProgramType.Lad)
            {
                var us = new List<ILadNet>();
                // Networks N0 through N1 are visited inclusively. Missing indices are skipped, so
                // the written count can be smaller than the range.
                for (int r = select.N0; r <= select.N1; r++)
                {
                    var u = this[r];
                    if (u != null)
                    {
                        us.Add(u);
                    }
                }
                t = Enum_ClipboardDataType.LadNet;
                // The network payload is the first selected index N0, then the network count, then
                // each network's Save data.
                bw.Write(select.N0);
                bw.Write(us.Count());
                foreach (ILadNet u in us)
                {
                    u.Save(bw);
                }
                // With release_selected, the selection collapses to the origin of the first copied
                // network.
                if (release_selected)
                {
                    var u = us.FirstOrDefault();
                    if (u != null) select.Enter(u, 0, 0);
                }
            }
            else if (ProgType == Enum_ProgramType.STL)
            {
                var us = new List<IStlNet>();
                for (int r = select.N0; r <= select.N1; r++)
                {
                    var u = Stl[r];
                    if (u != null)
                    {
                        us.Add(u);
                    }
                }
                t = Enum_ClipboardDataType.StlNet;
                bw.Write(select.N0);
                bw.Write(us.Count());
                foreach (StlNet u in us)
                {
                    u.Save(bw);

                    // Each STL network's text begins with a header line holding the localized
                    // network label and the network ID, followed by the comment when one exists.
                    sb.Append(string.Format("{0} {1}\n", Draverio.Common.Properties.Resources.Network, u.ID));
                    if (!string.IsNullOrEmpty(u.LadNet.Comment))
                    {
                        sb.Append(u.LadNet.Comment);
                        sb.Append("\n");
                    }
                    for (int i = 0; i < u.Count; i++)
                    {
                        var z = u[i];
                        // Empty NULL-type units are left out of the text, so blank rows do not
                        // appear in it. They are still included in the binary Save data.
                        if (z != null && z.Type.E != Enum_IStlUnitType.NULL)
                        {
                            sb.Append(z.Type.Name);
                            for (int m = 0; m < z.Count; m++)
                            {
                                sb.Append(" ");
                                sb.Append(z[m].ShowName);
                            }
                            sb.Append("\n");
                        }
                    }
                }
                var net = us.FirstOrDefault();
                // The selection moves through net.LadNet, because the selection works on ladder
                // networks even for STL.
                if (release_selected && net != null) select.Enter(net.LadNet, 0, 0);
            }
            else if (ProgType == Enum_ProgramType.FBD)
            {
                var us = new List<IFbdNet>();
                for (int r = select.N0; r <= select.N1; r++)
                {
                    var u = this.Fbd[r];
                    if (u != null)
                    {
                        us.Add(u);
                    }
                }
                // FBD builds no text, so only the binary data is placed on the clipboard.
                t = Enum_ClipboardDataType.FbdNet;
                bw.Write(select.N0);
                bw.Write(us.Count());
                foreach (FbdNet u in us)
                {
                    u.Save(bw);
                }
                var net = us.FirstOrDefault();
                if (release_selected && net != null) select.Enter(net.LadNet, 0, 0);
            }
            // As in _CmdCopy, the clipboard is set only when a program type branch ran, and text
            // is attached only when STL text was built.
            if (t != Enum_ClipboardDataType.None)
            {
                var data = memory.ToArray();
                if (sb.Length > 0)
                {
                    ClipboardHelper.SetDataAndText(t, data, sb.ToString());
                }
                else
                {
                    ClipboardHelper.SetData(t, data);
                }
            }
        }

    }
}
