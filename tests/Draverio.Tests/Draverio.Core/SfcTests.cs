/*
 * Each test lays units on a new chart through Unit and checks what GetErrors reports or, in the
 * last test, which steps GetUnitExes gives each transition to read and to set.
 */
using System.Linq;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Core.Programs.SFCs;
using Xunit;

namespace Draverio.Tests.DraverioCore
{
    /// <summary>
    /// The analysis of an SFC chart: the errors it reports and the step transfers it gives the
    /// compilers. A new chart is a start step (0, 0) over a transition (0, 1).
    /// </summary>
    public class SfcTests
    {
        /// <summary>
        /// X, Y and Arg0 are set after the constructor runs; Arg0 is the number a test gives a step
        /// or transition, or a jump's target step.
        /// </summary>
        static SfcUnit Unit(Sfc sfc, SfcType type, int x, int y, int arg0)
        {
            return new SfcUnit(sfc, type) { X = x, Y = y, Arg0 = arg0 };
        }

        [Fact]
        public void AStepRightUnderAStepIsAChartError()
        {
            var sfc = new Sfc(null, 0, 0);
            sfc.Add(new[] { Unit(sfc, SfcType.Step, 0, 2, 1), Unit(sfc, SfcType.Step, 0, 3, 2) });

            var errors = sfc.GetErrors();

            // The error sits on the lower step at (0, 3), which is placed right under step 1 with
            // no transition between them.
            Assert.Contains(errors, e => e.E == Enum_SfcError.ConnectionInvalid && e.Point.X == 0 && e.Point.Y == 3);
        }

        [Fact]
        public void ATransitionLeadingNowhereIsMissed()
        {
            var sfc = new Sfc(null, 0, 0);

            var errors = sfc.GetErrors();

            // The chart's own transition at (0, 1) has nothing below it, so it is the only error.
            Assert.Single(errors);
            Assert.Equal(Enum_SfcError.ConnectionMissed, errors[0].E);
            Assert.Equal(1, errors[0].Point.Y);
        }

        [Fact]
        public void TransitionsPassFromTheStepAboveToTheStepBelowAndAJumpGoesBack()
        {
            var sfc = new Sfc(null, 0, 0);
            sfc.Add(new[] { Unit(sfc, SfcType.Step, 0, 2, 1), Unit(sfc, SfcType.Tran, 0, 3, 1), Unit(sfc, SfcType.Jump, 0, 4, 0) });

            Assert.Empty(sfc.GetErrors());
            // Sorted by Arg0, the first transition reads step 0 and sets step 1; the second reads
            // step 1 and, through the jump whose Arg0 is 0, sets step 0 again.
            var trans = sfc.GetUnitExes().Where(x => x.Unit.Type.E == Draverio.Common.Programs.SFCs.Enum_SfcType.Tran).OrderBy(x => x.Unit.Arg0).ToList();
            Assert.Equal(new[] { 0 }, trans[0].CondStatus);
            Assert.Equal(new[] { 1 }, trans[0].TranStatus);
            Assert.Equal(new[] { 1 }, trans[1].CondStatus);
            Assert.Equal(new[] { 0 }, trans[1].TranStatus);
        }
    }
}
