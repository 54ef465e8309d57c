namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 水平線路的結構類型。
    /// </summary>
    public enum Enum_SfcHorizonStruct
    {
        /// <summary>
        /// 一對多。
        /// </summary>
        OneMulti,
        /// <summary>
        /// 多對一。
        /// </summary>
        MultiOne,
        /// <summary>
        /// 無效類型。
        /// </summary>
        Invalid
    }
}
