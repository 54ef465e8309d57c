/*
 * A WPF user control with two bindable inputs and a localized title: the port parameters in Params
 * and the download parameters in Others. Both properties start as null and forward their changes
 * to empty virtual hooks, so the control only holds them for bindings. Its two buttons just raise
 * Yes or No with this control as sender, which leaves the host to read the properties and close
 * the dialog.
 */
using Draverio.Common;
using Draverio.Common.Comm.Ports;
using Draverio.Common.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.Ports
{
	/// <summary>
	/// IapSettingDialog.xaml 的交互逻辑
	/// </summary>
	public partial class IapSettingDialog : UserControl , IDialog
	{
		public IapSettingDialog()
		{
			InitializeComponent();
		}

		#region > Properties
		public static readonly DependencyProperty ParamsProperty = DependencyProperty.Register("Params", typeof(IPortParams), typeof(IapSettingDialog), new PropertyMetadata(null, OnPropertyChanged_Params));
		public IPortParams Params
		{
			get { return (IPortParams)GetValue(ParamsProperty); }
			set { SetValue(ParamsProperty, value); }
		}
		private static void OnPropertyChanged_Params(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is IapSettingDialog view)
				view.OnParamsChanged(e);
		}
		protected virtual void OnParamsChanged(DependencyPropertyChangedEventArgs e)
		{
			
		}

		/// <summary>
		/// Registered the same way as Params, with a null default and a static callback that calls
		/// OnOthersChanged only when the target is an IapSettingDialog.
		/// </summary>
		public static readonly DependencyProperty OthersProperty = DependencyProperty.Register("Others", typeof(IPortDownloadParams), typeof(IapSettingDialog), new PropertyMetadata(null, OnPropertyChanged_Others));
		public IPortDownloadParams Others
		{
			get { return (IPortDownloadParams)GetValue(OthersProperty); }
			set { SetValue(OthersProperty, value); }
		}
		private static void OnPropertyChanged_Others(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is IapSettingDialog view)
				view.OnOthersChanged(e);
		}
		protected virtual void OnOthersChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public object Title { get { return App.LS["Dialog.IapSetting"]; } }
		#endregion
		#region > Events
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;
		#endregion
		#region > Routed Events
		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			Yes?.Invoke(this, e);
		}
		private void BN_No_Click(object sender, RoutedEventArgs e)
		{
			No?.Invoke(this, e);
		}
		#endregion
	}
}
