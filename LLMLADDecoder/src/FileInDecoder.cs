/*
 * Reads a plain-text ladder listing and builds a new project from it. Decode sorts the file's
 * lines into comment blocks (starting "//") and ladder blocks (starting "|"). Each comment block
 * opens a new network, and DecodeLadderProg turns each ladder block into grid units, horizontal
 * wires and vertical links of the latest network. DecodeLadderProg calls _FillDefaultArguments to
 * complete each unit's argument texts before assigning them. After the networks are built, Decode
 * reads the first tab-separated variable table it finds to set labels and comments on the
 * project's values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Draverio.Common;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

using Draverio.Core;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using LLMCompiler;

namespace LLMLADDecoder
{
    /// <summary>
    /// 大语言模型的梯形图 文件输入解码器
    /// </summary>
    public class FileInDecoder : IDisposable
    {
        //梯形图程序单元的正则表达式
        public static readonly Regex Regex_LD = new Regex(@"-\|([^\|]+)\|-", RegexOptions.Compiled);
        /// <summary>
        /// Matches "-(" up to the first ")" and captures the inside, which holds an instruction
        /// name and/or operands.
        /// </summary>
        public static readonly Regex Regex_OUT = new Regex(@"-\(([^\)]+)\)", RegexOptions.Compiled);
        /// <summary>
        /// Matches "-[" up to the first "]" and captures the box text; its first word must name a
        /// ladder unit type.
        /// </summary>
        public static readonly Regex Regex_RECT = new Regex(@"-\[([^\]]+)\]", RegexOptions.Compiled);

        /// <summary>
        /// 变量表头，符号（Symbol）列
        /// </summary>
        public static readonly HashSet<string> Table_Caption_0 = new HashSet<string>()
        { "符号", "变量", "名称", "label", "symbol", "variable", "name" };
        /// <summary>
        /// 变量表头，地址（Address）列
        /// </summary>
        public static readonly HashSet<string> Table_Caption_1 = new HashSet<string>()
        { "地址", "寄存器", "软元件", "address", "register", "element", "soft element" };
        /// <summary>
        /// 变量表头，注释（Comment）列
        /// </summary>
        public static readonly HashSet<string> Table_Caption_2 = new HashSet<string>()
        { "注释", "注解", "描述", "说明", "解释", "comment", "description", "annotation", "illustration", "hint" };
        /// <summary>
        /// 单元信息表的表头
        /// </summary>
        public static readonly HashSet<string>[] Table_Caption_Formats = new HashSet<string>[]{
            Table_Caption_0, Table_Caption_1, Table_Caption_2
        };

        /// <summary>
        /// 梯形图连接线的所有字符
        /// </summary>
        public static readonly bool[] IsLinkedLineChars = new bool[256];

        /// <summary>
        /// 返回值表示指定的Unicode字符是否是梯形图连接线的一种。
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsLinkedLine(char c) 
        {
            // The lookup table has only 256 entries, so any character above 255 is rejected before
            // indexing; c != (byte)c is true exactly for those characters.
            if(c != (byte)c) { return false; }
            return IsLinkedLineChars[(byte)c];
        }

        //静态构造函数
        static FileInDecoder()
        {
            //梯形图连接线的所有字符
            IsLinkedLineChars[(byte)'|'] = true;
            // '-' and '+' count as wire as well as '|', so a mixed run such as "--+--" before an
            // element becomes one HLINE segment.
            IsLinkedLineChars[(byte)'-'] = true;
            IsLinkedLineChars[(byte)'+'] = true;
        }

        //构造函数
        public FileInDecoder()
        {
        }
        //析构函数
        public void Dispose()
        {
        }

        /// <summary>
        /// 文件解码
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public IProject Decode(
            string filename, IList<IValInfo> info_tables
            )
        {
            // Every call builds a fresh project, and its value system vs is used later to resolve
            // addresses in the variable table.
            Project pro = new Project();
            ValSystem vs = pro.VS;

            ((VirtualMainCore)App.MC).CurrentProject = pro;
            //重置所有梯形图单元
            foreach (LadUnitType unittype in LadUnitType.List)
            {
                // IsInfoMasked is set around each reset and cleared again, so it is false once
                // both loops have finished.
                pro.VS.IsInfoMasked = true;
                unittype.V3Initialize();
                unittype.InvalidateArguments();
                pro.VS.IsInfoMasked = false;
            }
            foreach (FbdUnitType fbd_data in FbdUnitType.List)
            {
                pro.VS.IsInfoMasked = true;
                fbd_data.InvalidateArguments();
                pro.VS.IsInfoMasked = false;
            }
            // And and Or are reset again after the list loop, without the IsInfoMasked wrapping.
            FbdUnitType.And.InvalidateArguments();
            FbdUnitType.Or.InvalidateArguments();

            //读取所有行
            string[] textlines = File.ReadAllLines(filename);
            // The main ladder's networks are cleared first, so network IDs, taken from lad.Count
            // when each is added, run 0, 1, 2 in file order.
            Lad lad = pro.Main;
            LadNet net = null;
            lad.Nets.Clear();
            // Each pair of indices marks the first and last line of the open comment block or
            // ladder block; -1 means no block is open.
            int net_note_start = -1;
            int net_note_end = -1;
            int net_prog_start = -1;
            int net_prog_end = -1;
            for (int i = 0; i < textlines.Length; i++)
            {
                string textline = textlines[i];
                bool is_note = false;
                bool is_prog = false;
                // Only the first characters decide a line's kind; any other line, including a
                // blank one, closes both kinds of open block.
                if(textline.Length >= 1 && textline[0] == '|')
                {
                    is_prog = true;
                }
                else if(textline.Length >= 2 && textline[0] == '/' && textline[1] == '/') {
                    is_note = true;
                }

                if (is_note)
                {
                    if(net_note_start < 0) { net_note_start = i;  }
                    net_note_end = i;
                }
                else
                {
                    // The block's lines are kept as written, "//" included, each followed by a
                    // newline, to form the comment of the new network.
                    if(net_note_start >= 0 && net_note_end >= 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        for(int j = net_note_start; j <= net_note_end; j++) { sb.AppendLine(textlines[j]); }
                        net = new LadNet(lad);
                        net.ID = lad.Count;
                        net.Comment = sb.ToString();
                        lad.Add(net);
                    }
                    net_note_start = -1;
                    net_note_end = -1;
                }

                // Because the comment check runs first in the same pass, a comment block followed
                // directly by "|" rows has its network created before those rows are collected.
                // Rows followed directly by a comment are decoded into the earlier network, since
                // the new one appears only when the comment block ends. Rows before any comment
                // block are dropped because net is still null.
                if (is_prog)
                {
                    if(net_prog_start < 0) { net_prog_start = i; }
                    net_prog_end = i;
                }
                else
                {
                    // Rows attach to the most recent network. A ladder block is decoded when a
                    // non-ladder line ends it, or after the loop when it runs to the end of the
                    // file.
                    if(net_prog_start >= 0 && net_prog_end >= 0 && net != null)
                    {
                        DecodeLadderProg(net, textlines, net_prog_start, net_prog_end);
                    }
                    net_prog_start = -1;
                    net_prog_end = -1;
                }

            }//~foreach (string  in textlines)
            // A ladder block that runs to the last line of the file has no closing line, so it is
            // decoded here.
            if(net_prog_start >= 0 && net_prog_end >= 0 && net != null)
            {
                DecodeLadderProg(net, textlines, net_prog_start, net_prog_end);
            }

            //获取所有的变量定义表
            if(info_tables != null)
            {
                // The caller's list is cleared, so on return it holds only entries found in this
                // file.
                info_tables.Clear();
                for(int i = 0; i < textlines.Length; i++)
                {
                    // Empty entries are removed, so several tabs between columns act as one
                    // separator.
                    string[] tsbs = textlines[i].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if(tsbs.Length != 3) { continue; }
                    {
                        int n = 0;
                        int j = 0;
                        for (; j < 3; j++)
                        {
                            // Each field is lower-cased and checked against the caption set for
                            // its own column, and at least two of the three must match. For
                            // example, "Symbol\tAddress\tNote" matches columns 0 and 1 and is
                            // taken as a header, while "Name\tValue\tX" matches only column 0 and
                            // is skipped.
                            if (Table_Caption_Formats[j].Contains(tsbs[j].ToLower()))
                            {
                                n++;
                            }
                        }
                        if(n < 2) { continue; }
                    }
                    // Rows under the header are read until a line lacks exactly three fields or
                    // its second field is an address vs does not resolve.
                    for (i++; i < textlines.Length; i++)
                    {
                        tsbs = textlines[i].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (tsbs.Length != 3) { break; }
                        // The address column selects the value; the label comes from column 0 and
                        // the comment from column 2.
                        IValInfo info = vs[tsbs[1]];
                        if(info == null) { break; }
                        info.Label = tsbs[0];
                        info.Comment = tsbs[2];
                        info_tables.Add(info);
                    }
                    // Only the first header found is used; the outer scan stops once its rows are
                    // read.
                    break;
                }

            }

            return pro;
        }

        /// <summary>
        /// 解析梯形网络中的梯形图程序
        /// </summary>
        /// <param name="net"></param>
        /// <param name="textlines"></param>
        /// <param name="prog_start"></param>
        /// <param name="prog_end"></param>
        private void DecodeLadderProg(LadNet net, string[] textlines, int prog_start, int prog_end)
        {
            //每一行的梯形元件和格子坐标
            List<List<UnitInTextLine>> lines = new List<List<UnitInTextLine>>();
            //每个格子上面的连接线是否存在（线中没有元件）
            List<List<bool>> vlines = new List<List<bool>>();

            // Lines are taken in pairs. Both lines of a pair are scanned, the one with more
            // elements becomes the element row, and the line directly above that row supplies
            // operands and vertical links. With a label line at prog_start and elements on the
            // next line, the lower line wins and i moves onto it. The next pair then starts two
            // lines later, and its first line serves as the label line for that row.
            for(int i = prog_start; i <= prog_end; i += 2)
            {

                //判断是否成对
                int textIdx = 0;
                string textline = null;
                string line = textlines[i];
                string textline_h = null;
                List<UnitInTextLine> unitlines = null;
                // The two lines of a pair fill separate lists so that their element counts can be
                // compared afterwards.
                var ulines_up = new List<UnitInTextLine>();
                var ulines_dn = new List<UnitInTextLine>();
                // On a block's last line there is no partner, so textline_h stays null and the
                // second pass is skipped.
                if (i + 1 <= prog_end) 
                {
                    textline_h = textlines[i + 1];
                }

                //在奇数行/偶数行中寻找程序单元（-|  |-  xx()  xx[]）
                for (int step = 0; step < 2; step++)
                {
                    textline = (step == 0) ? line : textline_h;
                    if (string.IsNullOrEmpty(textline)) { continue; }
                    unitlines = (step == 0) ? ulines_up : ulines_dn;
                    textIdx = 0;
                    //查找
                    for (; textIdx < textline.Length; )
                    {
                        Match mL = null;
                        // At each position the earliest match of the three patterns wins. With no
                        // match, idxMin stays at the line length and the scan ends. The contact
                        // pattern needs at least one character between its bars.
                        Match mMin = Regex_LD.Match(textline, textIdx);
                        Match mO = Regex_OUT.Match(textline, textIdx);
                        Match mRect = Regex_RECT.Match(textline, textIdx);
                        int idxMin = textline.Length;
                        if (mMin.Success && mMin.Index < idxMin) { mL = mMin; idxMin = mMin.Index; }
                        if (mO.Success && mO.Index < idxMin) { mL = mO; idxMin = mO.Index; }
                        if (mRect.Success && mRect.Index < idxMin) { mL = mRect; idxMin = mRect.Index; }

                        textIdx = idxMin;
                        if (mL != null && textIdx < textline.Length)
                        {
                            Enum_ILadUnitType unit_enu = Enum_ILadUnitType.NULL;
                            List<string> unitArgs = new List<string>();
                            if (mL == mMin)
                            {
                                // The text between the bars picks the contact kind. For example,
                                // "-| |-" trims to empty and gives LD, and "-|/|-" gives
                                // LDI. Any other text leaves the element unrecognised.
                                switch (mL.Groups[1].Value.Trim().ToUpper())
                                {
                                    case "": unit_enu = Enum_ILadUnitType.LD; break;
                                    case "|": unit_enu = Enum_ILadUnitType.LD; break;
                                    case "/": unit_enu = Enum_ILadUnitType.LDI; break;
                                    case "P": unit_enu = Enum_ILadUnitType.LDP; break;
                                    case "F": unit_enu = Enum_ILadUnitType.LDF; break;
                                    default: break;
                                }
                            }
                            else if (mL == mO)
                            {
                                // If the first word names an Enum_ILadUnitType member, ignoring
                                // case, it sets the type and the remaining words are arguments.
                                // Otherwise the element is OUT and every word is an argument.
                                string[] args = mL.Groups[1].Value.Trim().Split(' ');
                                if (args.Length > 0)
                                {
                                    if (Enum.TryParse<Enum_ILadUnitType>(args[0], true, out unit_enu))
                                    {
                                        unitArgs.AddRange(args.Skip(1));
                                    }
                                    else
                                    {
                                        unit_enu = Enum_ILadUnitType.OUT;
                                        unitArgs.AddRange(args);
                                    }
                                }
                            }
                            else if (mL == mRect)
                            {
                                string[] args = mL.Groups[1].Value.Trim().Split(' ');
                                if (args.Length > 0)
                                {
                                    // An unknown box name gives NULL and no arguments, so the box
                                    // is not added.
                                    LadUnitType type = LadUnitType.Parse(args[0].ToUpper());
                                    if (type != null)
                                    {
                                        unit_enu = type.E;
                                        unitArgs.AddRange(args.Skip(1));
                                    }
                                    else
                                    {
                                        unit_enu = Enum_ILadUnitType.NULL;
                                        unitArgs.Clear();
                                    }
                                }
                            }

                            // An unrecognised match advances the scan by one character only (the
                            // else below), so a pattern starting inside it can still match.
                            if (unit_enu != Enum_ILadUnitType.NULL)
                            {

                                //在这之前找是否有连接线
                                int idx_s = 0;
                                // The backward wire search stops at the end of the previous unit,
                                // so no column is counted into two wires; for the first unit it
                                // can reach column 0.
                                if (unitlines.Count > 0)
                                {
                                    var ul0 = unitlines.LastOrDefault();
                                    idx_s = ul0.TextStart + ul0.TextLength;
                                }
                                int idx1 = textIdx - 1;
                                //判断配对元件的横线情况
                                for (; idx1 >= idx_s; idx1--)
                                {
                                    if(!IsLinkedLine(textline[idx1]))
                                    { break; }
                                }
                                // A run of '-', '|' or '+' just before the element becomes a
                                // HLINE wire segment. Its span is exactly that run, for example
                                // columns 3 to 5 gives TextStart 3 and TextLength 3.
                                if (idx1 < textIdx - 1)
                                {
                                    UnitInTextLine ulink = new UnitInTextLine();
                                    ulink.UnitType = Enum_ILadUnitType.HLINE;
                                    ulink.TextStart = idx1 + 1;
                                    ulink.TextLength = textIdx - 1 - idx1;
                                    unitlines.Add(ulink);
                                }

                                UnitInTextLine u1 = new UnitInTextLine();
                                u1.UnitType = unit_enu;
                                u1.UnitArgs.AddRange(unitArgs);
                                u1.TextStart = textIdx;
                                u1.TextLength = mL.Length;
                                unitlines.Add(u1);

                                // Scanning resumes right after the element's match.
                                textIdx = mL.Index + mL.Length;
                            }
                            else { textIdx++; }
                        }
                    }//~for (; textIdx < textline.Length; )
                }//~ end for

                //添加
                if (i + 1 <= prog_end && ulines_dn.Count > ulines_up.Count)
                {
                    // i++ consumes the lower line so the next pair starts after it, and the line
                    // above is then textlines[i - 1], the pair's first line.
                    unitlines = ulines_dn;
                    i++;
                }
                else
                {
                    unitlines = ulines_up;
                }
                lines.Add(unitlines);

                //查找线            
                if (i - 1 >= prog_start)
                {
                    // The line above the chosen row is scanned for operands and vertical
                    // connectors. The row of a block's first line has nothing above it and gets an
                    // empty list, which keeps vlines aligned with lines.
                    int unitIdx = 0;
                    List<bool> vls = new List<bool>();
                    // Column 0 is skipped because it is the leading '|' of every ladder line.
                    for (textIdx = 1, textline = textlines[i - 1]; textIdx < textline.Length; textIdx++)
                    {
                        char c = textline[textIdx];
                        UnitInTextLine? u = null;
                        // unitIdx carries over between columns, so it only moves forward. u
                        // becomes the first unit ending right of this column, or the last unit if
                        // all end earlier, and stays null on an empty row.
                        for (; unitIdx < unitlines.Count; unitIdx++)
                        {
                            u = unitlines[unitIdx];
                            if (textIdx < u.TextStart + u.TextLength) { break; }
                        }
                        // Text above a wire belongs to the element the wire leads into, so an
                        // HLINE is swapped for the unit after it.
                        if(u != null && u.UnitType == Enum_ILadUnitType.HLINE && unitIdx + 1 < unitlines.Count)
                        {
                            u = unitlines[unitIdx + 1];
                        }

                        //匹配模式
                        List<string> args = null;
                        Enum_ILadUnitType u_enu = Enum_ILadUnitType.NULL;
                        if (!char.IsWhiteSpace(c))
                        {
                            if (IsLinkedLine(c))
                            {
                                // vls is indexed by text column, so it is padded with false up to
                                // this column before the link is recorded.
                                while (textIdx >= vls.Count) { vls.Add(false); }
                                vls[textIdx] = true;
                            }
                            else if(c == '/')
                            {
                                // A "//" ends scanning of this line; the rest is a remark.
                                if(textIdx + 1 < textline.Length && textline[textIdx + 1] == '/')
                                {
                                    break;
                                }
                            }
                            else if (c == '[')
                            {
                                // Exactly three words with a known operator turn the unit below
                                // into a word comparison. For example, "[A >= B]" gives LDWGE with
                                // arguments A and B. Other bracket text is skipped as a whole.
                                int brace_end = textline.IndexOf(']', textIdx + 1);
                                if(brace_end >= 0)
                                {
                                    string[] brace_args = textline.Substring(textIdx + 1, brace_end - textIdx - 1)
                                        .Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    if(brace_args.Length == 3)
                                    {
                                        switch (brace_args[1])
                                        {
                                            case "==": { u_enu = Enum_ILadUnitType.LDWEQ; break; }
                                            case "<>":
                                            case "!=": { u_enu = Enum_ILadUnitType.LDWNE; break; }
                                            case ">=": { u_enu = Enum_ILadUnitType.LDWGE; break; }
                                            case "<=": { u_enu = Enum_ILadUnitType.LDWLE; break; }
                                            case ">": { u_enu = Enum_ILadUnitType.LDWG; break; }
                                            case "<": { u_enu = Enum_ILadUnitType.LDWL; break; }
                                        }
                                        if(u_enu != Enum_ILadUnitType.NULL)
                                        {
                                            args = new List<string>()
                                            {
                                                brace_args[0],
                                                brace_args[2],
                                            };
                                        }
                                    }
                                    // The loop increment then moves past ']'. Without a closing
                                    // ']', the '[' alone is passed over.
                                    textIdx = brace_end;
                                }
                            }
                            else
                            {
                                // Any other text up to the next whitespace becomes one operand of
                                // the unit below. For example, "X0" above "-| |-" gives that
                                // contact the argument X0. Setting textIdx to idx - 1 lets the
                                // increment land on the whitespace.
                                int idx = textIdx;
                                for (; idx < textline.Length; idx++)
                                {
                                    if (char.IsWhiteSpace(textline[idx])) { break; }
                                }
                                args = new List<string>()
                                {
                                    textline.Substring(textIdx, idx - textIdx)
                                };
                                textIdx = idx - 1;
                            }

                        }//~if(!char.IsWhiteSpace(c))

                        // UnitInTextLine is a class, so these changes update the entry already
                        // held in lines.
                        if(u != null && u_enu != Enum_ILadUnitType.NULL)
                        {
                            u.UnitType = u_enu;
                        }
                        if (u != null && args != null)
                        {
                            u.UnitArgs.AddRange(args);
                        }

                    }//~for(; idx < line.Length; idx++)

                    vlines.Add(vls);

                }
                else { vlines.Add(new List<bool>()); }

            }//~for(int i = prog_start; i <= prog_end; i += 2)

            //----------

            //获取每一行单元格的横坐标
            int H0 = net.Height;
            // Every text column where a unit or wire starts in any row, or where a line above
            // holds a connector, is marked. All rows share these marks, so equal text columns map
            // to equal grid X in every row.
            List<int> h_cell_flags = new List<int>();
            for (int i0 = 0; i0 < lines.Count; i0++)
            {
                foreach(UnitInTextLine u in lines[i0])
                {
                    for(; u.TextStart >= h_cell_flags.Count; )
                    {
                        h_cell_flags.Add(0);
                    }
                    h_cell_flags[u.TextStart] = 1;
                }
                if (i0 < vlines.Count)
                {
                    var vlines_i = vlines[i0];
                    for(int j = 0; j < vlines_i.Count; j++)
                    {
                        if (vlines_i[j])
                        {
                            for (; j >= h_cell_flags.Count;)
                            {
                                h_cell_flags.Add(0);
                            }
                            h_cell_flags[j] = 1;
                        }
                    }
                }
            }
            //假设第0行为null，新的坐标值
            if(h_cell_flags.Count > 0) 
            {
                // Column 0 is zeroed, then a running sum turns the marks into grid X, with each
                // marked column opening a new grid column. In "|---| |---(Y0)", wires start at
                // columns 0 and 8 and elements at 3 and 9, giving X 0, 1, 2 and 3. Unmarked
                // columns take the X of the nearest mark to their left.
                h_cell_flags[0] = 0;
                for(int j = 1; j < h_cell_flags.Count; j++)
                {
                    h_cell_flags[j] += h_cell_flags[j - 1];
                }
            }
            

            //判断横线联结
            for (int i0 = 0; i0 < lines.Count; i0++)
            {
                // Rows are placed below the net's existing height H0, so two ladder blocks split
                // only by a blank line both land in one network, the second below the first.
                int Y = H0 + i0;
                foreach (UnitInTextLine u in lines[i0])
                {
                    if(u.UnitType == Enum_ILadUnitType.HLINE)
                    {
                        int u_ptr = u.TextStart;
                        // u_end is the wire's last text column; a wire that has no length or
                        // reaches past the column map is skipped.
                        int u_end = u.TextLength + u_ptr - 1;
                        if (u_end < u_ptr || u_end >= h_cell_flags.Count) { continue; }
                        int v1 = h_cell_flags[u_ptr];
                        int v2 = h_cell_flags[u_end];
                        // Cells at the wire's left where GetU already finds a unit are skipped. In
                        // the example above, the wire over columns 0 to 2 maps to X 0 to 0 and
                        // covers cell 0 only.
                        while(v1 <= v2 && net.GetU(v1, Y) != null) { v1++; }
                        if(v1 <= v2)
                        {
                            net.SetH(Y, v1, v2);
                        }
                    }
                    else
                    {
                        //获取单元
                        int u_ptr = u.TextStart;
                        if(u_ptr >= h_cell_flags.Count) { continue; }
                        // Units whose type LadUnitType.Get does not know, or that LadUnit.Create
                        // cannot build, are dropped.
                        int X = h_cell_flags[u_ptr];
                        LadUnitType? ut = LadUnitType.Get(u.UnitType);
                        if(ut == null) { continue; }
                        var uu = LadUnit.Create(net, ut!);
                        if(uu == null) { continue; }
                        uu.X = X; uu.Y = Y;

                        // Texts fill argument slots in order, and any text beyond the unit's slot
                        // count is ignored.
                        var uargs = _FillDefaultArguments(ut!, u.UnitArgs)!;
                        for(int j = 0; j < uargs.Count; j++)
                        {
                            if(j >= uu.Count) { break; }
                            uu[j].Text = uargs[j];
                        }

                        net.Set(uu);
                    }
                }//~foreach (var u in unitlines)

                //查找竖线
                if (i0 + 1 < vlines.Count)
                {
                    // Connectors found above the next row join rows Y and Y + 1. A connector at a
                    // text column mapping to grid X v is placed on cell v - 1, and v of 0 gives no
                    // link.
                    var vls = vlines[i0 + 1];
                    for (int k = 0; k < vls.Count; k++)
                    {
                        if (k >= h_cell_flags.Count) { break; }
                        if (vls[k])
                        {
                            int v = h_cell_flags[k];
                            if(v > 0) { net.SetV(v - 1, Y, Y + 1); }
                        }
                    }
                }

            }//~for(int i0 = 0; i0 < lines.Count; i0++)


        }//~private void DecodeLadderProg

        /// <summary>
        /// 填充默认的SCP单元参数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="_args"></param>
        /// <returns></returns>
        protected IList<string> _FillDefaultArguments(
            ILadUnitType type,
            IList<string>? _args
            )
        {
            // The result is a copy, so the caller's list is unchanged; a null list starts empty.
            List<string> args = _args?.ToList()
                ?? new List<string>();
            //如果该单元使用了默认参数
            foreach (ILadUnitDefaultArgument defArg in type.DefArgs)
            {
                // Only default arguments whose slot was not supplied are filled. The gap is padded
                // with "???", and GetText receives the list padded so far.
                if (args.Count() > defArg.ID)
                { continue; }
                while (args.Count() <= defArg.ID)
                {
                    args.Add("???");
                }
                args[defArg.ID] = defArg.GetText(args);
            }
            //结果中的一些特殊值
            for (int i = 0; i < type.Count; i++)
            {
                ILadValType lvt = type[i];
                // Slots that allow null and were given no argument are set to "NULL".
                if (lvt != null && lvt.AllowNull)
                {
                    // For a three-slot type whose slot 2 allows null, given ["X0"], this yields
                    // ["X0", "???", "NULL"]. Slot 1 keeps "???" unless a default or AllowNull
                    // covers it.
                    while (args.Count() <= i)
                    {
                        args.Add("???");
                    }
                    if (args[i] == "???")
                        args[i] = "NULL";
                }
            }

            return args;
        }

        /// <summary>
        /// 行中的梯形图标记单元
        /// </summary>
        private class UnitInTextLine
        {
            /// <summary>
            /// UnitType is HLINE for a wire segment, and text above the element may later replace
            /// it with a comparison type.
            /// </summary>
            public Enum_ILadUnitType UnitType;
            public List<string> UnitArgs = new List<string>();
            /// <summary>
            /// TextStart and TextLength give the unit's character span in its line, used to bound
            /// the wire search and to map columns to grid X.
            /// </summary>
            public int TextStart;
            public int TextLength;

        }

    }

}
