using Draverio.Common.Programs.Ladders;
namespace Draverio.Common.Programs.STLs
{
    /// <summary>
    /// 客體分類。
    /// </summary>
    public enum Enum_IStlUnitCType
    {
        /// <summary>
        /// 不支援。
        /// </summary>
        Unsupported = 0x000,
        /// <summary>
        /// 支援。
        /// </summary>
        Suppoorted = 0x001,
        /// <summary>
        /// 內容指像其他變數。
        /// </summary>
        Inline = 0x200
    }
}
