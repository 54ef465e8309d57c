/*
 * Checks that the Pow built-in's syntax check accepts an INT and a DINT operand, reports no errors
 * and types the call as REAL.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.STs;
using Draverio.Core.STs;
using Draverio.Core.STs.Expressions;
using Draverio.Core.STs.Variables;
using Xunit;

namespace Draverio.Tests.STs
{
    /// <summary>
    /// The built-in functions' own checks, as StExtraChecker hands them a call.
    /// </summary>
    public class StInlineMethodTests
    {
        private static StExpr Operand(string datatype)
        {
            // An operand here is only an expression typed as a variable of the named data type,
            // such as INT or DINT.
            return new StExpr(null) { Type = new StType(Enum_StType.Variable, new StDataType(null) { Text = datatype }) };
        }

        [Fact]
        public void PowOfTwoShortIntegersIsReal()
        {
            var call = new StExprGroup(null) { Oper = new StOper(null, Enum_StOper.In) };
            call.Items.Add(new StExpr(null));
            call.Items.Add(Operand("INT"));
            call.Items.Add(Operand("DINT"));
            var errors = new List<IStError>();
            using (var tools = new StTools(null))
                Assert.True(new StInlineMethod(Enum_StInlineMethod.Pow).SyntaxCheck(errors, call, tools));
            Assert.Empty(errors);
            // The check writes the result type onto the call group itself, and the
            // null-conditional reads make a missing type fail the assertion rather than throw.
            Assert.Equal("REAL", call.Type?.DataType?.Text);
        }
    }
}
