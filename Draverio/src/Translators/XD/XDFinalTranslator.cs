/*
 * Converts an XD project, read from the project's file by XDTranslator, into the project's ladder
 * programs. Translate builds the unit and value remap systems once per call. For each XD ladder it
 * then reuses or creates a Lad and cuts the ladder's rows into nets at comment blocks and at the
 * edges of top-level GROUP/GROUPE regions. Each net gets its text from _TranslateComment and its
 * units from _TranslateRange. _TranslateRange reads the remap systems stored in the two fields, so
 * those fields must be set before any range is translated.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Translators;
using Draverio.Core;
using Draverio.Core.Programs.Ladders;
using Draverio.Translators.XD.Remap;
using System;
using System.Linq;
using System.Text;

namespace Draverio.Translators.XD
{
    public class XDFinalTranslator : IOtherCorpoTranslator
    {
        /// <summary>
        /// Both remap systems are rebuilt at the start of each Translate call and read by
        /// _TranslateRange to turn XD units into ladder type names and operand strings.
        /// </summary>
        private XDUnitRemapSystem unitsys;
        private XDValueRemapSystem valsys;
        public void Translate(IProject project, IProjectWritableProgress prog)
        {
            using (var trans = new XDTranslator(project.Filename))
            {
                var xdprj = trans.Translate(prog);
                unitsys = new XDUnitRemapSystem();
                valsys = new XDValueRemapSystem(xdprj);
                App.MC.XDDetermine(unitsys);
                App.MC.XDDetermine(valsys);

                foreach (var xdlad in xdprj.Ladders)
                {
                    // The ladder named Main fills the project's existing main Lad, which is
                    // detached here and added back once its nets are built; any other ladder gets
                    // a new Lad that is added at once.
                    var lad = (Lad)project.Main;
                    if (xdlad.Name.Equals("Main"))
                        project.RemoveLad(lad);
                    else
                    {
                        lad = new Lad((Project)project, false);
                        project.AddLad(lad);
                    }
                    lad.ProgType = Enum_ProgramType.Application;
                    // Existing nets are disposed before the list is cleared, so a reused Lad
                    // starts empty.
                    foreach (LadNet net in lad.Nets)
                        net.Dispose();
                    lad.Nets.Clear();

                    // i is the index of the current comment block's first line, with -1 standing
                    // for a synthetic line at row -1. ni is the index after the block, sr the
                    // first row not yet put in a net, and R the GROUP nesting depth.
                    int i = -1, ni = 0;
                    int sr = 0;
                    int R = 0;
                    for (; i < xdlad.Lines.Count(); i = ni)
                    {
                        XDLineComment line = i < 0 ? (new XDLineComment(xdlad) { Y = -1 }) : xdlad.Lines[i], nline = null;
                        ni = i + 1;
                        // Extends the block over comment lines on consecutive rows; for example,
                        // lines at rows 3, 4 and 7 give the block 3 to 4 with nline at row 7. The
                        // synthetic row -1 merges with a real line at row 0.
                        for (; ni < xdlad.Lines.Count(); ni++)
                        {
                            nline = xdlad.Lines[ni];
                            if (nline.Y > line.Y + 1)
                                break;
                            line = nline;
                        }
                        // The block's rows run up to the next block's first row, or to the
                        // ladder's height after the last block.
                        int Ny = (ni < xdlad.Lines.Count() ? nline.Y : xdlad.Height);
                        for (int y = line.Y; y < Ny; y++)
                        {
                            // Only column 0 is checked for group markers.
                            switch (xdlad.GetUnit(0, y)?.InstName)
                            {
                                case "GROUP":
                                    // An opening GROUP at depth 0 closes the rows before it into a
                                    // net, so the group starts a net of its own; a nested GROUP
                                    // only raises the depth.
                                    if (R++ == 0 && sr < y)
                                    {
                                        var net = new LadNet(lad);
                                        net.ProgType = Enum_ProgramType.Application;
                                        net.ID = lad.Count;
                                        lad.Nets.Add(net);
                                        _TranslateComment(net, xdlad, sr, i, ni);
                                        _TranslateRange(net, xdlad, sr, y - sr);
                                        sr = y + 1;
                                    }
                                    break;
                                case "GROUPE":
                                    // When the outermost GROUPE is reached, the rows from sr up to
                                    // the row before the marker form one net. For example, with sr
                                    // below 2, a GROUP at row 2 and a GROUPE at row 6 give a net
                                    // of rows 3 to 5, leaving both marker rows out.
                                    if (--R == 0 && sr < y)
                                    {
                                        var net = new LadNet(lad);
                                        net.ProgType = Enum_ProgramType.Application;
                                        net.ID = lad.Count;
                                        lad.Nets.Add(net);
                                        _TranslateComment(net, xdlad, sr, i, ni);
                                        _TranslateRange(net, xdlad, sr, y - sr);
                                        sr = y + 1;
                                    }
                                    break;
                            }
                        }
                        // Rows left after the block's last group go into one net, unless a group
                        // is still open; in that case they wait for its GROUPE in a later block.
                        if (R == 0 && sr < Ny)
                        {
                            var net = new LadNet(lad);
                            net.ProgType = Enum_ProgramType.Application;
                            net.ID = lad.Count;
                            lad.Nets.Add(net);
                            _TranslateComment(net, xdlad, sr, i, ni);
                            _TranslateRange(net, xdlad, sr, Ny - sr);
                            sr = Ny;
                        }
                    }
                    // Rows still unassigned after all blocks, as left by a GROUP with no matching
                    // GROUPE, form a final net; here i equals ni, so its comment is empty.
                    if (sr < xdlad.Height)
                    {
                        var net = new LadNet(lad);
                        net.ProgType = Enum_ProgramType.Application;
                        net.ID = lad.Count;
                        lad.Nets.Add(net);
                        _TranslateComment(net, xdlad, sr, i, ni);
                        _TranslateRange(net, xdlad, sr, xdlad.Height - sr);
                    }

                    // The main Lad is added back to the project and opened in the main window's
                    // tab, with the tab call run through the window's DispatcherInvoke.
                    if (lad.IsMain)
                    {
                        project.AddLad(lad);
                        App.MW.DispatcherInvoke(() =>
                        {
                            App.MW.MainTab.Item_Show(lad);
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Joins the comments of lines i to ni-1 with newlines, skipping the synthetic index -1,
        /// but only when the net starts at or above the block's last comment row. Later nets cut
        /// from the same block by groups therefore get an empty comment. For example, comment lines
        /// at rows 5 and 6 and a net starting at row 5 give the two comments joined by one newline.
        /// </summary>
        protected void _TranslateComment(LadNet net, XDLadder xdlad, int sy, int i, int ni)
        {
            var last = ni - 1 < 0 ? (new XDLineComment(xdlad) { Y = -1 }) : xdlad.Lines[ni - 1];
            StringBuilder builder = new StringBuilder();
            if (sy <= last.Y)
                for (int j = i; j < ni; j++)
                {
                    if (j < 0)
                        continue;
                    var line = xdlad.Lines[j];
                    if (builder.Length > 0)
                        builder.Append("\n");
                    builder.Append(line.Comment);
                }
            net.Comment = builder.ToString();
        }
        /// <summary>
        /// Copies rows sy to sy+h-1 of the XD grid into the net, with row sy becoming net row 0.
        /// </summary>
        protected void _TranslateRange(LadNet net, XDLadder xdlad, int sy, int h)
        {
            // Drops leading rows that have no unit in any column; vertical lines alone do not keep
            // a row. h never goes below 1.
            bool flag = true;
            while (h > 1 && flag)
            {
                flag = true;
                for (int x = 0; flag && x < xdlad.Width; x++)
                {
                    if (xdlad.GetUnit(x, sy) != null)
                        flag = false;
                }
                if (flag)
                {
                    sy++;
                    h--;
                }
            }
            // Drops trailing empty rows the same way.
            flag = true;
            while (h > 1 && flag)
            {
                flag = true;
                for (int x = 0; flag && x < xdlad.Width; x++)
                {
                    if (xdlad.GetUnit(x, sy + h - 1) != null)
                        flag = false;
                }
                if (flag)
                {
                    h--;
                }
            }
            for (int j = sy; j < sy + h; j++)
            {
                for (int i = 0; i < xdlad.Width; i++)
                {
                    var xdup = xdlad.GetUnit(i, j);
                    // A vertical line in the last column is not copied.
                    if (xdlad.GetVLine(i, j) != null && i + 1 < xdlad.Width)
                    {
                        var ul = LadUnit.Create(net, LadUnitType.VLINE);
                        ul.X = i;
                        ul.Y = j - sy;
                        net.Set(ul);
                    }
                    // Group markers only mark net boundaries and become no unit.
                    if (xdup != null
                        && !xdup.InstName.Equals("GROUP")
                        && !xdup.InstName.Equals("GROUPE"))
                    {
                        if (xdup.InstName.Equals("HLINE"))
                        {
                            var ul = LadUnit.Create(net, LadUnitType.HLINE);
                            ul.X = i;
                            ul.Y = j - sy;
                            net.Set(ul);
                            continue;
                        }
                        // Convert yields the target type name first, then the operand texts.
                        var strs = unitsys.Convert(xdup, valsys);
                        if (strs.Length > 0)
                        {
                            var laduptype = LadUnitType.Parse(strs[0]);
                            LadUnit ul = null;
                            // When the name parses to the LCM type, or does not parse at all, the
                            // unit is treated as LCM, and GetAnnounce picks its variant from the
                            // number of strings. A parsed LCM name is dropped from the list first;
                            // an unparsed name stays and becomes the first text.
                            if (laduptype?.E == Enum_ILadUnitType.LCM)
                                strs = strs.Skip(1).ToArray();
                            if (laduptype == null)
                                laduptype = LadUnitType.Get(Enum_ILadUnitType.LCM);
                            if (laduptype?.E == Enum_ILadUnitType.LCM)
                                laduptype = laduptype.GetAnnounce(strs.Count());
                            switch (laduptype?.Shape?.E)
                            {
                                // Output shapes are placed at the column that net.GetOutputX gives
                                // for the row, not at the XD column. HLINE units then fill
                                // leftward from there until they meet column 0, a vertical line at
                                // the upper-left or left cell, or an occupied cell to the left.
                                case Enum_ILadUnitShape.BottomU:
                                case Enum_ILadUnitShape.TopU:
                                    ul = LadUnit.Create(net, laduptype);
                                    ul.Y = j - sy;
                                    ul.X = net.GetOutputX(ul.Y);
                                    net.Set(ul);
                                    int x = ul.X;
                                    int y = ul.Y;
                                    var n = net.GetV(x - 1, y - 1);
                                    var v = net.GetV(x - 1, y);
                                    var u = net.GetU(x - 1, y);
                                    while (x > 0 && n == null && v == null)
                                    {
                                        if (u != null)
                                            break;
                                        var linex = LadUnit.Create(net, LadUnitType.HLINE);
                                        linex.X = --x;
                                        linex.Y = ul.Y;
                                        net.Set(linex);
                                        n = net.GetV(x - 1, y - 1);
                                        v = net.GetV(x - 1, y);
                                        u = net.GetU(x - 1, y);
                                    }
                                    break;
                                // These shapes keep their XD column. Any other shape, or a null
                                // type, leaves ul null, and nothing is placed.
                                case Enum_ILadUnitShape.Block:
                                case Enum_ILadUnitShape.Normal:
                                case Enum_ILadUnitShape.DoubleSym:
                                    ul = LadUnit.Create(net, laduptype);
                                    ul.Y = j - sy;
                                    ul.X = i;
                                    net.Set(ul);
                                    break;
                            }
                            if (ul != null)
                            {
                                switch (ul.Type?.E)
                                {
                                    // LCM texts line up with strs directly; for other types
                                    // strs[0] is the type name, so their texts start at strs[1].
                                    // Extra strings or extra slots are ignored.
                                    case Enum_ILadUnitType.LCM:
                                        for (int k = 0; k < ul.Count; k++)
                                        {
                                            if (k >= strs.Count())
                                                break;
                                            ul[k].Text = strs[k];
                                        }
                                        break;
                                    default:
                                        for (int k = 0; k < ul.Count; k++)
                                        {
                                            if (k + 1 >= strs.Count())
                                                break;
                                            ul[k].Text = strs[k + 1];
                                        }
                                        break;
                                }
                            }

                        }
                    }
                }
            }
        }
    }
}
