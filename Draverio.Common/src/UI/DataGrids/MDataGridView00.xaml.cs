/*
 * Draws a grid header-style cell whose background and border switch between a resting look and a
 * pressed look. Brushes come from the ancestor MDataGrid's brush list when one is found at load
 * time, with frozen static brushes as fallbacks. The look is reapplied when mouse-over changes and
 * on left button down and up.
 */
namespace Draverio.Common.UI.DataGrids
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Threading;

	public partial class MDataGridView00 : UserControl
	{
		public static Brush Background_Default;
		public static Brush Background_MouseDown;
		public static Brush BorderBrush_Default;
		public static Brush BorderBrush_MouseDown;
		public static Thickness BorderThickness_First;
		public static Thickness BorderThickness_Default;
		/// <summary>
		/// Freezing makes the shared brushes immutable, so every instance can reuse them and they
		/// can be used across threads.
		/// </summary>
		static MDataGridView00()
		{
			Background_Default = new LinearGradientBrush(
				new GradientStopCollection() { new GradientStop(Color.FromArgb(255, 252, 252, 252), 0), new GradientStop(Color.FromArgb(255, 208, 208, 208), 1)},
				new Point(0, 0), new Point(0, 1));
			Background_MouseDown = new SolidColorBrush(Color.FromArgb(255, 252, 252, 252));
			BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
			BorderBrush_MouseDown = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
			BorderThickness_First = new Thickness(1);
			BorderThickness_Default = new Thickness(1, 1, 1, 1);
			Background_Default.Freeze();
			Background_MouseDown.Freeze();
			BorderBrush_Default.Freeze();
			BorderBrush_MouseDown.Freeze();
		}
		private MDataGrid root;
		public MDataGridView00()
		{
			InitializeComponent();
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
			VerticalAlignment = VerticalAlignment.Stretch;
			HorizontalAlignment = HorizontalAlignment.Stretch;
			WPFExtends.HighestOptimize(this, true);
			// At this point root is still null, so the static fallback brushes apply until
			// OnLoaded finds the grid.
			UpdateBase();
		}
		protected void UpdateBase()
		{
			bool ismousedown = IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed;
			// The control counts as pressed only while it is under the mouse and the left button
			// is held down. A null root or a null list entry falls back to the static brush. The
			// pressed border always uses the static brush and never consults the grid.
			this.Background = !ismousedown ? root?.GetBrushListItem(15) ?? Background_Default : root?.GetBrushListItem(17) ?? Background_MouseDown;
			this.BorderBrush = !ismousedown ? root?.GetBrushListItem(16) ?? BorderBrush_Default : BorderBrush_MouseDown;
			this.BorderThickness = BorderThickness_Default;
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == UIElement.IsMouseOverProperty) { UpdateBase(); }
		}
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			UpdateBase();
		}
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			UpdateBase();
		}
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The ancestor lookup runs on every load, so a control moved under another grid picks
			// up that grid's brushes.
			root = WPFExtends.FindAncestor<MDataGrid>(this);
			UpdateBase();
		}
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
		}
	}
}
