namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    /// <summary>
    /// 寄存器类型
    /// </summary>
    public enum Enum_RV32Register
    {
        /// <summary>
        /// 整数寄存器
        /// </summary>
        X , 

        /// <summary>
        /// 浮点数寄存器
        /// </summary>
        F ,
    }
}
