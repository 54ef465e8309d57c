namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
    /// <summary>
    /// PID 的读写寄存器
    /// </summary>
    public enum Enum_PIDAccessable
    {
        /// <summary>
        /// 输入寄存器
        /// </summary>
        Input,
        /// <summary>
        /// 输出寄存器
        /// </summary>
        Output,
        /// <summary>
        /// 输入和输出寄存器
        /// </summary>
        InputAndOutput
    }
    /// <summary>
    /// PID 的运行模式
    /// </summary>
    public enum Enum_PIDMode
    {
        /// <summary>
        /// 手动模式
        /// </summary>
        Handle = 0
    }
    /// <summary>
    /// PID 指令的参数
    /// </summary>
    public enum Enum_PIDParameter
    {
        /// <summary>
        /// 比例意义的参数
        /// </summary>
        KP,
        /// <summary>
        /// 积分时间
        /// </summary>
        TI,
        /// <summary>
        /// 采样时间
        /// </summary>
        TS,
        /// <summary>
        /// 输出死区
        /// </summary>
        DeadZone,
        /// <summary>
        /// 采样时间
        /// </summary>
        SampleTime,
        /// <summary>
        /// 误差最小值
        /// </summary>
        Mininum,
        /// <summary>
        /// 误差最大值
        /// </summary>
        Maxinum,
        /// <summary>
        /// 动作方向
        /// </summary>
        Direction,
        /// <summary>
        /// 自整定过程
        /// </summary>
        SelfAdjust,
        /// <summary>
        /// 自整定采样个数
        /// </summary>
        SampleNumber,
        /// <summary>
        /// 输出幅度
        /// </summary>
        OutputVolume
    }
    /// <summary>
    /// PID 指令用滤波器处理的数值类型
    /// </summary>
    public enum Enum_PIDRange
    {
        /// <summary>
        /// [0, 1]
        /// </summary>
        Float,
        /// <summary>
        /// [0, 1]
        /// </summary>
        From0to1,
        /// <summary>
        /// [0, 2]
        /// </summary>
        From0to2,
        /// <summary>
        /// [0, 0xffff]
        /// </summary>
        Word,
        /// <summary>
        /// [0, 0xffffffff]
        /// </summary>
        DWord,
    }
}
