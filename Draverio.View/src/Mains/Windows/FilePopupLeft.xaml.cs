/*
 * Button for the left side of the file popup that keeps an MCommand property in step with its
 * ordinary Command. When Command changes, MCommand is set to the value looked up for that command,
 * or to null when there is no command.
 */
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.Windows
{
	/// <summary>
	/// FilePopupLeft.xaml の相互作用ロジック
	/// </summary>
	public partial class FilePopupLeft : Button
	{
		public FilePopupLeft()
		{
			this.InitializeComponent();
		}

		#region DependencyProperty: MCommand

		/// <summary>
		/// Mコマンドを取得または設定する
		/// </summary>
		public IMCommand MCommand
		{
			get { return (IMCommand)GetValue(MCommandProperty); }
			set { SetValue(MCommandProperty, value); }
		}

		/// <summary>
		/// Defaults to null; each change is passed to OnMCommandChanged.
		/// </summary>
		public static readonly DependencyProperty MCommandProperty =
			DependencyProperty.Register(
				nameof(MCommand),
				typeof(IMCommand),
				ownerType: typeof(FilePopupLeft),
				new PropertyMetadata(
					null,
					OnPropertyChanged_MCommand
				)
			);

		private static void OnPropertyChanged_MCommand(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is FilePopupLeft me)) { return; }
			me.OnMCommandChanged(e);
		}

		/// <summary>
		/// Hook for subclasses; does nothing here.
		/// </summary>
		protected virtual void OnMCommandChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion
		#region プロパティート

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// Derives MCommand from Command on every Command change, so MCommand should be treated
			// as derived and not set on its own.
			if (e.Property == CommandProperty)
			{
				this.MCommand = this.Command == null ? null : Common.UI.MCommand.Get(this.Command);
			}
		}

		#endregion
	}
}
