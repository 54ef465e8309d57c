/*
 * Turns an XD project, read from the project's file, into this program's ladder diagrams: each XD
 * ladder becomes a Lad whose networks (LadNet) are cut from the XD grid of rows. Translate walks
 * each ladder's line comments in blocks of adjacent rows and splits each block's rows into
 * networks at GROUP and GROUPE markers in column 0, closing leftover rows into a network at block
 * ends and at the ladder's end. For each network, _TranslateComment attaches the block's joined
 * comment text and _TranslateRange copies the grid rows, turning XD units into ladder units
 * through the unit and value remap systems. Those two remap systems are fields that Translate
 * builds before any range is translated, so _TranslateRange depends on Translate having set them.
 */
using Draverio.Common;
using Draverio.Core.Programs.Ladders;
using System;
using System.Linq;
using System.Text;

namespace Draverio.Translators.XD
{
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Translators;
    using Draverio.Translators.XD.Remap;

    /// <summary>
    /// XD 的最终翻译器
    /// </summary>
    public class XDFinalTranslator : IOtherCorpoTranslator
    {
        #region - 方法 -
        /// <summary>
        /// Built anew by each Translate call and used by _TranslateRange to turn every XD unit into
        /// a type name followed by argument texts.
        /// </summary>
        Remap.XDUnitRemapSystem unitsys;
        Remap.XDValueRemapSystem valsys;
        /// <summary>
        /// 翻译
        /// </summary>
        public void Translate(IProject project, IProjectWritableProgress prog)
        {
            // The translator is disposed only after every ladder has been built, so all use of
            // xd_project stays inside this block.
            using (XDTranslator tran = new XDTranslator(project.Filename))
            {
                // 开始翻译
                XDProject xd_project = tran.Translate(prog);

                this.unitsys = new XDUnitRemapSystem();
                this.valsys = new XDValueRemapSystem(xd_project);
                // 预处理
                App.MC.XDDetermine(this.unitsys);
                App.MC.XDDetermine(this.valsys);
                foreach (var e in xd_project.Ladders)
                {
                    // 建立新的梯形图
                    Lad lad = (Lad)project.Main;
                    // The XD ladder named "Main" reuses the project's main Lad, which is removed
                    // here and added back below when lad.IsMain holds; every other name gets a new
                    // Lad that is added at once.
                    if(!e.Name.Equals("Main"))
                    {
                        lad = new Lad((Draverio.Core.Project)project, false);
                        project.AddLad(lad);
                    }
                    else
                    {
                        project.RemoveLad(lad);
                    }
                    lad.ProgType = Enum_ProgramType.Lad;

                    // Existing networks are disposed before the list is cleared, so a reused main
                    // Lad starts with no networks.
                    foreach (LadNet n in lad.Nets)
                    {
                        n.Dispose();
                    }
                    lad.Nets.Clear();

                    // current indexes the first line comment of the block being handled, -1
                    // meaning a synthetic comment at row -1 so rows above the first comment also
                    // form a block; ny is the index just past the block; upos is the first row not
                    // yet put in a network; depth is the GROUP nesting level and carries across
                    // blocks.
                    int current = -1;
                    int ny = 0;
                    int upos = 0;
                    int depth = 0;
                    for (; current < e.Lines.Count(); current = ny)
                    {
                        // 创建注释和设置注释部分的内容
                        XDLineComment cm;
                        if (current < 0)
                        {
                            cm = new XDLineComment(e);
                            cm.Y = -1;
                        }
                        else
                        {
                            cm = e.Lines[current];
                        }
                        XDLineComment cm2 = null;
                        // Adjacent comments merge into one block, and the scan stops at the first
                        // comment more than one row below the previous one. Example: comments at
                        // rows 3, 4 and 9 with current = 0 leave cm at row 4 and ny = 2.
                        for (ny = current + 1; ny < e.Lines.Count(); ny++)
                        {
                            cm2 = e.Lines[ny];
                            if (cm2.Y > cm.Y + 1)
                                break;
                            cm = cm2;
                        }
                        // comsy is the first row of the next block, or the ladder height when none
                        // follows; cm2 is only read when ny is in range, where it was just set.
                        int comsy = ny < e.Lines.Count() ? cm2.Y : e.Height;
                        for (int sy = cm.Y; sy < comsy; sy++)
                        {
                            // Only column 0 is checked for group markers; an empty cell, including
                            // row -1 of the synthetic start, yields null and matches no case.
                            switch (e.GetUnit(0, sy)?.InstName)
                            {
                                // depth is raised on every GROUP, but only one at depth 0 closes
                                // rows upos to sy - 1 into a network and moves upos past the
                                // marker row. Example: upos = 0 and GROUP at row 5 give a network
                                // of rows 0-4 and upos = 6.
                                case "GROUP":
                                    // 创建网段, 并把影响的本文赋值给新的网段.
                                    if ((depth++) != 0 || upos >= sy)
                                        break;
                                    {
                                        LadNet net = new LadNet(lad);
                                        net.ProgType = Enum_ProgramType.Lad;
                                        net.ID = lad.Count;
                                        lad.Nets.Add(net);
                                        _TranslateComment(net, e, upos, current, ny);
                                        _TranslateRange(net, e, upos, sy - upos);
                                        upos = sy + 1;
                                    }
                                    break;
                                // The GROUPE that brings depth back to 0 closes the group body
                                // into one network and skips the marker row; GROUP at row 5 and
                                // GROUPE at row 9 give a body of rows 6-8.
                                case "GROUPE":
                                    if (--depth == 0 && upos < sy)
                                    {
                                        // 创建网段, 并把影响的本文赋值给新的网段.
                                        LadNet net = new LadNet(lad);
                                        net.ProgType = Enum_ProgramType.Lad;
                                        net.ID = lad.Count;
                                        lad.Nets.Add(net);
                                        _TranslateComment(net, e, upos, current, ny);
                                        _TranslateRange(net, e, upos, sy - upos);
                                        upos = sy + 1;
                                    }
                                    break;
                            }
                        }
                        // Outside any group, rows left before the next comment block form a
                        // network here, so the next block starts its own network; while a group is
                        // open, its rows run on into later blocks.
                        if (depth == 0 && upos < comsy)
                        {
                            // 创建网段, 并把影响的本文赋值给新的网段.
                            LadNet net = new LadNet(lad);
                            net.ProgType = Enum_ProgramType.Lad;
                            net.ID = lad.Count;
                            lad.Nets.Add(net);
                            _TranslateComment(net, e, upos, current, ny);
                            _TranslateRange(net, e, upos, comsy - upos);
                            upos = comsy;
                        }
                    }
                    // Rows after the last network, such as a group whose GROUPE never came, become
                    // one final network; current and ny both equal Lines.Count() here, so its
                    // comment comes out empty.
                    if (upos < e.Height)
                    {

                        // 创建网段, 并把影响的本文赋值给新的网段.
                        LadNet net = new LadNet(lad);
                        net.ProgType = Enum_ProgramType.Lad;
                        net.ID = lad.Count;
                        lad.Nets.Add(net);
                        _TranslateComment(net, e, upos, current, ny);
                        _TranslateRange(net, e, upos, e.Height - upos);
                    }
                    // Only the main Lad, removed from the project earlier, is added back here, and
                    // its tab is shown through App.MW.DispatcherInvoke.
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
        /// 翻译批注
        /// </summary>
        protected void _TranslateComment(LadNet net, XDLadder xdlad, int sy, int i, int ni)
        {
            // The block's last comment (index ni - 1) decides: the net gets the block's comments i
            // to ni - 1 joined by newlines only if it starts at or above that comment's row, so
            // later nets of the same block get an empty comment; index -1 stands for the synthetic
            // start and is skipped. Example: comments "a" at row 3 and "b" at row 4 give a net
            // starting at row 3 "a\nb", and a second net starting at row 10 "".
            XDLineComment cm;
            if (ni - 1 < 0)
            {
                cm = new XDLineComment(xdlad);
                cm.Y = -1;
            }
            else
            {
                cm = xdlad.Lines[ni - 1];
            }
            // 设置备注
            StringBuilder sbuilder = new StringBuilder();
            if (sy <= cm.Y)
            {
                for (int j = i; j < ni; j++)
                {
                    if (j < 0)
                        continue;
                    XDLineComment ncm = xdlad.Lines[j];
                    if (sbuilder.Length > 0)
                    {
                        sbuilder.Append("\n");
                    }
                    sbuilder.Append(ncm.Comment);
                }
            }
            net.Comment = sbuilder.ToString();
        }
        /// <summary>
        /// Copies rows sy to sy + h - 1 of the XD grid into net with row numbers relative to the
        /// first kept row; blank rows at both ends are trimmed first, keeping at least one row.
        /// </summary>
        protected void _TranslateRange(LadNet net, XDLadder xdlad, int sy, int h)
        {
            // 去掉首尾的空行
            bool ok = true;
            // A row counts as blank when no column holds a unit; vertical lines are not checked.
            // Example: sy = 4, h = 5 with rows 4 and 5 empty leaves sy = 6, h = 3.
            while (h > 1& ok)
            {
                ok = true;
                for (int x = 0; ok && x < xdlad.Width; x++)
                {
                    if (xdlad.GetUnit(x, sy) != null)
                    {
                        ok = false;
                    }
                }
                if (ok)
                {
                    sy++;
                    h--;
                }
            }
            ok = true;
            // Same trim from the bottom, testing row sy + h - 1 and shrinking only h.
            while (h > 1 && ok)
            {
                ok = true;
                for (int x = 0; ok && x < xdlad.Width; x++)
                {
                    if (xdlad.GetUnit(x, sy + h - 1) != null)
                    {
                        ok = false;
                    }
                }
                if (ok)
                {
                    h--;
                }
            }

            // 创建所有梯形图单元
            for (int y = sy; y < sy + h; y++)
            {
                for (int x = 0; x < xdlad.Width; x++)
                {
                    XDUnit unit = xdlad.GetUnit(x, y);
                    // A vertical line in the last column is not copied; any other becomes a VLINE
                    // in the same cell, whether or not a unit shares it.
                    if (xdlad.GetVLine(x, y) != null && x + 1 < xdlad.Width)
                    {
                        LadUnit lunit = LadUnit.Create(net, LadUnitType.VLINE);
                        lunit.X = x;
                        lunit.Y = y - sy;
                        net.Set(lunit);
                    }
                    // GROUP and GROUPE markers only delimit networks and produce no ladder unit.
                    if (unit != null && !unit.InstName.Equals("GROUP") && !unit.InstName.Equals("GROUPE"))
                    {
                        if (unit.InstName.Equals("HLINE"))
                        {
                            LadUnit lunit = LadUnit.Create(net, LadUnitType.HLINE);
                            lunit.X = x;
                            lunit.Y = y - sy;
                            net.Set(lunit);
                        }
                        else
                        {
                            // The remap returns the target type name first and the argument texts
                            // after it; an empty result drops the unit.
                            string[] ss = unitsys.Convert(unit, valsys);
                            if (ss.Length != 0)
                            {
                                // 获取类型
                                LadUnitType ty = LadUnitType.Parse(ss[0]);
                                LadUnit lunit = null;
                                // For a name that parses to an Announce type the name is dropped
                                // so ss holds only texts; an unparsable name falls back to
                                // Announce without dropping it, so it becomes the first text.
                                // Example: {"FOO", "D0"} with FOO unparsable gives an Announce
                                // with texts FOO and D0.
                                if (ty != null && ty.E == Enum_ILadUnitType.Announce)
                                {
                                    ss = ss.Skip(1).ToArray();
                                }
                                if (ty == null)
                                {
                                    ty = LadUnitType.Get(Enum_ILadUnitType.Announce);
                                }
                                // The Announce variant is chosen by how many texts ss holds.
                                if (ty != null && ty.E == Enum_ILadUnitType.Announce)
                                {
                                    ty = (LadUnitType)ty.GetAnnounce(ss.Count());
                                }
                                // Output shapes ignore the XD column and go where net.GetOutputX
                                // puts them for this row; input, special and series shapes keep
                                // their XD column; any other shape, or a null type or shape,
                                // creates no unit.
                                switch (ty?.Shape?.E)
                                {
                                    case Enum_ILadUnitShape.Output:
                                    case Enum_ILadUnitShape.OutputRect:
                                        {
                                            lunit = LadUnit.Create(net, ty);
                                            lunit.Y = y - sy;
                                            lunit.X = net.GetOutputX(lunit.Y);
                                            net.Set(lunit);
                                            int midx = lunit.X;
                                            int midy = lunit.Y;
                                            // HLINEs are then laid leftwards until GetV in the
                                            // left column of this row or the row above, or GetU in
                                            // the left cell, finds something, or column 0 is
                                            // reached. Example: output at X = 7 and a unit at X =
                                            // 3 give HLINEs at 6, 5 and 4.
                                            var lu1 = net.GetV(midx - 1, midy - 1);
                                            var lu2 = net.GetV(midx - 1, midy);
                                            var lu3 = net.GetU(midx - 1, midy);
                                            while (midx > 0 && lu1 == null && lu2 == null && lu3 == null)
                                            {
                                                LadUnit hline = LadUnit.Create(net, LadUnitType.HLINE);
                                                hline.X = --midx;
                                                hline.Y = lunit.Y;
                                                net.Set(hline);

                                                lu1 = net.GetV(midx - 1, midy - 1);
                                                lu2 = net.GetV(midx - 1, midy);
                                                lu3 = net.GetU(midx - 1, midy);
                                            }
                                        }
                                        break;
                                    case Enum_ILadUnitShape.Input:
                                    case Enum_ILadUnitShape.Special:
                                    case Enum_ILadUnitShape.SERIES:
                                        lunit = LadUnit.Create(net, ty);
                                        lunit.Y = y - sy;
                                        lunit.X = x;
                                        net.Set(lunit);
                                        break;
                                }
                                if (lunit != null)
                                {
                                    // Announce texts match ss index for index, and the cell is
                                    // done; other types skip ss[0], the type name. Both loops stop
                                    // at the shorter of the unit's argument count and the texts.
                                    if (lunit.Type?.E == Enum_ILadUnitType.Announce)
                                    {
                                        for (int i = 0; i < lunit.Count; i++)
                                        {
                                            if (i >= ss.Length)
                                                break;
                                            lunit[i].Text = ss[i];
                                        }
                                        continue;
                                    }
                                }
                                if (lunit != null)
                                {
                                    for (int i = 0; i < lunit.Count; i++)
                                    {
                                        // Example: with three strings in ss, a unit with two
                                        // arguments gets ss[1] and ss[2].
                                        if (i + 1 >= ss.Length)
                                            break;
                                        lunit[i].Text = ss[i + 1];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
