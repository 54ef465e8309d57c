/*
 * Detects which expansion modules and plugins are attached to a PLC by sending a sequence of
 * packages through an asynchronous comm queue, then pairs what was found with a project's
 * configured expansion units. Execute resets the per-run state. If no PLC status is known yet, it
 * queues a comm test, and OnComEvent resumes the sequence when that test succeeds. The sequence
 * is: status, an optional switch to stop, plugin, CAN-node or expansion-count queries, message
 * queries, and an optional switch back to run. Each success that leaves the comm queue empty ends
 * the batch: _GatherResults turns the raw packages into result lists and Completed or Failed is
 * raised. Analyze then builds a report whose layout depends on the device's plugin and CAN
 * capabilities and on the flag set through ExecuteEx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Comm;
using Draverio.Comm.Commands;
using Draverio.Comm.Commands.Expansions;
using Draverio.Core.Params;
using Draverio.Core.Programs.Devices;

namespace Draverio
{
    public class ExpansionDetector : IExpansionDetector
    {
        /// <summary>
        /// True from Execute until the sequence ends in success or failure. OnComEvent and both
        /// continuation steps return immediately while it is false, so traffic from other users of
        /// the shared comm system cannot advance a detection that is not running.
        /// </summary>
        private bool isactive;
        private ICommSystem com;
        /// <summary>
        /// Result of the comm test, which gives the run status and device code. Execute keeps it
        /// across runs and only queries again when it is null, so setting PlcInfo beforehand skips
        /// the test.
        /// </summary>
        private CommTestPackage plcinfo;
        /// <summary>
        /// Holds the largest expansion count reported by the three count queries; Execute clears it
        /// to null on each run.
        /// </summary>
        private ExpansionNumberPackage numinfo;
        /// <summary>
        /// Message packages stored at their PackageIndex, with null gaps for indices that got no
        /// answer.
        /// </summary>
        private List<ExpansionMessagePackage> msginfos;
        private List<PluginMessagePackage> msginfo2s;
        /// <summary>
        /// Stays null until _GatherResults first runs, so DetectResult2 returns null before any
        /// detection has completed.
        /// </summary>
        private List<ExpansionDetectResult> detectresult;
        private List<ExpansionDetectResult> detectresult2;

        private Enum_ExpansionDetectError lasterror;
        /// <summary>
        /// Set only by ExecuteEx, so a plain Execute reuses whatever flag the last ExecuteEx left
        /// (no bits set by default).
        /// </summary>
        private Enum_ExpansionDetectFlag flag;
        /// <summary>
        /// Subscribes to the comm event for the detector's whole lifetime; the message lists stay
        /// null until Execute creates them.
        /// </summary>
        public ExpansionDetector(ICommSystem _com)
        {
            com = _com;
            isactive = false;
            detectresult = new List<ExpansionDetectResult>();
            plcinfo = null;
            com.Event += OnComEvent;
        }
        public bool IsActive => isactive;
        public ICommSystem Com => com;
        public CommTestPackage PlcInfo
        {
            get { return plcinfo; }
            set { plcinfo = value; }
        }
        /// <summary>
        /// The setter casts, so assigning any IPlcInfo that is not a CommTestPackage (other than
        /// null) throws InvalidCastException.
        /// </summary>
        IPlcInfo IExpansionDetector.PlcInfo { get => PlcInfo; set => PlcInfo = (CommTestPackage)value; }
        public ExpansionNumberPackage NumInfo
        {
            get { return numinfo; }
            set { numinfo = value; }
        }
        public IList<ExpansionMessagePackage> MsgInfos => msginfos;
        public IList<PluginMessagePackage> MsgInfo2s => msginfo2s;
        public IList<ExpansionDetectResult> DetectResult => detectresult;
        public IList<ExpansionDetectResult> DetectResult2 => detectresult2;
        public event EventHandler Failed;
        public event EventHandler Completed;
        public Enum_ExpansionDetectError LastError => lasterror;

        public Enum_ExpansionDetectFlag Flag => flag;

        /// <summary>
        /// Resets the per-run state. When the status is unknown it only queues a comm test and
        /// returns; the rest then runs from OnComEvent once the test succeeds.
        /// </summary>
        public void Execute()
        {
            isactive = true;
            numinfo = null;
            msginfos = new List<ExpansionMessagePackage>();
            msginfo2s = new List<PluginMessagePackage>();
            lasterror = Enum_ExpansionDetectError.Ok;
            if (plcinfo == null)
            {
                CommAction ca = new CommAction(new CommTestPackage());
                com.Add(ca);
                return;
            }
            _ExecuteAfterStatusDetermined();
        }
        public void ExecuteEx(Enum_ExpansionDetectFlag flag)
        {
            this.flag = flag;
            Execute();
        }
        /// <summary>
        /// If the PLC is running, it is switched to stop before querying and switched back to run
        /// afterwards. Plugin- or CAN-capable devices have known slots queried directly. Other
        /// devices first ask for an expansion count, and the rest continues in
        /// _ExecuteAfterNumberDetermined once the queue drains.
        /// </summary>
        protected void _ExecuteAfterStatusDetermined()
        {
            if (!isactive) { return; }
            if (plcinfo == null)
            {
                lasterror = Enum_ExpansionDetectError.CommunicationFailed;
                isactive = false;
                Failed?.Invoke(this, new EventArgs());
                return;
            }
            if (plcinfo.Status == Enum_RunStatus.Error)
            {
                lasterror = Enum_ExpansionDetectError.PlcUnavailable;
                isactive = false;
                Failed?.Invoke(this, new EventArgs());
                return;
            }
            // This local flag hides the field of the same name. It records whether anything was
            // queued, because without a queued package no comm event would ever arrive to finish
            // the run.
            bool flag = false;
            if (plcinfo.Status == Enum_RunStatus.Run)
            {
                CommAction ca1 = new CommAction(new SwitchStopPackage());
                com.Add(ca1);
                flag = true;
            }
            // An unknown device code gives null, which counts as neither capability and falls
            // through to the count-query path.
            IDevice plc = Device.Get(plcinfo.DeviceIdenCode);
            bool allow_plugins = plc?.AllowPlugins ?? false;
            allow_plugins &= ((this.flag & Enum_ExpansionDetectFlag.DontDetectPlugin) == 0);
            bool attach_can = plc?.AttachCANModule ?? false;
            attach_can &= ((this.flag & Enum_ExpansionDetectFlag.DontDetectModule) == 0);
            if (allow_plugins || attach_can)
            {
                if (allow_plugins)
                {
                    // Queries two plugin slots, indices 0 and 1.
                    for (int i = 0; i < 2; i++)
                    {
                        CommAction ca2 = new CommAction(new PluginMessagePackage() { PackageIndex = i });
                        com.Add(ca2);
                        flag = true;
                    }
                }
                if (attach_can)
                {
                    // CAN nodes come from the current project's configured units, with one query
                    // for each distinct NodeId among the used units. For example, used units with
                    // NodeIds 2, 2 and 5 produce queries for 2 and 5. With no project parameters,
                    // nothing is queued here.
                    IExModParams exmods = App.MC.Pro?.Para?.ExMods;
                    List<int> nodes = new List<int>();
                    if (exmods != null)
                    {
                        for (int i = 0; i < exmods.Count; i++)
                        {
                            IExModUnit unit = exmods[i];
                            if (unit.IsUsed && !nodes.Contains(unit.NodeId))
                            {
                                nodes.Add(unit.NodeId);
                            }
                        }
                        foreach (int j in nodes)
                        {
                            CommAction ca2 = new CommAction(new ExpansionMessagePackage() { PackageIndex = j });
                            com.Add(ca2);
                            flag = true;
                        }
                    }
                }
                
                // Queued after all queries so the PLC returns to run only once they have been
                // answered.
                if (plcinfo.Status == Enum_RunStatus.Run)
                {
                    CommAction ca2 = new CommAction(new SwitchRunPackage());
                    com.Add(ca2);
                    flag = true;
                }
                // Reached only when the PLC was not running and no query was queued, so the run
                // completes at once with empty results.
                if(!flag)
                {
                    isactive = false;
                    _GatherResults();
                    Completed?.Invoke(this, new EventArgs());
                }
            }
            else
            {
                // Sends three identical count queries. OnComEvent keeps the largest count
                // reported, so one low reading does not shrink the detection.
                for (int i = 0; i < 3; i++)
                {
                    CommAction ca2 = new CommAction(new ExpansionNumberPackage());
                    com.Add(ca2);
                }
            }
        }
        /// <summary>
        /// Runs once the count queries have drained the queue. It queues one message query per
        /// reported expansion, at indices 0 to n-1. A missing count is recorded as an error, but
        /// the sequence continues so that a running PLC is still switched back to run.
        /// </summary>
        protected void _ExecuteAfterNumberDetermined()
        {
            if (!isactive) { return; }
            if (numinfo == null)
            {
                lasterror = Enum_ExpansionDetectError.CommunicationFailed;
            }
            else
            {
                for (int i = 0; i < numinfo.ExpansionNumber; i++)
                {
                    CommAction ca = new CommAction(new ExpansionMessagePackage() { PackageIndex = i });
                    com.Add(ca);
                }
            }
            // When a run switch is queued, its success event finishes the run and reports the
            // recorded error, so this method stops here.
            if (plcinfo.Status == Enum_RunStatus.Run)
            {
                CommAction ca = new CommAction(new SwitchRunPackage());
                com.Add(ca);
                return;
            }
            // Finishes the run here only if no message query was queued; otherwise the last
            // message event finishes it.
            if (numinfo == null || numinfo.ExpansionNumber == 0)
            {
                isactive = false;
                _GatherResults();
                if (lasterror == Enum_ExpansionDetectError.Ok)
                {
                    Completed?.Invoke(this, new EventArgs());
                }
                else
                {
                    Failed?.Invoke(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Null gaps in msginfos become results with Index -1, null Type, Version 0 and an empty
        /// BarCode, so a result's list position still equals its PackageIndex. Plugin results whose
        /// type is not recognized are dropped, so their positions no longer match slots and Analyze
        /// looks them up by Index.
        /// </summary>
        protected void _GatherResults()
        {
            detectresult = (from msginfo in msginfos
                           select new ExpansionDetectResult()
                           {
                               Index = msginfo?.PackageIndex ?? -1,
                               Type = msginfo != null ? ExModUnitType.Get(msginfo.EnumType) : null,
                               Version = msginfo?.Version ?? 0,
                               BarCode = msginfo?.BarCode ?? string.Empty
                           }).ToList();
            detectresult2 = (from msginfo in msginfo2s
                            select new ExpansionDetectResult()
                                {
                                    Index = msginfo?.PackageIndex ?? -1,
                                    Type = msginfo != null ? ExModUnitType.GetPluginType(msginfo.EnumType) : null,
                                    Version = msginfo?.Version ?? 0,
                                    BarCode = msginfo?.BarCode ?? string.Empty
                                }).Where((result) => result.Type != null).ToList();
        }
        /// <summary>
        /// Copies the project's device into the parameters so the first report pair compares the
        /// configured device with the detected one.
        /// </summary>
        public ExpansionDetectReport Analyze(IProject project)
        {
            if (project == null) { return null; }
            project.Para.NewDevice = project.Device;
            return Analyze(project.Para);
        }
        /// <summary>
        /// Returns null when there are no parameters, no known status, or a device with neither
        /// capability and no expansion count. It derives the capabilities the same way detection
        /// did, so it should run with the same flag.
        /// </summary>
        public ExpansionDetectReport Analyze(IProjectParams para)
        {
            if (para == null) { return null; }
            if (plcinfo == null) { return null; }
            IDevice plc = Device.Get(plcinfo.DeviceIdenCode);
            bool allow_plugins = plc?.AllowPlugins ?? false;
            allow_plugins &= ((this.flag & Enum_ExpansionDetectFlag.DontDetectPlugin) == 0);
            bool attach_can = plc?.AttachCANModule ?? false;
            attach_can &= ((this.flag & Enum_ExpansionDetectFlag.DontDetectModule) == 0);
            // Starting count used only when the device attaches no CAN modules; the trim loop
            // below then considers at most that many configured units.
            int num = 8;
            int pings = 0;
            if (!allow_plugins && !attach_can && numinfo == null) { return null; }
            else if(allow_plugins && attach_can)
            {
                // A device with both capabilities gets a report with separate module and plugin
                // lists.
                ExpansionDetectReport2 report2 = new ExpansionDetectReport2();
                report2.DevicePair = new ExpansionPair(para.NewDevice, plc);
                num = para.ExMods.Count;
                // Trims trailing unused units: num ends as the index of the last used unit plus
                // one. For example, five units marked used, unused, used, unused, unused give num
                // 3; unused units between used ones are still paired.
                for (; num > 0; num--)
                {
                    IExModUnit unit = para.ExMods[num - 1];
                    if (unit != null && unit.IsUsed) { break; }
                }
                // In this branch the module count pair holds num on both sides.
                pings = num;
                report2.ModulePairs.Add(new ExpansionPair(num, pings));
                for (int i = 0; i < num; i++)
                {
                    IExModUnit unit = para.ExMods[i];
                    ExpansionDetectResult _result = null;
                    int nodeid = unit.NodeId;
                    // The result is looked up by NodeId, because each query was sent with the node
                    // id as its index. An id outside the result list pairs with null, meaning
                    // nothing was detected there.
                    if (nodeid >= 0 && nodeid < DetectResult.Count)
                    {
                        _result = DetectResult[nodeid];
                    }
                    ExpansionPair pair = new ExpansionPair(unit, _result);
                    pair.Index = i;
                    report2.ModulePairs.Add(pair);
                }
                // The plugin count pair compares configured used plugins with recognized detected
                // plugins.
                num = para.ExMods.Plugins.Count(_plugin => _plugin.IsUsed);
                pings = DetectResult2.Count();
                report2.PluginPairs.Add(new ExpansionPair(num, pings) { IsPlugin = true });
                // Always emits two plugin slots. A slot without a configured plugin gets a null
                // unit, and its result is matched by Index because unrecognized plugins were
                // filtered out.
                int count = 2;
                IList<IExModUnit> plugins = para.ExMods.Plugins.ToList();
                for (int i = 0; i < count; i++)
                {
                    IExModUnit unit = null;
                    ExpansionDetectResult _result = null;
                    if (i < plugins.Count) { unit = plugins[i]; }
                    _result = DetectResult2.FirstOrDefault((_result2) => _result2.Index == i);
                    ExpansionPair pair = new ExpansionPair(unit, _result);
                    pair.IsPlugin = true;
                    pair.Index = i;
                    report2.PluginPairs.Add(pair);
                }
                return report2;
            }
            ExpansionDetectReport report = new ExpansionDetectReport();
            // On the count-query path, the detected count comes from the largest reported
            // expansion number.
            if (numinfo != null) { pings = numinfo.ExpansionNumber; }
            bool flagMismatch = false;
            if (allow_plugins)
            {
                num = para.ExMods.Plugins.Count(_plugin => _plugin.IsUsed);
                pings = DetectResult2.Count();
                report.IsPlugins = true;
            }
            else
            {
                if (attach_can) { num = para.ExMods.Count; }
                // Same trailing-unused trim as in the combined branch.
                for (; num > 0; num--)
                {
                    IExModUnit unit = para.ExMods[num - 1];
                    if (unit != null && unit.IsUsed) { break; }
                }
            }
            if (allow_plugins)
            {
                report.Pairs.Add(new ExpansionPair(para.NewDevice, Device.Get(plcinfo.DeviceIdenCode)));
                report.Pairs.Add(new ExpansionPair(num, pings) { IsPlugin = true });
                int count = 2;
                IList<IExModUnit> plugins = para.ExMods.Plugins.ToList();
                for (int i = 0; i < count; i++)
                {
                    IExModUnit unit = null;
                    ExpansionDetectResult _result = null;
                    if (i < plugins.Count) { unit = plugins[i]; }
                    _result = DetectResult2.FirstOrDefault((_result2) => _result2.Index == i);
                    ExpansionPair pair = new ExpansionPair(unit, _result);
                    pair.IsPlugin = true;
                    pair.Index = i;
                    report.Pairs.Add(pair);
                }
            }
            else if(attach_can)
            {
                // CAN modules were queried per configured node, so the count pair shows the
                // trimmed configured count on both sides.
                pings = num;
                report.Pairs.Add(new ExpansionPair(para.NewDevice, plc));
                report.Pairs.Add(new ExpansionPair(num, pings));
                for (int i = 0; i < num; i++)
                {
                    IExModUnit unit = para.ExMods[i];
                    ExpansionDetectResult _result = null;
                    int nodeid = unit.NodeId;
                    if (nodeid >= 0 && nodeid < DetectResult.Count)
                    {
                        _result = DetectResult[nodeid];
                    }
                    ExpansionPair pair = new ExpansionPair(unit, _result);
                    pair.Index = i;
                    report.Pairs.Add(pair);
                }
            }
            else
            {
                // If the first detected slot is empty or of no type, it is treated as an offset:
                // the detected count drops by one and every result shifts down one place. For
                // example, an expansion number of 3 with slot 0 of type None gives pings 2, and
                // configured unit 0 is paired with DetectResult[1].
                if (DetectResult.Count() > 0)
                {
                    if (DetectResult[0] == null || DetectResult[0].Type == null || DetectResult[0].Type.E == Enum_IExModUnitType.None)
                    {
                        flagMismatch = true;
                        pings--;
                    }
                }
                report.Pairs.Add(new ExpansionPair(para.NewDevice, plc));
                report.Pairs.Add(new ExpansionPair(num, pings));
                // Loops to the larger count so that extra configured units or extra detected
                // modules still appear, paired with null on the missing side.
                int max = Math.Max(num, pings);
                for (int i = 0; i < max; i++)
                {
                    IExModUnit unit = null;
                    ExpansionDetectResult _result = null;
                    if (i < para.ExMods.Count) { unit = para.ExMods[i]; }
                    if (i + (flagMismatch ? 1 : 0) < DetectResult.Count()) { _result = DetectResult[i + (flagMismatch ? 1 : 0)]; }
                    ExpansionPair pair = new ExpansionPair(unit, _result);
                    pair.Index = i;
                    report.Pairs.Add(pair);
                }
            }
            
            return report;
        }
        /// <summary>
        /// Dispatches on the package type of the finished action. A success advances or finishes
        /// the sequence, and an empty comm queue after a success is taken as the end of the batch.
        /// A RetryFail cancels the remaining handling, stops the run, records an error specific to
        /// that package type and raises Failed.
        /// </summary>
        private void OnComEvent(object sender, CommActionEventArgs e)
        {
            if (!isactive) { return; }
            if (e.Action.Package is CommTestPackage ctp)
            {
                if (e.E == Enum_CommActionEvent.ActionSuc)
                {
                    plcinfo = ctp;
                    _ExecuteAfterStatusDetermined();
                }
                else if (e.E == Enum_CommActionEvent.RetryFail)
                {
                    e.Handle = Enum_CommEventHandle.Cancel;
                    isactive = false;
                    lasterror = Enum_ExpansionDetectError.CommunicationFailed;
                    Failed?.Invoke(this, new EventArgs());
                }
            }
            else if (e.Action.Package is ExpansionNumberPackage enp)
            {
                if (e.E == Enum_CommActionEvent.ActionSuc)
                {
                    // Keeps the package with the largest count, so the three answers 2, 3, 3 leave
                    // a count of 3.
                    if (numinfo == null || numinfo.ExpansionNumber < enp.ExpansionNumber) { numinfo = enp; }
                    // Moves on only once all queued count queries have been handled.
                    if (com.Count == 0)
                    {
                        _ExecuteAfterNumberDetermined();
                    }
                }
                else if(e.E == Enum_CommActionEvent.RetryFail)
                {
                    e.Handle = Enum_CommEventHandle.Cancel;
                    isactive = false;
                    lasterror = Enum_ExpansionDetectError.CannotGetExpansionMessage;
                    Failed?.Invoke(this, new EventArgs());
                }
            }
            else if (e.Action.Package is ExpansionMessagePackage)
            {
                ExpansionMessagePackage emp = e.Action.Package as ExpansionMessagePackage;
                if (e.E == Enum_CommActionEvent.ActionSuc)
                {
                    // Indices of 256 or more are dropped. Lower indices pad the list with nulls so
                    // that each package lands at its own index.
                    if (emp.PackageIndex < 256)
                    {
                        while (msginfos.Count() <= emp.PackageIndex)
                        {
                            msginfos.Add(null);
                        }
                        msginfos[emp.PackageIndex] = emp;
                    }
                    if (com.Count == 0)
                    {
                        isactive = false;
                        _GatherResults();
                        if (lasterror == Enum_ExpansionDetectError.Ok)
                        {
                            Completed?.Invoke(this, new EventArgs());
                        }
                        else { Failed?.Invoke(this, new EventArgs()); }
                    }
                }
                else if(e.E == Enum_CommActionEvent.RetryFail)
                {
                    e.Handle = Enum_CommEventHandle.Cancel;
                    isactive = false;
                    lasterror = Enum_ExpansionDetectError.CannotGetExpansionMessage;
                    Failed?.Invoke(this, new EventArgs());
                }
            }
            else if (e.Action.Package is PluginMessagePackage)
            {
                PluginMessagePackage pmp = e.Action.Package as PluginMessagePackage;
                if (e.E == Enum_CommActionEvent.ActionSuc)
                {
                    // Same index cap and null padding as for expansion messages, applied to the
                    // two plugin slots.
                    if (pmp.PackageIndex < 256)
                    {
                        while (msginfo2s.Count() <= pmp.PackageIndex)
                        {
                            msginfo2s.Add(null);
                        }
                        msginfo2s[pmp.PackageIndex] = pmp;
                    }
                    if (com.Count == 0)
                    {
                        isactive = false;
                        _GatherResults();
                        if (lasterror == Enum_ExpansionDetectError.Ok)
                        {
                            Completed?.Invoke(this, new EventArgs());
                        }
                        else { Failed?.Invoke(this, new EventArgs()); }
                    }
                }
                else if (e.E == Enum_CommActionEvent.RetryFail)
                {
                    e.Handle = Enum_CommEventHandle.Cancel;
                    isactive = false;
                    lasterror = Enum_ExpansionDetectError.CannotGetExpansionMessage;
                    Failed?.Invoke(this, new EventArgs());
                }
            }
            else if (e.Action.Package is SwitchStopPackage)
            {
                // Success is not handled, because the queries queued after the stop carry the
                // sequence forward.
                if (e.E == Enum_CommActionEvent.RetryFail)
                {
                    e.Handle = Enum_CommEventHandle.Cancel;
                    isactive = false;
                    lasterror = Enum_ExpansionDetectError.CannotSwitchStop;
                    Failed?.Invoke(this, new EventArgs());
                }
            }
            else if (e.Action.Package is SwitchRunPackage)
            {
                // The run switch is queued last, so its success normally empties the queue and
                // finishes the run, raising Failed if an error was recorded earlier.
                if (e.E == Enum_CommActionEvent.ActionSuc)
                {
                    if (com.Count == 0)
                    {
                        isactive = false;
                        _GatherResults();
                        if (lasterror == Enum_ExpansionDetectError.Ok)
                        {
                            Completed?.Invoke(this, new EventArgs());
                        }
                        else { Failed?.Invoke(this, new EventArgs()); }
                    }
                }
                else if(e.E == Enum_CommActionEvent.RetryFail)
                {
                    e.Handle = Enum_CommEventHandle.Cancel;
                    isactive = false;
                    lasterror = Enum_ExpansionDetectError.CannotSwitchRun;
                    Failed?.Invoke(this, new EventArgs());
                }
            }
        }
    }
}
