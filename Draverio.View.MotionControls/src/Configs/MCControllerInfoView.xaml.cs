using System.Windows;
using System.Windows.Controls;
using Draverio.Common.MotionControls;


namespace Draverio.View.MotionControls.Configs
{
	/// <summary>
	/// Microsoft Visual Studio Generated Documentation : MCControllerInfoView 界面。
	/// </summary>
	public partial class MCControllerInfoView : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MCControllerInfoView()
		{
			// InitializeComponent builds the element tree from the XAML. Keep it as the first call
			// so later constructor code finds that tree in place.
			InitializeComponent();
		}

		#region コアオブジェクト

		/// <summary>
		/// 変更通知プロパティ : コアオブジェクト です。
		/// 作成目的 : MCControllerInfoView.Core 変更通知プロパティのためです。
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IControllerInfo),
			typeof(MCControllerInfoView), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト です。
		/// 作成目的 : MCControllerInfoView.Core 変更通知プロパティのためです。
		/// </summary>
		public IControllerInfo Core
		{
			get
			{
				return (IControllerInfo)base.GetValue(CoreProperty);
			}
			set
			{
				base.SetValue(CoreProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCControllerInfoView.Core 変更通知プロパティのためです。
		/// This : ( MCControllerInfoView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The static callback is registered once for the type, and the type test routes each
			// change to the view instance that raised it.
			if (d is MCControllerInfoView)
			{
				((MCControllerInfoView)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCControllerInfoView.Core 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

	}
}
