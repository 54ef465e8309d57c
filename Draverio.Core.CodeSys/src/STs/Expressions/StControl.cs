/*
 * Models the ST control keywords break, return and continue as an expression. Syntax checking
 * always gives it a primary BOOL type, and it accepts a preceding expression without the base
 * class's Unexpected error. During C generation it maps its enum value to the matching C keyword
 * as its C name.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Values;
using System;
using System.Collections.Generic;

namespace Draverio.Core.CodeSys.STs.Expressions
{
    public class StControl : StExpr, IStControl
    {
        Enum_StControl e;

        public Enum_StControl E { get { return e; } set { e = value; } }


        /// <summary>
        /// Upper-cases the enum name, so Enum_StControl.BREAK prints as BREAK.
        /// </summary>
        public override string ToString()
        {
            return e.ToString().ToUpper();
        }

        public override bool IsWritable()
        {
            return false;
        }


        public override void SyntaxCheck(IList<IStError> errors, IPou localpou)
        {
            CsDataType bool_type = new CsDataType(Enum_CsDataType.BOOL);
            type = new StType(Enum_StType.PRIMARY, bool_type);
        }

        /// <summary>
        /// Unlike the base version, a preceding expression is not reported; previous is ignored.
        /// </summary>
        public override void SyntaxCheckRelatePrevious(IList<IStError> errors, IPou localpou, IStExpr previous)
        {
            CsDataType bool_type = new CsDataType(Enum_CsDataType.BOOL);
            type = new StType(Enum_StType.PRIMARY, bool_type);
        }


        public override void GenCNameAndOffset(IPou localpou)
        {
            // Any enum value not listed leaves cname as it was.
            switch (e)
            {
                case Enum_StControl.BREAK:
                    cname = "break";
                    break;
                case Enum_StControl.RETURN:
                    cname = "return";
                    break;
                case Enum_StControl.CONTINUE:
                    cname = "continue";
                    break;
            }
        }
    }
}
