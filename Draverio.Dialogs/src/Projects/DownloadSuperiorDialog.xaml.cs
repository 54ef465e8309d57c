/*
 * Shows the download runners of an attached core system and an editable list of download targets,
 * and reports execute, close and per-target actions as events. Setting Core rebuilds the runner
 * rows, then replaces Targets with the core's default targets plus one trailing empty row. Both
 * kinds of row come from pooled views that are reused by index; views beyond the current count are
 * cleared rather than removed. While the control is visible, a 0.1 second timer copies each
 * runner's status into its row, and a device-change listener rescans runners after a 500 ms delay.
 */
using Draverio.Common;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Dialogs;
using Draverio.Dialogs.Projects.Downloads;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace Draverio.Dialogs.Projects
{
	/// <summary>
	/// DownloadSuperiorDialog.xaml 的交互逻辑
	/// </summary>
	public partial class DownloadSuperiorDialog : UserControl, IDialog
	{
		public DownloadSuperiorDialog()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Exists only while the control is visible; it is created on show and disposed and set to
		/// null on hide.
		/// </summary>
		DispatcherTimer quicktimer = null;
		/// <summary>
		/// These pools only grow. The view at index i shows item i, and views past the current
		/// count keep a null Core but stay in their panel.
		/// </summary>
		List<DownloadTargetView> targetviews = new List<DownloadTargetView>();
		List<DownloadRunnerView> runnerviews = new List<DownloadRunnerView>();

		#region DP Core

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
			(
				nameof(Core),
				typeof(IDownloadSuperiorSystem),
				typeof(DownloadSuperiorDialog),
				new PropertyMetadata(null, DownloadSuperiorDialog.OnPropertyChanged_Core)
			);

		public IDownloadSuperiorSystem Core
		{
			get { return (IDownloadSuperiorSystem)this.GetValue(DownloadSuperiorDialog.CoreProperty); }
			set { this.SetValue(DownloadSuperiorDialog.CoreProperty, value); }
		}

		static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DownloadSuperiorDialog)
				((DownloadSuperiorDialog)d).OnCoreChanged(e);
		}

		/// <summary>
		/// Runner rows are refreshed before the targets are reset. With a null Core both methods
		/// return at once, so the existing rows stay as they are.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			this.UpdateRunnerViews();
			this.ApplyDefaultTargets();
		}

		#endregion

		#region DP Targets

		public static readonly DependencyProperty TargetsProperty = DependencyProperty.Register
			(
				nameof(Targets),
				typeof(IList<DownloadTargetItem>),
				typeof(DownloadSuperiorDialog),
				new PropertyMetadata(new List<DownloadTargetItem>(), DownloadSuperiorDialog.OnPropertyChanged_Targets)
			);

		public IList<DownloadTargetItem> Targets
		{
			get { return (IList<DownloadTargetItem>)this.GetValue(DownloadSuperiorDialog.TargetsProperty); }
			set { this.SetValue(DownloadSuperiorDialog.TargetsProperty, value); }
		}

		static void OnPropertyChanged_Targets(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DownloadSuperiorDialog)
				((DownloadSuperiorDialog)d).OnTargetsChanged(e);
		}

		/// <summary>
		/// Assigning Targets does not rebuild any rows, which is why ApplyDefaultTargets calls
		/// UpdateTargetViews itself after filling the list.
		/// </summary>
		protected virtual void OnTargetsChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		#endregion

		#region DP StartWhileHotPlugging

		public static readonly DependencyProperty StartWhileHotPluggingProperty = DependencyProperty.Register
			(
				nameof(StartWhileHotPlugging),
				typeof(bool),
				typeof(DownloadSuperiorDialog),
				new PropertyMetadata(default(bool), DownloadSuperiorDialog.OnPropertyChanged_StartWhileHotPlugging)
			);

		/// <summary>
		/// Read on each device change to decide whether hot-plugged runners are enabled and
		/// Executed is raised.
		/// </summary>
		public bool StartWhileHotPlugging
		{
			get { return (bool)this.GetValue(StartWhileHotPluggingProperty); }
			set { this.SetValue(StartWhileHotPluggingProperty, value); }
		}

		static void OnPropertyChanged_StartWhileHotPlugging(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DownloadSuperiorDialog)
				((DownloadSuperiorDialog)d).OnStartWhileHotPluggingChanged(e);
		}

		protected virtual void OnStartWhileHotPluggingChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		#endregion

		#region Title

		public object Title { get => App.LS["Dialog.DownloadSuperior"]; }

		#endregion

		/// <summary>
		/// Example: with 3 pooled views and core.Count 2, nothing is added, views 0 and 1 get
		/// runners, and view 2 gets a null Core. OnQuickTimer then skips view 2.
		/// </summary>
		public void UpdateRunnerViews()
		{
			IDownloadSuperiorSystem core = this.Core;
			if (core == null)
				return;

			while (this.runnerviews.Count() < core.Count)
			{
				DownloadRunnerView view = new DownloadRunnerView();
				this.runnerviews.Add(view);
				this.SP_Runners.Children.Add(view);
			}

			for (int i = 0; i < core.Count; i++)
			{
				IDownloadRunner runner = core[i];
				this.runnerviews[i].Core = runner;
			}

			for (int i = core.Count; i < this.runnerviews.Count(); i++)
			{
				this.runnerviews[i].Core = null;
			}
		}

		public void UpdateTargetViews()
		{
			var targets = this.Targets;
			if (targets == null)
				return;

			while (this.targetviews.Count() < targets.Count())
			{
				DownloadTargetView view = new DownloadTargetView();
				// Handlers are attached only when a view is first created, so reusing a view never
				// subscribes it twice.
				view.TargetChanged += this.OnTargetChanged;
				view.TargetExecuted += this.OnTargetExecuted;
				view.TargetRemoved += this.OnTargetRemoved;
				this.targetviews.Add(view);
				this.SP_Targets.Children.Add(view);
			}

			for (int i = 0; i < targets.Count(); i++)
			{
				DownloadTargetItem item = targets[i];
				DownloadTargetView view = this.targetviews[i];
				view.Core = item;
				view.Superior = this.Core;
			}

			for (int i = targets.Count(); i < this.targetviews.Count(); i++)
			{
				DownloadTargetView view = this.targetviews[i];
				view.Core = null;
				view.Superior = null;
			}
		}

		/// <summary>
		/// Example: DefaultTargets {PLC, None, FPGA} gives a PLC row with the core's PLC icon text,
		/// an FPGA row whose file name is under App.Path, and then an empty row. If no TargetList
		/// entry matches a default, FirstOrDefault leaves that row's Target null.
		/// </summary>
		public void ApplyDefaultTargets()
		{
			if (this.Core == null)
				return;

			// A new list replaces the old one, so rows from an earlier Core are dropped. Later
			// Adds go through the getter to this same list.
			this.Targets = new List<DownloadTargetItem>();

			foreach(var etarget in this.Core.DefaultTargets)
			{
				// None is the placeholder value and never becomes a real download row.
				if (etarget == Enum_DownloadTarget.None)
					continue;

				DownloadTargetItem item = new DownloadTargetItem();
				item.Target = item.TargetList.FirstOrDefault
					(
						(_target) => _target.E == etarget
					);
				this.Targets.Add(item);

				if (etarget == Enum_DownloadTarget.PLC)
					item.IconText = this.Core.DefaultPlcIconText;
				else if (etarget == Enum_DownloadTarget.ExpansionUnitBarCode)
					item.IconText = this.Core.DefaultExtIconText;
				else if (etarget == Enum_DownloadTarget.FPGA)
					item.FileName = $@"{App.Path}\downg\FPGA_Moudle.bin";
			}

			{
				// The trailing placeholder row uses the first TargetList entry. OnTargetChanged
				// relies on it being last in the list.
				DownloadTargetItem item = new DownloadTargetItem();
				item.Target = item.TargetList.FirstOrDefault();
				this.Targets.Add(item);
				this.UpdateTargetViews();
			}
		}

		#region Events

		public event RoutedEventHandler Executed;
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;
		public event DownloadTargetEventHandler TargetExecuted;

		#endregion

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == UserControl.IsVisibleProperty)
			{
				// Only real false-to-true or true-to-false transitions act, so the timer and
				// listener are set up once per show and released once per hide.
				if (!(bool)e.OldValue && (bool)e.NewValue)
				{
					this.quicktimer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
					this.quicktimer.Interval = TimeSpan.FromSeconds(0.1);
					this.quicktimer.Tick += this.OnQuickTimer;
					App.MW.AddWinDeviceChangedListener(this.OnWinDeviceChanged);
					this.quicktimer.Start();
				}
				else if ((bool)e.OldValue && !(bool)e.NewValue)
				{
					App.MW.RemoveWinDeviceChangedListener(this.OnWinDeviceChanged);
					App.MW.DisposeDispatcherTimer(this.quicktimer);
					this.quicktimer = null;
				}
			}
		}

		void OnWinDeviceChanged(object sender, EventArgs e)
		{
			if (this.Core == null)
				return;

			// The 500 ms wait runs on a pool thread. Dispatcher.Invoke then runs the rescan on the
			// UI thread and blocks that worker until the rescan finishes.
			Task.Factory.StartNew(() =>
			{
				System.Threading.Thread.Sleep(500);
				this.Dispatcher.Invoke(() =>
				{
					bool isAdd = false;
					bool hotPlugging = false;
					this.Core.FindAll();
					// isAdd is always true here, so every device change ends with a runner-row
					// refresh.
					isAdd = true;

					for(int i = 0; i < this.Core.Count; i++)
					{
						IDownloadRunner runner = this.Core[i];
						if (runner.HotPlugging && this.StartWhileHotPlugging)
						{
							hotPlugging = true;
							runner.SuperiorEnabled = true;
						}
					}

					// Executed is raised once for the whole scan, not once per hot-plugged runner,
					// and before the runner rows are rebuilt.
					if (hotPlugging && this.StartWhileHotPlugging)
						this.Executed?.Invoke(this, new RoutedEventArgs());
					if (isAdd)
						this.UpdateRunnerViews();
				});
			});
		}

		/// <summary>
		/// Per runner row, a non-None SuperInfo takes priority over progress. Password prompts show
		/// the password box and the yes/no buttons, and other infos hide them.
		/// </summary>
		void OnQuickTimer(object sender, EventArgs e)
		{
			if (this.Core == null)
				return;

			// Walks the view pool rather than the core, so cleared views are skipped through their
			// null Core.
			for (int index = 0; index < this.runnerviews.Count(); index++)
			{
				DownloadRunnerView view = this.runnerviews[index];
				var runner = view?.Core;
				if (runner == null)
					continue;

				view.TL_DeviceName.Text = runner.PlcDeviceName;
				if (runner.SuperInfo.E != Enum_DownloadSuperiorInfo.None)
				{
					view.SP_Prog.Visibility = Visibility.Visible;
					view.TL_ProgMessage.Text = runner.SuperInfo.Message;
					view.UI_PercentageBar.Visibility = Visibility.Collapsed;

					switch(runner.SuperInfo.E)
					{
						case Enum_DownloadSuperiorInfo.DownloadPassword:
						case Enum_DownloadSuperiorInfo.UploadPassword:
						case Enum_DownloadSuperiorInfo.MonitorPassword:
							view.TX_Password.Visibility = Visibility.Visible;
							view.BN_ProgYes.Visibility = Visibility.Visible;
							view.BN_ProgNo.Visibility = Visibility.Visible;
							break;
						default:
							view.TX_Password.Visibility = Visibility.Collapsed;
							view.BN_ProgYes.Visibility = Visibility.Collapsed;
							view.BN_ProgNo.Visibility = Visibility.Collapsed;
							break;
					}
				}
				else
				{
					// With no SuperInfo and inactive progress, the whole progress panel is
					// collapsed, hiding both the message and the bar.
					if (runner.Progress.IsActive)
					{
						view.SP_Prog.Visibility = Visibility.Visible;
						view.TL_ProgMessage.Text = runner.Progress.Message;
						view.UI_PercentageBar.Visibility = Visibility.Visible;
						view.UI_PercentageBar.IsScrolling = runner.Progress.IsScrolling;
						view.UI_PercentageBar.Percentage = runner.Progress.Value;
						view.TX_Password.Visibility = Visibility.Collapsed;
						view.BN_ProgYes.Visibility = Visibility.Collapsed;
						view.BN_ProgNo.Visibility = Visibility.Collapsed;
						// Update is called only after IsScrolling and Percentage are both set.
						view.UI_PercentageBar.Update();
					}
					else
					{
						view.SP_Prog.Visibility = Visibility.Collapsed;
					}
				}
			}
		}

		#region UI Events

		void BN_ExecuteAll_Click(object sender, RoutedEventArgs e)
		{
			// The same Executed event that a hot-plug scan can raise.
			this.Executed?.Invoke(this, e);
		}

		void BN_Close_Click(object sender, RoutedEventArgs e)
		{
			this.No?.Invoke(this, e);
		}

		void OnTargetChanged(object sender, EventArgs e)
		{
			// Events from anything other than a target view are ignored.
			if (sender is DownloadTargetView == false)
				return;
			DownloadTargetView baseView = (DownloadTargetView)sender;

			// A new empty row is appended only when the last row gets a real target. Edits to
			// earlier rows, or picking None on the last row, add nothing, so there is always
			// exactly one trailing placeholder.
			if (baseView.Core != this.Targets.LastOrDefault())
				return;

			if (baseView.Core.Target.E == Enum_DownloadTarget.None)
				return;

			DownloadTargetItem item = new DownloadTargetItem();
			item.Target = item.TargetList.FirstOrDefault();
			this.Targets.Add(item);
			this.UpdateTargetViews();
		}

		/// <summary>
		/// Passes the row's event arguments on with the dialog as sender.
		/// </summary>
		private void OnTargetExecuted(object sender, DownloadTargetEventArgs e)
		{
			this.TargetExecuted?.Invoke(this, e);
		}

		/// <summary>
		/// With one row or fewer, the row is reset to the first TargetList entry instead of being
		/// removed, so the list never becomes empty. Example: [PLC, placeholder] has 2 rows, so PLC
		/// is removed, leaving one placeholder. The second pooled view is then cleared.
		/// </summary>
		private void OnTargetRemoved(object sender, DownloadTargetEventArgs e)
		{
			if (this.Targets.Count() <= 1)
				e.Target.Target = e.Target.TargetList.FirstOrDefault();
			else
			{
				this.Targets.Remove(e.Target);
				this.UpdateTargetViews();
			}
		}
		#endregion
	}
}
