/*
 * Value pair naming an instruction for DADynPins.Load to find: its index within a section, and
 * whether that section is the init one (true) or the exec one (false). Load sorts previews by
 * ThumbIndex and counts with its own numbering, so the first instruction is -1 and listed exec
 * jumps aren't counted. A default instance means index 0 in the exec section.
 */
namespace Draverio.Core.DirectlyAsse.DynPins
{
    /// <summary>
    /// 表示单片机失败诊断引脚的预览信息。
    /// </summary>
    public struct DAPulseIndexPinPreview
    {
        #region - 构造函数 -

        /// <summary>
        /// 构造一个脉冲引脚预览。
        /// </summary>
        /// <param name="_thumbindex">指定其地址初始化表达式在程序存储区中的指令序号。</param>
        /// <param name="_isinit">指定其地址初始化表达式是在初始化程序存储区还是执行程序存储区。</param>
        public DAPulseIndexPinPreview(int _thumbindex, bool _isinit)
        {
            thumbindex = _thumbindex;
            isinit = _isinit;
        }

        #endregion

        #region - 成员变量 -

        /// <summary>
        /// 表示其地址初始化表达式在程序存储区中的指令序号。
        /// </summary>
        private int thumbindex;

        /// <summary>
        /// 表示其地址初始化表达式是在初始化程序存储区还是执行程序存储区。
        /// </summary>
        private bool isinit;

        #endregion

        #region - 公开属性 -

        /// <summary>
        /// 获取其地址初始化表达式在程序存储区中的指令序号。
        /// </summary>
        public int ThumbIndex
        {
            get
            {
                return thumbindex;
            }
        }

        /// <summary>
        /// 获取其地址初始化表达式是在初始化程序存储区还是执行程序存储区。
        /// </summary>
        public bool IsInit
        {
            get
            {
                return isinit;
            }
        }

        #endregion
    }
}
