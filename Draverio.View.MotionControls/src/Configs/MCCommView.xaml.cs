using System.Windows;
using System.Windows.Controls;
using Draverio.Common.MotionControls.Bus;


namespace Draverio.View.MotionControls.Configs
{
	/// <summary>
	/// Microsoft Visual Studio Generated Documentation : MCCommView 界面。
	/// </summary>
	public partial class MCCommView : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MCCommView()
		{
			// InitializeComponent loads the XAML content and must come before any code that reads
			// elements defined there.
			InitializeComponent();
		}

		#region コアオブジェクト

		/// <summary>
		/// 変更通知プロパティ : コアオブジェクト です。
		/// 作成目的 : MCCommView.Core 変更通知プロパティのためです。
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ILocalBusConfig),
			typeof(MCCommView), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト です。
		/// 作成目的 : MCCommView.Core 変更通知プロパティのためです。
		/// </summary>
		public ILocalBusConfig Core
		{
			get
			{
				return (ILocalBusConfig)base.GetValue(CoreProperty);
			}
			set
			{
				// Bindings set this property through SetValue directly, not through this setter,
				// so any reaction to a new local bus config belongs in OnCoreChanged.
				base.SetValue(CoreProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCCommView.Core 変更通知プロパティのためです。
		/// This : ( MCCommView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCCommView)
			{
				((MCCommView)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCCommView.Core 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
        }
        #endregion
    }
}
