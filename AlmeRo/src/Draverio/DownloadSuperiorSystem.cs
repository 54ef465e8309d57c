/*
 * Keeps one download runner for each communication line it finds: USB-serial converters, native
 * serial ports, USB devices matching two fixed vendor/product ID pairs and, unless the D_SIM flag
 * is given, one Ethernet line. FindAll rebuilds that list. It reuses existing runners whose port
 * name or USB symbolic path is found again, and disposes old ones that are neither found again nor
 * plug-locked. Start sends enabled, free runners to the first target. The runners then call back
 * through IvSuccess, IvFail, IvTerminated and IvDeviceDetermined, which move each runner along the
 * target list and end the session with Abort once no enabled runner is busy. DetectConnect uses
 * the same runners in detection mode and raises Detected with the first runner that succeeded, or
 * with null. The isactive and isdetect flags are shared by all of these, and FindAll, Start and
 * DetectConnect check them before doing anything.
 */
using LibUsbDotNet;
using LibUsbDotNet.Main;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Ports;
using Draverio.Common.Programs.Devices;
using Draverio.Comm;
using Draverio.Comm.Core;
using Draverio.Comm.Hardwares;
using Draverio.Core.Programs.Devices;
using Draverio.Dialogs.Progresses;
using Draverio.Files;
using Draverio.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static Draverio.Common.App;

namespace Draverio
{
    public class DownloadSuperiorSystem : IDownloadSuperiorSystem, IQList<IDownloadRunner>, INotifyPropertyChanged
    {
        private bool isactive;
        private bool isdetect;
        /// <summary>
        /// The current lines in the order FindAll adds them: USB-serial converters, native serial
        /// ports, USB devices, then Ethernet.
        /// </summary>
        private List<DownloadRunner> runners;
        /// <summary>
        /// Runners with PlugLocked set; FindAll keeps them here so they are not disposed while
        /// their port is missing.
        /// </summary>
        private List<DownloadRunner> lockedrunners;
        private List<IDownloadTargetItem> targets;

        /// <summary>
        /// Serial port parameters keyed by port name. SaveAll fills this, FindAll applies an entry
        /// when it creates a native serial runner for that port, and LoadAll applies entries to
        /// existing runners.
        /// </summary>
        private Dictionary<string, IPortParams> defaultportparams;
        private List<Enum_DownloadTarget> defaulttargets;
        private string defaultplcicontext;
        private string defaultexticontext;
        private int defaultiapdevicecode;

        public DownloadSuperiorSystem()
        {
            isactive = false;
            isdetect = false;
            runners = new List<DownloadRunner>();
            lockedrunners = new List<DownloadRunner>();
            targets = new List<IDownloadTargetItem>();

            defaultportparams = new Dictionary<string, IPortParams>();
            defaulttargets = new List<Enum_DownloadTarget>();
            defaultplcicontext = string.Empty;
            defaultexticontext = string.Empty;
            defaultiapdevicecode = 1;

            // Runs a first scan so a new instance already has runners; isactive is still false
            // here, so FindAll is not skipped.
            FindAll();
        }

        public bool IsActive
        {
            get
            {
                return isactive;
            }
        }
        public bool IsDetect
        {
            get
            {
                return isdetect;
            }
        }
        /// <summary>
        /// Returns the live list, so changes made by callers show up in Count, the indexer and
        /// every method below.
        /// </summary>
        public IList<DownloadRunner> Runners
        {
            get
            {
                return runners;
            }
        }
        public IList<IDownloadTargetItem> Targets
        {
            get
            {
                return targets;
            }
        }

        public int Count
        {
            get
            {
                return runners.Count();
            }
        }
        /// <summary>
        /// An index outside 0..Count-1 gives null instead of throwing.
        /// </summary>
        public IDownloadRunner this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                    return null;
                return runners[id];
            }
        }

        public IDictionary<string, IPortParams> DefaultPortParams
        {
            get
            {
                return defaultportparams;
            }
        }
        public IList<Enum_DownloadTarget> DefaultTargets
        {
            get
            {
                return defaulttargets;
            }
        }
        public string DefaultPlcIconText
        {
            get
            {
                return defaultplcicontext;
            }
            set
            {
                defaultplcicontext = value;
            }
        }
        public string DefaultExtIconText
        {
            get
            {
                return defaultexticontext;
            }
            set
            {
                defaultexticontext = value;
            }
        }
        public int DefaultIapDeviceCode
        {
            get
            {
                return defaultiapdevicecode;
            }
            set
            {
                defaultiapdevicecode = value;
            }
        }

        /// <summary>
        /// 查找全部设备
        /// </summary>
        public void FindAll()
        {
            // Scans with no flags, so the Ethernet line is always added.
            FindAll(Enum_FindAllAttributes.None);
        }
        /// <summary>
        /// 查找全部设备
        /// </summary>
        public void FindAll(Enum_FindAllAttributes attrs)
        {
            // Never rebuilds the list while a download or detection session is running, because
            // that session is iterating these runners.
            if (isactive)
                return;
            // Must run before runners is cleared. It copies current serial settings into
            // defaultportparams so that a runner rebuilt for the same port at 325 gets them back.
            SaveAll();
            // Snapshot used at the end to find runners that were not found again.
            var oldRunners = runners.ToList();
            var hashUartConverters = new Dictionary<string, DownloadRunner>();
            var hashUsbPorts = new Dictionary<string, DownloadRunner>();
            var hashNativeSerialPorts = new Dictionary<string, DownloadRunner>();

            //保存当前锁定项
            foreach (var runner in runners)
            {
                if (runner.PlugLocked && !lockedrunners.Contains(runner))
                {
                    lockedrunners.Add(runner);
                }
            }
            for (int i = 0; i < lockedrunners.Count(); i++)
            {
                if (!lockedrunners[i].PlugLocked)
                {
                    lockedrunners.RemoveAt(i--);
                }
            }


            // Builds lookup tables from current and locked runners. For a repeated port name or
            // symbolic path, the first runner wins. Runners with an empty key, or with no Com or
            // Way, are not entered, so they can never be reused.
            foreach (var runner in runners.Concat(lockedrunners))
            {
                switch (runner.Com?.Way?.E)
                {
                    case Enum_CommWay.UsbSerial:
                        if (string.IsNullOrEmpty(runner.Com.PortParams.PortName) ||
                            hashUartConverters.ContainsKey(runner.Com.PortParams.PortName))
                            continue;
                        hashUartConverters.Add(runner.Com.PortParams.PortName, runner);
                        break;

                    case Enum_CommWay.Serial:
                        if (string.IsNullOrEmpty(runner.Com.PortParams.PortName) ||
                            hashNativeSerialPorts.ContainsKey(runner.Com.PortParams.PortName))
                            continue;
                        hashNativeSerialPorts.Add(runner.Com.PortParams.PortName, runner);
                        break;

                    case Enum_CommWay.Usb:
                        if (!string.IsNullOrEmpty(runner.UsbSymbolicPath) &&
                            !hashUsbPorts.ContainsKey(runner.UsbSymbolicPath))
                            hashUsbPorts.Add(runner.UsbSymbolicPath, runner);
                        break;
                }
            }
            // From here the old runners survive only in oldRunners, the lookup tables and
            // lockedrunners.
            runners.Clear();

            var unconflictedDescriptors = SerialHardwareDescriptor.GetUsbSerialConverters();
            foreach (var desc in unconflictedDescriptors)
            {
                DownloadRunner runner = null;
                // A converter that already has a runner reuses it and marks it as not hot-plugged;
                // otherwise a new CommSystem is built for it.
                if (hashUartConverters.TryGetValue(desc.Name, out runner))
                {
                    runner.HotPlugging = false;
                    runners.Add(runner);
                    continue;
                }

                var mw = new CommSystem();
                var progressdlg = new ProgressScheduleDialog();
                // Cores are replaced before Way is chosen, so the type check on mw.Core below sees
                // a fresh core.
                ResetCommunication(mw);
                mw.Way = mw.Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.UsbSerial);
                mw.UICore.Way = Enum_CommWay.Invalid;
                if (mw.Core is PortCore)
                {
                    var core = (PortCore)mw.Core;
                    core.PortName = desc.Name;
                    // Converters always get fixed settings: 460800 baud, 8 data bits, no parity,
                    // one stop bit and a Timeout of 2000. Saved defaults are not applied to them.
                    core.BaudRate = 460800;
                    core.StopBits = StopBits.One;
                    core.DataBits = 8;
                    core.Parity = Parity.None;
                    core.Timeout = 2000;
                }

                //加入线路显示视图中
                runner = new DownloadRunner(mw, progressdlg);
                runner.HotPlugging = true;
                runner.Superior = this;
                runners.Add(runner);
            }
            // Distinct guards against repeated names, and ports already handled as USB-serial
            // converters are skipped, so each port gets only one runner.
            foreach (var com in SerialPort.GetPortNames().Distinct())
            {
                if (unconflictedDescriptors.FirstOrDefault(_desc => _desc.Name.Equals(com)) != null)
                    continue;

                DownloadRunner runner = null;
                if (hashNativeSerialPorts.TryGetValue(com, out runner))
                {
                    runner.HotPlugging = false;
                    runners.Add(runner);
                    continue;
                }

                var mw = new CommSystem();
                var progressdlg = new ProgressScheduleDialog();
                ResetCommunication(mw);
                mw.Way = mw.Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.Serial);
                mw.UICore.Way = Enum_CommWay.Invalid;
                mw.PortParams.PortName = com;
                // Saved settings for this port name win. Otherwise both the normal and IAP baud
                // rates are set to the list entry whose value is 115200, or to null if the list
                // has no such entry.
                if (defaultportparams.ContainsKey(com))
                {
                    var pp = defaultportparams[com];
                    mw.PortParams.Load(pp);
                }
                else
                {
                    mw.PortParams.BaudRate = mw.PortParams.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
                    mw.IapPortParams.BaudRate = mw.IapPortParams.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
                }

                //加入线路显示视图中
                runner = new DownloadRunner(mw, progressdlg);
                runner.HotPlugging = true;
                runner.Superior = this;
                runners.Add(runner);
            }

            // Devices matching either fixed vendor/product ID pair are matched to old runners by
            // symbolic name.
            var deviceFinder1 = new UsbDeviceFinder(0x04E8, 0x5189);
            var usbDevs1 = UsbDevice.AllDevices.FindAll(deviceFinder1);
            var deviceFinder2 = new UsbDeviceFinder(0x28E9, 0x0189);
            var usbDevs2 = UsbDevice.AllDevices.FindAll(deviceFinder2);
            foreach (UsbRegistry reg in usbDevs1.Concat(usbDevs2))
            {
                DownloadRunner runner = null;
                if (hashUsbPorts.TryGetValue(reg.SymbolicName, out runner))
                {
                    runner.HotPlugging = false;
                    runners.Add(runner);
                    continue;
                }

                var mw = new CommSystem();
                var progressdlg = new ProgressScheduleDialog();
                ResetCommunication(mw);
                mw.Way = mw.Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.Usb);
                mw.UICore.Way = Enum_CommWay.Invalid;
                if (mw.Core is UsbCore)
                {
                    var core = (UsbCore)mw.Core;
                    core.SymbolicPath = reg.SymbolicName;
                }

                //加入线路显示视图中
                runner = new DownloadRunner(mw, progressdlg);
                runner.HotPlugging = true;
                runner.Superior = this;
                runner.UsbSymbolicPath = reg.SymbolicName;
                runners.Add(runner);
            }

            // The Ethernet runner is always new and never taken from the lookup tables. An old
            // Ethernet runner therefore reaches the disposal loop below unless it is plug-locked.
            if ((attrs & Enum_FindAllAttributes.D_SIM) == 0)
            {
                //加入以太网线路
                var mw = new CommSystem();
                var progressdlg = new ProgressScheduleDialog();
                ResetCommunication(mw);
                mw.Way = mw.Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.Net);
                mw.UICore.Way = Enum_CommWay.Invalid;
                var runner = new DownloadRunner(mw, progressdlg);
                runner.HotPlugging = false;
                runner.Superior = this;
                runners.Add(runner);
            }

            //未找到的项目优雅地关闭
            foreach (var runner in oldRunners)
            {
                // Runners that were not found again and are not plug-locked are aborted with a
                // reason text and disposed. Locked runners stay in lockedrunners even when they
                // are missing from runners.
                if (!runners.Contains(runner) && !lockedrunners.Contains(runner))
                {
                    runner.Com.AbortForReason("旧的下载线路被释放。");
                    runner.Dispose();
                }
            }
        }
        /// <summary>
        /// 保存所有端口参数
        /// </summary>
        public void SaveAll()
        {
            //保存所有端口的参数
            foreach (var runner in runners)
            {
                // Only Serial-way runners are stored, keyed by port name. A later save for the
                // same name overwrites the earlier one.
                if (runner.Com.Way?.E == Enum_CommWay.Serial)
                {
                    var pp = runner.Com.PortParams;
                    var portname = pp.PortName;
                    if (defaultportparams.ContainsKey(portname))
                        defaultportparams[portname] = pp;
                    else
                        defaultportparams.Add(portname, pp);
                }
            }
            // The null-conditional calls mean that nothing is dispatched while MW is null, and
            // nothing is saved while MC is null.
            MW?.DispatcherInvoke(() =>
            {
                MC?.SaveDownloadSuperiorDefault();
            });
        }
        /// <summary>
        /// 加载所有端口参数
        /// </summary>
        public void LoadAll()
        {
            //加载所有端口的参数
            foreach (var runner in runners)
            {
                // The reverse of SaveAll: serial runners whose port name has a stored entry load
                // it.
                if (runner.Com.Way.E == Enum_CommWay.Serial)
                {
                    var portname = runner.Com.PortParams.PortName;
                    if (defaultportparams.ContainsKey(portname))
                    {
                        var pp = defaultportparams[portname];
                        runner.Com.PortParams.Load(pp);
                    }
                }
            }
            MW?.DispatcherInvoke(() =>
            {
                MC?.LoadDownloadSuperiorDefault();
            });
        }
        /// <summary>
        /// 重新配置通信类型
        /// </summary>
        /// <param name="com"></param>
        protected void ResetCommunication(ICommSystem com)
        {
            // Gives each way of the CommSystem a new core of its kind. Serial and UsbSerial both
            // get a PortCore, and ways of any other kind keep their current core.
            foreach (var way in com.Ways)
            {
                switch (way.E)
                {
                    case Enum_CommWay.Serial:
                    case Enum_CommWay.UsbSerial:
                        way.Core = new PortCore();
                        break;
                    case Enum_CommWay.Usb:
                        way.Core = new UsbCore();
                        break;
                    case Enum_CommWay.Net:
                        way.Core = new NetCore();
                        break;
                }
            }

        }
        /// <summary>
        /// 以太网线路装载IP地址
        /// </summary>
        public void LoadEthernetIP()
        {
            // Copies the network settings of MC.Com into the first Net-way runner. Nothing happens
            // if there is no such runner, for example after a scan with D_SIM, or if MC.Com is
            // null.
            var mcComP = MC.Com;
            var mcComE = (ICommSystem)null;
            foreach (var runner in runners)
            {
                if (runner.Com.Way?.E == Enum_CommWay.Net)
                {
                    mcComE = runner.Com;
                    break;
                }
            }
            if (mcComP != null && mcComE != null)
            {
                // The core is closed before the settings are loaded and applied, and opened again
                // afterwards.
                mcComE.Core?.Close();
                mcComE.NetParams.Load(mcComP.NetParams);
                mcComE.UIApplyIgnoreAlive();
                mcComE.Core?.Open();
            }

        }
        /// <summary>
        /// 开始下载总控
        /// </summary>
        public void Start()
        {
            // Returns while a detection session is running (isactive and isdetect both set), and
            // also when there are no targets or no runners.
            if (isactive && isdetect)
                return;
            if (targets.Count() == 0)
                return;
            if (runners.Count() == 0)
                return;
            isactive = true;
            isdetect = false;

            // IsActive and IsDetect change notices are raised inside MW.DispatcherInvoke.
            MW.DispatcherInvoke(() =>
            {
                IvProp(nameof(IsActive));
                IvProp(nameof(IsDetect));
            });
            foreach (var runner in runners)
            {
                // Only runners that are enabled and free start, and all of them start at
                // targets[0]. IvSuccess later moves each one along the list.
                if (runner.SuperiorEnabled && runner.IsFree)
                {
                    runner.TargetItem = targets[0];
                    runner.AutoDetectWhileCommFailed = false;
                    runner.Start();
                }
            }
        }
        /// <summary>
        /// 中止下载总控
        /// </summary>
        public void Abort()
        {
            // Enabled runners are closed and lose their target even when no session is active. The
            // flags and notices change only when a session was active.
            foreach (var runner in runners)
            {
                if (runner.SuperiorEnabled)
                {
                    runner.Close();
                    runner.TargetItem = null;
                }
            }
            if (!isactive)
                return;
            isactive = false;
            isdetect = false;

            MW.DispatcherInvoke(() =>
            {
                IvProp(nameof(IsActive));
                IvProp(nameof(IsDetect));
            });
        }
        /// <summary>
        /// 侦测连接
        /// </summary>
        public void DetectConnect()
        {
            // Skipped during any session. Otherwise it rescans and loads the Ethernet address
            // before setting both flags.
            if (isactive)
                return;
            FindAll();
            LoadEthernetIP();
            isactive = true;
            isdetect = true;

            MW.DispatcherInvoke(() =>
            {
                IvProp(nameof(IsActive));
                IvProp(nameof(IsDetect));
            });

            // With no runners, IvTerminated is called after about one second from a background
            // task. With isdetect set and no runners, it calls Abort and raises Detected with a
            // null runner.
            if (runners.Count() == 0)
            {
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(1000);
                    MW.DispatcherInvoke(IvTerminated);
                });
                return;
            }
            foreach (var runner in runners)
            {
                // Every runner is switched to DetectConnection and enabled, whatever its earlier
                // SuperiorEnabled value was.
                runner.EnumTarget = Enum_DownloadTarget.DetectConnection;
                runner.SuperiorEnabled = true;
                runner.AutoDetectWhileCommFailed = false;
                runner.Start();
            }
        }

        /// <summary>
        /// 性能事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 侦测到PLC设备事件
        /// </summary>
        public event CommDetectEventHandler Detected;

        /// <summary>
        /// 激活性能通知
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp(string name)
        {
            // Raises PropertyChanged on the calling thread; the callers here wrap it in
            // MW.DispatcherInvoke.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// 通知下载总控当前下载线路失败
        /// </summary>
        /// <param name="runner"></param>
        public void IvFail(DownloadRunner runner)
        {
            // Clearing the target lets the check at 670 treat this runner as finished.
            runner.TargetItem = null;
            IvTerminated();
        }
        /// <summary>
        /// 通知下载总控当前线路成功
        /// </summary>
        /// <param name="runner"></param>
        public void IvSuccess(DownloadRunner runner)
        {
            // In detection mode, or once the last target is done, the runner is closed and
            // IvTerminated decides whether the session ends.
            if (isdetect || runner.TargetItem == targets.LastOrDefault())
            {
                runner.TargetItem = null;
                runner.Close();
                IvTerminated();
                return;
            }
            // Moves on to the next target. With targets [A, B, C] and a runner on A, IndexOf gives
            // 0, so the runner restarts on B. A target not in the list gives -1, so the runner
            // restarts on targets[0].
            var ind = targets.IndexOf(runner.TargetItem);
            runner.TargetItem = targets[ind + 1];
            runner.AutoDetectWhileCommFailed = false;
            runner.Reset();
            runner.Start();
        }
        /// <summary>
        /// 通知下载总控全线路终止
        /// </summary>
        public void IvTerminated()
        {
            // The whole decision runs inside MW.DispatcherInvoke, so it is made within that one
            // callback.
            MW.DispatcherInvoke(() =>
            {
                // When no session is active, only Abort's runner cleanup is done.
                if (!isactive)
                {
                    Abort();
                    return;
                }
                // In detection mode, the first runner with IsDetectSuccess ends detection at once.
                // If none has succeeded, detection waits until every runner is free and then
                // reports a null runner.
                if (isdetect)
                {
                    CommDetectEventArgs e = null;

                    foreach (var runner in runners)
                    {
                        if (runner.IsDetectSuccess)
                            e = new CommDetectEventArgs(runner);
                        if (e != null)
                            break;
                    }
                    if (e == null)
                    {
                        foreach (var runner in runners)
                        {
                            if (!runner.IsFree)
                                return;
                        }
                        e = new CommDetectEventArgs(null);
                    }
                    // Abort runs before Detected, so handlers already see IsActive false.
                    Abort();
                    Detected?.Invoke(this, e);
                    return;
                }
                // A download session ends only when every enabled runner is free and has no
                // target. If any runner is still busy, this returns, and a later call checks
                // again.
                foreach (var runner in runners)
                {
                    if (runner.SuperiorEnabled)
                    {
                        if (!runner.IsFree)
                            return;
                        if (runner.TargetItem != null)
                            return;
                    }
                }
                Abort();
            });
        }
        /// <summary>
        /// 设备被判定的通知事件
        /// </summary>
        /// <param name="runner"></param>
        public void IvDeviceDetermined(DownloadRunner runner)
        {
            MW.DispatcherInvoke(() =>
            {
                //设备设备是否统一
                var devs = new List<int>();
                // Gathers the distinct DeviceIdenCode values of enabled PLC runners that have
                // PlcInfo.
                foreach (var _runner in runners)
                {
                    if (_runner.SuperiorEnabled && _runner.EnumTarget == Enum_DownloadTarget.PLC && _runner.PlcInfo != null)
                    {
                        if (!devs.Contains(_runner.PlcInfo.DeviceIdenCode))
                            devs.Add(_runner.PlcInfo.DeviceIdenCode);
                    }
                }
                // Two or more different codes are an error, and every enabled PLC runner waiting
                // in Quest_DeviceChange is failed.
                if (devs.Count() >= 2)
                {
                    MW.ShowError(Draverio.Common.Properties.Resources.Message_DeviceNotUniform);
                    foreach (var _runner in runners)
                    {
                        if (_runner.SuperiorEnabled && _runner.EnumTarget == Enum_DownloadTarget.PLC && _runner.E == Enum_IDownloadRunner.Quest_DeviceChange)
                            _runner.IvFail();
                    }
                    return;
                }
                // With one code that differs from the project device's IdentifyCode, the project
                // device is switched to the Device.List entry with that code and compiled again.
                if (devs[0] != MC.Pro.Device.IdentifyCode)
                {
                    var _device = Device.List.FirstOrDefault(_dev => _dev.IdentifyCode == devs[0]);
                    MC.Pro.Device = _device;
                    MC.Pro.Compile();
                }
                // The waiting PLC runners then move on to Quest_ExpansionChange.
                foreach (var _runner in runners)
                {
                    if (_runner.SuperiorEnabled && _runner.EnumTarget == Enum_DownloadTarget.PLC && _runner.E == Enum_IDownloadRunner.Quest_DeviceChange)
                        _runner.IvNextStage(Enum_IDownloadRunner.Quest_ExpansionChange);
                }
            });
        }
        /// <summary>
        /// 通知下载总控列表：后台编译失败
        /// </summary>
        public void IvCompiledFail()
        {
            // Only during a session; every enabled runner is failed, whether or not it is busy.
            if (!isactive)
                return;
            foreach (var runner in runners)
            {
                if (runner.SuperiorEnabled)
                    runner.IvFail();
            }
        }
        /// <summary>
        /// 通知总管列表，先准备升级数据
        /// </summary>
        public void IvDataPrepare()              //先准备升库的数据
        {
            // Only during a session; the data-preparation notice is passed on to every enabled
            // runner.
            if (!isactive)
                return;
            foreach (var runner in runners)
            {
                if (runner.SuperiorEnabled)
                    runner.IvDataPrepare();
            }
        }

    }
}
