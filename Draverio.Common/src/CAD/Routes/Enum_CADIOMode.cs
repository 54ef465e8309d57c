namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路のI/O動作状態を表す列挙型です。
    /// </summary>
    public enum Enum_CADIOMode
    {
        /// <summary>
        /// 段階：高位。
        /// 数値：ON。
        /// </summary>
        High,
        /// <summary>
        /// 段階：低位。
        /// 数値：OFF。
        /// </summary>
        Low,
        // RisingEdgeからOnを経過してFallingEdgeに行く、
        /// <summary>
        /// 段階：未サポート。
        /// 数値：立上り。
        /// </summary>
        RisingEdge,
        // FallingEdgeからOffを経過してRisingEdgeに行く、
        /// <summary>
        /// 段階：未サポート。
        /// 数値：立下り。
        /// </summary>
        FallingEdge,
    }
}
