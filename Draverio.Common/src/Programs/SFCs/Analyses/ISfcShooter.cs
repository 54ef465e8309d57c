namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 射線分析結果。
    /// </summary>
    public interface ISfcShooter
    {
        /// <summary>
        /// 方位。
        /// </summary>
        Enum_ISfcDirect Direct { get; }
        /// <summary>
        /// 起始物件。
        /// </summary>
        ISfcUnit Start { get; }
        /// <summary>
        /// 位置。
        /// </summary>
        int X { get; }
        /// <summary>
        /// 位置。
        /// </summary>
        int Y { get; }
    }
}
