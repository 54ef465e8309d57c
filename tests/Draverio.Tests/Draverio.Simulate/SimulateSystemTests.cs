/*
 * Drives SimulateSystem's breakpoint, condition, stepping and error rules through the callbacks it
 * exports. The callbacks are turned into delegates and called from a Task, as the built program
 * would call them. A call that hits a pause blocks that thread while the host raises
 * SimulatePaused. The Program helper then records the unit in At and the hit breakpoint. The test
 * thread takes each record, checks it and calls Resume or a step command to let the run go on.
 * Finish checks that the run ended with no pause left over.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Simulate;
using Draverio.Common.Simulate.Breakpoints;
using Draverio.Simulate;
using Draverio.Simulate.Breakpoints;
using Draverio.Simulate.Contexts;
using Xunit;

namespace Draverio.Tests.Simulate
{
    /// <summary>
    /// The host's rules, driven as the built program drives them: through the methods it hands to
    /// the library (em), called from another thread, which a pause holds.
    /// </summary>
    public class SimulateSystemTests
    {
        /// <summary>
        /// A ladder unit with a breakpoint id; the breakpoint rules read nothing else of it.
        /// </summary>
        public class UnitProxy : DispatchProxy
        {
            public int BPID;

            /// <summary>
            /// Answers only the BPID getter. Any other member returns a default: a new instance for
            /// value types, since a value-type return can't be null, and null otherwise.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == "get_BPID") return BPID;
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        static ILadUnit Unit(int bpid)
        {
            // The created object implements ILadUnit and derives from UnitProxy, so the cast
            // through object reaches its BPID field.
            var unit = DispatchProxy.Create<ILadUnit, UnitProxy>();
            ((UnitProxy)(object)unit).BPID = bpid;
            return unit;
        }

        /// <summary>
        /// The program's side: em's methods, and the pauses the host reports (the unit it stopped
        /// at and the breakpoint it hit).
        /// </summary>
        class Program
        {
            public readonly SimulateSystem Sim = new SimulateSystem();
            /// <summary>
            /// Filled by the pause handler on the run's thread and drained by the test thread,
            /// which blocks on it.
            /// </summary>
            public readonly BlockingCollection<(int At, ISimulateBreakpoint Bp)> Pauses = new BlockingCollection<(int, ISimulateBreakpoint)>();
            public readonly Handler_BPCycle BP;
            public readonly Handler_CPCycle CP;
            public readonly Handler_CallEnter Enter;
            public readonly Handler_CallLeave Leave;
            public readonly Handler_RaiseError Error;
            /// <summary>
            /// Set by the run before each unit call and read when a pause is recorded, so each
            /// pause carries the unit it stopped at.
            /// </summary>
            public volatile int At;

            public Program()
            {
                var em = Sim.ExportMethods;
                // Each delegate calls the host's handler through the same function pointer that
                // the library is handed.
                BP = Marshal.GetDelegateForFunctionPointer<Handler_BPCycle>(em.BPCycle);
                CP = Marshal.GetDelegateForFunctionPointer<Handler_CPCycle>(em.CPCycle);
                Enter = Marshal.GetDelegateForFunctionPointer<Handler_CallEnter>(em.CallEnter);
                Leave = Marshal.GetDelegateForFunctionPointer<Handler_CallLeave>(em.CallLeave);
                Error = Marshal.GetDelegateForFunctionPointer<Handler_RaiseError>(em.RaiseError);
                // The handler copies At and HitBP at the moment of the pause, before the test
                // resumes and HitBP is cleared.
                Sim.SimulatePaused += (s, e) => Pauses.Add((At, Sim.HitBP));
            }

            public (int At, ISimulateBreakpoint Bp) NextPause()
            {
                // Fails after five seconds without a pause, so a missed pause doesn't hang the
                // test.
                Assert.True(Pauses.TryTake(out var pause, 5000), "no pause");
                return pause;
            }

            public void Finish(Task run)
            {
                // The run must end within five seconds and no pause may be left untaken, so an
                // extra pause fails the test.
                Assert.True(run.Wait(5000), "the program did not finish");
                Assert.Empty(Pauses);
            }
        }

        [Fact]
        public void Breakpoints_PauseOnActiveUnits_AfterSkipCountHitsAreLetThrough()
        {
            var p = new Program();
            // Over three scans unit 7 is hit three times; with SkipCount 1 only the hit in scan 1
            // pauses. Unit 8's inactive breakpoint never pauses.
            var bp7 = new SimulateBreakpoint(Unit(7)) { SkipCount = 1 };
            var bp8 = new SimulateBreakpoint(Unit(8)) { IsActive = false };
            p.Sim.BreakpointAdd(bp7);
            p.Sim.BreakpointAdd(bp8);
            var run = Task.Run(() =>
            {
                for (int scan = 0; scan < 3; scan++)
                {
                    p.At = scan;
                    p.BP(7);
                    p.BP(8);
                }
            });

            var pause = p.NextPause();
            Assert.Equal(1, pause.At);
            Assert.Same(bp7, pause.Bp);
            Assert.Equal(7, p.Sim.NowBP);
            Assert.True(bp7.IsHit);
            p.Sim.Resume();
            p.Finish(run);
            // After Resume and the last scan the host holds no hit breakpoint, and bp8 was never
            // marked hit.
            Assert.Null(p.Sim.HitBP);
            Assert.False(bp8.IsHit);
        }

        /// <summary>
        /// Each row gives the condition, the unit's result in each scan, and the scans expected to
        /// pause. RisingEdge pauses at the rises in scans 1 and 4, FallingEdge at the falls in 1
        /// and 4, On wherever the result is 1, and Edge at either change, 1 and 3.
        /// </summary>
        [Theory]
        [InlineData(Enum_BreakpointCondition.RisingEdge, new[] { 0, 1, 1, 0, 1 }, new[] { 1, 4 })]
        [InlineData(Enum_BreakpointCondition.FallingEdge, new[] { 1, 0, 0, 1, 0 }, new[] { 1, 4 })]
        [InlineData(Enum_BreakpointCondition.On, new[] { 0, 1, 1, 0 }, new[] { 1, 2 })]
        [InlineData(Enum_BreakpointCondition.Edge, new[] { 0, 1, 1, 0 }, new[] { 1, 3 })]
        public void ConditionalBreakpoint_PausesWhenTheUnitsResultMeetsIt(Enum_BreakpointCondition cond, int[] results, int[] expected)
        {
            var p = new Program();
            var bp = new SimulateBreakpoint(Unit(3));
            // Uses the breakpoint's own condition object of that kind when its CondList has one,
            // and a new one otherwise.
            bp.Cond = bp.CondList.FirstOrDefault(_c => _c.E == cond) ?? new BreakpointCondition(cond);
            p.Sim.BreakpointAdd(bp);
            var run = Task.Run(() =>
            {
                for (int i = 0; i < results.Length; i++)
                {
                    p.At = i;
                    p.BP(3);
                    // The unit's result for this scan is reported after its breakpoint call, and
                    // the pause depends on that result.
                    p.CP(3, results[i]);
                }
            });

            foreach (int at in expected)
            {
                var pause = p.NextPause();
                Assert.Equal(at, pause.At);
                Assert.Same(bp, pause.Bp);
                p.Sim.Resume();
            }
            p.Finish(run);
        }

        [Fact]
        public void Steps_EnterStepOverAndOutOfRoutines_AndRunToAUnit()
        {
            var p = new Program();
            // Stepping is asked for before the program starts, so its first unit pauses.
            p.Sim.StepEnter();
            var run = Task.Run(() =>
            {
                p.Enter();
                // Units 1 and 2 run at the outer level, 10 and 11 inside a nested routine, 3 back
                // outside, 20 and 21 inside a second routine, then 4, 5 and 6.
                foreach (int id in new[] { 1, 2 }) { p.At = id; p.BP(id); }
                p.Enter();
                foreach (int id in new[] { 10, 11 }) { p.At = id; p.BP(id); }
                p.Leave();
                p.At = 3; p.BP(3);
                p.Enter();
                foreach (int id in new[] { 20, 21 }) { p.At = id; p.BP(id); }
                p.Leave();
                foreach (int id in new[] { 4, 5, 6 }) { p.At = id; p.BP(id); }
                p.Leave();
            });

            Assert.Equal(1, p.NextPause().At);
            // Once the step has paused, Action reads None.
            Assert.Equal(Enum_SimulateAction.None, p.Sim.Action.E);
            p.Sim.StepFace();
            Assert.Equal(2, p.NextPause().At);
            // StepFace from 2 runs the nested routine's units 10 and 11 without pausing and stops
            // at 3.
            p.Sim.StepFace();
            Assert.Equal(3, p.NextPause().At);
            p.Sim.StepEnter();
            Assert.Equal(20, p.NextPause().At);
            // JumpOut from 20 does not release the pause on its own. After Resume the run leaves
            // the routine and pauses at 4, the first unit after it.
            p.Sim.JumpOut();
            Assert.False(p.Pauses.TryTake(out _, 300), "JumpOut let the pause go");
            p.Sim.Resume();
            Assert.Equal(4, p.NextPause().At);
            // JumpTo(6) followed by Resume runs past 5 and pauses at 6 with no breakpoint
            // involved.
            p.Sim.JumpTo(6);
            p.Sim.Resume();
            var last = p.NextPause();
            Assert.Equal(6, last.At);
            Assert.Null(last.Bp);
            p.Sim.Resume();
            p.Finish(run);
        }

        [Fact]
        public void RaiseError_PausesWithTheErrorId()
        {
            var p = new Program();
            var run = Task.Run(() =>
            {
                p.At = 5;
                // RaiseError pauses the run at the current unit, and the id passed in is then
                // readable from ErrorId.
                p.Error(123);
            });

            Assert.Equal(5, p.NextPause().At);
            Assert.Equal(123, p.Sim.ErrorId);
            p.Sim.Resume();
            p.Finish(run);
        }
    }
}
