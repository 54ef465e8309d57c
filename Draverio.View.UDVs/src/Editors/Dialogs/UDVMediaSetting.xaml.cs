/*
 * A panel for choosing a media file: it shows itself only while the bound Core object is media,
 * and its browse button writes the chosen video file's path into that object's Uri. Changes to
 * Core pass through the static dependency-property callback to OnCoreChanged, which switches
 * visibility.
 */
using Draverio.Common.UDVs.Objects;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
	/// <summary>
	/// UDVMediaSetting.xaml の相互作用ロジック
	/// </summary>
	public partial class UDVMediaSetting : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UDVMediaSetting()
		{
			InitializeComponent();
		}

		#region プロパティ Core
		/// <summary>
		/// プロパティ Core の依存プロパティ
		/// </summary>
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register( nameof( Core ), typeof( IUDVObject ), typeof( UDVMediaSetting ), new PropertyMetadata( null, OnPropertyChanged_Core ) );

		/// <summary>
		/// プロパティ Core
		/// </summary>
		public IUDVObject Core
		{
			get { return( IUDVObject )GetValue( CoreProperty ); }
			set { SetValue( CoreProperty, value ); }
		}

		/// <summary>
		/// プロパティ Core の値の変更ハンドラ
		/// </summary>
		/// <param name="d">依存オブジェクト</param>
		/// <param name="e">イベント引数</param>
		private static void OnPropertyChanged_Core( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			// The callback is static and shared by every instance, so the changed object is cast
			// back to this control before its virtual handler runs.
			if( d is UDVMediaSetting )
			{
				( ( UDVMediaSetting )d ).OnCoreChanged( e );
			}
		}

		/// <summary>
		/// Core が変更された
		/// </summary>
		/// <param name="e">イベント引数</param>
		protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
		{
			// A null Core fails this type test too, so the control collapses until a media object
			// is bound.
			if( Core is IUDVMedia )
			{
				Visibility	= Visibility.Visible;
			}
			else
			{
				Visibility	= Visibility.Collapsed;
			}
		}
		#endregion

		#region イベントハンドラ

		private void BN_GetFile_Click( object sender, RoutedEventArgs e )
		{
			// Core is checked again here because it can be null or a non-media object when the
			// button is clicked.
			IUDVMedia media = Core as IUDVMedia;
			if( media == null )
			{
				return;
			}
			OpenFileDialog dialog = new OpenFileDialog();
			// The filter alternates description and pattern, separated by "|", giving three
			// choices; the mpeg entry matches two extensions joined by ";".
			dialog.Filter = ""
				+ "mp4视频文件(*.mp4)|*.mp4"
				+ "|mpeg视频文件(*.mpeg,*.mpg)|*.mpeg;*.mpg"
				+ "|avi视频文件(*.avi)|*.avi"
				;
			// ShowDialog returns a nullable bool, and only an explicit true counts as a confirmed
			// choice, so cancelling leaves Uri unchanged.
			if( dialog.ShowDialog() == true )
			{
				media.Uri	= dialog.FileName;
			}
		}
		#endregion
	}
}
