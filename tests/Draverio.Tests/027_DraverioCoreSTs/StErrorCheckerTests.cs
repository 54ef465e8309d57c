using System.Collections.Generic;
using Draverio.Common.Programs.STs;
using Draverio.Core.STs;
using Draverio.Core.STs.Expressions;
using Draverio.Core.STs.Variables;
using Xunit;

namespace Draverio.Tests.STs
{
    /// <summary>
    /// The operator type rules of the structured-text front end. Analysing whole programs needs the
    /// code tree of 030, which is not built yet; these tests go through the checker directly.
    /// </summary>
    public class StErrorCheckerTests
    {
        private static StType Variable(string datatype)
        {
            return new StType(Enum_StType.Variable, new StDataType(null) { Text = datatype });
        }

        private static (IStType type, List<StErrorCheckerCallbackErrorEventArgs> errors) Middle(Enum_StOper oper, string left, string right)
        {
            var checker = new StErrorChecker(null);
            var errors = new List<StErrorCheckerCallbackErrorEventArgs>();
            checker.Callback += (sender, e) => errors.Add(e);
            IStType type = checker.CheckOperatorMiddle(new StOper(null, oper), 1, Variable(left), Variable(right));
            return (type, errors);
        }

        [Fact]
        public void IntegerArithmeticTakesTheWiderOperandAsAValue()
        {
            var (type, errors) = Middle(Enum_StOper.Plus, "INT", "DINT");
            Assert.Empty(errors);
            Assert.Equal("DINT", type.DataType.Text);
            Assert.Equal(Enum_StType.Value, type.E);
        }

        [Fact]
        public void ComparisonOfIntegersGivesBool()
        {
            var (type, errors) = Middle(Enum_StOper.MoreThan, "UINT", "INT");
            Assert.Empty(errors);
            Assert.Equal("BOOL", type.DataType.Text);
        }

        [Fact]
        public void AddingAnIntegerToABoolReportsTheConversion()
        {
            var (type, errors) = Middle(Enum_StOper.Plus, "BOOL", "INT");
            Assert.Null(type);
            var error = Assert.Single(errors);
            Assert.Equal(Enum_StError.Unexpected, error.EnumError);
            Assert.Equal("BOOL", error.ConvertSource.Text);
            Assert.Equal("INT", error.ConvertTarget.Text);
        }
    }
}
