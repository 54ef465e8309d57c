namespace Draverio.Core.DirectlyAsse.RISCV32.Amulates
{

    /// <summary>
    /// Operations done by helper routines, used where the target has no single instruction for the
    /// job.
    /// </summary>
    public enum Enum_DARV32AmulateAction
    {
        /// <summary>
        /// 模拟调用
        /// </summary>
        Call ,

        /// <summary>
        /// 数据装载，Ri := [Si]
        /// </summary>
        Load ,

        /// <summary>
        /// 数据保存，[Si] = Ri
        /// </summary>
        Save ,

        /// <summary>
        /// 指针跳转，PC = Ri
        /// </summary>
        Jump ,

        /// <summary>
        /// 算式支持：0 小于 任意
        /// </summary>
        SLT_any ,

        /// <summary>
        /// 符号判断支持：用0进行比较，判断是否为负数
        /// </summary>
        SLTU_0 ,

        /// <summary>
        /// 符号判断支持：用1进行比较，判断是否为正数
        /// </summary>
        SLTU_1 ,

        /// <summary>
        /// 布尔算式支持：两数 且 判断是否大于0，接近 Ri = Si and (Ti &lt; 1)
        /// </summary>
        AND_op_SLTU_1 ,

        /// <summary>
        /// 布尔算式支持：两数与运算，接近 Ri = Si and Ti
        /// </summary>
        AND_1 ,
    }
}
