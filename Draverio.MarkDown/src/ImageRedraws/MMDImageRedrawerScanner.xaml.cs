/*
 * Code-behind for a panel that pages through the redrawers of an MMDRedrawTree and edits the stamp
 * list of the current one. Every dependency property except IsEditing re-runs UpdateButtonEnables
 * when it changes. SelectedStampTo is fed one way from the viewer's selected cover, and that
 * drives the Remove button. Adding a stamp takes two steps: the Add button only sets
 * IsStampSelecting, and the stamp is applied later through AddStamp, which also clears that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.MarkDown.ImageRedraws
{
	/// <summary>
	/// 画像を描きなおすオブジェクトを検索する画面
	/// </summary>
	public partial class MMDImageRedrawerScanner : UserControl
	{
		/// <summary>
		/// The default of -1 for IndexOfTree means no tree position is selected yet.
		/// </summary>
		public static DependencyProperty TreeProperty =
			DependencyProperty.Register("Tree", typeof(MMDRedrawTree), typeof(MMDImageRedrawerScanner),
			new PropertyMetadata(null, OnPropertyChanged_Tree));
		public static DependencyProperty IndexOfTreeProperty =
			DependencyProperty.Register("IndexOfTree", typeof(int), typeof(MMDImageRedrawerScanner),
			new PropertyMetadata(-1, OnPropertyChanged_IndexOfTree));
		public static DependencyProperty RedrawerProperty =
			DependencyProperty.Register("Redrawer", typeof(MMDImageRedrawer), typeof(MMDImageRedrawerScanner),
			new PropertyMetadata(null, OnPropertyChanged_Redrawer));
		public static DependencyProperty SelectedStampToProperty =
			DependencyProperty.Register("SelectedStampTo", typeof(MMDStampTo), typeof(MMDImageRedrawerScanner),
			new PropertyMetadata(null, OnPropertyChanged_SelectedStampTo));
		public static DependencyProperty IsEditingProperty =
			DependencyProperty.Register("IsEditing", typeof(bool), typeof(MMDImageRedrawerScanner),
			new PropertyMetadata(false, OnPropertyChanged_IsEditing));
		public static DependencyProperty IsStampSelectingProperty =
			DependencyProperty.Register("IsStampSelecting", typeof(bool), typeof(MMDImageRedrawerScanner),
			new PropertyMetadata(false, OnPropertyChanged_IsStampSelecting));

		/// <summary>
		/// 画像を描きなおすオブジェクトを管理するツリー
		/// </summary>
		public MMDRedrawTree Tree { get { return (MMDRedrawTree)GetValue(TreeProperty);  } set { SetValue(TreeProperty, value); } }
		private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageRedrawerScanner o) o.OnTreeChanged(e); }
		protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e) { UpdateButtonEnables(); }

		/// <summary>
		/// ツリー上の画像を描きなおすオブジェクトの位置
		/// </summary>
		public int IndexOfTree { get { return (int)GetValue(IndexOfTreeProperty); } set { SetValue(IndexOfTreeProperty, value); } }
		private static void OnPropertyChanged_IndexOfTree(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageRedrawerScanner o) o.OnIndexOfTreeChanged(e); }
		protected virtual void OnIndexOfTreeChanged(DependencyPropertyChangedEventArgs e) { UpdateButtonEnables(); }

		/// <summary>
		/// ツリー上から選択している画像を描きなおすオブジェクトのリーダー
		/// </summary>
		public MMDImageRedrawer Redrawer { get { return (MMDImageRedrawer)GetValue(RedrawerProperty); } set { SetValue(RedrawerProperty, value); } }
		private static void OnPropertyChanged_Redrawer(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageRedrawerScanner o) o.OnRedrawerChanged(e); }
		protected virtual void OnRedrawerChanged(DependencyPropertyChangedEventArgs e) { UpdateButtonEnables(); }

		/// <summary>
		/// スタンプリストから選択しているスタンプ
		/// </summary>
		public MMDStampTo SelectedStampTo { get { return (MMDStampTo)GetValue(SelectedStampToProperty); } set { SetValue(SelectedStampToProperty, value); } }
		private static void OnPropertyChanged_SelectedStampTo(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageRedrawerScanner o) o.OnSelectedStampToChanged(e); }
		protected virtual void OnSelectedStampToChanged(DependencyPropertyChangedEventArgs e) { UpdateButtonEnables(); }

		/// <summary>
		/// 手動調整中かどうか
		/// </summary>
		public bool IsEditing { get { return (bool)GetValue(IsEditingProperty); } set { SetValue(IsEditingProperty, value); } }
		private static void OnPropertyChanged_IsEditing(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageRedrawerScanner o) o.OnIsEditingChanged(e); }
		/// <summary>
		/// Unlike the other properties, toggling IsEditing does not refresh the button states.
		/// </summary>
		protected virtual void OnIsEditingChanged(DependencyPropertyChangedEventArgs e) { }

		/// <summary>
		/// スタンプ選択中かどうか
		/// </summary>
		public bool IsStampSelecting { get { return (bool)GetValue(IsStampSelectingProperty); } set { SetValue(IsStampSelectingProperty, value); } }
		private static void OnPropertyChanged_IsStampSelecting(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageRedrawerScanner o) o.OnIsStampSelectingChanged(e); }
		protected virtual void OnIsStampSelectingChanged(DependencyPropertyChangedEventArgs e) { UpdateButtonEnables(); }
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MMDImageRedrawerScanner()
		{
			InitializeComponent();
			// This runs before the binding below exists, so the buttons first reflect default
			// values: everything depending on Redrawer starts disabled.
			UpdateButtonEnables();
			// The binding reads the StampTo of the cover selected in UI_Redrawer. Selecting or
			// deselecting a stamp there updates SelectedStampTo and, through it, the Remove
			// button.
			BindingOperations.SetBinding(this, SelectedStampToProperty,
				new Binding("SelectedStampView.StampTo") { Source = UI_Redrawer, Mode = BindingMode.OneWay });
		}

		/// <summary>
		/// ボタンの有効化
		/// </summary>
		public void UpdateButtonEnables()
		{
			// For example, with 3 redrawers, index 0 disables Previous and enables Next, and index
			// 2 disables Next. With the default index -1, Previous is disabled but Next is still
			// enabled, because 0 < 3.
			BN_Previous.IsEnabled = Tree != null && Tree.Redrawers.Count() > 0 && IndexOfTree - 1 >= 0;
			BN_Next.IsEnabled = Tree != null && Tree.Redrawers.Count() > 0 && IndexOfTree + 1 < Tree.Redrawers.Count();
			BN_Edit.IsEnabled = Redrawer != null;
			// Editing the stamp list is blocked while a stamp is being picked, and so is Return.
			BN_Add.IsEnabled = Redrawer != null && !IsStampSelecting;
			BN_Remove.IsEnabled = Redrawer != null && !IsStampSelecting && SelectedStampTo != null;
			BN_Clear.IsEnabled = Redrawer != null && !IsStampSelecting;
			BN_Return.IsEnabled = !IsStampSelecting;
		}

		/// <summary>
		/// スタンプを追加する
		/// </summary>
		/// <param name="stamp"></param>
		public void AddStamp(MMDStamp stamp)
		{
			// The picking mode ends before the null check, so it is left even when no redrawer is
			// current.
			IsStampSelecting = false;
			if (Redrawer == null)
				return;
			var sto = new MMDStampTo(Redrawer, stamp);
			Redrawer.Redraws.Add(sto);
			// The viewer's cover views are rebuilt so they match the changed list.
			UI_Redrawer.ResetStamps();
		}

		private void BN_Previous_Click(object sender, RoutedEventArgs e)
		{
			// Only the index changes here; the Previous and Next enable rules keep it inside
			// 0..Count-1.
			IndexOfTree--;
		}

		private void BN_Edit_Click(object sender, RoutedEventArgs e)
		{
			IsEditing = true;
		}

		private void BN_Next_Click(object sender, RoutedEventArgs e)
		{
			IndexOfTree++;
		}

		private void BN_Add_Click(object sender, RoutedEventArgs e)
		{
			// The stamp itself arrives later through AddStamp.
			IsStampSelecting = true;
		}

		private void BN_Remove_Click(object sender, RoutedEventArgs e)
		{
			if (Redrawer == null)
				return;
			if (SelectedStampTo == null)
				return;
			// After removal the viewer rebinds its covers. Through the binding, this can change or
			// clear SelectedStampTo.
			Redrawer.Redraws.Remove(SelectedStampTo);
			UI_Redrawer.ResetStamps();
		}

		private void BN_Clear_Click(object sender, RoutedEventArgs e)
		{
			if (Redrawer == null)
				return;
			Redrawer.Redraws.Clear();
			UI_Redrawer.ResetStamps();
		}

		private void BN_Return_Click(object sender, RoutedEventArgs e)
		{
			IsEditing = false;
		}
	}
}
