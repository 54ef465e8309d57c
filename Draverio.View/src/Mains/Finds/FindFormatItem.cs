/*
 * Parses one find or replace pattern token into a list of arguments that depends on its kind, then
 * uses that list to match program values, unit types and text, and to build replacement text. The
 * constructor does all parsing once. For ladder operand tokens it tries hex, constant and address
 * forms in turn and fills args in a fixed slot layout; for instruction tokens it stores the parsed
 * unit type. The typed properties read those slots back, with defaults when a slot is missing or
 * holds another type, and the Assert, GetText and Replace methods rely on them. Replace moves a
 * matched value's offset inside this item's range onto the replacement item's range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.Contracts;
using Draverio.Core;
using Draverio.Core.Programs.Values;
using Draverio.Common;
using Draverio.Common.Converters;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Mains.Finds;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.FBDs;

using LadUnitType = Draverio.Core.Programs.Ladders.LadUnitType;
using StlUnitType = Draverio.Core.Programs.STLs.StlUnitType;
using FbdUnitType = Draverio.Core.Programs.FBDs.FbdUnitType;
using ValBaseType = Draverio.Core.Programs.Values.ValBaseType;

namespace Draverio.View.Mains.Finds
{
    //  查找进入递归的格式文件
    public class FindFormatItem : IFindFormatItem
    {
        //	元素类型
        private Enum_FindFormatItem e;
        //	ID
        private int id;
        //	文件中的原始字符串
        private string text;
        //	所有参数
        private List<object> args;
        //	是任意对象，给梯形图、语句表的任意单元查找使用
        private bool isanyone;
        //	错误
        private bool iserror;

        //  创建实例
        public FindFormatItem(
            Enum_FindFormatItem _e,
            int _id,
            string _text)
        {
            e = _e;
            id = _id;
            text = _text;
            // args starts empty for every kind. After LadArgs parsing, an empty list is what marks
            // the item as an error, and every typed property falls back to its default on it.
            args = new List<object>();

            iserror = false;
            isanyone = false;

            // A lone "*" is a wildcard for every kind except Text and Regex, where it stays
            // literal text. A wildcard keeps no args, and the unit-type Assert overloads accept
            // any type for it.
            if (text.Equals("*")
                && e != Enum_FindFormatItem.Text
                && e != Enum_FindFormatItem.Regex
                )
            {
                isanyone = true;
            }
            else if (e == Enum_FindFormatItem.LadArgs)
            {
                int i = 0;
                int r, r0, r1;
                double g0, g1;
                // Hex constant: "H" followed by a hex number or a "[lo..hi]" range that must use
                // up the whole token. For example, "H1F" gives args H, 31, 31 and "H[10..1F]"
                // gives H, 16, 31. If the hex part stops early, parsing falls through to the later
                // forms.
                if (text.StartsWith("H", StringComparison.CurrentCultureIgnoreCase))
                    if ((i = _AssertHexOrRange(1, out r0, out r1)) >= 0 && i >= text.Length)
                    {
                        args.Add(Enum_IValBaseType.H);
                        args.Add(r0);
                        args.Add(r1);
                        return;
                    }
                // Local tokens store the text after the two-letter prefix as both bounds. These
                // entries are strings, so Start and End, which read only ints, give 0 and -1 for
                // them; Access derives Local from the base.
                if (text.StartsWith("LB", StringComparison.CurrentCultureIgnoreCase))
                {
                    args.Add(Enum_IValBaseType.LB);
                    args.Add(text.SafeSub(2));
                    args.Add(text.SafeSub(2));
                    return;
                }
                if (text.StartsWith("LW", StringComparison.CurrentCultureIgnoreCase))
                {
                    args.Add(Enum_IValBaseType.LW);
                    args.Add(text.SafeSub(2));
                    args.Add(text.SafeSub(2));
                    return;
                }
                if (text.StartsWith("LD", StringComparison.CurrentCultureIgnoreCase))
                {
                    args.Add(Enum_IValBaseType.LD);
                    args.Add(text.SafeSub(2));
                    args.Add(text.SafeSub(2));
                    return;
                }
                if (text.StartsWith("LF", StringComparison.CurrentCultureIgnoreCase))
                {
                    args.Add(Enum_IValBaseType.LF);
                    args.Add(text.SafeSub(2));
                    args.Add(text.SafeSub(2));
                    return;
                }
                // A bare decimal number or range is a K constant. For example, "12" gives K, 12.0,
                // 12.0 and "[1..5]" gives K, 1.0, 5.0; the bounds are doubles, read back through
                // StartValue and EndValue.
                if ((i = _AssertValueOrRange(0, out g0, out g1)) >= 0 && i >= text.Length)
                {
                    args.Add(Enum_IValBaseType.K);
                    args.Add(g0);
                    args.Add(g1);
                    return;
                }
                // The same with an explicit K prefix, as in "K12". When more text follows the
                // number, the full-length test fails here and the token is parsed again below as
                // an address whose base is K.
                if (text[0] == 'k' || text[0] == 'K')
                    if ((i = _AssertValueOrRange(1, out g0, out g1)) >= 0 && i >= text.Length)
                    {
                        args.Add(Enum_IValBaseType.K);
                        args.Add(g0);
                        args.Add(g1);
                        return;
                    }

                // General address form: a base name with an index or range, then an optional
                // second part that is either "." with a bit number or a base name with its index,
                // then an optional third V or Z register part. ix0/ix1, va0/va1 and ar0/ar1 hold
                // the three ranges; r0, r1 and r are the positions after each part, and they stay
                // at -1 when a part is missing or malformed.
                int ix = 0;
                int ix0 = 0;
                int ix1 = 0;
                int va0 = 0, va1 = 0;
                int ar0 = 0, ar1 = 0;
                // SafeSubC is given ix by reference, and the updated ix is then used as the start
                // of the first index.
                string b0 = text.SafeSubC(ref ix, c => char.IsLower(c) || char.IsUpper(c));
                string vz0 = null;
                string ac0 = null;
                Enum_IValBaseType bas0 = 0;
                Enum_IValBaseType vz_bas0 = 0;
                Enum_IValBaseType ac_bas0 = 0;
                int ac_start = -1;
                int vz_start = -1;
                int b_start = -1;
                r = b_start;
                r0 = b_start;
                r1 = b_start;

                // The index, and anything after it, is parsed only when the leading letters name
                // an Enum_IValBaseType member, compared case-insensitively.
                if (!string.IsNullOrEmpty(b0)
                    && Enum.TryParse<Enum_IValBaseType>(b0, true, out bas0))
                {
                    b_start = ix;
                    if ((r0 = _AssertIndexOrRange(bas0, b_start, out ix0, out ix1)) >= 0)
                    {
                        ix = r0;
                        vz0 = text.SafeSubC(ref ix, c => char.IsLower(c) || char.IsUpper(c) || c == '.');

                        // "." is not an enum member, so the explicit check admits it; TryParse has
                        // failed for it, and vz0 == "." is what the switch later tests to choose
                        // word-bit access.
                        if (!string.IsNullOrEmpty(vz0))
                            if (Enum.TryParse<Enum_IValBaseType>(vz0, true, out vz_bas0) || vz0 == ".")
                            {
                                vz_start = ix;
                                if ((r1 = _AssertIndexOrRange(vz_bas0, vz_start, out va0, out va1)) >= 0)
                                {
                                    ix = r1;
                                    ac0 = text.SafeSubC(ref ix, c => char.IsLower(c) || char.IsUpper(c) || c == '.');

                                    // The third part counts only if its letters parse as a base
                                    // type; the switch accepts it only for V or Z.
                                    if (!string.IsNullOrEmpty(ac0)
                                        && Enum.TryParse<Enum_IValBaseType>(ac0, true, out ac_bas0))
                                    {
                                        ac_start = ix;
                                        r = _AssertIndexOrRange(ac_bas0, ac_start, out ar0, out ar1);
                                    }
                                }
                            }
                    }
                }

                // The first base decides the layout. Slots are: 0 base, 1-2 index range, 3
                // index-register base, 4-5 its range, 6 access type, 7-8 argument range. Each
                // successful branch also needs its last parsed part to end exactly at the end of
                // the text.
                switch (bas0)
                {
                    // K before an address is bit-word access. The K number (ix0..ix1) moves to
                    // slots 7-8, and the address after it supplies the base and index in slots 0-2
                    // with no index register.
                    case Enum_IValBaseType.K:
                        if (vz_bas0 != Enum_IValBaseType.NULL
                            && r1 >= 0 && r1 >= text.Length)
                        {
                            args.Add(vz_bas0);
                            args.Add(va0);
                            args.Add(va1);
                            args.Add(Enum_IValBaseType.NULL);
                            args.Add(0);
                            args.Add(0);
                            args.Add(Enum_IValAccessType.IsBitWord);
                            args.Add(ix0);
                            args.Add(ix1);
                        }
                        else if (vz_bas0 != Enum_IValBaseType.NULL
                            && (ac_bas0 == Enum_IValBaseType.V || ac_bas0 == Enum_IValBaseType.Z)
                            && r >= 0 && r >= text.Length)
                        {
                            args.Add(vz_bas0);
                            args.Add(va0);
                            args.Add(va1);
                            args.Add(ac_bas0);
                            args.Add(ar0);
                            args.Add(ar1);
                            args.Add(Enum_IValAccessType.IsBitWord);
                            args.Add(ix0);
                            args.Add(ix1);
                        }
                        break;

                    #region case
                    // These bases cannot begin an address, so no args are added and the item
                    // becomes an error below.
                    case Enum_IValBaseType.NULL:
                    case Enum_IValBaseType.LB:
                    case Enum_IValBaseType.LW:
                    case Enum_IValBaseType.LD:
                    case Enum_IValBaseType.LF:
                    case Enum_IValBaseType.Label:
                        //	出错
                        break;

                    default:
                        // Base, index, then "." and a bit number is word-bit access: the bit range
                        // goes to slots 7-8 and no index register is set.
                        if (vz0 != null && vz0.Equals(".")
                            && r1 >= 0 && r1 >= text.Length)
                        {
                            args.Add(bas0);
                            args.Add(ix0);
                            args.Add(ix1);
                            args.Add(Enum_IValBaseType.NULL);
                            args.Add(0);
                            args.Add(0);
                            args.Add(Enum_IValAccessType.IsWordBit);
                            args.Add(va0);
                            args.Add(va1);
                        }
                        else if (vz0 != null && vz0.Equals(".")
                            && (ac_bas0 == Enum_IValBaseType.V || ac_bas0 == Enum_IValBaseType.Z)
                            && r >= 0 && r >= text.Length)
                        {
                            args.Add(bas0);
                            args.Add(ix0);
                            args.Add(ix1);
                            args.Add(ac_bas0);
                            args.Add(ar0);
                            args.Add(ar1);
                            args.Add(Enum_IValAccessType.IsWordBit);
                            args.Add(va0);
                            args.Add(va1);
                        }
                        else if ((vz_bas0 == Enum_IValBaseType.V || vz_bas0 == Enum_IValBaseType.Z)
                            && r1 >= 0 && r1 >= text.Length)
                        {
                            args.Add(bas0);
                            args.Add(ix0);
                            args.Add(ix1);
                            args.Add(vz_bas0);
                            args.Add(va0);
                            args.Add(va1);
                        }
                        else if (r0 >= 0 && r0 >= text.Length)
                        {
                            args.Add(bas0);
                            args.Add(ix0);
                            args.Add(ix1);
                        }
                        break;
                        #endregion
                }

                // None of the forms consumed the whole token.
                if (args.Count() == 0)
                    iserror = true;
            }
            else if (e == Enum_FindFormatItem.LadInst)
            {
                // Instruction tokens are parsed by the unit-type class. A null result is an error;
                // otherwise the enum goes into args[0], where LadType, StlType or FbdType read it.
                LadUnitType t = LadUnitType.Parse(text);
                if (t == null)
                    iserror = true;
                else
                    args.Add(t.E);
            }
            else if (e == Enum_FindFormatItem.StlInst)
            {
                StlUnitType t = StlUnitType.Parse(text);
                if (t == null)
                    iserror = true;
                else
                    args.Add(t.E);
            }
            else if (e == Enum_FindFormatItem.FbdInst)
            {
                FbdUnitType t = FbdUnitType.Parse(text);
                if (t == null)
                    iserror = true;
                else
                    args.Add(t.E);
            }
        }

        /// <summary>
        /// 格式代码
        /// </summary>
        public Enum_FindFormatItem E { get { return e; } }
        /// <summary>
        /// 格式序列
        /// </summary>
        public int ID { get { return id; } }
        /// <summary>
        /// 文本符
        /// </summary>
        public string Text { get { return text; } }
        /// <summary>
        /// 其他参数
        /// </summary>
        public IList<object> Args { get { return args; } }
        /// <summary>
        /// 是任意元素，要求通过验证
        /// </summary>
        public bool IsAnyone { get { return isanyone; } }
        /// <summary>
        /// 是错误的
        /// </summary>
        public bool IsError { get { return iserror; } }

        /// <summary>
        /// 梯形图单元类型
        /// </summary>
        public Enum_ILadUnitType LadType { get { return args.Count() > 0 && args[0] is Enum_ILadUnitType ? (Enum_ILadUnitType)args[0] : Enum_ILadUnitType.NULL; } }
        /// <summary>
        /// 语句表单元类型
        /// </summary>
        public Enum_IStlUnitType StlType { get { return args.Count() > 0 && args[0] is Enum_IStlUnitType ? (Enum_IStlUnitType)args[0] : Enum_IStlUnitType.NULL; } }
        /// <summary>
        /// 功能块单元类型
        /// </summary>
        public Enum_IFbdUnitType FbdType { get { return args.Count() > 0 && args[0] is Enum_IFbdUnitType ? (Enum_IFbdUnitType)args[0] : Enum_IFbdUnitType.NULL; } }

        /// <summary>
        /// 范围的进制
        /// </summary>
        public Enum_IValBaseType Bas { get { return args.Count() > 0 && args[0] is Enum_IValBaseType ? (Enum_IValBaseType)args[0] : Enum_IValBaseType.NULL; } }
        /// <summary>
        /// 范围的开始
        /// </summary>
        public int Start { get { return args.Count() <= 1 ? 0 : args[1] is int ? (int)args[1] : 0; } }
        /// <summary>
        /// 范围的结束
        /// </summary>
        public int End { get { return args.Count() <= 2 ? -1 : args[2] is int ? (int)args[2] : -1; } }

        /// <summary>
        /// 范围的开始
        /// </summary>
        public double StartValue { get { return args.Count() <= 1 ? 0 : args[1] is double ? (double)args[1] : 0; } }
        /// <summary>
        /// 范围的结束
        /// </summary>
        public double EndValue { get { return args.Count() <= 2 ? -1 : args[2] is double ? (double)args[2] : -1; } }

        /// <summary>
        /// 范围的地址索引进制
        /// </summary>
        public Enum_IValBaseType Vzb { get { return args.Count() <= 3 ? Enum_IValBaseType.NULL : args[3] is Enum_IValBaseType ? (Enum_IValBaseType)args[3] : Enum_IValBaseType.NULL; } }
        /// <summary>
        /// 范围的地址索引开始
        /// </summary>
        public int VzStart { get { return args.Count() <= 4 ? 0 : args[4] is int ? (int)args[4] : 0; } }
        /// <summary>
        /// 范围的地址索引结束
        /// </summary>
        public int VzEnd { get { return args.Count() <= 5 ? -1 : args[5] is int ? (int)args[5] : -1; } }

        /// <summary>
        /// 范围的访问方式
        /// </summary>
        public Enum_IValAccessType Access { get { return args.Count() <= 6 || !(args[6] is Enum_IValAccessType) ? (Bas == Enum_IValBaseType.K ? Enum_IValAccessType.Const : (Bas == Enum_IValBaseType.H ? Enum_IValAccessType.Const : (Bas == Enum_IValBaseType.LW ? Enum_IValAccessType.Local : (Bas == Enum_IValBaseType.LD ? Enum_IValAccessType.Local : (Bas == Enum_IValBaseType.LF ? Enum_IValAccessType.Local : (Bas == Enum_IValBaseType.LB ? Enum_IValAccessType.Local : Enum_IValAccessType.Normal)))))) : (Enum_IValAccessType)args[6]; } }
        /// <summary>
        /// 范围的开始
        /// </summary>
        public int ArgStart { get { return args.Count() <= 7 ? 0 : args[7] is int ? (int)args[7] : 0; } }
        /// <summary>
        /// 范围的结束
        /// </summary>
        public int ArgEnd { get { return args.Count() <= 8 ? -1 : args[8] is int ? (int)args[8] : -1; } }

        //  从文本中，分析变量地址索引或者范围
        protected int _AssertIndexOrRange(
            Enum_IValBaseType bas,
            int start,
            out int i0,
            out int i1)
        {
            // Returns the position just after the parsed text, or a negative value on failure. A
            // single index gives i0 == i1; otherwise "[a..b]" is required. For example, "[10..20]"
            // read from the "[" returns the position after "]", with the two bounds converted by
            // _AssertIndex.
            i0 = i1 = 0;
            int i;
            if ((i = _AssertIndex(bas, start, out i0)) >= 0)
            {
                i1 = i0;
                return i;
            }
            // The single-index attempt fails on "[", since it is not a digit, so the bracket form
            // is tried next.
            if (start < text.Length && text[start] == '[')
            {
                if ((i = _AssertIndex(bas, start + 1, out i0)) < 0)
                    return i;
                // The separator must be exactly two dots right after the first bound.
                if (i + 1 >= text.Length || text[i] != '.' || text[i + 1] != '.')
                    return -1;
                if ((i = _AssertIndex(bas, i + 2, out i1)) < 0)
                    return i;
                if (i >= text.Length || text[i] != ']')
                    return -1;
                return i + 1;
            }
            return -1;
        }

        //  从文本中，分析变量值，或者范围
        protected int _AssertValueOrRange(
            int start,
            out double d0,
            out double d1)
        {
            // The same single-or-bracket parser, for decimal numbers; used for K constants,
            // returning doubles.
            d0 = d1 = 0;
            int i;
            if ((i = _AssertValue(start, out d0)) >= 0)
            {
                d1 = d0;
                return i;
            }
            if (start < text.Length && text[start] == '[')
            {
                if ((i = _AssertValue(start + 1, out d0)) < 0)
                    return i;
                // A "." inside the first number is consumed by _AssertValue only when a digit
                // follows it, so the ".." separator is left for this check.
                if (i + 1 >= text.Length || text[i] != '.' || text[i + 1] != '.')
                    return -1;
                if ((i = _AssertValue(i + 2, out d1)) < 0)
                    return i;
                if (i >= text.Length || text[i] != ']')
                    return -1;
                return i + 1;
            }
            return -1;
        }

        //  从文本中，分析变量地址索引或者范围
        protected int _AssertHexOrRange(
            int start,
            out int i0,
            out int i1)
        {
            // The same single-or-bracket parser, for hex numbers after an "H" prefix.
            i0 = i1 = 0;
            int i;
            if ((i = _AssertHex(start, out i0)) >= 0)
            {
                i1 = i0;
                return i;
            }
            if (start < text.Length && text[start] == '[')
            {
                if ((i = _AssertHex(start + 1, out i0)) < 0)
                    return i;
                if (i + 1 >= text.Length || text[i] != '.' || text[i + 1] != '.')
                    return -1;
                if ((i = _AssertHex(i + 2, out i1)) < 0)
                    return i;
                if (i >= text.Length || text[i] != ']')
                    return -1;
                return i + 1;
            }
            return -1;
        }

        //  从文本中，分析变量地址索引
        protected int _AssertIndex(
            Enum_IValBaseType ebas,
            int start,
            out int i0)
        {
            // Returns -1 when the base has no ValBaseType, so unknown bases never yield an index.
            i0 = 0;
            IValBaseType bas = ValBaseType.Get(ebas);
            if (bas == null)
                return -1;

            // Only characters that char.IsDigit accepts are consumed, whatever NBase the base
            // uses; at least one is required.
            int i = start;
            while (i < text.Length && char.IsDigit(text[i]))
                i++;
            if (start == i)
                return -1;

            string s = text.SafeSubE(start, i - 1);
            // Bases whose NBase is not 10 convert the digit string with that base through
            // QConverter_S_I32.
            if (bas.NBase != 10)
            {
                i0 = new QConverter_S_I32(bas.NBase, bas.NLess).ToTarget(s);
                return i;
            }
            // Decimal indexes use int first, then uint with a wrapping cast. For example,
            // "4294967295" fails int, parses as uint and becomes -1.
            if (int.TryParse(s, out i0))
                return i;

            uint n;
            if (uint.TryParse(s, out n))
            {
                i0 = (int)n;
                return i;
            }

            return -1;
        }

        //  从文本中，分析变量值
        protected int _AssertValue(
            int start,
            out double d0)
        {
            // Scans a run of digits with at most one '.', one exponent and two '-' signs. Each
            // separator is taken only if a digit (or '-' after 'e') follows it, so a trailing "."
            // or ".." stops the scan.
            d0 = 0;
            int p0 = 0;
            int p1 = 0;
            int p2 = 0;
            int i = start;
            while (i < text.Length)
            {
                if (text[i] == '.')
                {
                    if (i + 1 >= text.Length || !char.IsDigit(text[i + 1]))
                        break;
                    p0++;
                }
                else if (text[i] == 'e' || text[i] == 'E')
                {
                    if (i + 1 >= text.Length || !char.IsDigit(text[i + 1]) && text[i + 1] != '-')
                        break;
                    p1++;
                }
                else if (text[i] == '-')
                {
                    if (i + 1 >= text.Length || !char.IsDigit(text[i + 1]))
                        break;
                    p2++;
                }
                else
                {
                    if (!char.IsDigit(text[i]))
                        break;

                    i++;
                    continue;
                }
                // These counts are checked after a separator is accepted; for example, a second
                // '.' sets p0 to 2 and ends the scan at that '.'.
                if (p0 > 1 || p1 > 1 || p2 > 2)
                    break;

                i++;
            }
            if (start == i)
                return -1;

            // The scanned run may still not parse, for example "1-2". The loop then retries with
            // up to four shorter prefixes: "1-2" fails, "1-" fails and "1" succeeds, returning the
            // position after "1". Callers then reject this, because the token was not fully used.
            for (int a = i - 1; a >= i - 4; a--)
            {
                if (start > a)
                    return -1;
                if (double.TryParse(text.SafeSubE(start, a), out d0))
                    return a + 1;
            }
            return -1;
        }

        //  从文本中，分析16进制整数
        protected int _AssertHex(
            int start,
            out int i0)
        {
            // Accumulates hex digits in a long, so an overflow past 32 bits can be detected before
            // it is truncated.
            i0 = 0;
            long i = 0;
            long j = 0;
            for (int a = start; a < text.Length; a++)
            {
                char c = text[a];

                j = i;
                if (char.IsDigit(c))
                    i = (i << 4) + (c - '0');
                else if (c >= 'a' && c <= 'f')
                    i = (i << 4) + (c - 'a') + 10;
                else if (c >= 'A' && c <= 'F')
                    i = (i << 4) + (c - 'A') + 10;
                else
                {
                    if (a == start)
                        return -1;
                    // Values above int.MaxValue wrap in the cast, for example "FFFFFFFF" gives -1,
                    // matching how _AssertIndex treats uint input.
                    i0 = (int)i;
                    return a;
                }
                // On passing uint.MaxValue, the value before this digit is kept and the digit's
                // position is returned. For "123456789" this gives 0x12345678 and stops at the
                // ninth digit; the callers' full-length test then fails.
                if (i < int.MinValue || i > uint.MaxValue)
                {
                    i0 = (int)j;
                    return a;
                }
            }
            i0 = (int)i;
            // Reaching the end means every character was hex; an empty tail (start at or past the
            // end) fails.
            return start < text.Length ? text.Length : -1;
        }

        //  匹配值
        public bool Assert(IFbdVal v)
        {
            // A function-block value is matched through its ladder value.
            return Assert(v.LadVal);
        }

        //  匹配值
        public bool Assert(ILadVal v)
        {
            switch (e)
            {
                // An operand pattern matches a value as a single element.
                case Enum_FindFormatItem.LadArgs:
                    return Assert(v, 1);

                case Enum_FindFormatItem.Text:
                    // Text items compare against the value's text using the find window's FullWord
                    // and IgnoreCase settings: either whole text equality or substring search.
                    if (string.IsNullOrEmpty(v.Text))
                        return false;
                    if (FindWindow.GlobalSetting.FullWord)
                    {
                        if (FindWindow.GlobalSetting.IgnoreCase)
                            return v.Text.ToUpper() == this.Text.ToUpper();
                        return v.Text == this.Text;
                    }
                    if (FindWindow.GlobalSetting.IgnoreCase)
                        return v.Text.IndexOf(this.Text, StringComparison.CurrentCultureIgnoreCase) >= 0;
                    return v.Text.Contains(this.Text);

                default:
                    return false;
            }
        }

        //  匹配值
        public bool Assert(ILadVal v, int num)
        {
            // num is how many consecutive elements the value occupies; the range checks below
            // accept any overlap between those elements and the pattern range.
            if (e != Enum_FindFormatItem.LadArgs)
                return false;
            if (v == null)
                return false;
            // A value without a store is looked up by its text as Bool, then Word, then DWord, and
            // the first store found is matched.
            if (v.Store == null)
            {
                IValStore s2;
                if ((s2 = Draverio.Common.App.VS.GetStore(v.Text, ValDataType.Bool)) != null)
                    return this.Assert(s2, num);
                if ((s2 = Draverio.Common.App.VS.GetStore(v.Text, ValDataType.Word)) != null)
                    return this.Assert(s2, num);
                if ((s2 = Draverio.Common.App.VS.GetStore(v.Text, ValDataType.DWord)) != null)
                    return this.Assert(s2, num);
                return false;
            }
            return this.Assert(v.Store, num);
        }

        //  匹配值
        public bool Assert(
            IValStore store,
            int num)
        {
            if (e != Enum_FindFormatItem.LadArgs)
                return false;
            if (e == Enum_FindFormatItem.All)
                return true;

            // Constants match only a Const pattern (K or H). H bounds come from the int slots and
            // K bounds from the double slots.
            if (store.IsConst)
            {
                if (Access != Enum_IValAccessType.Const)
                    return false;

                double d0 = Bas == Enum_IValBaseType.H ? Start : StartValue, d1 = Bas == Enum_IValBaseType.H ? End : EndValue;
                if (store.Dat.E == Enum_IValDataType.FLOAT)
                {
                    float f = store.GetFloat();
                    // Floats are compared with a 0.01 tolerance. With pattern K[1..2], 2.005
                    // matches but 2.02 does not.
                    if (f + num - 1 < d0 - 0.01 || f > d1 + 0.01)
                        return false;
                    return true;
                }
                else
                {
                    // Integers match if either their signed or their unsigned reading falls in
                    // range, so an H pattern with bound -1 (from "FFFFFFFF") can still match the
                    // same bits.
                    int i = store.GetInt();
                    uint j = store.GetUInt();
                    if (!(i + num - 1 < d0 || i > d1))
                        return true;
                    if (!(j + num - 1 < d0 || j > d1))
                        return true;
                    return false;
                }
            }
            else if (store.IsBitWord)
            {
                // Bit-word stores must have the same base. Their element span runs from Idx to Idx
                // + Arg - 1, and it must overlap the pattern's index range.
                if (store.Bas.E != Bas)
                    return false;
                if (store.Idx > (int)args[2] || store.Idx + store.Arg <= (int)args[1])
                    return false;
                if (store.Idx > End)
                    return false;
                // A pattern that names an index register rejects stores without one. A store with
                // a register is still accepted when the pattern names none.
                if (store.Vzb == null && Vzb != Enum_IValBaseType.NULL)
                    return false;
                if (store.Vzb != null && Vzb != Enum_IValBaseType.NULL)
                {
                    if (store.Vzb.E != Vzb)
                        return false;
                    if (store.Vzi < VzStart)
                        return false;
                    if (store.Vzi > VzEnd)
                        return false;
                }
                // When the pattern carries an access type (or a Const/Local base), the store's Arg
                // must also lie in the argument range.
                if (Access != Enum_IValAccessType.Normal)
                {
                    if (store.Arg < ArgStart)
                        return false;
                    if (store.Arg > ArgEnd)
                        return false;
                }

                return true;
            }
            else if (store.IsVz && store.Vzb.E == Bas)
            {
                if (store.Vzi < Start)
                    return false;
                if (store.Vzi > End)
                    return false;

                if (Access != Enum_IValAccessType.Normal)
                {
                    if (store.Arg < ArgStart)
                        return false;
                    if (store.Arg > ArgEnd)
                        return false;
                }

                return true;
            }
            else
            {
                if (store.Bas.E != Bas)
                    return false;
                // Overlap test over num elements. For example, pattern range 10..20 with Idx 8 and
                // num 4 covers 8..11, so it matches; Idx 21 does not.
                if (store.Idx + num - 1 < this.Start)
                    return false;
                if (store.Idx > this.End)
                    return false;
                if (store.Vzb == null && Vzb != Enum_IValBaseType.NULL)
                    return false;
                if (store.Vzb != null && Vzb != Enum_IValBaseType.NULL)
                {
                    if (store.Vzb.E != Vzb)
                        return false;
                    if (store.Vzi < VzStart)
                        return false;
                    if (store.Vzi > VzEnd)
                        return false;
                }
                if (Access != Enum_IValAccessType.Normal)
                {
                    if (store.Arg < ArgStart)
                        return false;
                    if (store.Arg > ArgEnd)
                        return false;
                }
                return true;
            }
        }

        //  匹配值
        public bool Assert(ILadUnitType type)
        {
            // A wildcard accepts any unit type. An item whose first argument is not this kind of
            // unit type accepts none.
            if (IsAnyone)
                return true;
            return LadType == Enum_ILadUnitType.NULL ? false : LadType == type.E;
        }

        //  匹配值
        public bool Assert(IStlUnitType type)
        {
            if (IsAnyone)
                return true;
            return StlType == Enum_IStlUnitType.NULL ? false : StlType == type.E;
        }

        //  匹配值
        public bool Assert(IFbdUnitType type)
        {
            if (IsAnyone)
                return true;
            return FbdType == Enum_IFbdUnitType.NULL ? false : FbdType == type.E;
        }

        //  匹配值
        public bool Assert(
            string text,
            out int index,
            out int count)
        {
            // Tries a match at the start of text first; with FullWord the match must also cover
            // the whole text, and no other start position is tried.
            if (Assert(text, 0, out count))
            {
                index = 0;
                if (FindWindow.GlobalSetting.FullWord && count < text.Length)
                    return false;
                return true;
            }
            else
            {
                // Without FullWord, every later start position is tried in turn. For example,
                // pattern "AB" in "XABY" gives index 1 and count 2.
                if (!FindWindow.GlobalSetting.FullWord)
                    for (index = 1; index < text.Length; index++)
                        if (Assert(text, index, out count))
                            return true;
                index = -1;
                count = 0;
                return false;
            }
        }

        //  匹配值
        public bool Assert(string text)
        {
            int i, j;
            return Assert(text, out i, out j);
        }

        //  尝试配置
        public bool Assert(
            string text,
            int start,
            out int count
            )
        {
            // Literal text is tried first; the variable attempt only runs if that fails.
            if (_AssertTextOnly(text, start, out count))
                return true;
            if (_AssertVariable(text, start, out count))
                return true;
            return false;
        }

        //  尝试配置，只有文本
        private bool _AssertTextOnly(
            string text,
            int start,
            out int count)
        {
            // Compares this item's text with text at start, character by character, upper-casing
            // both sides when IgnoreCase is set. count is the pattern length on success.
            bool f = FindWindow.GlobalSetting.IgnoreCase;
            count = 0;
            if (start + this.Text.Length > text.Length)
                return false;
            for (int a = 0; a < this.Text.Length; a++)
            {
                char c = text[start + a], c0 = this.Text[a];
                if (f && char.ToUpper(c) != char.ToUpper(c0)
                    || !f && c != c0)
                    return false;
            }
            count = this.Text.Length;
            return true;
        }

        //  尝试配置，只有变量
        private bool _AssertVariable(
            string text,
            int start,
            out int count)
        {
            // Reports no match and a count of 0 for every input.
            count = 0;
            return false;
        }

        /// <summary>
        /// 返回一个与值相同的文本
        /// </summary>
        /// <param name="val">索引值</param>
        /// <returns>文本</returns>
        public string GetText(
            ILadVal val)
        {
            // A wildcard produces empty text. Text items return their own text, and constants and
            // addresses are built from the parsed slots with no offset.
            if (IsAnyone)
                return string.Empty;

            if (E == Enum_FindFormatItem.Text)
                return Text;
            if (Bas == Enum_IValBaseType.K)
                return GetText(val, 0);
            if (Bas == Enum_IValBaseType.H)
                return this.GetText(val, 0);

            return this.GetText(val, 0, 0, 0);
        }

        /// <summary>
        /// 返回一个与值相同的文本
        /// </summary>
        /// <param name="val">索引值</param>
        /// <param name="valdelta">值的偏移</param>
        /// <returns>文本</returns>
        public string GetText(
            ILadVal val,
            int valdelta)
        {
            switch (Bas)
            {
                case Enum_IValBaseType.K:
                    // For a single K value the value is used as is; for a range the delta is added
                    // to StartValue. For example, K[10..20] with delta 3 gives "K13". Values typed
                    // FLOAT keep the double; others are truncated to int.
                    return string.Format("K{0}",
                        val.Type?.Dat?.E == Enum_IValDataType.FLOAT ?
                        (object)(StartValue == EndValue ? StartValue : StartValue + valdelta) :
                        (int)(StartValue == EndValue ? StartValue : StartValue + valdelta));
                case Enum_IValBaseType.H:
                    // Hex output uses uppercase digits; for example, Start 16 and delta 2 give
                    // "H12".
                    return string.Format("H{0:X}", Start == End ? Start : Start + valdelta);
                default:
                    return GetText(val, 0, 0, 0);
            }
        }

        /// <summary>
        /// 返回一个与值相同的文本
        /// </summary>
        /// <param name="val">索引值</param>
        /// <param name="valdelta">值的偏移</param>
        /// <returns>文本</returns>
        public string GetText(
            ILadVal val,
            double valdelta)
        {
            switch (Bas)
            {
                case Enum_IValBaseType.K:
                    // This overload keeps a fractional delta, used when a float constant is
                    // replaced; H truncates the delta and delegates.
                    return string.Format("K{0}", StartValue == EndValue ? StartValue : StartValue + valdelta);
                case Enum_IValBaseType.H:
                    return GetText(val, (int)valdelta);
                default:
                    return GetText(val, 0, 0, 0);
            }
        }

        /// <summary>
        /// 返回一个与值相同的文本，只包含地址信息
        /// </summary>
        /// <param name="val">索引值</param>
        /// <param name="idxdelta">元件索引的偏移</param>
        /// <param name="vzidelta">地址的偏移</param>
        /// <returns>文本</returns>
        public string GetTextToReplaceAddressOnly(
            ILadVal val,
            int idxdelta,
            int vzidelta)
        {
            // Constants, NULL bases, missing or local base types fall back as in the four-argument
            // GetText. Only addresses are rebuilt here, and a value without a store also goes to
            // that overload.
            if (Bas == Enum_IValBaseType.K)
                return GetText(val, 0);
            if (Bas == Enum_IValBaseType.H)
                return this.GetText(val, 0);
            if (Bas == Enum_IValBaseType.NULL)
                return this.Text;
            ValBaseType b = ValBaseType.Get(Bas);
            ValBaseType v = ValBaseType.Get(Vzb);
            if (b == null)
                return Text;
            if (b.IsLocal)
                return Text;
            if (val.Store == null)
                return GetText(val, idxdelta, 0, 0);

            // The index shifts by idxdelta only when this item is a range; a single index is
            // written unchanged.
            string s = string.Format("{0}{1}", Bas, b.I2S(Start == End ? Start : Start + idxdelta));
            // If this item names an index register, it is written with the value's own register
            // index plus vzidelta. Otherwise the value's own V or Z register is copied unchanged.
            if (v != null && v.E != Enum_IValBaseType.NULL)
                s = string.Format("{0}{1}{2}", s, v.E, val.Store.Vzi + vzidelta);
            else
                switch (val.Store.Vzb?.E)
                {
                    case Enum_IValBaseType.V:
                    case Enum_IValBaseType.Z:
                        s = string.Format("{0}{1}{2}", s, val.Store.Vzb.E, val.Store.Vzi);
                        break;
                }
            // The bit or bit-word suffix is taken from the value's store, not from this item, so
            // an address-only replacement keeps the original access.
            switch (val.Store.Acc?.E)
            {
                case Enum_IValAccessType.IsWordBit:
                    // Bit numbers 0-9 become '0'-'9', and 10 upward become 'A', 'B' and so on; for
                    // example, Arg 11 gives ".B".
                    s = string.Format("{0}.{1}", s, (char)(val.Store.Arg >= 10 ? 'A' + val.Store.Arg - 10 : '0' + val.Store.Arg));
                    break;
                case Enum_IValAccessType.IsBitWord:
                    // For bit-word access the count goes in front: an address s with Arg 4 becomes
                    // "K4" followed by s.
                    s = string.Format("K{1}{0}", s, val.Store.Arg);
                    break;
            }
            return s;
        }

        /// <summary>
        /// 返回一个与值相同的文本
        /// </summary>
        /// <param name="val">索引值</param>
        /// <param name="idxdelta">元件索引的偏移</param>
        /// <param name="vzidelta">地址的偏移</param>
        /// <param name="argdelta">参数的偏移</param>
        /// <returns>文本</returns>
        public string GetText(
            ILadVal val,
            int idxdelta,
            int vzidelta,
            int argdelta)
        {
            // Builds text entirely from this item's slots: base and index, optional V or Z
            // register, and the access suffix. Each is offset by its delta only when its own range
            // is not a single value.
            if (Bas == Enum_IValBaseType.K)
                return GetText(val, 0);
            if (Bas == Enum_IValBaseType.H)
                return this.GetText(val, 0);
            if (Bas == Enum_IValBaseType.NULL)
                return this.Text;
            ValBaseType b = ValBaseType.Get(Bas);
            if (b == null)
                return Text;
            if (b.IsLocal)
                return Text;

            string s = string.Format("{0}{1}", Bas, b.I2S(Start == End ? Start : Start + idxdelta));
            switch (Vzb)
            {
                case Enum_IValBaseType.V:
                case Enum_IValBaseType.Z:
                    s = string.Format("{0}{1}{2}", s, Vzb, VzStart == VzEnd ? VzStart : VzStart + vzidelta);
                    break;
            }
            // Access falls back to Normal for ordinary bases, so no suffix is added unless slot 6
            // holds word-bit or bit-word access.
            switch (Access)
            {
                case Enum_IValAccessType.IsWordBit:
                    int i = ArgStart == ArgEnd ? ArgStart : ArgStart + argdelta;
                    s = string.Format("{0}.{1}", s, (char)(i >= 10 ? 'A' + i - 10 : '0' + i));
                    break;
                case Enum_IValAccessType.IsBitWord:
                    s = string.Format("K{1}{0}", s, ArgStart == ArgEnd ? ArgStart : ArgStart + argdelta);
                    break;
            }
            return s;
        }

        //  获得取代的元素
        public ILadUnitType Replace(ILadUnitType type)
        {
            // A wildcard or an item without a ladder unit type leaves the unit type unchanged.
            if (IsAnyone)
                return type;
            if (LadType == Enum_ILadUnitType.NULL)
                return type;
            return Draverio.Core.Programs.Ladders.LadUnitType.Get(LadType);
        }

        //  获得取代的元素
        public IStlUnitType Replace(IStlUnitType type)
        {
            if (IsAnyone)
                return type;
            if (StlType == Enum_IStlUnitType.NULL)
                return type;
            return Draverio.Core.Programs.STLs.StlUnitType.Get(StlType);
        }

        //  获得取代的元素
        public IFbdUnitType Replace(IFbdUnitType type)
        {
            if (IsAnyone)
                return type;
            // And and Or map directly to function-block types. Other types are looked up from
            // LadType through FbdUnitType.Get, and the input type is kept when LadType is NULL.
            switch (FbdType)
            {
                case Enum_IFbdUnitType.And:
                    return Draverio.Core.Programs.FBDs.FbdUnitType.And;
                case Enum_IFbdUnitType.Or:
                    return Draverio.Core.Programs.FBDs.FbdUnitType.Or;
            }
            if (LadType == Enum_ILadUnitType.NULL)
                return type;
            return FbdUnitType.Get(LadType);
        }

        /// <summary>
        /// Called on the find item with the matched value and the replacement item. It works out
        /// the value's offset inside this item's range and asks the replacement to apply the same
        /// offset to its own range.
        /// </summary>
        public string Replace(
            ILadVal val,
            IFindFormatItem replace)
        {
            // Wildcards and instruction items leave the value text as it is.
            if (replace.IsAnyone)
                return val.Text;

            if (replace.E == Enum_FindFormatItem.LadInst)
                return val.Text;
            if (replace.E == Enum_FindFormatItem.StlInst)
                return val.Text;
            if (replace.E == Enum_FindFormatItem.FbdInst)
                return val.Text;

            string s = null;
            s = replace.GetText(val);
            if (replace.E == Enum_FindFormatItem.Text)
                return s;

            if (val.Type == null)
                return s;
            // Values without a store get the replacement text with no offset; a float-typed value
            // replaced by a K item takes the double overload, so its text keeps the float form.
            if (val.Store == null)
            {
                // 如果是Float常量
                if (val.Type.Dat.E == Enum_IValDataType.FLOAT
                    && replace.Bas == Enum_IValBaseType.K)
                    return replace.GetText(val, 0d);

                return s;
            }
            // Float constants carry a fractional offset. For example, find K[1..2], replace
            // K[10..11], and value 1.5 give offset 0.5 and "K10.5".
            if (Bas == Enum_IValBaseType.K && val.Store.Dat.E == Enum_IValDataType.FLOAT)
                return replace.GetText(val, val.Store.GetFloat() - StartValue);
            // Integer constants offset by value minus this item's start. For example, find
            // K[10..20], replace K[100..110], and value 13 give "K103"; H items use the int Start.
            if (this.Bas == Enum_IValBaseType.K || this.Bas == Enum_IValBaseType.H)
                return replace.GetText(val, (int)(val.Store.GetInt() - (this.Bas == Enum_IValBaseType.H ? Start : StartValue)));

            // Address offsets within this item's ranges. For example, a find index range 10..19, a
            // replacement range 100..109, and value index 13 give i0 = 3 and index 103.
            int i0 = val.Store.Idx - this.Start;
            int v0 = val.Store.Vzi - this.VzStart;
            int a0 = val.Store.Arg - this.ArgStart;

            // When neither item carries an access type, only the address is rewritten, and the
            // value's own register and suffix are kept. Otherwise the replacement's own layout is
            // used, with all three offsets applied.
            if (Access == Enum_IValAccessType.Normal && replace.Access == Enum_IValAccessType.Normal)
                return replace.GetTextToReplaceAddressOnly(val, i0, v0);

            return replace.GetText(val, i0, v0, a0);
        }
    }
}
