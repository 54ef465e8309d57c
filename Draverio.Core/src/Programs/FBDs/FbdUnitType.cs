/*
 * Describes each kind of function-block unit: its shape (AND, OR, rectangle, horizontal or
 * vertical line), the ladder unit type it wraps, its default size and the ordered list of pin
 * types with their default positions. A static table holds one instance per Enum_ILadUnitType
 * value. Parse reaches it by Name and Get by enum value, and Parse first rewrites operator
 * spellings through NameDict. The LadUnitType constructor reuses the table entry's shape and then
 * calls InvalidateArguments to lay out the pins; the other constructors leave the pin list empty
 * until InvalidateArguments is called. FbdVal indexes its pins by the resulting order: output
 * first, enable input second, then EA pins, then the ladder arguments.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Draverio.Core.Programs.FBDs
{
    /// <summary>
    /// FBDの要素の名前。
    /// </summary>
    public class FbdUnitType : IFbdUnitType, IQList<IFbdValType>
    {
        /// <summary>
        /// 一覧
        /// </summary>
        public static readonly List<FbdUnitType> List = Enum.GetValues(typeof(Enum_ILadUnitType)).Cast<Enum_ILadUnitType>().Select(e => new FbdUnitType(e)).ToList();

        /// <summary>
        /// 一覧
        /// </summary>
        public static readonly Dictionary<string, FbdUnitType> Dict = List.ToDictionary(t => t.Name);

        /// <summary>
        /// 特殊な変換
        /// </summary>
        public static readonly Dictionary<string, string> NameDict = new Dictionary<string, string>();

        /// <summary>
        /// NULLユニット。
        /// </summary>
        public static readonly FbdUnitType NULL = new FbdUnitType(Enum_IFbdUnitType.NULL);

        /// <summary>
        /// ANDユニット。
        /// </summary>
        public static readonly FbdUnitType And = new FbdUnitType(Enum_IFbdUnitType.And);

        /// <summary>
        /// ORユニット。
        /// </summary>
        public static readonly FbdUnitType Or = new FbdUnitType(Enum_IFbdUnitType.Or);

        /// <summary>
        /// ラインユニットH。
        /// </summary>
        public static readonly FbdUnitType HLINE = new FbdUnitType(Enum_IFbdUnitType.HLine);

        /// <summary>
        /// ラインユニットV。
        /// </summary>
        public static readonly FbdUnitType VLINE = new FbdUnitType(Enum_IFbdUnitType.VLine);

        /// <summary>
        /// 特殊な変換
        /// </summary>
        static FbdUnitType()
        {
            // Runs after every static field initializer, so List and Dict are already built when
            // these entries are added. Each operator spelling maps to a ladder unit name that
            // Parse then looks up in Dict. Unprefixed, D-prefixed and E-prefixed spellings lead to
            // three separate families of names. Dictionary.Add throws on a repeated key, so each
            // spelling may appear only once.
            NameDict.Add("+", "ADD");
            NameDict.Add("-", "SUB");
            NameDict.Add("*", "MULW");
            NameDict.Add("/", "DIVW");
            NameDict.Add("=", "LDW=");
            NameDict.Add("<>", "LDW<>");
            NameDict.Add(">", "LDW>");
            NameDict.Add("<", "LDW<");
            NameDict.Add(">=", "LDW>=");
            NameDict.Add("<=", "LDW<=");

            NameDict.Add("D+", "ADDD");
            NameDict.Add("D-", "SUBD");
            NameDict.Add("D*", "MULD");
            NameDict.Add("D/", "DIVD");
            NameDict.Add("D=", "LDD=");
            NameDict.Add("D<>", "LDD<>");
            NameDict.Add("D>", "LDD>");
            NameDict.Add("D<", "LDD<");
            NameDict.Add("D>=", "LDD>=");
            NameDict.Add("D<=", "LDD<=");

            NameDict.Add("E+", "ADDF");
            NameDict.Add("E-", "SUBF");
            NameDict.Add("E*", "MULF");
            NameDict.Add("E/", "DIVF");
            NameDict.Add("E=", "LDF=");
            NameDict.Add("E<>", "LDF<>");
            NameDict.Add("E>", "LDF>");
            NameDict.Add("E<", "LDF<");
            NameDict.Add("E>=", "LDF>=");
            NameDict.Add("E<=", "LDF<=");
        }

        /// <summary>
        /// こいつ。
        /// </summary>
        private Enum_IFbdUnitType e;
        /// <summary>
        /// もしくはこいつ。
        /// </summary>
        private Enum_ILadUnitType elad;
        /// <summary>
        /// もしくはコレ。
        /// </summary>
        private ILadUnitType ladtype;
        /// <summary>
        /// ラベルの長さは最大値固定か。
        /// </summary>
        private bool islabelfullname;
        /// <summary>
        /// デフォルトの幅
        /// </summary>
        private int defaultwidth;
        /// <summary>
        /// デフォルトの高さ
        /// </summary>
        private int defaultheight;

        /// <summary>
        /// 入力値タイプ一覧。
        /// </summary>
        private List<FbdValType> children;

        /// <summary>
        /// テキストからユニット名を検索。
        /// </summary>
        /// <param name="name">テキスト。</param>
        /// <returns>ユニット名。</returns>
        public static FbdUnitType Parse(string name)
        {
            // Follows NameDict until the upper-cased text has no entry. For example "e<=" becomes
            // "E<=", which maps to "LDF<="; that has no entry, so the loop ends. A chain of
            // entries would be followed through every step. A null name throws on ToUpper.
            string to;
            while (NameDict.TryGetValue(name.ToUpper(), out to))
            {
                name = to;
            }

            FbdUnitType type;
            // Dict is keyed by Name with the default case-sensitive comparer, so this upper-cased
            // lookup only finds names stored in upper case.
            if (Dict.TryGetValue(name.ToUpper(), out type)) { return type; }

            // And and Or are built from Enum_IFbdUnitType rather than the ladder enum, so they are
            // not in Dict under these names unless a ladder type carries the same name; they are
            // matched here instead.
            switch (name.ToUpper())
            {
                case "AND": return And;
                case "OR": return Or;
            }

            // Unknown text yields null, not the NULL unit.
            return null;
        }

        public static FbdUnitType Get(Enum_ILadUnitType _e)
        {
            // Indexes List directly by the enum's integer value, so this assumes Enum_ILadUnitType
            // values run 0, 1, 2 and so on in GetValues order; a value past the end of List
            // throws.
            return List[(int)_e];
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public FbdUnitType(Enum_IFbdUnitType _e)
        {
            // Every unit starts 1 wide and 2 tall. Only the line kinds get height 1 and a matching
            // ladder enum. The others keep ELad at NULL and ladtype at null unless the LadUnitType
            // constructor overwrites them.
            e = _e;
            elad = Enum_ILadUnitType.NULL;
            defaultwidth = 1;
            defaultheight = 2;
            children = new List<FbdValType>();
            ladtype = null;
            switch (e)
            {
                case Enum_IFbdUnitType.HLine: defaultheight = 1; elad = Enum_ILadUnitType.HLINE; break;
                case Enum_IFbdUnitType.VLine: defaultheight = 1; elad = Enum_ILadUnitType.VLINE; break;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public FbdUnitType(Enum_ILadUnitType _elad)
        {
            // Wraps a ladder type as a rectangle unless the registered ladder type's shape is a
            // horizontal or vertical line. ladtype is still null here, so LadType resolves through
            // LadUnitType.Get(elad).
            e = Enum_IFbdUnitType.Rect;
            elad = _elad;
            defaultwidth = 1;
            defaultheight = 2;
            children = new List<FbdValType>();
            switch (LadType?.Shape?.E)
            {
                case Enum_ILadUnitShape.HLine: e = Enum_IFbdUnitType.HLine; break;
                case Enum_ILadUnitShape.VLine: e = Enum_IFbdUnitType.VLine; break;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public FbdUnitType(LadUnitType _ladtype) : this(Get(_ladtype.E).E)
        {
            // By now this(...) has run the Enum_IFbdUnitType constructor with the shape of the
            // table entry for the same ladder enum. Storing the given instance makes LadType
            // return it instead of the registry entry, and the pin list is then built from its
            // arguments.
            ladtype = _ladtype;
            elad = ladtype.E;
            InvalidateArguments();
        }

        /// <summary>
        /// ハッシュ値。
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes by the wrapped ladder type when there is one, otherwise by shape.
            if (LadType != null) { return LadType.GetHashCode(); }
            return e.GetHashCode();
        }

        /// <summary>
        /// こいつ。
        /// </summary>
        public Enum_IFbdUnitType E { get { return e; } }
        /// <summary>
        /// もしくはこいつ。
        /// </summary>
        public Enum_ILadUnitType ELad { get { return elad; } }

        /// <summary>
        /// もしくはさらにコレ。
        /// </summary>
        public ILadUnitType LadType { get { return ladtype ?? LadUnitType.Get(ELad); } }

        /// <summary>
        /// 名前。
        /// </summary>
        public string Name
        {
            get
            {
                // And and Or have fixed names. Every other unit takes its ladder type's name, or
                // an empty string when there is none.
                if (e == Enum_IFbdUnitType.And) { return "AND"; }
                if (e == Enum_IFbdUnitType.Or) { return "OR"; }
                return LadType?.Name ?? string.Empty;
            }
        }
        /// <summary>
        /// 演算ユニットか。
        /// </summary>
        public bool IsBase
        {
            get
            {
                if (e == Enum_IFbdUnitType.And) { return true; }
                if (e == Enum_IFbdUnitType.Or) { return true; }

                return false;
            }
        }
        /// <summary>
        /// 四角形か。
        /// </summary>
        public bool IsRect
        {
            get
            {
                // Only NULL and the two line kinds are not rectangles.
                if (e == Enum_IFbdUnitType.And) { return true; }
                if (e == Enum_IFbdUnitType.Or) { return true; }
                if (e == Enum_IFbdUnitType.Rect) { return true; }

                return false;
            }
        }

        /// <summary>
        /// 比較入力か。
        /// </summary>
        public bool IsCompareInput
        {
            get
            {
                // True only for the eighteen ladder types listed, six in each of three families;
                // every other type, NULL included, gives false.
                switch (elad)
                {
                    case Enum_ILadUnitType.LDWEQ:
                    case Enum_ILadUnitType.LDWNE:
                    case Enum_ILadUnitType.LDWG:
                    case Enum_ILadUnitType.LDWL:
                    case Enum_ILadUnitType.LDWGE:
                    case Enum_ILadUnitType.LDWLE:
                    case Enum_ILadUnitType.LDDEQ:
                    case Enum_ILadUnitType.LDDNE:
                    case Enum_ILadUnitType.LDDG:
                    case Enum_ILadUnitType.LDDL:
                    case Enum_ILadUnitType.LDDGE:
                    case Enum_ILadUnitType.LDDLE:
                    case Enum_ILadUnitType.LDFEQ:
                    case Enum_ILadUnitType.LDFNE:
                    case Enum_ILadUnitType.LDFG:
                    case Enum_ILadUnitType.LDFL:
                    case Enum_ILadUnitType.LDFGE:
                    case Enum_ILadUnitType.LDFLE:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// ラベルの長さは最大値固定か。
        /// </summary>
        public bool IsLabelFullName
        {
            get { return islabelfullname; }
            set { islabelfullname = value; }
        }

        /// <summary>
        /// 幅。
        /// </summary>
        public int DefaultWidth
        {
            get { return defaultwidth; }
            set { defaultwidth = value; }
        }
        /// <summary>
        /// 高さ。
        /// </summary>
        public int DefaultHeight
        {
            get { return defaultheight; }
            set { defaultheight = value; }
        }

        /// <summary>
        /// 要素数。
        /// </summary>
        public int Count { get { return children.Count(); } }
        /// <summary>
        /// こっちから。
        /// </summary>
        public IFbdValType this[int id]
        {
            get
            {
                // Out-of-range ids yield null instead of throwing, so FbdVal.Type is null for a
                // pin beyond the list.
                if (id < 0 || id >= Count) { return null; }
                return children[id];
            }
        }

        /// <summary>
        /// 入力コメントが合ってるか。
        /// </summary>
        public bool AcceptName(string text)
        {
            // Compares case-insensitively under the current culture; a null text throws.
            return text.Equals(Name, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// 引数を再設定。
        /// </summary>
        public void InvalidateArguments()
        {
            // Builds a new pin list on each call, so repeated calls do not accumulate pins. NULL
            // and line units end with none.
            children = new List<FbdValType>();
            switch (e)
            {
                case Enum_IFbdUnitType.NULL:
                case Enum_IFbdUnitType.HLine:
                case Enum_IFbdUnitType.VLine:
                    return;

                case Enum_IFbdUnitType.And:
                case Enum_IFbdUnitType.Or:
                    // And/Or get one output at column 1, row 0, then 255 inputs on the left edge
                    // at rows 0 through 254. No Reverse is applied here, so the output stays at
                    // index 0.
                    FbdValType outp = new FbdValType(Enum_IFbdValType.Out, 1, 0);
                    children.Add(outp);
                    for (int j = 0; j < 255; j++) { var val2 = new FbdValType(Enum_IFbdValType.In, -1, j); children.Add(val2); }
                    return;

                case Enum_IFbdUnitType.Rect:
                    Enum_ILadUnitType? t;
                    if ((t = LadType?.E) != null)
                    {
                        switch (t.Value)
                        {
                            // MPS, MPP and INV units are 1×1, with the output at the right of row
                            // 0 and the input at the left of row 0. BLINKCOIL is 8×16, with both
                            // at row 1. Both cases return before the generic layout and its
                            // Reverse, adding output then input so the order already matches.
                            case Enum_ILadUnitType.MPS:
                            case Enum_ILadUnitType.MPP:
                            case Enum_ILadUnitType.INV:
                                defaultwidth = 1;
                                defaultheight = 1;
                                FbdValType oval1 = new FbdValType(Enum_IFbdValType.Out, defaultwidth, 0);
                                children.Add(oval1);
                                FbdValType nval1 = new FbdValType(Enum_IFbdValType.In, -1, 0);
                                children.Add(nval1);
                                return;
                            case Enum_ILadUnitType.BLINKCOIL:
                                defaultwidth = 8;
                                defaultheight = 16;
                                FbdValType oval = new FbdValType(Enum_IFbdValType.Out, defaultwidth, 1);
                                children.Add(oval);
                                FbdValType nval = new FbdValType(Enum_IFbdValType.In, -1, 1);
                                children.Add(nval);
                                return;
                        }
                    }

                    // In the generic layout, y2 counts rows used on the left edge (In and IC
                    // arguments) and y3 counts rows on the right edge (all other arguments). They
                    // start at 2 to leave rows 0 and 1 for the enable pins added at the end.
                    // Input-shaped units start them at 0 and 1, and labels at 0.
                    ILadUnitType vt = LadType;

                    int y2 = 2;
                    int y3 = 2;
                    if (vt.Shape.E == Enum_ILadUnitShape.Input) { y2 = 0; y3 = 1; } //接点は引数が上に行く。
                    if (vt.IsLabel) { y2 = y3 = 0; } //ラベルは引数が上限まで行かない。
                    for (int j = 0; j < vt.Count; j++)
                    {
                        var val = vt[j];
                        if (val.E == Enum_ILadValType.In || val.E == Enum_ILadValType.IC) { y2++; }
                        else { y3++; }
                    }
                    defaultwidth = 1;
                    // Example: a plain rectangle with two In arguments and one Out gives y2=4 and
                    // y3=3, so the unit is 4 tall. Both counters then restart at 4, so pins fill
                    // upward from the bottom row.
                    defaultheight = Math.Max(1, Math.Max(y2, y3));
                    y2 = y3 = defaultheight;

                    // The extra row is added after the counters were set, so no pin is placed in
                    // it.
                    if (vt.GetEx(null) != null) { defaultheight++; } //Exがある場合は1ブロック追加。
                    // Walks the arguments backwards so the last argument gets the lowest row. In
                    // the example the Out pin lands at (1,3) and the two In pins at (-1,3) and
                    // (-1,2).
                    for (int j = vt.Count - 1; j >= 0; j--)
                    {
                        var val = vt[j];
                        if (val.E == Enum_ILadValType.In || val.E == Enum_ILadValType.IC)
                        {
                            var val2 = new FbdValType(val, -1, --y2); children.Add(val2);
                        }
                        else
                        {
                            var val2 = new FbdValType(val, defaultwidth, --y3); children.Add(val2);
                        }
                    }

                    //引数入力EA型追加。
                    for (int j = vt.CountEA - 1; j >= 0; j--)
                    {
                        // EA pins are not counted in the height, and both directions take rows
                        // from y2, continuing upward above the last left-edge argument. Dir only
                        // picks the left or right edge.
                        var val = vt.GetEA(j);
                        if (val.Dir == Enum_LadEADirection.Left)
                        {
                            var val2 = new FbdValType(val, -1, --y2); children.Add(val2);
                        }
                        else
                        {
                            var val2 = new FbdValType(val, defaultwidth, --y2); children.Add(val2);
                        }
                    }

                    //出力の作成。
                    FbdValType nVal = new FbdValType(Enum_IFbdValType.In, -1, 1);
                    // The enable input defaults to the left of row 1. Input shapes, labels and
                    // units with EA pins move it to row -1, one above the top row.
                    if (vt.Shape.E == Enum_ILadUnitShape.Input) { nVal.DefaultY = -1; } //接点なら、左から来ること。
                    if (vt.IsLabel) { nVal.DefaultY = -1; } //ラベルも。
                    if (vt.CountEA > 0) { nVal.DefaultY = -1; } //EAがあるのも。
                    children.Add(nVal);

                    // The enable output sits on the right edge, at row 0 for Input shapes and row
                    // 1 otherwise.
                    FbdValType oVal = new FbdValType(Enum_IFbdValType.Out, defaultwidth, vt.Shape.E == Enum_ILadUnitShape.Input ? 0 : 1);
                    if (vt.Shape.E == Enum_ILadUnitShape.Input) { oVal.DefaultY = 0; } //接点なら
                    if (vt.IsLabel) { oVal.DefaultY = -1; } //ラベルも。
                    if (vt.CountEA > 0) { oVal.DefaultY = -1; } //EAがあるのも。
                    children.Add(oVal);

                    // Everything was appended in reverse, so reversing gives the order FbdVal
                    // indexes by: 0 output, 1 enable input, then EA pins in index order, then the
                    // ladder arguments in index order. The example ends as [Out(1,1), In(-1,1),
                    // In(-1,2), In(-1,3), Out(1,3)].
                    children.Reverse();
                    return;
            }
        }
    }
}
