/*
 * Holds the file offset, set by DADynPins.Load, where one recorded MOV-immediate instruction
 * starts; DADynPins.Relink seeks there, re-decodes that instruction and rewrites its immediate.
 */
namespace Draverio.Core.DirectlyAsse.DynPins
{
    /// <summary>
    /// 表示一个脉冲引脚以及其指令位置。
    /// </summary>
    public class DAPulseIndexPin
    {
        #region - 构造函数 -

        /// <summary>
        /// 构造一个脉冲引脚。
        /// </summary>
        /// <param name="_fileoffset">指定其地址初始化表达式在可执行文件中的字节偏移。</param>
        public DAPulseIndexPin(int _fileoffset)
        {
            // The offset is the containing section's FileOffset plus the instruction's position in
            // it; no range check is made.
            fileoffset = _fileoffset;
        }

        #endregion

        #region - 成员变量 -

        /// <summary>
        /// 表示其地址初始化表达式在可执行文件中的字节偏移。
        /// </summary>
        private int fileoffset;

        #endregion

        #region - 公开属性 -

        /// <summary>
        /// 获取其地址初始化表达式在可执行文件中的字节偏移。
        /// </summary>
        public int FileOffset
        {
            get
            {
                return fileoffset;
            }
        }

        #endregion
    }
}
