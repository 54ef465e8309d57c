namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の手動切削の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADManuKnife
    {
        /// <summary>
        /// 種類を取得します。
        /// </summary>
        Enum_CADManuKnife E { get; }
    }
}
