/*
 * Defines a 24x12 drop target shaped as an upward-pointing arrow, with a normal shape and a
 * slightly wider mouse-over shape. Both shapes are built once in the static constructor and shared
 * by every instance through the inherited geometry fields that the instance constructor sets.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class NetworkInsertUp : DropBase
    {
        #region 静态成员
        public static StreamGeometry Geometry_Default = new StreamGeometry(),
            Geometry_MouseOver = new StreamGeometry();

        static NetworkInsertUp()
        {
            // MouseOver形状：
            // 由于坐标计算不便，有可能会超出边界，需注意。
            using (StreamGeometryContext ctx = Geometry_MouseOver.Open())
            {
                // The outline starts at the tip (12,0), goes out to the left barb at x=0, down the
                // shaft from x=4 to x=20 along y=12, and ends at the right barb x=24; the closed
                // figure joins back to the tip.
                ctx.BeginFigure(new Point(12, 0), true, true);
                ctx.LineTo(new Point(0, 6), true, true);
                ctx.LineTo(new Point(4, 6), true, true);
                ctx.LineTo(new Point(4, 12), true, true);
                ctx.LineTo(new Point(20, 12), true, true);
                ctx.LineTo(new Point(20, 6), true, true);
                ctx.LineTo(new Point(24, 6), true, true);
            }
            // 默认形状：
            using (StreamGeometryContext ctx = Geometry_Default.Open())
            {
                // This is the same outline inset by one unit, so the tip sits at y=1, the barbs
                // span 1 to 23 and the shaft spans 5 to 19.
                ctx.BeginFigure(new Point(12, 1), true, true);
                ctx.LineTo(new Point(1, 6), true, true);
                ctx.LineTo(new Point(5, 6), true, true);
                ctx.LineTo(new Point(5, 12), true, true);
                ctx.LineTo(new Point(19, 12), true, true);
                ctx.LineTo(new Point(19, 6), true, true);
                ctx.LineTo(new Point(23, 6), true, true);
            }
        }
        #endregion 静态成员

        #region 构造函数
        /// <summary> 构造函数 </summary>
        public NetworkInsertUp() : base()
        {
            geometry_default = Geometry_Default;
            geometry_mouseover = Geometry_MouseOver;
            Width = 24;
            Height = 12;
        }
        #endregion 构造函数
    }
}
