/*
 * Two WPF value converters map a title placement to a Thickness with one nonzero side, the side
 * where the title sits. The margin converter puts -2 on that side and the border converter puts 2.
 * Each ConvertBack reverses this by checking the sign of each side in a fixed order, falling back
 * to Right.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// A negative margin lets the element reach two units past its slot toward the title. For
    /// example, Right gives (0,0,-2,0) and Top gives (0,-2,0,0).
    /// </summary>
    [ValueConversion(typeof(UDVPagesTitlePlacement), typeof(Thickness))]
    public class UDVTitlePlacement2TitleMargin : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is UDVPagesTitlePlacement))
                return Orientation.Horizontal;
            switch ((UDVPagesTitlePlacement)value)
            {
                case UDVPagesTitlePlacement.Right:
                    return new Thickness(0, 0, -2, 0);
                case UDVPagesTitlePlacement.Left:
                    return new Thickness(-2, 0, 0, 0);
                case UDVPagesTitlePlacement.Bottom:
                    return new Thickness(0, 0, 0, -2);
                case UDVPagesTitlePlacement.Top:
                    return new Thickness(0, -2, 0, 0);
                default:
                    return Orientation.Horizontal;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Thickness))
                return UDVPagesTitlePlacement.Right;
            var t = (Thickness)value;
            // Sides are tested Left, Right, Top, Bottom, so a thickness that is negative on
            // several sides, such as (-2,0,0,-2), maps to Left. A thickness with no negative side,
            // including an all-zero one, maps to Right.
            if (0 > t.Left)
                return UDVPagesTitlePlacement.Left;
            if (0 > t.Right)
                return UDVPagesTitlePlacement.Right;
            if (0 > t.Top)
                return UDVPagesTitlePlacement.Top;
            if (0 > t.Bottom)
                return UDVPagesTitlePlacement.Bottom;
            return UDVPagesTitlePlacement.Right;
        }
    }

    /// <summary>
    /// Mirrors the margin converter with a positive 2, so a title placed at the Top yields
    /// (0,2,0,0): a border drawn only on that side.
    /// </summary>
    [ValueConversion(typeof(UDVPagesTitlePlacement), typeof(Thickness))]
    public class UDVTitlePlacement2BorderThickness : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is UDVPagesTitlePlacement))
                return Orientation.Horizontal;
            switch ((UDVPagesTitlePlacement)value)
            {
                case UDVPagesTitlePlacement.Right:
                    return new Thickness(0, 0, 2, 0);
                case UDVPagesTitlePlacement.Left:
                    return new Thickness(2, 0, 0, 0);
                case UDVPagesTitlePlacement.Bottom:
                    return new Thickness(0, 0, 0, 2);
                case UDVPagesTitlePlacement.Top:
                    return new Thickness(0, 2, 0, 0);
                default:
                    return Orientation.Horizontal;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Thickness))
                return UDVPagesTitlePlacement.Right;
            var t = (Thickness)value;
            // Uses the same order with positive values. For example, (0,0,0,2) fails the Left,
            // Right and Top tests and returns Bottom, while (2,0,0,2) returns Left.
            if (0 < t.Left)
                return UDVPagesTitlePlacement.Left;
            if (0 < t.Right)
                return UDVPagesTitlePlacement.Right;
            if (0 < t.Top)
                return UDVPagesTitlePlacement.Top;
            if (0 < t.Bottom)
                return UDVPagesTitlePlacement.Bottom;
            return UDVPagesTitlePlacement.Right;
        }
    }
}
