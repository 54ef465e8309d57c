/*
 * A round 40×40 button drawn entirely in OnRender: a grey-outlined circle with a white fill at
 * rest, dark blue while pressed, a lighter blue on mouse-over, and an icon centred at three
 * quarters of its size. The Icon and MouseOverIcon names are turned into PNG resource images when
 * they change and cached in the two fields, so drawing only picks one. Changes to mouse-over,
 * pressed state and size trigger a redraw, and disabling the button fades it to 30% opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.MarkDown.ImageRedraws {
	/// <summary>
	/// Provides the button for redrawer scanner.
	/// </summary>
	public class MMDImageRedrawerScannerButton : ButtonBase {

		// private vars.
		private ImageSource icon;
		/// <summary>
		/// This image is used for both the pressed and the mouse-over state. If it is null, those
		/// states draw the circle with no icon.
		/// </summary>
		private ImageSource icon_mo;

		/// <summary>
		/// New a button.
		/// </summary>
		public MMDImageRedrawerScannerButton () : base () {
			// These are local values set in the constructor, so a Width, Height or Margin given in
			// markup replaces them.
			this.Width = 40.0;
			this.Height = 40.0;
			this.Margin = new Thickness (8.0, 4.0, 8.0, 4.0);
		}

		/// <summary>
		/// Icon.
		/// </summary>
		public string Icon {
			get { return (string)GetValue (IconProperty); }
			set { SetValue (IconProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_Icon (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageRedrawerScannerButton)
				((MMDImageRedrawerScannerButton)d).OnIconChanged (e);
		}
		// When icon changed.
		protected virtual void OnIconChanged (DependencyPropertyChangedEventArgs e) {
			if (!string.IsNullOrEmpty (Icon)) {
				// The name is the PNG file name without its extension. For example, Icon "next"
				// loads ImageRedraws/Resources/next.png from the Draverio.MarkDown assembly. An
				// empty or null name clears the image instead.
				icon = new BitmapImage (new Uri (string.Format (@"pack://application:,,,/Draverio.MarkDown;component/ImageRedraws/Resources/{0}.png", Icon)));
			} else
				icon = null;
		}
		// DependencyProperty for property Icon.
		public static DependencyProperty IconProperty = DependencyProperty.Register ("Icon", typeof (string), typeof (MMDImageRedrawerScannerButton),
			new PropertyMetadata (string.Empty, OnPropertyChanged_Icon));

		/// <summary>
		/// MouseOverIcon.
		/// </summary>
		public string MouseOverIcon  {
			get { return (string)GetValue (MouseOverIconProperty); }
			set { SetValue (MouseOverIconProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_MouseOverIcon (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageRedrawerScannerButton)
				((MMDImageRedrawerScannerButton)d).OnMouseOverIconChanged (e);
		}
		// When MouseOverIcon changed.
		protected virtual void OnMouseOverIconChanged (DependencyPropertyChangedEventArgs e) {
			if (!string.IsNullOrEmpty (MouseOverIcon)) {
				icon_mo = new BitmapImage (new Uri (string.Format (@"pack://application:,,,/Draverio.MarkDown;component/ImageRedraws/Resources/{0}.png", MouseOverIcon)));
			} else
				icon_mo = null;
		}
		// DependencyProperty for property MouseOverIcon.
		public static DependencyProperty MouseOverIconProperty = DependencyProperty.Register ("MouseOverIcon", typeof (string), typeof (MMDImageRedrawerScannerButton),
			new PropertyMetadata (string.Empty, OnPropertyChanged_MouseOverIcon));

		/// <summary>
		/// On render.
		/// </summary>
		/// <param name="ctx"></param>
		protected override void OnRender (DrawingContext ctx) {
			base.OnRender (ctx);

			var w = ActualWidth;
			var h = ActualHeight;
			// Nothing is drawn until the layout gives the button at least one unit in each
			// direction.
			if (w < 1.0 || h < 1.0)
				return;

			var pen = new Pen (new SolidColorBrush (Color.FromArgb (0xff, 0x40, 0x40, 0x40)), 2.0);
			Brush brush = Brushes.White;
			var bi = icon;
			if (IsPressed) {
				brush = new SolidColorBrush (Color.FromArgb (0xff, 0x20, 0x44, 0x78));
				bi = icon_mo;
			} else if (IsMouseOver) {
				brush = new SolidColorBrush (Color.FromArgb (0xff, 0x34, 0x58, 0x90));
				bi = icon_mo;
			}
			// The ellipse spans the whole control. At 40×40 it is centred at (20, 20) with both
			// radii 20.
			ctx.DrawEllipse (brush, pen, new Point (w / 2.0, h / 2.0), w / 2.0, h / 2.0);

			if (bi != null) {
				// The image is scaled to 75% of its own size, not of the button's size. For
				// example, a 32×32 image is drawn at 24×24 with its top-left at (8, 8) in a 40×40
				// button.
				var dw = bi.Width * 0.75;
				var dh = bi.Height * 0.75;
				ctx.DrawImage (bi, new Rect ((w - dw) / 2.0, (h - dh) / 2.0, dw, dh));
			}
		}
		// When render size changed.
		protected override void OnRenderSizeChanged (SizeChangedInfo sizeInfo) {
			base.OnRenderSizeChanged (sizeInfo);
			// OnRender reads ActualWidth and ActualHeight, so a size change must force a repaint.
			this.InvalidateVisual ();
		}
		// When property changed.
		protected override void OnPropertyChanged (DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged (e);
			if (e.Property == IsMouseOverProperty || e.Property == IsPressedProperty)
				this.InvalidateVisual ();
			// The opacity follows IsEnabled, dropping to 0.3 when disabled, so the enable rules
			// set by the scanner show as faded buttons.
			if (e.Property == IsEnabledProperty)
				this.Opacity = (this.IsEnabled ? 1.0 : 0.3);
		}
	}
}
