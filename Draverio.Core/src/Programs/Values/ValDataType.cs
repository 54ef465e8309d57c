/*
 * Catalogues value data types, with one shared ValDataType per Enum_IValDataType value kept in
 * List at the index equal to the enum's integer value. Named static accessors read through List,
 * so after Reset they return the new instances. Fixed subsets offer the choices allowed for
 * particular address kinds. Each instance reports its byte size, a matching CLR type, and through
 * GetOccupiedCount how many address units one value takes inside a given ValBaseType.
 */
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.Values
{
    public class ValDataType : IValDataType, IComparable, IComparable<IValDataType>
    {
        /// <summary>
        /// Indexing by (int)e is correct only while the enum values run 0, 1, 2… without gaps,
        /// since GetValues returns them sorted.
        /// </summary>
        public static List<ValDataType> List = Enum.GetValues(typeof(Enum_IValDataType)).Cast<Enum_IValDataType>().Select((e) => new ValDataType(e)).ToList();
        public static ValDataType Bool => List[(int)Enum_IValDataType.BOOL];
        public static ValDataType Byte => List[(int)Enum_IValDataType.BYTE];
        public static ValDataType Word => List[(int)Enum_IValDataType.WORD];
        public static ValDataType DWord => List[(int)Enum_IValDataType.DWORD];
        public static ValDataType UWord => List[(int)Enum_IValDataType.UWORD];
        public static ValDataType UDWord => List[(int)Enum_IValDataType.UDWORD];
        public static ValDataType Hex => List[(int)Enum_IValDataType.HEX];
        public static ValDataType DHex => List[(int)Enum_IValDataType.DHEX];
        public static ValDataType Float => List[(int)Enum_IValDataType.FLOAT];
        public static ValDataType String => List[(int)Enum_IValDataType.STRING];
        public static ValDataType BCD => List[(int)Enum_IValDataType.BCD];
        public static ValDataType DBCD => List[(int)Enum_IValDataType.DBCD];

        public static List<ValDataType> ListM => new List<ValDataType>() { Bool };
        /// <summary>
        /// Each subset list is created anew on every access, so callers can modify their copy
        /// without affecting others.
        /// </summary>
        public static List<ValDataType> ListD => new List<ValDataType>() { Word, DWord, UWord, UDWord, Hex, DHex, BCD, Float };
        public static List<ValDataType> ListMonitorD => new List<ValDataType>() { Word, DWord, UWord, UDWord, Hex, DHex, BCD, Float, String };
        public static List<ValDataType> ListTV => new List<ValDataType>() { Word, UWord, Hex };
        public static List<ValDataType> ListCV => new List<ValDataType>() { Word, UWord, Hex };
        public static List<ValDataType> ListCV0 => new List<ValDataType>() { Word, UWord, Hex };
        /// <summary>
        /// These are the 32-bit variants; GetOccupiedCount counts one unit for any type on CV at
        /// offset 200 or more.
        /// </summary>
        public static List<ValDataType> ListCV200 => new List<ValDataType>() { DWord, UDWord, DHex };
        public static List<ValDataType> ListWordBit => new List<ValDataType>() { Bool };
        public static List<ValDataType> ListBitWord => new List<ValDataType>() { Word, DWord, UWord, UDWord };

        public static List<ValDataType> ListForUser_Bool => new List<ValDataType>() { Bool };
        public static List<ValDataType> ListForUser_CV_TV => new List<ValDataType>() { Word };
        public static List<ValDataType> ListForUser_CV200 => new List<ValDataType>() { DWord };
        /// <summary>
        /// Odd addresses allow only Word. Even addresses also allow DWord and Float, which take two
        /// word units per GetOccupiedCount.
        /// </summary>
        public static List<ValDataType> ListForUser_WordOddAddress => new List<ValDataType>() { Word };
        public static List<ValDataType> ListForUser_WordEvenAddress => new List<ValDataType>() { Word, DWord, Float };
        public static List<ValDataType> ListForUser_All => new List<ValDataType>() { Bool, Word, DWord, Float };

        public static void Reset()
        {
            List = Enum.GetValues(typeof(Enum_IValDataType)).Cast<Enum_IValDataType>().Select((e) => new ValDataType(e)).ToList();
        }

        public static ValDataType Get(Enum_IValDataType _e) => List[(int)_e];
        public ValDataType(Enum_IValDataType _e)
        {
            e = _e;
        }
        public override string ToString() => e.ToString();
        public override int GetHashCode()
        {
            return (((int)e * 7134) + 213).GetHashCode();
        }
        /// <summary>
        /// Signed and unsigned widths follow the enum: HEX and BCD map to ushort, DHEX to int, and
        /// DBCD to uint. BYTE and STRING fall to int.
        /// </summary>
        public Type GetEquivalentType()
        {
            switch (e)
            {
                case Enum_IValDataType.BOOL: return typeof(bool);
                case Enum_IValDataType.WORD: return typeof(short);
                case Enum_IValDataType.UWORD:
                case Enum_IValDataType.HEX:
                case Enum_IValDataType.BCD: return typeof(ushort);
                case Enum_IValDataType.DWORD:
                case Enum_IValDataType.DHEX: return typeof(int);
                case Enum_IValDataType.UDWORD:
                case Enum_IValDataType.DBCD: return typeof(uint);
                case Enum_IValDataType.FLOAT: return typeof(float);

                default: return typeof(int);
            }
        }
        /// <summary>
        /// Looks up a resource named "Excel_" plus the enum name, e.g. "Excel_WORD".
        /// ResourceManager.GetString returns null when no such resource exists.
        /// </summary>
        public string ToExcelString() => Resources.ResourceManager.GetString(string.Format("Excel_{0}", e));

        /// <summary>
        /// A null base type takes 0 units. On a bit-addressed base the count is in bits: Bool takes
        /// 1 and DWORD takes 4 * 8 = 32. CV at offset 200 or more takes 1. Otherwise the count is
        /// in words: WORD 2/2 = 1, DWORD 4/2 = 2, and one-byte types round up to 1 through
        /// Math.Max.
        /// </summary>
        public int GetOccupiedCount(IValBaseType bas, int offset)
        {
            if (bas == null) return 0;
            if (bas.DefaultDataType.E == Enum_IValDataType.BOOL)
            {
                if (E == Enum_IValDataType.BOOL) return 1;
                else return SizeOf * 8;
            }
            if (bas.E == Enum_IValBaseType.CV && offset >= 200) return 1;
            return Math.Max(1, SizeOf / 2);
        }

        public Enum_IValDataType E => e;
        /// <summary>
        /// BYTE and STRING are not listed and fall to the default of 1 byte.
        /// </summary>
        public int SizeOf
        {
            get
            {
                switch (e)
                {
                    case Enum_IValDataType.BOOL: return 1;
                    case Enum_IValDataType.WORD:
                    case Enum_IValDataType.UWORD:
                    case Enum_IValDataType.HEX:
                    case Enum_IValDataType.BCD: return 2;
                    case Enum_IValDataType.DWORD:
                    case Enum_IValDataType.UDWORD:
                    case Enum_IValDataType.FLOAT:
                    case Enum_IValDataType.DHEX:
                    case Enum_IValDataType.DBCD: return 4;
                    default: return 1;
                }
            }
        }
        /// <summary>
        /// A null argument returns -1, so this instance orders before null; otherwise the order is
        /// the enum order.
        /// </summary>
        public int CompareTo(IValDataType that) { if (that == null) return -1; return E.CompareTo(that.E); }
        /// <summary>
        /// Objects that are not IValDataType are ordered by comparing type GUIDs instead of
        /// throwing.
        /// </summary>
        int IComparable.CompareTo(object that) { if (that == null) return -1; if (!(that is IValDataType test)) return GetType().GUID.CompareTo(that.GetType().GUID); else return CompareTo(test); }

        private Enum_IValDataType e;
    }
}
