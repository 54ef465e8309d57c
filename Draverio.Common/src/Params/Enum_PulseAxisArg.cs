namespace Draverio.Common.Params
{
    /// <summary>
    /// Define arguments which related to Axis
    /// </summary>
    public enum Enum_PulseAxisArg
    {
        /// <summary>
        /// 脉冲方向极性
        /// </summary>
        DirectionPole = 1,

        /// <summary>
        /// 是否启用控制卡自身软极限
        /// </summary>
        IsUsedSoftLimit = 257,

        /// <summary>
        /// 软极限无效时的轴停止方式
        /// </summary>
        UtimateSignalStopMode = 513,

        /// <summary>
        /// 脉冲量单位
        /// </summary>
        PulseUnit = 1027,

        /// <summary>
        /// 原点信号有效极性
        /// </summary>
        OriginSignalPole = 131073,

        /// <summary>
        /// 是否启用正限位信号
        /// </summary>
        IsUsePositiveUtimateSignal = 131329,

        /// <summary>
        /// 正限位信号有效极性
        /// </summary>
        PositiveUtimateSignalPole = 131585,

        /// <summary>
        /// 是否使用负限位信号
        /// </summary>
        IsUseNegativeUtimateSignal = 131841,

        /// <summary>
        /// 负限位信号有效极性
        /// </summary>
        NegativeUtimateSignalPole = 132097,

        /// <summary>
        /// 是否使用Z相信号
        /// </summary>
        IsUseZPhaseSignal = 132353,

        /// <summary>
        /// Z相信号有效极性
        /// </summary>
        ZPhaseSignalPole = 132609,

        /// <summary>
        /// 机械回零默认方向
        /// </summary>
        MachineReturnDefaultDirection = 132865,

        /// <summary>
        /// 使用方式
        /// </summary>
        ReturnMode = 133122,

        /// <summary>
        /// 方向管脚配置
        /// </summary>
        DirectionPin = 655360,

        /// <summary>
        /// 脉冲方向延时
        /// </summary>
        PulseDirectionDelay = 786432,

        /// <summary>
        /// 每圈脉冲数
        /// </summary>
        PulsePerCircle = 917504,

        /// <summary>
        /// 每圈距离
        /// </summary>
        DistancePerCircle = 1048576,

        /// <summary>
        /// 正向软限位量
        /// </summary>
        PositiveSoftLimitVolume = 1179648,

        /// <summary>
        /// 负向软限位量
        /// </summary>
        NegativeSoftLimitVolume = 1310720,

        /// <summary>
        /// 软限位减速停止时间
        /// </summary>
        SoftLimitSlowlyStopTime = 1441792,

        /// <summary>
        /// 中断指令屏蔽方式
        /// </summary>
        InstructionDisableMode = 1572864,

        /// <summary>
        /// 中断时减速停止时间
        /// </summary>
        InstructionDisableSlowlyTime = 1703936,

        /// <summary>
        /// 正向传动间隙量
        /// </summary>
        GearSpanPositiveFix = 1835008,

        /// <summary>
        /// 负向传动间隙量
        /// </summary>
        GearSpanNegativeFix = 1966080,

        /// <summary>
        /// 原点信号管脚配置
        /// </summary>
        OriginSignalPinConfig = 2097152,

        /// <summary>
        /// 正限位信号管脚配置
        /// </summary>
        PositiveUtimateSignalPinConfig = 2228224,

        /// <summary>
        /// 负限位信号管脚配置
        /// </summary>
        NegativeUtimateSignalPinConfig = 2359296,

        /// <summary>
        /// Z相信号确认次数
        /// </summary>
        ZPhaseSignalNumber = 2490368,

        /// <summary>
        /// clr信号管脚配置
        /// </summary>
        ClearCLRSignalPinConfig = 2621440,

        /// <summary>
        /// clr信号延时
        /// </summary>
        CLRSignalDelay = 2752512,

        /// <summary>
        /// 机械原点坐标
        /// </summary>
        MachineOriginLocation = 2883584,

        /// <summary>
        /// PWM配置
        /// </summary>
        PWMSConfig = 3014656

    }
}
