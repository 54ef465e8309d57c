/*
 * A selectable tile that shows a demo image above a header. A left-button release sets IsSelected
 * to true. The change callback then draws the border in the system highlight brush, or makes it
 * transparent, and raises IsSelectedChanged. The owning page uses that event to clear its other
 * tiles, which makes the tiles one exclusive group.
 */
namespace Draverio.Startup.Starters
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// One choice on a starter page: a demo image over its name. A click selects it, and the page
	/// clears the other choices from IsSelectedChanged.
	/// </summary>
	public partial class ThemeItem : UserControl
	{
		public static readonly DependencyProperty DemoImageProperty =
			DependencyProperty.Register("DemoImage", typeof(ImageSource), typeof(ThemeItem), new PropertyMetadata(null));

		public ImageSource DemoImage
		{
			get => (ImageSource)GetValue(DemoImageProperty);
			set => SetValue(DemoImageProperty, value);
		}

		public static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register("Header", typeof(string), typeof(ThemeItem), new PropertyMetadata(null));

		public string Header
		{
			get => (string)GetValue(HeaderProperty);
			set => SetValue(HeaderProperty, value);
		}

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(ThemeItem),
				new PropertyMetadata(false, OnPropertyChanged_IsSelected));

		public bool IsSelected
		{
			get => (bool)GetValue(IsSelectedProperty);
			set => SetValue(IsSelectedProperty, value);
		}

		private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The static dependency-property callback passes the change on to the instance, so
			// subclasses can override OnIsSelectedChanged.
			if (d is ThemeItem item) item.OnIsSelectedChanged(e);
		}

		public event DependencyPropertyChangedEventHandler IsSelectedChanged;

		public ThemeItem()
		{
			InitializeComponent();
		}

		protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
		{
			this.BD_Main.BorderBrush = this.IsSelected ? SystemColors.HighlightBrush : Brushes.Transparent;
			// The border is updated before the event is raised, so handlers that clear other tiles
			// see this one already highlighted.
			this.IsSelectedChanged?.Invoke(this, e);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			// A click only ever sets true. Clicking a tile that is already selected causes no
			// property change and no event, so only the page deselects tiles.
			this.IsSelected = true;
		}
	}
}
