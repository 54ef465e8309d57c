using System;


namespace OpenCNC
{
    /// <summary>
    /// The command word of a GCodeItem: its letter (G or M), number and first decimal (G17.1).
    /// </summary>
    public class GCodeItemType
    {
        /// <summary>
        /// 构建
        /// </summary>
        public GCodeItemType(Char head, Int32 index, Int32 subindex)
        {
            Head = head;
            Index = index;
            SubIndex = subindex;
        }

        /// <summary>
        /// 命令字母
        /// </summary>
        public Char Head { get; }

        /// <summary>
        /// 命令编号
        /// </summary>
        public Int32 Index { get; }

        /// <summary>
        /// 小数编号
        /// </summary>
        public Int32 SubIndex { get; }

        public override string ToString()
        {
            return SubIndex == 0 ? $"{Head}{Index}" : $"{Head}{Index}.{SubIndex}";
        }
    }
}
