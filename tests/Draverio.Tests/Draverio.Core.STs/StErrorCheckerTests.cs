/*
 * Tests the structured-text operator type rules and the analyzer. The checker tests create a
 * checker with a null argument and collect every error it raises through Callback into a list.
 * They then call CheckOperatorMiddle and assert on the returned type, which is null whenever an
 * error is reported, and on the error's fields. The analyzer tests put code into an St, run
 * StAnalyzer over that same text and the St's tree, and check either the single error's span or
 * the printed grouping of the one parsed expression.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.STs;
using Draverio.Core.Programs.STs;
using Draverio.Core.STs;
using Draverio.Core.STs.Expressions;
using Draverio.Core.STs.Variables;
using Xunit;

namespace Draverio.Tests.STs
{
    /// <summary>
    /// The operator type rules of the structured-text front end, through the checker directly.
    /// </summary>
    public class StErrorCheckerTests
    {
        /// <summary>
        /// Wraps a data type name in an operand of kind Variable, with a null-parented data type
        /// whose Text is the only field set.
        /// </summary>
        private static StType Variable(string datatype)
        {
            return new StType(Enum_StType.Variable, new StDataType(null) { Text = datatype });
        }

        /// <summary>
        /// Returns both the result type and every error raised during one binary operator check, so
        /// each test can assert on either.
        /// </summary>
        private static (IStType type, List<StErrorCheckerCallbackErrorEventArgs> errors) Middle(Enum_StOper oper, string left, string right)
        {
            var checker = new StErrorChecker(null);
            var errors = new List<StErrorCheckerCallbackErrorEventArgs>();
            // The handler must be attached before the check runs, or errors raised during the call
            // never reach the list.
            checker.Callback += (sender, e) => errors.Add(e);
            // The result is returned even when it is null, because a failed check yields no type.
            IStType type = checker.CheckOperatorMiddle(new StOper(null, oper), 1, Variable(left), Variable(right));
            return (type, errors);
        }

        [Fact]
        public void IntegerArithmeticTakesTheWiderOperandAsAValue()
        {
            // INT plus DINT gives DINT, and although both operands are Variables, the result's
            // kind is Value.
            var (type, errors) = Middle(Enum_StOper.Plus, "INT", "DINT");
            Assert.Empty(errors);
            Assert.Equal("DINT", type.DataType.Text);
            Assert.Equal(Enum_StType.Value, type.E);
        }

        [Fact]
        public void ComparisonOfIntegersGivesBool()
        {
            // UINT against INT is compared without an error, and the result is BOOL, not either
            // operand type.
            var (type, errors) = Middle(Enum_StOper.MoreThan, "UINT", "INT");
            Assert.Empty(errors);
            Assert.Equal("BOOL", type.DataType.Text);
        }

        [Fact]
        public void IntegerArithmeticWithAWiderUnsignedRightTakesTheRight()
        {
            var (type, errors) = Middle(Enum_StOper.Plus, "INT", "UDINT");
            Assert.Empty(errors);
            Assert.Equal("UDINT", type.DataType.Text);
        }

        [Fact]
        public void NotOfAnIntegerReportsTheConversion()
        {
            var checker = new StErrorChecker(null);
            var errors = new List<StErrorCheckerCallbackErrorEventArgs>();
            checker.Callback += (sender, e) => errors.Add(e);
            // BoolNot is unary, so the left operand is null. The single error's ConvertTarget
            // names the operand's type.
            Assert.Null(checker.CheckOperatorMiddle(new StOper(null, Enum_StOper.BoolNot), 0, null, Variable("INT")));
            Assert.Equal("INT", Assert.Single(errors).ConvertTarget.Text);
        }

        [Fact]
        public void AddingAnIntegerToABoolReportsTheConversion()
        {
            var (type, errors) = Middle(Enum_StOper.Plus, "BOOL", "INT");
            Assert.Null(type);
            var error = Assert.Single(errors);
            // A BOOL operand of Plus is rejected as Unexpected, with BOOL as the conversion source
            // and INT as the target.
            Assert.Equal(Enum_StError.Unexpected, error.EnumError);
            Assert.Equal("BOOL", error.ConvertSource.Text);
            Assert.Equal("INT", error.ConvertTarget.Text);
        }
    }

    /// <summary>
    /// The ST front end as 030's St.Compile runs it: the analyzer over the block's code tree.
    /// </summary>
    [Collection("CodeTree")]
    public class StAnalyzerTests
    {
        [Fact]
        public void A_statement_left_open_before_a_block_is_reported_over_its_text()
        {
            // The first statement has no semicolon before the newline and IF. The error should
            // span exactly "a := 1\n": index 0, length 7.
            string code = "a := 1\nIF a > 1 THEN a := 2; END_IF;";
            var st = new St(null) { Code = code };
            // The analyzer is disposable. The using block disposes it even when an assertion
            // throws.
            using (var analyzer = new StAnalyzer(st, code, st.Tree))
            {
                analyzer.Analyze();
                IStError error = Assert.Single(analyzer.Errors);
                Assert.Equal(Enum_StError.UnknownExpression, error.E);
                Assert.Equal("a := 1\n", code.Substring(error.Index, error.Length));
            }
        }

        [Theory]
        [InlineData("a * b / c;", "((a)*(b))/(c)")]
        [InlineData("a / b * c;", "((a)/(b))*(c)")]
        public void Multiplication_and_division_group_from_left_to_right(string code, string expected)
        {
            var st = new St(null) { Code = code };
            using (var analyzer = new StAnalyzer(st, code, st.Tree))
            {
                // Analyze returns one expression for the one statement. ToString wraps each
                // operand in parentheses, so left-to-right grouping shows as the first pair nested
                // inside the second.
                Assert.Equal(expected, Assert.Single(analyzer.Analyze()).ToString());
            }
        }
    }
}
