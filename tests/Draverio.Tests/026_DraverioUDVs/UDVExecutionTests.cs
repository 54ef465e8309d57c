using System;
using Draverio.UDVs.Executes;
using Draverio.UDVs.Objects;
using Xunit;

namespace Draverio.Tests.UDVs
{
    /// <summary>
    /// A run's histories: HistoryStart watches each trigger history's trigger through WatchTrigger.
    /// The project, its histories (whose trigger is a register value) and the run's clock hold WPF
    /// types or reach App, so setting a project running is checked by the build.
    /// </summary>
    public class UDVExecutionTests
    {
        [Fact]
        public void TriggerRecordsWhenItTurnsOnAndAutoResetSetsItOff()
        {
            var trigger = new UDVValue<bool>();
            int rows = 0;
            Action unhook = UDVExecutionCore.WatchTrigger(trigger, true, () => rows++);
            trigger.Value = true;
            Assert.Equal(1, rows);
            Assert.False(trigger.Value);
            trigger.Value = true;
            Assert.Equal(2, rows);
            // A stopped run records no more.
            unhook();
            trigger.Value = true;
            Assert.Equal(2, rows);
        }

        [Fact]
        public void TriggerWithoutAutoResetStaysOnUntilItTurnsOnAgain()
        {
            var trigger = new UDVValue<bool>();
            int rows = 0;
            UDVExecutionCore.WatchTrigger(trigger, false, () => rows++);
            trigger.Value = true;
            Assert.True(trigger.Value);
            Assert.Equal(1, rows);
            trigger.Value = false;
            trigger.Value = true;
            Assert.Equal(2, rows);
        }
    }
}
