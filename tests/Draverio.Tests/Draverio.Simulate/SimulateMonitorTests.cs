using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Draverio.Comm;
using Draverio.Comm.Commands.Monitors;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Commands.Monitors;
using Draverio.Common.Mains.Monitor;
using Draverio.Simulate;
using Xunit;

namespace Draverio.Tests.Simulate
{
    /// <summary>
    /// The monitor over a running simulation: the comm system's Simulate way, whose core MainCore
    /// makes the simulation, carries the monitor's read frames (ReadPackage) to the program's
    /// memory. CommRunner, which queues the reads, is the IDE's and loads WPF, so the test queues
    /// them itself.
    /// </summary>
    public class SimulateMonitorTests
    {
        /// <summary>
        /// The simulation with its build folder in a folder of the test's; the program's lies
        /// beside the Windows program.
        /// </summary>
        class Runtime : SimulateSystem
        {
            public string Dir = Path.Combine(Path.GetTempPath(), "simu_" + Guid.NewGuid().ToString("N"));
            public override string BuildPath { get { return Dir; } }
        }

        /// <summary>
        /// The runtime as GenerateSource writes it, with a program that sets D100, built as
        /// the program's tcc step builds it.
        /// </summary>
        static string BuildLibrary(Runtime sim)
        {
            Directory.CreateDirectory(sim.Dir);
            foreach (string file in sim.GenerateSource())
            {
                // GenerateSource names its files with a Windows separator.
                string text = File.ReadAllText(file);
                File.Delete(file);
                File.WriteAllText(Path.Combine(sim.Dir, file.Substring(file.LastIndexOf('\\') + 1)), text);
            }
            File.WriteAllText(Path.Combine(sim.Dir, "simuc_main.c"),
                "#include \"simulib.h\"\nvoid ClearEdge(void) { }\nvoid RunLadder(void) { ctx.DWord[100] = 1234; }\n");
            string lib = Path.Combine(sim.Dir, "simu.so");
            var gcc = Process.Start(new ProcessStartInfo("gcc", $"-shared -fPIC -w -o \"{lib}\" -I\"{sim.Dir}\" \"{sim.Dir}/simulib.c\" \"{sim.Dir}/simuc_main.c\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
            });
            string error = gcc.StandardError.ReadToEnd();
            gcc.WaitForExit();
            Assert.True(gcc.ExitCode == 0, error);
            return lib;
        }

        /// <summary>
        /// The monitor's segment of one value (the area's code, one value, the index low byte
        /// first), which keeps its reply: MonitorSegment itself reads the project's value system
        /// (App.VS), which loads WPF.
        /// </summary>
        class Segment : IMonitorSegment
        {
            public byte[] Reply;
            public byte Code, Index;
            public IMonitorPackage Parent { get; set; }
            public IMonitorValueSegment ValueSegment { get { return null; } }
            public int SizeOfWrite { get { return 4; } }
            public int SizeOfRead { get { return 4; } }
            public void Dispose() { }

            public ICommError Write(byte[] data, int start, int count)
            {
                new byte[] { Code, 1, Index, 0 }.CopyTo(data, start);
                return null;
            }

            public ICommError Read(byte[] data, int start, int count)
            {
                Reply = data.Skip(start).Take(count).ToArray();
                return null;
            }
        }

        [Fact]
        public void The_monitor_reads_the_programs_value_over_the_simulation_way()
        {
            var sim = new Runtime();
            sim.DllPath = BuildLibrary(sim);
            var com = new CommSystem();
            var way = com.Ways.Single(_way => _way.E == Enum_CommWay.Simulate);
            way.Core = sim;
            com.Way = way;

            var replied = new AutoResetEvent(false);
            com.Event += (sender, e) => { if (e.E == Enum_CommActionEvent.ActionSuc) replied.Set(); };
            // D100 (the area's code 0x11), which holds 1234 (0x04D2).
            var segment = new Segment { Code = 0x11, Index = 100 };
            sim.Start();
            try
            {
                com.Start();
                Assert.True(com.IsAlive);
                // The first reads may come before the program's first scan.
                for (int i = 0; i < 50 && segment.Reply?[3] != 0xD2; i++)
                {
                    var read = new ReadPackage();
                    read.Segments.Add(segment);
                    com.Add(new CommAction(read));
                    Assert.True(replied.WaitOne(5000), "no reply");
                }
            }
            finally
            {
                com.Abort();
                sim.Abort();
                Directory.Delete(sim.Dir, true);
            }
            // The code, one value, the value high byte first.
            Assert.Equal(new byte[] { 0x11, 1, 0x04, 0xD2 }, segment.Reply);
        }
    }
}
