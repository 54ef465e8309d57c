using Draverio.Common.Maths.Geometries;
using System.Windows;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの正多角形の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADRegularPolygon : ICADSequence, ICADObject
    {
        /// <summary>
        /// 辺の本数を取得し、または設定します。
        /// </summary>
        int EdgeNumber { get; set; }

        /// <summary>
        /// 外郭も半径と動かすかを取得し、または設定します。
        /// </summary>
        bool EdgeHitRadius { get; set; }

        /// <summary>
        /// 中心を取得し、または設定します。
        /// </summary>
        PointF Center { get; set; }

        /// <summary>
        /// 半径を取得し、または設定します。
        /// </summary>
        VectorF Radius { get; set; }

        /// <summary>
        /// 辺の始点を取得し、または設定します。
        /// </summary>
        PointF EdgeStart { get; set; }

        /// <summary>
        /// 辺の終点を取得し、または設定します。
        /// </summary>
        PointF EdgeEnd { get; set; }
    }
}
