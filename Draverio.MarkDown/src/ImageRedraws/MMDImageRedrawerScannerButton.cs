/*
 * Draws a 40x40 round button with a PNG icon looked up by name from the assembly's resources.
 * Idle, hover and pressed states each get their own fill. The hover and pressed states swap to
 * MouseOverIcon. Changes to hover, press and size force a repaint, and disabling the button dims
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.MarkDown.ImageRedraws
{
	/// <summary>
	/// 画像を描きなおすオブジェクトを検索する画面のボタン
	/// </summary>
	public class MMDImageRedrawerScannerButton : ButtonBase
	{
		public static DependencyProperty IconProperty =
			DependencyProperty.Register("Icon", typeof(string), typeof(MMDImageRedrawerScannerButton),
			new PropertyMetadata(string.Empty, OnPropertyChanged_Icon));
		public static DependencyProperty MouseOverIconProperty =
			DependencyProperty.Register("MouseOverIcon", typeof(string), typeof(MMDImageRedrawerScannerButton),
			new PropertyMetadata(string.Empty, OnPropertyChanged_MouseOverIcon));

		/// <summary>
		/// アイコン
		/// </summary>
		public string Icon { get { return (string)GetValue(IconProperty); } set { SetValue(IconProperty, value); } }
		private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageRedrawerScannerButton o) o.OnIconChanged(e); }
		protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e)
		{
			// The name is inserted into a pack URI for a PNG under the component's
			// ImageRedraws/Resources folder. An empty or null name leaves no icon, and the
			// corresponding state then draws only the circle.
			icon = string.IsNullOrEmpty(Icon) ? null : new BitmapImage(new Uri(string.Format(
				"pack://application:,,,/Draverio.MarkDown;component/ImageRedraws/Resources/{0}.png", Icon)));
			icon?.Freeze();
		}

		/// <summary>
		/// マウスオーバー中のアイコン
		/// </summary>
		public string MouseOverIcon { get { return (string)GetValue(MouseOverIconProperty); } set { SetValue(MouseOverIconProperty, value); } }
		private static void OnPropertyChanged_MouseOverIcon(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MMDImageRedrawerScannerButton o) o.OnMouseOverIconChanged(e); }
		protected virtual void OnMouseOverIconChanged(DependencyPropertyChangedEventArgs e)
		{
			icon_mo = string.IsNullOrEmpty(MouseOverIcon) ? null : new BitmapImage(new Uri(string.Format(
				"pack://application:,,,/Draverio.MarkDown;component/ImageRedraws/Resources/{0}.png", MouseOverIcon)));
			icon_mo?.Freeze();
		}

		private ImageSource icon;
		private ImageSource icon_mo;

		public MMDImageRedrawerScannerButton()
		{
			Width = 40;
			Height = 40;
			Margin = new Thickness(8, 4, 8, 4);
		}

		/// <summary>
		/// The appearance is painted directly here rather than built from a control template.
		/// </summary>
		protected override void OnRender(DrawingContext ctx)
		{
			base.OnRender(ctx);

			double width = ActualWidth;
			double height = ActualHeight;
			// Nothing is drawn until the layout has given the button a size of at least 1x1.
			if (width < 1 || height < 1)
				return;
			
			var pen = new Pen(new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40)), 2);
			var br = Brushes.White as Brush;
			var ic = icon;
			pen.Freeze();

			// Pressed is checked first, so it wins over hover. Both states use the mouse-over
			// icon, which may be null even when Icon is set.
			if (IsPressed)
			{
				br = new SolidColorBrush(Color.FromArgb(0xff, 0x20, 0x44, 0x78));
				br.Freeze();
				ic = icon_mo;
			}
			else if (IsMouseOver)
			{
				br = new SolidColorBrush(Color.FromArgb(0xff, 0x34, 0x58, 0x90));
				br.Freeze();
				ic = icon_mo;
			}
			ctx.DrawEllipse(br, pen, new Point(width / 2, height / 2), width / 2, height / 2);
			if (ic != null)
			{
				// The icon is drawn at 75% of its own size and centred. For example, a 32x32 icon
				// on a 40x40 button becomes 24x24 at (8,8).
				double icon_width = ic.Width * 0.75;
				double icon_height = ic.Height * 0.75;
				ctx.DrawImage(ic, new Rect((width - icon_width) / 2, (height - icon_height) / 2, icon_width, icon_height));
			}
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);

			// The ellipse and icon position are computed from ActualWidth and ActualHeight, so a
			// resize needs a repaint.
			InvalidateVisual();
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == IsMouseOverProperty || e.Property == IsPressedProperty)
			{
				InvalidateVisual();
			}

			if (e.Property == IsEnabledProperty)
			{
				// Disabled buttons are drawn at 30% opacity.
				Opacity = IsEnabled ? 1.00 : 0.30;
			}
		}
	}
}
