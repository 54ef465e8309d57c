/*
 * Draws a small glyph for tab-strip buttons: a filled triangle for the two scroll kinds, or a
 * triangle plus a narrow bar for the two page kinds. The kind comes from E, which on load is
 * copied from the enclosing button's Tag when that Tag is an Enum_MTabButton. Changing E or the
 * render size invalidates the visual, so OnRender rebuilds the geometry from the current actual
 * size. The fill is a mid grey, or white when the current theme reports a dark background.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Draverio.Common.UI.Themes;

namespace Draverio.Common.UI.Tabs
{
	public class MTabButtonIcon : UserControl
	{
		/// <summary>
		/// Defaults to PageLeft, so an icon whose button carries no suitable Tag draws the
		/// page-left glyph.
		/// </summary>
		public static readonly DependencyProperty EProperty =
		DependencyProperty.Register(
			  "E"
			, typeof(Enum_MTabButton)
			, typeof(MTabButtonIcon)
			, new PropertyMetadata(Enum_MTabButton.PageLeft, OnPropertyChanged_Command));
		public Enum_MTabButton E
		{
			get { return (Enum_MTabButton)GetValue(EProperty); }
			set { SetValue(EProperty, value); }
		}
		private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTabButtonIcon) ((MTabButtonIcon)d).OnCommandChanged(e);
		}
		protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
		{
			InvalidateVisual();
		}
		public MTabButtonIcon()
		{
			VerticalAlignment = VerticalAlignment.Center;
			HorizontalAlignment = HorizontalAlignment.Center;
			// The size is fixed at 8x8 here, but OnRender scales every point from ActualWidth and
			// ActualHeight, so a different size still draws correctly.
			Width = 8.0;
			Height = 8.0;
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.Primitives.ButtonBase tab = this.FindAncestor<System.Windows.Controls.Primitives.ButtonBase>();
			if (tab == null) return;
			// A Tag of any other type leaves E at its current value.
			if (tab.Tag is Enum_MTabButton) E = (Enum_MTabButton)tab.Tag;
		}
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
		}
		protected override void OnRender(DrawingContext ctx)
		{
			base.OnRender(ctx);
			System.Windows.Media.StreamGeometry geo = new System.Windows.Media.StreamGeometry();
			double w = ActualWidth;
			double h = ActualHeight;
			System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 96, 96, 96));
			// The theme is read on each render, so a theme change appears only on the next redraw.
			if (MUITheme.Now?.IsBackgroundDark == true)
				brush = Brushes.White;
			// Each branch fills the same geometry, and only one can match because E holds a single
			// value; a value outside these four leaves the geometry empty, so nothing is drawn.
			if (E == Enum_MTabButton.ScrollLeft)
			{
				using (StreamGeometryContext gx = geo.Open())
				{
					// With w = h = 8 the points are (6,0), (2,4) and (6,8), a left-pointing
					// triangle; the flags make the figure filled and closed.
					gx.BeginFigure(new Point(w * 0.75, 0.0), true, true);
					gx.LineTo(new Point(w * 0.25, h / 2.0), false, true);
					gx.LineTo(new Point(w * 0.75, h), false, true);
				}
			}
			if (E == Enum_MTabButton.ScrollRight)
			{
				using (StreamGeometryContext gx = geo.Open())
				{
					gx.BeginFigure(new Point(w * 0.25, 0.0), true, true);
					gx.LineTo(new Point(w * 0.75, h / 2.0), false, true);
					gx.LineTo(new Point(w * 0.25, h), false, true);
				}
			}
			if (E == Enum_MTabButton.PageLeft)
			{
				using (StreamGeometryContext gx = geo.Open())
				{
					// With w = 8 the triangle spans x 4..8 and the bar spans x 1..3, so the bar
					// sits at the left edge, before the arrow.
					gx.BeginFigure(new Point(w, 0.0), true, true);
					gx.LineTo(new Point(w / 2.0, h / 2.0), false, true);
					gx.LineTo(new Point(w, h), false, true);
					gx.BeginFigure(new Point(w * 0.25 - 1.0, 0.0), true, true);
					gx.LineTo(new Point(w * 0.25 + 1.0, 0.0), false, true);
					gx.LineTo(new Point(w * 0.25 + 1.0, h), false, true);
					gx.LineTo(new Point(w * 0.25 - 1.0, h), false, true);
				}
			}
			if (E == Enum_MTabButton.PageRight)
			{
				using (StreamGeometryContext gx = geo.Open())
				{
					gx.BeginFigure(new Point(0.0, 0.0), true, true);
					gx.LineTo(new Point(w / 2.0, h / 2.0), false, true);
					gx.LineTo(new Point(0.0, h), false, true);
					gx.BeginFigure(new Point(w * 0.75 - 1.0, 0.0), true, true);
					gx.LineTo(new Point(w * 0.75 + 1.0, 0.0), false, true);
					gx.LineTo(new Point(w * 0.75 + 1.0, h), false, true);
					gx.LineTo(new Point(w * 0.75 - 1.0, h), false, true);
				}
			}
			// No pen is passed, so the figures are filled only, with no outline.
			ctx.DrawGeometry(brush, null, geo);
		}
		protected override void OnRenderSizeChanged(SizeChangedInfo sz)
		{
			base.OnRenderSizeChanged(sz);
			// Redraw is needed because every point is derived from the actual size.
			InvalidateVisual();
		}
	}
}
