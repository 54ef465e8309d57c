using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Dialogs;
using Microsoft.Win32;

namespace Draverio.MarkDown.ImageRedraws {
	/// <summary>
	/// The image redraw dialog: opens a folder tree of images (with the stamps saved in its
	/// redraw.xml), shows one folder's images in the scanner, and saves the stamps back.
	/// </summary>
	public partial class MMDRedrawViewer : UserControl, IDialogWithSize {

		/// <summary>
		/// The file in the root folder that keeps the stamps.
		/// </summary>
		public const string SaveFileName = "redraw.xml";

		// The opened folder tree.
		private MMDRedraw redraw;
		private string root;

		/// <summary>
		/// New a viewer.
		/// </summary>
		public MMDRedrawViewer () {
			InitializeComponent ();
			// The scanner steps IndexOfTree; the image at that index of its folder is shown.
			DependencyPropertyDescriptor.FromProperty (MMDImageRedrawerScanner.IndexOfTreeProperty, typeof (MMDImageRedrawerScanner))
				.AddValueChanged (UI_Scanner, OnIndexOfTreeChanged);
		}

		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;
		public object Title { get { return "Image redraw"; } }

		/// <summary>
		/// Opened tree.
		/// </summary>
		public MMDRedraw Redraw { get { return redraw; } }

		/// <summary>
		/// Opens a root folder: from its redraw.xml when there is one, else from the folders alone.
		/// </summary>
		public void Open (string urlroot) {
			var file = Path.Combine (urlroot, SaveFileName);
			redraw = File.Exists (file) ? MMDRedraw.LoadXml (urlroot, file) : MMDRedraw.Create (urlroot);
			root = urlroot;
			TV_Folders.ItemsSource = new[] { redraw.Root };
			ShowFolder (redraw.Root);
		}

		/// <summary>
		/// Shows the images of one folder, before the first one.
		/// </summary>
		public void ShowFolder (MMDRedrawTree tree) {
			UI_Scanner.IsEditing = false;
			UI_Scanner.Redrawer = null;
			UI_Scanner.Tree = tree;
			UI_Scanner.IndexOfTree = -1;
		}

		// When the scanner moves to another image.
		private void OnIndexOfTreeChanged (object sender, EventArgs e) {
			var tree = UI_Scanner.Tree;
			var index = UI_Scanner.IndexOfTree;
			UI_Scanner.Redrawer = tree != null && index >= 0 && index < tree.Redrawers.Count () ? tree.Redrawers [index] : null;
		}

		// When a folder is selected.
		private void TV_Folders_SelectedItemChanged (object sender, RoutedPropertyChangedEventArgs<object> e) {
			if (e.NewValue is MMDRedrawTree)
				ShowFolder ((MMDRedrawTree)e.NewValue);
		}

		// When open button clicked.
		private void BN_Open_Click (object sender, RoutedEventArgs e) {
			var dlg = new OpenFolderDialog ();
			if (dlg.ShowDialog () == true)
				Open (dlg.FolderName);
		}

		// When stamps button clicked.
		private void BN_Stamps_Click (object sender, RoutedEventArgs e) {
			var dlg = new OpenFolderDialog ();
			if (dlg.ShowDialog () == true)
				UI_Scanner.UI_Stamps.Stamps = MMDStamp.LoadFolder (dlg.FolderName);
		}

		// When save button clicked.
		private void BN_Save_Click (object sender, RoutedEventArgs e) {
			if (redraw == null)
				return;
			redraw.SaveXml (Path.Combine (root, SaveFileName));
		}

		// When close button clicked.
		private void BN_Close_Click (object sender, RoutedEventArgs e) {
			No?.Invoke (this, e);
		}
	}
}
