namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路のI/O動作種別を表す列挙型です。
    /// </summary>
    public enum Enum_CADIOActionType
    {
        /// <summary>
        /// 数値です。
        /// </summary>
        Digital,
        /// <summary>
        /// 段階です。
        /// </summary>
        Analog,
    }
}
