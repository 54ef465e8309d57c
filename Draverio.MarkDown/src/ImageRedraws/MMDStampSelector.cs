using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.MarkDown.ImageRedraws {
	/// <summary>
	/// The stamps to choose from under the scanner. While the scanner is selecting a stamp, a click
	/// on one adds it to the current image through MMDImageRedrawerScanner.AddStamp.
	/// </summary>
	public partial class MMDStampSelector : UserControl {

		// The scanner this selector sits in.
		private MMDImageRedrawerScanner scanner;

		/// <summary>
		/// New a selector.
		/// </summary>
		public MMDStampSelector () {
			InitializeComponent ();
			Loaded += OnLoaded;
		}

		/// <summary>
		/// Stamps.
		/// </summary>
		public IList<MMDStamp> Stamps {
			get { return (IList<MMDStamp>)GetValue (StampsProperty); }
			set { SetValue (StampsProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_Stamps (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDStampSelector)
				((MMDStampSelector)d).LB_Stamps.ItemsSource = e.NewValue as IList<MMDStamp>;
		}
		// DependencyProperty for property Stamps.
		public static DependencyProperty StampsProperty = DependencyProperty.Register ("Stamps", typeof (IList<MMDStamp>), typeof (MMDStampSelector),
			new PropertyMetadata (null, OnPropertyChanged_Stamps));

		// When loaded, the list is enabled only while the scanner waits for a stamp.
		private void OnLoaded (object sender, RoutedEventArgs e) {
			scanner = this.FindAncestor<MMDImageRedrawerScanner> ();
			if (scanner != null)
				BindingOperations.SetBinding (LB_Stamps, IsEnabledProperty, new Binding ("IsStampSelecting") { Source = scanner, Mode = BindingMode.OneWay });
		}

		// When a stamp is clicked.
		private void LB_Stamps_SelectionChanged (object sender, SelectionChangedEventArgs e) {
			if (!(LB_Stamps.SelectedItem is MMDStamp stamp))
				return;
			LB_Stamps.SelectedItem = null;
			if (scanner != null && scanner.IsStampSelecting)
				scanner.AddStamp (stamp);
		}
	}
}
