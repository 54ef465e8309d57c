namespace Draverio.Translators.Step7
{
    /// <summary>
    /// 代表了西门子PLC的软元件的类型。
    /// </summary>
    public enum Enum_S7BaseType
    {
        /// <summary>输入。</summary>
        I = 0x01,
        /// <summary>输出。</summary>
        Q = 0x02,
        /// <summary>输入寄存器。</summary>
        AI = 0x04,
        /// <summary>输出寄存器。</summary>
        AQ = 0x08,
        /// <summary>状态位。</summary>
        V = 0x10,
        /// <summary>内部位。</summary>
        M = 0x20,
        /// <summary>定时器。</summary>
        T = 0x40,
        /// <summary>计数器。</summary>
        C = 0x80,
        /// <summary>特殊位。</summary>
        SM = 0x200,
        /// <summary>高速计数器。</summary>
        HC = 0x100,
        /// <summary>累加器。</summary>
        AC = 0x1000,
        /// <summary>临时用数据。</summary>
        L = 0x2000,
        /// <summary>顺序控制程序。</summary>
        S = 0x400,
    }
}
