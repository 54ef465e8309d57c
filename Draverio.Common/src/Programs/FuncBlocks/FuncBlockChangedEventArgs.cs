using System;

namespace Draverio.Common.Programs.FuncBlocks
{
    /// <summary>
    /// 功能块文本域变化事件参数
    /// </summary>
    public class FuncBlockChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_fbk"></param>
        /// <param name="_start"></param>
        /// <param name="_count"></param>
        /// <param name="_changed"></param>
        public FuncBlockChangedEventArgs(IFuncBlock _fbk, int _start, int _count, int _changed) { Fbk = _fbk; Start = _start; Count = _count; Changed = _changed; }
        /// <summary>
        /// 输入文本域
        /// </summary>
        public IFuncBlock Fbk { get; private set; }
        /// <summary>
        /// 文字新范围的起始位置
        /// </summary>
        public int Start { get; private set; }
        /// <summary>
        /// 文字新范围的长度
        /// </summary>
        public int Count { get; private set; }
        /// <summary>
        /// 文字变化范围长度
        /// </summary>
        public int Changed { get; private set; }
    }
}
