/*
 * Lets the user pick a local IPv4 address and scan the network through a download runner, listing
 * each device found. Start copies the chosen address into Params and runs the scan on a background
 * task that temporarily loads those parameters into the runner. A 100 ms dispatcher timer, alive
 * only while the control is visible, polls the runner for progress. It also turns a completed task
 * into Finished or Aborted and copies newly found devices into Results. Stat sets the message text
 * and decides which of the Start, Pause and Abort buttons are enabled.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.Comm.Nets;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Dialogs;
using Draverio.Common.Comm;
using System.Net;
using Draverio.Common.UI.DataGrids;
using Draverio.Common;

namespace Draverio.Dialogs.Projects.Detects {
	/// <summary>
	/// DetectNetworkResultDialog.xaml 的互動邏輯
	/// </summary>
	public partial class DetectNetworkResultDialog : UserControl, IDialog {
		public static readonly DependencyProperty StatProperty = DependencyProperty.Register("Stat", typeof(Status), typeof(DetectNetworkResultDialog), new PropertyMetadata(Status.Free, OnPropertyChanged_Stat));
		/// <summary>
		/// The default is a zero-length array, which cannot be added to. The constructor replaces
		/// it with an ObservableCollection so that Timer_Tick and BN_Start_Click can call Add and
		/// Clear.
		/// </summary>
		public static readonly DependencyProperty ResultsProperty = DependencyProperty.Register("Results", typeof(IList<DetectedDeviceInNetwork>), typeof(DetectNetworkResultDialog), new PropertyMetadata(new DetectedDeviceInNetwork[0]));
		public static readonly DependencyProperty ParamsProperty = DependencyProperty.Register("Params", typeof(INetParams), typeof(DetectNetworkResultDialog), new PropertyMetadata(null, OnPropertyChanged_Params));
		public static readonly DependencyProperty FinValueProperty = DependencyProperty.Register("FinValue", typeof(double), typeof(DetectNetworkResultDialog), new PropertyMetadata(0.0));
		public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(DetectNetworkResultDialog), new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty SelectedIPInfoProperty = DependencyProperty.Register("SelectedIPInfo", typeof(MUnicastIPAddressInformation), typeof(DetectNetworkResultDialog), new PropertyMetadata(null, OnPropertyChanged_SelectedIPInfo));
		/// <summary>
		/// A default object in property metadata is one instance shared by every dialog that has
		/// not assigned its own list.
		/// </summary>
		public static readonly DependencyProperty IPInfoListProperty = DependencyProperty.Register("IPInfoList", typeof(List<MUnicastIPAddressInformation>), typeof(DetectNetworkResultDialog), new PropertyMetadata(new List<MUnicastIPAddressInformation>(), OnPropertyChanged_IPInfoList));

		private IDownloadRunner runner;
		private System.Threading.Tasks.Task task;
		private DispatcherTimer timer;
		/// <summary>
		/// Records the addresses already copied into Results, so each device appears only once per
		/// scan. It is cleared together with Results when a scan starts.
		/// </summary>
		private Dictionary<IPAddress, IPlcInfo> detecteds = new Dictionary<IPAddress, IPlcInfo>();

		public DetectNetworkResultDialog() {
			this.InitializeComponent();
			this.Results = new ObservableCollection<DetectedDeviceInNetwork>();
		}
		public object Title {
			get {
				return App.LS["Dialog.DeviceScanning"];
			}
		}
		/// <summary>
		/// Pause is entered only through BN_Pause_Click. WaitForAbort is entered through
		/// BN_Abort_Click and becomes Aborted once the timer sees the scan task complete.
		/// </summary>
		public enum Status {
			Free,
			Running,
			Pause,
			Finished,
			WaitForAbort,
			Aborted,
		}
		public Status Stat {
			get { return (Status)GetValue(StatProperty); }
			set { SetValue(StatProperty, value); }
		}
		private static void OnPropertyChanged_Stat(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DetectNetworkResultDialog) {
				((DetectNetworkResultDialog)d).OnStatChanged(e);
			}
		}
		/// <summary>
		/// Every state change also refreshes the buttons, so the buttons always follow Stat.
		/// </summary>
		protected virtual void OnStatChanged(DependencyPropertyChangedEventArgs e) {
			switch (this.Stat) {
				case Status.Free:
					this.Message = string.Empty;
					break;
				case Status.Running:
					this.Message = Common.Properties.Resources.WaitingForNetworkDetecting;
					break;
				case Status.Pause:
					this.Message = Common.Properties.Resources.PauseNetworkDetecting;
					break;
				case Status.WaitForAbort:
					this.Message = Common.Properties.Resources.AbortNetworkDetecting;
					break;
				case Status.Aborted:
					this.Message = Common.Properties.Resources.AbortedNetworkDetected;
					break;
				case Status.Finished:
					this.Message = Common.Properties.Resources.FinishedNetworkDetected;
					break;
			}
			this.UpdateButtonEnableds();
		}

		public IList<DetectedDeviceInNetwork> Results {
			get { return (IList<DetectedDeviceInNetwork>)GetValue(ResultsProperty); }
			set { SetValue(ResultsProperty, value); }
		}
		public INetParams Params {
			get { return (INetParams)GetValue(ParamsProperty); }
			set { SetValue(ParamsProperty, value); }
		}
		private static void OnPropertyChanged_Params(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DetectNetworkResultDialog) {
				((DetectNetworkResultDialog)d).OnParamsChanged(e);
			}
		}
		/// <summary>
		/// Detaches the handler from the previous parameters before attaching it to the new ones,
		/// so only the current object is watched. It also forces RemoteDownload off on the new
		/// parameters before they can be used for a scan.
		/// </summary>
		protected virtual void OnParamsChanged(DependencyPropertyChangedEventArgs e) {
			if (e.OldValue is INetParams) {
				((INetParams)e.OldValue).PropertyChanged -= OnParamsPropertyChanged;
			}
			if (e.NewValue is INetParams) {
				INetParams params_new = (INetParams)e.NewValue;
				params_new.RemoteDownload = false;
				params_new.PropertyChanged += OnParamsPropertyChanged;
			}
		}
		private void OnParamsPropertyChanged(object sender, PropertyChangedEventArgs e) {
		}
		public double FinValue {
			get { return (double)GetValue(FinValueProperty); }
			set { SetValue(FinValueProperty, value); }
		}
		public string Message {
			get { return (string)GetValue(MessageProperty); }
			set { SetValue(MessageProperty, value); }
		}
		public MUnicastIPAddressInformation SelectedIPInfo {
			get { return (MUnicastIPAddressInformation)GetValue(SelectedIPInfoProperty); }
			set { SetValue(SelectedIPInfoProperty, value); }
		}
		private static void OnPropertyChanged_SelectedIPInfo(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DetectNetworkResultDialog) {
				((DetectNetworkResultDialog)d).OnSelectedIPInfoChanged(e);
			}
		}
		protected virtual void OnSelectedIPInfoChanged(DependencyPropertyChangedEventArgs e) {
		}
		public List<MUnicastIPAddressInformation> IPInfoList {
			get { return (List<MUnicastIPAddressInformation>)GetValue(IPInfoListProperty); }
			set { SetValue(IPInfoListProperty, value); }
		}
		private static void OnPropertyChanged_IPInfoList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DetectNetworkResultDialog) {
				((DetectNetworkResultDialog)d).OnIPInfoListChanged(e);
			}
		}
		protected virtual void OnIPInfoListChanged(DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// This must be set before scanning: while it is null, the timer tick and every button
		/// handler return without doing anything.
		/// </summary>
		public IDownloadRunner Runner {
			get { return runner; }
			set {
				this.runner = value;
			}
		}

		/// <summary>
		/// Pause leaves Start enabled to resume, disables Pause and keeps Abort enabled. Free
		/// disables Pause and Abort, and WaitForAbort disables all three.
		/// </summary>
		public void UpdateButtonEnableds() {
			if(this.Stat == Status.WaitForAbort) {
				this.BN_Start.IsEnabled = false;
				this.BN_Pause.IsEnabled = false;
				this.BN_Abort.IsEnabled = false;
				return;
			}
			this.BN_Start.IsEnabled = this.Stat != Status.Running;
			this.BN_Pause.IsEnabled = this.Stat == Status.Running;
			this.BN_Abort.IsEnabled = this.Stat != Status.Free && this.Stat != Status.Finished && this.Stat != Status.Aborted;
		}
		public void FindAddressFamily() {
			// This empties whatever list is currently assigned. A new list is assigned at the end,
			// so bindings receive a property change.
			this.IPInfoList.Clear();
			List<MUnicastIPAddressInformation> plist = new List<MUnicastIPAddressInformation>();

			foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces().Where(item => item.OperationalStatus == OperationalStatus.Up).ToList()) {
				foreach (UnicastIPAddressInformation info in ni.GetIPProperties().UnicastAddresses) {
					if (info.Address.AddressFamily == AddressFamily.InterNetwork) {
						plist.Add(new MUnicastIPAddressInformation(info.Address.ToString() + "/" + info.IPv4Mask.ToString(), info));
					}
				}
			}
			this.IPInfoList = plist;
			this.SelectedIPInfo = this.IPInfoList.FirstOrDefault();
		}

		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;

		/// <summary>
		/// The timer exists only while the control is visible. The null check stops a second timer
		/// from being created, and hiding the control unhooks and drops it.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);

			if (e.Property == UserControl.IsVisibleProperty) {
				if (this.IsVisible) {
					if (this.timer == null) {
						this.timer = new DispatcherTimer();
						this.timer.Interval = TimeSpan.FromMilliseconds(100);
						this.timer.Tick += Timer_Tick;
						this.timer.Start();
					}
				} else {
					if (this.timer != null) {
						this.timer.Tick -= Timer_Tick;
						this.timer.Stop();
						this.timer = null;
					}
				}
			}
		}
		/// <summary>
		/// Any exception in a tick is swallowed, so the timer keeps running and the next tick tries
		/// again.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e) {
			try {
				if (this.runner == null) {
					return;
				}
				if (this.Stat == Status.Finished) {
					this.FinValue = 100;
				}
				else if (this.Stat == Status.Running) {
					// The runner's value is treated as a fraction from 0 to 1, so 0.25 shows as
					// 25.
					this.FinValue = this.runner.DetectNetworkFinishValue() * 100;
				}
				if (this.task != null) {
					// If the task finishes while in WaitForAbort, the state becomes Aborted. In
					// any other state, including Pause, it becomes Finished.
					if (this.task.IsCompleted) {
						this.task = null;
						if(Stat == Status.WaitForAbort) {
							Stat = Status.Aborted;
						} else {
							Stat = Status.Finished;
						}
					}
				}
				foreach (KeyValuePair<IPAddress, IPlcInfo> kvp in this.runner.NetworkDevices) {
					if (!this.detecteds.ContainsKey(kvp.Key)) {
						// With no matching address, FirstOrDefault returns a default pair whose
						// Value is null. Such a device is skipped and not recorded, so a later
						// tick retries it once its MAC is known.
						KeyValuePair<IPAddress, string> found = this.runner.NetworkMacs.FirstOrDefault(_kvp => _kvp.Key == kvp.Key);
						if (!string.IsNullOrEmpty(found.Value)) {
							DetectedDeviceInNetwork item = new DetectedDeviceInNetwork(kvp.Key, found.Value, kvp.Value);
							this.detecteds.Add(kvp.Key, kvp.Value);
							this.Results.Add(item);
						}
					}
				}
			} catch (Exception) {

			}
		}
		/// <summary>
		/// Free, Finished and Aborted start a new scan when no task is pending, and Pause resumes
		/// the running one. Running and WaitForAbort are ignored.
		/// </summary>
		private void BN_Start_Click(object sender, RoutedEventArgs e) {
			if (this.runner == null) {
				return;
			}
			if(this.SelectedIPInfo == null) {
				return;
			}
			switch(this.Stat) {
				case Status.Free:
				case Status.Finished:
				case Status.Aborted: {
						if(this.task == null) { 
							INetParams params_old = null;
							INetParams params_new = this.Params;
							if (params_new == null) {
								return;
							}
							params_new.IPAddress = this.SelectedIPInfo.IPAddress;
							this.detecteds.Clear();
							this.Results.Clear();
							// Stat and task are both set inside this handler on the UI thread, so
							// the timer, which runs on the same thread, cannot see Running while
							// task is still null.
							this.Stat = Status.Running;
							// The runner's own network parameters are swapped for the dialog's
							// during the scan and restored afterwards, also when the scan throws.
							this.task = Task.Factory.StartNew(() => {
								params_old = this.runner.Com.NetParams.Clone();
								try {
									this.runner.Com.NetParams.Load(params_new);
									// Switches the communication way to Net and applies it before
									// the scan starts.
									this.runner.Com.UICore.Way = Enum_CommWay.Net;
									this.runner.Com.UIApplyIgnoreAlive();
									this.runner.DetectNetwork(true, 0, 255);
								} finally {
									this.runner.Com.NetParams.Load(params_old);
								}
							});
						}
					}
					break;
				case Status.Pause: {
						if(this.task != null) {
							this.runner.DetectNetworkResume();
							this.Stat = Status.Running;
						}
					}
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Stat is not checked here; the button is enabled only while Running.
		/// </summary>
		private void BN_Pause_Click(object sender, RoutedEventArgs e) {
			if (this.runner == null) {
				return;
			}
			if (this.task == null) {
				return;
			}
			this.runner.DetectNetworkPause();
			this.Stat = Status.Pause;
		}
		/// <summary>
		/// The state stays WaitForAbort until Timer_Tick sees the task complete and sets Aborted.
		/// </summary>
		private void BN_Abort_Click(object sender, RoutedEventArgs e) {
			if (this.runner == null) {
				return;
			}
			if (this.task == null) {
				return;
			}
			this.runner.DetectNetworkAbort();
			this.Stat = Status.WaitForAbort;
		}
		private void ApplyIP(object sender, MDataGridControlGroupEventArgs<RoutedEventArgs> e) {
			if(this.Params == null) {
				return;
			}
			byte[] addr = ((DetectedDeviceInNetwork)e.Data).IP.GetAddressBytes();
			Array.Reverse(addr);
			App.MC.Com.NetParams.IPAddress = BitConverter.ToInt32(addr, 0);
		}
		private void BN_RefreshAddressFamily_Click(object sender, RoutedEventArgs e) {
			this.FindAddressFamily();
		}
	}

	/// <summary>
	/// Read-only row for the results list: the device's address, its MAC text and the device info
	/// reported by the runner.
	/// </summary>
	public class DetectedDeviceInNetwork {
		private IPAddress ip;
		private string mac;
		private IPlcInfo info;
		public DetectedDeviceInNetwork(IPAddress _ip, string _mac, IPlcInfo _info) {
			this.ip = _ip;
			this.mac = _mac;
			this.info = _info;
		}
		
		public IPAddress IP {
			get {
				return ip;
			}
		}
		public string Mac {
			get {
				return mac;
			}
		}
		public IPlcInfo Info {
			get {
				return info;
			}
		}
	}
	/// <summary>
	/// Wraps one adapter address with the display label built by FindAddressFamily. It exposes the
	/// address and the mask as integers for the network parameters.
	/// </summary>
	public class MUnicastIPAddressInformation {
		private string name;
		private UnicastIPAddressInformation ipinformation;
		public MUnicastIPAddressInformation(string name, UnicastIPAddressInformation ipinformation) {
			this.name = name;
			this.ipinformation = ipinformation;
		}

		public string Name {
			get {
				return name;
			}
		}
		public UnicastIPAddressInformation IPInformation {
			get {
				return ipinformation;
			}
		}
		public int IPAddress {
			get {
				return IPAddressToInt(this.ipinformation.Address);
			}
		}
		public int IPv4Mask {
			get {
				return IPAddressToInt(this.ipinformation.IPv4Mask);
			}
		}
		private int IPAddressToInt(System.Net.IPAddress ipaddress) {
			byte[] addr = ipaddress.GetAddressBytes();
			Array.Reverse(addr);
			return BitConverter.ToInt32(addr, 0);
		}
	}
}
