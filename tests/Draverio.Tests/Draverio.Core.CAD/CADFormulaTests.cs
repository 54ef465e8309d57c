using Draverio.Core.CAD.Shapes;
using Xunit;

namespace Draverio.Tests.CAD
{
    /// <summary>
    /// The formula curve's parser. Arc intersections (GetPointsOfX/Y) hold WindowsBase vectors,
    /// which the test host cannot load, so no test runs them.
    /// </summary>
    public class CADFormulaTests
    {
        [Theory]
        [InlineData("x*-2", 3, -6)]
        [InlineData("ln(exp(x))", 2, 2)]
        [InlineData("2^3^x", 2, 64)]
        [InlineData("x+3", 1, 4)]
        [InlineData("-(x^2)", 3, -9)]
        public void FormulaValueSurvivesItsPrintedText(string text, double x, double y)
        {
            var formula = CADFormula.Parse(text, 0, text.Length);
            Assert.Equal(y, formula.GetY(x), 6);
            var printed = formula.ToString();
            Assert.Equal(y, CADFormula.Parse(printed, 0, printed.Length).GetY(x), 6);
        }
    }
}
