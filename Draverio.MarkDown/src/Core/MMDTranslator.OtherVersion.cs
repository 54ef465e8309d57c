/*
 * Converts a line-based markup file into a tree of MMDParagraph nodes in one forward pass over a
 * StreamReader that the constructor opens. Translate keeps a stack of open paragraphs. Leading '>'
 * characters set the quote depth and leading '#' characters set the heading depth, and each line
 * is pushed or popped to the matching paragraph before its remaining text is classified. That
 * remaining text becomes an image, a table row, a macro, a code-box or program line, or an
 * ordinary MMDTextLine. A few locals (table, columnstr, tablem, iscodebox, isprog) carry open
 * tables and blocks from one line to the next, and blank lines and the end of input merge the
 * trailing run of text lines through CombineRange. Translate must run before Dispose, which closes
 * the reader and drops it.
 */
using Draverio.Common.Core;
using Draverio.Common.XamlUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Draverio.MarkDown.Core
{
    public class MMDTranslator : IDisposable
    {
        /// <summary>
        /// Matches a leading decimal list number followed by a dot, so "12. item" gives group 1
        /// "12". It is applied to the text left after any quote, heading and space prefix.
        /// </summary>
        public static readonly Regex Regex_No = new Regex(@"^(\d+)\.", RegexOptions.Compiled);

        private String filename;

        /// <summary>
        /// Opened in the constructor and read to its end by Translate, so a second call finds the
        /// stream at its end and returns an empty root.
        /// </summary>
        private StreamReader sr;

        /// <summary>
        /// Source of spreadsheet data for EXCEL macros. When it is null, those macro lines are
        /// dropped.
        /// </summary>
        private IMMarkDownProvider provider;

        public MMDTranslator(String _filename, IMMarkDownProvider _provider)
        {
            this.filename = _filename;
            // The file is opened here, so a missing or unreadable path fails at construction
            // rather than in Translate.
            this.sr = new StreamReader(filename);
            this.provider = _provider;
        }

        public void Dispose()
        {
            this.sr?.Close();
            this.filename = null;
            this.sr = null;
        }

        public MMDParagraph Translate()
        {
            // Stack of open paragraphs from the root to the innermost one. The root stays at index
            // 0 because every pop loop keeps at least one entry.
            List<MMDParagraph> mpstack = new List<MMDParagraph>();
            MMDParagraph cur, root = cur = new MMDParagraph(null);
            // table is the table currently taking rows. columnstr and tablem hold a candidate
            // header line, as its raw text and its MMDTextLine, until the next line shows whether
            // a table starts.
            MMDTable table = null;
            MMDTextLine tablem = null;
            MMDProg prog = null;
            MMDCodeBox codebox = null;
            String columnstr = null;
            // These flags stay set from a start macro until the matching end macro, and while set
            // they send lines into prog or codebox.
            Boolean isprog = false;
            Boolean iscodebox = false;
            mpstack.Add(root);
            while (!sr.EndOfStream)
            {
                // Lines are trimmed first, so indentation never counts toward quote depth, list
                // markers or code-box content.
                String line = sr.ReadLine().Trim();

                //>章，Reference計算
                Int32 i = 0, reference = 0;
                // Counts leading '>' characters as the quote depth and leaves i at the first other
                // character; every later prefix step advances i further.
                for (; i < line.Length && line[i] == '>'; ++i, ++reference){}
                // Closes quote paragraphs deeper than this line, so going from '>>' to '>' pops
                // the depth-2 paragraph.
                while(mpstack.Count() - 1 > 0 && (cur = mpstack.LastOrDefault()) != null && cur.Reference > reference)
                {
                    mpstack.RemoveAt(mpstack.Count() - 1);
                }
                // Opens one paragraph at exactly this depth when the top is shallower, so a jump
                // from depth 0 to depth 2 creates a single depth-2 child rather than two levels.
                while((cur = mpstack.LastOrDefault()) == null || cur.Reference < reference)
                {
                    MMDParagraph mnp = new MMDParagraph(cur) { Reference = reference };
                    mpstack.Add(mnp);
                    cur.Items.Add(mnp);
                }
                MMDParagraph mpCur = mpstack.LastOrDefault();

                //#見出し、Capital計算
                Int32 capital = 0;
                Match m = null;
                // When the line starts with a match of MMDTextLine's color, font and alignment
                // pattern, its '#' characters are not read as heading markers.
                if ((m = MMDTextLine.Regex_Color_FontSize_FontFamily_Alignment.Match(line)) != null && m.Success && m.Index == 0)
                { }
                else
                {
                    for (; !iscodebox && i < line.Length && line[i] == '#'; ++i, ++capital) { }
                }
                if (capital > 0)
                {
                    // Closes headings of the same or a deeper level. A '#' line after an open '##'
                    // section pops that section, and a '##' after a '##' pops the previous
                    // sibling.
                    while(mpstack.Count() - 1 > 0 && (cur = mpstack.LastOrDefault()) != null && cur.Capital >= capital)
                    {
                        mpstack.RemoveAt(mpstack.Count() - 1);
                    }
                    // Pushes the new heading section under the nearest shallower one, and any open
                    // table or header candidate is then discarded.
                    while((cur = mpstack.LastOrDefault()) == null || cur.Capital < capital)
                    {
                        MMDParagraph mnp = new MMDParagraph(cur) { Capital = capital };
                        mpstack.Add(mnp);
                        cur.Items.Add(mnp);
                    }
                    mpCur = mpstack.LastOrDefault();
                    table = null;
                    columnstr = null;
                    tablem = null;
                }

                //番号リスト解析
                for (; i < line.Length && line[i] == ' '; ++i) { }
                Int32 number = 0;
                // A bullet marker needs a space after it, so '- x', '+ x' and '* x' each give
                // number -1. A line such as 'a b' passes the space test but gets number 0 and
                // keeps its text.
                if (i + 1 < line.Length && line[i + 1] == ' ')
                {
                    if (line[i] == '+' || line[i] == '-' || line[i] == '*')
                    {
                        number = -1;
                        i += 2;
                    }
                }
                else if (i < line.Length)
                {
                    // Otherwise a leading 'N.' sets number to N. TryParse leaves 0 when the digit
                    // run is too long for Int32.
                    Match m2 = Regex_No.Match(line.Substring(i));
                    if (m2.Success)
                    {
                        Int32.TryParse(m2.Groups[1].ToString(), out number);
                        i += m2.Length;
                    }
                }
                for (; i < line.Length && line[i] == ' '; ++i) { }

                // Nothing is left after the prefixes, as on a blank line or a bare '##'. No item
                // is added, the trailing run of text lines is merged and table tracking ends, so
                // blank lines never reach a code box or a program.
                if(i >= line.Length)
                {
                    if((cur = mpstack.LastOrDefault()) != null)
                    {
                        Int32 j = cur.Items.Count() - 1;
                        // Walks back over consecutive MMDTextLine items and stops at a heading
                        // line (Capital > 0) or at any other item type. With Items [image, t1,
                        // t2], j ends at 0 and CombineRange gets start 1 and count 2.
                        for(; j >= 0 && cur.Items[j] is MMDTextLine; --j)
                        {
                            if(((MMDTextLine)cur.Items[j]).Capital > 0)
                            {
                                break;
                            }
                        }
                        if(j + 1 < cur.Items.Count())
                        {
                            cur.CombineRange(j + 1, cur.Items.Count() - j - 1);
                        }
                        table = null;
                        columnstr = null;
                        tablem = null;
                        continue;
                    }
                }

                if ((cur = mpstack.LastOrDefault()) != null)
                {
                    // Image syntax is matched against the whole trimmed line. Groups 1 to 3 become
                    // the label, URL and tooltip, and the line adds nothing else.
                    Match m_img = MMDImage.Regex.Match(line);
                    if(m_img.Success)
                    {
                        MMDImage mi = new MMDImage(cur);
                        mi.Label = new MMDTextLine(mi, m_img.Groups[1].ToString());
                        mi.Url = m_img.Groups[2].ToString();
                        mi.Tooltip = m_img.Groups[3].ToString();
                        cur.Items.Add(mi);
                        continue;
                    }
                }

                //表修正
                if (table != null && line.IndexOf('|', i) >= 0)
                {
                    // A row is appended to the open table only when its cell count equals the
                    // column count. Other '|' lines fall through and are handled as text below.
                    String[] values = MMDTable.ParseContents(line.Substring(i));
                    if (values.Length == table.Columns.Count())
                    {
                        foreach(String v in values)
                        {
                            MMDTextLine mt = new MMDTextLine(table, v);
                            table.Texts.Add(mt);
                        }
                        continue;
                    }
                }
                if ((cur = mpstack.LastOrDefault()) != null && i < line.Length)
                {
                    // Every remaining line is first added as a text line, and the macro, program
                    // and code-box handling below then removes or replaces it.
                    MMDTextLine text = new MMDTextLine(cur, line.Substring(i));
                    text.Capital = capital;
                    text.Number = number;
                    cur.Items.Add(text);
                    // A line that parses into a single MMDMacro run is a directive rather than
                    // content, so each case removes the text line just created.
                    if(text.Runs.Count() == 1 && text.Runs[0] is MMDMacro)
                    {
                        MMDMacro macro = (MMDMacro)text.Runs[0];
                        switch(macro.E)
                        {
                            case Enum_MMDMacro.EXCEL:
                                cur.Items.RemoveAt(cur.Items.Count() - 1);
                                if(provider == null)
                                {
                                    break;
                                }
                                Int32 column, row;
                                // GetExcel returns a flat array. With column 3, captions are read
                                // from strs[0..2] and cell texts from strs[6] onward, while
                                // ParseColumns receives the whole array.
                                System.String[] strs = provider.GetExcel(macro.Args.ToArray(), out column, out row);
                                if(column == 0 || strs == null || strs.Length == 0)
                                {
                                    break;
                                }
                                table = new MMDTable(cur);
                                MMDTableColumn[] tcs = MMDTable.ParseColumns(strs, column, column);
                                if (tcs == null)
                                {
                                    table = null;
                                    break;
                                }
                                for(Int32 j = 0; j < column; ++j)
                                {
                                    tcs[j].Caption = new MMDTextLine(table, strs[j]);
                                    table.Columns.Add(tcs[j]);
                                }
                                for(Int32 j = 2 * column; j < strs.Length; ++j)
                                {
                                    MMDTextLine mt = new MMDTextLine(table, strs[j]);
                                    table.Texts.Add(mt);
                                }
                                cur.Items.Add(table);
                                // Cleared at once so that later '|' lines are not appended to the
                                // spreadsheet table.
                                table = null;
                                break;
                            case Enum_MMDMacro.CODE_START:
                                cur.Items.RemoveAt(cur.Items.Count() - 1);
                                // Swaps the macro line for an empty code box, which collects the
                                // following lines until CODE_END.
                                iscodebox = true;
                                codebox = new MMDCodeBox(cur);
                                cur.Items.Add(codebox);
                                break;
                            case Enum_MMDMacro.CODE_END:
                                cur.Items.RemoveAt(cur.Items.Count() - 1);
                                iscodebox = false;
                                codebox = null;
                                break;
                            case Enum_MMDMacro.PROG_START:
                                cur.Items.RemoveAt(cur.Items.Count() - 1);
                                isprog = true;
                                // Swaps the macro line for a program block, which collects the
                                // following lines until PROG_END.
                                prog = new MMDProg(cur);
                                cur.Items.Add(prog);
                                break;
                            case Enum_MMDMacro.PROG_END:
                                cur.Items.RemoveAt(cur.Items.Count() - 1);
                                isprog = false;
                                prog = null;
                                break;
                        }
                    }
                    else if (isprog)
                    {
                        cur.Items.RemoveAt(cur.Items.Count() - 1);

                        // Splits at the first '//'. For example, 'LD X0 // start' gives the tokens
                        // LD and X0 and the comment ' start' with its leading space kept.
                        Int32 span = line.IndexOf(@"//");
                        String instline = line;
                        String comment = String.Empty;
                        if (span >= 0)
                        {
                            instline = line.Substring(0, span);
                            comment = line.Substring(span + 2);
                        }
                        String[] instargs = instline.Split(new Char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (instargs.Length == 0)
                        {
                        }
                        else if (instargs[0].Equals("NETWORK"))
                        {
                            //新ネットワーク
                            Int32 nwidx = 0;
                            // 'NETWORK n' starts a new network numbered n, and a missing or
                            // non-numeric n gives 0.
                            if (instargs.Length > 1) Int32.TryParse(instargs[1], out nwidx);
                            MMDProgNet mpn = new MMDProgNet(nwidx);
                            prog.Nets.Add(mpn);
                        }
                        else
                        {
                            //命令
                            MMDProgInst mpi = new MMDProgInst(instargs, comment);
                            // Instructions that come before the first NETWORK line have no network
                            // to join and are dropped.
                            prog.Nets.LastOrDefault()?.Items?.Add(mpi);
                        }
                    }
                    else if (iscodebox)
                    {
                        cur.Items.RemoveAt(cur.Items.Count() - 1);

                        // Stores the whole trimmed line, including any '>', list marker or '#'
                        // that was skipped while computing i.
                        codebox.Lines.Add(line);
                    }
                }

                //表登録
                if (cur != null && !iscodebox && !isprog && cur.Items.Count() > 0 && line.IndexOf('|', i) >= 0)
                {
                    // A '|' line with no pending header becomes the header candidate, and its text
                    // line is taken out of Items until the next line decides. This also happens
                    // while a table is open, because columnstr is cleared once a table is built,
                    // so a row whose cell count did not match starts a new candidate.
                    if (String.IsNullOrEmpty(columnstr))
                    {
                        columnstr = line.Substring(i);
                        tablem = (MMDTextLine)cur.Items.LastOrDefault();
                        cur.Items.RemoveAt(cur.Items.Count() - 1);
                    }
                    else if (columnstr.Count(c => c == '|') == line.Substring(i).Count(c => c == '|'))
                    {
                        //表構造
                        MMDTableColumn[] tcs = MMDTable.ParseColumns(line.Substring(i));
                        if (tcs == null)
                        {
                            // The line is not a separator, so the header text goes back into Items
                            // just before the current line. It is re-parented to the current
                            // paragraph, which differs if the quote depth changed between the two
                            // lines.
                            tablem.Parent = cur;
                            cur.Items.Insert(cur.Items.Count() - 1, tablem);
                            tablem = null;
                            columnstr = null;
                        }
                        else
                        {
                            // Columns are limited to the shorter of the separator and caption
                            // lists. The separator's own text line is then replaced by the table,
                            // and table stays set so that the following rows are appended at the
                            // top of the loop.
                            String[] captions = MMDTable.ParseCaptions(columnstr);
                            table = new MMDTable(cur);
                            for (Int32 j = 0; j < tcs.Length; ++j)
                            {
                                if (j >= captions.Length) break;
                                tcs[j].Caption = new MMDTextLine(table, captions[j]);
                                table.Columns.Add(tcs[j]);
                            }
                            cur.Items.RemoveAt(cur.Items.Count() - 1);
                            cur.Items.Add(table);
                            tablem = null;
                            columnstr = null;
                        }
                    }
                    else if (tablem != null)
                    {
                        // The pipe counts differ, so the pending header is restored as ordinary
                        // text ahead of this line.
                        tablem.Parent = cur;
                        cur.Items.Insert(cur.Items.Count() - 1, tablem);
                        tablem = null;
                        columnstr = null;
                    }else if (table != null)
                    {
                        table = null;
                        columnstr = null;
                        tablem = null;
                    }
                }

            }
            // The end of input gets the same trailing text-line merge as a blank line, but only
            // for the innermost open paragraph.
            if ((cur = mpstack.LastOrDefault()) != null)
            {
                Int32 j = cur.Items.Count() - 1;
                for (; j >= 0 && cur.Items[j] is MMDTextLine; --j)
                {
                    if (((MMDTextLine)cur.Items[j]).Capital > 0)
                    {
                        break;
                    }
                }
                if (j + 1 < cur.Items.Count())
                {
                    cur.CombineRange(j + 1, cur.Items.Count() - j - 1);
                }
            }
            return root;
        }

    }
}
