namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV object flags enum
    /// 
    /// UDV 对象标志枚举
    /// </summary>
    public enum Enum_UDVFlag
    {
        /// <summary>
        /// Powers of two so flags can be combined with bitwise or; None means no flag set.
        /// </summary>
        None = 0,
        BitTrigger = 1,
        WordTrigger = 2,
        MultiStatus = 4,
        BitLight = 8,
        DateTime = 16,
        ImageOnly = 32,
        Ascii = 64,
    }
}
