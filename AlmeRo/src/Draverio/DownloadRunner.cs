/*
 * Drives a download or control job against a PLC as a stage machine held in the field e. Start
 * opens the link through the shared ICommSystem and queues a CommTestPackage. Each reply comes
 * back through OnComEvent, which reads the stage and the finished package and calls IvNextStage;
 * IvNextStage then queues the packages for the new stage, and the two take turns until IvSuccess
 * or IvFail closes the job and reports to the progress dialog, a superior system or the
 * MitarixDrawStartInfo pipe. A full program download passes CommStart, Barrier, the device and
 * expansion checks, three password stages, DataPrepare, RunToStop, the binary and data stages,
 * Finish, StopToRun and two initialize stages. DetectNetwork scans addresses that differ only in
 * their last byte, and CreateFile writes the same data blocks to a file instead of a link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Draverio.AIO;
using Draverio.Comm;
using Draverio.Comm.Commands;
using Draverio.Comm.Commands.Downloads;
using Draverio.Comm.Commands.Monitors;
using Draverio.Comm.Commands.Tools;
using Draverio.Comm.Core;
using Draverio.Comm.Datas;
using Draverio.Comm.Downloads;
using Draverio.Comm.Hardwares;
using Draverio.Common;
using Draverio.Common.AIO;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Ports;
using Draverio.Common.Dialogs;
using Draverio.Common.Files.SR3;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Core;
using Draverio.Core.Compile;
using Draverio.Core.DirectlyAsse;
using Draverio.Core.Programs.Devices;
using Draverio.Dialogs.Progresses;
using Draverio.Files.SR3;
using Draverio.Simulate;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using Version = Draverio.Common.Version;

namespace Draverio
{
	/// <summary>
	/// One instance serves one ICommSystem and one progress dialog. IsFree gates Start, so a second
	/// job cannot begin until Reset or Close returns the stage to Free.
	/// </summary>
	public class DownloadRunner : IDownloadRunner, IDisposable
	{
		private  bool isdisposed;
		/// <summary>
		/// Current stage. It is written by Start, the StartAsync worker, DetectNetwork and every
		/// IvNextStage call, and OnComEvent reads it to decide what a reply means.
		/// </summary>
		private  Enum_IDownloadRunner e;
		private  ICommSystem com;
		private  DownloadProgress progress;
		private  CommProjectData data;
		/// <summary>
		/// Last CommTestPackage received during CommStart or IapReload. Later stages read the
		/// device code, run status, IAP and app versions and the PLC port from it, so they need it
		/// to be set before they run.
		/// </summary>
		private  CommTestPackage plcinfo;
		private  ProgressScheduleDialog schedialog;
		private  Enum_DownloadTarget enumtarget;
		/// <summary>
		/// When set, a failed connect or a timed-out test package opens the connection-detection
		/// dialog instead of failing the job. gotoautodetect carries that request to OnComAborted.
		/// </summary>
		private  bool autodetectwhilecommfailed;
		private  bool gotoautodetect;
		/// <summary>
		/// Signalled by OnComEvent when a password package finishes, to wake the thread blocked in
		/// the password check.
		/// </summary>
		private  AutoResetEvent ev;
		/// <summary>
		/// Set by OnWinDeviceChanged on any Windows device change. It is waited on with a timeout
		/// while the USB device comes back after a reset.
		/// </summary>
		private  AutoResetEvent ev_win32hook;
		/// <summary>
		/// Result handed from OnComEvent to the waiting password check. It is written just before
		/// ev is set.
		/// </summary>
		private  bool passwordaccepted;
		/// <summary>
		/// Set when the IAP accepted IapBaudrateChangePackage. After the reboot the serial port
		/// then moves to the IAP port settings instead of falling back to 115200.
		/// </summary>
		private  bool iapbaudratesuccessed;
		/// <summary>
		/// Guard for IvDataPrepare: 0 means the data may be built, 1 means it is built or being
		/// built. It is reset to 0 on entering DataPrepare and in Reset.
		/// </summary>
		private  int dataprepared;
		/// <summary>
		/// Number of actions queued for the current data stage. progfinished counts those that
		/// succeeded, and progress.Value is progfinished × 100 / progtotal.
		/// </summary>
		private  int progtotal;
		private  int progfinished;
		/// <summary>
		/// Cleared when the PLC must be loaded offline, which makes EnumSelect hide the
		/// OnlineDownload flag. Reset and StartAsync set it back to true.
		/// </summary>
		private  bool canonlinedownload;
		/// <summary>
		/// Expansion units still to be written in InitializeLadEx, with exwindex pointing at the
		/// next one. Cr_ExWriteCompleted walks the list.
		/// </summary>
		private  List<ILadExWritable> exwlist;
		private  int exwindex;
		/// <summary>
		/// Let only the first failure or success message reach the dialog. After a reset to 0,
		/// Interlocked.Increment returns 1 only to the first caller.
		/// </summary>
		private  int scheerror_displayed;
		private  int schesucc_displayed;
		/// <summary>
		/// DetectNetwork progress: addresses handled and addresses to handle. The total starts at
		/// 256, so DetectNetworkFinishValue has a non-zero divisor before any scan.
		/// </summary>
		private  int netdev_work_done;
		private  int netdev_work_total = 256;
		/// <summary>
		/// While true, each DetectNetwork worker sleeps in 100 ms steps before it probes its
		/// address.
		/// </summary>
		private  bool netdev_pause;
		/// <summary>
		/// Devices and MAC strings found by the last DetectNetwork run with device info. Each
		/// dictionary is locked on itself and handed out only as array copies.
		/// </summary>
		private  Dictionary<IPAddress, IPlcInfo> netdevs = new Dictionary<IPAddress, IPlcInfo>();
		private  Dictionary<IPAddress, string> netmacs = new Dictionary<IPAddress, string>();

		/// <summary>
		/// Set when another system drives this runner. Password prompts and results then go through
		/// superinfo and superior instead of the dialog, and IvQuestAndWait answers yes.
		/// </summary>
		private  DownloadSuperiorSystem superior;
		private  bool superiorenabled;
		private  string usbsymbolicpath;
		private  DownloadSuperiorInfo superinfo;
		/// <summary>
		/// Item told through Start and End when it is attached to this runner or replaced.
		/// </summary>
		private  IDownloadTargetItem targetitem;

		private System.Diagnostics.Process iapproc;
		private bool isdetectsuccess;
		/// <summary>
		/// pluglocked stays true for three seconds after a successful PLC download; IvSuccess sets
		/// it and clears it.
		/// </summary>
		private bool hotplugging;
		private bool pluglocked;

		/// <summary>
		/// True under the online download strategy. DownloadRunTime and DownloadConfig then send
		/// the RT block, the project file and the config as one combined transfer.
		/// </summary>
		public static bool OneStepDownload
		{
			get
			{
				return CompileSystem.IsOnlineDownloadStrategy;
			}
		}

		/// <summary>
		/// Starts Free with empty data and PLC as the target. Subscribing OnComEvent here means
		/// every action event of com reaches this runner for its whole life, including events
		/// raised while it is Free, which OnComEvent ignores.
		/// </summary>
		public DownloadRunner(ICommSystem _com, ProgressScheduleDialog _schedialog)
		{
			e = Enum_IDownloadRunner.Free;
			com = _com;
			progress = new DownloadProgress();
			data = new CommProjectData();
			schedialog = _schedialog;
			progtotal = 0;
			progfinished = 0;
			ev = new AutoResetEvent(false);
			ev_win32hook = new AutoResetEvent(false);

			enumtarget = Enum_DownloadTarget.PLC;
			superior = null;
			superinfo = new DownloadSuperiorInfo();

			hotplugging = false;			// 热插拔
			pluglocked = false;

			autodetectwhilecommfailed = false;

			com.Event += OnComEvent;
			com.Aborted += OnComAborted;
		}

		/// <summary>
		/// Repeat calls return at once because of the flag. The listener is removed before com is
		/// aborted and the fields are cleared, so a later device change does not reach this runner.
		/// </summary>
		public void Dispose()
		{
			if (isdisposed) return;
			isdisposed = true;
			App.MW.RemoveWinDeviceChangedListener(OnWinDeviceChanged);
			com?.AbortForReason("释放下载执行者(DownloadRunner)。");
			data?.Reset();
			data = null;
			com = null;
			schedialog = null;
			superior = null;
			pluglocked = false;
		}

		#region 属性

		/// <summary>
		/// 状态。
		/// </summary>
		public Enum_IDownloadRunner E
		{
			get { return e; }
		}

		/// <summary>
		/// 基础通信实体。
		/// </summary>
		public ICommSystem Com
		{
			get { return com; }
		}

		/// <summary>
		/// 下载进程。
		/// </summary>
		public DownloadProgress Progress
		{
			get { return progress; }
		}
		IDownloadProgress IDownloadRunner.Progress
		{
			get { return Progress; }
		}

		/// <summary>
		/// 数据。
		/// </summary>
		public CommProjectData Data
		{
			get { return data; }
		}
		ICommProjectData IDownloadRunner.Data
		{
			get { return Data; }
		}

		/// <summary>
		/// PLC信息。
		/// </summary>
		public CommTestPackage PlcInfo
		{
			get { return plcinfo; }
		}

		/// <summary>
		/// 是否空闲。
		/// </summary>
		public bool IsFree
		{
			get { return e == Enum_IDownloadRunner.Free; }
		}

		/// <summary>
		/// 进度条。
		/// </summary>
		public ProgressScheduleDialog ScheduleDialog
		{
			get { return schedialog; }
		}

		/// <summary>
		/// 选择。
		/// </summary>
		public Enum_DownloadSelect EnumSelect
		{
			get
			{
				// With no UI core the getter returns no selection, so every flag test on the
				// result is false.
				if (com?.UICore == null)
					return 0;
				var select = com.UICore.DownloadSelect;
				// Example: the UI selects Program | OnlineDownload and canonlinedownload is false.
				// The getter returns Program only, so every stage treats the job as offline while
				// the stored setting stays unchanged.
				if (canonlinedownload == false)			// 不能在线下载时，剔除在线下载选项。
					select &= ~Enum_DownloadSelect.OnlineDownload;
				return select;
			}
			set
			{
				if (com?.UICore == null)
					return;
				com.UICore.DownloadSelect = value;
			}
		}
		public Enum_DownloadConfig EnumConfig
		{
			get
			{
				if (com?.UICore == null)
					return 0;
				var config = com.UICore.DownloadConfig;
				// In background mode the four dialog-related flags are masked out, so no run/stop
				// question is asked and the dialog is not closed automatically.
				if (App.MC.Backwork == true)			// 后台下载
				{
					config &= ~Enum_DownloadConfig.BackWork;
					config &= ~Enum_DownloadConfig.HintRunToStop;
					config &= ~Enum_DownloadConfig.HintStopToRun;
					config &= ~Enum_DownloadConfig.AutoClose;
				}
				return config;
			}
			set
			{
				if (com?.UICore == null)
					return;
				com.UICore.DownloadConfig = value;
			}
		}
		public Enum_DownloadTarget EnumTarget
		{
			get { return enumtarget; }
			set { enumtarget = value; }
		}

		public bool AutoDetectWhileCommFailed
		{
			get { return autodetectwhilecommfailed; }
			set { autodetectwhilecommfailed = value; }
		}


		public IEnumerable<KeyValuePair<IPAddress, IPlcInfo>> NetworkDevices
		{
			get
			{
				// ToArray copies the pairs under the lock, so callers enumerate a snapshot while
				// DetectNetwork workers keep adding.
				lock (netdevs)
					return netdevs.ToArray();
			}
		}
		public IEnumerable<KeyValuePair<IPAddress, string>> NetworkMacs
		{
			get
			{
				lock (netmacs)
					return netmacs.ToArray();
			}
		}

		public DownloadSuperiorSystem Superior
		{
			get { return superior; }
			set { superior = value; }
		}
		IDownloadSuperiorSystem IDownloadRunner.Superior
		{
			get { return Superior; }
		}

		public bool SuperiorEnabled
		{
			get { return superiorenabled; }
			set { superiorenabled = value; }
		}
		public string UsbSymbolicPath
		{
			get { return usbsymbolicpath; }
			set { usbsymbolicpath = value; }
		}

		public DownloadSuperiorInfo SuperInfo
		{
			get { return superinfo; }
		}
		IDownloadSuperiorInfo IDownloadRunner.SuperInfo
		{
			get { return superinfo; }
		}


		public string PlcDeviceName
		{
			get
			{
				if (plcinfo == null)
					return string.Empty;
				// Finds the device whose IdentifyCode matches the code the PLC reported. An
				// unknown code gives an empty string.
				return Device.List.FirstOrDefault(_dev => _dev.IdentifyCode == plcinfo.DeviceIdenCode)?.ToString() ?? string.Empty;
			}
		}

		public IDownloadTargetItem TargetItem
		{
			get { return targetitem; }
			set
			{
				// The old item's End runs before the new one is stored, and the new one's Start
				// runs after, so each item sees a matching Start and End. Assigning null only ends
				// the old item.
				targetitem?.End(this);
				targetitem = value;
				targetitem?.Start(this);
			}
		}

		/// <summary>
		/// 下载过程中USB是否有效检测。
		/// </summary>
		public bool IsDetectSuccess
		{
			get
			{
				return isdetectsuccess;
			}
		}

		/// <summary>
		/// USB热插拔中。
		/// </summary>
		public bool HotPlugging
		{
			get
			{
				return hotplugging;
			}
			set
			{
				hotplugging = value;
			}
		}

		public bool PlugLocked
		{
			get { return pluglocked; }
		}
		#endregion

		#region 主要操作

		/// <summary>
		/// 重置。
		/// </summary>
		public void Reset()
		{
			// Returns the stage to Free, drops the PLC info and the data guard, sets
			// canonlinedownload back to true and hides the progress bar. The target, the superior
			// and the data object stay.
			e = Enum_IDownloadRunner.Free;
			plcinfo = null;
			dataprepared = 0;
			progfinished = 0;
			canonlinedownload = true;
			progress.IsActive = false;
			progress.IsScrolling = false;
			progress.Message = string.Empty;
			superinfo.Reset();
		}

		/// <summary>
		/// 开启下载进程。
		/// </summary>
		public Task<ICommError> Start()
		{
			// Returns null, not a task, when a job is already running, so callers must check
			// before awaiting.
			if (IsFree == false)
				return null;
			// The stage is set before StartAsync runs. IsFree is therefore false at once, and a
			// second Start made in the meantime gets null.
			e = Enum_IDownloadRunner.CommStart;			// Free也可以立即下载
			if (App.MC.Backwork == false)						// 后台下载
				schedialog.Clear();
			var task = StartAsync();
			// The progress dialog opens only for a top-level PLC download in the foreground.
			// StartAsync is already running, so the dialog opens while the connection is being
			// tried.
			if (superior == null && enumtarget == Enum_DownloadTarget.PLC && App.MC.Backwork == false)
			{
				schedialog.Schedule = Enum_Schedule.Download;
				App.MW.DialogEnterAsync(schedialog);
			}
			return task;
		}
		/// <summary>
		/// Runs the connect sequence on a pool thread. The result is null when the test package was
		/// queued, com.LastError when the link could not be opened, or a generic failure after an
		/// exception. The outcome of the test itself arrives later in OnComEvent.
		/// </summary>
		protected async Task<ICommError> StartAsync()
		{
			var task = Task.Factory.StartNew(() =>
			{
				try
				{
					e = Enum_IDownloadRunner.CommStart;			// Free也可以立即下载
					isdetectsuccess = false;
					canonlinedownload = true;
					// A 1 s USB timeout for the first exchanges. The DownloadBinary event handling
					// sets it again for each package.
					if (com.Way.Core is UsbCore cr_usb)
						cr_usb.Timeout = 1000;
					// Two connection attempts, or five when started from MitarixDraw. A previous
					// session still alive is aborted first, with up to 50 × 100 ms = 5 s to wind
					// down.
					int count = 2;
					if (App.MitarixDrawStartInfo != null)
						count = 5;
					for (int i = 0; i < count; i++)			// 俩遍
					{
						if (com.IsAlive)
						{
							com.AbortForReason($"下载器开始任务({EnumTarget})前，关闭上次通信。");
							for (int j = 0; j < 50; j++)
							{
								Thread.Sleep(100);
								if (com.IsAlive == false)
									break;
							}
						}
						// Clear empties the old queue and UIApply takes the current UI settings
						// before the link starts, so each attempt uses fresh settings.
						com.Clear();
						com.UIApply();
						com.StartForReason($"下载器开始任务({EnumTarget})。");
						if (com.IsConnected == true)
							break;
						// Waits 500 ms between attempts but not after the last one.
						if (i + 1 < count)
						{
							Thread.Sleep(500);
							App.Log.WriteDate("Connection retry {0} + 1, max {1}.", i, count);
						}
					}
					// Neither the network-scan branch nor the auto-detect branch returns, so in
					// those cases the code below still queues a test package on the unconnected
					// link. Only the plain failure returns.
					if (com.IsConnected == false)
					{
						if (com.Way.E == Enum_CommWay.Net &&
							enumtarget == Enum_DownloadTarget.DetectConnection)
						{
							// A network connection check that cannot reach the set address scans
							// every last-byte value from 0 to 255 on the same subnet before giving
							// up.
							if (DetectNetwork(false, 0, 255) == true)
								IvSuccess();
							else
								IvFail();
						}
						else if (AutoDetectWhileCommFailed == true)
						{
							gotoautodetect = true;
							// Calls the abort handler directly with the flag set, so the detection
							// dialog opens without waiting for com to raise Aborted.
							OnComAborted(com, new System.EventArgs());
						}
						else
						{
							IvFail();
							return com.LastError;
						}
					}

					// When the link reaches a combined unit through its HMI side, a switch package
					// goes first. OnComEvent confirms the switch when it succeeds.
					if (com.Core.IsConnected2HMI)
						com.Add(new CommAction(new SwitchUsb2PlcPackage()));

					// The test package is the first action of every job. Its reply sets plcinfo
					// and picks the next stage in the CommStart branch of OnComEvent.
					var action = new CommAction(new CommTestPackage());
					action.Retry = 5;
					// Serial connection check. The port restarts at 115200 and at the first entry
					// of each other list, and the test is retried up to 10000 times. On each
					// failed try OnComEvent steps to the next parameter set, so the retries walk
					// through the combinations.
					if (com.Way.E == Enum_CommWay.Serial &&
						enumtarget == Enum_DownloadTarget.DetectConnection)
					{
						action.SendRetry = 1;
						action.RecvRetry = 1;
						action.Retry = 10000;
						com.PortParams.BaudRate = com.PortParams.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
						com.PortParams.StopBits = com.PortParams.StopBitsList.FirstOrDefault();
						com.PortParams.DataBits = com.PortParams.DataBitsList.FirstOrDefault();
						com.PortParams.Parity = com.PortParams.ParityList.FirstOrDefault();
						if (com.Core is PortCore cr_port)
						{
							cr_port.Close();
							cr_port.PortName = com.PortParams.PortName;
							cr_port.BaudRate = com.PortParams.BaudRate.Value;
							cr_port.StopBits = com.PortParams.StopBits.Value;
							cr_port.DataBits = com.PortParams.DataBits.Value;
							cr_port.Parity = com.PortParams.Parity.Value;
							cr_port.Open();
						}
					}
					com.Add(action);

					// Null here means only that the test package was queued.
					return null;
				}
				catch (Exception)
				{
					// Any exception fails and closes the job, and the task still completes with a
					// result instead of faulting.
					IvFail();
					return new CommError(Enum_CommError.Failed);
				}
			});
			await task;
			return task.Result;
		}

		// 不置回Free，由app决定返回Runner状态。
		public void Close()
		{
			// When the comm runner is not working, the session is aborted. When it is working, the
			// session is left running for monitoring, unless the download came from MitarixDraw.
			var core = App.MC as MainCore;							// 终止业务：监视，诊断，监视地址的监视。（在各自的Runner里有各自的循环）
			if (core.comrunner.E != Enum_ICommRunner.Monitor)		// 终止Runner。
				ComAbortForReasonFromEnumTarget();
			else if (App.MitarixDrawStartInfo != null)					// 从SamDraw上下载的，需要回到SamDraw
			{
				ComAbortForReasonFromEnumTarget();
				core.Pro.MonitorFinalize();			// 终止从SamDraw上发出的监视(而不是远程监视)。没有这一步，则不会回到SamDraw界面。
			}
			// Reset runs in every case, so after Close the stage is Free and plcinfo is null,
			// whether or not the link was aborted.
			Reset();
		}
		/// <summary>
		/// Aborts com with a log reason chosen by the target. It does nothing after Dispose has
		/// cleared com.
		/// </summary>
		protected void ComAbortForReasonFromEnumTarget()
		{
			if (com == null)
				return;
			switch (EnumTarget)
			{
				case Enum_DownloadTarget.PLC:
					com.AbortForReason("下载结束。");
					break;
				case Enum_DownloadTarget.Run:
					com.AbortForReason("PLC切换到RUN。");
					break;
				case Enum_DownloadTarget.Stop:
					com.AbortForReason("PLC切换到STOP。");
					break;
				case Enum_DownloadTarget.ResetFactory:
					com.AbortForReason("恢复出厂。");
					break;
				case Enum_DownloadTarget.WriteRealTime:
					com.AbortForReason("写入实时时钟。");
					break;
				case Enum_DownloadTarget.PLCBarCode:
					com.AbortForReason("写入PLC条形码。");
					break;
				case Enum_DownloadTarget.FPGA:
					com.AbortForReason("写入FPGA底层。");
					break;
				case Enum_DownloadTarget.ExpansionUnitBarCode:
					com.AbortForReason("写入扩展模块条形码。");
					break;
				case Enum_DownloadTarget.ReloadIap:
					com.AbortForReason("重新下载IAP。");
					break;
				case Enum_DownloadTarget.DetectConnection:
					com.AbortForReason("通信检测。");
					break;
				default:
					com.AbortForReason("其他原因。");
					break;
			}
		}

		/// <summary>
		/// Probes each address whose last byte lies in ipv4_tail_start..ipv4_tail_end, keeping the
		/// other bytes of the current NetCore address. On a hit it returns true and points both the
		/// NetCore and com.NetParams at the first address that answered. It returns false when the
		/// link is not a NetCore or nothing answered. With need_device_info it also fills the
		/// device and MAC tables.
		/// </summary>
		public bool DetectNetwork(bool need_device_info, int ipv4_tail_start, int ipv4_tail_end)
		{
			var net0 = com.Core as NetCore;
			if (net0 == null)
				return false;

			var ip0 = net0.IP;
			var test = new CommTestPackage();
			// The test package is serialised once into an 8-byte buffer, and those bytes are sent
			// to every address. test_nwrite is the number of bytes actually used.
			var ip0_bytes = ip0.GetAddressBytes();
			var test_bytes = new byte[8];
			test.Write(test_bytes, out var test_nwrite);
			var accepted_ips = new List<IPAddress>();

			// The tables are emptied only for a device-info scan; a quick scan leaves the previous
			// results.
			if (need_device_info == true)			// 搜索之前清除数据。
			{
				lock (netdevs)
					netdevs.Clear();
				lock (netmacs)
					netmacs.Clear();
			}

			// Example: 0..255 gives 256 addresses. DetectNetworkFinishValue reaches 1.0 when each
			// of them has been counted once.
			netdev_work_total = ipv4_tail_end - ipv4_tail_start + 1;
			netdev_work_done = 0;
			netdev_pause = false;

			// The scan claims the runner only when it is Free. When a job is already running, e
			// stays unchanged, and each worker sees IsFree false and probes under that job's
			// stage.
			if (IsFree == true)
				e = Enum_IDownloadRunner.DetectNetwork;
			// Parallel.For blocks until every address is probed or skipped, so the method returns
			// only after the whole range is done.
			System.Threading.Tasks.Parallel.For(ipv4_tail_start, ipv4_tail_end + 1, ip_last =>
			{
				// DetectNetworkPause holds only workers that have not yet started their probe;
				// those already connecting carry on.
				while (netdev_pause)	// 中断时，等待100ms。
				{
					System.Threading.Thread.Sleep(100);
				}
				// DetectNetworkAbort sets the stage to Free, so every later worker counts its
				// address as done and skips it. The checks before and after Open stop a probe part
				// way.
				if (IsFree == true)		// 不空闲时。无需检索。
				{
					Interlocked.Increment(ref netdev_work_done);
					return;
				}
				NetCore ls_net = null;
				try
				{
					ls_net = new NetCore();
					var ip_bytes = new byte[ip0_bytes.Length];
					Array.Copy(ip0_bytes, ip_bytes, ip0_bytes.Length);
					ip_bytes[ip_bytes.Length - 1] = (byte)ip_last;
					var ip = new IPAddress(ip_bytes);
					ls_net.IP = ip;
					ls_net.Port = net0.Port;
					// The short timeout keeps a full quick scan fast; a device-info scan waits
					// longer on each read.
					ls_net.Timeout = (need_device_info == true ? 1000 : 200);		// 不要求PLC型号时，速度从3秒提升到200ms。
					if (IsFree == true)
						return;
					ls_net.Open();
					if (IsFree == true)
						return;
					if (ls_net.IsConnected == true)
					{
						ls_net.Write(test_bytes, 0, test_nwrite, out var nwritten);
						if (nwritten == test_nwrite)
						{
							var data = (byte[])null;
							// A device-info scan expects a full 47-byte test reply to parse. A
							// quick scan reads only three bytes.
							if (need_device_info == true)
								data = new byte[47];
							else
								data = new byte[3];
							var nread = 0;
							if (need_device_info == true)
							{
								// Up to five reads fill the same buffer, each starting where the
								// last one stopped, until all 47 bytes are in.
								for (int j = 0; j < 5; j++)
								// 需要读取这么多次的原因：
								// 1, 需要遍历所有(255)个IP地址。若等待3秒，则需要>12分钟。
								// 2, 然而，在真正PLC在列表内时，只在此时等待3.1秒。
								{
									int nreadc = 0;
									ls_net.Read(data, nread, 47 - nread, out nreadc);
									nread += nreadc;
									if (nread == 47)
									{
										var test_recv = new CommTestPackage();
										var result = test_recv.Read(data, 0, nread);
										// A reply that parses with an error is dropped, and its
										// address is not recorded.
										if (result != null && result.E != Enum_CommError.Success)
											break;
										ls_net.Flush();
										lock (accepted_ips)
											accepted_ips.Add(ip);
										lock (netdevs)
											netdevs.Add(ip, test_recv);
										var mac = ls_net.GetMacAddress();
										lock (netmacs)
											netmacs.Add(ip, mac);
										break;
									}
								}
							}
							else
							{
								ls_net.Read(data, 0, 3, out nread);
								// The quick scan accepts an address only when exactly three bytes
								// come back and they equal the three fixed values tested here.
								if (nread == 3 && data[0] == 240 && data[1] == 241 && data[2] == 242)
								{
									ls_net.Flush();
									lock (accepted_ips)
										accepted_ips.Add(ip);
								}
							}
						}
					}
				}
				catch (Exception)
				{
					// 太多时导致多余警告弹窗。
				}
				finally
				{
					ls_net?.Close();
					// The count rises once per address on every path, including early returns and
					// exceptions, because it sits in finally.
					Interlocked.Increment(ref netdev_work_done);
				}
			});
			// Only a scan that claimed the runner frees it. A scan run inside a job, or one
			// already aborted, leaves e unchanged.
			if (E == Enum_IDownloadRunner.DetectNetwork)		// 在超时完成时，才能设置为Free。
				e = Enum_IDownloadRunner.Free;

			lock (accepted_ips)
			{
				if (accepted_ips.Count() == 0)
					return false;
				// Addresses are added as workers finish, so accepted_ips[0] is the first address
				// to answer, not the lowest one.
				net0.IP = accepted_ips[0];
				var bytes = net0.IP.GetAddressBytes();
				uint ip_filterd = 0;
				foreach(var b in bytes)
				{
					ip_filterd <<= 8;
					ip_filterd |= b;
				}
				com.NetParams.IPAddress = (int)ip_filterd;
				return true;
			}
		}
		/// <summary>
		/// Fraction of addresses handled, from 0 to 1. Example: 64 done out of 256 gives 0.25. A
		/// non-positive total gives 0.
		/// </summary>
		public double DetectNetworkFinishValue()
		{
			if (netdev_work_total <= 0)
				return 0;
			return ((double)netdev_work_done) / netdev_work_total;
		}
		/// <summary>
		/// Pause and Resume only flip the flag the workers poll; they do not touch the stage.
		/// </summary>
		public void DetectNetworkPause()
		{
			netdev_pause = true;
		}
		public void DetectNetworkResume()
		{
			netdev_pause = false;
		}
		/// <summary>
		/// Ends the scan early by freeing the runner, which every remaining worker checks. This
		/// also frees a runner that was in another stage.
		/// </summary>
		public void DetectNetworkAbort()
		{
			netdev_pause = false;
			e = Enum_IDownloadRunner.Free;
		}



		/// <summary>
		/// 大包大小，跟仿真器大包大小有关。
		/// </summary>
		/// <returns></returns>
		public int GetUsbBigPackSize(IDevice dev)
		{
			// Page size for USB binary download: 51200 bytes when no device is given, otherwise
			// the device's UsbPackSize.
			if (dev == null)
				return 51200;
			return dev.UsbPackSize;
		}

		/// <summary>
		/// 仿真器和通信口下载数据包大小。
		/// </summary>
		/// <returns></returns>
		public int GetSerialPortPackSize(IDevice dev)
		{
			// Serial links use the configured pack size only for RT1061 devices. Every other case,
			// network included, gets 1024 bytes.
			if (com.Way.E == Enum_CommWay.Serial)
			{
				if (dev != null && dev.IsRT1061)
					return com.PortDownloadParams.PackSize;
				return 1024;
			}
			else
			{
				return 1024;
			}
		}
		/// <summary>
		/// 通信口非RT查找表/数据记录表下载数据包大小。
		/// </summary>
		/// <returns></returns>
		public int GetOtherDataPackSize(IDevice dev)
		{
			// Packet size for data blocks. Any link other than USB uses 256 bytes. On USB,
			// traditional CPUs that cannot download online use 54 bytes and all others 64. The USB
			// branch reads dev.Cpu, so dev must not be null there.
			if (com.Way.E != Enum_CommWay.Usb)
			{
				return 256;
			}
			else
			{
				switch(dev.Cpu.Tranditional && dev.Cpu.OnlineDownloadInTranditional == false)
				{
					case true:
						return 54;		// 只有54个字节
					default:
						return 64;
				}
			}
		}

		/// <summary>
		/// 获取数据类型。进度条用。
		/// </summary>
		public ICommProjectDataType GetDataType()
		{
			// Maps a download stage to the data block it sends; the result also tags the packages.
			// Stages that send no block give null.
			switch (e)
			{
				case Enum_IDownloadRunner.DownloadBinary:		// hex
					return data.GetType(Enum_ICommProjectDataType.Binary);
				case Enum_IDownloadRunner.DownloadConfig:
					return data.GetType(Enum_ICommProjectDataType.Config);
				case Enum_IDownloadRunner.DownloadHashCode:
					return data.GetType(Enum_ICommProjectDataType.HashCode);
				case Enum_IDownloadRunner.DownloadPlsBlock:
					return data.GetType(Enum_ICommProjectDataType.PlsBlock);
				case Enum_IDownloadRunner.DownloadPlsTable:
					return data.GetType(Enum_ICommProjectDataType.PlsTable);
				case Enum_IDownloadRunner.DownloadProject:		// xml
					return data.GetType(Enum_ICommProjectDataType.ProjectFile);
				case Enum_IDownloadRunner.DownloadModbus:
					return data.GetType(Enum_ICommProjectDataType.Modbus);
				case Enum_IDownloadRunner.DownloadProjectOnline:		// userbin
					return data.GetType(Enum_ICommProjectDataType.UserBinary);
				case Enum_IDownloadRunner.DownloadRunTime:
					return data.GetType(Enum_ICommProjectDataType.RT);
				default:
					return null;
			}
		}
		/// <summary>
		///  获取文件大小描述文本。
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public string GetByteSizeFormat(int bytes)
		{
			// Example: 900 gives "900 bytes", 1536 gives "1.50 KB", and 3145728 gives "3.00 MB".
			if (bytes < 1024)
				return string.Format("{0} bytes", bytes);
			else if (bytes < 1048576)
				return string.Format("{0:f2} KB", bytes / 1024.0);
			else
				return string.Format("{0:f2} MB", bytes / 1048576.0);
		}
		/// <summary>
		/// 获取当前步骤进度条描述文本。
		/// </summary>
		/// <returns></returns>

		public string GetProgressMessage(int targeteddatasize = 0)
		{
			// Builds "stage text(size/capacity)" for the data stages. The prepare and initialize
			// stages return plain text, and any other stage an empty string.
			var process = string.Empty;
			switch (e)
			{
				case Enum_IDownloadRunner.DataPrepare:
					return Resources.Message_GeneratingDownloadFile;
				case Enum_IDownloadRunner.DownloadBinary:		// hex
					process = Resources.Message_DownloadingBinary;
					break;
				case Enum_IDownloadRunner.DownloadProjectOnline:
					process = Resources.Message_DownloadingUserBinary;
					break;
				case Enum_IDownloadRunner.DownloadProject:
					process = Resources.Message_DownloadingProject;
					break;
				case Enum_IDownloadRunner.DownloadConfig:
					process = Resources.Message_DownloadingConfig;
					break;
				case Enum_IDownloadRunner.DownloadPlsBlock:
					process = Resources.Message_DownloadingPlsBlock;
					break;
				case Enum_IDownloadRunner.DownloadPlsTable:
					process = Resources.Message_DownloadingPlsTable;
					break;
				case Enum_IDownloadRunner.DownloadModbus:
					process = Resources.Message_DownloadingModbus;
					break;
				case Enum_IDownloadRunner.DownloadHashCode:
					process = Resources.Message_DownloadingHashCode;
					break;
				case Enum_IDownloadRunner.DownloadRunTime:
					process = Resources.Message_DownloadingProjectOnline;
					break;
				case Enum_IDownloadRunner.InitializeElement:
					return Resources.Message_InitializeElement;
				case Enum_IDownloadRunner.InitializeLadEx:
					return Resources.Message_InitializeLadEx;
				default:
					return string.Empty;
			}
			// The size shown is the passed size when positive, otherwise the byte count of the
			// current block. Example: 70000 bytes against a capacity of 131072 gives "(68.36
			// KB/128.00 KB)".
			var datasize = 0;
			if (targeteddatasize > 0)
				datasize = targeteddatasize;
			else
				datasize = data.GetBytes()?.Count() ?? 0;
			var descsize = GetByteSizeFormat(datasize);
			var descmax = GetByteSizeFormat(data.DataType?.MaxinumCapacity ?? 0);
			return string.Format("{0}({1}/{2})", process, descsize, descmax);
		}
		/// <summary>
		/// 获取成功描述文本。
		/// </summary>
		/// <returns></returns>
		public string GetSuccessMessage()
		{
			// Run, Stop, reset and IAP reload have their own texts. Every other target, connection
			// checks included, uses the download text.
			switch (enumtarget)
			{
				case Enum_DownloadTarget.Run:
					return Resources.Message_PlcRunSuccess;
				case Enum_DownloadTarget.Stop:
					return Resources.Message_PlcStopSuccess;
				case Enum_DownloadTarget.ResetFactory:
					return Resources.Message_ResetFactorySuccess;
				case Enum_DownloadTarget.ReloadIap:
					return Resources.Message_IapReloadSuccess;
				default:
					return Resources.Message_DownloadSuccess;
			}
		}
		/// <summary>
		/// 获取失败描述文本。
		/// </summary>
		/// <returns></returns>
		public string GetFailedMessage()
		{
			switch (enumtarget)
			{
				case Enum_DownloadTarget.Run:
					return Resources.Message_PlcRunFailed;
				case Enum_DownloadTarget.Stop:
					return Resources.Message_PlcStopFailed;
				case Enum_DownloadTarget.ResetFactory:
					return Resources.Message_ResetFactoryFailed;
				case Enum_DownloadTarget.ReloadIap:
					return Resources.Message_IapReloadFailed;
				default:
					return Resources.Message_DownloadFailed;
			}
		}

		/// <summary>
		/// 是否可以后台工作。
		/// </summary>
		/// <returns></returns>
		public bool CanBackWork()
		{
			// Run, Stop and reset targets may always work in the background. Otherwise only the
			// stages from data preparation to Finish qualify, so the connect, password and
			// initialize stages stay in the foreground.
			if (enumtarget == Enum_DownloadTarget.Run ||
					enumtarget == Enum_DownloadTarget.Stop ||
					enumtarget == Enum_DownloadTarget.ResetFactory)				// 没有下载，直接可以使用后台规则。
				return true;
			switch (e)
			{
				case Enum_IDownloadRunner.DataPrepare:
				case Enum_IDownloadRunner.RunToStop:					// 中间步骤也算
				case Enum_IDownloadRunner.DownloadBinary:
				case Enum_IDownloadRunner.DownloadRunTime:
				case Enum_IDownloadRunner.DownloadProjectOnline:
				case Enum_IDownloadRunner.DownloadProject:
				case Enum_IDownloadRunner.DownloadHashCode:
				case Enum_IDownloadRunner.DownloadPlsTable:
				case Enum_IDownloadRunner.DownloadPlsBlock:
				case Enum_IDownloadRunner.DownloadConfig:
				case Enum_IDownloadRunner.DownloadModbus:
				case Enum_IDownloadRunner.StopToRun:
				case Enum_IDownloadRunner.Finish:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// 是否后台工作。
		/// </summary>
		/// <returns></returns>
		public bool IsBackWork()
		{
			// Always false when App.MC.Backwork is set. Run, Stop and reset targets count as
			// background work; other targets need both CanBackWork and the BackWork config flag.
			if (App.MC.Backwork == true)
				return false;
			if (enumtarget == Enum_DownloadTarget.Run ||
					enumtarget == Enum_DownloadTarget.Stop ||
					enumtarget == Enum_DownloadTarget.ResetFactory)				// 监视时，运行启动按钮，不算后台工作。
				return true;
			return CanBackWork() && (EnumConfig & Enum_DownloadConfig.BackWork) != 0;
		}

		/// <summary>
		/// 将数据切分为数据包。
		/// </summary>
		/// <param name="packets"></param>
		/// <param name="plyload"></param>
		/// <param name="maxSize"></param>
		private void SplitIntoPackets(List<byte[]> packets, byte[] plyload, int maxSize)
		{
			// Cuts plyload into maxSize pieces in order, with a shorter last piece for the
			// remainder. Example: 2500 bytes with maxSize 1024 add pieces of 1024, 1024 and 452
			// bytes. An empty payload adds nothing.
			var plyload_length = plyload.Length;
			int wholePackets = plyload_length / maxSize;
			int remainingBytes = plyload_length % maxSize;

			for (int i = 0; i < wholePackets; i++)
			{
				var packet = new byte[maxSize];
				Array.Copy(plyload, i*maxSize, packet, 0, packet.Length);
				packets.Add(packet);
			}

			if (remainingBytes > 0)
			{
				var packet = new byte[remainingBytes];
				Array.Copy(plyload, wholePackets*maxSize, packet, 0, packet.Length);
				packets.Add(packet);
			}
		}
		#endregion


		#region 事件

		/// <summary>
		/// Succeed is raised on the dispatcher after a foreground success has been shown, and
		/// Failed after a failure has been shown.
		/// </summary>
		public event DownloadEventHandler Event;
		public event EventHandler Succeed;
		public event CommActionEventHandler Failed;
		#endregion

		#region 状态机

		/// <summary>
		/// Builds the download data for the current project when the DataPrepare stage is entered.
		/// It checks that the build output files exist, opens the compiler mappers under the
		/// compiler lock, creates CommProjectData, checks the combined size and moves to RunToStop.
		/// Size and check failures call IvFail. A missing file while the compiler is still busy
		/// leaves the stage unchanged without failing.
		/// </summary>
		public void IvDataPrepare()
		{
			System.Diagnostics.Trace.WriteLine($"{com.Way?.E} IvDataPrepare");
			var pro = App.MC.Pro;
			// Any other stage returns at once, so a stray call cannot rebuild data during a
			// transfer.
			if (e != Enum_IDownloadRunner.DataPrepare)				// 只有下载的时候，才需要重新生成数据。
				return;
			// With Program not selected no compiled files are needed. The data is built straight
			// from the project, and the file checks below are skipped.
			if ((EnumSelect & Enum_DownloadSelect.Program) == 0)
			{
				data = new CommProjectData(pro, true);		// 各个数据块经Xml格式化，是否跳过副作用
				IvNextStage(Enum_IDownloadRunner.RunToStop);
				return;
			}

			// 执行数据编译。
			if (e == Enum_IDownloadRunner.DataPrepare)
			{
				// Build outputs that must exist. Under the online strategy a different map file is
				// checked.
				var mapfile = $"{App.Path}\\aa.map";
				var disasmfile = $"{App.MC.Cpl.GetBuildingDirectory()}\\disasm_aux.bin";
				var mapauxfile = $"{App.MC.Cpl.GetBuildingDirectory()}\\map_aux.bin";
				if (CompileSystem.IsOnlineDownloadStrategy)
					 mapfile = $"{App.Path}\\aauser.map";
				var trad = App.MC.Pro.Device.Cpu.Tranditional;
				var compiled = false;
				var checkstep = 0;
				// Up to five passes, but only an exception leads to another pass. Each break
				// leaves the loop at once, after the finally block below has run.
				for (int i = 0; i < 5; i++)
				{
					try
					{
						if (pro == null)
						{
							Close();
							break;
						}
						// checkstep records how far the file checks got, and the failure log
						// prints it. Example: a missing map file logs step 8.
						checkstep = 1;
						if (CompileSystem.IsOnlineDownloadStrategy)
						{
							checkstep = 2;
							if ((EnumSelect & Enum_DownloadSelect.OnlineDownload) == 0)
							{
								if (string.IsNullOrEmpty(pro.BinFile))
									break;
								checkstep = 3;
								if (File.Exists(pro.BinFile) == false)
									break;
							}
							checkstep = 4;
							if (string.IsNullOrEmpty(pro.UserBinFile))
								break;
							checkstep = 5;
							if (File.Exists(pro.UserBinFile) == false)
								break;
							try
							{
								var XX = File.ReadAllBytes(pro.UserBinFile);
								// A user binary shorter than 8 bytes, or one whose first eight
								// bytes are all 0xFF, counts as not built. Example: FF FF FF FF FF
								// FF FF 00 passes, because the loop stops at index 7.
								if (XX.Length < 8)
									break;
								int zeroCount = 0;
								for (zeroCount = 0; zeroCount < 8; zeroCount++)
								{
									if (XX[zeroCount] != 0xFF)
										break;
								}
								if (zeroCount >= 8)
									break;
							}
							catch (Exception)
							{
								break;
							}
						}
						else
						{
							checkstep = 6;
							if (string.IsNullOrEmpty(pro.BinFile))
								break;
							checkstep = 7;
							if (File.Exists(pro.BinFile) == false)
								break;
						}
						checkstep = 8;
						if (File.Exists(mapfile) == false)
							break;
						checkstep = 9;
						// Only non-traditional CPUs need the two auxiliary files.
						if (trad == false)
						{
							if (File.Exists(disasmfile) == false)
								break;
							checkstep = 10;
							if (File.Exists(mapauxfile) == false)
								break;
							checkstep = 11;
						}
						// Set before the guard and the lock, so the finally block does not fail
						// the job for any later break.
						compiled = true;
						// Only the first caller after the stage was entered builds the data. A
						// second concurrent call stops here without touching data.
						if (Interlocked.CompareExchange(ref dataprepared, 1, 0) == 1)
							break;
						// The compiler object is locked while its mappers are opened, used by
						// CommProjectData and closed; CreateFile uses the same lock. The finally
						// closes the mapper on every path out of the block.
						lock (App.MC.Cpl)
						{
							try
							{
								if (pro.Device.Cpu.Tranditional && pro.Device.Cpu.OnlineDownloadInTranditional == false)
								{
									App.MC.Cpl.OpenMapper();
								}
								else
								{
									var ver = App.MC.Pro?.Device?.Cpu?.AppVersion ?? App.Version_Iap;
									App.MC.Cpl.OpenUserMapper();
									App.MC.Cpl.OpenMapper(ver);
								}
								if (pro.IsDownloadSaveAsSR3Format() == true)
								{
									pro.SR3Saver = new SR3Saver(true);
									if ((EnumSelect & Enum_DownloadSelect.Comment) == 0)
										pro.SR3Saver.DontSaveComment();
								}
								else
									pro.SR3Saver = null;
								data = new CommProjectData(pro);
								// Adds up the RT, project file and config sizes and checks them
								// against a limit. HPM devices allow 1 MB. Others allow 128 KB,
								// and the limit applies only to non-traditional CPUs without
								// traditional online download. Example: 100000 + 30000 + 2000 =
								// 132000 bytes exceeds 131072, so a non-HPM job fails, and both
								// sizes appear in the message.
								var max = 1024 * 1024;
								/* 计算HPM和XHSC的数据容量
								 * 这个函数不能多处运行，而且要锁保护。假设在另外一个线程里，也修改ICommProject.DataType为Bin, 那么此代码段就失败了。
								 */
								var datatype = data.GetType(Enum_ICommProjectDataType.RT);						// RT
								data.DataType = datatype;
								var lbyte = data.GetBytes().ToArray().Length;
								datatype = data.GetType(Enum_ICommProjectDataType.ProjectFile);							// Xml
								data.DataType = datatype;
								lbyte += data.GetBytes().ToArray().Length;
								datatype = data.GetType(Enum_ICommProjectDataType.Config);						// Config
								data.DataType = datatype;
								lbyte += data.GetBytes().ToArray().Length;
								if (data.Device.IsHPM == true)
								{
									if (lbyte > max)
									{
										IvFail(string.Format(Resources.Message_DownloadFailed_Exceed_Capacity, GetByteSizeFormat(max), GetByteSizeFormat(lbyte)));
										break;
									}
								}
								else
								{
									max = 1024 * 128;
									if (data.Device.Cpu.Tranditional == false &&
										data.Device.Cpu.OnlineDownloadInTranditional == false &&
										lbyte > max)
									{
										IvFail(string.Format(Resources.Message_DownloadFailed_Exceed_Capacity, GetByteSizeFormat(max), GetByteSizeFormat(lbyte)));
										break;
									}
								}
							}
							catch (Exception ex)
							{
								throw ex;
							}
							finally
							{
								App.MC.Cpl.CloseMapper();
							}
						}
						// Reached only when the data was built within the limits; the capacity
						// failures break out before it.
						IvNextStage(Enum_IDownloadRunner.RunToStop);
						break;
					}
					catch (Exception ex)
					{
						App.Log.WriteDate(ex.Message);
						App.Log.WriteLine(ex.StackTrace);
						// A random wait of up to 200 ms before the next pass.
						Thread.Sleep(new Random().Next(200));		// 单线程编译准备而已
					}
					finally
					{
						// Fails the job only when the file checks did not pass and the compiler,
						// its queue and the gcc step are all idle. While a build is still running,
						// the runner stays in DataPrepare.
						if (compiled == false && App.MC.Cpl.Count == 0 && App.MC.Cpl.IsWorking == false && App.MC.Pro.IsGccWorking == false)
						{
							App.Log.WriteDate("IvDataPrepare failed at step {0}", checkstep);
							IvFail();
						}
					}
					// An IvFail during the pass frees the runner, which stops the retries.
					if (E == Enum_IDownloadRunner.Free)
						break;
				}
			}
		}


		/// <summary>
		/// Asks the user a yes/no question in the dialog and blocks until it is answered. Under a
		/// superior system the answer is always yes.
		/// </summary>
		public bool IvQuestAndWait(string message)
		{
			if (superior != null)
				return true;
			return schedialog.AppendYesNo(message) == Enum_MessageBoxResult.YES;
		}

		/// <summary>
		/// 密码状态机。
		/// </summary>
		protected void IvPassword()
		{
			// Asks for the password of the current password stage. The check sends a password
			// package and waits for the PLC's answer. Under a superior system the check is only
			// handed over through superinfo, and the superior calls it later. Stand-alone, the
			// dialog runs the check on a worker thread and the stage advances on acceptance.
			System.Diagnostics.Trace.WriteLine($"{com.Way?.E} IvPassword");
			var message = string.Empty;
			var info = Enum_DownloadSuperiorInfo.None;
			switch (e)
			{
				default:
					return;
				case Enum_IDownloadRunner.Quest_DownloadPassword:
					message = Resources.Message_InputDownloadPassword;
					info = Enum_DownloadSuperiorInfo.DownloadPassword;
					break;
				case Enum_IDownloadRunner.Quest_UploadPassword:
					message = Resources.Message_InputUploadPassword;
					info = Enum_DownloadSuperiorInfo.UploadPassword;
					break;
				case Enum_IDownloadRunner.Quest_MonitorPassword:
					message = Resources.Message_InputMonitorPassword;
					info = Enum_DownloadSuperiorInfo.MonitorPassword;
					break;
			}
			// Password check used by both the dialog and the superior system. It blocks its caller
			// on ev until OnComEvent reports the PLC's answer to a PasswordPackage.
			Func<string, bool> access = password =>
			{
				if (string.IsNullOrEmpty(password))
					return false;
				// Empty passwords and passwords longer than 24 characters are refused locally,
				// without sending anything.
				if (password.Length > 24)
					return false;
				var package = (PasswordPackage)null;
				if (e == Enum_IDownloadRunner.Quest_DownloadPassword)
					package = new DownloadPasswordPackage();
				else if (e == Enum_IDownloadRunner.Quest_UploadPassword)
					package = new UploadPasswordPackage();
				else if (e == Enum_IDownloadRunner.Quest_MonitorPassword)
					package = new MonitorPasswordPackage();
				else
					return true;
				package.Password = password;
				// The package carries both the plain password and its MD5 form.
				var md5 = new MD5String(password);
				package.Password_MD5 = md5.Data;
				var action = new CommAction(package);
				// Cleared before queueing so an acceptance left from an earlier check cannot be
				// read.
				passwordaccepted = false;
				com.Add(action);
				ev.WaitOne();
				if (passwordaccepted == true)
					superinfo.Reset();
				else
					superinfo.Message = Resources.Message_PasswordError;
				return passwordaccepted;
			};
			// Under a superior system nothing is shown and the stage does not move here; the
			// superior reads superinfo and calls PasswordAssert.
			if (superior != null)
			{
				superinfo.E = info;				// 上级系统需要处理密码。
				superinfo.Message = message;
				superinfo.PasswordAssert = access;
				return;
			}
			// The prompt runs off the calling thread because AppendPassword blocks until the user
			// is done, and the check inside it waits on ev.
			Task.Factory.StartNew(() =>
			{
				// 个体模式则直接显示输入框。之前的基准状态机已经很好地处理了返回状态。
				var asserted = schedialog.AppendPassword(message, Resources.Message_PasswordError, Resources.Message_PasswordAccept, access);
				// On acceptance the chain goes download, upload, monitor, then DataPrepare, the
				// same order as PasswordAccept.
				if (asserted)
				{
					switch (e)
					{
						default:
							return;
						case Enum_IDownloadRunner.Quest_DownloadPassword:
							IvNextStage(Enum_IDownloadRunner.Quest_UploadPassword);
							break;
						case Enum_IDownloadRunner.Quest_UploadPassword:
							IvNextStage(Enum_IDownloadRunner.Quest_MonitorPassword);
							break;
						case Enum_IDownloadRunner.Quest_MonitorPassword:
							IvNextStage(Enum_IDownloadRunner.DataPrepare);
							break;
					}
				}
				else
				{
					IvFail();
				}
			});
		}

		/// <summary>
		/// Enters a stage and queues its work. Many stages only queue packages and return, and
		/// their reply in OnComEvent calls this again. Others move on at once by calling this
		/// recursively, so one call can pass through several stages before it returns.
		/// </summary>
		public void IvNextStage(Enum_IDownloadRunner nextstage)
		{
			System.Diagnostics.Trace.WriteLine($"{com.Way?.E} IvNextStage {nextstage}");
			e = nextstage;
			// The bar is hidden on each stage change; the data stages show it again once their
			// packages are queued.
			progress.IsActive = false;
			// Devices without PLS block support skip straight to the config stage.
			if (e == Enum_IDownloadRunner.DownloadPlsBlock &&
				data.Device.IsSupportPlsBlock == false)				// 型号不支持
				IvNextStage(Enum_IDownloadRunner.DownloadConfig);
			else
				switch (e)
				{
					default:
						return;
					// Matches the PLC's reported device against the project device. A superior
					// system is told the device and takes over from here. Stand-alone, a match
					// goes on to the expansion checks, a related or user-approved model becomes
					// the project device, and an unknown or rejected one fails.
					case Enum_IDownloadRunner.Quest_DeviceChange:
						// 在线升级只支持新型号升级
						if (plcinfo == null ||
							App.MC.Pro?.Device == null)
						{
							IvFail("未知型号。");
							return;
						}
						if (superior != null)
						{
							CheckOnlineDownload();
							superior.IvDeviceDetermined(this);
						}
						else
						{
							// dev0 starts as the device for the reported code, or null when that
							// code is unknown.
							IDevice dev0 = Device.Get(plcinfo.DeviceIdenCode);
							var dev = App.MC.Pro.Device;
							var replacement = false;
							if (dev0 != null)				// 获取拓展型号信息
							{
								var devs = new List<IDevice>();
								// Builds the model family from the base model and all its
								// children, starting from the parent when dev0 is itself a child.
								if (dev0.Parent == null)		// 本型号非拓展型号
								{
									devs.Add(dev0);
									devs.AddRange(dev0.Children);
								}
								else
								{
									devs.Add(dev0.Parent);
									devs.AddRange(dev0.Parent.Children);
								}
								// When any family member is ForceUse, the choice is recomputed.
								// Ordinary members are tried first and ForceUse members second,
								// and the last one whose CanDownload accepts plcinfo wins, so a
								// matching ForceUse model overrides ordinary ones. No match leaves
								// dev0 null.
								if (devs.FirstOrDefault(_dev => _dev.ForceUse) != null)		// 下载程序指定了型号
								{
									replacement = true;
									dev0 = null;
									foreach (var d in devs.Where(_dev=>_dev.ForceUse == false))
									{
										if (d.CanDownload(plcinfo))
											dev0 = d;
									}
									foreach (var d in devs.Where(_dev => _dev.ForceUse == true))
									{
										if (d.CanDownload(plcinfo))
											dev0 = d;
									}
								}
							}
							// An unknown model fails with its code in four hex digits.
							if (dev0 == null)						// 已知型号为空，弹窗提示
							{
								if (App.MitarixDrawStartInfo != null)
								{
									var message = string.Format("不支持下载旧型号一体机（0x{0:X4}）。", plcinfo.DeviceIdenCode);
									schedialog.AppendYes(message);
								}
								IvFail(string.Format("未知型号。（0x{0:X4}）", plcinfo.DeviceIdenCode));
							}
							else if (dev0 == dev)		// 两个型号完全一致的情况
							{
								CheckOnlineDownload();
								// Offline download over Ethernet needs IAP 3.1.6 or newer.
								// Example: IAP 3.1.5 over Ethernet with canonlinedownload false
								// fails, while the same IAP with online download allowed goes on.
								var dl_ver = new Version(3, 1, 6);
								if (plcinfo.IapVersion < dl_ver && com.Way.E == Enum_CommWay.Net && canonlinedownload == false)
								{
									IvFail(string.Format(Resources.IAP_Versions_Do_Not_Support_Network_Firmware_Updates, dl_ver, plcinfo.IapVersion));
									return;
								}
								IvNextStage(Enum_IDownloadRunner.Quest_ExpansionChange);
							}
							else if (dev0.Parent == dev || dev.Parent == dev0 ||	// 们的型号是父子、是兄弟，或无所谓，直接修改为设备的型号（不再弹窗询问了,15.2离现在太远了）
									 (dev0.Parent != null && dev0.Parent == dev.Parent) ||
									(App.MitarixDrawStartInfo == null && IvQuestAndWait(Resources.Message_ChangeDevice)))
							{
								if (plcinfo == null)
									IvFail();
								// With a forced-model replacement the device objects themselves
								// are compared; otherwise only their identify codes are compared.
								bool notequal = false;
								if (replacement)
								{
									notequal = dev0 != dev;
								}
								else
								{
									notequal = dev0.IdentifyCode != dev.IdentifyCode;
								}
								if (notequal)
								{
									// The project device is switched and recompiled through
									// DispatcherInvoke before the online-download check reads it.
									App.MW.DispatcherInvoke(() =>
									{
										App.MC.Pro.Device = dev0;
										App.MC.Pro.Compile();
									});
								}
								CheckOnlineDownload();
								var dl_ver = new Version(3, 1, 6);
								if (plcinfo.IapVersion < dl_ver && com.Way.E == Enum_CommWay.Net && canonlinedownload == false)
								{
									IvFail(string.Format(Resources.IAP_Versions_Do_Not_Support_Network_Firmware_Updates, dl_ver, plcinfo.IapVersion));
									return;
								}
								IvNextStage(Enum_IDownloadRunner.Quest_ExpansionChange);
							}
							else if (App.MitarixDrawStartInfo != null)
							{
								var message = string.Format("设置型号{0}与实际型号{1}不一致。", dev.Name, dev0.Name);
								schedialog.AppendYes(message);
								IvFail(message);
							}
							else
							{
								IvFail();
							}
						}
						return;
					// Decides whether expansion modules or plugins must be detected. A running
					// PLC, a superior system, or a project that needs neither detection goes on to
					// the password stages. Otherwise detection is handed to App.MC.ExpaDector, and
					// this call returns without choosing the next stage.
					case Enum_IDownloadRunner.Quest_ExpansionChange:
						// 先检查设备运行模式
						if (plcinfo.Status == Enum_RunStatus.Run)
						{
							IvNextStage(Enum_IDownloadRunner.Quest_DownloadPassword);
							return;
						}

						var flag = Enum_ExpansionDetectFlag.None;

						// 已经初始化过数据即可返回
						if (superior != null)
						{
							IvNextStage(Enum_IDownloadRunner.Quest_DownloadPassword);
							return;
						}
						// Modules are not detected when the project uses none or uses CAN; plugins
						// are not detected when the device allows none.
						if (!App.MC.Pro.Para.ExMods.IsUsed)
						{
							flag |= Enum_ExpansionDetectFlag.DontDetectModule;
						}
						if (App.MC.Pro.Para.ExMods.IsCAN)
						{
							flag |= Enum_ExpansionDetectFlag.DontDetectModule;
						}
						if (!App.MC.Pro.Device.AllowPlugins)
						{
							/*
							 * 拓展模块在嵌入型PLC上的时候，不能添加拓展模块。
							 */
							flag |= Enum_ExpansionDetectFlag.DontDetectPlugin;
						}
						if ((flag & Enum_ExpansionDetectFlag.DontDetectModule) != 0 &&
							(flag & Enum_ExpansionDetectFlag.DontDetectPlugin) != 0)
						{
							IvNextStage(Enum_IDownloadRunner.Quest_DownloadPassword);
							return;
						}

						// A monitor status is rewritten before detection starts.
						if (plcinfo.Status == Enum_RunStatus.Monitor)
							plcinfo.Status = Enum_RunStatus.UnknownSource;

						App.MC.ExpaDector.PlcInfo = plcinfo;
						App.MC.ExpaDector.ExecuteEx(flag);

						return;
					// Each password stage asks only when the PLC reports that password; otherwise
					// it passes to the next stage.
					case Enum_IDownloadRunner.Quest_DownloadPassword:
						// 扩展卡检测之后，直接下载。
						if (plcinfo.HasDownloadPassword == false)
						{
							IvNextStage(Enum_IDownloadRunner.Quest_UploadPassword);
							return;
						}
						IvPassword();
						return;

					// Upload and monitor passwords are asked only for a config-only download, with
					// Config selected and Program not.
					case Enum_IDownloadRunner.Quest_UploadPassword:
						// 扩展卡检测之后，直接下载。
						if (plcinfo.HasUploadPassword == true &&
							(EnumSelect & Enum_DownloadSelect.Config) != 0 &&
							(EnumSelect & Enum_DownloadSelect.Program) == 0)
						{
							IvPassword();
							return;
						}
						IvNextStage(Enum_IDownloadRunner.Quest_MonitorPassword);
						return;

					case Enum_IDownloadRunner.Quest_MonitorPassword:
						if (plcinfo.HasMonitorPassword == true &&
							(EnumSelect & Enum_DownloadSelect.Config) != 0 &&
							(EnumSelect & Enum_DownloadSelect.Program) == 0)
						{
							IvPassword();
							return;
						}
						IvNextStage(Enum_IDownloadRunner.DataPrepare);
						return;

					// Checks the PLC's IAP version against the device's supported range.
					// Traditional offline devices not in run mode then get a version package,
					// whose reply is handled in OnComEvent. All other cases go on at once through
					// IvAfterBarrier.
					case Enum_IDownloadRunner.Barrier:
						if (App.Ignore_Iap_Version == false)			// 忽略IAP版本进度条，快速复位。
						{
							var info = Device.Get(plcinfo.DeviceIdenCode)?.Cpu;
							if (info != null)
							{
								// Example: with a supported range of 2.0.0 to 3.9.9, IAP 1.9.0
								// fails as too low and 4.0.0 as too high. App.Ignore_Iap_Version
								// skips the whole range check.
								if (plcinfo.IapVersion < info.MinorIapVersion)
								{
									string message = string.Format(Resources.Format_PlcIapVersionTooLow_0Version, plcinfo.IapVersion);
									IvFail(message);
									return;
								}
								if (plcinfo.IapVersion > info.MajorIapVersion)
								{
									string message = string.Format(Resources.Format_PlcIapVersionTooHigh_0Version, plcinfo.IapVersion);
									IvFail(message);
									return;
								}
							}
						}
						if (App.MitarixDrawStartInfo != null)
						{
							var dl_ver = plcinfo.IapVersion;
							// When MitarixDrawStartInfo is set, an IAP main version below 3 fails.
							if (dl_ver.Ver_Main < 3)
							{
								var message = string.Format("不支持下载旧型号一体机。");
								IvFail(message);
								return;
							}
						}

						/* 需要告诉PLC发下去的程序类型。程序需要判断类型，做出不同的措施。
						 * App, IAP.
						 */
						if (plcinfo.Status != Enum_RunStatus.Run)
						{
							var device = Device.Get(plcinfo.DeviceIdenCode);
							if (device != null)
							{
								if (device.Cpu?.Tranditional == true &&
							device.Cpu?.OnlineDownloadInTranditional == false)
								{
									var action = new CommAction(new SendVersionPackage());
									com.Add(action);
									return;
								}
							}
						}
						IvAfterBarrier();
						return;

					// Shows a scrolling bar and then builds the data synchronously in
					// IvDataPrepare. In background work all dialogs are closed instead of a line
					// being added.
					case Enum_IDownloadRunner.DataPrepare:
						// Cleared so the IvDataPrepare guard lets this pass build the data.
						dataprepared = 0;
						progress.Message = Resources.Message_GeneratingDownloadFile;
						progress.IsScrolling = true;
						progress.IsActive = true;
						progress.Value = 0;
						if (superior == null)
						{
							if (IsBackWork())
								App.MW.DispatcherInvoke(() =>
								{
									App.MW.DialogCloseAll();
								});
							else
								schedialog.Append(Enum_ProgressStatus.Scrolling, progress.Message);
						}
						IvDataPrepare();
						return;

					// Stops the PLC when needed and picks the first transfer stage. A Stop target
					// only sends the stop switch. When a stop is wanted before the download, the
					// user is asked, unless the job is an online download without reboot.
					case Enum_IDownloadRunner.RunToStop:
						if (EnumTarget == Enum_DownloadTarget.Stop)
						{
							var switchpack = new CommAction(new SwitchStopPackage());
							com.Add(switchpack);
							return;
						}
						if ((EnumConfig & Enum_DownloadConfig.HintRunToStop) != 0 &&                // 配置StopBeforeDownload
							(EnumSelect & Enum_DownloadSelect.Program) != 0)
						{
							if ((EnumSelect & Enum_DownloadSelect.OnlineDownload) == 0 ||
								(EnumConfig & Enum_DownloadConfig.Reboot) != 0)
							{
								if (IvQuestAndWait(Resources.Message_RunToStop) == false) // 询问：运行切停止
								{
									IvFail();
									return;
								}
							}
						}

						// Config only goes to DownloadConfig, and online goes to DownloadRunTime;
						// both also queue a stop switch when Reboot is set, without waiting for
						// it. A PLC in monitor mode gets a stop switch first, and its reply picks
						// the stage. Otherwise the job goes straight to DownloadBinary.
						if ((EnumSelect & Enum_DownloadSelect.Program) == 0)									// OnlyCommunicationVersion
						{
							if ((EnumConfig & Enum_DownloadConfig.Reboot) != 0)
							{
								var switchpack = new CommAction(new SwitchStopPackage());
								com.Add(switchpack);
							}
							IvNextStage(Enum_IDownloadRunner.DownloadConfig);
						}
						else if ((EnumSelect & Enum_DownloadSelect.OnlineDownload) != 0)						// OnlyRunTimeVariable
						{
							if ((EnumConfig & Enum_DownloadConfig.Reboot) != 0)
							{
								var switchpack = new CommAction(new SwitchStopPackage());
								com.Add(switchpack);
							}
							IvNextStage(Enum_IDownloadRunner.DownloadRunTime);
						}
						else if (plcinfo.Status == Enum_RunStatus.Monitor)
						{
							var switchpack = new CommAction(new SwitchStopPackage());
							com.Add(switchpack);
						}
						else
						{
							IvNextStage(Enum_IDownloadRunner.DownloadBinary);
						}
						return;

					// A Run target only sends the run switch. After a download the run switch is
					// sent unless HintStopToRun is set and the user says no; the job then ends as
					// a success without starting the PLC.
					case Enum_IDownloadRunner.StopToRun:
						if (EnumTarget == Enum_DownloadTarget.Run)
						{
							var switchpack = new CommAction(new SwitchRunPackage());
							com.Add(switchpack);
							return;
						}
						// 当下载数据、断电重连、并且配置了Start，就切换。
						if ((EnumConfig & Enum_DownloadConfig.HintStopToRun) == 0 ||			// 没下载配置，继续。
							IvQuestAndWait(Resources.Message_StopToRun))					// 询问：停止切运行
						{
							var switchpack = new CommAction(new SwitchRunPackage());
							com.Add(switchpack);
							return;
						}
						IvSuccess();
						return;
					// Queues an optional clock write and the finish package. OnComEvent moves on
					// once the queue has drained.
					case Enum_IDownloadRunner.Finish:
						if ((EnumConfig & Enum_DownloadConfig.WriteRealTime) != 0) // 配置改变系统时间
						{
							var writesys = new CommAction(new WriteRealTimePackage());
							com.Add(writesys);
						}
						var finish = new CommAction(new DownloadAllFinishPackage() { Dev = data.Device });
						com.Add(finish);
						return;
					// Data stages queue a start package, the data in packets, a check package
					// where the stage has one, and an end package, counting each in progtotal.
					// OnComEvent advances when the last reply succeeds.
					case Enum_IDownloadRunner.DownloadRunTime:
					case Enum_IDownloadRunner.DownloadProjectOnline:
					case Enum_IDownloadRunner.DownloadProject:
					case Enum_IDownloadRunner.DownloadHashCode:
					case Enum_IDownloadRunner.DownloadPlsTable:
					case Enum_IDownloadRunner.DownloadPlsBlock:
					case Enum_IDownloadRunner.DownloadConfig:
					case Enum_IDownloadRunner.DownloadModbus:
					{
						progtotal = 0;
						progfinished = 0;
						if (e == Enum_IDownloadRunner.DownloadRunTime ||
							e == Enum_IDownloadRunner.DownloadConfig)
						{
							// One-step path for RunTime and Config under the online strategy. The
							// RT block, project file and config go as one stream between
							// OneStepDownloadStart and OneStepDownloadEnd.
							if (OneStepDownload)
							{
								// With neither Program nor Config selected there is nothing to
								// send, and the job goes straight to StopToRun.
								if ((EnumSelect & (Enum_DownloadSelect.Program | Enum_DownloadSelect.Config)) == 0)
								{
									if (OneStepDownload)
									{
										IvNextStage(Enum_IDownloadRunner.StopToRun);
									}
                                    else if(CompileSystem.OptimizeFlashFixed)
                                    {
										IvNextStage(Enum_IDownloadRunner.DownloadProject);
									}
									else if ((EnumSelect & Enum_DownloadSelect.Config) != 0)
									{
										IvNextStage(Enum_IDownloadRunner.DownloadConfig);
									}
									else
                                    {
										IvNextStage(Enum_IDownloadRunner.Finish);
									}
									return;
								}
								// Each block is read with its own capacity: RT 1 MB on HPM or 128
								// KB otherwise, project file 128 KB, config 32 KB. DataType is set
								// back to RT afterwards, so the later packages read the RT type.
								var dtc = data.GetType(Enum_ICommProjectDataType.RT);                           // RT
								var dtx = data.GetType(Enum_ICommProjectDataType.ProjectFile);                          // Xml
								var dtcfg = data.GetType(Enum_ICommProjectDataType.Config);                     // Config
								data.DataType = dtc;
								if (data.Device.IsHPM)
									data.DataType.MaxinumCapacity = 1024 * 1024;
								else
									data.DataType.MaxinumCapacity = 1024 * 128;
								var FPGAData = data.GetBytes().ToArray();
								data.DataType = dtx;
								data.DataType.MaxinumCapacity = 1024 * 128;      //FPGA  长度不够会数组越界  memory  Segmentation
								var xmlFlash = data.GetBytes().ToArray();
								data.DataType = dtcfg;
								data.DataType.MaxinumCapacity = 1024 * 32;
								var cfgData = data.GetBytes().ToArray();
								data.DataType = dtc;
								// Blocks that are not selected are sent empty.
								if ((EnumSelect & Enum_DownloadSelect.Program) == 0)                              //所有的这些判断是因为有的时候只执行配置下载
									FPGAData = new byte[] { };
								if ((EnumSelect & Enum_DownloadSelect.Program) == 0)
									xmlFlash = new byte[] { };
								if ((EnumSelect & Enum_DownloadSelect.Config) == 0)
									cfgData = new byte[] { };
								// Total bytes shown in the progress text. Example: 90000 + 30000 +
								// 0 gives 120000 bytes.
								var checkDataLenString = 0;
								checkDataLenString += FPGAData.Length;
								checkDataLenString += xmlFlash.Length;
								checkDataLenString += cfgData.Length;
								if (superior == null && IsBackWork() == false)
								{
									var message = GetProgressMessage(checkDataLenString);
									schedialog.Append(Enum_ProgressStatus.Message, message);
									progress.Message = message;
								}
								// An unselected block gets FF FF as its CRC in the start package
								// instead of the CRC of an empty array.
								var tby = CRC16.GetCRC(FPGAData);
								var tbouty = CRC16.GetCRC(xmlFlash);
								var tdata = CRC16.GetCRC(cfgData);

								if ((EnumSelect & Enum_DownloadSelect.Program) == 0)             //output为0之时，表示修改时已经知道flash对应位置并未更新
									tby = new byte[] { 0xff, 0xff };
								if ((EnumSelect & Enum_DownloadSelect.Program) == 0)
									tbouty = new byte[] { 0xff, 0xff };
								if ((EnumSelect & Enum_DownloadSelect.Config) == 0)
									tdata = new byte[] { 0xff, 0xff };
								//需要先发一个开始数据包告诉写入长度
								var downloadStart = new CommAction(new OneStepDownloadStart()
								{
									ProgramLength = FPGAData.Length,
									ProgramCRC = tby,
									XmlLength = xmlFlash.Length,
									XmlCRC = tbouty,
									ConfigLength = cfgData.Length,
									ConfigCRC = tdata,
								});
								downloadStart.Retry = 10;
								downloadStart.RetryInterval = 100;  //每5次重发等待100ms

								// Only the online stages wait for the link. Serial links get three
								// tries with 5 s before the start package; USB and HID first wait
								// until DetectUsb sees the device.
								if (e == Enum_IDownloadRunner.DownloadProjectOnline || e == Enum_IDownloadRunner.DownloadRunTime)
								{
									if (com.Way?.E != Enum_CommWay.Net)
									{
										if (com.Way?.E != Enum_CommWay.Usb &&
											com.Way?.E != Enum_CommWay.Hid)
										{
											downloadStart.Retry = 3;
											downloadStart.RetryInterval = 0;
											downloadStart.BeforeInterval = 5000;       //增加等待时间因为在线更新以后仿真器会自动复位  此处usb port操作接口都会重置为正常功能  即虚拟串口从第二次使用开始会自动失效
										}
										else
										{
											downloadStart.Retry = 10;
											downloadStart.RetryInterval = 200;  
											var loop = 0;
											// Up to ten checks with up to 500 ms between them,
											// ending early on a device change. Example: a device
											// that reappears at the fourth check has waited at
											// most 1.5 s; ten misses fail the job.
											for (loop = 0; loop < 10; loop++)
											{
												if (DetectUsb())
													break;
												if (loop < 9)
													ev_win32hook.WaitOne(500);	// 最低等待这么久。
											}
											if (loop >= 10)
											{
												IvFail();
												return;
											}
										}
									}
								}

								com.Add(downloadStart);
								progtotal++;
								// The blocks are sent back to back as RT, project file, config,
								// matching the lengths in the start package.
								var total = FPGAData.Concat(xmlFlash).Concat(cfgData).ToArray();
								var xx = new List<byte[]>();

								var totallength = total.Length;//最大1M
								// Packet size starts at the link default. The CPU's
								// DownloadAppPackageLength and then a per-link property each
								// override it when present.
								var onepacknum = GetOtherDataPackSize(data.Device);
								if (data.Device.Cpu.Properties.TryGet("DownloadAppPackageLength", out int applength))
								{
									onepacknum = applength;
								}
								switch(com.Way.E)
								{
									case Enum_CommWay.Serial:
										if (data.Device.Cpu.Properties.TryGet("DownloadAppPackageLength_Serial", out applength))
										{
											onepacknum = applength;
										}
										break;
									case Enum_CommWay.Usb:
									case Enum_CommWay.Hid:
										if (data.Device.Cpu.Properties.TryGet("DownloadAppPackageLength_Usb", out applength))
										{
											onepacknum = applength;
										}
										break;
									case Enum_CommWay.Net:
										if (data.Device.Cpu.Properties.TryGet("DownloadAppPackageLength_Net", out applength))
										{
											onepacknum = applength;
										}
										break;
								}

								// Example: 70000 bytes with 256-byte packets give 273 full packets
								// and one of 112 bytes.
								var packagenum = totallength / onepacknum;
								var el = totallength % onepacknum;
								for (int i = 0; i < packagenum; i++)
								{
									var by = new byte[onepacknum];
									Array.Copy(total, i * onepacknum, by, 0, by.Length);
									xx.Add(by);
								}
								if (el > 0)
								{
									var by = new byte[el];
									Array.Copy(total, packagenum * onepacknum, by, 0, by.Length);
									xx.Add(by);
								}
								// USB and HID send bare packets; serial and network send numbered
								// DownloadPackagePort2 packets tagged with the RT type.
								for (int i = 0; i < xx.Count(); i++)
								{
									var total2 = xx[i];
									if (com.Way.E == Enum_CommWay.Net)
									{
										var PackagePort2 = new CommAction(new DownloadPackagePort2() { PackNum = i, Data = total2, DataType = data.GetType(Enum_ICommProjectDataType.RT) });
										com.Add(PackagePort2);
										progtotal++;
									}
									else if (com.Way.E == Enum_CommWay.Usb || com.Way.E == Enum_CommWay.Hid)
									{
										var PackagePort2 = new CommAction(new DownloadPackageUsb() { Data = total2 });
										com.Add(PackagePort2);
										progtotal++;
									}
									else
                                    {
										var PackagePort2 = new CommAction(new DownloadPackagePort2() { Data = total2, PackNum = i, DataType = data.GetType(Enum_ICommProjectDataType.RT) });
										com.Add(PackagePort2);
										progtotal++;
									}
								}

								// Counted in progtotal like the data packets, so the bar reaches
								// 100 only after the end package and the optional clock write
								// succeed.
								var osdEnd = new CommAction(new OneStepDownloadEnd());
								osdEnd.BeforeInterval = 5;	// 有时候序列号写了又被覆盖了。这是因为前后指令发送太快。需要跟随硬件速度。
								com.Add(osdEnd);
								progtotal++;

								if ((EnumConfig & Enum_DownloadConfig.WriteRealTime) != 0) // 配置改变系统时间
								{
									var writesys = new CommAction(new WriteRealTimePackage());
									com.Add(writesys);
									progtotal++;
								}

								progress.Message = GetProgressMessage(checkDataLenString);
								progress.IsScrolling = false;
								progress.IsActive = true;
								progress.Value = 0;
								return;
							}
						}
						// Packet path for the other data stages. alllength is the size of the
						// block that was current before this stage's block is selected.
						var datatypeold = data.DataType;
						var alllength = data.GetBytes()?.Count() ?? 0;

						data.DataType = GetDataType();
						// Capacities are 129024 by default, 32768 for config and 128 KB for
						// RunTime. Other stages except ProjectOnline get the previous block's
						// capacity minus its size. Example: a capacity of 129024 with a
						// 100000-byte block leaves 29024 bytes.
						data.DataType.MaxinumCapacity = 129024;
						if (e == Enum_IDownloadRunner.DownloadConfig)
							data.DataType.MaxinumCapacity = 32768;
						else if (e == Enum_IDownloadRunner.DownloadRunTime)        // 换IAP4后   在线更新程序失败 发现byte[]长度为0  因此手动改一下
							data.DataType.MaxinumCapacity = 1024 * 128;
						else if (e != Enum_IDownloadRunner.DownloadProjectOnline)
							data.DataType.MaxinumCapacity = datatypeold.MaxinumCapacity - alllength;

						if (superior == null && IsBackWork() == false)
						{
							var message = GetProgressMessage();
							schedialog.Append(Enum_ProgressStatus.Message, message);
						}

						#region 初始化包
						/* INIT部分
						 * 起始包
						 * 数据包
						 * CRC包 这两个用于检测数据是否正确
						 * 结束包
						 */ 
						var downloadstart = new CommAction(new DownloadPackageStart() { Data = data, DataType = GetDataType(), Dev = data.Device });
						// Retried up to ten times, 100 ms apart.
						downloadstart.Retry = 10;
						downloadstart.RetryInterval = 100;  //每5次重发等待100ms
						// The online stages wait for the PLC to come back. Non-USB links delay the
						// start package by 2 s. USB and HID poll DetectUsb up to 20 times, about
						// 200 ms apart, and fail if it never reports the device.
						if (e == Enum_IDownloadRunner.DownloadProjectOnline || e == Enum_IDownloadRunner.DownloadRunTime)
						{
							if (com.Way?.E != Enum_CommWay.Usb && com.Way?.E != Enum_CommWay.Hid)
							{
								downloadstart.BeforeInterval = 2000;       //增加等待时间因为在线更新以后仿真器会自动复位  此处usb port操作接口都会重置为正常功能  即虚拟串口从第二次使用开始会自动失效
							}
							else
							{
								var loop = 0;
								for (loop = 0; loop < 20; loop++)
								{
									ev_win32hook.WaitOne(200);
									if (DetectUsb())
										break;
								}
								if (loop >= 20)
                                {
									IvFail();
									return;
                                }
							}
						}
						com.Add(downloadstart);
						progtotal++;
						// Split into packets of GetOtherDataPackSize. Example: 1000 bytes on USB
						// with 64-byte packets give 15 packets of 64 and one of 40.
						var data0 = data.GetBytes().ToArray();
						List<byte[]> list = new List<byte[]>();
						var length = data0.Length;
						var otherpack = GetOtherDataPackSize(data.Device);
						var packnum = length / otherpack;
						var last = length % otherpack;
						for (int i = 0; i < packnum; i++)
						{
							byte[] by = new byte[otherpack];
							Array.Copy(data0, i * otherpack, by, 0, by.Length);
							list.Add(by);
						}
						if (last > 0)
						{
							byte[] by = new byte[last];
							Array.Copy(data0, packnum * otherpack, by, 0, by.Length);
							list.Add(by);
						}
						for (int i = 0; i < list.Count; i++)
						{
							var total = list[i];
							var action = new CommAction(new DownloadPackagePort() { PackNum = i, Data = total, DataType = GetDataType()});
							com.Add(action);
							progtotal++;
						}
						// Project, config and online stages end with a check package holding the
						// file type (1 project, 2 config, 3 RunTime and ProjectOnline), the CRC16
						// and length of the whole block, and its first four bytes. The block must
						// hold at least four bytes for that copy.
						if (e == Enum_IDownloadRunner.DownloadProject ||
							e == Enum_IDownloadRunner.DownloadConfig ||
							e == Enum_IDownloadRunner.DownloadRunTime ||
							e == Enum_IDownloadRunner.DownloadProjectOnline)
						{
							byte xmlorconfig = 1;
							if (e == Enum_IDownloadRunner.DownloadConfig)
								xmlorconfig = 2;
							if (e == Enum_IDownloadRunner.DownloadProjectOnline)
								xmlorconfig = 3;
							if (e == Enum_IDownloadRunner.DownloadRunTime)
								xmlorconfig = 3;
							var crc = new DownloadCheckPackage();							// 校验包
							var XmlorConfigHead = new byte[4];
							Array.Copy(data0, XmlorConfigHead, 4);
							crc.FileType = xmlorconfig;		                                // 0x01
							crc.FileCrc = CRC16.GetCRC(data0);								// 1，2
							crc.FileLength = data0.Length;									// 3-6
							crc.FileHead = XmlorConfigHead;										// 7-10
							var packcrc = new CommAction(crc);
							com.Add(packcrc);
							progtotal++;
						}
						var packend = new CommAction(new DownloadPackageEnd() { Data = data, DataType = GetDataType() ,Dev = data.Device });
						com.Add(packend);
						progtotal++;
						#endregion
						progress.Message = GetProgressMessage();
						progress.IsScrolling = false;
						progress.IsActive = true;
						progress.Value = 0;
						return;
					}
					// Binary download through the IAP: optional hold settings, baud change, IAP
					// reboot, key package, the encrypted data, a check package on newer IAPs, and
					// the finish package. The capacity of the block is the device's BinMaxSize.
					case Enum_IDownloadRunner.DownloadBinary:
					{
						progtotal = 0;
						progfinished = 0;
						iapbaudratesuccessed = false;
						data.DataType = data.GetType(Enum_ICommProjectDataType.Binary);
						data.DataType.MaxinumCapacity = data.Device.BinMaxSize;
						if (superior == null && IsBackWork() == false)
						{
							var message = GetProgressMessage();
							schedialog.Append(Enum_ProgressStatus.Message, message);
						}

						// Hold settings are sent only when the PLC is not running.
						if (plcinfo.Status != Enum_RunStatus.Run)
						{
							var holdSectionPackage = new CommAction(new HoldingSectionPackage()
							{
								Para = App.MC.Pro.Para.Hold
							});
							com.Add(holdSectionPackage);
							progtotal++;
						}
						// On serial links an IAP of 2.2.16 or later is asked to change baud rate.
						// OnComEvent moves the port to the new settings after the reboot.
						if (com.Way.E == Enum_CommWay.Serial)
						{
							// 先改波特率
							var ibr_version = plcinfo.IapVersion;
							if (ibr_version.CompareTo(2, 2, 16) >= 0)
							{
								var ibr = new CommAction(new IapBaudrateChangePackage() { IapPortParams = com.IapPortParams });
								com.Add(ibr);
								progtotal++;
							}
						}
						// 再重启
						var actionReboot = new CommAction(new IapRebootPackage() { Dev = data.Device });
						com.Add(actionReboot);
						progtotal++;

						// Sent 100 ms after the reboot and retried up to 30 times, so the IAP has
						// time to start.
						var ivbd = new CommAction(new IapDesKeyPackage() { Dev = data.Device, SizeOfBin = data.GetBytes().Count() });
						ivbd.BeforeInterval = 100;
						ivbd.Retry = 30;
						ivbd.NextInterval = 2000;
						ivbd.NextInterval = 2000;
						com.Add(ivbd);
						progtotal++;

						#region 写数据

						var bindata = data.GetBytes().ToArray();
						// Paged path for USB and HID, and for network links to traditional CPUs
						// that cannot download online. All other links use the flat packet path
						// below.
						if (com.Way.E == Enum_CommWay.Usb ||
							com.Way.E == Enum_CommWay.Hid ||
							(com.Way.E == Enum_CommWay.Net && App.MC.Pro.Device.Cpu.Tranditional && App.MC.Pro.Device.Cpu.OnlineDownloadInTranditional == false))
						{
							var dev = App.MC.Pro.Device;
							var totaluart_a = 0;
							// Page size is the CPU's UsbDownloadPackage property, else
							// GetUsbBigPackSize. Sub-packet size is 64, or 54 for traditional
							// offline CPUs, and DownloadPackageLength overrides both.
							if (dev.Cpu.Properties.TryGet("UsbDownloadPackage", out totaluart_a) == false)
								totaluart_a = GetUsbBigPackSize(data.Device);
							var subuart_a = 64;
							if (dev.Cpu.Tranditional && !dev.Cpu.OnlineDownloadInTranditional)
							{
								subuart_a = 54;
							}
							var subuart_a_2 = 0;
							if (dev.Cpu.Properties.TryGet("DownloadPackageLength", out subuart_a_2))
								subuart_a = subuart_a_2;
							var totallength = data.GetBytes().Count();
							// Example: 120000 bytes with 51200-byte pages give two full pages and
							// a last page of 17600 bytes.
							var totalpacketnum = totallength / totaluart_a;
							var totallast = totallength % totaluart_a;

							var totadataar = new List<byte[]>();				// 所有的对象进行加密
							var checksum = new List<byte[]>();					// 每页的CRC
							for (int i = 0; i < totalpacketnum; i++)
							{
								var data222 = new byte[totaluart_a];
								var crc = new byte[2];
								// Each page is read from data and encrypted with its page index.
								data.Read(i * totaluart_a, data222, 0, data222.Length);
								Encryptor.Encrypt(i, data222);
								// The CRC covers bindata from offset 0 through the end of this
								// page, so page i's CRC also covers every earlier page, and the
								// last page's CRC covers the whole binary.
								CRC16.WriteCRC(bindata, 0, (i + 1) * totaluart_a, crc, 0);
								totadataar.Add(data222);
								checksum.Add(crc);
							}
							if (totallast > 0)
							{
								var data222 = new byte[totallast];
								var crc = new byte[2];
								data.Read(totalpacketnum * totaluart_a, data222, 0, data222.Length);
								Encryptor.Encrypt(totalpacketnum, data222);
								CRC16.WriteCRC(bindata, 0, bindata.Length, crc, 0);
								totadataar.Add(data222);
								checksum.Add(crc);
							}
							for (int i = 0; i < totadataar.Count; i++)
							{
								var dtar = totadataar[i];
								var cksm = checksum[i];
								var subtotal_f = dtar.Length / subuart_a;
								var lastsubl_f = dtar.Length % subuart_a;
								var sumnumb_f = 0;
								// Plain byte sum of this page in the unencrypted binary, sent as
								// the page checksum. Example: with 51200-byte pages, page 1 sums
								// bytes 51200 to 102399.
								for (int j = i * totaluart_a; j < Math.Min(bindata.Length, (i + 1) * totaluart_a); j++)
								{
									sumnumb_f += bindata[j];
								}
								var packstart = new CommAction(new IapBinPackageUsbStart() { PackNum = i, PackSize = dtar.Length });
								// Only the first page start gets five retries.
								if (i == 0)
									packstart.Retry = 5;
								com.Add(packstart);
								progtotal++;
								for (int j = 0; j < subtotal_f; j++)
								{
									var data5 = new byte[subuart_a];
									Array.Copy(dtar, j * subuart_a, data5, 0, data5.Length);
									var pack = new CommAction(new DownloadPackageUsb() { Data = data5 });
									// Only the last sub-packet of a page gets a 200 ms interval;
									// when there is a remainder packet, that packet gets it
									// instead.
									pack.Interval = (j == subtotal_f - 1 && lastsubl_f <= 0) ? 200 : 0;       //数据需要不断增加.解决用HIDUSB方式可以增加等待时间    其他方式可能会报错所以也增加等待时间
									com.Add(pack);
									progtotal++;
								}
								if (lastsubl_f > 0)
								{
									var data5 = new byte[lastsubl_f];
									Array.Copy(dtar, subtotal_f * subuart_a, data5, 0, data5.Length);
									var pack = new CommAction(new DownloadPackageUsb() { Data = data5 });
									pack.Interval = 200;											// 因为有时包过长导致第一次没有响应。
									com.Add(pack);
									progtotal++;
								}
								// IAP 2.2.17 or later gets the page end with CRC; older IAPs get
								// only the page number and checksum.
								var ibpe = new IapBinPackageUsbEnd();		// 之有20.1以后才带CRC
								var ibr_version = plcinfo.IapVersion;
								if (ibr_version.CompareTo(2, 2, 17) >= 0)
								{
									ibpe = new IapBinPackageUsbEndWithCRC();
								}
								ibpe.PackNum = i;
								ibpe.CheckSum = sumnumb_f;
								ibpe.Crc = cksm;
								var packch = new CommAction(ibpe);
								// 50 ms before the page end and between its retries, with up to 20
								// retries.
								packch.BeforeInterval = 50;     // 调试需要多加延时 
								packch.RetryInterval = 50;      //默认为50
								packch.Retry = 20;
								com.Add(packch);
								progtotal++;
							}
						}
						else
						{
							// Flat path: chunks of the serial pack size, or of the network
							// advanced pack size, each encrypted with its chunk index.
							var subuart_a = GetSerialPortPackSize(data.Device);
							if (com.Way.E == Enum_CommWay.Net)
							{
								subuart_a = com.NetAdvancedParams.PackSize;
							}
							var alllength_b = data.GetBytes().Count();
							var subtotal_b = alllength_b / subuart_a;
							var sublast_b = alllength_b % subuart_a;
							var totadata_b = new List<byte[]>();		//投机取巧方式。用于将数据切碎，然后每次发一包数据。
							for (int i = 0; i < subtotal_b; i++)
							{
								var data4 = new byte[subuart_a];
								Array.Copy(bindata, i * subuart_a, data4, 0, data4.Length);
								Encryptor.Encrypt(i, data4);
								totadata_b.Add(data4);
							}
							if (sublast_b > 0)
							{
								var data4 = new byte[sublast_b];
								Array.Copy(bindata, subtotal_b * subuart_a, data4, 0, sublast_b);
								Encryptor.Encrypt(subtotal_b, data4);
								totadata_b.Add(data4);
							}
							for (int i = 0; i < totadata_b.Count; i++)
							{
								var total2 = totadata_b[i];
								var pack = new CommAction(new DownloadPackagePort() { PackNum = i, Data = total2, DataType = GetDataType()});
								// Ten retries by default, the network's own retry count on
								// Ethernet, and 50 for remote download, which overrides both.
								pack.Retry = 10;
								if (com.Way.E == Enum_CommWay.Net)
								{
									pack.Retry = com.NetAdvancedParams.Retry;
								}
								if (com.NetParams.RemoteDownload == true)  //远程下载的时候增加重发次数
								{
									pack.Retry = 50;
								}
								com.Add(pack);
								progtotal++;
							}
						}
						#endregion

						#region 校验
						// Whole-binary check with file type 0, only for IAP 2.2.17 or later.
						var ibr_version_0 = plcinfo.IapVersion;
						if (ibr_version_0.CompareTo(2, 2, 17) >= 0)
						{
							var cpkg = new DownloadCheckPackage();                       //老版PLC没有此功能
							var XmlorConfigHead = new byte[4];
							Array.Copy(bindata, XmlorConfigHead, 4);
							cpkg.FileType = 0;                                          //0x01
							cpkg.FileCrc = CRC16.GetCRC(bindata);                     //1，2
							cpkg.FileLength = bindata.Length;                       //3-6
							cpkg.FileHead = XmlorConfigHead;                            //7-10
							var packcrc = new CommAction(cpkg);
							packcrc.Retry = 10;
							com.Add(packcrc);
							progtotal++;
						}
						#endregion

						// When this succeeds, OnComEvent reconnects network or HID links where
						// needed and moves on to the RunTime or project stage.
						var packend1 = new CommAction(new IapBinFinPackage() { Dev = data.Device });
						packend1.Retry = 10;
						com.Add(packend1);
						progtotal++;
						progress.Message = GetProgressMessage();
						progress.IsScrolling = false;
						progress.IsActive = true;
						progress.Value = 0;
						return;
					}
					// Reset to factory through the IAP: optional baud change on serial, a stop if
					// the PLC is monitoring, a test package, a reboot, then ResetPackage with
					// retries. OnComEvent repeats the test until the status reads UnknownSource
					// and ends in success when ResetPackage succeeds.
					case Enum_IDownloadRunner.IapReload:
						{
							dataprepared = 0;
							iapbaudratesuccessed = false;
							progress.Message = Resources.Message_ResetFactory;
							progress.IsScrolling = true;
							progress.IsActive = true;
							progress.Value = 0;

							// The device is taken from the PLC's reported code; an unknown code
							// fails.
							var dev = Device.List.FirstOrDefault(_dev => _dev.IdentifyCode == plcinfo.DeviceIdenCode);
							if (dev == null)
							{
								IvFail(string.Format("未知型号。（0x{0:X4}）", plcinfo.DeviceIdenCode));
								return;
							}

							if (com.Way.E == Enum_CommWay.Serial)
							{
								var version = plcinfo.IapVersion;
								if (version.CompareTo(2, 2, 16) >= 0)
								{
									var ibr = new CommAction(new IapBaudrateChangePackage() { IapPortParams = com.IapPortParams });
									com.Add(ibr);
								}
							}

							if (plcinfo?.Status == Enum_RunStatus.Monitor)
							{
								var actionSTOP = new CommAction(new SwitchStopPackage());
								com.Add(actionSTOP);
							}

							var flush = new CommAction(new CommTestPackage());
							flush.RetryInterval = 500;
							com.Add(flush);

							var actionConfirm = new CommAction(new IapRebootPackage() { Dev = dev });
							actionConfirm.BeforeInterval = 100;
							com.Add(actionConfirm);


							var actionRT = new CommAction(new ResetPackage() { Dev = dev });
							actionRT.SendRetry = 10;
							actionRT.SendInterval = 100;
							actionRT.Retry = 10;
							actionRT.Interval = 1000;
							com.Add(actionRT);
						}
						return;
					// PLC and extension icons each go as one package carrying the DLL or DLLWen
					// block. OnComEvent has no branch for these stages, so no reply moves them on.
					case Enum_IDownloadRunner.DownloadPlcIcon:
						{
							var package = new DownloadPlcIconPackage();
							data.DataType = data.GetType(Enum_ICommProjectDataType.DLL);		// PLc图标
							var _totaldata = data.GetBytes().ToArray();
							package.IconData = _totaldata;
							var iconAction = new CommAction(package);
							com.Add(iconAction);
						}
						return;
					case Enum_IDownloadRunner.DownloadExtIcon:
						{
							var package = new DownloadExtIconPackage();
							data.DataType = data.GetType(Enum_ICommProjectDataType.DLLWen);		// DLLWEN文件
							var _totaldata = data.GetBytes().ToArray();
							package.IconData = _totaldata;
							var iconAction = new CommAction(package);
							com.Add(iconAction);
						}
						return;
					// FPGA download. Decrypt is applied to total before the start package and
					// before chunking, so both see the same bytes. Each chunk is then encrypted
					// with its own index, and the end package's success ends the job.
					case Enum_IDownloadRunner.DownloadFPGA:
						{
							progtotal = 0;
							progfinished = 0;
							iapbaudratesuccessed = false;
							progress.Message = GetProgressMessage();
							progress.IsScrolling = false;
							progress.IsActive = true;
							progress.Value = 0;
							data.DataType = data.GetType(Enum_ICommProjectDataType.FPGA);	// FPGA文件
							var total = data.GetBytes().ToArray();
							var totallength = total.Length;//最大1M
							// Chunks are 32 bytes on USB and the serial pack size on any other
							// link.
							var onepacknum = com.Way.E == Enum_CommWay.Usb ? 32 : GetSerialPortPackSize(data.Device);	// USB是32字节
							var packagenum = totallength / onepacknum;
							var el = totallength % onepacknum;
							var xx = new List<byte[]>();
							
							#region 下载固件以便数据
							Encryptor.Decrypt(2, total);
							var downloadFGPAStart = new CommAction(new FPGADownloadStartPackage() { FPGAData = total});
							com.Add(downloadFGPAStart);
							progtotal++;

							for (int i = 0; i < packagenum; i++)
							{
								var by = new byte[onepacknum];
								Array.Copy(total, i * onepacknum, by, 0, by.Length);
								Encryptor.Encrypt(i, by);
								xx.Add(by);
							}
							if (el > 0)
							{
								var by = new byte[el];
								Array.Copy(total, packagenum * onepacknum, by, 0, el);
								Encryptor.Encrypt(packagenum, by);
								xx.Add(by);
							}
							for (int i = 0; i < xx.Count(); i++)
							{
								var total2 = xx[i];
								var FpgaPackage = new CommAction(new FPGADownloadPackage() { ID = i, FPGAData = total2 });
								com.Add(FpgaPackage);
								progtotal++;
							}
							var FpgaPackageEnd = new CommAction(new FPGADownloadEndPackage());
							com.Add(FpgaPackageEnd);
							progtotal++;
							#endregion
						}
						return;
					// Writes initial element values after the PLC is started. The values are
					// gathered into ranges and written through the comm runner, whose completion
					// events move on to InitializeLadEx. With nothing to write it goes on at once.
					case Enum_IDownloadRunner.InitializeElement:
						{
							var cr = (CommRunner)App.MC.ComRunner;
							var vs = App.VS;
							var vis = App.MC.Pro.VIS;
							var dev = App.MC.Pro?.Device;
							var para = (IPLCCommParams)null;
							if (plcinfo.PLCComm == Enum_PlcComm.Com232)
								para = App.MC.Pro.Para.Com232;
							if (plcinfo.PLCComm == Enum_PlcComm.Com485)
								para = App.MC.Pro.Para.Com485;
							if (plcinfo.PLCComm == Enum_PlcComm.Com485_2)
								para = App.MC.Pro.Para.Com3;

							// Station 1 unless the reported port has settings. Traditional CPUs
							// then always use that port's station number, and others only when the
							// port uses its station while monitoring.
							cr.StationNumber = 1;
							if (para != null)
							{
								if (dev != null && dev.Cpu?.Tranditional == true)
								{
									cr.StationNumber = para.StationNumber;
								}
                                else
                                {
									if (para?.Info?.UseStationInMonitor == true)
										cr.StationNumber = para.StationNumber;
								}
							}

							vs.ClearRanges();
							// With Initialize selected and element initialization not done in the
							// main program, every element with a store joins the ranges. One read
							// segment per list, from its first element's parent, is queued.
							if ((EnumSelect & Enum_DownloadSelect.Initialize) != 0 &&	//有么有监视程序都可以确保这些初始化程序被执行。
								DASystem.ElementInitializeInMain == false)
							{
								var readPkg = new ReadPackage();
								for (int i = 0; i < vis.Count; i++)
								{
									var list = vis[i];
									for (int j = 0; j < list.Count; j++)
									{
										var item0 = list[j];
										if (item0.Store != null)	// 跳过外来内存地址
										{
											vs.AddRange(item0.Store, item0.BinaryWrite);
											if (j == 0)
											{
												var pvi = item0.Store?.Parent;
												// A first element without a parent ends this stage
												// call with nothing written and no next stage.
												if (pvi == null)
													return;						//不可能
												var seg = new MonitorSegment(new MonitorValueSegment(pvi));
												readPkg.Segments.Add(seg);
												readPkg.StationNumber = 1;
											}
										}
									}
								}
								var actionEval = new CommAction(readPkg);
								actionEval.RecvInterval = 5;
								com.Add(actionEval);
							}
							var ws = vs.RangeWritableSegments();
							// With no writable segment, the write and its events are skipped and
							// the job goes straight on.
							if (ws.Count() == 0)	// 跳过空指令，立即启动后续asse。否则需要多按一次启动。
							{
								IvNextStage(Enum_IDownloadRunner.InitializeLadEx);
								return;
							}
							if (superior == null && IsBackWork() == false)
							{
								var info = GetProgressMessage();
								schedialog.Append(Enum_ProgressStatus.Message, info);
							}
							progress.Message = GetProgressMessage();
							progress.IsScrolling = false;
							progress.IsActive = true;
							progress.Value = 0;
							// The handlers remove themselves when the write completes or fails, so
							// each entry subscribes only once.
							cr.ImmeSegCompleted += Cr_ImmeSegCompleted;
							cr.ImmeSegFailed += Cr_ImmeSegFailed;
							cr.Write(ws);
						}
						return;
					// Writes expansion units one at a time. If Program is not selected, expansion
					// initialization is off, the main program handles it, or no unit is writable,
					// the job ends as a success instead.
					case Enum_IDownloadRunner.InitializeLadEx:
						{
							if ((EnumSelect & Enum_DownloadSelect.Program) == 0)
							{
								IvSuccess();
							}
							else if (App.MC.GS.InitializeExUnits == false)
							{
								IvSuccess();
							}
							else if (DASystem.ExUnitInitializeIsMain == true)						// 主程序已经处理，这里就省略
							{
								IvSuccess();
							}
							else
							{
								var cr = (CommRunner)App.MC.ComRunner;
								exwlist = App.MC.Pro.ExwUnits.Select(_unit => _unit.Ex as ILadExWritable).Where(_exw => _exw != null).ToList();
								exwindex = 0;
								if (exwlist.Count() == 0)
								{
									IvSuccess();
									return;
								}
								if (superior == null && IsBackWork() == false)
								{
									var info = GetProgressMessage();
									schedialog.Append(Enum_ProgressStatus.Message, info);
								}
								progress.Message = GetProgressMessage();
								progress.IsScrolling = false;
								progress.IsActive = true;
								progress.Value = 0;
								cr.ExWriteCompleted += Cr_ExWriteCompleted;
								cr.ExWriteFailed += Cr_ExWriteFailed;
								// Only the first unit is written here; Cr_ExWriteCompleted writes
								// the rest.
								cr.Write(exwlist[exwindex++]);
							}
						}
						return;
				}
		}

		// 还需要检测那么可以离线下载型号。
		public void CheckOnlineDownload()
		{
			// Decides whether an online download is still possible and warns when one was asked
			// for but is not. canonlinedownload goes off for traditional CPUs without online
			// download, when the PLC's app version differs from the project's IAP version, and
			// when the project device is a child of the PLC's device in the same family with a
			// different CAN module.
			var dev0 = Device.Get(plcinfo.DeviceIdenCode);
			if (canonlinedownload == true &&											// 不是必须离线
				dev0 != null &&															// 已知型号
				dev0.Cpu?.Tranditional == true &&										// 传统PLC
				dev0.Cpu?.OnlineDownloadInTranditional == false)							// 不能进行在线下载
				canonlinedownload = false;												// 那么必须离线
			if (canonlinedownload == true)
			{
				if (App.MC?.Pro != null &&
					plcinfo.AppVersion != App.MC.Pro.IapVersion)
					canonlinedownload = false;
			}
			if (canonlinedownload == true)
			{
				var dev = App.MC.Pro.Device;
				if (dev0 != null && dev.IsMini == dev0.IsMini &&								// 型号家族一致
					dev.Parent == dev0 &&										// 工程型号是设备型号的子型号
					dev0.CANModule != dev.CANModule)							// 是新型模块
					canonlinedownload = false;
			}


			// The warning appears only for PLC targets whose UI setting itself asks for an online
			// download.
			if (canonlinedownload == false &&												// 需要采用离线下载
				 EnumTarget == Enum_DownloadTarget.PLC &&						// 主要下载目标
				 (com.UICore.DownloadSelect & Enum_DownloadSelect.OnlineDownload) != 0)		// 要求采用在线下载
				App.MW.DispatcherInvoke(() =>
				{
					App.MW.ShowUnder(Resources.Message_CannotOnlineDownload);
				});

		}

		/// <summary>
		/// Every failure overload ends in the two-argument one. The forms without an event pass a
		/// timeout event with no action.
		/// </summary>
		internal void IvFail()
        {
			IvFail(new CommActionEventArgs(Enum_CommActionEvent.ReTryTimeOut, null, null, -1));
        }
		internal void IvFail(string message)
		{
			IvFail(new CommActionEventArgs(Enum_CommActionEvent.ReTryTimeOut, null, null, -1), message);
        }
		/// <summary>
		/// A failure while connecting shows the communication-failed text; later failures show the
		/// target's failure text.
		/// </summary>
		internal void IvFail(CommActionEventArgs e)
		{
			if (this.e == Enum_IDownloadRunner.CommStart)
				IvFail(e, Resources.Message_CommFailed);
			else
				IvFail(e, GetFailedMessage());
        }
		internal void IvFail(CommActionEventArgs e, string message)
		{
			System.Diagnostics.Trace.WriteLine($"{com.Way?.E} IvFail");
			// Cancels any further handling of the failed action in com.
			if (e != null)
				e.Handle = Enum_CommEventHandle.Cancel;
			if (enumtarget == Enum_DownloadTarget.DetectConnection)
				isdetectsuccess = false;
			// Close runs first, so the stage is Free before any UI or pipe message goes out. The
			// counter is reset next, so the failure text is shown once.
			Close();
			ResetAtom_DownloadFailed();                 //标记显示过下载失败窗口
			if (App.MC.Backwork == false)				// 是否前台运行。scheerror_displayed控制弹窗一次
				HandleDownloadFailedForUI(e, message);
			if (App.MitarixDrawStartInfo != null)			// 是否从samdraw运行。指示回传消息
			{
				HandleMitarixDrawDownloadFailed(message);
			}
		}
		/// <summary>
		/// Ends a job as a success. A PLC target locks plugging for 3 s. A top-level job closes the
		/// link, while a job under a superior only resets. Config downloads may hand over to the IP
		/// synchronizer; otherwise the results go to the UI and the pipe, and a network link that
		/// was monitoring restarts.
		/// </summary>
		internal void IvSuccess()
		{
			if (EnumTarget == Enum_DownloadTarget.PLC)
			{
				pluglocked = true;
				Task.Factory.StartNew(() =>
				{
					Thread.Sleep(3000);
					pluglocked = false;
				});
			}
			var backwork = IsBackWork();
			if (enumtarget == Enum_DownloadTarget.DetectConnection)
				isdetectsuccess = true;
			// Under a superior only the state is reset, and the link is not aborted.
			if (superior == null)
				Close();
			else
				Reset();
			if (EnumTarget == Enum_DownloadTarget.PLC && (EnumSelect & Enum_DownloadSelect.Config) != 0)
			{
				// With dynamic IP sync, success is handed to the IP synchronizer and returns
				// early. The success UI and the MitarixDraw notice are skipped in that case.
				if (App.MC.GS.SynchronizeDynamicIP &&				// 使用动态IP特性时，PC通信参数的通信和PLC通信参数的通信同步(2020-02-09)
					App.MC.Pro.Para.Net.DynamicIP &&
					superior == null)
				{
					// 只有配置通信参数时才需要同步
					if ((EnumSelect & Enum_DownloadSelect.OnlineDownload) == 0 ||
						(EnumConfig & Enum_DownloadConfig.Reboot) != 0)
					{
						App.MC.IPSynchronizer.Reset();
						App.MC.IPSynchronizer.Start();
						return;
					}
				}
				// After a config download, when no IP sync took over, the network settings are
				// taken from the project.
				com.NetParams.SynchorousFromProject(true);
			}
			ResetAtom_DownloadSuccess();                //标记下载成功
			if (App.MC.Backwork == false) // 是否前台运行。
				HandleDownloadSuccessForUI();
			if (App.MitarixDrawStartInfo != null)			// 是否从samdraw运行。指示回传消息
			{
				HandleMitarixDrawDownloadSuccess();
			}
			else								// 非SamDraw状态下，重启通信以监控。
            {
				// After a network download while the comm runner is monitoring, the link restarts
				// after 500 ms so monitoring resumes.
				if ((App.MC as MainCore).comrunner.E == Enum_ICommRunner.Monitor &&
					com.Way.E == Enum_CommWay.Net)
				{
					com.AbortForReason("网口下载成功。");
					Thread.Sleep(500);
					com.StartForReason("网口下载成功，重启通信以继续监视。");
				}
			}
		}
		/// <summary>
		/// After the barrier, a PLC download goes on to the device checks and a reset target to the
		/// IAP reload. Other targets stop here with no next stage.
		/// </summary>
		internal void IvAfterBarrier()
		{
			if (EnumTarget == Enum_DownloadTarget.PLC)
				IvNextStage(Enum_IDownloadRunner.Quest_DeviceChange);
			else if (EnumTarget == Enum_DownloadTarget.ResetFactory)		// 恢复出厂
				IvNextStage(Enum_IDownloadRunner.IapReload);
		}

        #endregion

        #region UI线程
        /// <summary>
        /// Allows the next success message to be shown once.
        /// </summary>
        public void ResetAtom_DownloadSuccess()
		{
			schesucc_displayed = 0;
		}

		public void ResetAtom_DownloadFailed()
		{
			scheerror_displayed = 0;
		}
		/// <summary>
		/// Reports success on a worker task, either to the superior on the dispatcher, to the
		/// dialog, or under the main window. It restarts monitoring when the project came from
		/// monitor mode, then raises Succeed and counts down the download licence, closing every
		/// dialog when no downloads remain.
		/// </summary>
		public void HandleDownloadSuccessForUI()
		{
			// Read before the task starts, while the state is still current.
			var isbackwork = IsBackWork();
			Task.Factory.StartNew(() =>
			{
				if (superior != null)
				{
					App.MW.DispatcherInvoke(() =>
					{
						superinfo.E = Enum_DownloadSuperiorInfo.Success;
						superinfo.Message = GetSuccessMessage();
						superior.IvSuccess(this);
					});
				}
				else if (isbackwork == false)
				{
					// AutoClose closes the download dialog instead of showing the finish message.
					if ((EnumConfig & Enum_DownloadConfig.AutoClose) != 0)
						App.MW.DispatcherInvoke(App.MW.CloseDownLoadDialog);
					else if (Interlocked.Increment(ref schesucc_displayed) == 1)	// 给个成功的弹窗
						schedialog.AppendFinish(GetSuccessMessage());
				}
				else
				{
					App.MW.DispatcherInvoke(() =>
					{
						App.MW.ShowUnder(GetSuccessMessage(), Enum_MessageBoxIcon.Successful);
					});
				}

				// 恢复主机监视
				if (App.MC.Pro.Status == Enum_LadStatus.Monitor &&				// 从监视过来的Pro
					superior == null)	// 不是PortDown的时候IO重启
				{
					// Monitoring restarts only when the link is down or not running.
					if (com.IsConnected == false ||						// 不连续通信？
						com.IsAlive == false)							// 通信没启动？
						com.StartForReason("恢复监视通信。");
				}
				App.MW.DispatcherInvoke(() =>
				{
					if (superior == null)
						App.MW.UnderlineMessage = GetSuccessMessage();
					Succeed?.Invoke(this, new System.EventArgs());
					if (superior == null)
						CommandManager.InvalidateRequerySuggested();        // 通信配置后成功弹窗会导致点击按钮无效。直到运行，强制刷新按钮状态。

					// Each success shown in the foreground counts one licensed download; false
					// means the last one was used.
					if (DownloadRemainsCountDown() == false)
						App.MW.DispatcherInvoke(App.MW.DialogCloseAll);
				});
			});
		}
		/// <summary>
		/// Reports failure on the dispatcher without waiting, and does nothing once the runner is
		/// disposed. An exception is swallowed only when the runner was disposed in the meantime.
		/// </summary>
		public void HandleDownloadFailedForUI(CommActionEventArgs e, string message)
		{
			App.MW.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (isdisposed)
					return;
				try
				{
					if (superior != null)
					{
						superinfo.E = Enum_DownloadSuperiorInfo.Failed;
						superinfo.Message = message;
						superior.IvFail(this);
					}
					else if (IsBackWork() == false)
					{
						// Only the first failure after ResetAtom_DownloadFailed adds a line to the
						// dialog.
						if (Interlocked.Increment(ref scheerror_displayed) == 1)
							schedialog?.Append(Enum_ProgressStatus.Fail, message);			// 个体模式则直接显示输入框。之前的基准状态机已经很好地处理了返回状态。
					}
					else
					{
						App.MW.DispatcherInvoke(() =>
						{
							App.MW.ShowUnder(message, Enum_MessageBoxIcon.Failed);
						});
					}
					if (superior == null)
						App.MW.UnderlineMessage = message;
					Failed?.Invoke(this, e);
					if (superior == null)
						CommandManager.InvalidateRequerySuggested();        // 通信配置后成功弹窗会导致点击按钮无效。直到运行，强制刷新按钮状态。
					
					// A BadParaCode failure also counts one licensed download.
					if (e?.Error?.E == Enum_CommError.BadParaCode && DownloadRemainsCountDown() == false)
						App.MW.DialogCloseAll();
				}
				catch (Exception ex)
				{
					if (isdisposed == false)
						throw ex;
				}
			}));
		}
		/// <summary>
		/// Tells the MitarixDrawStartInfo caller of success. A pending HMI command gets one pipe
		/// event chosen by start code and link. Simulation starts then ask whether to download
		/// again, calling Start on yes and ending background work on no; other starts hide or close
		/// the dialog's window.
		/// </summary>
		public void HandleMitarixDrawDownloadSuccess()
		{
			if (App.MitarixDrawStartInfo == null)
				return;
			// The flag is cleared after sending, so one command yields one pipe event.
			if (App.MC.Pro.IsDownloadCommand4Hmi == true)
			{
				if (App.MitarixDrawStartInfo.Code == MitarixDrawCode.SimulationStart)
					App.MC.SDP.Send(MitarixDrawPipeEvent.DownloadKeepSuccess);
				else if (com.Way?.E == Enum_CommWay.Net)
					App.MC.SDP.Send(MitarixDrawPipeEvent.DownloadEtherNetSuccess);
				else
					App.MC.SDP.Send(MitarixDrawPipeEvent.DownloadSuccess);
				App.MC.Pro.IsDownloadCommand4Hmi = false;
			}
			if (App.MitarixDrawStartInfo.Code == MitarixDrawCode.SimulationStart)
			{
				if (Interlocked.Increment(ref schesucc_displayed) == 1)	// 给个成功的弹窗
					schedialog.Append(Enum_ProgressStatus.Done, GetSuccessMessage());
				// The question blocks, so it runs on a worker task, and the answer is acted on
				// through the dispatcher.
				Task.Factory.StartNew(() =>
				{
					if (schedialog.AppendYesNo(Resources.DownloadSuccessAndQuestContinue) == Enum_MessageBoxResult.YES)
					{
						App.MW.DispatcherInvoke(() =>
						{
							App.MW.DialogCloseAll();
							Start();
						});
					}
					else
					{
						App.MW.DispatcherInvoke(() =>
						{
							App.MW.DialogCloseAll();
							App.ShutdownIfBackwork();
						});
					}
				});
			}
			else
			{
				Application.Current?.Dispatcher?.Invoke(() =>
				{
					var window = schedialog.FindAncestor<Window>();
					if (App.MC.Backwork == true)
						window?.Hide();
					else
						window?.Close();
				});
			}
		}
		/// <summary>
		/// Failure counterpart: the matching failure pipe event, the same question for simulation
		/// starts, and otherwise background work ends.
		/// </summary>
		public void HandleMitarixDrawDownloadFailed(string message)
		{
			if (App.MitarixDrawStartInfo == null)
				return;
			if (App.MC.Pro.IsDownloadCommand4Hmi == true)
			{
				if (App.MitarixDrawStartInfo.Code == MitarixDrawCode.SimulationStart)
					App.MC.SDP.Send(MitarixDrawPipeEvent.DownloadKeepFailed);
				else if (com.Way?.E == Enum_CommWay.Net)
					App.MC.SDP.Send(MitarixDrawPipeEvent.DownloadEtherNetFailed);
				else
					App.MC.SDP.Send(MitarixDrawPipeEvent.DownloadFailed);
				App.MC.Pro.IsDownloadCommand4Hmi = false;
			}
			if (App.MitarixDrawStartInfo.Code == MitarixDrawCode.SimulationStart)
			{
				if (Interlocked.Increment(ref scheerror_displayed) == 1)
					schedialog.Append(Enum_ProgressStatus.Fail, message);			// 个体模式则直接显示输入框。之前的基准状态机已经很好地处理了返回状态。
				Task.Factory.StartNew(() =>
				{
					if (schedialog.AppendYesNo(Resources.DownloadFailedAndQuestContinue) == Enum_MessageBoxResult.YES)
					{
						App.MW.DispatcherInvoke(() =>
						{
							App.MW.DialogCloseAll();
							Start();
						});
					}
					else
					{
						App.MW.DispatcherInvoke(() =>
						{
							App.MW.DialogCloseAll();
							App.ShutdownIfBackwork();
						});
					}
				});
			}
			else
				App.ShutdownIfBackwork();
		}
		/// <summary>
		/// Counts down the DownloadRemains licence attribute and shows the number left. It returns
		/// true when no project is open or the attribute is absent. Example: "3" becomes "2" and
		/// returns true; "1" becomes "0" and returns false; a non-numeric value becomes "0" and
		/// returns false.
		/// </summary>
		internal bool DownloadRemainsCountDown()
		{
			var pro = App.MC.Pro;
			if (pro == null)
				return true;
			if (pro.LicenseAttributes.ContainsKey("DownloadRemains") == true)
			{
				string tokenname = null;
				var download_remains = pro.LicenseAttributes["DownloadRemains"];
				var remains = 0;
				if (int.TryParse(download_remains, out remains))
					--remains;
				pro.LicenseAttributes["DownloadRemains"] = remains.ToString();
				App.MW.DispatcherInvoke(() =>
				{
					if (remains <= 0)
						App.MW.ShowUnder(Resources.Message_DownloadOutOfTime);
					else
						App.MW.ShowUnder(string.Format(Resources.Format_Download_0Remains, remains));
                });
				// With a Token attribute, the token file named from it is created again after each
				// countdown.
				if (pro.LicenseAttributes.TryGetValue("Token", out tokenname) == true)
				{
					var toeknefull = App.MC.GetTokenFilename(tokenname);
                	App.MC.CreateTokenFile(toeknefull);
				}

				return remains > 0;
			}
			else
				return true;
		}

        #endregion




        #region 下载热插拔


        /// <summary>
        /// Adds OnWinDeviceChanged to the device-change listeners; Dispose removes it.
        /// </summary>
        public void HookWin32Event()
		{
			App.MW.AddWinDeviceChangedListener(OnWinDeviceChanged);
		}

		/// <summary>
		/// Wakes a wait on ev_win32hook. The AutoResetEvent lets one waiter through per signal.
		/// </summary>
		private void OnWinDeviceChanged(object sender, EventArgs e)
		{
			ev_win32hook?.Set();
		}


		/// <summary>
		/// True when any USB serial converter is present, or when a LibUsbDotNet device with either
		/// of two fixed vendor/product pairs is found. When UsbSymbolicPath is set, a device of
		/// those pairs must also match that symbolic name exactly.
		/// </summary>
		public bool DetectUsb()
		{
			// 检测专用连接口USB连接器VCom
			if (SerialHardwareDescriptor.GetUsbSerialConverters().Count() > 0)
			{
				return true;
			}
			else
			{
				var AT = new UsbDeviceFinder(0x04E8, 0x5189);
				var polls = UsbDevice.AllDevices.FindAll(AT);
				var AT2 = new UsbDeviceFinder(0x28E9, 0x0189);
				var polls2 = UsbDevice.AllDevices.FindAll(AT2);
				if (string.IsNullOrEmpty(UsbSymbolicPath) == false)
				{
					// 18年7月13日，由下载进程GUI构造PLC信息时，给出符号名称。2020-07-31。
					return polls.Concat(polls2).FirstOrDefault(_usbdev => _usbdev != null && !string.IsNullOrEmpty(_usbdev.SymbolicName) && _usbdev.SymbolicName.Equals(UsbSymbolicPath)) != null;		// 优先匹配
				}
				return (polls.Count() + polls2.Count()) > 0;
			}
		}


		#endregion

		#region 不消除warning的过程

		/// <summary>
		/// 创建下载用文件。
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool CreateFile(string filename)
		{
			// Writes the download blocks to a file instead of a link. It builds CommProjectData
			// with the mappers open under the compiler lock, reads the binary, RT, project file
			// and config blocks, and writes a header followed by the blocks. It returns false if
			// the file cannot be written.
			var pro = App.MC.Pro;
			lock (App.MC.Cpl)
			{
				var ver = App.MC.Pro?.Device?.Cpu?.AppVersion ?? App.Version_Iap;
				App.MC.Cpl.OpenUserMapper();
				App.MC.Cpl.OpenMapper(ver);
				if (pro.IsDownloadSaveAsSR3Format() == true)
				{
					pro.SR3Saver = new SR3Saver(true);
					if ((EnumSelect & Enum_DownloadSelect.Comment) == 0)
						pro.SR3Saver.DontSaveComment();
				}
				else
					pro.SR3Saver = null;
				data = new CommProjectData(pro);
				App.MC.Cpl.CloseMapper();
			}
			var bindatatype = data.GetType(Enum_ICommProjectDataType.Binary);							// bin
			var rtdatatype = data.GetType(Enum_ICommProjectDataType.RT);								// runtime
			var xmldatatype = data.GetType(Enum_ICommProjectDataType.ProjectFile);							// xml
			var configdatatype = data.GetType(Enum_ICommProjectDataType.Config);							// config
			data.DataType = bindatatype;
			data.DataType.MaxinumCapacity = 655360;
			// With OnlineDownload selected the binary block is written empty, with length 0.
			var data0 = (EnumSelect & Enum_DownloadSelect.OnlineDownload) == 0 ? data.GetBytes().ToArray() : new byte[] { };   // bin数据
			data.DataType = rtdatatype;
			data.DataType.MaxinumCapacity = 1024 * 128;     //增加FPGA  长度不够会数组越界  memory  Segmentation
			var data1 = data.GetBytes().ToArray();												// runtime数据
			data.DataType = xmldatatype;
			data.DataType.MaxinumCapacity = 1024 * 128;
			var data2 = data.GetBytes().ToArray();												// xml数据
			data.DataType = configdatatype;
			data.DataType.MaxinumCapacity = 1024 * 32;
			var data3 = data.GetBytes().ToArray();                                               // config数据
			data.DataType = rtdatatype;
			var Csum0 = CRC16.GetCRC(data0);
			var Csum1 = CRC16.GetCRC(data1);
			var Csum2 = CRC16.GetCRC(data2);
			var Csum3 = CRC16.GetCRC(data3);
			var filestream = (FileStream)null;
			try
			{
				filestream = File.Create(filename);
				// Layout: five ushorts (file version, device code, IAP main, sub, modify) make 10
				// bytes. Then RT, project file, config and binary each get a 4-byte little-endian
				// length and 2 CRC bytes, 24 bytes in all, followed by the four blocks in that
				// same order. Example: blocks of 1000, 500, 200 and 0 bytes give 34 + 1700 = 1734
				// bytes.
				var filewriter = new BinaryWriter(filestream);               //版本号+型号+4个数据类型长度及CRC+数据
				filewriter.Write((ushort)App.Version_UsbFile);
				filewriter.Write((ushort)pro.Device.IdentifyCode);		// Device.Identify max value is 65534.
				filewriter.Write((ushort)pro.IapVersion.Ver_Main);
				filewriter.Write((ushort)pro.IapVersion.Ver_Sub);
				filewriter.Write((ushort)pro.IapVersion.Ver_Modify);
				filewriter.Write(data1.Length);
				filewriter.Write(Csum1, 0, 2);
				filewriter.Write(data2.Length);
				filewriter.Write(Csum2, 0, 2);
				filewriter.Write(data3.Length);
				filewriter.Write(Csum3, 0, 2);
				filewriter.Write(data0.Length);
				filewriter.Write(Csum0, 0, 2);
				filewriter.Write(data1, 0, data1.Length);
				filewriter.Write(data2, 0, data2.Length);
				filewriter.Write(data3, 0, data3.Length);
				filewriter.Write(data0, 0, data0.Length);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				filestream?.Close();
			}
		}

		///此段代码供main调用
		public void PasswordAccept()
		{
			// Moves the password chain on for a caller that checked the password itself. Outside a
			// password stage it does nothing.
			switch (E)
			{
				default:
					return;
				case Enum_IDownloadRunner.Quest_DownloadPassword:
					IvNextStage(Enum_IDownloadRunner.Quest_UploadPassword);
					break;
				case Enum_IDownloadRunner.Quest_UploadPassword:
					IvNextStage(Enum_IDownloadRunner.Quest_MonitorPassword);
					break;
				case Enum_IDownloadRunner.Quest_MonitorPassword:
					IvNextStage(Enum_IDownloadRunner.DataPrepare);
					break;
			}
		}

		/// <summary>
		/// Fails the job with the password-mismatch text.
		/// </summary>
		public void PasswordReject()
		{
			IvFail(Resources.FolderDialog_PasswordDismatchMessage);
		}
		/// <summary>
		/// Handles every com action event. It first recovers the link after USB errors, confirms
		/// USB switches and runs the serial connection check. It then acts on the stage: a
		/// successful reply usually advances through IvNextStage and a retry timeout fails the job.
		/// Data stages advance only when the queue is empty, and they count successes for the bar.
		/// </summary>
		private void OnComEvent(object sender, CommActionEventArgs e)
        {
			// Events raised while the runner is Free are ignored.
			if (IsFree)
				return;

			// During the initialize stages the comm runner does the work, and only its progress is
			// copied.
			if (this.E == Enum_IDownloadRunner.InitializeElement ||
				this.E == Enum_IDownloadRunner.InitializeLadEx)
			{
				progress.Value = App.MC.ComRunner.GetProgressValue();
				return;
			}
			// This IAP error fails the job at once in any stage.
			if (e.Error?.E == Enum_CommError.IapNoModifyPlcData)
			{
				IvFail(e);
				return;
			}
			// A USB authentication failure reopens the link, pausing 1 s for XHSC devices and 500
			// ms otherwise. A USB or HID retry failure reopens it the same way, with 1.5 s for HPM
			// devices.
			if (com.Way?.E == Enum_CommWay.Usb &&
				e.Error?.E == Enum_CommError.AuthenticationFailed)
			{
				Device d = plcinfo != null ? Device.Get(plcinfo.DeviceIdenCode) : null;	// XHSC DLoad BUG Repair
				if (d != null && d.IsXHSC == true)
				{
					com.Core?.Close();
					System.Threading.Thread.Sleep(1000);
					com.Core?.Open();
				}
				else
				{
					com.Core?.Close();
					System.Threading.Thread.Sleep(500);
					com.Core?.Open();
				}
			}
			else if ((com.Way?.E == Enum_CommWay.Usb || com.Way?.E == Enum_CommWay.Hid) &&
				e.E == Enum_CommActionEvent.RetryFail)			// 通信口状态断开
			{
				Device d = plcinfo != null ? Device.Get(plcinfo.DeviceIdenCode) : null;
				if (d != null && d.IsHPM == true)
				{
					com.Core?.Close();
					System.Threading.Thread.Sleep(1500);
					com.Core?.Open();
				}
				else
				{
					com.Core?.Close();
					System.Threading.Thread.Sleep(500);
					com.Core?.Open();
				}
			}
			else if (com.Way?.E == Enum_CommWay.Usb &&
				e.E == Enum_CommActionEvent.ActionSuc)
			{
				// After a successful USB switch, CheckConnect2Plc or CheckConnect2Hmi, called with
				// 10, must confirm it, or the job fails. The link restarts if it dropped.
				if (e.Action?.Package is SwitchUsb2PlcPackage || e.Action?.Package is SwitchUsb2HmiPackage)
				{
					if (e.Action?.Package is SwitchUsb2PlcPackage)
					{
						if (UsbSwitcher.CheckConnect2Plc(com, 10) == false)
						{
							IvFail();
							return;
						}
						if (com.IsConnected == false || com.IsAlive == false)
							com.StartForReason("向一体机PLC切换失败，继续保持通信等待后续处理。");
                    }
					if (e.Action?.Package is SwitchUsb2HmiPackage)
					{
						if (UsbSwitcher.CheckConnect2Hmi(com, 10) == false)
						{
							IvFail();
							return;
						}
						if (com.IsConnected == false || com.IsAlive == false)
							com.StartForReason("向一体机HMI切换失败，继续保持通信等待后续处理。");
					}
				}
			}
			// Serial connection check, which is handled only here. Each failed try steps the port
			// settings. The baud rate moves toward the start of its list; at index 0 it returns to
			// 115200 and the data bits advance; when those wrap, the stop bits advance, then the
			// parity. When parity has no next entry the action's retries are set to 0, so it is
			// not retried again.
			if (com.Way?.E == Enum_CommWay.Serial && enumtarget == Enum_DownloadTarget.DetectConnection)			// 通信口检测中事件
			{
				if (e.E == Enum_CommActionEvent.RetryFail ||
					e.E == Enum_CommActionEvent.SendRetryFail)									// 通信口状态断开
				{
					var cindex = com.PortParams.BaudRateList.IndexOf(com.PortParams.BaudRate);
					var dindex = com.PortParams.DataBitsList.IndexOf(com.PortParams.DataBits);
					var sindex = com.PortParams.StopBitsList.IndexOf(com.PortParams.StopBits);
					var pindex = com.PortParams.ParityList.IndexOf(com.PortParams.Parity);
					if (cindex > 0)		// BaudRate > 115200
					{
						com.PortParams.BaudRate = com.PortParams.BaudRateList[cindex - 1];
					}
					else
					{
						com.PortParams.BaudRate = com.PortParams.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
						if (dindex + 1 < com.PortParams.DataBitsList.Count())
							com.PortParams.DataBits = com.PortParams.DataBitsList[dindex + 1];
						else
						{
							com.PortParams.DataBits = com.PortParams.DataBitsList.FirstOrDefault();
							if (sindex + 1 < com.PortParams.StopBitsList.Count())
								com.PortParams.StopBits = com.PortParams.StopBitsList[sindex + 1];
							else
							{
								com.PortParams.StopBits = com.PortParams.StopBitsList.FirstOrDefault();
								if (pindex + 1 < com.PortParams.ParityList.Count())
									com.PortParams.Parity = com.PortParams.ParityList[pindex + 1];
								else
								{
									e.Action.Retry = 0;		// finites
								}
							}
						}
					}
					// The port closes and reopens with the new settings, so the next retry uses
					// them.
					if (com.Core is PortCore core0)
					{
						core0.Close();		// 防止过早异常。
						core0.PortName = com.PortParams.PortName;
						core0.BaudRate = com.PortParams.BaudRate.Value;
						core0.StopBits = com.PortParams.StopBits.Value;
						core0.DataBits = com.PortParams.DataBits.Value;
						core0.Parity = com.PortParams.Parity.Value;
						core0.Open();
					}
					return;
				}
				else if (e.E == Enum_CommActionEvent.ActionSuc)
				{
					// A successful action ends the check as a success and a retry timeout as a
					// failure. Both cancel the action's further handling.
					e.Handle = Enum_CommEventHandle.Cancel;
					IvSuccess();
					return;
				}
				else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
				{
					e.Handle = Enum_CommEventHandle.Cancel;
					IvFail(e);
					return;
				}
				return;
			}

			// After an IAP reboot over Ethernet on a device that is not traditional-offline, the
			// socket reopens after 3 s, whatever the stage.
			if (e.E == Enum_CommActionEvent.ActionSuc &&
				 e.Action?.Package is IapRebootPackage)
			{
				var dev = App.MC.Pro.Device;
				
				if ((dev.Cpu.Tranditional && dev.Cpu.OnlineDownloadInTranditional == false) == false && // 非传统反而允许以太网下载
					com.Way.Core is NetCore netcore )
				{
					netcore.Close();
					Thread.Sleep(3000);
					netcore.Open();
				}
			}
			switch (E)
			{
				default:
					return;
				// Stores any test-package event's package as plcinfo. On success it checks
				// versions and picks the next stage by target. On timeout it falls back to a
				// network scan or auto-detect, or fails.
				case Enum_IDownloadRunner.CommStart:
					if (e.Action?.Package is CommTestPackage)
					{
						plcinfo = (CommTestPackage)e.Action.Package;
						if (e.E == Enum_CommActionEvent.ActionSuc)
						{
							if (enumtarget == Enum_DownloadTarget.DetectConnection)
							{
								IvSuccess();
								return;
							}

							// A running PLC cannot take an online download.
							if (plcinfo.Status == Enum_RunStatus.Run)
								canonlinedownload = false;
							
							if (App.MC?.Pro != null && plcinfo != null)
								App.Log.WriteLine("Downloading and checking version {0}, now {1}", App.MC.Pro.IapVersion, plcinfo.AppVersion);
							else
							{
								if (App.MC?.Pro == null) App.Log.WriteLine("Not openned project.");
								if (plcinfo == null) App.Log.WriteLine("Not connected.");
							}
							// Version gates. Traditional offline devices not in run mode need an
							// app version above 2.2.293. Offline downloads to other devices need
							// IAP 3.1.0, and online downloads need app 2.4.1. Example: an offline
							// download to a non-traditional PLC with IAP 3.0.9 fails.
							var dev = Device.Get(plcinfo.DeviceIdenCode);
							if (dev != null &&
								dev.Cpu?.Tranditional == true &&
								dev.Cpu?.OnlineDownloadInTranditional == false &&
								dev != null)
							{
								if (plcinfo.Status != Enum_RunStatus.Run &&
									plcinfo.AppVersion <= new Version(2, 2, 293))
								{
									IvFail(Resources.Message_PLC_OldVersion);
									return;
								}
							}
							else if (canonlinedownload == false ||
								(com.UICore.DownloadSelect & Enum_DownloadSelect.OnlineDownload) == 0)		// 离线下载
							{
								if ((dev == null || dev.Cpu?.Tranditional != true) &&
									plcinfo.IapVersion < new Version(3, 1, 0))
								{
									IvFail(string.Format(Resources.The_IAP_Version_Does_Not_Support_Complete_Download, plcinfo.IapVersion));
									return;
								}
							}
							else										// 在线下载
							{
								if (plcinfo.AppVersion < new Version(2, 4, 1))
								{
									IvFail(string.Format(Resources.The_APP_Version_Does_Not_Support_Online_Download, plcinfo.AppVersion));
									return;
								}
							}
							// An offline download over Ethernet needs IAP 3.1.6, checked here
							// against the UI setting itself.
							var dl_ver = new Version(3, 1, 6);
							if (plcinfo.IapVersion < dl_ver && com.Way.E == Enum_CommWay.Net && (com.UICore.DownloadSelect & Enum_DownloadSelect.OnlineDownload) == 0)
							{
								IvFail(string.Format(Resources.IAP_Versions_Do_Not_Support_Network_Firmware_Updates, dl_ver, plcinfo.IapVersion));
								return;
							}

							// Run and Stop targets skip the barrier and go straight to the switch.
							if (enumtarget == Enum_DownloadTarget.Run)
							{
								IvNextStage(Enum_IDownloadRunner.StopToRun);
								return;
							}
							if (enumtarget == Enum_DownloadTarget.Stop)
							{
								IvNextStage(Enum_IDownloadRunner.RunToStop);
								return;
							}
							IvNextStage(Enum_IDownloadRunner.Barrier);
							return;
						}
						else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						{
							if (enumtarget == Enum_DownloadTarget.DetectConnection && com.Way.E == Enum_CommWay.Net)
							{
								if (DetectNetwork(false, 0, 255) == true)
									IvSuccess();
								else
									IvFail();
								return;
							}

							// OnComAborted opens the detection dialog when it sees this flag.
							if (AutoDetectWhileCommFailed == true)
							{
								gotoautodetect = true;
								com.AbortForReason("下载失败，检测所有可行线路。");
								return;
							}
							IvFail();
							return;
						}
					}
					return;
				// A version package answered with success or an unknown-function error goes on
				// through IvAfterBarrier; a timeout fails.
				case Enum_IDownloadRunner.Barrier:
					if (e.Action?.Package is SendVersionPackage)
					{
						if (e.E == Enum_CommActionEvent.ActionSuc)
						{
							IvAfterBarrier();
							return;
						}
						if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						{
							IvFail();
							return;
						}
						// An IAP that does not know the packet answers RC_ERR_INVALID_CODE, which the
						// reply parser gives as BadFunctionCode.
						if (e.E == Enum_CommActionEvent.RecvAfter &&
							e.Error?.E == Enum_CommError.BadFunctionCode)
						{
							// 因为该包的兼容性可能不好，未应答则直接下一步。
							e.Handle = Enum_CommEventHandle.NextRetry;
							IvAfterBarrier();
							return;
						}
					}
					return;
				// Password replies wake the waiting check: success accepts, and a timeout or
				// BadPara refuses.
				case Enum_IDownloadRunner.Quest_DownloadPassword:
				case Enum_IDownloadRunner.Quest_UploadPassword:
				case Enum_IDownloadRunner.Quest_MonitorPassword:
					if (e.Action?.Package is PasswordPackage)
					{
						if (e.E == Enum_CommActionEvent.ActionSuc)
						{
							passwordaccepted = true;
							ev.Set();
							return;
						}
						if (e.E == Enum_CommActionEvent.ReTryTimeOut ||
							(e.E == Enum_CommActionEvent.RecvAfter &&
							e.Error?.E == Enum_CommError.BadPara))
						{
							// A wrong password (answered RC_ERR_INVALID_PARA, which the reply
							// parser gives as BadPara) moves the queue on instead of retrying,
							// and wakes the waiting check with a refusal.
							e.Handle = Enum_CommEventHandle.NextRetry;
							passwordaccepted = false;
							ev.Set();
							return;
						}
					}
					return;
				// Stop switch reply: a Stop target ends here, and a download goes on to config
				// only or the binary.
				case Enum_IDownloadRunner.RunToStop:
					if (e.Action?.Package is SwitchStopPackage)
					{
						if (e.E == Enum_CommActionEvent.ActionSuc)
						{
							if (EnumTarget == Enum_DownloadTarget.Stop)
							{
								IvSuccess();
								return;
							}
							if ((EnumSelect & Enum_DownloadSelect.Program) == 0)
                            {
								IvNextStage(Enum_IDownloadRunner.DownloadConfig);
								return;
                            }
							IvNextStage(Enum_IDownloadRunner.DownloadBinary);
							return;
						}
						if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						{
							IvFail(e);
							return;
						}
					}
					return;
				case Enum_IDownloadRunner.StopToRun:
					if (e.Action?.Package is SwitchRunPackage)
					{
						if (e.E == Enum_CommActionEvent.ActionSuc)
						{
							var curdev = App.MC.Pro?.Device;
							// After a reboot, an offline download, or on a traditional offline
							// CPU, the serial settings are taken from the project settings of the
							// port the PLC reports. The timeout is raised to at least its minimum.
							if ((EnumConfig & Enum_DownloadConfig.Reboot) != 0 ||
								(EnumSelect & Enum_DownloadSelect.OnlineDownload) == 0 ||
								(curdev != null &&
								 curdev.Cpu?.Tranditional == true &&
								 curdev.Cpu?.OnlineDownloadInTranditional == false))
							{
								IPLCCommParams comParams = null;
								var bauddaul = com.PortParams;
								if (plcinfo.PLCComm == Enum_PlcComm.Com232)
									comParams = App.MC.Pro.Para.Com232;
								if (plcinfo.PLCComm == Enum_PlcComm.Com485)
									comParams = App.MC.Pro.Para.Com485;
								if (plcinfo.PLCComm == Enum_PlcComm.Com485_2)
									comParams = App.MC.Pro.Para.Com3;
								if (comParams != null && bauddaul != null)
								{
									bauddaul.BaudRate = comParams.BaudRate;
									bauddaul.StopBits = comParams.StopBits;
									bauddaul.DataBits = comParams.DataBits;
									bauddaul.Parity = comParams.CheckCode;
									bauddaul.Timeout = Math.Max(bauddaul.Timeout, bauddaul.TimeoutMininum);
								}
								if (comParams != null && com.Way.Core is PortCore portcore1)
								{
									portcore1.Close();
									portcore1.BaudRate = comParams.BaudRate.Value;
									portcore1.DataBits = comParams.DataBits.Value;
									portcore1.StopBits = comParams.StopBits.Value;
									portcore1.Parity = comParams.CheckCode.Value;
									portcore1.Timeout = bauddaul.Timeout;
									portcore1.Open();
								}
							}
							if (EnumTarget == Enum_DownloadTarget.Run)
							{
								IvSuccess();
								return;
							}
							// A Run target ends here; a download goes on to the initial values.
							IvNextStage(Enum_IDownloadRunner.InitializeElement);
							return;
						}
						if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						{
							// A run-status mismatch (answered RC_ERR_INVALID_CMD, which the reply
							// parser gives as BadParaCode) during a download is not a failure. The user
							// is told to switch to RUN by hand, and the download goes on to
							// initialization.
							if (e.Error?.E != Enum_CommError.BadParaCode)
								IvFail(e);
							else
							{
								if (EnumTarget == Enum_DownloadTarget.Run)
									IvFail(e);
								else
								{
									App.MW.DispatcherInvoke(() =>
									{
										// The notice is owned by the dialog's window when it is
										// visible, else by the main window when it is visible,
										// else by nothing.
										var parent = Window.GetWindow(schedialog);
										if (parent == null || 
											parent.IsVisible == false)
											parent = App.MW as Window;
										if (parent != null && 
											parent.IsVisible == false)
											parent = null;
										if (parent != null)
											MessageBox.Show(parent, Resources.Message_SwitchManualHandleToRun);
										else
											MessageBox.Show(Resources.Message_SwitchManualHandleToRun);
									});
									// After the notice the download goes on to the initial values.
									IvNextStage(Enum_IDownloadRunner.InitializeElement);
								}
                            }
							return;
						}
					}
                    return;
				case Enum_IDownloadRunner.InitializeElement:
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						// Only the reply to the last queued action advances.
						if (com.Count != 0)
							return;
						IvNextStage(Enum_IDownloadRunner.InitializeLadEx);
						return;
					}
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}
					return;
				case Enum_IDownloadRunner.InitializeLadEx:
					{
						if (e.E == Enum_CommActionEvent.ActionSuc)
						{
							if (com.Count != 0)
								return;
							IvSuccess();
						}
						else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						{
							IvFail(e);
							return;
						}
					}
					return;
				// The USB timeout becomes 100 ms after a key package event and 1000 ms after any
				// other event.
				case Enum_IDownloadRunner.DownloadBinary:
					{
						if (e.Action?.Package is IapDesKeyPackage && com.Way.E == Enum_CommWay.Usb)
						{
							if (com.Way.Core is UsbCore usb0)
								usb0.Timeout = 100;
						}
						else if (e.Action?.Package is IapBinPackageUsbStart && com.Way.E == Enum_CommWay.Usb)
						{
							if (com.Way.Core is UsbCore usb1)
								usb1.Timeout = 1000;
						}
						else if (com.Way.E == Enum_CommWay.Usb)
						{
							if (com.Way.Core is UsbCore usb2)
								usb2.Timeout = 1000;
						}

						// An IAP that does not know the baud change answers BadFunctionCode. The
						// queue moves on and iapbaudratesuccessed stays false, so the port later
						// reopens at 115200.
						if (e.Action?.Package is IapBaudrateChangePackage && e.E == Enum_CommActionEvent.RecvAfter)
						{
							if (e.Error?.E == Enum_CommError.BadFunctionCode)
								e.Handle = Enum_CommEventHandle.NextRetry;
						}
						else if (e.Action?.Package is IapBaudrateChangePackage && e.E == Enum_CommActionEvent.ActionSuc)
						{
							iapbaudratesuccessed = true;
						}
						else if (e.Action?.Package is IapRebootPackage && e.E == Enum_CommActionEvent.ActionSuc)
						{
							// After the reboot the serial port reopens at the IAP settings if the
							// baud change succeeded, else at 115200. Example: a successful change
							// to 460800 reopens at 460800 with the IAP stop bits, data bits and
							// parity.
							if (com.Way.E == Enum_CommWay.Serial)
							{
								var port = (PortCore)(com.Way.Core);
								var portparams = com.PortParams;
								port.Close();
								port.BaudRate = (iapbaudratesuccessed) ? com.IapPortParams.BaudRate.Value : 115200;
								portparams.BaudRate = (iapbaudratesuccessed) ? com.IapPortParams.BaudRate : portparams.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
								if (iapbaudratesuccessed)
								{
									port.StopBits = com.IapPortParams.StopBits.Value;
									port.DataBits = com.IapPortParams.DataBits.Value;
									port.Parity = com.IapPortParams.Parity.Value;
									portparams.StopBits = com.IapPortParams.StopBits;
									portparams.DataBits = com.IapPortParams.DataBits;
									portparams.Parity = com.IapPortParams.Parity;
								}
								port.Open();
							}
						}
						else if (e.E == Enum_CommActionEvent.RetryFail &&
							com.Way.E == Enum_CommWay.Net &&
							e.Action?.Package is IapDesKeyPackage)
						{
							// A network key package that failed a try reopens the socket after 3 s
							// before its next retry.
							var netcore0 = (NetCore)(com.Way.Core);
							netcore0.Close();
							Thread.Sleep(3000);
							netcore0.Open();
						}
						else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						{
							IvFail(e);
						}
						else if (e.E == Enum_CommActionEvent.ActionSuc &&
							 e.Action?.Package is IapBinFinPackage)	
						{
							// After the final binary package, devices that are not
							// traditional-offline reconnect. HPM over Ethernet tries up to five
							// times, 1 s apart, until connected; other Ethernet links reopen once
							// after 3 s; HPM over HID waits 3 s twice. The online strategy then
							// goes to RunTime, any other to the project stage.
							var dev = App.MC.Pro.Device;
							if ((dev.Cpu.Tranditional && dev.Cpu.OnlineDownloadInTranditional == false) == false) // 非传统反而允许以太网下载
							{
								if (com.Way.Core is NetCore netcore1)
								{
									if (dev.IsHPM)
									{
	                                	for (int i = 0; i < 5; i++)
	                                	{
	                                    	try
	                                    	{
		                                        netcore1.Close();
		                                        System.Threading.Thread.Sleep(1000);
		                                        netcore1.Open();
												if(netcore1.IsConnected)
												{
													break;
												}
		                                    }
		                                    catch (Exception ex)
		                                    {
		                                        App.Log.WriteLine($"在IAP -> APP时，网口重连出错：(已尝试{i}次）");
		                                        App.Log.WriteLine(ex.Message);
		                                        App.Log.WriteLine(ex.StackTrace);
		                                    }
										}
									}
									else
									{
									    try
	                                    {
	                                        netcore1.Close();
	                                        Thread.Sleep(3000);
	                                        netcore1.Open();
	                                    }
	                                    catch (Exception ex)
	                                    {
	                                        App.Log.WriteLine($"在IAP -> APP时，网口重连出错");
	                                        App.Log.WriteLine(ex.Message);
	                                        App.Log.WriteLine(ex.StackTrace);
	                                    }
	                                }
	                            }
								if (com.Way.Core is UsbCore uc)
								{
									if (dev.IsHPM == true && com.Way.E == Enum_CommWay.Hid)
									{
										try
										{
											Thread.Sleep(3000);
											uc.Close();
											Thread.Sleep(3000);
											uc.Open();
										}
										catch (Exception ex)
										{
											App.Log.WriteLine(ex.Message);
											App.Log.WriteLine(ex.StackTrace);
	                                    }
									}
								}
							}

							if (CompileSystem.IsOnlineDownloadStrategy)					// userbin模式时，下载文件报格式错误。2020-11-03
								IvNextStage(Enum_IDownloadRunner.DownloadRunTime);
							else
								IvNextStage(Enum_IDownloadRunner.DownloadProject);
						}
						// Example: 10 successes out of 40 queued actions give 25.
						if (e.E == Enum_CommActionEvent.ActionSuc)
						{
							progfinished++;
							progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
						}
					}
					return;
				// Online user data goes on to the project stage when the last reply succeeds.
				case Enum_IDownloadRunner.DownloadProjectOnline:			// UData
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}
					if (e.E == Enum_CommActionEvent.ActionSuc &&
						com.Count == 0)
					{
						IvNextStage(Enum_IDownloadRunner.DownloadProject);
					}
					if (e.E == Enum_CommActionEvent.RetryFail || e.E == Enum_CommActionEvent.SendRetryFail)     // 解决1.3.1以前的版本BUG,如果组合包前面加其他按钮后续代码就会报错
					{
						// A failed start package on serial drops the port back to 115200 for its
						// retries.
						if (e.Action?.Package is DownloadPackageStart)
						{
							if (com.Way.E == Enum_CommWay.Serial)
							{
								var port = (PortCore)(com.Way.Core);
								var portparams = com.PortParams;
								portparams.BaudRate = portparams.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
								port.BaudRate = 115200;
								port.ApplyParams();
							}
						}
					}
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						progfinished++;
						progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
					}
					return;
				case Enum_IDownloadRunner.DownloadProject:
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}
					if (e.E == Enum_CommActionEvent.ActionSuc &&
						com.Count == 0)
					{
						// Traditional offline CPUs go on with HashCode, Modbus, PlsTable and
						// PlsBlock; others go to Config when selected, otherwise to Finish.
						if (App.MC.Pro.Device.Cpu.Tranditional && App.MC.Pro.Device.Cpu.OnlineDownloadInTranditional == false)
						{
							IvNextStage(Enum_IDownloadRunner.DownloadHashCode);
						}
						else if ((EnumSelect & Enum_DownloadSelect.Config) != 0)
						{
							IvNextStage(Enum_IDownloadRunner.DownloadConfig);
						}
						else
						{
							IvNextStage(Enum_IDownloadRunner.Finish);
						}
					}
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						progfinished++;
						progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
					}
					return;
				// HashCode, Modbus, PlsTable and PlsBlock follow one another, each when its queue
				// drains.
				case Enum_IDownloadRunner.DownloadHashCode:									// BObject
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}
					if (e.E == Enum_CommActionEvent.ActionSuc &&
						com.Count == 0)
					{
						IvNextStage(Enum_IDownloadRunner.DownloadModbus);
					}
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						progfinished++;
						progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
					}
					return;
				case Enum_IDownloadRunner.DownloadModbus:
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}
					if (e.E == Enum_CommActionEvent.ActionSuc &&
						com.Count == 0)
					{
						IvNextStage(Enum_IDownloadRunner.DownloadPlsTable);
					}
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						progfinished++;
						progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
					}
					return;
				case Enum_IDownloadRunner.DownloadPlsTable:
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}
					if (e.E == Enum_CommActionEvent.ActionSuc &&
						com.Count == 0)
					{
						IvNextStage(Enum_IDownloadRunner.DownloadPlsBlock);
					}
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						progfinished++;
						progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
					}
					return;
				case Enum_IDownloadRunner.DownloadPlsBlock:
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}
					if (e.E == Enum_CommActionEvent.ActionSuc &&
						com.Count == 0)
					{
						// The chain ends in Config when it is selected, otherwise in Finish.
						if ((EnumSelect & Enum_DownloadSelect.Config) != 0)
						{
							IvNextStage(Enum_IDownloadRunner.DownloadConfig);
						}
						else
						{
							IvNextStage(Enum_IDownloadRunner.Finish);
						}
					}
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						progfinished++;
						progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
					}
					return;
				case Enum_IDownloadRunner.DownloadRunTime:
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}
					// The last queued action decides: the clock write when WriteRealTime is set,
					// otherwise the one-step end package.
					if (((EnumConfig & Enum_DownloadConfig.WriteRealTime) != 0 &&
						 e.E == Enum_CommActionEvent.ActionSuc &&
						 e.Action?.Package is WriteRealTimePackage)            //一键下载 配置了系统时间
						||
						((EnumConfig & Enum_DownloadConfig.WriteRealTime) == 0 &&
						e.E == Enum_CommActionEvent.ActionSuc &&
						e.Action?.Package is OneStepDownloadEnd))
					{
						if (OneStepDownload)
						{
							IvNextStage(Enum_IDownloadRunner.StopToRun);
						}
						else if(CompileSystem.OptimizeFlashFixed)
                        {
							IvNextStage(Enum_IDownloadRunner.DownloadProject);
						}
						else if ((EnumSelect & Enum_DownloadSelect.Config) != 0)
						{
							IvNextStage(Enum_IDownloadRunner.DownloadConfig);
						}
						else
						{
							IvNextStage(Enum_IDownloadRunner.Finish);
						}
					}
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						progfinished++;
						progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
					}
					return;
				case Enum_IDownloadRunner.DownloadConfig:                    //此处代码块为传统PLC下发使用   直接写到配置下载界面
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
					{
						IvFail(e);
						return;
					}

					// Traditional offline CPUs use the packet path, which ends with
					// DownloadPackageEnd; the others end with the one-step packages, as in
					// RunTime.
					if (App.MC.Pro.Device.Cpu.Tranditional && App.MC.Pro.Device.Cpu.OnlineDownloadInTranditional == false                  //传统PLC也可以在线下载无需跳转RT下载
						&& e.E == Enum_CommActionEvent.ActionSuc && e.Action?.Package is DownloadPackageEnd)
					{
						IvNextStage(Enum_IDownloadRunner.Finish);
					}
					else if (((EnumConfig & Enum_DownloadConfig.WriteRealTime) != 0 &&
						e.E == Enum_CommActionEvent.ActionSuc &&
						e.Action?.Package is WriteRealTimePackage)            //一键下载 配置了系统时间
						||
						((EnumConfig & Enum_DownloadConfig.WriteRealTime) == 0 &&
						e.E == Enum_CommActionEvent.ActionSuc &&
						e.Action?.Package is OneStepDownloadEnd))
					{
						if (OneStepDownload)
						{
							IvNextStage(Enum_IDownloadRunner.StopToRun);
						}
						else
						{
							IvNextStage(Enum_IDownloadRunner.Finish);
						}
					}
					if (e.E == Enum_CommActionEvent.ActionSuc)
					{
						progfinished++;
						progress.Value = progtotal > 0 ? progfinished * 100.0 / progtotal : 0;
					}
					return;
				case Enum_IDownloadRunner.Finish:
					{
						if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						{
							IvFail(e);
							return;
						}
						// Waits for the reply to the last queued action.
						if (e.E != Enum_CommActionEvent.ActionSuc ||
							com.Count != 0)
							return;
						
						// 更改RT后通信参数恢复
						var pro = App.MC?.Pro;
						var dev = pro?.Device;
						if (dev != null)
						{
							// For traditional offline CPUs, the serial settings are restored from
							// the project settings of the PLC's port, and the network address from
							// the project unless downloading remotely. The socket reopens with the
							// applied UI settings.
							if (dev.Cpu?.Tranditional == true &&
								 dev.Cpu?.OnlineDownloadInTranditional == false)
							{
								IPLCCommParams comParams = null;
								var bauddaul = com.PortParams;
								if (plcinfo.PLCComm == Enum_PlcComm.Com232)
									comParams = App.MC.Pro.Para.Com232;
								if (plcinfo.PLCComm == Enum_PlcComm.Com485)
									comParams = App.MC.Pro.Para.Com485;
								if (plcinfo.PLCComm == Enum_PlcComm.Com485_2)
									comParams = App.MC.Pro.Para.Com3;
								if (comParams != null && bauddaul != null)
								{
									bauddaul.BaudRate = comParams.BaudRate;
									bauddaul.StopBits = comParams.StopBits;
									bauddaul.DataBits = comParams.DataBits;
									bauddaul.Parity = comParams.CheckCode;
									bauddaul.Timeout = Math.Max(bauddaul.Timeout, bauddaul.TimeoutMininum);
								}
								if (comParams != null && com.Way.Core is PortCore portcore0)
								{
									portcore0.Close();
									portcore0.BaudRate = comParams.BaudRate.Value;
									portcore0.DataBits = comParams.DataBits.Value;
									portcore0.StopBits = comParams.StopBits.Value;
									portcore0.Parity = comParams.CheckCode.Value;
									portcore0.Timeout = bauddaul.Timeout;
									portcore0.Open();
								}

								var ipdaul = pro.Para.Net;
								var netparams = com.NetParams;
								if (ipdaul != null && netparams != null && netparams.RemoteDownload == false)
								{
									netparams.IPAddress = ipdaul.IPSource;
								}
								if (ipdaul != null && com.Way.Core is NetCore netcore2)
								{
									netcore2.Close();
									com.UIApplyIgnoreAlive();
									netcore2.Open();
								}
							}
						}
						// The PLC is then switched to run.
						IvNextStage(Enum_IDownloadRunner.StopToRun);
						return;
					}
				case Enum_IDownloadRunner.IapReload:
					{
						if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						{
							IvFail(e);
							return;
						}
						if (e.Action?.Package is IapBaudrateChangePackage && e.E == Enum_CommActionEvent.RecvAfter)
						{
							if (e.Error?.E == Enum_CommError.BadFunctionCode)
								e.Handle = Enum_CommEventHandle.NextRetry;
							return;
						}
						if (e.Action?.Package is IapBaudrateChangePackage && e.E == Enum_CommActionEvent.ActionSuc)
						{
							iapbaudratesuccessed = true;
							return;
						}
						// The test is forced to repeat until the PLC reports UnknownSource.
						if (e.Action?.Package is CommTestPackage && e.E == Enum_CommActionEvent.ActionSuc)
						{
							plcinfo = (CommTestPackage)e.Action.Package;
							if (plcinfo.Status.Equals(Enum_RunStatus.UnknownSource))
								return;
							e.Handle = Enum_CommEventHandle.ForceRetry;
							return;
						}
						if (e.Action?.Package is IapRebootPackage && e.E == Enum_CommActionEvent.ActionSuc)
						{
							if (com.Way.E == Enum_CommWay.Serial)
							{
								var port = (PortCore)(com.Way.Core);
								var portparams = com.PortParams;
								port.Close();
								port.BaudRate = (iapbaudratesuccessed) ? com.IapPortParams.BaudRate.Value : 115200;
								portparams.BaudRate = (iapbaudratesuccessed) ? com.IapPortParams.BaudRate : portparams.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
								if (iapbaudratesuccessed)
								{
									port.StopBits = com.IapPortParams.StopBits.Value;
									port.DataBits = com.IapPortParams.DataBits.Value;
									port.Parity = com.IapPortParams.Parity.Value;
									portparams.StopBits = com.IapPortParams.StopBits;
									portparams.DataBits = com.IapPortParams.DataBits;
									portparams.Parity = com.IapPortParams.Parity;
								}
								port.Open();
							}
							return;
						}
						// The ResetPackage success ends the reset.
						if (e.Action?.Package is ResetPackage && e.E == Enum_CommActionEvent.ActionSuc)
						{
							IvSuccess();
						}
					}
					return;
				// FPGA replies fall through to the shared handling below.
				case Enum_IDownloadRunner.DownloadFPGA:
					break;
			}
			// Only DownloadFPGA reaches here. A timeout fails; the start package's success moves
			// the serial port to the IAP settings or 115200; the end package's success ends the
			// job and reapplies the UI settings.
			if (e.E == Enum_CommActionEvent.ReTryTimeOut)
			{
				IvFail(e);
			}
			else if (e.Action?.Package is FPGADownloadStartPackage && e.E == Enum_CommActionEvent.ActionSuc)
			{
				if (com.Way.E == Enum_CommWay.Serial)
				{
					var port = (PortCore)(com.Way.Core);
					var portparams = com.PortParams;
					port.Close();
					port.BaudRate = (iapbaudratesuccessed) ? com.IapPortParams.BaudRate.Value : 115200;
					portparams.BaudRate = (iapbaudratesuccessed) ? com.IapPortParams.BaudRate : portparams.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
					if (iapbaudratesuccessed)
					{
						port.StopBits = com.IapPortParams.StopBits.Value;
						port.DataBits = com.IapPortParams.DataBits.Value;
						port.Parity = com.IapPortParams.Parity.Value;
						portparams.StopBits = com.IapPortParams.StopBits;
						portparams.DataBits = com.IapPortParams.DataBits;
						portparams.Parity = com.IapPortParams.Parity;
					}
					port.Open();
				}
			}
			else if (e.Action?.Package is FPGADownloadEndPackage && e.E == Enum_CommActionEvent.ActionSuc)
			{
				IvSuccess();
				com.UIApplyIgnoreAlive();
			}
		}

		/// <summary>
		/// Opens the connection-detection dialog on the dispatcher when a failed start asked for
		/// it. The flag is cleared first, so the dialog opens once per request.
		/// </summary>
		private void OnComAborted(object sender, System.EventArgs e)
		{
			if (gotoautodetect)
			{
				var mc = (MainCore)App.MC;
				var downsuper = (DownloadSuperiorSystem)mc.DownSuper;
				gotoautodetect = false;
				App.MW.DispatcherInvoke(() =>
				{
					downsuper.DetectConnect();
					mc.commdetectdialog.Core = null;
					mc.commdetectdialog.Core = downsuper;
					App.MW.DialogEnter(mc.commdetectdialog);
				});
			}
		}

		/// <summary>
		/// A failed element write does not fail the job; both handlers unsubscribe and the job goes
		/// on to InitializeLadEx.
		/// </summary>
		private void Cr_ImmeSegFailed(object sender, System.EventArgs e)
		{
			var cr = (CommRunner)App.MC.ComRunner;
			cr.ImmeSegCompleted -= Cr_ImmeSegCompleted;
			cr.ImmeSegFailed -= Cr_ImmeSegFailed;
			IvNextStage(Enum_IDownloadRunner.InitializeLadEx);
		}

		private void Cr_ImmeSegCompleted(object sender, System.EventArgs e)
		{
			var cr = (CommRunner)App.MC.ComRunner;
			cr.ImmeSegCompleted -= Cr_ImmeSegCompleted;
			cr.ImmeSegFailed -= Cr_ImmeSegFailed;
			IvNextStage(Enum_IDownloadRunner.InitializeLadEx);
		}

		/// <summary>
		/// A failed expansion write fails the job.
		/// </summary>
		private void Cr_ExWriteFailed(object sender, System.EventArgs e)
		{
			var cr = (CommRunner)App.MC.ComRunner;
			cr.ExWriteCompleted -= Cr_ExWriteCompleted;
			cr.ExWriteFailed -= Cr_ExWriteFailed;
			IvFail();
			return;
		}

		/// <summary>
		/// Writes the next unit after 10 ms on a worker task; after the last one it unsubscribes
		/// and ends in success. Example: with three units, InitializeLadEx writes unit 0, the first
		/// two completions write units 1 and 2, and the third completion ends the job.
		/// </summary>
		private void Cr_ExWriteCompleted(object sender, System.EventArgs e)
		{
			var cr = (CommRunner)App.MC.ComRunner;
			if (exwindex >= exwlist.Count())
			{
				cr.ExWriteCompleted -= Cr_ExWriteCompleted;
				cr.ExWriteFailed -= Cr_ExWriteFailed;
				IvSuccess();
				return;
			}
			var exw = exwlist[exwindex++];
			Task.Factory.StartNew(() =>
			{
				Thread.Sleep(10);			// MonitorAct100Can下返回没清CAN  20220413    检测到器件被PLC运行则返回
				cr.Write(exw);
			});
		}
		#endregion
	}
}
