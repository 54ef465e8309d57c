using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Draverio.Common.UI
{
    /// <summary>
    /// Logic converters for bindings. Tree is true when all bound values are the same object
    /// (e.g. the selected item and an item of a list, to mark the item selected).
    /// </summary>
    public class MLogicExtend : IMultiValueConverter
    {
        public static readonly MLogicExtend Tree = new MLogicExtend();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0) return false;
            return values.All(v => Equals(v, values[0]));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
