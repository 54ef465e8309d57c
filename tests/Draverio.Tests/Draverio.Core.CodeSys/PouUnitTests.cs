/*
 * Two tests on a CoDeSys LD block and the ST type checker. The first sets an operator on a block
 * that has an EN pin and checks the pins it builds, both their counts and their order. The second
 * feeds typed operands to StErrorChecker.CheckOperatorMiddle and counts each error it reports
 * through its Callback event.
 */
using System.Linq;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys;
using Draverio.Core.CodeSys.STs;
using Draverio.Core.CodeSys.STs.Expressions;
using Draverio.Core.CodeSys.Values;
using Xunit;

namespace Draverio.Tests.CodeSys
{
    /// <summary>
    /// The pins of a new LD block, and the CodeSys ST type checker that the pins' text goes
    /// through.
    /// </summary>
    public class PouUnitTests
    {
        [Fact]
        public void ABlockWithENTakesItsOperatorsPinsAndWrapsLogicInTheFirstInputAfterEN()
        {
            PouUnit unit = new PouUnit();
            unit.IsWithEN = true;
            CsOperator wide = new CsOperator(CsOperatorType.Get(Enum_CsOperatorType.ADD));
            // The ADD operator gets two more inputs before it is assigned, so the pin count
            // checked next shows the unit takes the operator's count as it stands when assigned.
            wide.InputCount = wide.InputCount + 2;
            unit.Operator = wide;
            // EN adds one input pin beyond the operator's inputs. Here that is the widened ADD
            // count plus one.
            Assert.Equal(wide.InputCount + 1, unit.Items.Cast<PouArg>().Count(arg => arg.IsInput));
            // Another operator refits the pins to its own counts.
            unit.Operator = new CsOperator(CsOperatorType.Get(Enum_CsOperatorType.ADD));
            // The test asserts the returned pin is args[1], the first input after EN, and that it
            // is not EN itself.
            IPouArg slot = unit.ExtendBoolInputWithoutFirst();

            PouArg[] args = unit.Items.Cast<PouArg>().ToArray();
            Assert.Equal(unit.Operator.InputCount + 1, args.Count(arg => arg.IsInput));
            // Each count is the operator's own plus one: EN gives one extra input, and there is
            // one extra output beside the operator's outputs.
            Assert.Equal(unit.Operator.OutputCount + 1, args.Count(arg => arg.IsOutput));
            // Inputs stand before outputs, and the EN pin is the first input.
            Assert.True(args.TakeWhile(arg => arg.IsInput).Count() == args.Count(arg => arg.IsInput));
            Assert.True(args[0].IsEN);
            Assert.Same(args[1], slot);
            Assert.False(slot.IsEN);
        }

        [Fact]
        public void TheCheckerGivesTheTypeOfAnAdditionAndReportsABadAssignment()
        {
            StErrorChecker checker = new StErrorChecker();
            int reported = 0;
            // Each Callback raise counts as one reported error.
            checker.Callback += (sender, e) => reported++;
            IStType integer = new StType(new CsDataType(Enum_CsDataType.INT));
            IStType real = new StType(new CsDataType(Enum_CsDataType.REAL));
            IStType boolean = new StType(new CsDataType(Enum_CsDataType.BOOL));

            // INT + INT is accepted with no report, and its result type is an integer type.
            IStType sum = checker.CheckOperatorMiddle(new StOper(Enum_StOper.Add), 1, integer, integer);
            Assert.Equal(0, reported);
            Assert.True(sum.DataType.IsInteger());

            // Assigning REAL to BOOL gives no type (null) and exactly one report.
            Assert.Null(checker.CheckOperatorMiddle(new StOper(Enum_StOper.Assign), 1, boolean, real));
            Assert.Equal(1, reported);
        }
    }
}
