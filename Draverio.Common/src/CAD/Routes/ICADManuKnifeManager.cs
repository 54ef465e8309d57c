using System.Collections.Generic;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の手動切削を管理する機能を提供するインターフェースです。
    /// </summary>
    public interface ICADManuKnifeManager
    {
        /// <summary>
        /// 手動切削リストを取得します。
        /// </summary>
        IList<ICADManuKnife> Knifes { get; }

        /// <summary>
        /// 無切削動作を取得します。
        /// </summary>
        ICADNoneKnife None { get; }
    }
}
