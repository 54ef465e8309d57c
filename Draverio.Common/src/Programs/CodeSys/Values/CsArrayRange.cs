
/*
 * A pair of integer bounds for an array range; nothing here requires Min to be at most Max.
 */
namespace Draverio.Common.Programs.CodeSys.Values
{
    /// <summary>
    /// 数组范围。
    /// </summary>
    public struct CsArrayRange
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }
}
