using System.Windows;
using System.Windows.Controls;
using Draverio.Common.MotionControls.Bus;


namespace Draverio.View.MotionControls.Configs
{
	/// <summary>
	/// Microsoft Visual Studio Generated Documentation : MCEtherCatSlaveMessage 界面。
	/// </summary>
	public partial class MCEtherCatSlaveMessage : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MCEtherCatSlaveMessage()
		{
			// InitializeComponent builds the content from the XAML. It stays first so that later
			// constructor code sees the finished element tree.
			InitializeComponent();
		}

		#region コアオブジェクト

		/// <summary>
		/// 変更通知プロパティ : コアオブジェクト です。
		/// 作成目的 : MCEtherCatSlaveMessage.Core 変更通知プロパティのためです。
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IEtherCatConfig),
			typeof(MCEtherCatSlaveMessage), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト です。
		/// 作成目的 : MCEtherCatSlaveMessage.Core 変更通知プロパティのためです。
		/// </summary>
		public IEtherCatConfig Core
		{
			get
			{
				return (IEtherCatConfig)base.GetValue(CoreProperty);
			}
			set
			{
				base.SetValue(CoreProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCEtherCatSlaveMessage.Core 変更通知プロパティのためです。
		/// This : ( MCEtherCatSlaveMessage ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The callback is static and shared by all instances. The type test passes each change
			// on to the view that owns the property.
			if (d is MCEtherCatSlaveMessage)
			{
				((MCEtherCatSlaveMessage)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCEtherCatSlaveMessage.Core 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

	}
}
