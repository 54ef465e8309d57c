/*
 * A value record that FindTask.Report fills for a G-code program hit: the program plus the matched
 * span's start and count.
 */
using Draverio.Common.MotionControls.GCode;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中G代码程序文本区间
    /// </summary>
    public struct GProgramSegment : Common.Mains.Finds.IGProgramSegment
    {
        public IGProgram Program { get; set; }
        public int Start { get; set; }
        public int Count { get; set; }
    }
}
