/*
 * Supplies a virtualized stack with a one-column vertical ruler and the brushes and fonts used to
 * draw it. GXW3LadRulerScannerV reports ycount rows of the shared ladder unit height. It creates a
 * fresh GXW3LadRuler per view slot and hands out an item carrying only the row index.
 * GXW3LadRulerVisualStyle holds the ruler's visual settings as dependency properties with built-in
 * defaults. ApplyConfig then overwrites those settings from the application's font and color
 * tables, keyed by usage and mouse state.
 */
using System.Collections.Generic;

using Draverio.Common.UI.VirStacks;

using System.Windows;
using Media = System.Windows.Media;

namespace Draverio.View.GXWorks3
{
	public class GXW3LadRulerScannerV : IMVirStackItemProvider
	{
		/// <summary>
		/// Width reported through ItemWidth; only the constructor sets it, so it stays fixed for
		/// the provider's lifetime.
		/// </summary>
		private double itemwidth;
		/// <summary>
		/// Backing value for YCount; unlike the width it can change later through the YCount
		/// setter.
		/// </summary>
		private int ycount;

		public GXW3LadRulerScannerV(double _itemwidth, int _ycount)
		{
			itemwidth = _itemwidth;
			ycount = _ycount;
		}

		public bool IsItemHeightUniform { get { return true; } }

		public bool IsItemWidthUniform { get { return false; } }

		/// <summary>
		/// Uses the same GXW3LadItemView.UnitHeight that GXW3LadScanner reports, so ruler rows and
		/// ladder rows have equal height.
		/// </summary>
		public double ItemHeight { get { return GXW3LadItemView.UnitHeight; } }

		public double ItemWidth { get { return itemwidth; } }

		/// <summary>
		/// The ruler is a single column, which is why GetItem ignores x.
		/// </summary>
		public int XCount { get { return 1; } }

		public int YCount { get { return ycount; } set { ycount = value; } }

		public UIElement CreateView()
		{
			// Each call builds a new ruler control; DisposeView does nothing with it.
			return new GXW3LadRuler();
		}

		public void DisposeView(UIElement ue)
		{
		}

		public object GetItem(int x, int y)
		{
			// A new item object is built on every call and holds only the row index; y is not
			// checked against YCount.
			return new GXW3LadRulerItemV(y);
		}

		public void NotifyView(UIElement ue, int x, int y)
		{
		}

		public event MVirStackEventHandler Changed;

		/// <summary>
		/// Sends Enum_MVirStackEvent.Reset with 0 so the virtualized stack re-reads YCount and the
		/// items. Call it after changing YCount.
		/// </summary>
		public void IvChanged()
		{
			if (Changed != null) Changed(this, new MVirStackEventArgs(Enum_MVirStackEvent.Reset, 0));
		}
	}

	public class GXW3LadRulerVisualStyle : DependencyObject
	{
		public static readonly DependencyProperty BackgroundDefaultProperty;
		public static readonly DependencyProperty BackgroundMouseOverProperty;
		public static readonly DependencyProperty BackgroundMouseDownProperty;
		public static readonly DependencyProperty ForegroundDefaultProperty;
		public static readonly DependencyProperty ForegroundMouseOverProperty;
		public static readonly DependencyProperty ForegroundMouseDownProperty;
		public static readonly DependencyProperty BorderBrushDefaultProperty;
		public static readonly DependencyProperty FontSizeProperty;
		public static readonly DependencyProperty FontFamilyProperty;
		public static readonly DependencyProperty FontStyleProperty;
		public static readonly DependencyProperty FontWeightProperty;
		public static readonly DependencyProperty FontStretchProperty;

		/// <summary>
		/// Shared brush used as the BackgroundMouseDown default; the static constructor freezes it
		/// after registration, which makes it read-only through this public field too.
		/// </summary>
		public static Media.Brush Background_MouseDown_Default = new Media.SolidColorBrush(Media.Color.FromArgb(255, 224, 224, 224));

		static GXW3LadRulerVisualStyle()
		{
			// Every property is registered with a default value and a change callback. The
			// defaults stay in effect until a setter or ApplyConfig replaces them.
			BackgroundDefaultProperty = DependencyProperty
				.Register("BackgroundDefault", typeof(Media.Brush), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(
					new Media.LinearGradientBrush(new Media.GradientStopCollection() {
						new Media.GradientStop(Media.Color.FromArgb(255, 255, 254, 228), 0.0),
						new Media.GradientStop(Media.Color.FromArgb(255, 255, 228, 150), 0.48),
						new Media.GradientStop(Media.Color.FromArgb(255, 255, 220, 119), 0.52),
						new Media.GradientStop(Media.Color.FromArgb(255, 255, 229, 157), 1.0)
						}),
					OnPropertyChanged_BackgroundDefault));

			BackgroundMouseOverProperty = DependencyProperty
				.Register("BackgroundMouseOver", typeof(Media.Brush), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(Media.Brushes.White, OnPropertyChanged_BackgroundMouseOver));

			BackgroundMouseDownProperty = DependencyProperty
				.Register("BackgroundMouseDown", typeof(Media.Brush), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(Background_MouseDown_Default, OnPropertyChanged_BackgroundMouseDown));

			ForegroundDefaultProperty = DependencyProperty
				.Register("ForegroundDefault", typeof(Media.Brush), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(Media.Brushes.Black, OnPropertyChanged_ForegroundDefault));

			ForegroundMouseOverProperty = DependencyProperty
				.Register("ForegroundMouseOver", typeof(Media.Brush), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(Media.Brushes.Black, OnPropertyChanged_ForegroundMouseOver));

			ForegroundMouseDownProperty = DependencyProperty
				.Register("ForegroundMouseDown", typeof(Media.Brush), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(Media.Brushes.Black, OnPropertyChanged_ForegroundMouseDown));

			BorderBrushDefaultProperty = DependencyProperty
				.Register("BorderBrushDefault", typeof(Media.Brush), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(
					new Media.LinearGradientBrush(new Media.GradientStopCollection() {
						new Media.GradientStop(Media.Color.FromArgb(255, 255, 255, 255), 0.0),
						new Media.GradientStop(Media.Color.FromArgb(255, 198, 223, 255), 1.0)
						}),
					OnPropertyChanged_BorderBrushDefault));

			FontSizeProperty = DependencyProperty
				.Register("FontSize", typeof(double), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata((double)12, OnPropertyChanged_FontSize));

			FontFamilyProperty = DependencyProperty
				.Register("FontFamily", typeof(Media.FontFamily), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(new Media.FontFamily("微软雅黑"), OnPropertyChanged_FontFamily));

			FontStyleProperty = DependencyProperty
				.Register("FontStyle", typeof(FontStyle), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(FontStyles.Normal, OnPropertyChanged_FontStyle));

			FontWeightProperty = DependencyProperty
				.Register("FontWeight", typeof(FontWeight), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(FontWeights.Normal, OnPropertyChanged_FontWeight));

			FontStretchProperty = DependencyProperty
				.Register("FontStretch", typeof(FontStretch), typeof(GXW3LadRulerVisualStyle),
				new PropertyMetadata(FontStretches.Normal, OnPropertyChanged_FontStretch));

			// Freezing happens after the brush is already stored as default metadata. From here
			// on, any attempt to modify it through the static field throws instead of changing
			// every instance's default.
			Background_MouseDown_Default.Freeze();
		}

		public Media.Brush BackgroundDefault
		{
			get { return (Media.Brush)GetValue(BackgroundDefaultProperty); }
			set { SetValue(BackgroundDefaultProperty, value); }
		}

		private static void OnPropertyChanged_BackgroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public Media.Brush BackgroundMouseOver
		{
			get { return (Media.Brush)GetValue(BackgroundMouseOverProperty); }
			set { SetValue(BackgroundMouseOverProperty, value); }
		}

		private static void OnPropertyChanged_BackgroundMouseOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public Media.Brush BackgroundMouseDown
		{
			get { return (Media.Brush)GetValue(BackgroundMouseDownProperty); }
			set { SetValue(BackgroundMouseDownProperty, value); }
		}

		private static void OnPropertyChanged_BackgroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public Media.Brush ForegroundDefault
		{
			get { return (Media.Brush)GetValue(ForegroundDefaultProperty); }
			set { SetValue(ForegroundDefaultProperty, value); }
		}

		private static void OnPropertyChanged_ForegroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public Media.Brush ForegroundMouseOver
		{
			get { return (Media.Brush)GetValue(ForegroundMouseOverProperty); }
			set { SetValue(ForegroundMouseOverProperty, value); }
		}

		private static void OnPropertyChanged_ForegroundMouseOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public Media.Brush ForegroundMouseDown
		{
			get { return (Media.Brush)GetValue(ForegroundMouseDownProperty); }
			set { SetValue(ForegroundMouseDownProperty, value); }
		}

		private static void OnPropertyChanged_ForegroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public Media.Brush BorderBrushDefault
		{
			get { return (Media.Brush)GetValue(BorderBrushDefaultProperty); }
			set { SetValue(BorderBrushDefaultProperty, value); }
		}

		private static void OnPropertyChanged_BorderBrushDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		private static void OnPropertyChanged_FontSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public Media.FontFamily FontFamily
		{
			get { return (Media.FontFamily)GetValue(FontFamilyProperty); }
			set { SetValue(FontFamilyProperty, value); }
		}

		private static void OnPropertyChanged_FontFamily(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public FontStyle FontStyle
		{
			get { return (FontStyle)GetValue(FontStyleProperty); }
			set { SetValue(FontStyleProperty, value); }
		}

		private static void OnPropertyChanged_FontStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public FontWeight FontWeight
		{
			get { return (FontWeight)GetValue(FontWeightProperty); }
			set { SetValue(FontWeightProperty, value); }
		}

		private static void OnPropertyChanged_FontWeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public FontStretch FontStretch
		{
			get { return (FontStretch)GetValue(FontStretchProperty); }
			set { SetValue(FontStretchProperty, value); }
		}

		private static void OnPropertyChanged_FontStretch(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Virtual lookup in Common.App.FS for the LadRuler usage and the given status. A subclass
		/// can override it to read another usage, and a missing entry returns null, which
		/// ApplyConfig checks.
		/// </summary>
		protected virtual Common.UI.Fonts.FontUnit GetFont(Common.UI.Fonts.Enum_FontStatus status)
		{
			return Common.App.FS[Common.UI.Fonts.Enum_FontUsage.LadRuler, status];
		}

		/// <summary>
		/// Color counterpart of GetFont, reading Common.App.RS under LadView_Ruler, with the same
		/// override and null rules.
		/// </summary>
		protected virtual Common.UI.Colors.ColorUnit GetColor(Common.UI.Colors.Enum_ColorStatus status)
		{
			return Common.App.RS[Common.UI.Colors.Enum_ColorUsage.LadView_Ruler, status];
		}

		/// <summary>
		/// Copies one font entry per mouse state and several color entries into the properties, in
		/// three steps: fonts, then border and state backgrounds, then the default background.
		/// </summary>
		public void ApplyConfig()
		{
			Common.UI.Fonts.FontUnit fn;

			fn = GetFont(Common.UI.Fonts.Enum_FontStatus.Default);

			// When the Default font entry is missing, size, family, style, weight, stretch and
			// ForegroundDefault all keep their previous values.
			if (fn != null)
			{
				FontSize = fn.FontSize;
				FontFamily = fn.Family;
				FontStyle = fn.Style;
				FontWeight = fn.Weight;
				FontStretch = fn.Stretch;
				ForegroundDefault = fn.Foreground;
			}

			fn = GetFont(Common.UI.Fonts.Enum_FontStatus.MouseOver);

			// Unlike the Default case, a missing MouseOver font entry sets the foreground to null
			// instead of keeping the old brush; MouseDown below does the same.
			ForegroundMouseOver = fn == null ? null : fn.Foreground;

			fn = GetFont(Common.UI.Fonts.Enum_FontStatus.MouseDown);

			ForegroundMouseDown = fn == null ? null : fn.Foreground;

			Common.UI.Colors.ColorUnit cr;

			cr = GetColor(Common.UI.Colors.Enum_ColorStatus.Border);

			// A missing color entry likewise clears each of these brushes to null.
			BorderBrushDefault = cr == null ? null : cr.Brush;

			cr = GetColor(Common.UI.Colors.Enum_ColorStatus.MouseOver);

			BackgroundMouseOver = cr == null ? null : cr.Brush;

			cr = GetColor(Common.UI.Colors.Enum_ColorStatus.MouseDown);

			BackgroundMouseDown = cr == null ? null : cr.Brush;

			// GXW3LadLineCommentVisualStyle takes a single background color; every other style
			// builds a three-stop gradient from separate entries.
			if (this is GXW3LadLineCommentVisualStyle)
			{
				// The ?. yields null when the Background entry is missing, so BackgroundDefault is
				// cleared.
				BackgroundDefault = GetColor(Common.UI.Colors.Enum_ColorStatus.Background)?.Brush;
			}
			else
			{
				// Linear Gradient

				List<Media.SolidColorBrush> brs = new List<Media.SolidColorBrush>();
				Media.GradientStopCollection gcs = new Media.GradientStopCollection();

				// The as cast turns a configured brush that is not a SolidColorBrush into null, so
				// it is treated like a missing entry.
				brs.Add(GetColor(Common.UI.Colors.Enum_ColorStatus.Gradient0)?.Brush as Media.SolidColorBrush);
				brs.Add(GetColor(Common.UI.Colors.Enum_ColorStatus.Gradient1)?.Brush as Media.SolidColorBrush);
				brs.Add(GetColor(Common.UI.Colors.Enum_ColorStatus.Gradient2)?.Brush as Media.SolidColorBrush);

				// Only when all three entries are solid colors are stops placed at offsets 0, 0.5
				// and 1. Otherwise BackgroundDefault keeps whatever it held before, such as the
				// registered gradient default.
				if (brs[0] != null && brs[1] != null && brs[2] != null)
				{
					gcs.Add(new Media.GradientStop(brs[0].Color, 0.0));
					gcs.Add(new Media.GradientStop(brs[1].Color, 0.50));
					gcs.Add(new Media.GradientStop(brs[2].Color, 1.00));

					// StartPoint (0,0) and EndPoint (0,1) in relative box units run the gradient
					// from top to bottom.
					BackgroundDefault = new Media.LinearGradientBrush(gcs)
					{
						StartPoint = new Point(0, 0),
						EndPoint = new Point(0, 1)
					};
				}
			}
		}
	}
}
