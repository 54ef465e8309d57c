/*
 * Two small types used by ladder text-line entry. GXW3LadTextLineUnitMatch pairs a unit format
 * with the text typed for it. GXW3LadTextLineUnitType wraps one text-line unit kind: ToString
 * gives a text glyph for the list, ToLadUnitType maps the kind to a ladder unit type,
 * IsLadUnitType compares against one, and IsOr tells the OR forms apart. Each LD form and its OR
 * twin map to the same ladder type, so IsOr is the only place that keeps the OR distinction.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.View.GXWorks3.Units;

namespace Draverio.View.GXWorks3.Lines
{
    /// <summary>ラダー・テキストラインのユニット試算クラス</summary>
    public class GXW3LadTextLineUnitMatch
    {
        /// <summary>
        /// Both fields are set only in the constructor and exposed read-only, so a match never
        /// changes after it is built.
        /// </summary>
        private GXW3UnitFormat unitname;
        private string inputtext;

        /// <summary>コンストラクタ</summary>
        public GXW3LadTextLineUnitMatch(GXW3UnitFormat _unitname, string _inputtext)
        {
            unitname = _unitname;
            inputtext = _inputtext;
        }

        /// <summary>ユニット名</summary>
        public GXW3UnitFormat UnitName { get { return unitname; } }

        /// <summary>入力されたテキスト</summary>
        public string InputText { get { return inputtext; } }
    }

    /// <summary>ラダー・テキストラインのユニットの種類</summary>
    public class GXW3LadTextLineUnitType
    {
        /// <summary>
        /// The only state; every member switches on this value.
        /// </summary>
        private Enum_GXW3LadTextLineUnitType e;

        /// <summary>コンストラクタ</summary>
        public GXW3LadTextLineUnitType(Enum_GXW3LadTextLineUnitType _e)
        {
            e = _e;
        }

        /// <summary>ToString メソッドの上書き</summary>
        public override string ToString()
        {
            // OR forms draw with └ and ┘ to show a parallel branch. A trailing slash in the glyph
            // marks the inverted forms, and the arrows mark the rising and falling edge forms.
            // NULL and any kind not listed give an empty string.
            switch (e)
            {
                case Enum_GXW3LadTextLineUnitType.LD:
                    return "-| |-";
                case Enum_GXW3LadTextLineUnitType.LDI:
                    return "-|/|-";
                case Enum_GXW3LadTextLineUnitType.LDIM:
                    return "-|||-";
                case Enum_GXW3LadTextLineUnitType.LDIIM:
                    return "-|/||-";
                case Enum_GXW3LadTextLineUnitType.OR:
                    return "└| |┘";
                case Enum_GXW3LadTextLineUnitType.ORI:
                    return "└|/|┘";
                case Enum_GXW3LadTextLineUnitType.ORIM:
                    return "└|||┘";
                case Enum_GXW3LadTextLineUnitType.ORIIM:
                    return "└|/||┘";
                case Enum_GXW3LadTextLineUnitType.OUT:
                    return "-( )-";
                case Enum_GXW3LadTextLineUnitType.RECT:
                    return "-[ ]-";
                case Enum_GXW3LadTextLineUnitType.LDP:
                    return "-|↑|-";
                case Enum_GXW3LadTextLineUnitType.LDPI:
                    return "-|↑/|-";
                case Enum_GXW3LadTextLineUnitType.LDF:
                    return "-|↓|-";
                case Enum_GXW3LadTextLineUnitType.LDFI:
                    return "-|↓/|-";
                case Enum_GXW3LadTextLineUnitType.ORP:
                    return "└|↑|┘";
                case Enum_GXW3LadTextLineUnitType.ORPI:
                    return "└|↑/|┘";
                case Enum_GXW3LadTextLineUnitType.ORF:
                    return "└|↓|┘";
                case Enum_GXW3LadTextLineUnitType.ORFI:
                    return "└|↓/|┘";
                case Enum_GXW3LadTextLineUnitType.INV:
                    return "-/-";
                case Enum_GXW3LadTextLineUnitType.MEP:
                    return "-↑-";
                case Enum_GXW3LadTextLineUnitType.MEF:
                    return "-↓-";
                default:
                    return string.Empty;
            }
        }

        /// <summary>ユニットの種類番号</summary>
        public Enum_GXW3LadTextLineUnitType E { get { return e; } }

        /// <summary>ラダー列ユニットの種類に変換する</summary>
        public ILadUnitType ToLadUnitType()
        {
            // NULL and RECT both yield null here, even though RECT has a glyph. For example, ORI
            // and LDI both return the LDI ladder type.
            switch (e)
            {
                case Enum_GXW3LadTextLineUnitType.NULL:
                    return null;
                case Enum_GXW3LadTextLineUnitType.LD:
                case Enum_GXW3LadTextLineUnitType.OR:
                    return LadUnitType.Get(Enum_ILadUnitType.LD);
                case Enum_GXW3LadTextLineUnitType.LDI:
                case Enum_GXW3LadTextLineUnitType.ORI:
                    return LadUnitType.Get(Enum_ILadUnitType.LDI);
                case Enum_GXW3LadTextLineUnitType.LDIM:
                case Enum_GXW3LadTextLineUnitType.ORIM:
                    return LadUnitType.Get(Enum_ILadUnitType.LDIM);
                case Enum_GXW3LadTextLineUnitType.LDIIM:
                case Enum_GXW3LadTextLineUnitType.ORIIM:
                    return LadUnitType.Get(Enum_ILadUnitType.LDIIM);
                case Enum_GXW3LadTextLineUnitType.LDP:
                case Enum_GXW3LadTextLineUnitType.ORP:
                    return LadUnitType.Get(Enum_ILadUnitType.LDP);
                case Enum_GXW3LadTextLineUnitType.LDF:
                case Enum_GXW3LadTextLineUnitType.ORF:
                    return LadUnitType.Get(Enum_ILadUnitType.LDF);
                case Enum_GXW3LadTextLineUnitType.LDPI:
                case Enum_GXW3LadTextLineUnitType.ORPI:
                    return LadUnitType.Get(Enum_ILadUnitType.LDPI);
                case Enum_GXW3LadTextLineUnitType.LDFI:
                case Enum_GXW3LadTextLineUnitType.ORFI:
                    return LadUnitType.Get(Enum_ILadUnitType.LDFI);
                case Enum_GXW3LadTextLineUnitType.MEP:
                    return LadUnitType.Get(Enum_ILadUnitType.MEP);
                case Enum_GXW3LadTextLineUnitType.MEF:
                    return LadUnitType.Get(Enum_ILadUnitType.MEF);
                case Enum_GXW3LadTextLineUnitType.INV:
                    return LadUnitType.Get(Enum_ILadUnitType.INV);
                case Enum_GXW3LadTextLineUnitType.OUT:
                    return LadUnitType.Get(Enum_ILadUnitType.OUT);
                default:
                    return null;
            }
        }

        /// <summary>指定したラダー列ユニットの種類か</summary>
        public bool IsLadUnitType(ILadUnitType type)
        {
            // A null type matches only NULL.
            if (type == null) return e == Enum_GXW3LadTextLineUnitType.NULL;
            // Only the LD-form kinds ever match, so an OR kind always gives false here. For
            // example, ORI converts to LDI through ToLadUnitType, yet IsLadUnitType with LDI
            // returns false for it.
            switch (type.E)
            {
                case Enum_ILadUnitType.LD:
                    return e == Enum_GXW3LadTextLineUnitType.LD;
                case Enum_ILadUnitType.LDI:
                    return e == Enum_GXW3LadTextLineUnitType.LDI;
                case Enum_ILadUnitType.LDIM:
                    return e == Enum_GXW3LadTextLineUnitType.LDIM;
                case Enum_ILadUnitType.LDIIM:
                    return e == Enum_GXW3LadTextLineUnitType.LDIIM;
                case Enum_ILadUnitType.LDP:
                    return e == Enum_GXW3LadTextLineUnitType.LDP;
                case Enum_ILadUnitType.LDF:
                    return e == Enum_GXW3LadTextLineUnitType.LDF;
                case Enum_ILadUnitType.LDPI:
                    return e == Enum_GXW3LadTextLineUnitType.LDPI;
                case Enum_ILadUnitType.LDFI:
                    return e == Enum_GXW3LadTextLineUnitType.LDFI;
                case Enum_ILadUnitType.MEP:
                    return e == Enum_GXW3LadTextLineUnitType.MEP;
                case Enum_ILadUnitType.MEF:
                    return e == Enum_GXW3LadTextLineUnitType.MEF;
                case Enum_ILadUnitType.INV:
                    return e == Enum_GXW3LadTextLineUnitType.INV;
                case Enum_ILadUnitType.OUT:
                    return e == Enum_GXW3LadTextLineUnitType.OUT;
                default:
                    return false;
            }
        }

        /// <summary>OR系のユニットか</summary>
        public bool IsOr()
        {
            // True for exactly the eight OR kinds, including the inverted and edge variants. Every
            // other kind, NULL included, gives false.
            switch (e)
            {
                case Enum_GXW3LadTextLineUnitType.OR:
                case Enum_GXW3LadTextLineUnitType.ORI:
                case Enum_GXW3LadTextLineUnitType.ORIM:
                case Enum_GXW3LadTextLineUnitType.ORIIM:
                case Enum_GXW3LadTextLineUnitType.ORP:
                case Enum_GXW3LadTextLineUnitType.ORF:
                case Enum_GXW3LadTextLineUnitType.ORPI:
                case Enum_GXW3LadTextLineUnitType.ORFI:
                    return true;
                default:
                    return false;
            }
        }
    }
}
