/*
 * Draws 5000 random ladder units and checks each unit's operands against its kind, then requires
 * that 27 distinct kinds were seen.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Draverio.Startup.Unit;
using Xunit;

namespace Draverio.Tests.Startup
{
    public class LadderUnitTests
    {
        [Fact]
        public void RandomUnitsCoverEveryKindWithOperandsThatFitIt()
        {
            var seen = new HashSet<Enum_LadderUnit>();
            for (int i = 0; i < 5000; i++)
            {
                LadderUnit unit = LadderUnit.Rand();
                seen.Add(unit.E);
                switch (unit.E)
                {
                    // This relational pattern depends on the enum's order. Every member declared
                    // between LDWEQ and LDFL must take two D registers.
                    case >= Enum_LadderUnit.LDWEQ and <= Enum_LadderUnit.LDFL:
                        Assert.Matches(@"^D\d{1,4}$", unit.Text0);
                        Assert.Matches(@"^D\d{1,4}$", unit.Text1);
                        break;
                    case Enum_LadderUnit.LDP:
                    case Enum_LadderUnit.LDF:
                        // X0, then 0 or 1, then 0 to 7, which allows X000 to X017 only.
                        Assert.Matches("^X0[01][0-7]$", unit.Text0);
                        Assert.Null(unit.Text1);
                        break;
                    case Enum_LadderUnit.INV:
                    case Enum_LadderUnit.MEP:
                    case Enum_LadderUnit.MEF:
                        Assert.Null(unit.Text0);
                        Assert.Null(unit.Text1);
                        break;
                    default:
                        // Any kind that no case above covers must lie in LD..LDIIM, so a new kind
                        // outside that range fails here.
                        Assert.InRange(unit.E, Enum_LadderUnit.LD, Enum_LadderUnit.LDIIM);
                        Assert.Matches(@"^M\d{1,4}$", unit.Text0);
                        Assert.Null(unit.Text1);
                        break;
                }
            }
            // The count must change whenever Rand can produce more or fewer kinds.
            Assert.Equal(27, seen.Count);
        }
    }
}
