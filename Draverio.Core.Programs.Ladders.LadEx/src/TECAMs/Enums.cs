namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    /// <summary>
    /// TECAM 数据设置的模式
    /// </summary>
    public enum Enum_TECAMDataSet
    {
        /// <summary>
        /// 未选定旋转模式
        /// </summary>
        Empty,
        /// <summary>
        /// 自由旋转模式
        /// </summary>
        Free,
        /// <summary>
        /// 飞剖模式
        /// </summary>
        Fly,
        /// <summary>
        /// 跟踪模式
        /// </summary>
        Follow,
        /// <summary>
        /// 中间状态
        /// </summary>
        Middle,
        /// <summary>
        /// 输入时（新建的数据集尚未选定模式）
        /// </summary>
        Input = Empty,
    }
    /// <summary>
    /// 表格的编辑模式
    /// </summary>
    public enum Enum_TECAMEditStyle
    {
        /// <summary>
        /// 只读模式
        /// </summary>
        ReadOnly,
        /// <summary>
        /// 未开放编辑
        /// </summary>
        NotInitialize,
        /// <summary>
        /// 整数类型模式
        /// </summary>
        Int,
        /// <summary>
        /// 浮点数类型模式
        /// </summary>
        Float,
        /// <summary>
        /// 选择模式
        /// </summary>
        Selection,
    }
    /// <summary>
    /// TECAM 指令的寄存器使用
    /// </summary>
    public enum Enum_TECAMItem
    {
        /// <summary>
        /// 凸轮的当前表号，16进制
        /// </summary>
        D0_TableId,
        /// <summary>
        /// 错误状态
        /// </summary>
        D2_ErrorState,
        /// <summary>
        /// X 累计脉冲计数
        /// </summary>
        D4_XPulseCount,
        /// <summary>
        /// 凸轮的X坐标
        /// </summary>
        D6_XPhasePosition,
        /// <summary>
        /// Y 负反馈计数
        /// </summary>
        D8_YPulseCount,
        /// <summary>
        /// 凸轮的Y坐标
        /// </summary>
        D10_YPhasePosition,
        /// <summary>
        /// Y 的脉冲计数
        /// </summary>
        D12_YCurrentPulseCount,
        /// <summary>
        /// X的速度
        /// </summary>
        D14_XCurrentVelocity,
        /// <summary>
        /// X
        /// </summary>
        D16_XMaxinumVelocity,
        /// <summary>
        /// Y
        /// </summary>
        D18_YCurrentVelocity,
        /// <summary>
        /// Y
        /// </summary>
        D20_YSpecialFrequency,
        /// <summary>
        /// Y
        /// </summary>
        D22_YCurrentPulseValue,
        /// <summary>
        /// Y
        /// </summary>
        D24_YStageIndex,
        /// <summary>
        /// 一个周期的脉冲数总量
        /// </summary>
        D26_PeriodTotal,
        /// <summary>
        /// 凸轮修正数量
        /// </summary>
        D28_CorrectiveTotallyVolumn,
        /// <summary>
        /// X
        /// </summary>
        D48_XType,
        /// <summary>
        /// 位置指针
        /// </summary>
        D50_XPosIndex,
        /// <summary>
        /// 凸轮的所处阶段
        /// </summary>
        D72_FixSignal,
        /// <summary>
        /// 凸轮开始信号的量
        /// </summary>
        D74_CAMStartSignal,
        /// <summary>
        /// 凸轮开始信号的地址
        /// </summary>
        D76_CAMStartSignalAddress,
        /// <summary>
        /// 与凸轮修正次数相关
        /// </summary>
        D78_FixSignalInvokeNumber,
        /// <summary>
        /// 周期数
        /// </summary>
        D98_CAMExecutedPeriodNumber,
        /// <summary>
        /// 飞车的运行上限周期数
        /// </summary>
        D100_CAMFlyCarLimit,
        /// <summary>
        /// Values come only from declaration order, not from the D number in the name; here D102
        /// follows D100 as the next integer.
        /// </summary>
        D102_XAdjustPhasePosition,
        /// <summary>
        /// 类似上一个
        /// </summary>
        D104_XAdjustPhaseVelocity,
        /// <summary>
        /// The D and M numbers in names are register labels only; the enum's integer values are
        /// plain sequence numbers starting at 0.
        /// </summary>
        D106_ZeroSignalFix,
        /// <summary>
        /// 错误信号
        /// </summary>
        M0_Warning,
        /// <summary>
        /// 初始化信号
        /// </summary>
        M1_Initialize,
        /// <summary>
        /// 独立齿轮
        /// </summary>
        M2_XYGearClose,
        /// <summary>
        /// 周期末尾
        /// </summary>
        M3_PeriodEnd,
        /// <summary>
        /// 必须调相 ON，凸轮自动调相
        /// </summary>
        M4_PhaseAdjust,
        /// <summary>
        /// 停止模式 ON，步数设置停止
        /// </summary>
        M5_StopMode,
        /// <summary>
        /// 数据保持
        /// </summary>
        M6_DataHolding,
        /// <summary>
        /// 下一个周期
        /// </summary>
        M7_NextPeriod,
        /// <summary>
        /// 坐标修正信号
        /// </summary>
        M8_CorrectInitSignal,
        /// <summary>
        /// 是否清除错误
        /// </summary>
        M9_ClearError,
        /// <summary>
        /// Declared after the M entries, so its implicit value is larger than M9_ClearError's even
        /// though its D number sits among earlier D entries. Code that compares or iterates these
        /// values follows declaration order, not register order.
        /// </summary>
        D108_SampleScaleFactor,
        /// <summary>
        /// 速度
        /// </summary>
        D110_VelocityFixFactor,
        /// <summary>
        /// 速度
        /// </summary>
        D30_VelocityFixVolume,
        /// <summary>
        /// X
        /// </summary>
        D80_SearchXInput,
        /// <summary>
        /// Y
        /// </summary>
        D82_SearchYOutput,
        /// <summary>
        /// 如同整定信号位置
        /// </summary>
        D84_RectifySignalLoc,
        /// <summary>
        /// 正向高速
        /// </summary>
        M10_SearchSignal,
        /// <summary>
        /// 禁止反转
        /// </summary>
        M11_ProhibitReverse,
        /// <summary>
        /// 禁止
        /// </summary>
        M12_SearchListXAxisLocated,
        /// <summary>
        /// 预留
        /// </summary>
        D32_D46_Reserved,
        /// <summary>
        /// 预留
        /// </summary>
        D52_D70_Reserved,
        /// <summary>
        /// 预留
        /// </summary>
        D86_D96_Reserved,
        /// <summary>
        /// 预留
        /// </summary>
        D112_D126_Reserved,
        /// <summary>
        /// 预留
        /// </summary>
        M13_M31_Reserved,
        /// <summary>
        /// 凸轮起始编号（读写）
        /// </summary>
        CAMStartNumber_RW,
    }
}
