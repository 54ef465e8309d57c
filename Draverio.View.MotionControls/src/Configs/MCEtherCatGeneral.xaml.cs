using System.Windows;
using System.Windows.Controls;
using Draverio.Common.MotionControls.Bus;


namespace Draverio.View.MotionControls.Configs
{
	/// <summary>
	/// Microsoft Visual Studio Generated Documentation : MCEtherCatGeneral 界面。
	/// </summary>
	public partial class MCEtherCatGeneral : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MCEtherCatGeneral()
		{
			// InitializeComponent loads the XAML and must run before anything in the constructor
			// reads elements defined there.
			InitializeComponent();
		}

		#region コアオブジェクト

		/// <summary>
		/// 変更通知プロパティ : コアオブジェクト です。
		/// 作成目的 : MCEtherCatGeneral.Core 変更通知プロパティのためです。
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IEtherCatConfig),
			typeof(MCEtherCatGeneral), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト です。
		/// 作成目的 : MCEtherCatGeneral.Core 変更通知プロパティのためです。
		/// </summary>
		public IEtherCatConfig Core
		{
			get
			{
				return (IEtherCatConfig)base.GetValue(CoreProperty);
			}
			set
			{
				// WPF bindings write through SetValue and bypass this setter, so reactions to a
				// new EtherCAT config go in OnCoreChanged, not here.
				base.SetValue(CoreProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCEtherCatGeneral.Core 変更通知プロパティのためです。
		/// This : ( MCEtherCatGeneral ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCEtherCatGeneral)
			{
				((MCEtherCatGeneral)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCEtherCatGeneral.Core 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
        }
        #endregion

    }
}
