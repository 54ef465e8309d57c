/*
 * Converts a bool selection flag into a brush for the ladder view, taking colours from App.RS and
 * falling back to frozen defaults.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;

namespace Draverio.View.CodeSys
{
	using Common;
	using Common.UI.Colors;
	using Common.UI.Themes;
	using Common.Programs.CodeSys;

	[ValueConversion(typeof(bool), typeof(Brush))]
	public class SelectedColorConverter
		: IValueConverter
	{
		/// <summary>
		/// Frozen in the static constructor, so the defaults cannot be modified and can be shared
		/// across threads.
		/// </summary>
		private static Brush Brush_Unselected_Default;
		private static Brush Brush_Selected_Default;

		static SelectedColorConverter()
		{
			Brush_Unselected_Default = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
			Brush_Selected_Default = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xe8));
			Brush_Unselected_Default.Freeze();
			Brush_Selected_Default.Freeze();
		}

		public static Brush Brush_Unselected
		{
			// Looked up on every read, so a changed colour table applies from the next conversion
			// on.
			get { return App.RS[Enum_ColorUsage.LadView_PLCOpen, Enum_ColorStatus.Foreground]?.Brush ?? Brush_Unselected_Default; }
		}

		public static Brush Brush_Selected
		{
			get { return App.RS[Enum_ColorUsage.LadView_PLCOpen_Selected, Enum_ColorStatus.Selected]?.Brush ?? Brush_Selected_Default; }
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Anything that is not a bool, null included, gives the unselected brush.
			if (!(value is bool) || (!((bool)value))) return Brush_Unselected;
			return Brush_Selected;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Brush has no == overload, so this is true only for the same instance Brush_Selected
			// currently returns.
			return (value is Brush) && (((Brush)value) == Brush_Selected);
		}
	}

}
