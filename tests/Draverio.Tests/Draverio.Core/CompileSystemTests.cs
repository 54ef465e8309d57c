/*
 * Checks how CompileSystem's worker handles a tool that cannot start. Each task points its
 * executable inside a new random temporary directory, so Process.Start throws. The test drops
 * Start events and queues every other event in a BlockingCollection, so it can wait on the worker
 * thread with a timeout. Both tasks must end as Failed with a non-empty error log, and the worker
 * must still be alive afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Draverio.Common;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Devices;
using Draverio.Core.Compile;
using Xunit;

namespace Draverio.Tests.DraverioCore
{
    /// <summary>
    /// The compile system's worker runs the queued tool runs and reports each through its Event.
    /// </summary>
    public class CompileSystemTests
    {
        /// <summary>
        /// A tool run whose program is not installed: Process.Start throws as GccTask's does.
        /// </summary>
        class MissingToolTask : IGccTask
        {
            public IProject Pro => null;
            public IDevice Dev => null;
            /// <summary>
            /// The GUID directory is created nowhere, so the program path cannot exist.
            /// </summary>
            public string ExecuteFile { get; set; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "arm-none-eabi-gcc");
            public bool ToKill => false;
            public bool IsCritical { get; set; }
            public object Tag { get; set; }
            public IList<string> SourceFiles { get; } = new List<string>();
            public IList<string> TargetFiles { get; } = new List<string>();
            public int Count => 0;
            public IGccArg this[int id] => null;
            public string Execute()
            {
                // Process.Start throws here, so WaitForExit and the return below are never
                // reached.
                Process.Start(new ProcessStartInfo(ExecuteFile) { UseShellExecute = false }).WaitForExit();
                return string.Empty;
            }
            public void Kill() { }
            public void AddArg(IGccArg arg) { }
            public IList<IGccResult> GetResults(string errorlog) => new List<IGccResult>();
        }

        [Fact]
        public void AToolThatCannotStartFailsThroughTheEventAndTheWorkerGoesOn()
        {
            // Only the link task is critical, which puts it on the serial path.
            var link = new MissingToolTask { IsCritical = true };
            var parallel = new MissingToolTask();
            // Each task names its own target file, derived from its random path.
            link.TargetFiles.Add(link.ExecuteFile + ".elf");
            parallel.TargetFiles.Add(parallel.ExecuteFile + ".o");
            // Event is raised on the worker thread, so a thread-safe collection carries the
            // results back to the test.
            var ends = new BlockingCollection<GccTaskEventArgs>();
            var cpl = new CompileSystem();
            cpl.Event += (s, e) => { if (e.Action != Enum_GccTaskAction.Start) ends.Add(e); };
            cpl.Add(link);
            cpl.Add(parallel);
            cpl.Start();
            try
            {
                // The critical task runs alone on the serial path, the other on the parallel one.
                Assert.True(ends.TryTake(out var first, 10000));
                Assert.True(ends.TryTake(out var second, 10000));
                // The ordering check relies on the critical task's end event arriving before the
                // parallel one's.
                Assert.Same(link, first.Task);
                Assert.Same(parallel, second.Task);
                Assert.All(new[] { first, second }, e =>
                {
                    Assert.Equal(Enum_GccTaskAction.Failed, e.Action);
                    Assert.False(string.IsNullOrEmpty(e.ErrorLog));
                });
                // The worker keeps running after both failures, instead of stopping on the first
                // exception.
                Assert.True(cpl.IsAlive);
            }
            finally
            {
                // Abort runs in finally so the worker does not outlive the test when an assertion
                // fails.
                cpl.Abort();
            }
        }
    }
}
