/*
 * A value record that FindTask.Report fills for an ST text hit: the ST plus the matched span's
 * start and count.
 */
using Draverio.Common.Programs.STs;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中ST注释文本区间
    /// </summary>
    public struct FindStSegment : Common.Mains.Finds.IFindStSegment
    {
        public ISt St { get; set; }
        public int Start { get; set; }
        public int Count { get; set; }
    }
}
