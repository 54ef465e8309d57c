namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 实时时钟格式 BCD码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_RTCFormat_BCD {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_RTCFormat_BCD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 实时时钟格式 十进制 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_RTCFormat_Dec {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_RTCFormat_Dec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 实时时钟 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_RTCSetting {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_RTCSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_S {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 服务器端口 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_ServerPort {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ServerPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站单次应答时限 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_SlaveHandleTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SlaveHandleTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站监听端口 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_SlavePort {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SlavePort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站号 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_SlaveStation {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SlaveStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始地址 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_StartAddress {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_StartAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 站号 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Station {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Station", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止位 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_StopBits {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_StopBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设备号 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_SubDevice {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SubDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 子网掩码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_SubNetMask {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SubNetMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模拟量配置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Analog {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Analog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯配置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Comm {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Comm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 固件选择 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Device {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 以太网参数 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Ethernet {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Ethernet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 扩展参数 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Expansion {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Expansion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输入滤波 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Filter {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 高速计数器 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_HighCounter {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_HighCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 掉电保持 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Holding {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Holding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IO与软元件关联 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_IORelink {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_IORelink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 其他 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Other {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 密码设置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Password {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 平面触点 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_PlaneContact {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_PlaneContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插件系统 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Plugins {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Plugins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲配置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Tab_Pulse {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Pulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 COM0 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TabItem_Com0 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 COM1 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TabItem_Com1 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 COM2 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TabItem_Com2 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 COM2/COM3 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TabItem_Com2_RT1061 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com2_RT1061", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 COM3 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TabItem_Com3_RT1061 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com3_RT1061", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 COM4 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TabItem_Com4_RT1061 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com4_RT1061", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 以太网 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TabItem_Net {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Net", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 USB All In One 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TabItem_Usb {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Usb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 TCP客户端 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TCPClient {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TCPClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 TCP主 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TCPIPMaster {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TCPIPMaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 TCP从 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TCPIPSlave {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TCPIPSlave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 TCP服务器 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_TCPServer {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TCPServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 超时时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Timeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 UDP客户端 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_UDPClient {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_UDPClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 UDP服务器 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_UDPServer {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_UDPServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 密码是1-8位数字&lt;br/&gt;密码错误将无法上传。&lt;br/&gt;如果忘记密码，请拷贝xml备份&lt;br/&gt;文件，并删除&lt;UploadPassword&gt;&lt;/UploadPassword&gt;及其间内容&lt;br/&gt;然后打开sucdr档案。&lt;br/&gt;此时的上传密码为666666 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_UploadPasswordHint {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_UploadPasswordHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用DNS域名 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_UseDNS {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_UseDNS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 看门狗时间(ms) 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_WatchDogTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_WatchDogTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 看门狗配置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_WDTSetting {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_WDTSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 方向 的本地化字符串。
        /// </summary>
        public static string PTOParamsView_Direction {
            get {
                return ResourceManager.GetString("PTOParamsView_Direction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结束频率 的本地化字符串。
        /// </summary>
        public static string PTOParamsView_FreqEnd {
            get {
                return ResourceManager.GetString("PTOParamsView_FreqEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始频率 的本地化字符串。
        /// </summary>
        public static string PTOParamsView_FreqStart {
            get {
                return ResourceManager.GetString("PTOParamsView_FreqStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负 的本地化字符串。
        /// </summary>
        public static string PTOParamsView_Negative {
            get {
                return ResourceManager.GetString("PTOParamsView_Negative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正 的本地化字符串。
        /// </summary>
        public static string PTOParamsView_Positive {
            get {
                return ResourceManager.GetString("PTOParamsView_Positive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴ID &lt;d&gt; 使用 的本地化字符串。
        /// </summary>
        public static string PulseAllocateId {
            get {
                return ResourceManager.GetString("PulseAllocateId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (0.01mm/每圈) 的本地化字符串。
        /// </summary>
        public static string PulseArg_0d01mm {
            get {
                return ResourceManager.GetString("PulseArg_0d01mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (0.1mm/每圈) 的本地化字符串。
        /// </summary>
        public static string PulseArg_0d1mm {
            get {
                return ResourceManager.GetString("PulseArg_0d1mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清除CLR信号引脚输出 的本地化字符串。
        /// </summary>
        public static string PulseArg_ClearCLRSignalPinConfig {
            get {
                return ResourceManager.GetString("PulseArg_ClearCLRSignalPinConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        public static string PulseArg_Close {
            get {
                return ResourceManager.GetString("PulseArg_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CLR信号延时 的本地化字符串。
        /// </summary>
        public static string PulseArg_CLRSignalDelay {
            get {
                return ResourceManager.GetString("PulseArg_CLRSignalDelay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 曲线选择 的本地化字符串。
        /// </summary>
        public static string PulseArg_CurveType {
            get {
                return ResourceManager.GetString("PulseArg_CurveType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 方向引脚 的本地化字符串。
        /// </summary>
        public static string PulseArg_DirectionPin {
            get {
                return ResourceManager.GetString("PulseArg_DirectionPin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 方向极性 的本地化字符串。
        /// </summary>
        public static string PulseArg_DirectionPole {
            get {
                return ResourceManager.GetString("PulseArg_DirectionPole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 每圈距离 的本地化字符串。
        /// </summary>
        public static string PulseArg_DistancePerCircle {
            get {
                return ResourceManager.GetString("PulseArg_DistancePerCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结束速度 的本地化字符串。
        /// </summary>
        public static string PulseArg_EndVelocity {
            get {
                return ResourceManager.GetString("PulseArg_EndVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负方向齿隙校正 的本地化字符串。
        /// </summary>
        public static string PulseArg_GearSpanNegativeFix {
            get {
                return ResourceManager.GetString("PulseArg_GearSpanNegativeFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正方向齿隙校正 的本地化字符串。
        /// </summary>
        public static string PulseArg_GearSpanPositiveFix {
            get {
                return ResourceManager.GetString("PulseArg_GearSpanPositiveFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指令禁止方式 的本地化字符串。
        /// </summary>
        public static string PulseArg_InstructionDisableMode {
            get {
                return ResourceManager.GetString("PulseArg_InstructionDisableMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指令禁止减速时间(ms) 的本地化字符串。
        /// </summary>
        public static string PulseArg_InstructionDisableSlowlyTime {
            get {
                return ResourceManager.GetString("PulseArg_InstructionDisableSlowlyTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加减速时间(ms) 的本地化字符串。
        /// </summary>
        public static string PulseArg_IntervalAcceTime {
            get {
                return ResourceManager.GetString("PulseArg_IntervalAcceTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用 的本地化字符串。
        /// </summary>
        public static string PulseArg_IsUsed {
            get {
                return ResourceManager.GetString("PulseArg_IsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启用软限位 的本地化字符串。
        /// </summary>
        public static string PulseArg_IsUsedSoftLimit {
            get {
                return ResourceManager.GetString("PulseArg_IsUsedSoftLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用负极限信号 的本地化字符串。
        /// </summary>
        public static string PulseArg_IsUseNegativeUtimateSignal {
            get {
                return ResourceManager.GetString("PulseArg_IsUseNegativeUtimateSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用正极限信号 的本地化字符串。
        /// </summary>
        public static string PulseArg_IsUsePositiveUtimateSignal {
            get {
                return ResourceManager.GetString("PulseArg_IsUsePositiveUtimateSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用Z相信号 的本地化字符串。
        /// </summary>
        public static string PulseArg_IsUseZPhaseSignal {
            get {
                return ResourceManager.GetString("PulseArg_IsUseZPhaseSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直线 的本地化字符串。
        /// </summary>
        public static string PulseArg_Line {
            get {
                return ResourceManager.GetString("PulseArg_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回机械原点时的反转偏移量 的本地化字符串。
        /// </summary>
        public static string PulseArg_MachineOriginLocation {
            get {
                return ResourceManager.GetString("PulseArg_MachineOriginLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回机械原点默认方向 的本地化字符串。
        /// </summary>
        public static string PulseArg_MachineReturnDefaultDirection {
            get {
                return ResourceManager.GetString("PulseArg_MachineReturnDefaultDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最大速度 的本地化字符串。
        /// </summary>
        public static string PulseArg_MaxinumVelocity {
            get {
                return ResourceManager.GetString("PulseArg_MaxinumVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (毫米) 的本地化字符串。
        /// </summary>
        public static string PulseArg_mm {
            get {
                return ResourceManager.GetString("PulseArg_mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 近点信号 的本地化字符串。
        /// </summary>
        public static string PulseArg_NearSignal {
            get {
                return ResourceManager.GetString("PulseArg_NearSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负方向 的本地化字符串。
        /// </summary>
        public static string PulseArg_NegativeDirection {
            get {
                return ResourceManager.GetString("PulseArg_NegativeDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负极性 的本地化字符串。
        /// </summary>
        public static string PulseArg_NegativePole {
            get {
                return ResourceManager.GetString("PulseArg_NegativePole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负软限位值（极限停止方式）(脉冲数) 的本地化字符串。
        /// </summary>
        public static string PulseArg_NegativeSoftLimitVolume {
            get {
                return ResourceManager.GetString("PulseArg_NegativeSoftLimitVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负极限信号引脚输出 的本地化字符串。
        /// </summary>
        public static string PulseArg_NegativeUtimateSignalPinConfig {
            get {
                return ResourceManager.GetString("PulseArg_NegativeUtimateSignalPinConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负极限信号极性 的本地化字符串。
        /// </summary>
        public static string PulseArg_NegativeUtimateSignalPole {
            get {
                return ResourceManager.GetString("PulseArg_NegativeUtimateSignalPole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不使用 的本地化字符串。
        /// </summary>
        public static string PulseArg_NotUsed {
            get {
                return ResourceManager.GetString("PulseArg_NotUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开 的本地化字符串。
        /// </summary>
        public static string PulseArg_Open {
            get {
                return ResourceManager.GetString("PulseArg_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原点信号上升沿 的本地化字符串。
        /// </summary>
        public static string PulseArg_OriginRisingEdge {
            get {
                return ResourceManager.GetString("PulseArg_OriginRisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原点信号引脚输出 的本地化字符串。
        /// </summary>
        public static string PulseArg_OriginSignalPinConfig {
            get {
                return ResourceManager.GetString("PulseArg_OriginSignalPinConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原点信号极性 的本地化字符串。
        /// </summary>
        public static string PulseArg_OriginSignalPole {
            get {
                return ResourceManager.GetString("PulseArg_OriginSignalPole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正方向 的本地化字符串。
        /// </summary>
        public static string PulseArg_PositiveDirection {
            get {
                return ResourceManager.GetString("PulseArg_PositiveDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正极性 的本地化字符串。
        /// </summary>
        public static string PulseArg_PositivePole {
            get {
                return ResourceManager.GetString("PulseArg_PositivePole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正软限位值（极限停止方式）(脉冲数) 的本地化字符串。
        /// </summary>
        public static string PulseArg_PositiveSoftLimitVolume {
            get {
                return ResourceManager.GetString("PulseArg_PositiveSoftLimitVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正极限信号引脚输出 的本地化字符串。
        /// </summary>
        public static string PulseArg_PositiveUtimateSignalPinConfig {
            get {
                return ResourceManager.GetString("PulseArg_PositiveUtimateSignalPinConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正极限信号极性 的本地化字符串。
        /// </summary>
        public static string PulseArg_PositiveUtimateSignalPole {
            get {
                return ResourceManager.GetString("PulseArg_PositiveUtimateSignalPole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲方向延时 的本地化字符串。
        /// </summary>
        public static string PulseArg_PulseDirectionDelay {
            get {
                return ResourceManager.GetString("PulseArg_PulseDirectionDelay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出量 的本地化字符串。
        /// </summary>
        public static string PulseArg_PulseNumber {
            get {
                return ResourceManager.GetString("PulseArg_PulseNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 每圈多少脉冲 的本地化字符串。
        /// </summary>
        public static string PulseArg_PulsePerCircle {
            get {
                return ResourceManager.GetString("PulseArg_PulsePerCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲单位(脉冲数) 的本地化字符串。
        /// </summary>
        public static string PulseArg_PulseUnit {
            get {
                return ResourceManager.GetString("PulseArg_PulseUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 修改PWMS引脚用于PWMC输出 的本地化字符串。
        /// </summary>
        public static string PulseArg_PWMSConfig {
            get {
                return ResourceManager.GetString("PulseArg_PWMSConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回归方式 的本地化字符串。
        /// </summary>
        public static string PulseArg_ReturnMode {
            get {
                return ResourceManager.GetString("PulseArg_ReturnMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 S曲线 的本地化字符串。
        /// </summary>
        public static string PulseArg_SCurve {
            get {
                return ResourceManager.GetString("PulseArg_SCurve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 立即停止 的本地化字符串。
        /// </summary>
        public static string PulseArg_SharplyStop {
            get {
                return ResourceManager.GetString("PulseArg_SharplyStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正弦曲线 的本地化字符串。
        /// </summary>
        public static string PulseArg_SinCurve {
            get {
                return ResourceManager.GetString("PulseArg_SinCurve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减速停止 的本地化字符串。
        /// </summary>
        public static string PulseArg_SlowlyStop {
            get {
                return ResourceManager.GetString("PulseArg_SlowlyStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减速停止后原点复位 的本地化字符串。
        /// </summary>
        public static string PulseArg_SlowlyStopNotThroughOrigin {
            get {
                return ResourceManager.GetString("PulseArg_SlowlyStopNotThroughOrigin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 软限位减速时间(ms) 的本地化字符串。
        /// </summary>
        public static string PulseArg_SoftLimitSlowlyStopTime {
            get {
                return ResourceManager.GetString("PulseArg_SoftLimitSlowlyStopTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动速度 的本地化字符串。
        /// </summary>
        public static string PulseArg_StartVelocity {
            get {
                return ResourceManager.GetString("PulseArg_StartVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (微米) 的本地化字符串。
        /// </summary>
        public static string PulseArg_um {
            get {
                return ResourceManager.GetString("PulseArg_um", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 极限信号停止方式 的本地化字符串。
        /// </summary>
        public static string PulseArg_UtimateSignalStopMode {
            get {
                return ResourceManager.GetString("PulseArg_UtimateSignalStopMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Z相信号个数 的本地化字符串。
        /// </summary>
        public static string PulseArg_ZPhaseSignalNumber {
            get {
                return ResourceManager.GetString("PulseArg_ZPhaseSignalNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Z相信号极性 的本地化字符串。
        /// </summary>
        public static string PulseArg_ZPhaseSignalPole {
            get {
                return ResourceManager.GetString("PulseArg_ZPhaseSignalPole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数 的本地化字符串。
        /// </summary>
        public static string PulseParams_Argument {
            get {
                return ResourceManager.GetString("PulseParams_Argument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用 的本地化字符串。
        /// </summary>
        public static string PulseParams_IsUsed {
            get {
                return ResourceManager.GetString("PulseParams_IsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 预设置 的本地化字符串。
        /// </summary>
        public static string PulseParams_SetValue {
            get {
                return ResourceManager.GetString("PulseParams_SetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 是否将检查出来的设备IP应用到项目中？ 的本地化字符串。
        /// </summary>
        public static string Quest_ApplyDetectedIP2Project {
            get {
                return ResourceManager.GetString("Quest_ApplyDetectedIP2Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 确定删除此EPID环么？如果删除后环中剩下1块或0块，该环也会被自动删除。 的本地化字符串。
        /// </summary>
        public static string Quest_DeleteEPIDLoop {
            get {
                return ResourceManager.GetString("Quest_DeleteEPIDLoop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上级META已开启，是否需要强制关闭上级META的通讯？ 的本地化字符串。
        /// </summary>
        public static string Quest_DownloadSuperiorActiveToClose {
            get {
                return ResourceManager.GetString("Quest_DownloadSuperiorActiveToClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入不属于这个工程的文件中包含的全局变量 的本地化字符串。
        /// </summary>
        public static string Quest_ImportExistedUDV {
            get {
                return ResourceManager.GetString("Quest_ImportExistedUDV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跳转至独立UDV视图？ 的本地化字符串。
        /// </summary>
        public static string Quest_IndependentUDV {
            get {
                return ResourceManager.GetString("Quest_IndependentUDV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重置为默认值 的本地化字符串。
        /// </summary>
        public static string Quest_ResetDefaultValue {
            get {
                return ResourceManager.GetString("Quest_ResetDefaultValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 确认要重置为出厂默认值吗？ 的本地化字符串。
        /// </summary>
        public static string Quest_ResetFactory {
            get {
                return ResourceManager.GetString("Quest_ResetFactory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 已经存在创建的备份，是否继续? 的本地化字符串。
        /// </summary>
        public static string Quest_RestoreBackupFile2Origin {
            get {
                return ResourceManager.GetString("Quest_RestoreBackupFile2Origin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 实时时钟出错 的本地化字符串。
        /// </summary>
        public static string REALTIME_CLOCK_ERROR {
            get {
                return ResourceManager.GetString("REALTIME_CLOCK_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最近打开文件夹列表为空。 的本地化字符串。
        /// </summary>
        public static string RecentFolder_EmptyToolTip {
            get {
                return ResourceManager.GetString("RecentFolder_EmptyToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 引用 的本地化字符串。
        /// </summary>
        public static string Reference {
            get {
                return ResourceManager.GetString("Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 至少要选择一个授权类型 的本地化字符串。
        /// </summary>
        public static string RemoteAuthorize_AtLeastOneAuthZ {
            get {
                return ResourceManager.GetString("RemoteAuthorize_AtLeastOneAuthZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 授权类型 &lt;{0}@{1}:{2}&gt; 已存在 的本地化字符串。
        /// </summary>
        public static string RemoteAuthorize_AuthZTypeExists {
            get {
                return ResourceManager.GetString("RemoteAuthorize_AuthZTypeExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不能覆盖源地址: {0} 的本地化字符串。
        /// </summary>
        public static string RemoteAuthorize_CannotOverwriteSource {
            get {
                return ResourceManager.GetString("RemoteAuthorize_CannotOverwriteSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择一个项目 的本地化字符串。
        /// </summary>
        public static string RemoteAuthorize_ProjectEmpty {
            get {
                return ResourceManager.GetString("RemoteAuthorize_ProjectEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原项目 的本地化字符串。
        /// </summary>
        public static string RemoteAuthorizeSource {
            get {
                return ResourceManager.GetString("RemoteAuthorizeSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目标项目 的本地化字符串。
        /// </summary>
        public static string RemoteAuthorizeTarget {
            get {
                return ResourceManager.GetString("RemoteAuthorizeTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载 的本地化字符串。
        /// </summary>
        public static string RemoteAuthorizeType_Download {
            get {
                return ResourceManager.GetString("RemoteAuthorizeType_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除 的本地化字符串。
        /// </summary>
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除授权 的本地化字符串。
        /// </summary>
        public static string RemoveAuthorize {
            get {
                return ResourceManager.GetString("RemoveAuthorize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除密钥 的本地化字符串。
        /// </summary>
        public static string RemoveKey {
            get {
                return ResourceManager.GetString("RemoveKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 批量替换 的本地化字符串。
        /// </summary>
        public static string ReplaceWindow_Batch_Replace {
            get {
                return ResourceManager.GetString("ReplaceWindow_Batch_Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查找 的本地化字符串。
        /// </summary>
        public static string ReplaceWindow_Find {
            get {
                return ResourceManager.GetString("ReplaceWindow_Find", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查找内容 的本地化字符串。
        /// </summary>
        public static string ReplaceWindow_Find_Content {
            get {
                return ResourceManager.GetString("ReplaceWindow_Find_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 替换个数： 的本地化字符串。
        /// </summary>
        public static string ReplaceWindow_Number_Of_Replacements {
            get {
                return ResourceManager.GetString("ReplaceWindow_Number_Of_Replacements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 替换 的本地化字符串。
        /// </summary>
        public static string ReplaceWindow_Replace {
            get {
                return ResourceManager.GetString("ReplaceWindow_Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 替换内容 的本地化字符串。
        /// </summary>
        public static string ReplaceWindow_Replace_Content {
            get {
                return ResourceManager.GetString("ReplaceWindow_Replace_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 点击要替换的部分 的本地化字符串。
        /// </summary>
        public static string ReplaceWindow_ReplaceItemByMouse {
            get {
                return ResourceManager.GetString("ReplaceWindow_ReplaceItemByMouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 还原默认 的本地化字符串。
        /// </summary>
        public static string Restore_Defaults {
            get {
                return ResourceManager.GetString("Restore_Defaults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 习惯设置将在重启软件后生效 的本地化字符串。
        /// </summary>
        public static string ResultSelecting_Habit {
            get {
                return ResourceManager.GetString("ResultSelecting_Habit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 语言设置需要在重启软件后生效 的本地化字符串。
        /// </summary>
        public static string ResultSelecting_Language {
            get {
                return ResourceManager.GetString("ResultSelecting_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 菜单栏需要重新打开项目后才能生效 的本地化字符串。
        /// </summary>
        public static string ResultSelecting_MenuBar {
            get {
                return ResourceManager.GetString("ResultSelecting_MenuBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 菜单栏的显示样式需要重新启动软件后才能生效。 的本地化字符串。
        /// </summary>
        public static string ResultSelecting_Text0 {
            get {
                return ResourceManager.GetString("ResultSelecting_Text0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 界面主题的改变需要重新启动软件后才能生效。 的本地化字符串。
        /// </summary>
        public static string ResultSelecting_Text1 {
            get {
                return ResourceManager.GetString("ResultSelecting_Text1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 外观设置将在重启软件后生效 的本地化字符串。
        /// </summary>
        public static string ResultSelecting_Theme {
            get {
                return ResourceManager.GetString("ResultSelecting_Theme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 由于修改了以下设置, SoftGather 将为您关闭当前工程 的本地化字符串。
        /// </summary>
        public static string ResultSelecting_Title {
            get {
                return ResourceManager.GetString("ResultSelecting_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 返回 的本地化字符串。
        /// </summary>
        public static string Return {
            get {
                return ResourceManager.GetString("Return", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 秒 的本地化字符串。
        /// </summary>
        public static string s {
            get {
                return ResourceManager.GetString("s", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持FBD方式编写的工程 的本地化字符串。
        /// </summary>
        public static string CalnoRioII_FBD_Unsupported {
            get {
                return ResourceManager.GetString("CalnoRioII_FBD_Unsupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持Modbus双向数据交互协议增加的设备 的本地化字符串。
        /// </summary>
        public static string CalnoRioII_SDO_Modbus_Unsupported {
            get {
                return ResourceManager.GetString("CalnoRioII_SDO_Modbus_Unsupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持SFC方式编写的工程 的本地化字符串。
        /// </summary>
        public static string CalnoRioII_SFC_Unsupported {
            get {
                return ResourceManager.GetString("CalnoRioII_SFC_Unsupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持STL方式编写的工程 的本地化字符串。
        /// </summary>
        public static string CalnoRioII_STL_Unsupported {
            get {
                return ResourceManager.GetString("CalnoRioII_STL_Unsupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 扫描最大时间(ms) 的本地化字符串。
        /// </summary>
        public static string ScanMaxPeriod {
            get {
                return ResourceManager.GetString("ScanMaxPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 扫描周期 的本地化字符串。
        /// </summary>
        public static string ScanPeriod {
            get {
                return ResourceManager.GetString("ScanPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工程支持SDO-Modbus协议 的本地化字符串。
        /// </summary>
        public static string SDOModbus_NewDevice_Supported {
            get {
                return ResourceManager.GetString("SDOModbus_NewDevice_Supported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工程不支持SDO-Modbus协议 的本地化字符串。
        /// </summary>
        public static string SDOModbus_NewDevice_Unsupported {
            get {
                return ResourceManager.GetString("SDOModbus_NewDevice_Unsupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SDOModbus 从站 的本地化字符串。
        /// </summary>
        public static string SDOModbusSystem {
            get {
                return ResourceManager.GetString("SDOModbusSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 全部 的本地化字符串。
        /// </summary>
        public static string SearchDialog_All {
            get {
                return ResourceManager.GetString("SearchDialog_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前 的本地化字符串。
        /// </summary>
        public static string SearchDialog_Current {
            get {
                return ResourceManager.GetString("SearchDialog_Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 近似搜索 的本地化字符串。
        /// </summary>
        public static string SearchDialog_IsNearestSearch {
            get {
                return ResourceManager.GetString("SearchDialog_IsNearestSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 搜索变量 的本地化字符串。
        /// </summary>
        public static string SearchDialog_Keyword {
            get {
                return ResourceManager.GetString("SearchDialog_Keyword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 范围 的本地化字符串。
        /// </summary>
        public static string SearchDialog_Range {
            get {
                return ResourceManager.GetString("SearchDialog_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 搜索帮助: 的本地化字符串。
        /// </summary>
        public static string SearchHelpTree {
            get {
                return ResourceManager.GetString("SearchHelpTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 搜索项目: 的本地化字符串。
        /// </summary>
        public static string SearchProjectTree {
            get {
                return ResourceManager.GetString("SearchProjectTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 搜索位置: 的本地化字符串。
        /// </summary>
        public static string SearchProjectType {
            get {
                return ResourceManager.GetString("SearchProjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择 的本地化字符串。
        /// </summary>
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基础类型 的本地化字符串。
        /// </summary>
        public static string SelectBlockDialog_BaseType {
            get {
                return ResourceManager.GetString("SelectBlockDialog_BaseType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 转换器 的本地化字符串。
        /// </summary>
        public static string SelectBlockDialog_Converter {
            get {
                return ResourceManager.GetString("SelectBlockDialog_Converter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 函数 的本地化字符串。
        /// </summary>
        public static string SelectBlockDialog_Function {
            get {
                return ResourceManager.GetString("SelectBlockDialog_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 函数块 的本地化字符串。
        /// </summary>
        public static string SelectBlockDialog_FunctionBlock {
            get {
                return ResourceManager.GetString("SelectBlockDialog_FunctionBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 运算器 的本地化字符串。
        /// </summary>
        public static string SelectBlockDialog_Operator {
            get {
                return ResourceManager.GetString("SelectBlockDialog_Operator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序 的本地化字符串。
        /// </summary>
        public static string SelectBlockDialog_Program {
            get {
                return ResourceManager.GetString("SelectBlockDialog_Program", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择类别: 的本地化字符串。
        /// </summary>
        public static string SelectBlockDialog_SelectType {
            get {
                return ResourceManager.GetString("SelectBlockDialog_SelectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 串口 的本地化字符串。
        /// </summary>
        public static string SerialPort {
            get {
                return ResourceManager.GetString("SerialPort", resourceCulture);
            }
        }
    }
}
