using System;
namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 步階轉移編輯異常種類。
    /// </summary>
    public enum Enum_SfcError
    {
        /// <summary>
        /// 未知。
        /// </summary>
        Unknown,
        /// <summary>
        /// 佔用無效。
        /// </summary>
        OccupiedInvalid,
        /// <summary>
        /// 缺少連接。
        /// </summary>
        ConnectionMissed,
        /// <summary>
        /// 連接無效。
        /// </summary>
        ConnectionInvalid
    }
    /// <summary>
    /// 步階轉移編輯異常。
    /// </summary>
    public interface ISfcError : IDisposable
    {
        /// <summary>
        /// 異常種類。
        /// </summary>
        Enum_SfcError E { get; }
        /// <summary>
        /// 所屬步階轉移編輯。
        /// </summary>
        ISfc Sfc { get; }
        /// <summary>
        /// 異常物件。
        /// </summary>
        ISfcUnit Unit { get; }
        /// <summary>
        /// 異常位置。
        /// </summary>
        ISfcPoint Point { get; }
    }
}
