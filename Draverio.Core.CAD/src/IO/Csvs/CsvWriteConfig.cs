/*
 * Holds the settings for writing CSV output as plain mutable properties: scan orientation and
 * direction, layout, where sizes come from, whether a negative minimum is remapped to zero, the
 * spacing between points and the number of points per object. Each setter stores its value
 * unchanged with no range check, so a consumer must cope with values such as a zero or negative
 * Span.
 */
using System;

namespace Draverio.Core.CAD.IO.Csvs
{
    /// <summary>
    /// 表示写入的配置。
    /// </summary>
    public class CsvWriteConfig
    {
        /// <summary>
        /// The enum fields, including sizefrom, start at their enum type's zero value because they
        /// have no initializer.
        /// </summary>
        private Enum_CsvScanOrientation orientation;
        private Enum_CsvScanDirection direction;
        private Enum_CsvLayoutOrientation layout;
        /// <summary>
        /// Remapping is on by default until a caller sets MinimumRemap2Zero to false.
        /// </summary>
        private bool minimumremap2zero = true;
        private Enum_CsvSizeFrom sizefrom;
        /// <summary>
        /// Default spacing is 5.0 and default point count is 500; both setters also accept zero or
        /// negative values.
        /// </summary>
        private double span = 5.0;
        private int pointnumber = 500;
        /// <summary>
        /// 获取或设置扫描方位。
        /// </summary>
        public Enum_CsvScanOrientation Orientation
        {
            get => orientation;
            set
            {
                orientation = value;
            }
        }
        /// <summary>
        /// 获取或设置扫描方向。
        /// </summary>
        public Enum_CsvScanDirection Direction
        {
            get => direction;
            set
            {
                direction = value;
            }
        }
        /// <summary>
        /// 获取或设置布局方式。
        /// </summary>
        public Enum_CsvLayoutOrientation Layout
        {
            get => layout;
            set
            {
                layout = value;
            }
        }
        /// <summary>
        /// 获取或设置尺寸决定方式。
        /// </summary>
        public Enum_CsvSizeFrom SizeFrom
        {
            get => sizefrom;
            set
            {
                sizefrom = value;
            }
        }
        /// <summary>
        /// 获取或设置当最小值小于 0 时是否将其重映射回 0。
        /// </summary>
        public bool MinimumRemap2Zero
        {
            get => minimumremap2zero;
            set
            {
                minimumremap2zero = value;
            }
        }
        /// <summary>
        /// 获取或设置点之间的间距。
        /// </summary>
        public double Span
        {
            get => span;
            set
            {
                span = value;
            }
        }
        /// <summary>
        /// 获取或设置每本对象采集的点数。
        /// </summary>
        public int PointNumber
        {
            get => pointnumber;
            set
            {
                pointnumber = value;
            }
        }
    }
}
