/*
 * Displays the image of one MMDImageRedrawer with a canvas of MMDImageStampCoverView overlays, one
 * for each stamp in its Redraws list. ResetStamps keeps the overlays in step with the list and is
 * called by the scanner after each edit. The view also tracks which overlay is selected by
 * toggling the overlays' IsSelected flags.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.MarkDown.ImageRedraws
{
	/// <summary>
	/// 画像を描きなおすオブジェクトを作る画面
	/// </summary>
	public partial class MMDImageViewer : UserControl
	{
		public static DependencyProperty RedrawerProperty =
			DependencyProperty.Register("Redrawer", typeof(MMDImageRedrawer), typeof(MMDImageViewer),
			new PropertyMetadata(null, OnPropertyChanged_Redrawer));
		public static DependencyProperty ScaleProperty =
			DependencyProperty.Register("Scale", typeof(double), typeof(MMDImageViewer),
			new PropertyMetadata(1.00, OnPropertyChanged_Scale));
		public static DependencyProperty IsEditingProperty =
			DependencyProperty.Register("IsEditing", typeof(bool), typeof(MMDImageViewer),
			new PropertyMetadata(false, OnPropertyChanged_IsEditing));
		public static DependencyProperty SelectedStampViewProperty =
			DependencyProperty.Register("SelectedStampView", typeof(MMDImageStampCoverView), typeof(MMDImageViewer),
			new PropertyMetadata(null, OnPropertyChanged_SelectedStampView));

		/// <summary>
		/// 画像を描きなおすオブジェクト
		/// </summary>
		public MMDImageRedrawer Redrawer { get { return (MMDImageRedrawer)GetValue(RedrawerProperty); } set { SetValue(RedrawerProperty, value); } }
		private static void OnPropertyChanged_Redrawer(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageViewer o) o.OnRedrawerChanged(e); }
		/// <summary>
		/// Switching to another redrawer resets the inner zoom to 1 and rebinds the overlays to the
		/// new stamp list.
		/// </summary>
		protected virtual void OnRedrawerChanged(DependencyPropertyChangedEventArgs e)
		{
			UI_In.Scale = 1;
			ResetStamps();
		}

		/// <summary>
		/// 倍率
		/// </summary>
		public double Scale { get { return (double)GetValue(ScaleProperty); } set { SetValue(ScaleProperty, value); } }
		private static void OnPropertyChanged_Scale(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageViewer o) o.OnScaleChanged(e); }
		/// <summary>
		/// Scale has no effect of its own here; changing it triggers nothing.
		/// </summary>
		protected virtual void OnScaleChanged(DependencyPropertyChangedEventArgs e) { }

		/// <summary>
		/// スタンプを編集しているかどうか
		/// </summary>
		public bool IsEditing { get { return (bool)GetValue(IsEditingProperty); } set { SetValue(IsEditingProperty, value); } }
		private static void OnPropertyChanged_IsEditing(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageViewer o) o.OnIsEditingChanged(e); }
		/// <summary>
		/// Entering or leaving edit mode drops the current selection, which through the scanner's
		/// binding also clears SelectedStampTo.
		/// </summary>
		protected virtual void OnIsEditingChanged(DependencyPropertyChangedEventArgs e) { SelectedStampView = null; }

		/// <summary>
		/// 選択しているスタンプ表示
		/// </summary>
		public MMDImageStampCoverView SelectedStampView { get { return (MMDImageStampCoverView)GetValue(SelectedStampViewProperty); } set { SetValue(SelectedStampViewProperty, value); } }
		private static void OnPropertyChanged_SelectedStampView(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageViewer o) o.OnSelectedStampViewChanged(e); }
		protected virtual void OnSelectedStampViewChanged(DependencyPropertyChangedEventArgs e)
		{
			// Deselecting the old view and selecting the new one keeps at most one overlay flagged
			// as selected.
			if (e.OldValue is MMDImageStampCoverView xobj)
				xobj.IsSelected = false;
			if (e.NewValue is MMDImageStampCoverView nobj)
				nobj.IsSelected = true;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MMDImageViewer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// スタンプを更新する
		/// </summary>
		public void ResetStamps()
		{
			// With no redrawer, the existing overlays are left as they are.
			if (Redrawer == null)
				return;
			
			// Existing overlays are reused: extras are removed from the end and missing ones
			// appended, then each is rebound by index. For example, 5 overlays and 3 stamps remove
			// 2 and rebind indices 0 to 2.
			while (CV_Stamps.Children.Count > Redrawer.Redraws.Count())
				CV_Stamps.Children.RemoveAt(CV_Stamps.Children.Count - 1);
			while (CV_Stamps.Children.Count < Redrawer.Redraws.Count())
				CV_Stamps.Children.Add(new MMDImageStampCoverView());
			for (int i = 0; i < Redrawer.Redraws.Count(); i++)
			{
				var redrawer = Redrawer.Redraws[i];
				var cover = CV_Stamps.Children[i] as MMDImageStampCoverView;
				cover.StampTo = redrawer;
			}
		}
	}
}
