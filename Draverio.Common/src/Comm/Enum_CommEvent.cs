namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通訊イベントです。
    /// </summary>
    public enum Enum_CommEvent
    {
        /// <summary>
        /// 接続開始。
        /// </summary>
        Open,
        /// <summary>
        /// 接続終了。
        /// </summary>
        Close,
        /// <summary>
        /// 接続対象読取。
        /// </summary>
        Read,
        /// <summary>
        /// 接続対象書込。
        /// </summary>
        Write,
    }
}
