using System;

namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// ST盒变化事件参数
    /// </summary>
    public class STBChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_stb"></param>
        /// <param name="_start"></param>
        /// <param name="_count"></param>
        /// <param name="_changed"></param>
        public STBChangedEventArgs(ISTB _stb, int _start, int _count, int _changed) { Stb = _stb; Start = _start; Count = _count; Changed = _changed; }
        /// <summary>
        /// ST盒
        /// </summary>
        public ISTB Stb { get; private set; }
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
