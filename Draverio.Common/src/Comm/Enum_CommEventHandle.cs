namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通訊におけるイベントの反応を表す列挙型です。
    /// </summary>
    public enum Enum_CommEventHandle
    {
        /// <summary>
        /// None is 0 and is the default for an unset handle.
        /// </summary>
        None, // 指定なし
        Pause, // 中断
        Skip, // 飛ばす
        SkipAll, // 全て飛ばす
        ForceRetry, // 無理に再送する
        Wait = Pause,
        NextRetry = Skip,
        Cancel = SkipAll,
        ForceNextRetry = ForceRetry,
    } // Enum_CommEventHandle
}
