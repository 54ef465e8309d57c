using System;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves
{
    /// <summary>
    /// 过渡点
    /// </summary>
    public struct MidPoint
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_x">X轴坐标（秒）</param>
        /// <param name="_y">Y轴坐标（rad）</param>
        public MidPoint(double _x, double _y)
        {
            // As a struct its default is (0,0), which Curve.GetMidPoint returns for an
            // out-of-range index.
            X = _x;
            Y = _y;
        }

        public override string ToString()
        {
            // This produces text like "(0.5,1)".
            return String.Format("({0},{1})", X, Y);
        }

        /// <summary>
        /// X轴坐标（秒）
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Y轴坐标（rad）
        /// </summary>
        public double Y { get; set; }
    }
}
