/*PATH:Draverio.Core/CodeSys/STs/Expressions/StOper.cs*/
using System.Collections.Generic;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Expressions
{
    /// <summary>
    /// An operator token in an ST expression. It gives ST-style text for display and C operator
    /// text for generated code, and EnumsWithPriority groups the operators from Assign through to
    /// BracketSmall, with each group sharing one level.
    /// </summary>
    public class StOper : StObject, IStOper
    {
        protected Enum_StOper e;

        //----------------------------------------------------------------

        public StOper(Enum_StOper _e)
        {
            this.e = _e;
        }

        public Enum_StOper E
        {
            get
            {
                return this.e;
            }
        }

        public override string ToString()
        {
            // Word operators and the equality pair get their own spelling. Everything else uses
            // the C spelling, so brackets and Function give null here too.
            switch (e)
            {
                case Enum_StOper.Not: return "not";
                case Enum_StOper.And: return "and";
                case Enum_StOper.AndThen: return "and_then";
                case Enum_StOper.Or: return "or";
                case Enum_StOper.OrElse: return "or_else";
                case Enum_StOper.Xor: return "xor";
                case Enum_StOper.Modulo: return "mod";
                case Enum_StOper.Equal: return "==";
                case Enum_StOper.NotEqual: return "!=";
                default: return ToCOper();
            }
        }
        public string ToCOper()
        {
            // Passes an Unknown data type, so for Not the choice of "~" or "!" depends on whether
            // that type reports IsInteger.
            return ToCOper(new Values.CsDataType(Enum_CsDataType.Unknown));
        }
        public string ToCOper(ICsDataType datatype)
        {
            switch (e)
            {
                case Enum_StOper.Add01: return "+";
                case Enum_StOper.Minus0: return "-";
                case Enum_StOper.Multiply: return "*";
                case Enum_StOper.Divide: return "/";
                case Enum_StOper.Modulo: return "%";
                case Enum_StOper.Neg1: return "-";
                // Not becomes bitwise "~" for integer operands and logical "!" otherwise,
                // including when the data type is null.
                case Enum_StOper.Not: if (datatype != null && datatype.IsInteger()) { return "~"; } else { return "!"; }
                // And and Or map to the bitwise & and |, while AndThen and OrElse map to the
                // short-circuit && and ||. Addr1 also gives "&" and Deref1 gives "*", so the
                // returned text alone does not identify the operator.
                case Enum_StOper.And: return "&";
                case Enum_StOper.AndThen: return "&&";
                case Enum_StOper.Or: return "|";
                case Enum_StOper.OrElse: return "||";
                case Enum_StOper.Xor: return "^";
                case Enum_StOper.Equal: return "==";
                case Enum_StOper.NotEqual: return "!=";
                case Enum_StOper.GreaterThenOrEqual: return ">=";
                case Enum_StOper.LessThenOrEqual: return "<=";
                case Enum_StOper.GreaterThen: return ">";
                case Enum_StOper.LessThen: return "<";
                case Enum_StOper.Assign: return "=";
                case Enum_StOper.Addr1: return "&";
                case Enum_StOper.Deref1: return "*";
                case Enum_StOper.TypeConvertTo: return ".";

                // Brackets and every unlisted value, Function among them, have no C operator text
                // and return null.
                case Enum_StOper.BracketLeft:
                case Enum_StOper.BracketRight:
                case Enum_StOper.BracketLarge:
                case Enum_StOper.BracketMiddle:
                case Enum_StOper.BracketSmall:
                default: return null;
            }
        }

        //----------------------------------------------------------------

        public static readonly List<Enum_StOper[]> EnumsWithPriority = new List<Enum_StOper[]>()
        {
            new Enum_StOper[]{Enum_StOper.Assign},
            new Enum_StOper[]{Enum_StOper.Xor},
            new Enum_StOper[]{Enum_StOper.Or, Enum_StOper.OrElse },
            new Enum_StOper[]{Enum_StOper.And, Enum_StOper.AndThen },
            new Enum_StOper[]{Enum_StOper.Equal, Enum_StOper.NotEqual, Enum_StOper.LessThenOrEqual, Enum_StOper.GreaterThenOrEqual, Enum_StOper.LessThen, Enum_StOper.GreaterThen },
            new Enum_StOper[]{Enum_StOper.Add01, Enum_StOper.Minus0},
            new Enum_StOper[]{Enum_StOper.Multiply, Enum_StOper.Divide, Enum_StOper.Modulo},
            new Enum_StOper[]{Enum_StOper.Not, Enum_StOper.Neg1},
            new Enum_StOper[]{Enum_StOper.TypeConvertTo},
            new Enum_StOper[]{Enum_StOper.Function},
            new Enum_StOper[]{Enum_StOper.Deref1},
            new Enum_StOper[]{Enum_StOper.BracketSmall},
        };
    }
}
