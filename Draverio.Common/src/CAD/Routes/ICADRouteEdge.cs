using Draverio.Common.Maths.Geometries;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADの経路の辺を提供するインターフェースです。
    /// </summary>
    public interface ICADRouteEdge
    {
        /// <summary>
        /// 始点を取得します。
        /// </summary>
        PointF StartPoint { get; }

        /// <summary>
        /// 終点を取得します。
        /// </summary>
        PointF EndPoint { get; }

        /// <summary>
        /// 始方向を取得します。
        /// </summary>
        VectorF StartDirection { get; }

        /// <summary>
        /// 終方向を取得します。
        /// </summary>
        VectorF EndDirection { get; }

        /// <summary>
        /// 逆側から通るか取得し、または設定します。
        /// </summary>
        bool Invert { get; set; }

        /// <summary>
        /// 逆側から通る選択が固定されるか取得します。
        /// </summary>
        bool LockDirection { get; }
    }
}
