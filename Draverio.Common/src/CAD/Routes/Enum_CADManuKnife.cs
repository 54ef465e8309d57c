namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の手動切削を表す列挙型です。
    /// </summary>
    public enum Enum_CADManuKnife
    {
        /// <summary>
        /// 切削しません。
        /// </summary>
        None,
    }
}
