/*
 * Builds a registry of operator types once, in a static constructor. It holds one entry per
 * Enum_CsOperatorType value except CONVERT_TO_X, one conversion for each ordered pair of distinct
 * non-ANY base data types, and one conversion from any source to each non-ANY base type. Parse and
 * Get look entries up by upper-cased name or by enum, returning null when nothing matches. Each
 * type records its default input and output counts, whether its inputs may be extended, and its
 * conversion endpoints; ConvertToStOperator maps it onto an ST operator value.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CodeSys
{
    public class CsOperatorType: ICsOperatorType
    {
        /// <summary>
        /// Filled by the static constructor in creation order; the two dictionaries below index the
        /// same objects.
        /// </summary>
        public static List<CsOperatorType> OperatorTypes = new List<CsOperatorType>();
        public static readonly Dictionary<string, CsOperatorType> OperatorsTypeOfNames = new Dictionary<string, CsOperatorType>();
        public static readonly Dictionary<Enum_CsOperatorType, CsOperatorType> OperatorsTypeOfEnums = new Dictionary<Enum_CsOperatorType, CsOperatorType>();

        static CsOperatorType()
        {
            foreach (var item in Enum.GetValues(typeof(Enum_CsOperatorType)))
            {
                // CONVERT_TO_X is skipped here because the conversion entries built below each
                // carry that enum value.
                if ((Enum_CsOperatorType)item == Enum_CsOperatorType.CONVERT_TO_X) continue;

                CsOperatorType type = new CsOperatorType((Enum_CsOperatorType)item);
                OperatorTypes.Add(type);
            }
            
            // For three non-ANY base types this loop yields 3 × 2 = 6 conversions; each type
            // paired with itself is skipped at j == i.
            for (int i = 0; i < CsDataType.BaseTypes.Count(); i++)
            {
                CsDataType type = CsDataType.BaseTypes[i];
                if (type.E == Enum_CsDataType.ANY) continue;
                for (int j = 0; j < CsDataType.BaseTypes.Count(); j++)
                {
                    if (j == i) continue;
                    CsDataType tytpeTo = CsDataType.BaseTypes[j];
                    if (tytpeTo.E == Enum_CsDataType.ANY) continue;
                    CsOperatorType cstype = new CsOperatorType(type, tytpeTo);
                    OperatorTypes.Add(cstype);
                }
            }
            for (int i = 0; i < CsDataType.BaseTypes.Count(); i++)
            {
                CsDataType typeTo = CsDataType.BaseTypes[i];
                if (typeTo.E == Enum_CsDataType.ANY) continue;
                // A null source gives the name ANY_TO_ followed by the target type's string form.
                CsOperatorType cstype = new CsOperatorType(null, typeTo);
                OperatorTypes.Add(cstype);
            }

            // Indexing runs only after every entry is in the list, so all entries are candidates.
            foreach (var item in OperatorTypes)
            {
                // The ContainsKey checks keep the first entry for a repeated key and avoid the
                // exception Add throws on duplicates. All conversions share E == CONVERT_TO_X, so
                // the enum index holds only the first conversion added.
                if (!OperatorsTypeOfNames.ContainsKey(item.Name)) OperatorsTypeOfNames.Add(item.Name, item);
                if (!OperatorsTypeOfEnums.ContainsKey(item.E)) OperatorsTypeOfEnums.Add(item.E, item);
            }
        }

        public static CsOperatorType Parse(string name) 
        {
            CsOperatorType optype = null;
            // The argument is upper-cased before lookup, so "add" finds ADD; name must not be
            // null.
            OperatorsTypeOfNames.TryGetValue(name.ToUpper(), out optype);
            return optype;
        }
        public static CsOperatorType Get(Enum_CsOperatorType e)
        {
            CsOperatorType optype = null;
            // Unknown values leave optype null, and null is returned.
            OperatorsTypeOfEnums.TryGetValue(e, out optype);
            return optype;
        }

        private Enum_CsOperatorType e;
        private string name;
        private bool enableinputextend;
        private int defaultinputcount;
        private int defaultoutputcount;
        private CsDataType convertfrom;
        private CsDataType convertto;

        /// <summary>
        /// Every plain operator starts at one input and one output; the two switches below adjust
        /// that.
        /// </summary>
        public CsOperatorType(Enum_CsOperatorType _e)
        {
            e = _e;
            name = e.ToString();
            defaultinputcount = 1;
            defaultoutputcount = 1;
            // Only the operators listed here may take extra inputs.
            switch (e)
            {
                case Enum_CsOperatorType.ADD:
                case Enum_CsOperatorType.SUB:
                case Enum_CsOperatorType.MUL:
                case Enum_CsOperatorType.DIV:
                case Enum_CsOperatorType.AND:
                case Enum_CsOperatorType.OR:
                case Enum_CsOperatorType.XOR:
                case Enum_CsOperatorType.MAX:
                case Enum_CsOperatorType.MIN:
                case Enum_CsOperatorType.MUX:
                    enableinputextend = true;
                    break;
                default:
                    break;
            }
            // Worked cases: ADD gets 2 inputs and is extendable; MOD gets 2 and is not; MUX gets 3
            // and is extendable; NOT keeps 1.
            switch (e)
            {
                case Enum_CsOperatorType.ADD:
                case Enum_CsOperatorType.SUB:
                case Enum_CsOperatorType.MUL:
                case Enum_CsOperatorType.DIV:
                case Enum_CsOperatorType.MOD:
                case Enum_CsOperatorType.AND:
                case Enum_CsOperatorType.OR:
                case Enum_CsOperatorType.XOR:
                case Enum_CsOperatorType.SHL:
                case Enum_CsOperatorType.SHR:
                case Enum_CsOperatorType.ROL:
                case Enum_CsOperatorType.ROR:
                case Enum_CsOperatorType.MAX:
                case Enum_CsOperatorType.MIN:
                case Enum_CsOperatorType.GT:
                case Enum_CsOperatorType.LT:
                case Enum_CsOperatorType.LE:
                case Enum_CsOperatorType.GE:
                case Enum_CsOperatorType.EQ:
                case Enum_CsOperatorType.NE:
                    defaultinputcount = 2;
                    break;
                case Enum_CsOperatorType.SEL:
                case Enum_CsOperatorType.LIMIT:
                case Enum_CsOperatorType.MUX:
                    defaultinputcount = 3;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Conversion entries always have one input and one output, and their inputs are never
        /// extendable.
        /// </summary>
        public CsOperatorType(CsDataType _convertfrom, CsDataType _convertto)
        {
            e = Enum_CsOperatorType.CONVERT_TO_X;
            convertfrom = _convertfrom;
            convertto = _convertto;
            if (convertfrom == null) name = $"ANY_TO_{convertto}";
            else name = $"{convertfrom}_TO_{convertto}";
            defaultinputcount = 1;
            defaultoutputcount = 1;
        }

        public Enum_CsOperatorType E => e;
        public string Name => name;
        public bool EnableInputExtend => enableinputextend;
        public int DefaultInputCount => defaultinputcount;
        public int DefaultOutputCount => defaultoutputcount;
        public CsDataType ConvertFrom => convertfrom;
        ICsDataType ICsOperatorType.ConvertFrom => ConvertFrom;
        public CsDataType ConvertTo => convertto;
        ICsDataType ICsOperatorType.ConvertTo => ConvertTo;

        /// <summary>
        /// Conversions and any operator not listed fall through to NONE.
        /// </summary>
        public Common.Programs.CodeSys.STs.Enum_StOper ConvertToStOperator()
        {
            switch (e)
            {
                case Enum_CsOperatorType.ADD: return Common.Programs.CodeSys.STs.Enum_StOper.ADDITION;
                case Enum_CsOperatorType.SUB: return Common.Programs.CodeSys.STs.Enum_StOper.SUBSTRACTION;
                case Enum_CsOperatorType.MUL: return Common.Programs.CodeSys.STs.Enum_StOper.MULTIPLICATION;
                case Enum_CsOperatorType.DIV: return Common.Programs.CodeSys.STs.Enum_StOper.DIVISION;
                case Enum_CsOperatorType.MOD: return Common.Programs.CodeSys.STs.Enum_StOper.MODULO;
                case Enum_CsOperatorType.AND: return Common.Programs.CodeSys.STs.Enum_StOper.AND;
                case Enum_CsOperatorType.OR: return Common.Programs.CodeSys.STs.Enum_StOper.OR;
                case Enum_CsOperatorType.XOR: return Common.Programs.CodeSys.STs.Enum_StOper.XOR;
                case Enum_CsOperatorType.NOT: return Common.Programs.CodeSys.STs.Enum_StOper.NOT;
                case Enum_CsOperatorType.EQ: return Common.Programs.CodeSys.STs.Enum_StOper.EQUAL;
                case Enum_CsOperatorType.NE: return Common.Programs.CodeSys.STs.Enum_StOper.NOT_EQUAL;
                case Enum_CsOperatorType.GT: return Common.Programs.CodeSys.STs.Enum_StOper.GREATER;
                case Enum_CsOperatorType.LT: return Common.Programs.CodeSys.STs.Enum_StOper.LESS;
                case Enum_CsOperatorType.GE: return Common.Programs.CodeSys.STs.Enum_StOper.GREATER_OR_EQUAL;
                case Enum_CsOperatorType.LE: return Common.Programs.CodeSys.STs.Enum_StOper.LESS_OR_EQUAL;
                case Enum_CsOperatorType.SHL: return Common.Programs.CodeSys.STs.Enum_StOper.SHL;
                case Enum_CsOperatorType.SHR: return Common.Programs.CodeSys.STs.Enum_StOper.SHR;
                case Enum_CsOperatorType.ROL: return Common.Programs.CodeSys.STs.Enum_StOper.ROL;
                case Enum_CsOperatorType.ROR: return Common.Programs.CodeSys.STs.Enum_StOper.ROR;
                case Enum_CsOperatorType.SEL: return Common.Programs.CodeSys.STs.Enum_StOper.SEL;
                case Enum_CsOperatorType.MIN: return Common.Programs.CodeSys.STs.Enum_StOper.MIN;
                case Enum_CsOperatorType.MAX: return Common.Programs.CodeSys.STs.Enum_StOper.MAX;
                case Enum_CsOperatorType.LIMIT: return Common.Programs.CodeSys.STs.Enum_StOper.LIMIT;
                case Enum_CsOperatorType.MUX: return Common.Programs.CodeSys.STs.Enum_StOper.MUX;
                case Enum_CsOperatorType.ADR: return Common.Programs.CodeSys.STs.Enum_StOper.ADDRESS;
            }
            return Common.Programs.CodeSys.STs.Enum_StOper.NONE;
        }
    }
}
