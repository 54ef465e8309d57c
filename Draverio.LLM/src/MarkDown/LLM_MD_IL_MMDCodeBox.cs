/*
 * Holds the display lines of an IL block and decides how each one is colored when printed. LoadILs
 * copies instructions from the core block incrementally, writing each one's Preline as a comment
 * line and its raw text as an IL line, and LoadMessage adds one comment line. Every add pushes to
 * Lines and linetypes together, which keeps them aligned by index. RealTimePrinting looks up a
 * line's kind by its 1-based number and splits IL lines into colored pieces using the same three
 * patterns ParseInstruction uses.
 */
using Draverio.LLM.Gens;
using Draverio.MarkDown;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace Draverio.LLM.MarkDown
{
    public class LLM_MD_IL_MMDCodeBox : MMDCodeBox
    {
        public LLM_MD_IL_MMDCodeBox(MMDInline _parent, LLM_MD_IL _core)
            : base(_parent)
        {
            this.core = _core;
        }

        private LLM_MD_IL core;

        public LLM_MD_IL Core { get { return this.core; } }

        /// <summary>
        /// Position in core.Insts that has already been copied. It only grows, so each instruction
        /// is loaded once even when LoadILs runs on every streaming update.
        /// </summary>
        private int _subDoneIndex = 0;

        public void LoadILs()
        {
            if (this.core == null)
            {
                return;
            }

            int vlen = this.core.Insts.Count;
            while (this._subDoneIndex < vlen)
            {
                LLM_MD_IL_Inst inst = this.core.Insts[this._subDoneIndex];
                // A blank Preline or RawText adds no line, so one instruction can add zero, one or
                // two lines.
                if(!string.IsNullOrWhiteSpace(inst.Preline))
                {
                    this.Lines.Add(inst.Preline);
                    this.linetypes.Add(LineType.Comment);
                }
                if (!string.IsNullOrWhiteSpace(inst.RawText))
                {
                    this.Lines.Add(inst.RawText);
                    this.linetypes.Add(LineType.IL);
                }
                ++this._subDoneIndex;
            }
        }

        public void LoadMessage(string message)
        {
            this.Lines.Add(message);
            this.linetypes.Add(LineType.Comment);
        }

        private readonly List<LineType> linetypes = new List<LineType>();

        public enum LineType : int { IL, Comment }

        public override void RealTimePrinting(string line, int linenum, System.Action<string, Brush, FontWeight> callback)
        {
            LineType linetype = LineType.Comment;
            // linenum counts from 1. Numbers out of range fall back to comment style, which prints
            // the line whole.
            if(linenum > 0 && linenum - 1 < this.linetypes.Count)
            {
                linetype = this.linetypes[linenum - 1];
            }

            if(linetype == LineType.Comment)
            {
                callback(line, LLM_MD_IL.Brush_InstComment, FontWeights.Normal);
                return;
            }

            Match match;
            // Patterns are tried in ParseInstruction's order. Group 3 differs between them: for
            // Regex_IL it is the (* *) comment text, while for Regex_IL_DiComment it is the
            // separator, and the comment text after it is printed with the rest of the line;
            // Regex_IL_NoComment has no group 3.
            if ((match = LLM_MD_IL.Regex_IL.Match(line)).Success || (match = LLM_MD_IL.Regex_IL_DiComment.Match(line)).Success || 
                (match = LLM_MD_IL.Regex_IL_NoComment.Match(line)).Success)
            {
                if (match.Groups.Count > 1 && match.Groups[1].Success)
                {
                    if(match.Groups[1].Index > 0)
                    {
                        // Leading whitespace is passed with a null brush.
                        callback(line.SafeSub(0, match.Groups[1].Index), null, FontWeights.Normal);
                    }
                    callback(match.Groups[1].Value, LLM_MD_IL.Brush_InstName, FontWeights.SemiBold);
                }
                if (match.Groups.Count > 2 && match.Groups[2].Success)
                {
                    if(match.Groups[1].Index + match.Groups[1].Length < match.Groups[2].Index)
                    {
                        callback(line.SafeSubE(match.Groups[1].Index + match.Groups[1].Length, match.Groups[2].Index - 1), 
                            null, FontWeights.Normal);
                    }
                    callback(match.Groups[2].Value, LLM_MD_IL.Brush_InstArgs, FontWeights.Normal);
                }
                if (match.Groups.Count > 3 && match.Groups[3].Success)
                {
                    // For "LD X0 (*start*)" the pieces are "LD", the space, "X0 ", then the "(*"
                    // between the arguments and group 3, "start" and the trailing "*)"; the last
                    // three use the comment brush.
                    if(match.Groups[2].Success)
                    {
                        if (match.Groups[2].Index + match.Groups[2].Length < match.Groups[3].Index)
                        {
                            callback(line.SafeSubE(match.Groups[2].Index + match.Groups[2].Length, match.Groups[3].Index - 1),
                                LLM_MD_IL.Brush_InstComment, FontWeights.Normal);
                        }
                    }
                    else if(match.Groups[1].Success)
                    {
                        if (match.Groups[1].Index + match.Groups[1].Length < match.Groups[3].Index)
                        {
                            callback(line.SafeSubE(match.Groups[1].Index + match.Groups[1].Length, match.Groups[3].Index - 1),
                                LLM_MD_IL.Brush_InstComment, FontWeights.Normal);
                        }
                    }
                    callback(match.Groups[3].Value, LLM_MD_IL.Brush_InstComment, FontWeights.Normal);
                    if(match.Groups[3].Index + match.Groups[3].Length < line.Length)
                    {
                        callback(line.SafeSubE(match.Groups[3].Index + match.Groups[3].Length, line.Length - 1),
                            LLM_MD_IL.Brush_InstComment, FontWeights.Normal);
                    }
                }
            }
        }
    }
}
