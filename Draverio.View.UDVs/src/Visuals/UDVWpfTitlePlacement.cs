/*
 * Converts UDVPagesTitlePlacement values for WPF bindings, with one converter mapping them to a
 * Dock side and another to a panel Orientation. Both converters fall back to Left or Horizontal
 * when the input is not of the expected type or is not one of the four listed values.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.View.UDVs.Visuals
{
    using Dock = System.Windows.Controls.Dock;

    /// <summary>
    /// Maps each of the four placements to the Dock of the same name, in both directions; any other
    /// input becomes Left.
    /// </summary>
    [ValueConversion(typeof(UDVPagesTitlePlacement), typeof(Dock))]
    public class UDVTitlePlacement2Dock : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is UDVPagesTitlePlacement))
            {
                return Dock.Left;
            }
            switch ((UDVPagesTitlePlacement)value)
            {
                case UDVPagesTitlePlacement.Left:
                    return Dock.Left;
                case UDVPagesTitlePlacement.Right:
                    return Dock.Right;
                case UDVPagesTitlePlacement.Top:
                    return Dock.Top;
                case UDVPagesTitlePlacement.Bottom:
                    return Dock.Bottom;
                default:
                    return Dock.Left;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Dock))
            {
                return UDVPagesTitlePlacement.Left;
            }
            switch ((Dock)value)
            {
                case Dock.Left:
                    return UDVPagesTitlePlacement.Left;
                case Dock.Right:
                    return UDVPagesTitlePlacement.Right;
                case Dock.Top:
                    return UDVPagesTitlePlacement.Top;
                case Dock.Bottom:
                    return UDVPagesTitlePlacement.Bottom;
                default:
                    return UDVPagesTitlePlacement.Left;
            }
        }
    }

    [ValueConversion(typeof(UDVPagesTitlePlacement), typeof(Orientation))]
    public class UDVTitlePlacement2Orientation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is UDVPagesTitlePlacement))
            {
                return Orientation.Horizontal;
            }
            // Left and Right give Vertical, and Top and Bottom give Horizontal. For example, Right
            // converts to Orientation.Vertical.
            switch ((UDVPagesTitlePlacement)value)
            {
                case UDVPagesTitlePlacement.Left:
                case UDVPagesTitlePlacement.Right:
                    return Orientation.Vertical;
                case UDVPagesTitlePlacement.Top:
                case UDVPagesTitlePlacement.Bottom:
                    return Orientation.Horizontal;
                default:
                    return Orientation.Horizontal;
            }
        }

        /// <summary>
        /// An orientation cannot tell which of its two sides was meant, so converting back always
        /// yields Left.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return UDVPagesTitlePlacement.Left;
        }
    }
}
