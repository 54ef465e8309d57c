/*
 * A WPF user control that holds port parameters in Params for binding and shows a localized title.
 * Its three buttons become the More, Yes and No events, and each is raised with this control as
 * sender.
 */
using Draverio.Common;
using Draverio.Common.Comm.Ports;
using Draverio.Common.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.Ports
{
	/// <summary>
	/// PortSettingDialog.xaml 的交互逻辑
	/// </summary>
	public partial class PortSettingDialog : UserControl , IDialog
	{
		public PortSettingDialog()
		{
			InitializeComponent();
		}

		#region > Properties
		/// <summary>
		/// Null by default, and changes reach the overridable OnParamsChanged, which is empty here.
		/// </summary>
		public static readonly DependencyProperty ParamsProperty = DependencyProperty.Register("Params", typeof(IPortParams), typeof(PortSettingDialog), new PropertyMetadata(null, OnPropertyChanged_Params));
		public IPortParams Params
		{
			get { return (IPortParams)GetValue(ParamsProperty); }
			set { SetValue(ParamsProperty, value); }
		}
		private static void OnPropertyChanged_Params(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PortSettingDialog view)
				view.OnParamsChanged(e);
		}
		protected virtual void OnParamsChanged(DependencyPropertyChangedEventArgs e)
		{
			
		}

		public object Title { get { return App.LS["Dialog.PortSetting"]; } }
		#endregion
		#region > Events
		public event RoutedEventHandler More;
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;
		#endregion
		#region > Routed Events
		/// <summary>
		/// Only raises More, leaving what happens next to the subscriber; nothing happens if no
		/// handler is attached.
		/// </summary>
		private void BN_More_Click(object sender , RoutedEventArgs e)
		{
			More?.Invoke(this , e);
		}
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
