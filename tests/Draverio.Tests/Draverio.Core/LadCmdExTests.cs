using System.Runtime.CompilerServices;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadExs.POLYLINEs;
using Xunit;

namespace Draverio.Tests.Core
{
    public class LadCmdExTests
    {
        /// <summary>
        /// The parameter dialog's Yes hands the edited clone on as a LadCmdEx: done, the unit holds
        /// the clone; undone, its old extension again, each attached to the unit.
        /// </summary>
        [Fact]
        public void LadCmdEx_SwapsTheUnitsExtension_AndUndoPutsTheOldOneBack()
        {
            // A net's constructor reads App.MC, whose class loads WPF; the command only needs the
            // unit to have one.
            var unit = new LadUnit((LadNet)RuntimeHelpers.GetUninitializedObject(typeof(LadNet)), null);
            var oldex = new LadPolyline(null);
            unit.Ex = oldex;
            var newex = new LadPolyline(null);
            var cmd = new LadCmdEx(unit, unit.Ex, newex);

            Assert.Same(cmd, cmd.Redo());
            Assert.Same(newex, unit.Ex);
            Assert.Same(unit, newex.Parent);
            Assert.Null(oldex.Parent);

            Assert.Same(cmd, cmd.Undo());
            Assert.Same(oldex, unit.Ex);
            Assert.Same(unit, oldex.Parent);
            Assert.Null(newex.Parent);
        }
    }
}
