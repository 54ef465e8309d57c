/*
 * Turns help-document arguments into Markdown table cells and WPF document blocks that show a
 * small program as ladder (LAD), instruction list (STL) or function block diagram (FBD). GetExcel
 * returns a flat, row-major cell array and reports the table's column and row counts through its
 * out parameters. Each view method asks Common.App.MC.HelpPro.AddLad() for a program and fills it
 * from the MMDProg's STL instructions with SetupProg. The LAD and FBD views then convert every net
 * with _Convert inside a LogicCore. Printer then renders the result into a Section. The static
 * UseMcRegister flag is shared by all instances and only changes the INST table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using Draverio.Common;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Core;
using Draverio.Core.Programs.Converts.Logics;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.FBDs;
using Draverio.MarkDown.LADs;
using Draverio.Printers;

namespace Draverio.MarkDown
{
    /// <summary>
    /// Provider that IMMarkDownProvider callers use to get table data and rendered program views
    /// for help documents. Each view call fills the program it gets from AddLad, so calls do not
    /// share net content.
    /// </summary>
    public class MMarkDownProvider : IMMarkDownProvider
    {
        /// <summary>
        /// When false, operand bases whose IsMC is set are left out of the INST register column.
        /// Being static, changing it affects every instance and every later call.
        /// </summary>
        public static bool UseMcRegister = false;

        /// <summary>
        /// 获取表格内容。
        /// </summary>
        /// <param name="args">参数。</param>
        /// <param name="width">宽度。</param>
        /// <param name="height">高度。</param>
        /// <returns>一个数组对象。</returns>
        public string[] GetExcel(string[] args, out int width, out int height)
        {
            // Both sizes start at zero, so a null result, an empty result or an unknown keyword
            // reports a 0 by 0 table.
            width = 0;
            height = 0;

            // Empty arguments give null, while an unrecognised keyword in args[0] falls through
            // the switch and gives an empty array.
            if (args.Length == 0)
                return null;

            // Cells are stored row by row: first the width header cells, then width Markdown
            // separator cells, then width cells per data row. The array therefore holds width *
            // (height + 2) entries whenever a case completes.
            List<string> strlist = new List<string>();

            switch (args[0])
            {
                // INST takes the instruction name in args[1] and lists one row per operand of that
                // instruction.
                case "INST":
                    if (args.Length < 2)
                        return null;
                    var unittype = LadUnitType.Parse(args[1]);
                    if (unittype == null)
                        return null;
                    // A new LadUnitType is built from the parsed kind, and its arguments are reset
                    // and resolved before Count and the indexer are read below.
                    unittype = new LadUnitType(unittype.E);
                    unittype.InvalidateArguments();
                    unittype.V3GetReal();

                    // Four columns: operand name, data type, accepted registers, description.
                    width = 4;
                    height = unittype.Count;

                    strlist.Add(Common.Properties.Resources.HelpExcel_Caption_InputOutput);
                    strlist.Add(Common.Properties.Resources.HelpExcel_Caption_DataType);
                    strlist.Add(Common.Properties.Resources.HelpExcel_Caption_HandledValue);
                    strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Description);
                    // Markdown alignment row: ":--------:" centres the first two columns, and
                    // plain dashes keep the default alignment for the last two.
                    strlist.Add(":--------:");
                    strlist.Add(":--------:");
                    strlist.Add("------------------------");
                    strlist.Add("----------------");

                    for (int i = 0; i < unittype.Count; i++)
                    {
                        // Each operand of the resolved unit type is read as a LadValType.
                        var valtype = (LadValType)unittype[i];

                        // Accepted register bases are sorted into four groups: plain bases, and
                        // bases reached by bit, word or local access. The sets keep each base name
                        // once per operand.
                        HashSet<string> arr_inout = new HashSet<string>();
                        HashSet<string> bitstr = new HashSet<string>();
                        HashSet<string> wordstr = new HashSet<string>();
                        HashSet<string> localstr = new HashSet<string>();

                        // InstanceInputs is a collection of string collections. Every string is
                        // parsed with ValAna, and only its base and access kind are used.
                        foreach (var arg in valtype.InstanceInputs)
                        {
                            foreach (var item in arg)
                            {
                                ValAna val = new ValAna(null, item);

                                // Inputs whose base cannot be resolved, or whose base is Word, add
                                // nothing to the column.
                                if (val.Bas == null || val.Bas.E == Enum_IValBaseType.Word)
                                    continue;

                                if (val.Bas.IsMC && !UseMcRegister)
                                    continue;

                                // In C#, the continue statements inside this switch move on to the
                                // next inner item. Only items with no access kind, or with an
                                // access kind other than these three, reach the plain-base set
                                // below.
                                switch (val.Acc?.E)
                                {
                                    case Enum_IValAccessType.Bit:
                                        if (bitstr.Contains(val.Bas.E.ToString()))
                                            continue;
                                        bitstr.Add(val.Bas.E.ToString());
                                        continue;
                                    case Enum_IValAccessType.Word:
                                        if (wordstr.Contains(val.Bas.E.ToString()))
                                            continue;
                                        wordstr.Add(val.Bas.E.ToString());
                                        continue;
                                    case Enum_IValAccessType.Local:
                                        if (localstr.Contains(val.Bas.E.ToString()))
                                            continue;
                                        localstr.Add(val.Bas.E.ToString());
                                        continue;
                                }

                                if (!arr_inout.Contains(val.Bas.E.ToString()))
                                    arr_inout.Add(val.Bas.E.ToString());
                            }
                        }

                        // Builds the register cell: plain bases joined by "/", then each non-empty
                        // group as its resource prefix, its names joined by "/", and a closing
                        // ")". For example, plain {X, Y} and bit {M} give "X/Y, " +
                        // MarkDown_BitWord + "M)".
                        StringBuilder str_inout = new StringBuilder();
                        if (arr_inout.Count() > 0)
                        {
                            bool first = true;
                            foreach (var item in arr_inout)
                            {
                                if (!first)
                                    str_inout.Append("/");
                                str_inout.Append(item);
                                first = false;
                            }
                        }
                        if (bitstr.Count() > 0)
                        {
                            bool first = true;
                            // The ", " separator is written only when something is already in the
                            // cell, so a cell with only a group does not start with a comma.
                            if (str_inout.Length > 0)
                                str_inout.Append(", ");
                            str_inout.Append(Common.Properties.Resources.MarkDown_BitWord);
                            foreach (var item in bitstr)
                            {
                                if (!first)
                                    str_inout.Append("/");
                                str_inout.Append(item);
                                first = false;
                            }
                            str_inout.Append(")");
                        }
                        // Same layout as the bit group, using the word-access prefix.
                        if (wordstr.Count() > 0)
                        {
                            bool first = true;
                            if (str_inout.Length > 0)
                                str_inout.Append(", ");
                            str_inout.Append(Common.Properties.Resources.MarkDown_WordBit);
                            foreach (var item in wordstr)
                            {
                                if (!first)
                                    str_inout.Append("/");
                                str_inout.Append(item);
                                first = false;
                            }
                            str_inout.Append(")");
                        }
                        // Same layout again, using the local-access prefix.
                        if (localstr.Count() > 0)
                        {
                            bool first = true;
                            if (str_inout.Length > 0)
                                str_inout.Append(", ");
                            str_inout.Append(Common.Properties.Resources.MarkDown_Local);
                            foreach (var item in localstr)
                            {
                                if (!first)
                                    str_inout.Append("/");
                                str_inout.Append(item);
                                first = false;
                            }
                            str_inout.Append(")");
                        }

                        // The four cells are added in the header order, so each row stays width
                        // cells long.
                        strlist.Add(valtype.Name);
                        strlist.Add(valtype.Dat.ToExcelString());
                        strlist.Add(str_inout.ToString());
                        // A null description gives an empty cell rather than a missing one, which
                        // keeps the row-major layout aligned.
                        strlist.Add(valtype.Description?.ToString() ?? string.Empty);
                    }
                    break;
                // PULSE expects a sub-kind in args[1], a start channel in args[2] and a channel
                // count in args[3]. With too few arguments it returns an empty array and a 0 by 0
                // size.
                case "PULSE":

                    if (args.Length < 2)
                        break;

                    switch (args[1])
                    {
                        case "PulseDirection":
                            #region

                            // With fewer than four arguments this case adds nothing, so the result
                            // stays empty and the size stays 0 by 0.
                            if (args.Length < 4)
                                break;

                            int x;
                            // int.TryParse leaves 0 in the out value on failure. A non-numeric
                            // start becomes channel 0, and a non-numeric count gives height 0 with
                            // only the two header rows.
                            int.TryParse(args[2], out x);
                            int h;
                            int.TryParse(args[3], out h);

                            // Two columns: the register, and the output label produced by
                            // SXY.ToSource for the same channel index.
                            width = 2;
                            height = h;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            // Rows cover channels x to x + h - 1. For example, x = 1 and h = 2
                            // give M8103 and M8104, each paired with the output label for channels
                            // 1 and 2.
                            for (int i = x; i < x + h; i++)
                            {
                                strlist.Add($"M{8102 + i }");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                        case "PulseIsOutput":
                            #region

                            if (args.Length < 4)
                                break;

                            int mt;
                            int.TryParse(args[2], out mt);
                            int nt;
                            int.TryParse(args[3], out nt);

                            width = 2;
                            height = nt;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            for (int i = mt; i < mt + nt; i++)
                            {
                                // Same layout as PulseDirection, with register numbers counted
                                // from 8134 plus the channel index.
                                strlist.Add($"M{8134 + i }");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                        case "PulseCount":
                            #region

                            if (args.Length < 4)
                                break;

                            int mv;
                            int.TryParse(args[2], out mv);
                            int nn;
                            int.TryParse(args[3], out nn);

                            width = 2;
                            height = nn;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            // This kind uses two consecutive D registers per channel, so the index
                            // is doubled. Channel 0 gives "D8140(D8141)" and channel 1 gives
                            // "D8142(D8143)".
                            for (int i = mv; i < mv + nn; i++)
                            {
                                strlist.Add($"D{8140 + i * 2}(D{8141 + i * 2})");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                        case "PulseCountOverflow":
                            #region

                            if (args.Length < 4)
                                break;

                            int mx;
                            int.TryParse(args[2], out mx);
                            int np;
                            int.TryParse(args[3], out np);

                            width = 2;
                            height = np;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            for (int i = mx; i < mx + np; i++)
                            {
                                // Single M register per channel, numbered from 8118 plus the
                                // channel index.
                                strlist.Add($"M{8118 + i }");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                        case "PulseCurrentPhase":
                            #region

                            if (args.Length < 4)
                                break;

                            int y;
                            int.TryParse(args[2], out y);
                            int nz;
                            int.TryParse(args[3], out nz);

                            width = 2;
                            height = nz;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            for (int i = y; i < y + nz; i++)
                            {
                                // Single D register per channel, numbered from 8124 plus the
                                // channel index.
                                strlist.Add($"D{8124 + i}");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                        case "PulseErrorPhase":
                            #region

                            if (args.Length < 4)
                                break;

                            int kb;
                            int.TryParse(args[2], out kb);
                            int na;
                            int.TryParse(args[3], out na);

                            width = 2;
                            height = na;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            for (int i = kb; i < kb + na; i++)
                            {
                                // Single D register per channel, numbered from 8108 plus the
                                // channel index.
                                strlist.Add($"D{8108 + i}");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                        case "PulseIgnoreError":
                            #region

                            if (args.Length < 4)
                                break;

                            int mp;
                            int.TryParse(args[2], out mp);
                            int n2;
                            int.TryParse(args[3], out n2);

                            width = 2;
                            height = n2;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            for (int i = mp; i < mp + n2; i++)
                            {
                                // Single M register per channel, numbered from 8070 plus the
                                // channel index.
                                strlist.Add($"M{8070 + i }");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                        case "PulseAccerelateTime":
                            #region

                            if (args.Length < 4)
                                break;

                            int my;
                            int.TryParse(args[2], out my);
                            int n4;
                            int.TryParse(args[3], out n4);

                            width = 2;
                            height = n4;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            for (int i = my; i < my + n4; i++)
                            {
                                // Single D register per channel, numbered from 8092 plus the
                                // channel index.
                                strlist.Add($"D{8092 + i }");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                        case "PlaneSystemIsOutput":
                            #region

                            if (args.Length < 4)
                                break;

                            int n;
                            int.TryParse(args[2], out n);
                            int n5;
                            int.TryParse(args[3], out n5);

                            width = 2;
                            height = n5;

                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_Register);
                            strlist.Add(Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            strlist.Add("--------------");
                            strlist.Add("--------------");

                            for (int i = n; i < n + n5; i++)
                            {
                                // Single M register per channel, numbered from 8144 plus the
                                // channel index.
                                strlist.Add($"M{8144 + i }");
                                strlist.Add($"Y{Common.Converters.Objects.QConverters.SXY.ToSource(i)}");
                            }

                            #endregion
                            break;
                    }

                    // An unknown PULSE sub-kind matches no inner case and leaves the result empty
                    // with a 0 by 0 size.
                    break;
            }

            // The flat array is returned, and callers split it into rows using the width out
            // value.
            return strlist.ToArray();
        }

        /// <summary>
        /// 获取梯形图块。
        /// </summary>
        /// <param name="prog">程序块。</param>
        /// <param name="attribute">请求的属性。</param>
        /// <returns>一个块。</returns>
        public System.Windows.Documents.Block GetLadView(MMDProg prog, Enum_MMarkDownAttributes attribute)
        {
            // The program comes from the help program's AddLad and is refilled below by SetupProg,
            // so whatever nets it held are replaced.
            ILad lad = Common.App.MC.HelpPro.AddLad();

            // Every net is created as STL here, so the loop below converts STL into ladder.
            SetupProg(lad, prog);

            // The LogicCore is disposed once every net has been converted, before printing starts.
            using (ILogicCore logiccore = new LogicCore(lad))
            {
                lad.ProgType = Enum_ProgramType.LAD;

                for (int i = 0; i < lad.Count; i++)
                {
                    ILadNet net = lad[i];

                    // With _tochanged set to true, each net that converts without error switches
                    // its ProgType to LAD. A net that fails keeps STL and has its LogicError set.
                    _Convert(logiccore, net, Enum_ProgramType.LAD, true);
                }
            }

            // The default style renders an image for help documents on a 10000 by 10000 page.
            // ResetPrinter switches to page-fitted printing at a 507 by 778 size.
            Enum_MMDLadStyle ladstyle = Enum_MMDLadStyle.HelpDocumentImage;
            Size pagesize = new Size(10000, 10000);

            switch (attribute)
            {
                case Enum_MMarkDownAttributes.ResetPrinter:
                    ladstyle = Enum_MMDLadStyle.PrinterToPage;
                    pagesize = new Size(507, 778);
                    break;
            }

            // The page context starts from the first net. SetupProg always leaves at least one
            // net, so lad[0] exists even for an empty program.
            MMDLadPageContext pagectx = new MMDLadPageContext(pagesize, lad[0], 0, -1) { Style = ladstyle };

            Section sec = new Section();

            Printer print = new Printer();
            // Printer appends the rendered blocks to the Section, and the Section itself is
            // returned as the Block.
            print.PrintOne(sec.Blocks, (ILad)lad, pagectx);

            return sec;
        }

        /// <summary>
        /// Shared static brush with opaque ARGB (255, 0, 128, 0).
        /// </summary>
        public static System.Windows.Media.Brush Foreground_Comment = new SolidColorBrush(Color.FromArgb(255, 0, 128, 0));

        /// <summary>
        /// 获取Stl视图块。
        /// </summary>
        /// <param name="prog">程序块。</param>
        /// <param name="attribute">请求的属性。</param>
        /// <returns>一个块。</returns>
        public System.Windows.Documents.Block GetStlView(MMDProg prog, Enum_MMarkDownAttributes attribute)
        {
            // The STL view skips conversion and prints the nets in the STL form SetupProg gives
            // them.
            ILad lad = Common.App.MC.HelpPro.AddLad();

            SetupProg(lad, prog);

            // Thickness order is left, top, right, bottom, so the section has no left margin and 2
            // units on the other sides.
            Section sec = new Section()
            { Margin = new Thickness(0, 2, 2, 2) };

            Printer print = new Printer();
            // The STL listing is printed with the source MMDProg passed along as the print
            // context.
            print.PrintOne(sec.Blocks, lad.Stl, prog);

            return sec;
        }

        /// <summary>
        /// 获取功能块图块。
        /// </summary>
        /// <param name="prog">程序块。</param>
        /// <param name="attribute">请求的属性。</param>
        /// <returns>一个块。</returns>
        public System.Windows.Documents.Block GetFbdView(MMDProg prog, Enum_MMarkDownAttributes attribute)
        {
            // Same pipeline as GetLadView, but the nets are converted to FBD and the Fbd
            // collection is printed.
            ILad lad = Common.App.MC.HelpPro.AddLad();

            SetupProg(lad, prog);

            using (ILogicCore logiccore = new LogicCore(lad))
            {
                lad.ProgType = Enum_ProgramType.FBD;

                for (int i = 0; i < lad.Count; i++)
                {
                    ILadNet net = lad[i];

                    // Nets that convert successfully switch to FBD, and failed nets keep STL with
                    // LogicError recorded.
                    _Convert(logiccore, net, Enum_ProgramType.FBD, true);
                }
            }

            Enum_MMDFbdStyle ladstyle = Enum_MMDFbdStyle.HelpDocumentImage;
            Size pagesize = new Size(10000, 10000);

            switch (attribute)
            {
                case Enum_MMarkDownAttributes.ResetPrinter:
                    ladstyle = Enum_MMDFbdStyle.PrinterToPage;
                    pagesize = new Size(507, 778);
                    break;
            }

            // The FBD page context starts from the first FBD network rather than from the first
            // LadNet.
            MMDFbdPageContext pagectx = new MMDFbdPageContext(pagesize, lad.Fbd[0], 0, -1) { Style = ladstyle };

            Section sec = new Section();

            Printer print = new Printer();
            print.PrintOne(sec.Blocks, lad.Fbd, pagectx);

            return sec;
        }

        /// <summary>
        /// 设置程序。
        /// </summary>
        /// <param name="_lad">lad指针。</param>
        /// <param name="prog">程序块。</param>
        protected void SetupProg(ILad _lad, MMDProg prog)
        {
            // The cast requires the concrete Lad implementation, because its Nets list is edited
            // directly.
            Lad lad = (Lad)_lad;

            // Existing nets are disposed and then removed, so a reused program starts empty before
            // the MMDProg is loaded.
            foreach (var net in lad.Nets)
                net.Dispose();
            lad.Nets.Clear();

            // Each MMDProgNet becomes one LadNet whose STL network is emptied and whose ProgType
            // is set to STL. The later LAD and FBD conversions rely on that STL starting point.
            foreach (MMDProgNet e in prog.Nets)
            {
                LadNet ln = new LadNet(lad);
                StlNet sn = ln.StlNet;
                sn.Clear();
                ln.ProgType = Enum_ProgramType.STL;

                // The ID is taken before the Add, so nets are numbered 0, 1, 2 in input order.
                ln.ID = lad.Count;
                lad.Nets.Add(ln);

                // In each MMDProgInst, Items[0] is the mnemonic and the remaining items are
                // operand texts in order.
                foreach (MMDProgInst i in e.Items)
                {
                    StlUnitType stltype = null;
                    if (i.Items.Count() == 0)
                    {
                        // An instruction with no items becomes a NOP.
                        stltype = StlUnitType.Get(Enum_IStlUnitType.NOP);
                    }
                    else
                    {
                        stltype = StlUnitType.Parse(i.Items[0]);
                    }

                    // When the mnemonic cannot be parsed, Parse returns null and the instruction
                    // is dropped without adding a unit.
                    if (stltype != null)
                    {
                        // The logic type is read from the parsed STL type before that type may be
                        // replaced below, so ToLogic uses the parsed value.
                        Enum_StlLogicType logictype = stltype.Logic;

                        // Instructions backed by a ladder unit are rebuilt through a fresh
                        // LadUnitType, and the STL type it resolves to replaces the parsed one.
                        if (stltype.LadType != null)
                        {
                            var unittype = new LadUnitType(stltype.LadType.E);
                            unittype.InvalidateArguments();
                            unittype.V3GetReal();
                            stltype = (StlUnitType)unittype.StlType;
                        }

                        var unit = StlUnit.Create(sn, stltype);
                        unit.ToLogic(logictype);

                        sn.Add(unit);

                        // Operands are filled up to whichever runs out first. For example, three
                        // items and a four-operand unit set unit[0] and unit[1] from Items[1] and
                        // Items[2], then stop at j = 2. Extra texts are ignored.
                        for (int j = 0; j < unit.Count; j++)
                        {
                            if (j + 1 >= i.Items.Count())
                                break;
                            unit[j].Text = i.Items[j + 1];
                        }
                    }
                }
            }

            // An empty program still gets one blank net, so the view methods can index the first
            // net.
            if (lad.Count == 0)
            {
                LadNet ln = new LadNet(lad);
                ln.ID = lad.Count;
                lad.Nets.Add(ln);
            }
        }

        /// <summary>
        /// 会话转换。
        /// </summary>
        /// <param name="_net">逻辑网络。</param>
        /// <param name="_newtype">新的文件类型。</param>
        /// <param name="_tochanged">设置为已经转换。</param>
        /// <returns>如果返回 true 则成功转换，如果返回 false 则未转换。</returns>
        protected bool _Convert(ILogicCore _logiccore, ILadNet _net, Enum_ProgramType _newtype, bool _tochanged)
        {
            // Shortcut: a LAD net already accepted as converted to STL only needs its type
            // switched, with no logic rebuild. The calls in this class start from STL nets, so
            // this path and the next one are not taken there.
            if (_net.ProgType == Enum_ProgramType.LAD && _newtype == Enum_ProgramType.STL && _net.IsAccepted)
            {
                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                return true;
            }
            // Same shortcut for an FBD net that is already accepted as converted to STL.
            if (_net.ProgType == Enum_ProgramType.FBD && _newtype == Enum_ProgramType.STL && _net.FbdNet.IsAccepted)
            {
                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                return true;
            }

            // Build analyses the net's current representation, and the BuildBack calls then
            // regenerate representations from that logic.
            LogicNet logicnet = new LogicNet((LogicCore)_logiccore, _net) { TargetType = _newtype };

            logicnet.Build();

            // Each BuildBack rebuilds the target form. When the type is not being switched, it
            // also rebuilds the current form, which stays the one in use.
            if (_newtype == Enum_ProgramType.LAD || _net.ProgType == Enum_ProgramType.LAD && !_tochanged)
                logicnet.BuildBackLad();

            if (_newtype == Enum_ProgramType.FBD || _net.ProgType == Enum_ProgramType.FBD && !_tochanged)
                logicnet.BuildBackFbd();

            if (_newtype == Enum_ProgramType.STL || _net.ProgType == Enum_ProgramType.STL && !_tochanged)
                logicnet.BuildBackStl();

            // The error is stored even when it is null, so a successful conversion clears an
            // earlier failure. The current representation's modified flag is cleared either way.
            _net.LogicError = logicnet.Error;
            if (_net.ProgType == Enum_ProgramType.LAD)
                _net.IsModified = false;
            if (_net.ProgType == Enum_ProgramType.STL)
                _net.StlNet.IsModified = false;
            if (_net.ProgType == Enum_ProgramType.FBD)
                _net.FbdNet.IsModified = false;

            // Only an error-free build changes the acceptance flags and the net type. On failure
            // the method returns false with ProgType unchanged.
            if (logicnet.Error == null)
            {
                // These flags are computed before ProgType changes. They record an accepted
                // LAD-to-STL or FBD-to-STL conversion, which the shortcuts above rely on in a
                // later call. Any other conversion clears them.
                _net.IsAccepted = _net.ProgType == Enum_ProgramType.LAD && _newtype == Enum_ProgramType.STL;
                _net.FbdNet.IsAccepted = _net.ProgType == Enum_ProgramType.FBD && _newtype == Enum_ProgramType.STL;
                // The STL net remembers which representation it was generated from.
                if (_newtype == Enum_ProgramType.STL)
                    _net.StlNet.LastProgType = _net.ProgType;

                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                // The newly generated representation is marked modified and not yet accepted.
                if (_newtype == Enum_ProgramType.LAD)
                {
                    _net.IsModified = true;
                    _net.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.STL)
                {
                    _net.StlNet.IsModified = true;
                    _net.StlNet.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.FBD)
                {
                    _net.FbdNet.IsModified = true;
                    _net.FbdNet.IsAccepted = false;
                }

                return true;
            }
            return false;
        }
    }
}
