using System.Windows;
using System.Windows.Controls;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common;
using Draverio.Common.MotionControls;

namespace Draverio.View.MotionControls.Configs
{
	/// <summary>
	/// Microsoft Visual Studio Generated Documentation : MCSystemConfigView 界面。
	/// </summary>
	public partial class MCSystemConfigView : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MCSystemConfigView()
		{
			// InitializeComponent builds the element tree from the XAML and has to run before any
			// constructor code that reads it.
			InitializeComponent();
		}

		#region コアオブジェクト

		/// <summary>
		/// 変更通知プロパティ : コアオブジェクト です。
		/// 作成目的 : MCSystemConfigView.Core 変更通知プロパティのためです。
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IProjectMC),
			typeof(MCSystemConfigView), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト です。
		/// 作成目的 : MCSystemConfigView.Core 変更通知プロパティのためです。
		/// </summary>
		public IProjectMC Core
		{
			get
			{
				return (IProjectMC)base.GetValue(CoreProperty);
			}
			set
			{
				base.SetValue(CoreProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCSystemConfigView.Core 変更通知プロパティのためです。
		/// This : ( MCSystemConfigView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Unlike the bus views, Core here holds the whole project object. The static callback
			// checks the owner's type and forwards the change to that instance.
			if (d is MCSystemConfigView)
			{
				((MCSystemConfigView)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCSystemConfigView.Core 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
        }
        #endregion


    }
}
