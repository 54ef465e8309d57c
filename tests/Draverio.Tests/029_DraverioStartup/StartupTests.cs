using System.Linq;
using System.Text.RegularExpressions;
using Draverio.Startup;
using Draverio.Startup.Unit;
using Xunit;

namespace Draverio.Tests.Startup
{
    public class StartupTests
    {
        [Fact]
        public void RandomLadderUnitsHaveTheOperandsOfTheirKind()
        {
            for (int i = 0; i < 2000; i++)
            {
                LadderUnit unit = LadderUnit.Rand();
                int kind = (int)unit.E;
                Assert.InRange(kind, 2, 28);
                if (kind >= 11)
                {
                    Assert.Matches(new Regex("^D[0-9]{1,4}$"), unit.Text0);
                    Assert.Matches(new Regex("^D[0-9]{1,4}$"), unit.Text1);
                }
                else if (unit.E == Enum_LadderUnit.LDIM || unit.E == Enum_LadderUnit.LDIIM)
                    Assert.Matches(new Regex("^X0[01][0-7]$"), unit.Text0);
                else if (unit.E == Enum_LadderUnit.INV || unit.E == Enum_LadderUnit.MEP || unit.E == Enum_LadderUnit.MEF)
                    Assert.Null(unit.Text0);
                else
                    Assert.StartsWith("M", unit.Text0);
            }
        }

        [Fact]
        public void SplashCaretWrapsAndRenewsTheColumnsItEnters()
        {
            var core = new StartupCore(3);
            var first = core.Units.ToList();
            int ticks = (int)System.Math.Round(3 / StartupCore.CaretStep);
            for (int i = 0; i < ticks; i++)
                core.UpdateTick();
            Assert.InRange(core.Caret, 0, 0.0001 + StartupCore.CaretStep);
            Assert.All(Enumerable.Range(0, 3), x => Assert.NotSame(first[x], core.Units[x]));
            Assert.Equal(new[] { 0, 1, 2 }, core.Units.Select(u => u.X));
        }
    }
}
