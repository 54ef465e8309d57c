/*
 * A value record that FindTask.Report fills for an STB text hit: the STB plus the matched span's
 * start and count.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中STB注释文本区间
    /// </summary>
    public struct FindSTBSegment : Common.Mains.Finds.IFindSTBSegment
    {
        public ISTB STB { get; set; }
        public int Start { get; set; }
        public int Count { get; set; }
    }
}
