using System.Windows;
using System.Windows.Controls;
using Draverio.Common.MotionControls.Bus;


namespace Draverio.View.MotionControls.Configs
{
	/// <summary>
	/// Microsoft Visual Studio Generated Documentation : MCEtherNetConfigView 界面。
	/// </summary>
	public partial class MCEtherNetConfigView : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MCEtherNetConfigView()
		{
			// InitializeComponent loads the XAML content. Code that needs elements from it must
			// follow this call in the constructor.
			InitializeComponent();
		}

		#region コアオブジェクト

		/// <summary>
		/// 変更通知プロパティ : コアオブジェクト です。
		/// 作成目的 : MCEtherNetConfigView.Core 変更通知プロパティのためです。
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IEtherNetConfig),
			typeof(MCEtherNetConfigView), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト です。
		/// 作成目的 : MCEtherNetConfigView.Core 変更通知プロパティのためです。
		/// </summary>
		public IEtherNetConfig Core
		{
			get
			{
				return (IEtherNetConfig)base.GetValue(CoreProperty);
			}
			set
			{
				// A binding sets this property through SetValue without calling this setter, so
				// logic for a new Ethernet config belongs in OnCoreChanged.
				base.SetValue(CoreProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCEtherNetConfigView.Core 変更通知プロパティのためです。
		/// This : ( MCEtherNetConfigView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCEtherNetConfigView)
			{
				((MCEtherNetConfigView)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCEtherNetConfigView.Core 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
        }
        #endregion

    }

    /// <summary>
    /// Shows an address held in one int (first octet in the high byte) as dotted text, and reads
    /// it back; text that is no IPv4 address leaves the value unchanged.
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(int), typeof(string))]
    public class IPAddressConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is int)) return string.Empty;
            return new System.Net.IPAddress(System.BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder((int)value))).ToString();
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!System.Net.IPAddress.TryParse(value as string, out var address) || address.GetAddressBytes().Length != 4)
                return DependencyProperty.UnsetValue;
            return System.Net.IPAddress.NetworkToHostOrder(System.BitConverter.ToInt32(address.GetAddressBytes(), 0));
        }
    }
}
