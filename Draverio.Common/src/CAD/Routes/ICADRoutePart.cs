using Draverio.Common.CAD.Shapes;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルートの一部の機能を提供します。
    /// </summary>
    public interface ICADRoutePart : ICADRouteEdge
    {
        /// <summary>
        /// 成分元軌道を取得します。
        /// </summary>
        ICADRoute Route { get; }

        /// <summary>
        /// 範囲開始インデクスを取得します。
        /// </summary>
        int Start { get; }

        /// <summary>
        /// 範囲長を取得します。
        /// </summary>
        int Count { get; }
    }
}
