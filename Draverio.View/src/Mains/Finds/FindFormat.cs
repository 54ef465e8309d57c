/*
 * Parses a search query into a list of FindFormatItem pieces and uses them to test and rewrite
 * program units and plain text. The constructor splits the query on spaces and tabs. In Lad mode
 * the first token is tried as a ladder, STL or FBD instruction and the rest as ladder arguments;
 * in Text mode every token becomes a text item. The Assert overloads match those items against
 * ladder, STL and FBD units, against a string at some offset, or against a register name resolved
 * through the loaded program's variable store. The Replace overloads reuse that matching to build
 * new operand lists, a new unit type or a rewritten string, and the FindWindow FullWord setting
 * changes which string matches are accepted.
 */
using Microsoft.Win32;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.View.Mains.Finds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// Holds one parsed query; items keeps token order, so index 0 is the instruction or first word
    /// and index i is the i-th argument token.
    /// </summary>
    public class FindFormat : IFindFormat, IQList<IFindFormatItem>
    {
        private Enum_FindFormat e;
        private string text;
        private List<FindFormatItem> items;
        /// <summary>
        /// Set when the query has no tokens (items then stays empty) or when a token fails every
        /// parse attempt tried for it.
        /// </summary>
        private bool iserror;
        /// <summary>
        /// Read only by the Lad branch of the offset-based Assert: when true, whitespace after each
        /// matched item is not skipped, so the items must sit directly next to each other in the
        /// text.
        /// </summary>
        private bool textonly;
        public FindFormat(Enum_FindFormat _e, string _text)
        {
            this.e = _e;
            this.text = _text;
            this.items = new List<FindFormatItem>();
            switch (e)
            {
                case Enum_FindFormat.Lad:
                    {
                        // RemoveEmptyEntries collapses runs of spaces and tabs, so "LD   X0"
                        // yields exactly two tokens.
                        String[] args = this.text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (args.Count() == 0)
                        {
                            this.iserror = true;
                            return;
                        }
                        else if(args.Count()==1)
                        {
                            // A lone token is tried as a ladder, then STL, then FBD instruction,
                            // then as a ladder argument; the first kind that parses is kept. If
                            // all four fail, the last attempt is still stored and the query is
                            // flagged as an error.
                            FindFormatItem item0 = null;
                            item0 = new FindFormatItem(Enum_FindFormatItem.LadInst, 0, args[0]);
                            if (item0.IsError) item0 = new FindFormatItem(Enum_FindFormatItem.StlInst, 0, args[0]);
                            if (item0.IsError) item0 = new FindFormatItem(Enum_FindFormatItem.FbdInst, 0, args[0]);
                            if (item0.IsError) item0 = new FindFormatItem(Enum_FindFormatItem.LadArgs, 0, args[0]);
                            if (item0.IsError) this.iserror = true;
                            this.items.Add(item0);
                            return;
                        }
                        else
                        {
                            // With several tokens the first must parse as an instruction. Argument
                            // tokens fall back to plain text when they do not parse as ladder
                            // arguments, so an argument only flags an error if the Text parse also
                            // fails.
                            FindFormatItem item0=null;
                            item0 = new FindFormatItem(Enum_FindFormatItem.LadInst, 0, args[0]);
                            if (item0.IsError) item0 = new FindFormatItem(Enum_FindFormatItem.StlInst, 0, args[0]);
                            if (item0.IsError) item0 = new FindFormatItem(Enum_FindFormatItem.FbdInst, 0, args[0]);
                            this.iserror |= item0.IsError;
                            this.items.Add(item0);
                            for (int i = 1; i < args.Length; i++)
                            {
                                FindFormatItem item = null;
                                item = new FindFormatItem(Enum_FindFormatItem.LadArgs, i, args[i]);
                                if (item.IsError) item = new FindFormatItem(Enum_FindFormatItem.Text, i, args[i]);
                                this.iserror |= item.IsError;
                                this.items.Add(item);
                            }
                        }
                    };break;
                case Enum_FindFormat.Text:
                    {
                        // Each token becomes a Text item with its position, and no token is
                        // flagged; only an empty query is an error. Text-mode string matching
                        // compares the whole query text, not these items.
                        String[] args = this.text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (args.Count() == 0)
                        {
                            this.iserror = true;
                            return;
                        }
                        else
                        {
                            for (int i = 0; i < args.Count(); i++)
                            {
                                FindFormatItem item = new FindFormatItem(Enum_FindFormatItem.Text, i, args[i]);
                                this.items.Add(item);
                            }
                        }
                    };break;
            }
        }
        public Enum_FindFormat E { get { return e; } }
        public string Text { get { return text; } }
        public IList<FindFormatItem> Items { get { return items; } }
        public bool IsError { get { return iserror; } }
        public bool TextOnly { get { return textonly; } set { textonly = value; } }

        #region IQList<IFindFormatItem>
        public int Count { get { return items.Count(); } }
        /// <summary>
        /// Out-of-range ids return null instead of throwing, so callers using this indexer must
        /// check for null.
        /// </summary>
        public IFindFormatItem this[int id]
        {
            get
            {
                if (id < 0) return null;
                else if (id >= Count) return null;
                else return items[id];
            }
        }
        #endregion
        /// <summary>
        /// With one item the unit matches if that item matches the instruction name, any operand,
        /// any operand label, or an address covered by one of the type's ranges. With several items
        /// the first must match the unit type, and each later item must match the operand at the
        /// same position, directly or by ShowName. Operands beyond the items are not checked, so
        /// "MOV D0" matches a MOV whose first operand is D0, whatever its second operand is.
        /// </summary>
        public bool Assert(ILadUnit unit)
        {
            if (items.Count() == 0) return false;
            // More items than instruction plus operands can never match, so this exits early.
            if (items.Count() > unit.Count + 1) return false;
            if (items.Count() == 1)
            {
                FindFormatItem item0 = items[0];
                if (item0.Assert(unit.Type.Name)) return true;
                for (int i = 0; i < unit.Count; i++)
                {
                    if (item0.Assert(unit[i])) return true;
                    if (!string.IsNullOrEmpty(unit[i].Label))
                        if (item0.Assert(unit[i].Label)) return true;
                }
                //Range
                if (this._AssertRange(unit)) return true;
            }
            else
            {
                if (!items[0].Assert(unit.Type)) return false;
                for (int i = 0; i < unit.Count; i++)
                {
                    if (i + 1 >= items.Count()) break;
                    if (!items[i + 1].Assert(unit[i]) && !items[i + 1].Assert(unit[i].ShowName)) return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same scheme as the ladder overload, except that single-item matching also compares
        /// operands by ShowName, and the range check runs only when the STL unit has a linked
        /// ladder unit.
        /// </summary>
        public bool Assert(IStlUnit unit)
        {
            if (items.Count() == 0) return false;
            if (items.Count() > unit.Count + 1) return false;
            if (items.Count() == 1)
            {
                FindFormatItem item0 = items[0];
                if (item0.Assert(unit.Type.Name)) return true;
                for (int i = 0; i < unit.Count; i++)
                {
                    if (item0.Assert(unit[i])) return true;
                    if (item0.Assert(unit[i].ShowName)) return true;
                }
                //Range
                if (unit.LadUnit != null)
                {
                    if (this._AssertRange(unit.LadUnit)) return true;
                }
            }
            else
            {
                if (!items[0].Assert(unit.Type)) return false;
                for (int i = 0; i < unit.Count; i++)
                {
                    if (i + 1 >= items.Count()) break;
                    if (!items[i + 1].Assert(unit[i]) && !items[i + 1].Assert(unit[i].ShowName)) return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// In the single-item case the linked ladder unit's type name is tried first, then the FBD
        /// type itself, then the operands, then the ranges of the linked ladder unit.
        /// </summary>
        public bool Assert(IFbdUnit unit)
        {
            if (items.Count() == 0) return false;
            if (items.Count() > unit.Count + 1) return false;
            if (items.Count() == 1)
            {
                FindFormatItem item0 = items[0];

                if (unit.LadUnit != null)
                    if (item0.Assert(unit.LadUnit.Type.Name)) return true;

                if (item0.Assert(unit.Type)) return true;
                for (int i = 0; i < unit.Count; i++)
                {
                    if (item0.Assert(unit[i])) return true;
                    if (item0.Assert(unit[i].ShowName)) return true;
                }
                //Range
                if (unit.LadUnit != null)
                {
                    if (this._AssertRange(unit.LadUnit)) return true;
                }
            }
            else
            {
                if (!items[0].Assert(unit.Type)) return false;
                for (int i = 0; i < unit.Count; i++)
                {
                    if (i + 1 >= items.Count()) break;
                    if (!items[i + 1].Assert(unit[i]) && !items[i + 1].Assert(unit[i].ShowName)) return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Tries offset 0 first. With FullWord on, only that offset is tried, and the match must
        /// cover the whole text. Without FullWord each later offset is tried in turn and the first
        /// hit wins. On failure start is -1 and count is 0.
        /// </summary>
        public bool Assert(string text, out int start, out int count)
        {
            start = 0;
            if (this.Assert(text, 0, out count))
            {
                if (FindWindow.GlobalSetting.FullWord && count < text.Length) return false;
                return true;
            }
            if (!FindWindow.GlobalSetting.FullWord)
            {
                for (start = 1; start < text.Length; start++)
                {
                    if (Assert(text, start, out count)) return true;
                }
            }
            start = -1;
            count = 0;
            return false;
        }
        /// <summary>
        /// Lad mode matches the items in order at a running index, advancing by what each consumed
        /// and, unless TextOnly is set, past any following spaces or tabs, so count includes that
        /// trailing whitespace. Text mode is an ordinal comparison of the whole query text at
        /// start: query "ab" at start 3 of "xx ab" passes 3+2 &lt;= 5 and gives count 2.
        /// </summary>
        public bool Assert(string text, int start, out int count)
        {
            count = 0;
            switch (e)
            {
                case Enum_FindFormat.Lad:
                    {
                        int index = start;
                        foreach (FindFormatItem item in items)
                        {
                            int c = 0;
                            if (!item.Assert(text, index, out c)) return false;
                            index += c;
                            if (!this.TextOnly)
                            {
                                while (index < text.Length)
                                {
                                    if (text[index] != ' ' && text[index] != '\t') break;
                                    index++;
                                }
                            }
                        }
                        count = index - start;
                    };return true;
                case Enum_FindFormat.Text:
                    {
                        int index = start;
                        // The bounds check comes first so the comparison loop never reads past the
                        // end of text.
                        if (index + Text.Length > text.Length) return false;
                        for (int i = 0; i < this.Text.Length; i++)
                        {
                            if (text[index + i] != this.Text[i]) return false;
                        }
                        count = Text.Length;
                    };return true;
            }
            count = 0;
            return false;
        }
        /// <summary>
        /// Matches a register reference at start for a single-item Lad query. The run of non-digits
        /// before the first digit must be a known base in the variable store, the digits must parse
        /// as an int, and the next character must not continue an identifier. The resolved store is
        /// then tested against the item. For "D105" with an item whose Start is 100, text_count is
        /// 4 and addr_offset is 5.
        /// </summary>
        public bool AssertRegister(string text,int start,out int text_count,out int addr_offset)
        {
            text_count = 0;
            addr_offset = 0;
            // Without a loaded program there is no variable store, so nothing can match.
            var vs = Draverio.Common.App.MC.Pro?.VS;
            if (vs == null) return false;
            if (this.e != Enum_FindFormat.Lad) return false;
            if (this.items.Count != 1) return false;
            int index = start;
            if (index < 0) return false;
            if(index >= text.Length) return false;
            int p = index;
            while (p < text.Length && !char.IsDigit(text[p])) p++;
            if (p >= text.Length) return false;
            string bt = text.SafeSub(index, p - index);
            var b = vs.GetBase(bt);
            if (b == null) return false;
            int q = p;
            while (q < text.Length && char.IsDigit(text[q])) q++;
            string num = text.SafeSub(p, q - p);
            int na = 0;
            if (!int.TryParse(num, out na)) return false;
            if(q < text.Length)
            {
                // Rejects text such as "D10A" or "D10_x", so only a complete register token is
                // accepted.
                if (char.IsLetterOrDigit(text[q]) || text[q] == '_') return false;
            }
            var ai = vs.GetInfo(b, na);
            if (ai == null) return false;
            var istore = ai.GetStore(ai.Address, ai.DataTypeAsDefault);
            if (istore == null) return false;
            // Uses the same span argument that _AssertRange passes as the occupied count; here the
            // span is a single address.
            if (!items[0].Assert(istore, 1)) return false;
            text_count = q - index;
            addr_offset = na-items[0].Start;
            return true;
        }
        /// <summary>
        /// Each range names an operand index DI, and GetOccupiedCount gives how many addresses that
        /// operand covers in this unit. The first item matches if it falls anywhere inside one of
        /// those blocks; ranges that cover zero addresses are skipped.
        /// </summary>
        protected bool _AssertRange(ILadUnit unit)
        {
            foreach (var r in unit.Type.Ranges)
            {
                var istore = unit[r.DI];
                int count = r.GetOccupiedCount(unit);
                if (count == 0) continue;
                if (items[0].Assert(istore, count)) return true;
            }
            return false;
        }
        /// <summary>
        /// Fills args with the replacement operand texts and returns the unit type to use. The
        /// branches are tried in order. A single Text or LadArgs replacement rewrites operands
        /// matched by a single item of the same kind. A single instruction replacement swaps the
        /// type when this query's item names the unit's type. Multi-item queries rewrite operands
        /// by position. Otherwise each operand whose store's parent has a label gets that label
        /// rewritten as text.
        /// </summary>
        public ILadUnitType Replace(ILadUnit unit,IFindFormat replace,IList<string> args)
        {
            if(replace.Count==1 && replace[0].E==Enum_FindFormatItem.Text)
            {
                for (int i = 0; i < unit.Count; i++)
                {
                    ILadVal ladval = unit[i];
                    string t = ladval.Text;
                    if (this.Count == 1 && this[0].E == Enum_FindFormatItem.Text)
                    {
                        if (this[0].Assert(ladval))
                        {
                            t = this[0].Replace(ladval,replace[0]);
                        }
                    }
                    args.Add(t);
                }
                return unit.Type;
            }
            else if (replace.Count == 1 && replace[0].E==Enum_FindFormatItem.LadArgs)
            {
                for (int i = 0; i < unit.Count; i++)
                {
                    ILadVal ladval = unit[i];
                    string t = ladval.Text;
                    if (this.Count == 1 && this[0].E == Enum_FindFormatItem.LadArgs)
                    {
                        if (this[0].Assert(ladval))
                        {
                            t = this[0].Replace(ladval,replace[0]);
                        }
                    }
                    args.Add(t);
                }
                return unit.Type;
            }
            else if (replace.Count == 1 && (int)replace[0].LadType != 513 && this.Count == 1 && this[0].LadType == unit.Type.E)
            {
                for (int i = 0; i < unit.Count; i++)
                {
                    ILadVal ladval = unit[i];
                    args.Add(ladval.Text);
                }
                return LadUnitType.Get(replace[0].LadType);
            }
            else if (replace.Count>1 && this.Count>1)
            {
                ILadUnitType ret=unit.Type;
                if((int)replace[0].LadType!=513) ret=LadUnitType.Get(replace[0].LadType);
                for (int i = 0; i < unit.Count; i++)
                {
                    ILadVal val = unit[i];
                    string t = val.Text;
                    // Stops once the replacement has no item for this operand, so the unit's
                    // remaining operands are left out of args.
                    if (i + 1 >= replace.Count) break;
                    // Operands that the replacement covers but this query does not keep their
                    // original text.
                    if (i + 1 < this.Count)
                    {
                        t = this[i + 1].Replace(val,replace[i+1]);
                    }
                    // When the operand at the type's KeyId is produced, GetReal picks the concrete
                    // type for the new text.
                    if (i == ret.KeyId)
                    {
                        ret = ret.GetReal(t);
                    }
                    args.Add(t);
                }
                // Replacement items beyond the unit's operands are appended as new operands. For
                // example, a two-operand unit and a four-item replacement gain one operand taken
                // from replace[3].
                for (int i = unit.Count; i+1 < replace.Count; i++)
                {
                    string t = replace[i + 1].GetText(null);
                    args.Add(t);
                }
                return ret;
            }
            else
            {
                for (int i = 0; i < unit.Count; i++)
                {
                    var val = unit[i];
                    // Operands with no store, parent or label keep their existing text.
                    if (string.IsNullOrEmpty(val?.Store?.Parent?.Label)) args.Add(val.Text);
                    else args.Add(this.Replace(val.Store.Parent.Label, replace));
                }
                return unit.Type;
            }
        }
        /// <summary>
        /// Scans left to right. Where the query matches, the replacement items are emitted joined
        /// by single spaces and the matched span is skipped; otherwise the character is copied. A
        /// Text query "ab" with replacement "cd" turns "xaby" into "xcdy".
        /// </summary>
        public string Replace(string text,IFindFormat replace)
        {
            StringBuilder sb = new StringBuilder();
            for(int i = 0; i < text.Length; i++)
            {
                int tc = 0;
                if (!this.Assert(text, i, out tc))
                {
                    sb.Append(text[i]);
                    continue;
                }
                for(int j = 0; j < replace.Count; j++)
                {
                    if (j > 0) sb.Append(' ');
                    sb.Append(replace[j].Text);
                }
                while (tc > 1 && (text[i + tc - 1] == ' ' || text[i + tc - 1] == '\t')) tc--;
                i += tc - 1;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Only a Text-mode replacement substitutes anything; for any other replacement the
        /// segment's original text is returned unchanged.
        /// </summary>
        public string Replace(string text,IFindFormat replace,IFindTextSegment segment)
        {
            if (replace.E == Enum_FindFormat.Text) return replace.Text;
            return text.SafeSub(segment.Start, segment.Count);
        }
    }
}
