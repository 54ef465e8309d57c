namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通訊拡張対を表す列挙です。
    /// </summary>
    public enum Enum_ExpanisonPair
    {
        /// <summary>
        /// 機器コード
        /// </summary>
        Device,
        /// <summary>
        /// 拡張番号 (Protocol)
        /// </summary>
        ExpansionNumber,
        /// <summary>
        /// 拡張単位 (Infomation)
        /// </summary>
        ExpansionUnit,
    }
}
