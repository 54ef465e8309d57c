namespace Draverio.Common.Programs.Devices
{
    using Comm;
    using Compile;
    using Errors;
    using Ladders;
    using Mains.Monitor;
    using Params;
    using System;
    using Version = Draverio.Common.Version;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Values;
    
    /// <summary>
    /// 设备型号
    /// </summary>
    public enum Enum_Device:int
    {
        /// <summary>  
        ///(0x0101)
        /// </summary>
        FGs_16MR_A = 0x0101,
        
        /// <summary> 
        ///(0x0103)
        /// </summary>
        FGs_16MT_A = 0x0103,
        
        /// <summary> 
        ///(0x0001)
        /// </summary>
        FGs_32MR_A = 0x0001,
        
        /// <summary> 
        ///(0x0003)
        /// </summary>
        FGs_32MT_A = 0x0003,

        /// <summary> 
        ///(0x0500)
        /// </summary>
        FGs_48MR_A = 0x0500,
        
        /// <summary> 
        ///(0x0501)
        /// </summary>
        FGs_48MT_A = 0x0501,
        
        /// <summary> 
        ///(0x0201)
        /// </summary>
        FGs_64MR_A = 0x0201,
        
        /// <summary> 
        ///(0x0203)
        /// </summary>
        FGs_64MT_A = 0x0203,
        
        /// <summary> 
        ///(0x0204)
        /// </summary>
        FGm_64MT_A = 0x0204,
        
        /// <summary> 
        ///(0x0207)
        /// </summary>
        FGRB_C8X8T = 0x0207,
        
        /// <summary> 
        ///(0x0208)
        /// </summary>
        FGRS_C8X8T = 0x0208,
        
        /// <summary> 
        ///(0x0209)
        /// </summary>
        FGRB_C8X6R = 0x0209,
        
        /// <summary> 
        ///(0x020A)
        /// </summary>
        FGRE_C8X8T = 0x020A,
        
        /// <summary> 
        ///(0x020B)
        /// </summary>
        FGs_32MT_A_V1 = 0x020B,
        
        /// <summary> 
        ///(0x020C)
        /// </summary>
        FGRE_C8X8T_V2 = 0x020C,
        
        /// <summary> 
        ///(0x020D)
        /// </summary>
        FGRB_C8X8T_V1 = 0x020D,
        
        /// <summary> 
        ///(0x020E)
        /// </summary>
        FGRB_C8X6R_V1 = 0x020E,
        
        /// <summary> 
        ///(0x020F)
        /// </summary>
        FGRS_C8X8T_V1 = 0x020F,
        
        /// <summary> 
        ///(0x0300)
        /// </summary>
        FGs_16MT_A_V1 = 0x0300,
        
        /// <summary> 
        ///(0x0301)
        /// </summary>
        FGs_64MT_A_V1 = 0x0301,
        
        /// <summary> 
        ///(0x0302)
        /// </summary>
        FGs_64MR_A_V1 = 0x0302,
        
        /// <summary> 
        ///(0x0303)
        /// </summary>
        FGs_16MR_A_V1 = 0x0303,
        
        /// <summary> 
        ///(0x0304)
        /// </summary>
        FGs_32MR_A_V1 = 0x0304,
        
        /// <summary> 
        ///(0x0400)
        /// </summary>
        EA_GC043_16M = 0x0400,
        
        /// <summary> 
        ///(0x0401)
        /// </summary>
        EA_GC043_16MAI = 0x0401,
        
        /// <summary> 
        ///(0x0402)
        /// </summary>
        EA_GC043_16M4AI = 0x0402,
        
        /// <summary> 
        ///(0x0403)
        /// </summary>
        EA_GC050_32MAI = 0x0403,
        
        /// <summary> 
        ///(0x0404)
        /// </summary>
        EA_GC070_24M = 0x0404,
        
        /// <summary> 
        ///(0x0405)
        /// </summary>
        EA_GC070_24MAA = 0x0405,
        
        /// <summary> 
        ///(0x0410)
        /// </summary>
        EA_GC070_24MAI = 0x0410,
        
        /// <summary> 
        ///(0x0411)
        /// </summary>
        EA_GC070_32MAA = 0x0411,
    }
    
    /// <summary>
    /// 设备Gcc配置名称
    /// </summary>
    public enum Enum_DeviceCpuGccConfig
    {
        /// <summary>
        /// (0) Text
        /// </summary>
        Text = 0,

        /// <summary>
        /// (1) MemLd
        /// </summary>
        MemLd = 1,

        /// <summary>
        /// (2) LibLd
        /// </summary>
        LibLd = 2,

        /// <summary>
        /// (3) SectionLd
        /// </summary>
        SectionLd = 3,

        /// <summary>
        /// (4) ProvideLd
        /// </summary>
        ProvideLd = 4,

        /// <summary>
        /// (5) LibraryDirectoryRedirect
        /// </summary>
        LibraryDirectoryRedirect = 5,

        /// <summary>
        /// (6) Library
        /// </summary>
        Library = 6,

        /// <summary>
        /// (7) LibraryOfflineOnly
        /// </summary>
        LibraryOfflineOnly = 7,

        /// <summary>
        /// (8) DeviceLibrary
        /// </summary>
        DeviceLibrary = 8,

        /// <summary>
        /// (9) Input.c
        /// </summary>
        InputC = 9,

        /// <summary>
        /// (10) Input.o
        /// </summary>
        InputO = 10,

        /// <summary>
        /// (11) Output.o
        /// </summary>
        OutputO = 11,

        /// <summary>
        /// (12) Output.dep
        /// </summary>
        OutputDep = 12,

        /// <summary>
        /// (13) Output.elf
        /// </summary>
        OutputElf = 13,

        /// <summary>
        /// (14) Output.map
        /// </summary>
        OutputMap = 14,

        /// <summary>
        /// (15) Output.so
        /// </summary>
        OutputSo = 15,

        /// <summary>
        /// (16) Output.bin
        /// </summary>
        OutputBin = 16,

        /// <summary>
        /// (17) CompilerDir
        /// </summary>
        ICompilerDir = 17,

        /// <summary>
        /// (18) SystemCompilerDir
        /// </summary>
        ISystemCompilerDir = 18,

        /// <summary>
        /// (19) DownGDir
        /// </summary>
        DownGDir = 19,
        LINKERSCRIPT_L = 20,
        LINKERSCRIPT_M = 21,
        LINKERSCRIPT_S = 22,
        /// <summary>
        /// (23) to (25) mark where a final tool task takes the user's libraries and code objects.
        /// </summary>
        USER_SOURCE_LIB = 23,
        USER_DOWN_LIB = 24,
        USER_SOURCE_CODE = 25,
    }
    
    /// <summary>
    /// 设备Cpu操作系统
    /// </summary>
    public enum Enum_DeviceCpuPlatform
    {
        /// <summary>
        /// (0) Arm
        /// </summary>
        Arm = 0,

        /// <summary>
        /// (1) Linux
        /// </summary>
        Linux = 1,
    }
    
    /// <summary>
    /// 设备系列
    /// </summary>
    [Flags]
    public enum Enum_DeviceSeries:int
    {
        /// <summary>
        /// 初始值
        /// </summary>
        None = 0,
        
        /// <summary>
        /// PLC基础类型
        /// </summary>
        PLC_Base = 1 << 0,

        /// <summary>
        /// PLC迷你类型
        /// </summary>
        PLC_Mini = 1 << 1,

        /// <summary>
        /// PLC_STM32
        /// </summary>
        PLC_STM32 = 1 << 2,

        /// <summary>
        /// PLC_RT1061
        /// </summary>
        PLC_RT1061 = 1 << 3,

        /// <summary>
        /// 多脉冲输出
        /// </summary>
        PLC_MultiPulse = 1 << 4,
        
        /// <summary>
        /// 高速处理计数器
        /// </summary>
        PLC_HPM = 1 << 5,
        
        /// <summary>
        /// PLC系列
        /// </summary>
        PLC = 0x3F,
        
        /// <summary>
        /// 智能模块通用类
        /// </summary>
        AIO = 1 << 12,

        /// <summary>
        /// 智能模块GT类
        /// </summary>
        AIO_GT = 1 << 13,
        
        /// <summary>
        /// 运动控制模块
        /// </summary>
        MC = 1 << 16,
        
        /// <summary>
        /// 总线模块
        /// </summary>
        PLC_Bus = 1 << 17,
        GT2 = 1 << 14,
        MT2 = 1 << 15,
        Q = 1 << 18,
        /// <summary>
        /// CLK100 LM00 series, which takes no expansion modules.
        /// </summary>
        CLK100_LM00 = 1 << 19,
        /// <summary>
        /// Esu series, whose high-speed inputs map to X at their own position (021 MappedPortDialog)
        /// </summary>
        Esu = 1 << 20,
    }

    /// <summary>
    /// 设备Holding表目类型
    /// </summary>
    public enum Enum_IDeviceHoldingItem
    {
        /// <summary>
        /// (0) 普通
        /// </summary>
        Normal = 0,

        /// <summary>
        /// (1) 扩展
        /// </summary>
        Extension = 1,

        /// <summary>
        /// (2) CV200
        /// </summary>
        CV200 = 2,

        /// <summary>
        /// (3) CV235
        /// </summary>
        CV235 = 3,
    }

    /// <summary>
    /// 设备区域配置项类型
    /// </summary>
    public enum Enum_IDeviceRegisterRangeItem
    {
        /// <summary>
        /// (0) 普通
        /// </summary>
        Normal = 0,

        /// <summary>
        /// (1) 扩展
        /// </summary>
        Extension = 1,
    }
    
    /// <summary>
    /// 设备
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// 是否当前使用型号
        /// </summary>
        bool IsUsed { get; }

        #region 基础型信息数据

        /// <summary>
        /// 设备系列
        /// </summary>
        IDeviceSeries Series { get; }

        /// <summary>
        /// 父系
        /// </summary>
        IDevice Parent { get; }

        /// <summary>
        /// 子系
        /// </summary>
        IEnumerable<IDevice> Children { get; }

        /// <summary>
        /// 数据类型
        /// </summary>
        IEnumerable<IValBaseType> Vals { get; }

        /// <summary>
        /// 寄存器区域配置信息
        /// </summary>
        IEnumerable<IDeviceRegisterRangeItem> Ranges { get; }

        /// <summary>
        /// 中断源集合
        /// </summary>
        IEnumerable<IDeviceInterruption> Interruptions { get; }

        /// <summary>
        /// COM信息
        /// </summary>
        IEnumerable<IDeviceCOMInfo> COMInfos { get; }

        /// <summary>
        /// 联网信息
        /// </summary>
        IDeviceNETInfo NETInfo { get; }

        /// <summary>
        /// 模拟输入信息
        /// </summary>
        IList<IAnaInTemplate> AnaIns { get; }

        /// <summary>
        /// 模拟输出信息
        /// </summary>
        IList<IAnaOutTemplate> AnaOuts { get; }

        /// <summary>
        /// 用于接受外来数据和记录状态的配置表
        /// </summary>
        IDeviceHolding Holding { get; }

        /// <summary>
        /// CPU型号配置
        /// </summary>
        IDeviceCpu Cpu { get; }

        /// <summary>
        /// 属性
        /// </summary>
        MPropertiesCollection Properties { get; }

        /// <summary>
        /// 时变补偿能力
        /// </summary>
        IDeviceTECAMAbility TECAMAbility { get; }

        /// <summary>
        /// 单元扩展类型限制
        /// </summary>
        IDeviceModuleList ModuleLimitation { get; set; }
        
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }
        
        /// <summary>
        /// 显示名称
        /// </summary>
        string ShowName { get; set; }
        
        /// <summary>
        /// CPP代码中的识别标识码
        /// </summary>
        int IdentifyCode { get; }
        
        /// <summary>
        /// 脉冲输出数量
        /// </summary>
        int PulseCount { get; set; }
        
        /// <summary>
        /// 滤波数量
        /// </summary>
        int FilterCount { get; set; }
        
        /// <summary>
        /// USB传输数据包长度
        /// </summary>
        int UsbPackSize { get; }
        
        /// <summary>
        /// Bin文件最大长度
        /// </summary>
        int BinMaxSize { get; }
        
        /// <summary>
        /// C语言堆栈最大限制
        /// </summary>
        int CStackLimit { get; }

        /// <summary>
        /// 是否是多脉冲识别设备
        /// </summary>
        bool IsMultiPulse { get; }

        /// <summary>
        /// 是否是迷你型设备
        /// </summary>
        bool IsMini { get; }

        /// <summary>
        /// 是否是RT1061设备
        /// </summary>
        bool IsRT1061 { get; }

        /// <summary>
        /// 是否是高速处理计数器型设备
        /// </summary>
        bool IsHPM { get; }

        /// <summary>
        /// 是否是运动控制模块
        /// </summary>
        bool IsMC { get; }

        /// <summary>
        /// 是否支持Puls模块
        /// </summary>
        bool IsSupportPlsBlock { get; }

        /// <summary>
        /// 特殊寄存器前缀符号
        /// </summary>
        string SpecialRegistersSymbol { get; }
        
        /// <summary>
        /// 停用扩展功能块设备
        /// </summary>
        bool DisableExpansionModule { get; }

        /// <summary>
        /// 连接CAN模块
        /// </summary>
        bool AttachCANModule { get; }

        /// <summary>
        /// CAN单元
        /// </summary>
        bool CANModule { get; }

        /// <summary>
        /// CAN虚拟扩展模块配置文件
        /// </summary>
        string CANModuleConfigFile { get; }

        /// <summary>
        /// HMI虚拟扩展模块配置文件
        /// </summary>
        string HMIModule { get; }

        /// <summary>
        /// 允许使用插件
        /// </summary>
        bool AllowPlugins { get; }

        /// <summary>
        /// 插件数量
        /// </summary>
        int PluginCapacity { get; }

        /// <summary>
        /// CAN扩展模块类型
        /// </summary>
        Enum_IExModUnitType CANModuleType { get; }

        /// <summary>
        /// 数据限位
        /// </summary>
        IList<IValLimit> ValueLimits { get; }

        #endregion

        /// <summary>
        /// 获取寄存器外部可读部分
        /// </summary>
        /// <param name="issimu">是否是模拟器环境</param>
        /// <returns></returns>
        string[] GetRegisterExterns(bool issimu);

        /// <summary>
        /// 小IAP版本
        /// </summary>
        Version MinorIapVersion { get; }

        /// <summary>
        /// 大IAP版本
        /// </summary>
        Version MajorIapVersion { get; }

        /// <summary>
        /// 强制使用
        /// </summary>
        bool ForceUse { get; }

        /// <summary>
        /// 能否下载
        /// </summary>
        /// <returns></returns>
        bool CanDownload(IPlcInfo plcinfo);

        /// <summary>
        /// 能否带子
        /// </summary>
        /// <returns></returns>
        bool CanBitBelt();

        /// <summary>
        /// 使用额外的库
        /// </summary>
        bool IsUseExtraLibrary { get; }

        /// <summary>
        /// 是XHSC
        /// </summary>
        bool IsXHSC { get; }
    }

    /// <summary>
    /// 设备COM信息
    /// </summary>
    public interface IDeviceCOMInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// COM序号(从1开始)
        /// </summary>
        int ComIndex { get; set; }

        /// <summary>
        /// RS编号
        /// </summary>
        Enum_RS RS { get; set; }

        /// <summary>
        /// 保存站号到ComMonitorStation
        /// </summary>
        bool UseStationInMonitor { get; set; }

        /// <summary>
        /// 属性集合
        /// </summary>
        IDictionary<string, string> Properties { get; }
    }
    
    /// <summary>
    /// 型号切换顾问
    /// </summary>
    public interface IDeviceChangeCounselor
    {
        /// <summary>
        /// 判断切换型号事件
        /// </summary>
        /// <param name="old_device">旧型号</param>
        /// <param name="new_device">新型号</param>
        /// <returns></returns>
        IEnumerable<string> HappensWhileChange(IDevice old_device, IDevice new_device);

        /// <summary>
        /// 切换后执行事件
        /// </summary>
        /// <param name="old_device">旧型号</param>
        /// <param name="new_device">新型号</param>
        void ExecuteAfterChanged(IDevice old_device, IDevice new_device);
    }
    
    /// <summary>
    /// 设备:CPU
    /// </summary>
    public interface IDeviceCpu
    {
        /// <summary>
        /// CPU名称
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// CPU操作系统
        /// </summary>
        Enum_DeviceCpuPlatform Platform { get; }
        
        /// <summary>
        /// 属性
        /// </summary>
        MPropertiesCollection Properties { get; }
        
        /// <summary>
        /// 编译器GCC设置
        /// </summary>
        IEnumerable<IDeviceCpuGccConfig> LadderConfigs { get; }

        /// <summary>
        /// 链接器LD设置
        /// </summary>
        IEnumerable<IDeviceCpuGccConfig> FinalConfigs { get; }

        /// <summary>
        /// 连接用库文件
        /// </summary>
        string DownlibOFile { get; set; }

        #region 串口下载
        
        /// <summary>
        /// 串口插上转换线时可以使用标准程序下载
        /// </summary>
        bool Tranditional { get; }

        /// <summary>
        /// 是否可以直接下载
        /// </summary>
        bool CanDAInTranditional { get; }

        /// <summary>
        /// 是否开启直接串口下载
        /// </summary>
        bool DAInTranditional { get; set; }

        /// <summary>
        /// 支持Online工作模式
        /// </summary>
        bool OnlineDownloadInTranditional { get; }

        #endregion
        
        /// <summary>
        /// 小Iap版本
        /// </summary>
        Version MinorIapVersion { get; }

        /// <summary>
        /// 大Iap版本
        /// </summary>
        Version MajorIapVersion { get; }

        /// <summary>
        /// 小UpApp版本
        /// </summary>
        Version MinorUpAppVersion { get; }

        /// <summary>
        /// 大UpApp版本
        /// </summary>
        Version MajorUpAppVersion { get; }

        /// <summary>
        /// 应用版本
        /// </summary>
        Version AppVersion { get; }

        /// <summary>
        /// 梯形图GCC
        /// </summary>
        string LadderGcc { get; }

        /// <summary>
        /// 链接LD
        /// </summary>
        string FinalLinker { get; }

        /// <summary>
        /// 帮助完成最后的任务
        /// </summary>
        IEnumerable<IDeviceFinalTask> FinalTasks { get; }
        
        /// <summary>
        /// 获取编译时源码
        /// </summary>
        /// <param name="target">目标</param>
        /// <returns></returns>
        ISourceCode GetSourceCode(string target);
        
        /// <summary>
        /// 获取说明标签
        /// </summary>
        /// <param name="e">功能块类型</param>
        /// <returns></returns>
        IInstRedist GetInstRedist(Enum_ILadUnitType e);
    }

    /// <summary>
    /// 设备Cpu的Gcc配置数据
    /// </summary>
    public interface IDeviceCpuGccConfig
    {
        /// <summary>
        /// 设备Cpu的Gcc配置名称
        /// </summary>
        Enum_DeviceCpuGccConfig E { get; }

        /// <summary>
        /// 数据
        /// </summary>
        string Text { get; }

        /// <summary>
        /// 传入Gcc调用参数到task
        /// </summary>
        /// <param name="task">调用任务</param>
        /// <param name="online">online</param>
        void Apply(IGccTask task, bool online);

        /// <summary>
        /// 传入Gcc调用参数到task(终链接使用的参数)
        /// </summary>
        /// <param name="task">调用任务</param>
        /// <param name="finaltask">关联帮助任务</param>
        /// <param name="online">online</param>
        void Apply(IGccTask task, IDeviceFinalTask finaltask, bool online);
    }

    /// <summary>
    /// 帮助完成最后的任务
    /// </summary>
    public interface IDeviceFinalTask
    {
        /// <summary>
        /// 处理工具应用
        /// </summary>
        string Tool { get; }

        /// <summary>
        /// 配置数据
        /// </summary>
        IEnumerable<IDeviceCpuGccConfig> Configs { get; }
    }

    /// <summary>
    /// 设备Holding配置表数据
    /// </summary>
    public interface IDeviceHolding
    {
        /// <summary>
        /// 底层项目集合
        /// </summary>
        IEnumerable<IDeviceHoldingItem> Items { get; }
    }

    /// <summary>
    /// Holding配置项
    /// </summary>
    public interface IDeviceHoldingItem
    {
        /// <summary>
        /// 设备Holding表目类型
        /// </summary>
        Enum_IDeviceHoldingItem E { get; }

        /// <summary>
        /// 数据类型
        /// </summary>
        IValBaseType Core { get; }

        /// <summary>
        /// 开始编号
        /// </summary>
        int Start { get; set; }

        /// <summary>
        /// 计数
        /// </summary>
        int Count { get; set; }

        /// <summary>
        /// 容量
        /// </summary>
        int Capacity { get; set; }

        /// <summary>
        /// 结束编号
        /// </summary>
        int End { get; }
    }
    
    /// <summary>
    /// 中断源描述
    /// </summary>
    public interface IDeviceInterruption
    {
        /// <summary>
        /// 编号
        /// </summary>
        int ID { get; }
    }

    /// <summary>
    /// 用于IDevice的ModuleLimitation定性扩展类型限制
    /// </summary>
    public interface IDeviceModuleList
    {
        /// <summary>
        /// 安装于该设备之上
        /// </summary>
        IDevice Device { get; }

        /// <summary>
        /// 扩展类型
        /// </summary>
        IList<IExModUnitType> ModuleTypes { get; }
    }
    
    /// <summary>
    /// 寄存器区域配置项基底
    /// </summary>
    public interface IDeviceRegisterRangeItem
    {
        /// <summary>
        /// 设备区域配置项类型
        /// </summary>
        Enum_IDeviceRegisterRangeItem E { get; }

        /// <summary>
        /// 数据类型
        /// </summary>
        IValBaseType Bas { get; }

        /// <summary>
        /// 寄存器名称
        /// </summary>
        string Register { get; }

        /// <summary>
        /// 最小偏移名称
        /// </summary>
        string MininumOffset { get; }

        /// <summary>
        /// 最大偏移名称
        /// </summary>
        string MaxinumOffset { get; }
    }

    /// <summary>
    /// 设备系列
    /// </summary>
    public interface IDeviceSeries
    {
        /// <summary>
        /// 类型
        /// </summary>
        Enum_DeviceSeries E { get; }

        /// <summary>
        /// 设备
        /// </summary>
        IEnumerable<IDevice> Devices { get; }
    }

    /// <summary>
    /// 时变补偿能力
    /// </summary>
    public interface IDeviceTECAMAbility
    {
        /// <summary>
        /// 扩展单元X索引起点-CV0
        /// </summary>
        int XPosIndex_CV0 { get; }

        /// <summary>
        /// 扩展单元X索引起点-CV1
        /// </summary>
        int XPosIndex_CV1 { get; }

        /// <summary>
        /// 固定信号列表
        /// </summary>
        IList<string> FixSignalList { get; }
    }
    
    /// <summary>
    /// 功能块说明
    /// </summary>
    public interface IInstRedist
    {
        /// <summary>
        /// 梯形图系列功能块类型
        /// </summary>
        Enum_ILadUnitType E { get; }

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        string[] GetAttribute(int id);
    }
    
    /// <summary>
    /// 编译时源码
    /// </summary>
    public interface ISourceCode
    {
        /// <summary>
        /// 数据目标
        /// </summary>
        string Target { get; }

        /// <summary>
        /// 源码内容
        /// </summary>
        List<string> Content { get; }
    }

}
