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
            // The IEC table is tried first, but only for a non-null IEC culture. Kinds without an
            // IEC case, such as brackets or Break, fall through to the shared C-style table even
            // in IEC culture.
            if (_cultureinfo != null && _cultureinfo.E == CO.Iec)
            {
                switch (_e)
                {
                    case CF.If: return "IF";
                    case CF.Else: return "ELSE";
                    case CF.While: return "WHILE";
                    case CF.Do: return "DO";
                    case CF.Jmp: return "JMP";
                    case CF.Program: return "PROGRAM";
                    case CF.Function: return "FUNCTION";
                    case CF.FunctionBlock: return "FUNCTION_BLOCK";
                    case CF.Method: return "METHOD";
                    case CF.EndFunction: return "END_FUNCTION";
                    case CF.EndFunctionBlock: return "END_FUNCTION_BLOCK";
                    case CF.EndMethod: return "END_METHOD";
                    case CF.Var: return "VAR";
                    case CF.VarInput: return "VAR_INPUT";
                    case CF.VarOutput: return "VAR_OUTPUT";
                    case CF.VarInOut: return "VAR_IN_OUT";
                    case CF.VarGlobal: return "VAR_GLOBAL";
                    case CF.VarTemp: return "VAR_TEMP";
                    case CF.VarStat: return "VAR_STAT";
                    case CF.VarExternal: return "VAR_EXTERNAL";
                    case CF.VarInst: return "VAR_INST";
                    case CF.VarConfig: return "VAR_CONFIG";
                    case CF.EndVar: return "END_VAR";
                    case CF.At: return "AT";
                    case CF.Retain: return "RETAIN";
                    case CF.Persistant: return "PERSISTANT";
                    case CF.Constant: return "CONSTANT";
                    case CF.Then: return "THEN";
                    case CF.ElsIf: return "ELSIF";
                    case CF.EndIf: return "END_IF";
                    case CF.EndWhile: return "END_WHILE";
                    case CF.For: return "FOR";
                    case CF.EndFor: return "END_FOR";
                    case CF.Repeat: return "REPEAT";
                    case CF.Until: return "UNTIL";
                    case CF.EndRepeat: return "END_REPEAT";
                    case CF.TypeDefIec: return "TYPE";
                    case CF.EndTypeDef: return "END_TYPE";
                    case CF.StructIec: return "STRUCT";
                    case CF.EndStruct: return "END_STRUCT";
                    case CF.Class: return "CLASS";
                    case CF.EndClass: return "END_CLASS";
                    case CF.Case: return "CASE";
                    case CF.EndCase: return "END_CASE";
                    case CF.By: return "BY";
                    case CF.Assign: return ":=";
                    case CF.AssignCalls: return "=>";
                    case CF.Exit: return "EXIT";
                    case CF.Array: return "ARRAY";
                    case CF.Of: return "OF";
                    case CF.PointerTo: return "POINTER";
                    case CF.To: return "TO";
                    case CF.DownTo: return "DOWNTO";
                    case CF.NotEqual: return "<>";
                    case CF.And: return "AND";
                    case CF.Xor: return "XOR";
                    case CF.Or: return "OR";
                    case CF.Not: return "NOT";
                    case CF.Mod: return "MOD";
                    case CF.Power: return "%";
                    case CF.ExeOn: return "(*";
                    case CF.ExeOff: return "*)";
                    case CF.AndThen: return "AND_THEN";
                    case CF.OrElse: return "OR_ELSE";
                    case CF.Return: return "RETURN";
                    case CF.Continue: return "CONTINUE";
                    case CF.Det: return "^";
                }
            }
            // When a kind appears in neither table, the result is an empty string, not an
            // exception. For example, Program in C culture gives "".
            switch (_e)
            {
                case CF.LRound: return "(";
                case CF.RRound: return ")";
                case CF.LSquare: return "[";
                case CF.RSquare: return "]";
                case CF.LBrace: return "{";
                case CF.RBrace: return "}";
                case CF.Separator: return ".";
                case CF.Comma: return ",";
                case CF.EndOfTerm: return ";";
                case CF.Equal: return "=";
                case CF.Product: return "*";
                case CF.Division: return ":";
                case CF.Plus: return "+";
                case CF.Minus: return "-";
                case CF.Slash: return "/";
                case CF.LuckingMark: return "!";
                case CF.Percent: return "%";
                case CF.SmallerThan: return "<";
                case CF.GreaterThan: return ">";
                case CF.SmallEqualTo: return "<=";
                case CF.GreaterEqualTo: return ">=";
                case CF.NotEqualTo: return "!=";
                case CF.Ampersand: return "&";
                case CF.Circumflex: return "^";
                case CF.Vbar: return "|";
                case CF.Comment: return "//";
                case CF.LongCommentB: return "/*";
                case CF.LongCommentE: return "*/";
                case CF.TabSpace: return "\t";
                case CF.Space: return " ";
                case CF.NewLine: return "\n";
                case CF.NewLineCR: return "\r\n";
                case CF.Sharp: return "#";
                case CF.Quotation: return "'";
                case CF.WQuotation: return "\"";
                case CF.QuotationMark: return "\\'";
                case CF.WQuotationMark: return "\\\"";
                case CF.MQuotationLine: return "\\\n";
                case CF.MQuotationLineCR: return "\\\r\n";
                case CF.TypeDef: return "typedef";
                case CF.Struct: return "struct";
                case CF.Static: return "static";
                case CF.UnSign: return "unsigned";
                case CF.If: return "if";
                case CF.Else: return "else";
                case CF.Return: return "return";
                case CF.Break: return "break";
                case CF.Continue: return "continue";
                case CF.Jmp: return "goto";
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
            this.e = _e;
            this.cultureinfo = _cultureinfo;
            // The text is fixed at construction from the culture and kind. Setting Text later does
            // not change E or Feature.
            this.text = E2T(_cultureinfo, _e);
            this.lefts = new List<CodeTreePair>();
            this.rights = new List<CodeTreePair>();
        }

        /// <summary>
        /// <para>このシステムを破棄します。</para>
        /// </summary>
        public void Dispose()
        {
            // The lists are cleared before being dropped because Lefts and Rights hand out the
            // live lists. Any holder of one sees it emptied.
            this.lefts?.Clear();
            this.rights?.Clear();
            this.cultureinfo = null;
            // After Dispose, Lefts and Rights return an empty array, while AddLeft and AddRight
            // throw NullReferenceException.
            this.lefts = null;
            this.rights = null;
        }

        /// <summary>
        /// <para>このシステムの内容に関する情報の文字列を取得します。</para>
        /// </summary>
        public override string ToString()
        {
            // For example, an IEC If token prints "CodeTreeFormat:If:IF". The enum name comes
            // first, then the current Text.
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
                switch (this.e)
                {
                    case CF.LRound:
                    case CF.RRound:
                    case CF.LSquare:
                    case CF.RSquare:
                    case CF.LBrace:
                    case CF.RBrace:
                        return CL.Brackets;
                    case CF.TabSpace:
                    case CF.Space:
                    case CF.NewLine:
                        return CL.WhiteSpace;
                    case CF.Separator:
                    case CF.Comma:
                    case CF.EndOfTerm:
                        return CL.Separator;
                    case CF.Sharp:
                    case CF.Quotation:
                    case CF.WQuotation:
                    case CF.Comment:
                    case CF.LongCommentB:
                    case CF.LongCommentE:
                        return CL.SpecialCharacters;
                    case CF.QuotationMark:
                    case CF.WQuotationMark:
                    case CF.MQuotationLine:
                    case CF.MQuotationLineCR:
                        return CL.QuotationMark;
                    case CF.TypeDef:
                    case CF.Struct:
                    case CF.If:
                    case CF.For:
                    case CF.While:
                    case CF.Do:
                    case CF.Else:
                    case CF.Return:
                    case CF.Break:
                    case CF.Continue:
                    case CF.Jmp:
                    case CF.Program:
                    case CF.Function:
                    case CF.FunctionBlock:
                    case CF.Method:
                    case CF.EndFunction:
                    case CF.EndFunctionBlock:
                    case CF.EndMethod:
                    case CF.PointerTo:
                    case CF.To:
                    case CF.DownTo:
                    case CF.Var:
                    case CF.VarInput:
                    case CF.VarOutput:
                    case CF.VarInOut:
                    case CF.VarGlobal:
                    case CF.VarTemp:
                    case CF.VarStat:
                    case CF.VarExternal:
                    case CF.VarInst:
                    case CF.VarConfig:
                    case CF.EndVar:
                    case CF.At:
                    case CF.Then:
                    case CF.EndIf:
                    case CF.EndWhile:
                    case CF.EndFor:
                    case CF.Case:
                    case CF.EndCase:
                    case CF.Repeat:
                    case CF.Until:
                    case CF.EndRepeat:
                    case CF.Array:
                    case CF.Of:
                    case CF.TypeDefIec:
                    case CF.EndTypeDef:
                    case CF.StructIec:
                    case CF.EndStruct:
                    case CF.Class:
                    case CF.EndClass:
                    case CF.AndThen:
                    case CF.OrElse:
                        return CL.Keywords;
                    case CF.LuckingMark:
                    case CF.Percent:
                    case CF.And:
                    case CF.Xor:
                    case CF.Or:
                        // In IEC, logical operators and '!'/'%' count as keywords, so
                        // AcceptSurround applies the word-boundary rule to them. Null-conditional
                        // access lets a null culture give Calculations.
                        if (this.cultureinfo?.E == CO.Iec) return CL.Keywords;
                        return CL.Calculations;
                    default:
                        // Every kind not listed above, NewLineCR included, is classed as
                        // Calculations.
                        return CL.Calculations;
                }
            }
        }

        /// <summary>
        /// <para>このシステムにおける文字列を取得または設定します。</para>
        /// </summary>
        public string Text
        {
            get => this.text;
            set => this.text = value;
        }

        /// <summary>
        /// <para>このシステムにおける左側の文字列の集合を取得します。</para>
        /// </summary>
        public IList<CodeTreePair> Lefts
        {
            // This returns the stored list itself, not a copy, so callers' changes affect this
            // token. The empty array used after Dispose is fixed size, and adding to it throws
            // NotSupportedException.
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
            // This token becomes the pair's right end, so the link holds from both sides. A null
            // pair throws before anything is added, and duplicates are not checked.
            left.Right = this;
            this.lefts.Add(left);
        }

        /// <summary>
        /// <para>このシステムに右側の文字列の集合を登録します。</para>
        /// </summary>
        public void AddRight(CodeTreePair right)
        {
            // This token becomes the pair's left end, mirroring AddLeft.
            right.Left = this;
            this.rights.Add(right);
        }

        /// <summary>
        /// <para>このシステムにおける文字が挿入を許容するかを算出します。</para>
        /// </summary>
        public bool AcceptSurround(char left, char right)
        {
            if (this.e == CF.Product && left == '/')
                return false;
            if (this.e == CF.Product && right == '/')
                return false;
            if (this.e == CF.Slash && left == '*')
                return false;
            if (this.e == CF.Slash && right == '*')
                return false;
            if (this.e == CF.Slash && left == '/')
                return false;
            if (this.e == CF.Slash && right == '/')
                return false;
            if (this.e == CF.LongCommentB && left == '/')
                return false;
            // '\n' after '\r' would form "\r\n" (NewLineCR), and after '\\' it would form the line
            // continuation "\\\n".
            if (this.e == CF.NewLine && left == '\r')
                return false;
            if (this.e == CF.NewLine && left == '\\')
                return false;
            if (this.e == CF.NewLineCR && left == '\\')
                return false;
            // A quote right after a backslash is the escaped form ("\\'" or "\\\""), not an
            // opening or closing quote.
            if (this.e == CF.Quotation && left == '\\')
                return false;
            if (this.e == CF.WQuotation && left == '\\')
                return false;
            // A keyword must not touch a letter, digit or '_' on either side. For example, "IF"
            // between 'x' and ' ' would read as the identifier "xIF".
            if (this.Feature == CL.Keywords)
                if (char.IsLetterOrDigit(left) || left == '_')
                    return false;
            if (this.Feature == CL.Keywords)
                if (char.IsLetterOrDigit(right) || right == '_')
                    return false;
            // '>' or '<' followed by '=' would form ">=" or "<=". In the same way, '=' after them
            // is rejected below.
            if (this.e == CF.GreaterThan && right == '=')
                return false;
            if (this.e == CF.SmallerThan && right == '=')
                return false;
            if (this.e == CF.Equal && left == '<')
                return false;
            if (this.e == CF.Equal && left == '>')
                return false;
            // From here on, cultureinfo is dereferenced without a null check, so this method needs
            // a non-null culture. Feature and E2T accept a null culture.
            if (this.cultureinfo.E == CO.CTools)
            {
                // '!' before '=' forms "!=" only in C-tools culture. In IEC, "<>" takes that role.
                if (this.e == CF.Equal && left == '!')
                    return false;
                if (this.e == CF.LuckingMark && right == '=')
                    return false;
            }
            // IEC operators must not be split. ':' before '=' forms ":=", '<' before '>' forms
            // "<>", and '=' before '>' forms "=>".
            if (this.cultureinfo.E == CO.Iec)
            {
                if (this.e == CF.Equal && left == ':')
                    return false;
                if (this.e == CF.Division && right == '=')
                    return false;
                if (this.e == CF.GreaterThan && left == '<')
                    return false;
                if (this.e == CF.SmallerThan && right == '>')
                    return false;
                if (this.e == CF.GreaterThan && left == '=')
                    return false;
                if (this.e == CF.Equal && right == '>')
                    return false;
            }
            // Any pairing not rejected above is accepted, including unknown kinds. Each check
            // returns on its own, so their order does not change the result.
            return true;
        }

        /// <summary>
        /// <para>このシステムにおける文字列がマスクを満たすか検査します。</para>
        /// </summary>
        public bool HitHighMask(int highmask)
        {
            // Only the left pairs are tested. The method is true when any of them shares at least
            // one bit with the mask. For example, HighMask 6 & mask 4 = 4 gives true. No left
            // pairs, or a zero mask, gives false.
            foreach (CodeTreePair v in this.Lefts)
                if ((v.HighMask & highmask) != 0)
                    return true;
            return false;
        }

    }
}
