using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Comm
{
	/// <summary>
	/// CommSettingView.xaml 的交互逻辑
	/// </summary>
	public partial class CommSettingView
		: UserControl
	{
		public static readonly DependencyProperty CommWayProperty = DependencyProperty.Register("CommWay", typeof(Enum_CommWay), typeof(CommSettingView), new PropertyMetadata(Enum_CommWay.Serial, OnPropertyChanged_CommWay));

		public CommSettingView()
		{
			this.InitializeComponent();
		}

		#region 属性

		public Enum_CommWay CommWay
		{
			get => (Enum_CommWay)GetValue(CommWayProperty);
			set => SetValue(CommWayProperty, value);
		}

		#endregion

		#region 属性更改调用

		private static void OnPropertyChanged_CommWay(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CommSettingView)
			{
				((CommSettingView)d).OnCommWayChanged(e);
			}
		}

		protected virtual void OnCommWayChanged(DependencyPropertyChangedEventArgs e)
		{
			// Keeps the three radio buttons in step with CommWay when it is set from outside; both
			// USB values (Usb, UsbSerial) map to the single RB_1.
			RB_0.IsChecked = (CommWay == Enum_CommWay.Serial);
			RB_1.IsChecked = (CommWay == Enum_CommWay.Usb || CommWay == Enum_CommWay.UsbSerial);
			RB_2.IsChecked = (CommWay == Enum_CommWay.Net);

			// The settings group is hidden for either USB value, and network discovery is
			// offered only for Net.
			this.GB_Set.Visibility = (CommWay == Enum_CommWay.Usb || CommWay == Enum_CommWay.UsbSerial) ? Visibility.Collapsed : Visibility.Visible;
			this.BN_CatchNetDevices.Visibility = (CommWay == Enum_CommWay.Net) ? Visibility.Visible : Visibility.Collapsed;
		}

		#endregion

		#region 事件

		public event RoutedEventHandler Setting;

		public event RoutedEventHandler DetectingNetwork;

		#endregion

		#region 事件调用

		private void RB_0_Checked(object sender, RoutedEventArgs e)
		{
			this.CommWay = Enum_CommWay.Serial;
		}

		private void RB_1_Checked(object sender, RoutedEventArgs e)
		{
			// Checking RB_1 always selects Usb; UsbSerial can only arrive through the property,
			// and it still checks RB_1.
			this.CommWay = Enum_CommWay.Usb;
		}

		private void RB_2_Checked(object sender, RoutedEventArgs e)
		{
			this.CommWay = Enum_CommWay.Net;
		}

		private void BN_Set_Click(object sender, RoutedEventArgs e)
		{
			this.Setting?.Invoke(this, e);
		}

		private void BN_CatchNetDevices_Click(object sender, RoutedEventArgs e)
		{
			this.DetectingNetwork?.Invoke(this, e);
		}

		#endregion


	}
}
