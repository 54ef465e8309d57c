namespace Draverio.Startup.Starters
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// A choice on a starter page: a demo picture that is selected by a click and framed while
	/// selected. IsSelectedChanged tells the page of each change.
	/// </summary>
	public partial class ThemeItem : UserControl
	{
		public static readonly DependencyProperty DemoImageProperty =
			DependencyProperty.Register("DemoImage", typeof(ImageSource), typeof(ThemeItem), new PropertyMetadata(null));
		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(ThemeItem), new PropertyMetadata(false, OnPropertyChanged_IsSelected));

		public ThemeItem()
		{
			InitializeComponent();
		}

		public ImageSource DemoImage
		{
			get => (ImageSource)GetValue(DemoImageProperty);
			set => SetValue(DemoImageProperty, value);
		}

		public bool IsSelected
		{
			get => (bool)GetValue(IsSelectedProperty);
			set => SetValue(IsSelectedProperty, value);
		}

		public event DependencyPropertyChangedEventHandler IsSelectedChanged;

		private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var item = (ThemeItem)d;
			item.BD_Frame.BorderBrush = (bool)e.NewValue ? SystemColors.HighlightBrush : null;
			item.IsSelectedChanged?.Invoke(item, e);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			this.IsSelected = true;
		}
	}
}
