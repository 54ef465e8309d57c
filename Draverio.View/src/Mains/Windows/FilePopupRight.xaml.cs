/*
 * Button for one recent file in the file popup; its File property also sets the tooltip to that
 * file's name, or clears it when File is null.
 */
using Draverio.Common.Files;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.Windows
{
	/// <summary>
	/// FilePopupRight.xaml の相互作用ロジック
	/// </summary>
	public partial class FilePopupRight : Button
	{
		public FilePopupRight()
		{
			this.InitializeComponent();
		}

		#region DependencyProperty: File

		/// <summary>
		/// ファイルを取得または設定する
		/// </summary>
		public DatedFile File
		{
			get { return (DatedFile)GetValue(FileProperty); }
			set { SetValue(FileProperty, value); }
		}

		/// <summary>
		/// Defaults to null; each change runs OnFileChanged, which updates the tooltip.
		/// </summary>
		public static readonly DependencyProperty FileProperty =
			DependencyProperty.Register(
				nameof(File),
				typeof(DatedFile),
				ownerType: typeof(FilePopupRight),
				new PropertyMetadata(
					null,
					OnPropertyChanged_File
				)
			);

		private static void OnPropertyChanged_File(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is FilePopupRight me)) { return; }
			me.OnFileChanged(e);
		}

		protected virtual void OnFileChanged(DependencyPropertyChangedEventArgs e)
		{
			// A null File gives a null tooltip, so no tooltip is shown.
			this.ToolTip = this.File?.Filename;
		}

		#endregion
	}
}
