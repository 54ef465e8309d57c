namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 步階轉移編輯掃瞄物件代表到的種類類型。
    /// </summary>
    public enum Enum_SfcScanItem
    {
        /// <summary>
        /// Unit means ISfcScanItem.Unit refers to a grid unit. Comment means the item stands for
        /// that unit's comment text at X, Y.
        /// </summary>
        Unit, Comment
    }
    /// <summary>
    /// 步階轉移編輯掃瞄物件。
    /// </summary>
    public interface ISfcScanItem
    {
        /// <summary>
        /// 代表到的種類類型。
        /// </summary>
        Enum_SfcScanItem E { get; }
        /// <summary>
        /// 所屬步階轉移編輯器。
        /// </summary>
        ISfc Sfc { get; }
        /// <summary>
        /// 掃瞄到的單元。
        /// </summary>
        ISfcUnit Unit { get; }
        /// <summary>
        /// 座標位置。
        /// </summary>
        int X { get; }
        /// <summary>
        /// 座標位置。
        /// </summary>
        int Y { get; }
    }
}
