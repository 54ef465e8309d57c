/*
 * Represents one token kind bound to a culture: its literal text comes from E2T, and Feature
 * classifies it as bracket, space, separator, comment or string delimiter, escape or keyword. The
 * CodeSys culture gets the word-style spellings, and every other culture gets the C-style ones.
 * CodeTreePair objects are linked on either side through AddLeft and AddRight, which also point
 * each pair back at this token. AcceptSurround checks the characters just before and after a
 * candidate match, so that a piece of a longer operator, comment marker, escape or identifier is
 * not taken for this token. HitHighMask tests the left-side pairs against a bit mask.
 */
using System;
using System.Collections.Generic;
using CO = Draverio.Common.Programs.FuncBlocks.Trees.Enum_CodeTreeCultureInfo;
using CF = Draverio.Common.Programs.FuncBlocks.Trees.Enum_CodeTreeFormat;
using CL = Draverio.Common.Programs.FuncBlocks.Trees.Enum_CodeTreeFormatFeature;

namespace Draverio.Core.Programs.FuncBlocks.Trees
{
    /// <summary>
    /// <para>各行の一つずつの字句解析情報です。</para>
    /// </summary>
    public class CodeTreeFormat : Draverio.Common.Programs.FuncBlocks.Trees.ICodeTreeFormat, IDisposable
    {
        /// <summary>
        /// このシステムにおける文字の種類です。
        /// </summary>
        private CF e;

        /// <summary>
        /// このシステムにおける現在の文化情報です。
        /// </summary>
        private CodeTreeCultureInfo cultureinfo;

        /// <summary>
        /// このシステムにおける現在の文字列です。
        /// </summary>
        private string text;

        /// <summary>
        /// このシステムにおける連続した左側の文字列の集合です。
        /// </summary>
        private List<CodeTreePair> lefts;

        /// <summary>
        /// このシステムにおける連続した右側の文字列の集合です。
        /// </summary>
        private List<CodeTreePair> rights;
        /// <summary>
        /// 文化情報と文字の種類に対応する文字列を取得します。
        /// </summary>
        public static string E2T(CodeTreeCultureInfo _cultureinfo, CF _e)
        {
            if (_cultureinfo != null && _cultureinfo.E == CO.CodeSys)
            {
                switch (_e)
                {
                    case CF.If: return "IF";
                    case CF.Else: return "ELSE";
                    case CF.While: return "WHILE";
                    case CF.Do: return "DO";
                    case CF.Goto: return "JMP";
                    case CF.PROGRAM: return "PROGRAM";
                    case CF.FUNCTION: return "FUNCTION";
                    case CF.FUNCTION_BLOCK: return "FUNCTION_BLOCK";
                    case CF.METHOD: return "METHOD";
                    case CF.END_FUNCTION: return "END_FUNCTION";
                    case CF.END_FUNCTION_BLOCK: return "END_FUNCTION_BLOCK";
                    case CF.END_METHOD: return "END_METHOD";
                    case CF.VAR: return "VAR";
                    case CF.VAR_INPUT: return "VAR_INPUT";
                    case CF.VAR_OUTPUT: return "VAR_OUTPUT";
                    case CF.VAR_IN_OUT: return "VAR_IN_OUT";
                    case CF.VAR_GLOBAL: return "VAR_GLOBAL";
                    case CF.VAR_TEMP: return "VAR_TEMP";
                    case CF.VAR_STAT: return "VAR_STAT";
                    case CF.VAR_EXTERNAL: return "VAR_EXTERNAL";
                    case CF.VAR_INST: return "VAR_INST";
                    case CF.VAR_CONFIG: return "VAR_CONFIG";
                    case CF.END_VAR: return "END_VAR";
                    case CF.At: return "AT";
                    case CF.Retain: return "RETAIN";
                    case CF.PERSISTANT: return "PERSISTANT";
                    case CF.Constant: return "CONSTANT";
                    case CF.THEN: return "THEN";
                    case CF.ELSIF: return "ELSIF";
                    case CF.END_IF: return "END_IF";
                    case CF.END_WHILE: return "END_WHILE";
                    case CF.For: return "FOR";
                    case CF.END_FOR: return "END_FOR";
                    case CF.REPEAT: return "REPEAT";
                    case CF.Until: return "UNTIL";
                    case CF.END_REPEAT: return "END_REPEAT";
                    case CF.TYPE: return "TYPE";
                    case CF.END_TYPE: return "END_TYPE";
                    case CF.STRUCT: return "STRUCT";
                    case CF.END_STRUCT: return "END_STRUCT";
                    case CF.CLASS: return "CLASS";
                    case CF.END_CLASS: return "END_CLASS";
                    case CF.CASE: return "CASE";
                    case CF.END_CASE: return "END_CASE";
                    case CF.By: return "BY";
                    case CF.ASSIGN: return ":=";
                    case CF.ASSIGN_OUT: return "=>";
                    case CF.Exit: return "EXIT";
                    case CF.ARRAY: return "ARRAY";
                    case CF.OF: return "OF";
                    case CF.PointerTo: return "POINTER";
                    case CF.To: return "TO";
                    case CF.DownTo: return "DOWNTO";
                    case CF.NotEqual: return "<>";
                    case CF.And: return "AND";
                    case CF.Xor: return "XOR";
                    case CF.Or: return "OR";
                    case CF.Not: return "NOT";
                    case CF.Mod: return "MOD";
                    case CF.OperPower: return "%";
                    case CF.CommentGraphStart: return "(*";
                    case CF.CommentGraphEnd: return "*)";
                    case CF.AND_THEN: return "AND_THEN";
                    case CF.OR_ELSE: return "OR_ELSE";
                    case CF.Return: return "RETURN";
                    case CF.Continue: return "CONTINUE";
                    // DerefOrAttr gets "^" only under CodeSys, where Xor is "XOR". Under other
                    // cultures Xor takes "^", and DerefOrAttr falls through to the empty default.
                    case CF.DerefOrAttr: return "^";
                }
            }
            // This table serves every culture. Any kind without an entry yields string.Empty. For
            // example, Exit or PROGRAM under a non-CodeSys culture resolve to empty text.
            switch (_e)
            {
                case CF.RoundLeft: return "(";
                case CF.RoundRight: return ")";
                case CF.RectLeft: return "[";
                case CF.RectRight: return "]";
                case CF.FlowerLeft: return "{";
                case CF.FlowerRight: return "}";
                case CF.Dot: return ".";
                case CF.Quota: return ",";
                case CF.Divider: return ";";
                case CF.Equal: return "=";
                case CF.Star: return "*";
                case CF.Colon: return ":";
                case CF.Plus: return "+";
                case CF.Minus: return "-";
                case CF.Divide: return "/";
                case CF.Not: return "!";
                case CF.Mod: return "%";
                case CF.Less: return "<";
                case CF.More: return ">";
                case CF.LessEqual: return "<=";
                case CF.MoreEqual: return ">=";
                case CF.NotEqual: return "!=";
                case CF.And: return "&";
                case CF.Xor: return "^";
                case CF.Or: return "|";
                case CF.CommentLine: return "//";
                case CF.CommentGraphStart: return "/*";
                case CF.CommentGraphEnd: return "*/";
                // The line-break kinds differ in length: Enter0 is the single '\n' and Enter1 is
                // the two-character "\r\n".
                case CF.Tab: return "\t";
                case CF.Space: return " ";
                case CF.Enter0: return "\n";
                case CF.Enter1: return "\r\n";
                case CF.Macro: return "#";
                case CF.Char: return "'";
                case CF.String: return "\"";
                // The escaped forms carry a leading backslash. ConvertedChar is the two characters
                // backslash and apostrophe, and ConvertedEnter1 is three characters.
                case CF.ConvertedChar: return "\\'";
                case CF.ConvertedString: return "\\\"";
                case CF.ConvertedEnter0: return "\\\n";
                case CF.ConvertedEnter1: return "\\\r\n";
                case CF.Typedef: return "typedef";
                case CF.Struct: return "struct";
                case CF.Static: return "static";
                case CF.Unsigned: return "unsigned";
                case CF.If: return "if";
                case CF.Else: return "else";
                case CF.Return: return "return";
                case CF.Break: return "break";
                case CF.Continue: return "continue";
                case CF.Goto: return "goto";
                case CF.For: return "for";
                case CF.While: return "while";
                case CF.Do: return "do";
                default: return string.Empty;
            }
        }
        /// <summary>
        /// <para>このシステムに新しいインスタンスを生成します。</para>
        /// </summary>
        public CodeTreeFormat(CodeTreeCultureInfo _cultureinfo, CF _e)
        {
            // The text is resolved once here from the culture and kind. Later reads of Text return
            // this stored value unless the Text setter replaces it.
            this.e = _e;
            this.cultureinfo = _cultureinfo;
            this.text = E2T(_cultureinfo, _e);
            // Both neighbour lists start empty and grow only through AddLeft and AddRight.
            this.lefts = new List<CodeTreePair>();
            this.rights = new List<CodeTreePair>();
        }

        /// <summary>
        /// <para>このシステムを破棄します。</para>
        /// </summary>
        public void Dispose()
        {
            // The null-conditional calls let Dispose run a second time after the lists have
            // already been set to null.
            this.lefts?.Clear();
            this.rights?.Clear();
            this.cultureinfo = null;
            // Once these are null, Lefts and Rights fall back to empty arrays. AddLeft and
            // AddRight then have no list to append to, so pairs must be added before disposal.
            this.lefts = null;
            this.rights = null;
        }

        /// <summary>
        /// <para>このシステムの内容に関する情報の文字列を取得します。</para>
        /// </summary>
        public override string ToString()
        {
            // Under CodeSys a token of kind If prints as "CodeTreeFormat:If:IF". Under other
            // cultures it prints as "CodeTreeFormat:If:if".
            return string.Format("CodeTreeFormat:{0}:{1}", this.e, this.text);
        }

        /// <summary>
        /// <para>このシステムにおける文字の種類を取得します。</para>
        /// </summary>
        public CF E => this.e;

        /// <summary>
        /// <para>このシステムにおける文化情報を取得します。</para>
        /// </summary>
        public CodeTreeCultureInfo CultureInfo => this.cultureinfo;

        /// <summary>
        /// <para>このシステムにおける文化情報を取得します。</para>
        /// </summary>
        Draverio.Common.Programs.FuncBlocks.Trees.ICodeTreeCultureInfo Draverio.Common.Programs.FuncBlocks.Trees.ICodeTreeFormat.CultureInfo => this.CultureInfo;

        /// <summary>
        /// <para>このシステムにおける文字の機能を取得します。</para>
        /// </summary>
        public CL Feature
        {
            get
            {
                // Feature is recomputed from the kind, and for some kinds the culture, on every
                // read. Nothing is cached, so it never reflects a changed Text.
                switch (this.e)
                {
                    case CF.RoundLeft:
                    case CF.RoundRight:
                    case CF.RectLeft:
                    case CF.RectRight:
                    case CF.FlowerLeft:
                    case CF.FlowerRight:
                        return CL.Bracket;
                    // Only these three kinds are classed as whitespace.
                    case CF.Tab:
                    case CF.Space:
                    case CF.Enter0:
                        return CL.Space;
                    case CF.Dot:
                    case CF.Quota:
                    case CF.Divider:
                        return CL.Split;
                    case CF.Macro:
                    case CF.Char:
                    case CF.String:
                    case CF.CommentLine:
                    case CF.CommentGraphStart:
                    case CF.CommentGraphEnd:
                        return CL.Documentlize;
                    // Escaped sequences get their own class, separate from the plain quote and
                    // line-break kinds they begin with.
                    case CF.ConvertedChar:
                    case CF.ConvertedString:
                    case CF.ConvertedEnter0:
                    case CF.ConvertedEnter1:
                        return CL.MeaningConvert;
                    case CF.Typedef:
                    case CF.Struct:
                    case CF.If:
                    case CF.For:
                    case CF.While:
                    case CF.Do:
                    case CF.Else:
                    case CF.Return:
                    case CF.Break:
                    case CF.Continue:
                    case CF.Goto:
                    case CF.Exit:
                    case CF.PROGRAM:
                    case CF.FUNCTION:
                    case CF.FUNCTION_BLOCK:
                    case CF.METHOD:
                    case CF.END_FUNCTION:
                    case CF.END_FUNCTION_BLOCK:
                    case CF.END_METHOD:
                    case CF.PointerTo:
                    case CF.To:
                    case CF.DownTo:
                    case CF.VAR:
                    case CF.VAR_INPUT:
                    case CF.VAR_OUTPUT:
                    case CF.VAR_IN_OUT:
                    case CF.VAR_GLOBAL:
                    case CF.VAR_TEMP:
                    case CF.VAR_STAT:
                    case CF.VAR_EXTERNAL:
                    case CF.VAR_INST:
                    case CF.VAR_CONFIG:
                    case CF.Retain:
                    case CF.PERSISTANT:
                    case CF.Constant:
                    case CF.END_VAR:
                    case CF.At:
                    case CF.THEN:
                    case CF.ELSIF:
                    case CF.END_IF:
                    case CF.END_WHILE:
                    case CF.END_FOR:
                    case CF.CASE:
                    case CF.END_CASE:
                    case CF.By:
                    case CF.REPEAT:
                    case CF.Until:
                    case CF.END_REPEAT:
                    case CF.ARRAY:
                    case CF.OF:
                    case CF.TYPE:
                    case CF.END_TYPE:
                    case CF.STRUCT:
                    case CF.END_STRUCT:
                    case CF.CLASS:
                    case CF.END_CLASS:
                    case CF.AND_THEN:
                    case CF.OR_ELSE:
                        return CL.Keyword;
                    // These operators are words under CodeSys ("NOT", "MOD", "AND", "XOR", "OR").
                    // They therefore count as keywords there, which makes AcceptSurround apply the
                    // whole-word rule to them. In C they are symbols.
                    case CF.Not:
                    case CF.Mod:
                    case CF.And:
                    case CF.Xor:
                    case CF.Or:
                        // With a null culture the null-conditional yields null, which does not
                        // equal CodeSys, so the result is None.
                        if (this.cultureinfo?.E == CO.CodeSys) return CL.Keyword;
                        return CL.None;
                    default:
                        return CL.None;
                }
            }
        }

        /// <summary>
        /// <para>このシステムにおける文字列を取得または設定します。</para>
        /// </summary>
        public string Text
        {
            get => this.text;
            // Setting Text changes only the stored string. The kind, and therefore Feature and the
            // AcceptSurround rules, stay as they were.
            set => this.text = value;
        }

        /// <summary>
        /// <para>このシステムにおける左側の文字列の集合を取得します。</para>
        /// </summary>
        public IList<CodeTreePair> Lefts
        {
            // The cast makes both sides of ?? the same interface type. A new empty array is
            // returned on each read after Dispose.
            get => (IList<CodeTreePair>)this.lefts ?? new CodeTreePair[0];
        }

        /// <summary>
        /// <para>このシステムにおける左側の文字列の集合を取得します。</para>
        /// </summary>
        IEnumerable<Draverio.Common.Programs.FuncBlocks.Trees.ICodeTreePair> Draverio.Common.Programs.FuncBlocks.Trees.ICodeTreeFormat.Lefts => this.Lefts;

        /// <summary>
        /// <para>このシステムにおける右側の文字列の集合を取得します。</para>
        /// </summary>
        public IList<CodeTreePair> Rights
        {
            get => (IList<CodeTreePair>)this.rights ?? new CodeTreePair[0];
        }

        /// <summary>
        /// <para>このシステムにおける右側の文字列の集合を取得します。</para>
        /// </summary>
        IEnumerable<Draverio.Common.Programs.FuncBlocks.Trees.ICodeTreePair> Draverio.Common.Programs.FuncBlocks.Trees.ICodeTreeFormat.Rights => this.Rights;

        /// <summary>
        /// <para>このシステムに左側の文字列の集合を登録します。</para>
        /// </summary>
        public void AddLeft(CodeTreePair left)
        {
            // The pair sits to the left of this token, so this token becomes the pair's right end
            // before the pair is stored.
            left.Right = this;
            this.lefts.Add(left);
        }

        /// <summary>
        /// <para>このシステムに右側の文字列の集合を登録します。</para>
        /// </summary>
        public void AddRight(CodeTreePair right)
        {
            // The mirror of AddLeft: this token becomes the pair's left end.
            right.Left = this;
            this.rights.Add(right);
        }

        /// <summary>
        /// <para>このシステムにおける文字が挿入を許容するかを算出します。</para>
        /// </summary>
        public bool AcceptSurround(char left, char right)
        {
            if (this.e == CF.Star && left == '/')
                return false;
            if (this.e == CF.Star && right == '/')
                return false;
            // A '/' touching '*' belongs to a block-comment marker.
            if (this.e == CF.Divide && left == '*')
                return false;
            if (this.e == CF.Divide && right == '*')
                return false;
            // A '/' touching another '/' belongs to a "//" line comment.
            if (this.e == CF.Divide && left == '/')
                return false;
            if (this.e == CF.Divide && right == '/')
                return false;
            if (this.e == CF.CommentGraphStart && left == '/')
                return false;
            // A '\n' preceded by '\r' is the tail of Enter1.
            if (this.e == CF.Enter0 && left == '\r')
                return false;
            // A line break preceded by a backslash is the escaped form (ConvertedEnter0 or
            // ConvertedEnter1), not a real break.
            if (this.e == CF.Enter0 && left == '\\')
                return false;
            if (this.e == CF.Enter1 && left == '\\')
                return false;
            // A quote preceded by a backslash is an escaped quote and does not open or close a
            // literal.
            if (this.e == CF.Char && left == '\\')
                return false;
            if (this.e == CF.String && left == '\\')
                return false;
            // A keyword must stand as a whole word. For example, "if" is rejected inside "xif",
            // "_if" or "ifx". char.IsLetterOrDigit also accepts non-ASCII letters and digits.
            if (this.Feature == CL.Keyword)
                if (char.IsLetterOrDigit(left) || left == '_')
                    return false;
            if (this.Feature == CL.Keyword)
                if (char.IsLetterOrDigit(right) || right == '_')
                    return false;
            // '>' or '<' followed by '=' is the first half of ">=" or "<=".
            if (this.e == CF.More && right == '=')
                return false;
            if (this.e == CF.Less && right == '=')
                return false;
            // '=' after '<' or '>' is the second half of "<=" or ">=".
            if (this.e == CF.Equal && left == '<')
                return false;
            if (this.e == CF.Equal && left == '>')
                return false;
            // From here the culture is read without a null check, so AcceptSurround needs a
            // non-null culture, unlike E2T and Feature.
            if (this.cultureinfo.E == CO.C)
            {
                // In C, '=' after '!' and '!' before '=' are the two halves of "!=".
                if (this.e == CF.Equal && left == '!')
                    return false;
                if (this.e == CF.Not && right == '=')
                    return false;
            }
            // In CodeSys, ":=" is rejected both as '=' after ':' and as ':' before '='. Neither
            // half then matches alone, and the same holds for "<>" and "=>".
            if (this.cultureinfo.E == CO.CodeSys)
            {
                if (this.e == CF.Equal && left == ':')
                    return false;
                if (this.e == CF.Colon && right == '=')
                    return false;
                // A '>' after '<' is the end of "<>", and a '<' before '>' is its start.
                if (this.e == CF.More && left == '<')
                    return false;
                if (this.e == CF.Less && right == '>')
                    return false;
                // A '>' after '=' and an '=' before '>' together make the output assignment "=>".
                if (this.e == CF.More && left == '=')
                    return false;
                if (this.e == CF.Equal && right == '>')
                    return false;
            }
            // No rule applied, so the match is accepted.
            return true;
        }

        /// <summary>
        /// <para>このシステムにおける文字列がマスクを満たすか検査します。</para>
        /// </summary>
        public bool HitHighMask(int highmask)
        {
            // Only the left-side pairs are examined, and a single shared bit is enough. For
            // example, a pair HighMask of 0b0101 and a highmask of 0b0100 give true.
            foreach (CodeTreePair v in this.Lefts)
                if ((v.HighMask & highmask) != 0)
                    return true;
            // Also reached when there are no left pairs, or when highmask is zero.
            return false;
        }

    }
}
