/*
 * Pairs an opening and a closing token format, both taken from a CodeTreeCultureInfo, for one kind
 * of bracketed region of code. These regions are the three bracket kinds, line and graph comments,
 * macros, char and string literals, the VAR…END_VAR sections and the control-flow, type and
 * program-unit blocks. The constructor registers the pair with both of its formats, so a format
 * can reach the pairs it opens and the pairs it closes. Priority and HighMask set comment, macro
 * and literal pairs (priority 1, one mask bit per group) apart from all others (both 0).
 * AcceptBeyond compares priorities, and IsHighMirror picks out priority pairs whose two ends are
 * the same format.
 */
using System;
using System.Linq;

using Draverio.Common.Programs.FuncBlocks.Trees;

namespace Draverio.Core.Programs.FuncBlocks.Trees
{
    public class CodeTreePair : ICodeTreePair
    {
        private Enum_CodeTreePair e;
        private CodeTreeCultureInfo cultureinfo;
        /// <summary>
        /// Either stays null for a kind the constructor does not map.
        /// </summary>
        private CodeTreeFormat left, right;
        /// <summary>
        /// 1 for comment, macro and literal pairs and 0 for the rest; AcceptBeyond compares on it.
        /// </summary>
        private int priority;
        /// <summary>
        /// One bit per group: 1 line comment, 2 graph comment, 4 macro, 8 char literal, 16 string
        /// literal, and 0 for pairs outside these groups.
        /// </summary>
        private int highmask;

        /// <summary>
        /// Any Enum_CodeTreePair value without a case leaves both ends null, priority and mask at
        /// 0, and registers nothing.
        /// </summary>
        public CodeTreePair(CodeTreeCultureInfo _cultureinfo, Enum_CodeTreePair _e)
        {
            this.e = _e;
            this.cultureinfo = _cultureinfo;
            left = null;
            right = null;
            highmask = 0;
            priority = 0;
            switch (this.e)
            {
                case Enum_CodeTreePair.Round:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.RoundLeft);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.RoundRight);
                    break;
                case Enum_CodeTreePair.Rect:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.RectLeft);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.RectRight);
                    break;
                case Enum_CodeTreePair.Flower:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.FlowerLeft);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.FlowerRight);
                    break;
                // Line comments and macros end at a line-break format rather than a closing token.
                // The variants ending in 1 differ only in using Enter1 in place of Enter0, and
                // they share the same mask and priority.
                case Enum_CodeTreePair.CommentLine:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.CommentLine);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Enter0);
                    highmask = 1;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.CommentLine1:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.CommentLine);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Enter1);
                    highmask = 1;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.CommentGraph:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.CommentGraphStart);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.CommentGraphEnd);
                    highmask = 2;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.Macro:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Macro);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Enter0);
                    highmask = 4;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.Macro1:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Macro);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Enter1);
                    highmask = 4;
                    priority = 1;
                    break;
                // Char and String request the same format for both ends, which lets IsHighMirror
                // return true for them.
                case Enum_CodeTreePair.Char:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Char);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Char);
                    highmask = 8;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.String:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.String);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.String);
                    highmask = 16;
                    priority = 1;
                    break;
                // Every VAR section kind closes with the same END_VAR format, so that one format
                // is registered as the right end of all of these pairs.
                case Enum_CodeTreePair.VAR_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_INPUT_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_INPUT);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_OUTPUT_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_OUTPUT);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_IN_OUT_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_IN_OUT);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_GLOBAL_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_GLOBAL);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_TEMP_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_TEMP);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_STAT_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_STAT);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_EXTERNAL_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_EXTERNAL);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_INST_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_INST);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.VAR_CONFIG_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.VAR_CONFIG);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_VAR);
                    break;
                case Enum_CodeTreePair.IF_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.If);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_IF);
                    break;
                case Enum_CodeTreePair.WHILE_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.While);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_WHILE);
                    break;
                case Enum_CodeTreePair.FOR_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.For);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_FOR);
                    break;
                case Enum_CodeTreePair.REPEAT_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.REPEAT);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_REPEAT);
                    break;
                case Enum_CodeTreePair.CASE_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.CASE);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_CASE);
                    break;
                case Enum_CodeTreePair.TYPE_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.TYPE);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_TYPE);
                    break;
                case Enum_CodeTreePair.STRUCT_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.STRUCT);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_STRUCT);
                    break;
                case Enum_CodeTreePair.CLASS_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.CLASS);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_CLASS);
                    break;
                case Enum_CodeTreePair.FUNCTION_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.FUNCTION);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_FUNCTION);
                    break;
                case Enum_CodeTreePair.FUNCTION_BLOCK_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.FUNCTION_BLOCK);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_FUNCTION_BLOCK);
                    break;
                case Enum_CodeTreePair.METHOD_ZONE:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.METHOD);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.END_METHOD);
                    break;
            }
            // The left format receives this pair through AddRight and the right format through
            // AddLeft; for Char and String one format receives both calls. AcceptBeyond later
            // reads a format's Lefts, which depend on this step.
            if (left != null)
                left.AddRight(this);
            if (right != null)
                right.AddLeft(this);
        }
        /// <summary>
        /// Clears only this object's references; nothing here removes the pair from its formats.
        /// </summary>
        public void Dispose()
        {
            cultureinfo = null;
            left = null;
            right = null;
        }

        public override string ToString()
        {
            return string.Format("CodeTreePair:{0}", e);
        }

        public Enum_CodeTreePair E
        {
            get { return e; }
        }
        public CodeTreeCultureInfo CultureInfo
        {
            get { return cultureinfo; }
        }
        ICodeTreeCultureInfo ICodeTreePair.CultureInfo
        {
            get { return CultureInfo; }
        }
        /// <summary>
        /// Assigning Left or Right later does not touch the formats' pair lists that the
        /// constructor filled.
        /// </summary>
        public CodeTreeFormat Left
        {
            get { return left; }
            set { this.left = value; }
        }
        ICodeTreeFormat ICodeTreePair.Left
        {
            get { return Left; }
        }
        public CodeTreeFormat Right
        {
            get { return right; }
            set { this.right = value; }
        }
        ICodeTreeFormat ICodeTreePair.Right
        {
            get { return Right; }
        }
        /// <summary>
        /// Priority and HighMask are settable, so the constructor's values are only initial.
        /// </summary>
        public int Priority
        {
            get { return priority; }
            set { this.priority = value; }
        }
        public int HighMask
        {
            get { return highmask; }
            set { this.highmask = value; }
        }

        /// <summary>
        /// Requires Left to equal Right and a positive priority; as constructed, Char and String
        /// are the kinds that request a single format for both ends, and both have priority 1.
        /// </summary>
        public bool IsHighMirror()
        {
            return left == right && priority > 0;
        }
        /// <summary>
        /// Round, Rect and Flower are the only tab zones; keyword blocks, comments and literals
        /// return false.
        /// </summary>
        public bool IsTabZone()
        {
            if (e == Enum_CodeTreePair.Flower)
                return true;
            if (e == Enum_CodeTreePair.Rect)
                return true;
            if (e == Enum_CodeTreePair.Round)
                return true;
            return false;
        }
        /// <summary>
        /// Allows this pair when its priority does not exceed the highest priority among the pairs
        /// in the given format's Lefts; a format with no Lefts accepts any pair. Example: if
        /// END_IF's Lefts held only IF_ZONE (priority 0), a String pair (priority 1) gives 1 &lt;=
        /// 0, false; an IF_ZONE pair against a line-break format whose Lefts include CommentLine
        /// (priority 1) gives 0 &lt;= 1, true.
        /// </summary>
        public bool AcceptBeyond(ICodeTreeFormat that)
        {
            if (that.Lefts.Count() > 0)
                return priority <= that.Lefts.Select(p => p.Priority).Max();
            return true;
        }
    }
}
