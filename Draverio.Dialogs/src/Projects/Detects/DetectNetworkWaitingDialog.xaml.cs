/*
 * Shows a progress bar for the runner's network detection. While the control is visible, a 50 ms
 * dispatcher timer polls the runner's finish fraction and maps it onto the bar. Done and
 * ResultDialog only store values that callers set.
 */
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.Dialogs.Projects.Detects {
	/// <summary>
	/// DetectNetworkWaitingDialog.xaml 的互動邏輯
	/// </summary>
	public partial class DetectNetworkWaitingDialog : UserControl {
		private IDownloadRunner runner;
		private bool done;
		private DetectNetworkResultDialog resultdialog;
		private DispatcherTimer timer;

		public DetectNetworkWaitingDialog() {
			this.InitializeComponent();
		}

		public IDownloadRunner Runner {
			get { return runner; }
			set {
				this.runner = value;
			}
		}

		public bool Done {
			get { return done; }
			set { done = value; }
		}

		public DetectNetworkResultDialog ResultDialog {
			get { return resultdialog; }
			set { resultdialog = value; }
		}

		/// <summary>
		/// Same timer lifecycle as the result dialog: created once when the control becomes
		/// visible, then unhooked and dropped when it is hidden.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);

			if (e.Property == UserControl.IsVisibleProperty) {
				if (this.IsVisible) {
					if (this.timer == null) {
						this.timer = new DispatcherTimer();
						this.timer.Interval = TimeSpan.FromMilliseconds(50);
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
		private void Timer_Tick(object sender, EventArgs e) {
			if (this.runner == null) {
				return;
			}
			// Maps the fraction onto the bar's own range: with Minimum 0, Maximum 100 and a
			// fraction of 0.4, the bar shows 40.
			this.UI_Prog.Value = this.UI_Prog.Minimum + (this.UI_Prog.Maximum - this.UI_Prog.Minimum) * this.runner.DetectNetworkFinishValue();
		}
	}
}
