/*
 * A bare text span holding only a start and count, with no owning object attached.
 */
namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中文本区间
    /// </summary>
    public struct FindTextSegment : Common.Mains.Finds.IFindTextSegment
    {
        public int Start { get; set; }
        public int Count { get; set; }
    }
}
