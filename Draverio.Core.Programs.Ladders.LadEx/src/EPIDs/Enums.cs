namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    /// <summary>
    /// 自窜连调知识
    /// </summary>
    public enum Enum_EPIDAdjustStatus
    {
        /// <summary>
        /// 无状态
        /// </summary>
        None,
        /// <summary>
        /// 连调中
        /// </summary>
        Suitilize
    }
    /// <summary>
    /// EPID 数据寄存器
    /// </summary>
    public enum Enum_EPIDArg
    {
        /// <summary>
        /// PID 采样时间
        /// </summary>
        TS,
        /// <summary>
        /// PID 放大倍数
        /// </summary>
        KP,
        /// <summary>
        /// PID 积分时间常数
        /// </summary>
        TI,
        /// <summary>
        /// 积分大小
        /// </summary>
        CI,
        /// <summary>
        /// PID 微分时间常数
        /// </summary>
        TD,
        /// <summary>
        /// PID 微分增益
        /// </summary>
        CD,
        /// <summary>
        /// PID 输出死区
        /// </summary>
        DZ,
        /// <summary>
        /// PID 当前值
        /// </summary>
        V1,
        /// <summary>
        /// PID 设定值
        /// </summary>
        V0,
        /// <summary>
        /// PID 系统参数
        /// </summary>
        PIDConfig,
        /// <summary>
        /// PID 输出值
        /// </summary>
        CalcVolume,
        /// <summary>
        /// PID 范围
        /// </summary>
        CalcRange,
        /// <summary>
        /// PID 错误代码
        /// </summary>
        ErrorCode,
        /// <summary>
        /// PID 动作方向
        /// </summary>
        PIDMode,
        /// <summary>
        /// 调整状态
        /// </summary>
        AdjustStatus,
        /// <summary>
        /// These members keep their position in the sequence; inserting or removing one shifts the
        /// implicit value of every later member.
        /// </summary>
        CD_Uncompleted,
        Total,
        PIDCalcMode,
        /// <summary>
        /// Res0 and Res1 hold reserved positions so the members after them keep their implicit
        /// values.
        /// </summary>
        Res0,
        SeSt,
        SeNp,
        /// <summary>
        /// 比例项目
        /// </summary>
        Prop,
        /// <summary>
        /// 积分项目
        /// </summary>
        Integ,
        /// <summary>
        /// 微分项目
        /// </summary>
        Deriv,
        /// <summary>
        /// Last member; new entries appended after it leave all earlier values unchanged.
        /// </summary>
        Res1,
    }
    /// <summary>
    /// PID 计算方式
    /// </summary>
    public enum Enum_EPIDCalcMode
    {
        /// <summary>
        /// 位置式 PID
        /// </summary>
        PositionPID = 0x00,
        /// <summary>
        /// 增量式 PID
        /// </summary>
        IncreasePID = 0x01,
    }
    /// <summary>
    /// EPID 控制方式
    /// </summary>
    public enum Enum_EPIDControlMode
    {
        /// <summary>
        /// PID 控制
        /// </summary>
        PID,
        /// <summary>
        /// PI 控制
        /// </summary>
        PI,
        /// <summary>
        /// P 控制
        /// </summary>
        P,
    }
    /// <summary>
    /// EPID 控制方向
    /// </summary>
    public enum Enum_EPIDDirection
    {
        /// <summary>
        /// 负动作
        /// </summary>
        Negative = 0,
        /// <summary>
        /// 正动作
        /// </summary>
        Positive = 1,
    }
    /// <summary>
    /// PID 指令控制方式
    /// </summary>
    public enum Enum_EPIDMode
    {
        /// <summary>
        /// 自定义调整
        /// </summary>
        Custom = 0,
        /// <summary>
        /// 手动调整
        /// </summary>
        Handle = 1,
        /// <summary>
        /// 自动调整
        /// </summary>
        Suitilize = 2,
    }
    /// <summary>
    /// EPID 输出寄存器类型
    /// </summary>
    public enum Enum_EPIDOutputType
    {
        /// <summary>
        /// Y 输出寄存器
        /// </summary>
        Y,
        /// <summary>
        /// M 输出寄存器
        /// </summary>
        M,
        /// <summary>
        /// D 输出寄存器
        /// </summary>
        D,
    }
    /// <summary>
    /// EPID 编辑面板的自动化功能。
    /// </summary>
    public enum Enum_EPIDPage
    {
        /// <summary>
        /// 变量
        /// </summary>
        Home,
        /// <summary>
        /// 成品
        /// </summary>
        Finish,
        /// <summary>
        /// 自动调节回路
        /// </summary>
        Loop,
        /// <summary>
        /// 自动调节参数
        /// </summary>
        Argument,
        /// <summary>
        /// Implicit value 4, between Argument and SelfAdjust; moving it renumbers SelfAdjust and
        /// MemoryAttribute.
        /// </summary>
        FuzzyPID,
        /// <summary>
        /// 自动调节设置
        /// </summary>
        SelfAdjust,
        /// <summary>
        /// 数据寄存器
        /// </summary>
        MemoryAttribute,
    }
    /// <summary>
    /// 动作系数的调试方式
    /// </summary>
    public enum Enum_EPIDStability
    {
        /// <summary>
        /// 自动
        /// </summary>
        Auto,
        /// <summary>
        /// 手动
        /// </summary>
        User,
    }
}
