/*
 * Turns an available width into a maximum image width by taking off a margin on each side, never
 * going below a floor; both values are mutable statics shared by every instance.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace Draverio.MarkDown.View
{
    [ValueConversion(typeof(double), typeof(double))]
    public class MMDImageMaxWidthConverter
        : IValueConverter
    {
        /// <summary>
        /// ＭＤ用イメージの最小Width
        /// </summary>
        public static double MininumMaxWidth = 600.0;
        /// <summary>
        /// ＭＤ用イメージの最小のwidthとのマージン
        /// </summary>
        public static double Margin = 240.0;
        /// <summary>
        /// コンバート変換
        /// </summary>
        /// <param name="value">変換前の値(width)</param>
        /// <param name="targetType">変換後の型（使用しない）</param>
        /// <param name="parameter">パラメータ（使用しない）</param>
        /// <param name="culture">言語設定情報（使用しない）</param>
        /// <returns>変換後の値</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Example: 1200.0 gives max(600, 1200 - 480) = 720, and 900.0 gives the floor of 600;
            // a value that is not a double also returns the floor.
            return value is double ? Math.Max(MininumMaxWidth, (double)value - Margin * 2.0) : MininumMaxWidth;
        }
        /// <summary>
        /// コンバート変換（逆変換）
        /// </summary>
        /// <param name="value">変換後の値(width)</param>
        /// <param name="targetType">変換前の型（使用しない）</param>
        /// <param name="parameter">パラメータ（使用しない）</param>
        /// <param name="culture">言語設定情報（使用しない）</param>
        /// <returns>変換前の値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Adds both margins back, with 1080 as the lowest result; 720 gives 1200, and a value
            // that is not a double gives 1080.
            return value is double ? Math.Max(MininumMaxWidth + Margin * 2.0, (double)value + Margin * 2.0) : MininumMaxWidth + Margin * 2.0;
        }
    }
}
