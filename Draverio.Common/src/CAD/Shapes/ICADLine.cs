using Draverio.Common.Maths.Geometries;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの直線の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADLine : ICADObject
    {
        /// <summary>
        /// 補助線かを取得し、または設定します。
        /// 補助線の場合は、クリックできず選択もできなくなります。
        /// </summary>
        bool IsVirtual { get; set; }
    }
}
