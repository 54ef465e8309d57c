/*
 * A user control whose buttons step through the redrawers of a Tree by index, switch editing on
 * and off, and add, remove or clear stamp placements on the current Redrawer. Changing Tree,
 * IndexOfTree, Redrawer, SelectedStampTo or IsStampSelecting re-runs UpdateButtonEnables, which
 * recomputes every button's IsEnabled from those values. SelectedStampTo is not set here directly
 * but fed from UI_Redrawer's selected stamp view through a one-way binding. Adding takes two
 * steps: the Add button only raises IsStampSelecting, and the stamp arrives later through
 * AddStamp. Each change to the Redraws list is followed by UI_Redrawer.ResetStamps so the shown
 * stamps match the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.MarkDown.ImageRedraws {
	/// <summary>
	/// Provides the control to scan redrawers.
	/// </summary>
	public partial class MMDImageRedrawerScanner : UserControl {

		/// <summary>
		/// New a control.
		/// </summary>
		public MMDImageRedrawerScanner () {
			// InitializeComponent has to come first, because UpdateButtonEnables and the binding
			// below use the generated BN_ buttons and UI_Redrawer.
			InitializeComponent ();
			// This sets the starting state. With Tree null and IndexOfTree at -1, every button is
			// disabled except Return.
			UpdateButtonEnables ();
			// The binding is OneWay, so a stamp picked in UI_Redrawer flows into SelectedStampTo,
			// but setting SelectedStampTo in code never changes that selection. When no stamp view
			// is selected, the path cannot resolve and the property falls back to null.
			BindingOperations.SetBinding (this, SelectedStampToProperty, new Binding () {
				Source = UI_Redrawer, Path = new PropertyPath ("SelectedStampView.StampTo"), Mode = BindingMode.OneWay
			});
		}

		/// <summary>
		/// Tree.
		/// </summary>
		public MMDRedrawTree Tree  {
			get { return (MMDRedrawTree)GetValue (TreeProperty); }
			set { SetValue (TreeProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_Tree (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageRedrawerScanner)
				((MMDImageRedrawerScanner)d).OnTreeChanged (e);
		}
		// When tree changed.
		protected virtual void OnTreeChanged (DependencyPropertyChangedEventArgs e) {
			UpdateButtonEnables ();
		}
		// DependencyProperty for property Tree.
		public static DependencyProperty TreeProperty = DependencyProperty.Register ("Tree", typeof (MMDRedrawTree), typeof (MMDImageRedrawerScanner),
			new PropertyMetadata (null, OnPropertyChanged_Tree));

		/// <summary>
		/// Index of tree.
		/// </summary>
		public int IndexOfTree  {
			// The default is -1, a position before the first redrawer. From there Next is enabled
			// and moves to index 0.
			get { return (int)GetValue (IndexOfTreeProperty); }
			set { SetValue (IndexOfTreeProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_IndexOfTree (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageRedrawerScanner)
				((MMDImageRedrawerScanner)d).OnIndexOfTreeChanged (e);
		}
		// When IndexOfTree changed.
		protected virtual void OnIndexOfTreeChanged (DependencyPropertyChangedEventArgs e) {
			UpdateButtonEnables ();
		}
		// DependencyProperty for property IndexOfTree.
		public static DependencyProperty IndexOfTreeProperty = DependencyProperty.Register ("IndexOfTree", typeof (int), typeof (MMDImageRedrawerScanner),
			new PropertyMetadata (-1, OnPropertyChanged_IndexOfTree));

		/// <summary>
		/// Redrawer.
		/// </summary>
		public MMDImageRedrawer Redrawer  {
			get { return (MMDImageRedrawer)GetValue (RedrawerProperty); }
			set { SetValue (RedrawerProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_Redrawer (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageRedrawerScanner)
				((MMDImageRedrawerScanner)d).OnRedrawerChanged (e);
		}
		// When Redrawer changed.
		protected virtual void OnRedrawerChanged (DependencyPropertyChangedEventArgs e) {
			UpdateButtonEnables ();
		}
		// DependencyProperty for property Redrawer.
		public static DependencyProperty RedrawerProperty = DependencyProperty.Register ("Redrawer", typeof (MMDImageRedrawer), typeof (MMDImageRedrawerScanner),
			new PropertyMetadata (null, OnPropertyChanged_Redrawer));

		/// <summary>
		/// Stamp to.
		/// </summary>
		public MMDStampTo SelectedStampTo  {
			get { return (MMDStampTo)GetValue (SelectedStampToProperty); }
			set { SetValue (SelectedStampToProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_SelectedStampTo (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageRedrawerScanner)
				((MMDImageRedrawerScanner)d).OnSelectedStampToChanged (e);
		}
		// When SelectedStampTo changed.
		protected virtual void OnSelectedStampToChanged (DependencyPropertyChangedEventArgs e) {
			UpdateButtonEnables ();
		}
		// DependencyProperty for property SelectedStampTo.
		public static DependencyProperty SelectedStampToProperty = DependencyProperty.Register ("SelectedStampTo", typeof (MMDStampTo), typeof (MMDImageRedrawerScanner),
			new PropertyMetadata (null, OnPropertyChanged_SelectedStampTo));

		/// <summary>
		/// Whether the control is editing now.
		/// </summary>
		public bool IsEditing {
			get { return (bool)GetValue (IsEditingProperty); }
			set { SetValue (IsEditingProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_IsEditing (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// IsEditing is not an input of UpdateButtonEnables, so its change hook does nothing
			// here.
			if (d is MMDImageRedrawerScanner)
				((MMDImageRedrawerScanner)d).OnIsEditingChanged (e);
		}
		// When IsEditing changed.
		protected virtual void OnIsEditingChanged (DependencyPropertyChangedEventArgs e) {}
		// DependencyProperty for property IsEditing.
		public static DependencyProperty IsEditingProperty = DependencyProperty.Register ("IsEditing", typeof (bool), typeof (MMDImageRedrawerScanner),
			new PropertyMetadata (false, OnPropertyChanged_IsEditing));

		/// <summary>
		/// Whether the control is selecting stamps now.
		/// </summary>
		public bool IsStampSelecting {
			get { return (bool)GetValue (IsStampSelectingProperty); }
			set { SetValue (IsStampSelectingProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_IsStampSelecting (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageRedrawerScanner)
				((MMDImageRedrawerScanner)d).OnIsStampSelectingChanged (e);
		}
		// When IsStampSelecting changed.
		protected virtual void OnIsStampSelectingChanged (DependencyPropertyChangedEventArgs e) {
			UpdateButtonEnables ();
		}
		// DependencyProperty for property IsStampSelecting.
		public static DependencyProperty IsStampSelectingProperty = DependencyProperty.Register ("IsStampSelecting", typeof (bool), typeof (MMDImageRedrawerScanner),
			new PropertyMetadata (false, OnPropertyChanged_IsStampSelecting));

		/// <summary>
		/// Updates the button enables.
		/// </summary>
		public void UpdateButtonEnables () {
			// Previous and Next only check the index against the bounds of Tree.Redrawers. For
			// example, with 3 redrawers and index 0, Previous is off (-1 < 0) and Next is on (1 <
			// 3). At index 2, Next is off because 3 < 3 is false. Count() is run again on each
			// evaluation.
			BN_Previous.IsEnabled          = Tree != null && Tree.Redrawers.Count () > 0 && !(IndexOfTree - 1 < 0);
			BN_Next.IsEnabled              = Tree != null && Tree.Redrawers.Count () > 0 && (IndexOfTree + 1 < Tree.Redrawers.Count ());
			BN_Edit.IsEnabled              = Redrawer != null;
			// While a stamp is being chosen (IsStampSelecting), Add, Remove, Clear and Return are
			// all disabled, so the list cannot change until AddStamp ends the selection.
			BN_Add.IsEnabled               = Redrawer != null && !IsStampSelecting;
			BN_Remove.IsEnabled            = Redrawer != null && !IsStampSelecting && SelectedStampTo != null;
			BN_Clear.IsEnabled             = Redrawer != null && !IsStampSelecting;
			BN_Return.IsEnabled            = !IsStampSelecting;
		}

		/// <summary>
		/// Adds a stamp.
		/// </summary>
		/// <param name="stamp"></param>
		public void AddStamp (MMDStamp stamp) {
			// The flag is cleared before the null check. Selection mode therefore ends and the
			// buttons are re-enabled even when there is no Redrawer to add to.
			IsStampSelecting = false;
			if (Redrawer == null)
				return;
			// The new placement is created with the current Redrawer as its owner and appended at
			// the end of Redraws.
			var stampto = new MMDStampTo (Redrawer, stamp);
			Redrawer.Redraws.Add (stampto);
			UI_Redrawer.ResetStamps ();
		}

		// When previous button clicked.
		private void BN_Previous_Click (object sender, RoutedEventArgs e) {
			// The setter has no bounds check. It relies on BN_Previous being disabled at index 0.
			IndexOfTree--;
		}
		// When edit button clicked.
		private void BN_Edit_Click (object sender, RoutedEventArgs e) {
			IsEditing = true;
		}
		// When next button clicked.
		private void BN_Next_Click (object sender, RoutedEventArgs e) {
			// The same applies here: BN_Next is disabled on the last index, which keeps
			// IndexOfTree within Tree.Redrawers.
			IndexOfTree++;
		}
		// When add button clicked.
		private void BN_Add_Click (object sender, RoutedEventArgs e) {
			// No stamp is added at this point. The control only enters selection mode and waits
			// for a call to AddStamp.
			IsStampSelecting = true;
		}
		// When remove button clicked.
		private void BN_Remove_Click (object sender, RoutedEventArgs e) {
			if (Redrawer == null)
				return;
			if (SelectedStampTo == null)
				return;
			// The removal matches the MMDStampTo by reference, taking the one that the binding
			// reported as selected.
			Redrawer.Redraws.Remove (SelectedStampTo);
			UI_Redrawer.ResetStamps ();
		}
		// When clear button clicked.
		private void BN_Clear_Click (object sender, RoutedEventArgs e) {
			if (Redrawer == null)
				return;
			// Clear empties Redraws at once, with no confirmation step.
			Redrawer.Redraws.Clear ();
			UI_Redrawer.ResetStamps ();
		}
		// When return button clicked.
		private void BN_Return_Click (object sender, RoutedEventArgs e) {
			// Return is enabled in every case except while a stamp is being selected.
			IsEditing = false;
		}
	}
}
