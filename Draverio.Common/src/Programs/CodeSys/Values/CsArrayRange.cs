
namespace Draverio.Common.Programs.CodeSys.Values
{
    /// <summary>
    /// 数组范围。
    /// </summary>
    public struct CsArrayRange
    {
        /// <summary>
        /// In the default struct value, Min and Max are both 0.
        /// </summary>
        int Min { get; set; }
        int Max { get; set; }
    }
}
