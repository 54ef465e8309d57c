/*
 * A user control that shows one MMDImageRedrawer, keeping one MMDImageStampCoverView in CV_Stamps
 * for each entry in Redraws. Setting Redrawer resets the zoom of UI_In to 1 and resyncs the stamp
 * views. SelectedStampView holds a single chosen view and moves the IsSelected flag from the old
 * view to the new one. Any switch of IsEditing drops that selection. Other code calls ResetStamps
 * after editing Redraws.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.MarkDown.ImageRedraws {
	/// <summary>
	/// Provides the view for the redraw.
	/// </summary>
	public partial class MMDImageViewer : UserControl {

		/// <summary>
		/// New a view.
		/// </summary>
		public MMDImageViewer () {
			InitializeComponent ();
		}

		/// <summary>
		/// Redrawer.
		/// </summary>
		public MMDImageRedrawer Redrawer  {
			get { return (MMDImageRedrawer)GetValue (RedrawerProperty); }
			set { SetValue (RedrawerProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_Redrawer (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageViewer)
				((MMDImageViewer)d).OnRedrawerChanged (e);
		}
		// When redrawer changed.
		protected virtual void OnRedrawerChanged (DependencyPropertyChangedEventArgs e) {
			// Each newly shown redrawer starts at scale 1, whatever zoom the previous one had.
			UI_In.Scale = 1.0;
			ResetStamps ();
		}
		// DependencyProperty for property Redrawer.
		public static DependencyProperty RedrawerProperty = DependencyProperty.Register ("Redrawer", typeof (MMDImageRedrawer), typeof (MMDImageViewer),
			new PropertyMetadata (null, OnPropertyChanged_Redrawer));

		/// <summary>
		/// Scale.
		/// </summary>
		public double Scale  {
			get { return (double)GetValue (ScaleProperty); }
			set { SetValue (ScaleProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_Scale (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageViewer)
				((MMDImageViewer)d).OnScaleChanged (e);
		}
		// When scale changed.
		protected virtual void OnScaleChanged (DependencyPropertyChangedEventArgs e) {}
		// DependencyProperty for property Scale.
		public static DependencyProperty ScaleProperty = DependencyProperty.Register ("Scale", typeof (double), typeof (MMDImageViewer),
			new PropertyMetadata (1.0, OnPropertyChanged_Scale));

		/// <summary>
		/// Whether the control is editing now.
		/// </summary>
		public bool IsEditing {
			get { return (bool)GetValue (IsEditingProperty); }
			set { SetValue (IsEditingProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_IsEditing (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageViewer)
				((MMDImageViewer)d).OnIsEditingChanged (e);
		}
		// When IsEditing changed.
		protected virtual void OnIsEditingChanged (DependencyPropertyChangedEventArgs e) {
			// Clearing the selection goes through the SelectedStampView callback, which unmarks
			// the old view. This happens on entering and on leaving edit mode alike.
			SelectedStampView = null;
		}
		// DependencyProperty for property IsEditing.
		public static DependencyProperty IsEditingProperty = DependencyProperty.Register ("IsEditing", typeof (bool), typeof (MMDImageViewer),
			new PropertyMetadata (false, OnPropertyChanged_IsEditing));

		/// <summary>
		/// SelectedStampView.
		/// </summary>
		public MMDImageStampCoverView SelectedStampView  {
			get { return (MMDImageStampCoverView)GetValue (SelectedStampViewProperty); }
			set { SetValue (SelectedStampViewProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_SelectedStampView (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageViewer)
				((MMDImageViewer)d).OnSelectedStampViewChanged (e);
		}
		// When selectedstampview changed.
		protected virtual void OnSelectedStampViewChanged (DependencyPropertyChangedEventArgs e) {
			// The type checks also skip null, so selecting the first view or clearing the
			// selection touches only one side.
			if (e.OldValue is MMDImageStampCoverView)
				((MMDImageStampCoverView)e.OldValue).IsSelected = false;
			if (e.NewValue is MMDImageStampCoverView)
				((MMDImageStampCoverView)e.NewValue).IsSelected = true;
		}
		// DependencyProperty for property SelectedStampView.
		public static DependencyProperty SelectedStampViewProperty = DependencyProperty.Register ("SelectedStampView", typeof (MMDImageStampCoverView), typeof (MMDImageViewer),
			new PropertyMetadata (null, OnPropertyChanged_SelectedStampView));

		/// <summary>
		/// Resets the stamps.
		/// </summary>
		public void ResetStamps () {
			if (Redrawer == null)
				return;
			// Views are reused by position, not rebuilt. For example, with 5 children and 3
			// redraws, the views at indices 4 and 3 are removed. With 1 child and 3 redraws, two
			// new views are appended.
			while (CV_Stamps.Children.Count > Redrawer.Redraws.Count ())
				CV_Stamps.Children.RemoveAt (CV_Stamps.Children.Count - 1);
			while (CV_Stamps.Children.Count < Redrawer.Redraws.Count ())
				CV_Stamps.Children.Add (new MMDImageStampCoverView ());
			// With the counts now equal, each view at index i is pointed at Redraws[i]. A reused
			// view therefore takes on whichever placement now sits at its index.
			for (var i = 0; i < Redrawer.Redraws.Count (); i++) {
				var stampto = Redrawer.Redraws [i];
				((CV_Stamps.Children [i] as MMDImageStampCoverView)).StampTo = stampto;
			}
		}
	}
}
