using System.Windows;
using System.Windows.Controls;
using Draverio.Common.MotionControls.Bus;


namespace Draverio.View.MotionControls.Configs
{
	/// <summary>
	/// Microsoft Visual Studio Generated Documentation : MCSerialPortConfigView 界面。
	/// </summary>
	public partial class MCSerialPortConfigView : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MCSerialPortConfigView()
		{
			// InitializeComponent loads the XAML content. It should stay first so that later
			// constructor code sees the element tree already built.
			InitializeComponent();
		}

		#region コアオブジェクト

		/// <summary>
		/// 変更通知プロパティ : コアオブジェクト です。
		/// 作成目的 : MCSerialPortConfigView.Core 変更通知プロパティのためです。
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ISerialPortConfig),
			typeof(MCSerialPortConfigView), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト です。
		/// 作成目的 : MCSerialPortConfigView.Core 変更通知プロパティのためです。
		/// </summary>
		public ISerialPortConfig Core
		{
			get
			{
				return (ISerialPortConfig)base.GetValue(CoreProperty);
			}
			set
			{
				// The value goes through SetValue so that bindings, styles and the change callback
				// all see it. Code added to this setter would be skipped when the value arrives by
				// binding.
				base.SetValue(CoreProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCSerialPortConfigView.Core 変更通知プロパティのためです。
		/// This : ( MCSerialPortConfigView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCSerialPortConfigView)
			{
				((MCSerialPortConfigView)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCSerialPortConfigView.Core 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
        }
        #endregion

    }
}
