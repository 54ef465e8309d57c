using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Draverio.Comm;
using Draverio.Common.Comm;
using Draverio.Simulate;
using Xunit;

namespace Draverio.Tests.Simulate
{
    /// <summary>
    /// The monitor over a running simulation: the comm system's Simulate way, whose core MainCore
    /// makes the simulation, carries the monitor's read frames to the program's memory, and each
    /// time the line's queue runs empty (Paused) the monitor queues its next reads.
    /// </summary>
    public class SimulateMonitorTests
    {
        /// <summary>
        /// The runtime as GenerateSource writes it (the memory sizes in front of simulib.h); its
        /// build path lies beside the Windows program, so the test writes the files itself.
        /// </summary>
        class Runtime : SimulateSystem
        {
            public static string Template(string name)
            {
                using (var r = new StreamReader(typeof(SimulateSystem).Assembly.GetManifestResourceStream("Draverio.Simulate.Templates." + name)))
                    return r.ReadToEnd();
            }

            public static string Header()
            {
                var sb = new StringBuilder();
                foreach (var block in MemoryBlocks) sb.AppendLine($"#define SIMU_COUNT_{block.Name} {block.Count}");
                return sb + Template("simulib.h");
            }
        }

        /// <summary>
        /// The runtime with a program that sets D100 and M17, built as the program's tcc step builds it.
        /// </summary>
        static string BuildLibrary()
        {
            string dir = Path.Combine(Path.GetTempPath(), "simu_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "simulib.h"), Runtime.Header());
            foreach (var name in new[] { "simuc.h", "simuf.h", "simulibcs.h", "simulib.c" })
                File.WriteAllText(Path.Combine(dir, name), Runtime.Template(name));
            File.WriteAllText(Path.Combine(dir, "simuc_main.c"),
                "#include \"simulib.h\"\nvoid ClearEdge(void) { }\nvoid RunLadder(void) { ctx.DWord[100] = 1234; ctx.MBit[17] = 1; }\n");
            string lib = Path.Combine(dir, "simu.so");
            var gcc = Process.Start(new ProcessStartInfo("gcc", $"-shared -fPIC -w -o \"{lib}\" -I\"{dir}\" \"{dir}/simulib.c\" \"{dir}/simuc_main.c\"")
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
        /// The monitor's read frame of one value as 035's ReadPackage writes it (station, 0xFE, one
        /// segment: the area's code, one value, the index low byte first, CRC), with its reply kept
        /// as it came: the package's own segments read the project's value system (App.VS), which
        /// loads WPF, so the test writes the same bytes.
        /// </summary>
        class MonitorFrame : ICommPackage
        {
            public byte[] Reply;
            public byte Code, Index;

            public ICommSystem Com { get; set; }
            public bool IsNeedToWrite { get { return true; } }
            public bool IsNeedToRead { get { return true; } }
            public int LastAvailableReadSize { get { return 9; } }

            public ICommError Write(byte[] data, int start, int count, out int nwrite)
            {
                var frame = new byte[] { 1, 0xFE, 1, Code, 1, Index, 0 };
                Array.Copy(frame, 0, data, start, frame.Length);
                CRC16.WriteCRC(data, start, frame.Length, data, start + frame.Length);
                nwrite = frame.Length + 2;
                return null;
            }

            public ICommError Read(byte[] data, int start, int count)
            {
                if (count < 9) return new CommError(Enum_CommError.Pack_Length_Error);
                Reply = data.Skip(start).Take(count).ToArray();
                return null;
            }
        }

        [Theory]
        // D100 (0x11); MWord 1 (0x10), a further area: M16 to M31 from the low bit, of which M17 is set.
        [InlineData(0x11, 100, 0x04, 0xD2)]
        [InlineData(0x10, 1, 0x00, 0x02)]
        public void The_monitor_reads_the_programs_value_over_the_simulation_way(byte code, byte index, byte high, byte low)
        {
            var sim = new SimulateSystem { DllPath = BuildLibrary() };
            var com = new CommSystem();
            var way = com.Ways.Single(_way => _way.E == Enum_CommWay.Simulate);
            way.Core = sim;
            com.Way = way;

            var frame = new MonitorFrame { Code = code, Index = index };
            int reads = 0;
            var read = new ManualResetEventSlim();
            com.Event += (sender, e) =>
            {
                // The first reads may come before the program's first scan.
                if (e.E == Enum_CommActionEvent.ActionSuc && e.Action.Package == frame && ++reads > 1 && frame.Reply[5] == high && frame.Reply[6] == low) read.Set();
            };
            // The runner's part: a read each time the queue has run empty.
            com.Paused += (sender, e) => { if (com.Count == 0 && !read.IsSet) com.Add(new CommAction(frame)); };

            sim.Start();
            try
            {
                com.Start();
                Assert.True(com.IsAlive);
                Assert.True(read.Wait(10000), $"{reads} reads");
            }
            finally
            {
                com.Abort();
                sim.Abort();
            }
            // station, 0xFE, one segment: the code, one value, the value high byte first, CRC.
            Assert.Equal(new byte[] { 1, 0xFE, 1, code, 1, high, low }, frame.Reply.Take(7));
        }
    }
}
