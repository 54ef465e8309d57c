using System.Collections.Generic;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の手動動作を管理する機能を提供するインターフェースです。
    /// </summary>
    public interface ICADManuActionManager
    {
        /// <summary>
        /// 手動動作リストを取得します。
        /// </summary>
        IList<ICADManuAction> Actions { get; }

        /// <summary>
        /// 無動作動作を取得します。
        /// </summary>
        ICADEmptyAction Empty { get; }
    }
}
