using System;

namespace Draverio.Simulate.Contexts
{
    /// <summary>
    /// 仿真上下文
    /// </summary>
    public struct SimulateContext
    {
        /// <summary>
        /// 断点编号
        /// </summary>
        public Int32 BPID;  // [0不暂停][非0暂停]

        /// <summary>
        /// 断点模式下循环计数器
        /// </summary>
        public Int32 BPTick;

        /// <summary>
        /// WDT开启
        /// </summary>
        public Int32 WDTEnable;
        /// <summary>
        /// WDT中断阈值
        /// </summary>
        public Int32 WDTTimeout;
        /// <summary>
        /// WDT计时保存
        /// </summary>
        public Int32 WDTTime;

        /// <summary>
        /// 停止
        /// </summary>
        public Int32 IsForceStop;

        /// <summary>
        /// 虚拟机内部式 M Bit
        /// </summary>
        public unsafe Boolean* MBit;

        /// <summary>
        /// 虚拟机内部式 X BIT
        /// </summary>
        public unsafe Boolean* XBit;

        /// <summary>
        /// 虚拟机内部式 X ENABLE
        /// </summary>
        public unsafe Boolean* XEnable;

        /// <summary>
        /// 虚拟机内部式 Y BIT
        /// </summary>
        public unsafe Boolean* YBit;

        /// <summary>
        /// 虚拟机内部式 Y ENABLE
        /// </summary>
        public unsafe Boolean* YEnable;

        /// <summary>
        /// 虚拟机内部式 EX BIT
        /// </summary>
        public unsafe Boolean* EXBit;
        /// <summary>
        /// 虚拟机内部式 EY BIT
        /// </summary>
        public unsafe Boolean* EYBit;
        /// <summary>
        /// 虚拟机内部式 SB BIT
        /// </summary>
        public unsafe Boolean* SBit;
        /// <summary>
        /// 虚拟机内部式 CB BIT
        /// </summary>
        public unsafe Boolean* CBit;
        /// <summary>
        /// 虚拟机内部式 T BIT
        /// </summary>
        public unsafe Boolean* TBit;

        /// <summary>
        /// 虚拟机内部式 D WORD
        /// </summary>
        public unsafe Int16* DWord;

        /// <summary>
        /// 虚拟机内部式 V WORD
        /// </summary>
        public unsafe Int16* VWord;
        /// <summary>
        /// 虚拟机内部式 Z WORD
        /// </summary>
        public unsafe Int16* ZWord;

        /// <summary>
        /// 虚拟机内部式 AI WORD
        /// </summary>
        public unsafe Int16* AIWord;
        /// <summary>
        /// 虚拟机内部式 AO WORD
        /// </summary>
        public unsafe Int16* AOWord;

        /// <summary>
        /// 虚拟机内部式 EAI WORD
        /// </summary>
        public unsafe Int16* EAIWord;
        /// <summary>
        /// 虚拟机内部式 EAO WORD
        /// </summary>
        public unsafe Int16* EAOWord;

        /// <summary>
        /// 虚拟机内部式 CV WORD
        /// </summary>
        public unsafe Int16* CVWord;

        /// <summary>
        /// 虚拟机内部式 CV双字
        /// </summary>
        public unsafe Int32* CVDoubleWord;

        /// <summary>
        /// 虚拟机内部式 TV WORD
        /// </summary>
        public unsafe Int16* TVWord;
        /// <summary>
        /// 虚拟机内部式 TV上一次时间
        /// </summary>
        public unsafe Int32* TVLastTime;
    }
}
