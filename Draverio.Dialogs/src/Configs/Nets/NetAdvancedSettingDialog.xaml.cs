/*
 * A WPF user control that holds a set of advanced network parameters in its Params property for
 * binding and shows a localized title. It reports its two buttons to the host through the Yes and
 * No events, and keeps no state of its own besides Params.
 */
using Draverio.Common;
using Draverio.Common.Comm.Nets;
using Draverio.Common.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.Nets
{
	/// <summary>
	/// NetAdvancedSettingDialog.xaml 的交互逻辑
	/// </summary>
	public partial class NetAdvancedSettingDialog : UserControl , IDialog
	{
		public NetAdvancedSettingDialog()
		{
			InitializeComponent();
		}

		#region > Properties
		/// <summary>
		/// Defaults to null, and each change is routed through the static callback to the instance
		/// hook OnParamsChanged.
		/// </summary>
		public static readonly DependencyProperty ParamsProperty = DependencyProperty.Register("Params", typeof(INetAdvancedParams), typeof(NetAdvancedSettingDialog), new PropertyMetadata(null, OnPropertyChanged_Params));
		public INetAdvancedParams Params
		{
			get { return (INetAdvancedParams)GetValue(ParamsProperty); }
			set { SetValue(ParamsProperty, value); }
		}
		private static void OnPropertyChanged_Params(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is NetAdvancedSettingDialog view)
				view.OnParamsChanged(e);
		}
		/// <summary>
		/// An empty hook that a subclass can override to react to a new Params value.
		/// </summary>
		protected virtual void OnParamsChanged(DependencyPropertyChangedEventArgs e)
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
