namespace Draverio.Test.ElfCycleFills {

    /// <summary>
    /// 一个枚举类型, 用于枚举 RISC-V 32位 整数寄存器 上的指令类别
    /// </summary>
    public enum Enum_RV32_AsmFamily {
        /// <summary>
        /// 1个 RV32 CPU 指令, 从 <see cref="Enum_RV32_Reg.GP"/> 取出 8bits 整数, 带符号扩展到 32bits 整数, 再写入到目标寄存器 <see cref="Enum_RV32_Reg.RdNo"/>
        /// </summary>
        LBGP,
        /// <summary>
        /// 1个 RV32 CPU 指令, 从 <see cref="Enum_RV32_Reg.GP"/> 取出 8bits 整数, 无符号扩展到 32bits 整数, 再写入到目标寄存器 <see cref="Enum_RV32_Reg.RdNo"/>
        /// </summary>
        LBUGP,
        /// <summary>
        /// 1个 RV32 CPU 指令, 从 <see cref="Enum_RV32_Reg.GP"/> 取出 16bits 整数, 带符号扩展到 32bits 整数, 再写入到目标寄存器 <see cref="Enum_RV32_Reg.RdNo"/>
        /// </summary>
        LHGP,
        /// <summary>
        /// 1个 RV32 CPU 指令, 从 <see cref="Enum_RV32_Reg.GP"/> 取出 16bits 整数, 无符号扩展到 32bits 整数, 再写入到目标寄存器 <see cref="Enum_RV32_Reg.RdNo"/>
        /// </summary>
        LHUGP,
        /// <summary>
        /// 1个 RV32 CPU 指令, 从 <see cref="Enum_RV32_Reg.GP"/> 取出 32bits 整数, 再写入到目标寄存器 <see cref="Enum_RV32_Reg.RdNo"/>
        /// </summary>
        LWGP,
        /// <summary>
        /// 1个 RV32 CPU 指令, 把源寄存器 <see cref="Enum_RV32_Reg.RsNo"/> 中的低位 8bits 整数写入到 <see cref="Enum_RV32_Reg.GP"/> 中
        /// </summary>
        SBGP,
        /// <summary>
        /// 1个 RV32 CPU 指令, 把源寄存器 <see cref="Enum_RV32_Reg.RsNo"/> 中的低位 16bits 整数写入到 <see cref="Enum_RV32_Reg.GP"/> 中
        /// </summary>
        SHGP,
        /// <summary>
        /// 1个 RV32 CPU 指令, 把源寄存器 <see cref="Enum_RV32_Reg.RsNo"/> 中的 32bits 整数写入到 <see cref="Enum_RV32_Reg.GP"/> 中
        /// </summary>
        SWGP,
    }
}
