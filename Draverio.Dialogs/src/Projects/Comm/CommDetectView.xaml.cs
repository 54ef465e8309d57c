/*
 * Shows the state of a connection check for a download runner. The whole view collapses while no
 * runner is assigned. The check status decides whether a progress bar, an OK label or a failed
 * label is visible. Each dependency property's static change callback forwards to a virtual
 * instance method, so subclasses can override how the view reacts.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Comm.Downloads;

namespace Draverio.Dialogs.Projects.Comm {
	/// <summary>
	/// CommDetectView.xaml 的互動邏輯
	/// </summary>
	public partial class CommDetectView : UserControl {
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IDownloadRunner), typeof(CommDetectView), new PropertyMetadata(null, OnPropertyChanged_Core));
		/// <summary>
		/// The default is Executing, and WPF runs change callbacks only when the value changes.
		/// Until Status is first set to something else, the three indicators keep whatever
		/// visibility the XAML gives them.
		/// </summary>
		public static readonly DependencyProperty StatusProperty = DependencyProperty.Register("Status", typeof(Enum_CommDetectStatus), typeof(CommDetectView), new PropertyMetadata(Enum_CommDetectStatus.Executing, OnPropertyChanged_Status));

		public CommDetectView() {
			this.InitializeComponent();
		}
		public IDownloadRunner Core {
			get { return (IDownloadRunner)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is CommDetectView) {
				((CommDetectView)d).OnCoreChanged(e);
			}
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
			// This runs only when Core changes, so a view whose Core is never assigned keeps the
			// visibility set in XAML rather than collapsing.
			this.Visibility = this.Core == null ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
		}

		public Enum_CommDetectStatus Status {
			get { return (Enum_CommDetectStatus)GetValue(StatusProperty); }
			set { SetValue(StatusProperty, value); }
		}
		private static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(d is CommDetectView) {
				((CommDetectView)d).OnStatusChanged(e);
			}
		}
		/// <summary>
		/// Exactly one indicator is shown per status: for Ok, the bar and the failed label collapse
		/// and only TL_Ok stays visible.
		/// </summary>
		protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e) {
			this.UI_PercentageBar.Visibility = this.Status == Enum_CommDetectStatus.Executing ? Visibility.Visible : Visibility.Collapsed;
			this.TL_Ok.Visibility = this.Status == Enum_CommDetectStatus.Ok ? Visibility.Visible : Visibility.Collapsed;
			this.TL_Failed.Visibility = this.Status == Enum_CommDetectStatus.Failed ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
