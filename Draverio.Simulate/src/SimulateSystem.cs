using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Draverio.Common.Properties;
using Draverio.Common.Simulate;
using Draverio.Common.Simulate.Breakpoints;
using Draverio.Common.Threads;
using Draverio.Simulate.Breakpoints;
using Draverio.Simulate.Contexts;

namespace Draverio.Simulate
{
    /// <summary>
    /// The simulation host. GenerateSource writes the simulation runtime (Templates/) into
    /// BuildPath beside the project's generated simulation source; GenerateDll builds them into a
    /// DLL with the bundled tcc; Start loads it, hands it the methods of em and runs the program on
    /// the worker: ClearEdge once, then RunLadder every cycle. The program calls back before each
    /// unit (BPCycle: stepping and breakpoints pause it there), with each unit's result (CPCycle:
    /// conditional breakpoints), around each routine (CallEnter, CallLeave) and for its clock,
    /// RTC, errors and prints. A pause holds the worker inside the callback until Resume, a step
    /// or Abort.
    /// </summary>
    public unsafe partial class SimulateSystem : MThread, ISimulateSystem
    {
        private readonly SimulateFunctionExchange funcexch = new SimulateFunctionExchange();
        private readonly List<ISimulateBreakpoint> breakpoints = new List<ISimulateBreakpoint>();
        private readonly ManualResetEvent release = new ManualResetEvent(true);
        private readonly Stopwatch clock = new Stopwatch();
        private readonly object libsync = new object();

        // The delegates behind exports are kept here so that the collector never frees them while
        // the library holds their pointers.
        private readonly Handler_BPCycle bpcycle;
        private readonly Handler_CPCycle cpcycle;
        private readonly Handler_CallEnter callenter;
        private readonly Handler_CallLeave callleave;
        private readonly Handler_RTC_Info getrtc;
        private readonly Handler_RTC_Info setrtc;
        private readonly Handler_GetMs getms;
        private readonly Handler_RaiseError raiseerror;
        private readonly Handler_Print print;
        private readonly Handler_PrintI1 printi1;
        private readonly Handler_PrintI2 printi2;
        private readonly Handler_PrintI3 printi3;
        private readonly SimulateExportMethods exports;

        private string dllpath;
        private IntPtr library;
        private SimulateContext* ctx;
        private int* stacklimit;
        private Handler_ClearEdge clearedge;
        private Handler_RunLadder runladder;
        private bool cleared;
        private volatile bool stopping;

        private volatile ISimulateBreakpoint hitbp;
        private volatile ISimulateAction action = new SimulateAction();
        private volatile Enum_SimulateStatus status = Enum_SimulateStatus.Stop;
        private int actionlevel;
        private int calllevel;
        private int nowbp;
        private int errorid;
        private Exception errorexce;
        private CNCToolPipe cncpipe;

        public SimulateSystem() : base("仿真线程", true)
        {
            bpcycle = OnBPCycle;
            cpcycle = OnCPCycle;
            callenter = OnCallEnter;
            callleave = OnCallLeave;
            getrtc = RTC_Info.RTC_GetInfo;
            setrtc = RTC_Info.RTC_SetInfo;
            getms = OnGetMs;
            raiseerror = OnRaiseError;
            print = (format) => OnPrint(format);
            printi1 = (format, i0) => OnPrint(format, i0);
            printi2 = (format, i0, i1) => OnPrint(format, i0, i1);
            printi3 = (format, i0, i1, i2) => OnPrint(format, i0, i1, i2);
            exports.BPCycle = Marshal.GetFunctionPointerForDelegate(bpcycle);
            exports.CPCycle = Marshal.GetFunctionPointerForDelegate(cpcycle);
            exports.CallEnter = Marshal.GetFunctionPointerForDelegate(callenter);
            exports.CallLeave = Marshal.GetFunctionPointerForDelegate(callleave);
            exports.GetRTC = Marshal.GetFunctionPointerForDelegate(getrtc);
            exports.SetRTC = Marshal.GetFunctionPointerForDelegate(setrtc);
            exports.GetMs = Marshal.GetFunctionPointerForDelegate(getms);
            exports.RaiseError = Marshal.GetFunctionPointerForDelegate(raiseerror);
            exports.Print = Marshal.GetFunctionPointerForDelegate(print);
            exports.PrintI1 = Marshal.GetFunctionPointerForDelegate(printi1);
            exports.PrintI2 = Marshal.GetFunctionPointerForDelegate(printi2);
            exports.PrintI3 = Marshal.GetFunctionPointerForDelegate(printi3);
        }

        #region Properties

        public ISimulateFunctionExchange FuncExch { get { return funcexch; } }

        /// <summary>
        /// simug\build beside the program; made when it is missing, since the callers write their
        /// files straight into it.
        /// </summary>
        public virtual string BuildPath
        {
            get
            {
                string path = string.Format("{0}\\simug\\build", Draverio.Common.App.Path);
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                return path;
            }
        }

        public string DllPath
        {
            get { return dllpath; }
            set { dllpath = value; IvProp(nameof(DllPath)); }
        }

        /// <summary>
        /// The methods this host hands to the simulation library (its em).
        /// </summary>
        public SimulateExportMethods ExportMethods { get { return exports; } }

        public ISimulateBreakpoint HitBP { get { return hitbp; } }

        /// <summary>
        /// The breakpoint id the program last passed (ctx.BPID).
        /// </summary>
        public int NowBP { get { return nowbp; } }

        /// <summary>
        /// 122: the calls went deeper than the program's stack limit; 123: a memory access out of
        /// range; 0 for none.
        /// </summary>
        public int ErrorId { get { return errorid; } }

        /// <summary>
        /// The exception a scan ended with, or null.
        /// </summary>
        public Exception ErrorExce { get { return errorexce; } }

        public int CallLevel { get { return IsAlive ? calllevel : 0; } }

        public ISimulateAction Action { get { return action; } }

        public Enum_SimulateStatus Status { get { return IsAlive ? status : Enum_SimulateStatus.Stop; } }

        public event EventHandler SimulatePaused;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region Building

        public IList<string> GenerateSource()
        {
            return new[] { "simulib.h", "simuc.h", "simuf.h", "simulibcs.h", "simulib.c" }.Select(GenerateFile).ToList();
        }

        /// <summary>
        /// The same runtime, with its master source (simulib.c) first.
        /// </summary>
        public IList<string> GenerateCodeSysSource()
        {
            return new[] { "simulib.c", "simulib.h", "simuc.h", "simuf.h", "simulibcs.h" }.Select(GenerateFile).ToList();
        }

        /// <summary>
        /// Writes one runtime file from the embedded template; simulib.h gets the sizes of the
        /// memory blocks in front of it.
        /// </summary>
        protected string GenerateFile(string name)
        {
            string file = string.Format("{0}\\{1}", BuildPath, name);
            using (var r = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream($"Draverio.Simulate.Templates.{name}")))
            using (var w = new StreamWriter(file, false))
            {
                if (name == "simulib.h")
                {
                    foreach (var block in MemoryBlocks)
                    {
                        w.WriteLine("#define SIMU_COUNT_{0} {1}", block.Name, block.Count);
                    }
                }
                w.Write(r.ReadToEnd());
            }
            return file;
        }

        public string GenerateDll(IEnumerable<string> sources, out string error)
        {
            return GenerateDll(sources, string.Format("{0}\\simu.dll", BuildPath), out error);
        }

        /// <summary>
        /// Runs Compiler\tcc\tcc beside the program; error gets what it printed. Returns null when
        /// it fails or leaves no DLL.
        /// </summary>
        public string GenerateDll(IEnumerable<string> sources, string dllpath, out string error)
        {
            try
            {
                if (File.Exists(dllpath)) File.Delete(dllpath);
                var args = new StringBuilder();
                args.AppendFormat("-shared -o \"{0}\" -I\"{1}\"", dllpath, BuildPath);
                foreach (var source in sources)
                {
                    args.AppendFormat(" \"{0}\"", source);
                }
                using (var compiler = new Process())
                {
                    compiler.StartInfo.FileName = string.Format("{0}\\Compiler\\tcc\\tcc", Draverio.Common.App.Path);
                    compiler.StartInfo.Arguments = args.ToString();
                    compiler.StartInfo.CreateNoWindow = true;
                    compiler.StartInfo.UseShellExecute = false;
                    compiler.StartInfo.RedirectStandardOutput = true;
                    compiler.StartInfo.RedirectStandardError = true;
                    compiler.Start();
                    var output = compiler.StandardOutput.ReadToEndAsync();
                    error = compiler.StandardError.ReadToEnd() + output.Result;
                    compiler.WaitForExit();
                    if (compiler.ExitCode != 0 || !File.Exists(dllpath)) return null;
                }
                return dllpath;
            }
            catch (Exception e)
            {
                error = e.Message;
                return null;
            }
        }

        #endregion

        #region Running

        /// <summary>
        /// Loads DllPath and starts the scans; throws while a simulation runs or its library is
        /// still loaded, and when the library cannot be loaded.
        /// </summary>
        public override void Start()
        {
            if (IsAlive || library != IntPtr.Zero) throw new InvalidOperationException(Resources.MC_Simulate_Another_Running);
            if (string.IsNullOrEmpty(dllpath)) throw new InvalidOperationException(Resources.MC_Simulate_Error);
            Load();
            stopping = false;
            cleared = false;
            errorid = 0;
            errorexce = null;
            calllevel = 0;
            nowbp = 0;
            hitbp = null;
            action = new SimulateAction();
            release.Set();
            status = Enum_SimulateStatus.Run;
            RTC_Info.RTC_Init();
            clock.Restart();
            base.Start();
            IvProp(nameof(Status));
        }

        /// <summary>
        /// Asks the program to stop (ctx.IsForceStop), lets a pause go and ends the worker; the
        /// library is freed when the worker ends.
        /// </summary>
        public override void Abort()
        {
            lock (libsync)
            {
                stopping = true;
                if (ctx != null) ctx->IsForceStop = 1;
            }
            release.Set();
            base.Abort();
        }

        protected override void Handle()
        {
            try
            {
                if (!cleared)
                {
                    cleared = true;
                    clearedge();
                }
                runladder();
                ctx->BPTick++;
            }
            catch (Exception e)
            {
                errorexce = e;
                Hold(null);
            }
        }

        protected override void After()
        {
            base.After();
            clock.Stop();
            Unload();
            status = Enum_SimulateStatus.Stop;
            hitbp = null;
            action = new SimulateAction();
            IvProp(nameof(Status));
        }

        /// <summary>
        /// Loads the library, lets SimuInit set up its context and entry table, writes em and
        /// takes the entry functions from im.
        /// </summary>
        protected void Load()
        {
            lock (libsync)
            {
                library = NativeLibrary.Load(dllpath);
                try
                {
                    ((delegate* unmanaged[Cdecl]<void>)NativeLibrary.GetExport(library, "SimuInit"))();
                    ctx = (SimulateContext*)NativeLibrary.GetExport(library, "ctx");
                    stacklimit = (int*)NativeLibrary.GetExport(library, "_stacklimit");
                    Marshal.StructureToPtr(exports, NativeLibrary.GetExport(library, "em"), false);
                    var im = Marshal.PtrToStructure<SimulateImportMethods>(NativeLibrary.GetExport(library, "im"));
                    clearedge = Marshal.GetDelegateForFunctionPointer<Handler_ClearEdge>(im.ClearEdge);
                    runladder = Marshal.GetDelegateForFunctionPointer<Handler_RunLadder>(im.RunLadder);
                }
                catch
                {
                    Unload();
                    throw;
                }
            }
        }

        protected void Unload()
        {
            lock (libsync)
            {
                ctx = null;
                stacklimit = null;
                clearedge = null;
                runladder = null;
                if (library != IntPtr.Zero) NativeLibrary.Free(library);
                library = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Pauses the worker where it is: reports the pause, stops the clock the program reads and
        /// waits until Resume, a step or Abort lets it go.
        /// </summary>
        protected void Hold(ISimulateBreakpoint bp)
        {
            release.Reset();
            if (stopping) return;
            hitbp = bp;
            status = Enum_SimulateStatus.Pause;
            clock.Stop();
            IvProp(nameof(Status));
            IvProp(nameof(HitBP));
            SimulatePaused?.Invoke(this, EventArgs.Empty);
            release.WaitOne();
            hitbp = null;
            status = Enum_SimulateStatus.Run;
            clock.Start();
            IvProp(nameof(Status));
            IvProp(nameof(HitBP));
        }

        public void Resume()
        {
            release.Set();
        }

        /// <summary>
        /// Pauses at the next unit, inside a called routine too.
        /// </summary>
        public void StepEnter()
        {
            SetAction(Enum_SimulateAction.StepEnter, 0);
            release.Set();
        }

        /// <summary>
        /// Pauses at the next unit of this call level or an outer one, so a called routine runs
        /// through.
        /// </summary>
        public void StepFace()
        {
            SetAction(Enum_SimulateAction.StepFace, 0);
            release.Set();
        }

        /// <summary>
        /// Pauses at the first unit after the current routine returns; a pause goes on until
        /// Resume.
        /// </summary>
        public void JumpOut()
        {
            SetAction(Enum_SimulateAction.JumpOut, 0);
        }

        /// <summary>
        /// Pauses at unit bpid; a pause goes on until Resume.
        /// </summary>
        public void JumpTo(int bpid)
        {
            SetAction(Enum_SimulateAction.JumpTo, bpid);
        }

        protected void SetAction(Enum_SimulateAction e, int a)
        {
            actionlevel = calllevel;
            action = new SimulateAction(e, a);
            IvProp(nameof(Action));
        }

        #endregion

        #region Breakpoints

        public void BreakpointClear()
        {
            lock (breakpoints) breakpoints.Clear();
        }

        public void BreakpointAdd(ISimulateBreakpoint bp)
        {
            lock (breakpoints) breakpoints.Add(bp);
        }

        public void BreakpointRemove(ISimulateBreakpoint bp)
        {
            lock (breakpoints) breakpoints.Remove(bp);
        }

        /// <summary>
        /// The breakpoint on unit id; only SimulateBreakpoint keeps the edge and skip state the
        /// rules need.
        /// </summary>
        protected SimulateBreakpoint FindBreakpoint(int id)
        {
            lock (breakpoints) return breakpoints.OfType<SimulateBreakpoint>().FirstOrDefault(_bp => _bp.BPID == id);
        }

        /// <summary>
        /// Marks the breakpoint hit or not (IsHit ignores the skip count); a hit pauses only after
        /// SkipCount hits have been let through, and then the count starts again.
        /// </summary>
        protected bool PassBreakpoint(SimulateBreakpoint bp, bool met)
        {
            bp.IsHit = met;
            if (!met) return false;
            if (bp.SkipValue < bp.SkipCount)
            {
                bp.SkipValue++;
                return false;
            }
            bp.SkipValue = 0;
            return true;
        }

        #endregion

        #region The program's calls (em)

        /// <summary>
        /// Before unit id runs: a pending step or jump that is due pauses here, else an active
        /// breakpoint without condition does.
        /// </summary>
        protected void OnBPCycle(int id)
        {
            nowbp = id;
            if (stopping) return;
            var act = action;
            bool due;
            switch (act.E)
            {
                case Enum_SimulateAction.StepEnter: due = true; break;
                case Enum_SimulateAction.StepFace: due = calllevel <= actionlevel; break;
                case Enum_SimulateAction.JumpOut: due = calllevel < actionlevel; break;
                case Enum_SimulateAction.JumpTo: due = id == act.A; break;
                default: due = false; break;
            }
            if (due)
            {
                action = new SimulateAction();
                IvProp(nameof(Action));
                Hold(null);
                return;
            }
            var bp = FindBreakpoint(id);
            if (bp == null || !bp.IsActive || (bp.Cond?.E ?? Enum_BreakpointCondition.None) != Enum_BreakpointCondition.None) return;
            if (PassBreakpoint(bp, true)) Hold(bp);
        }

        /// <summary>
        /// After unit id ran with result en: an active breakpoint with a condition pauses when en
        /// meets it, the edges measured against the unit's result at its last run.
        /// </summary>
        protected void OnCPCycle(int id, int en)
        {
            if (stopping) return;
            var bp = FindBreakpoint(id);
            if (bp == null) return;
            bool now = en != 0, last = bp.LastEn;
            bp.LastEn = now;
            if (!bp.IsActive) return;
            bool met;
            switch (bp.Cond?.E ?? Enum_BreakpointCondition.None)
            {
                case Enum_BreakpointCondition.On: met = now; break;
                case Enum_BreakpointCondition.Off: met = !now; break;
                case Enum_BreakpointCondition.RisingEdge: met = now && !last; break;
                case Enum_BreakpointCondition.FallingEdge: met = !now && last; break;
                case Enum_BreakpointCondition.Edge: met = now != last; break;
                default: return;
            }
            if (PassBreakpoint(bp, met)) Hold(bp);
        }

        protected void OnCallEnter()
        {
            calllevel++;
            int* limit = stacklimit;
            if (limit != null && *limit > 0 && calllevel > *limit) OnRaiseError(122);
        }

        protected void OnCallLeave()
        {
            if (calllevel > 0) calllevel--;
        }

        protected int OnGetMs()
        {
            return (int)clock.ElapsedMilliseconds;
        }

        /// <summary>
        /// Records the error and pauses, so that the program shows where it happened.
        /// </summary>
        protected void OnRaiseError(int error)
        {
            errorid = error;
            IvProp(nameof(ErrorId));
            Hold(null);
        }

        /// <summary>
        /// Writes a printf line of the program to the log: %d %i %u %x %X %c take the arguments in
        /// turn, %% is a percent sign; flags and widths are read over.
        /// </summary>
        protected void OnPrint(IntPtr format, params int[] args)
        {
            string text = Marshal.PtrToStringAnsi(format) ?? string.Empty;
            var sb = new StringBuilder();
            int ai = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '%')
                {
                    sb.Append(text[i]);
                    continue;
                }
                int j = i + 1;
                while (j < text.Length && "-+ #0123456789.l".IndexOf(text[j]) >= 0) j++;
                if (j >= text.Length)
                {
                    sb.Append(text, i, text.Length - i);
                    break;
                }
                int v = ai < args.Length ? args[ai] : 0;
                switch (text[j])
                {
                    case '%': sb.Append('%'); break;
                    case 'd': case 'i': sb.Append(v); ai++; break;
                    case 'u': sb.Append((uint)v); ai++; break;
                    case 'x': sb.Append(((uint)v).ToString("x")); ai++; break;
                    case 'X': sb.Append(((uint)v).ToString("X")); ai++; break;
                    case 'c': sb.Append((char)v); ai++; break;
                    default: sb.Append(text, i, j - i + 1); break;
                }
                i = j;
            }
            Draverio.Common.App.Log?.WriteLine(sb.ToString());
        }

        #endregion

        #region Others

        /// <summary>
        /// The bytes of each memory block of the simulation library, by its name.
        /// </summary>
        public IDictionary<string, uint> GetMemoryEntries()
        {
            return MemoryBlocks.ToDictionary(_block => _block.Name, _block => (uint)(_block.Count * _block.Size));
        }

        public void InstallCNCPipe(CNCToolPipe newpipe)
        {
            cncpipe = newpipe;
        }

        public void UninstallCNCPipe()
        {
            cncpipe = null;
        }

        #endregion
    }
}
