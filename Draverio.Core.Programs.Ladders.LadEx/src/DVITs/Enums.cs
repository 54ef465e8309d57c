namespace Draverio.Core.Programs.Ladders.LadExs.DVITs
{
    /// <summary>
    /// 输入中断的触发边沿
    /// </summary>
    public enum Enum_DVITEnableSignal
    {
        /// <summary>
        /// 一直为开
        /// </summary>
        AlwaysOn,
        /// <summary>
        /// X 的信号控制
        /// </summary>
        X,
        /// <summary>
        /// Y 的信号控制
        /// </summary>
        Y,
        /// <summary>
        /// M 的信号控制
        /// </summary>
        M,
    }
    /// <summary>
    /// 输入中断的边沿选择
    /// </summary>
    public enum Enum_DVITInterruption
    {
        #region 栈式寄存器的前八位触发

        /// <summary>
        /// 指定输入X000 上升沿中断
        /// </summary>
        K0_X0RisingEdge = 0,
        /// <summary>
        /// 指定输入X000 下降沿中断
        /// </summary>
        K1_X0FallingEdge = 1,
        /// <summary>
        /// 指定输入X000 两边沿中断
        /// </summary>
        K2_X0Edge = 2,
        /// <summary>
        /// 指定输入X001 上升沿中断
        /// </summary>
        K3_X1RisingEdge = 3,
        /// <summary>
        /// 指定输入X001 下降沿中断
        /// </summary>
        K4_X1FallingEdge = 4,
        /// <summary>
        /// 指定输入X001 两边沿中断
        /// </summary>
        K5_X1Edge = 5,
        /// <summary>
        /// 指定输入X002 上升沿中断
        /// </summary>
        K8_X2RisingEdge = 8,
        /// <summary>
        /// 指定输入X002 下降沿中断
        /// </summary>
        K9_X2FallingEdge = 9,
        /// <summary>
        /// 指定输入X002 两边沿中断
        /// </summary>
        K10_X2Edge = 10,
        /// <summary>
        /// 指定输入X003 上升沿中断
        /// </summary>
        K11_X3RisingEdge = 11,
        /// <summary>
        /// 指定输入X003 下降沿中断
        /// </summary>
        K12_X3FallingEdge = 12,
        /// <summary>
        /// 指定输入X003 两边沿中断
        /// </summary>
        K13_X3Edge = 13,
        /// <summary>
        /// 指定输入X004 上升沿中断
        /// </summary>
        K14_X4RisingEdge = 14,
        /// <summary>
        /// 指定输入X004 下降沿中断
        /// </summary>
        K15_X4FallingEdge = 15,
        /// <summary>
        /// 指定输入X004 两边沿中断
        /// </summary>
        K16_X4Edge = 16,
        /// <summary>
        /// 指定输入X005 上升沿中断
        /// </summary>
        K17_X5RisingEdge = 17,
        /// <summary>
        /// 指定输入X005 下降沿中断
        /// </summary>
        K18_X5FallingEdge = 18,
        /// <summary>
        /// 指定输入X005 两边沿中断
        /// </summary>
        K19_X5Edge = 19,
        /// <summary>
        /// 指定输入X006 上升沿中断
        /// </summary>
        K20_X6RisingEdge = 20,
        /// <summary>
        /// 指定输入X006 下降沿中断
        /// </summary>
        K21_X6FallingEdge = 21,
        /// <summary>
        /// 指定输入X006 两边沿中断
        /// </summary>
        K22_X6Edge = 22,
        /// <summary>
        /// 指定输入X007 上升沿中断
        /// </summary>
        K23_X7RisingEdge = 23,
        /// <summary>
        /// 指定输入X007 下降沿中断
        /// </summary>
        K24_X7FallingEdge = 24,
        /// <summary>
        /// 指定输入X007 两边沿中断
        /// </summary>
        K25_X7Edge = 25,
        /// <summary>
        /// 指定输入X0_7 上升沿中断
        /// </summary>
        K26_X_RisingEdge = 26,
        /// <summary>
        /// 指定输入X0_7 下降沿中断
        /// </summary>
        K27_X_FallingEdge = 27,
        /// <summary>
        /// 指定输入X0_7 两边沿中断
        /// </summary>
        K28_X_Edge = 28,
        /// <summary>
        /// 指定输入Y0_7 上升沿中断
        /// </summary>
        K29_Y_RisingEdge = 29,
        /// <summary>
        /// 指定输入Y0_7 下降沿中断
        /// </summary>
        K30_Y_FallingEdge = 30,
        /// <summary>
        /// 指定输入Y0_7 两边沿中断
        /// </summary>
        K31_Y_Edge = 31,
        /// <summary>
        /// 指定输入M0_7 上升沿中断
        /// </summary>
        K32_M_RisingEdge = 32,
        /// <summary>
        /// 指定输入M0_7 下降沿中断
        /// </summary>
        K33_M_FallingEdge = 33,
        /// <summary>
        /// 指定输入M0_7 两边沿中断
        /// </summary>
        K34_M_Edge = 34,
        #endregion

        #region 通过继承实现的兼容

        /// <summary>
        /// 指定输入X010上升沿中断
        /// </summary>
        K18_X_RisingEdge_Old = 1018,
        /// <summary>
        /// 指定输入X010下降沿中断
        /// </summary>
        K19_X_FallingEdge_Old = 1019,
        /// <summary>
        /// 指定输入X010两边沿中断
        /// </summary>
        K20_X_Edge_Old = 1020,
        /// <summary>
        /// 指定输入Y010上升沿中断
        /// </summary>
        K21_Y_RisingEdge_Old = 1021,
        /// <summary>
        /// 指定输入Y010下降沿中断
        /// </summary>
        K22_Y_FallingEdge_Old = 1022,
        /// <summary>
        /// 指定输入Y010两边沿中断
        /// </summary>
        K23_Y_Edge_Old = 1023,
        /// <summary>
        /// 指定输入M010上升沿中断
        /// </summary>
        K24_M_RisingEdge_Old = 1024,
        /// <summary>
        /// 指定输入M010下降沿中断
        /// </summary>
        K25_M_FallingEdge_Old = 1025,
        /// <summary>
        /// 指定输入M010两边沿中断
        /// </summary>
        K26_M_Edge_Old = 1026,
        #endregion
        #region 输入断开（K1 与 X0..X7 断开）
        /// <summary>
        /// X0 断开
        /// </summary>
        K1_X0Off = 1100,
        /// <summary>
        /// X7 断开
        /// </summary>
        K1_X7Off = 1107,
        #endregion
    }
    /// <summary>
    /// 输入中断
    /// </summary>
    public enum Enum_DVITInterruptionRegisterBase
    {
        /// <summary>
        /// X
        /// </summary>
        X,
        /// <summary>
        /// Y
        /// </summary>
        Y,
        /// <summary>
        /// M
        /// </summary>
        M,
    }
}
