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
        ///   查找类似 测量值／设置值你输入不是数字 的本地化字符串。
        /// </summary>
        public static string EPID_Hint_Minute {
            get {
                return ResourceManager.GetString("EPID_Hint_Minute", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 测量值／设置值你输入不是数字 的本地化字符串。
        /// </summary>
        public static string EPID_Hint_Ms {
            get {
                return ResourceManager.GetString("EPID_Hint_Ms", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 增量式PID 的本地化字符串。
        /// </summary>
        public static string EPID_IncreasePID {
            get {
                return ResourceManager.GetString("EPID_IncreasePID", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 初始化(T) 的本地化字符串。
        /// </summary>
        public static string EPID_Initialize {
            get {
                return ResourceManager.GetString("EPID_Initialize", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 初始化将要清楚所有参数配置，并将参数恢复默认值。且调参状态将设置为停止状态。 的本地化字符串。
        /// </summary>
        public static string EPID_Initialize_Description {
            get {
                return ResourceManager.GetString("EPID_Initialize_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 积分(I) 的本地化字符串。
        /// </summary>
        public static string EPID_Integral {
            get {
                return ResourceManager.GetString("EPID_Integral", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 介绍 的本地化字符串。
        /// </summary>
        public static string EPID_Introduction {
            get {
                return ResourceManager.GetString("EPID_Introduction", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 介绍 的本地化字符串。
        /// </summary>
        public static string EPID_Introduction0 {
            get {
                return ResourceManager.GetString("EPID_Introduction0", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 状态 的本地化字符串。
        /// </summary>
        public static string EPID_Introduction1 {
            get {
                return ResourceManager.GetString("EPID_Introduction1", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 比例 的本地化字符串。
        /// </summary>
        public static string EPID_KP {
            get {
                return ResourceManager.GetString("EPID_KP", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 循环运行(A) 的本地化字符串。
        /// </summary>
        public static string EPID_Loop {
            get {
                return ResourceManager.GetString("EPID_Loop", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 运行 的本地化字符串。
        /// </summary>
        public static string EPID_Loop0 {
            get {
                return ResourceManager.GetString("EPID_Loop0", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 回路IN 的本地化字符串。
        /// </summary>
        public static string EPID_LoopIndex {
            get {
                return ResourceManager.GetString("EPID_LoopIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 回路名 的本地化字符串。
        /// </summary>
        public static string EPID_LoopName {
            get {
                return ResourceManager.GetString("EPID_LoopName", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最大控制量限幅 的本地化字符串。
        /// </summary>
        public static string EPID_MaxinumDutyPercentage {
            get {
                return ResourceManager.GetString("EPID_MaxinumDutyPercentage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 测定值 的本地化字符串。
        /// </summary>
        public static string EPID_MeasureValue {
            get {
                return ResourceManager.GetString("EPID_MeasureValue", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 记忆属性 的本地化字符串。
        /// </summary>
        public static string EPID_MemoryAttribute {
            get {
                return ResourceManager.GetString("EPID_MemoryAttribute", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 停止 的本地化字符串。
        /// </summary>
        public static string EPID_MemoryAttribute0 {
            get {
                return ResourceManager.GetString("EPID_MemoryAttribute0", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 初始化 的本地化字符串。
        /// </summary>
        public static string EPID_MemoryAttribute1 {
            get {
                return ResourceManager.GetString("EPID_MemoryAttribute1", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 继续 的本地化字符串。
        /// </summary>
        public static string EPID_MemoryAttribute2 {
            get {
                return ResourceManager.GetString("EPID_MemoryAttribute2", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最小控制量限幅 的本地化字符串。
        /// </summary>
        public static string EPID_MininumDutyPercentage {
            get {
                return ResourceManager.GetString("EPID_MininumDutyPercentage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 分钟 的本地化字符串。
        /// </summary>
        public static string EPID_Minute {
            get {
                return ResourceManager.GetString("EPID_Minute", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自定义 的本地化字符串。
        /// </summary>
        public static string EPID_Mode_Custom {
            get {
                return ResourceManager.GetString("EPID_Mode_Custom", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 处理 的本地化字符串。
        /// </summary>
        public static string EPID_Mode_Handle {
            get {
                return ResourceManager.GetString("EPID_Mode_Handle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 使用 的本地化字符串。
        /// </summary>
        public static string EPID_Mode_Suitilize {
            get {
                return ResourceManager.GetString("EPID_Mode_Suitilize", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 毫秒 的本地化字符串。
        /// </summary>
        public static string EPID_Ms {
            get {
                return ResourceManager.GetString("EPID_Ms", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 正动作 的本地化字符串。
        /// </summary>
        public static string EPID_NegativeDirection {
            get {
                return ResourceManager.GetString("EPID_NegativeDirection", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 正动作:反应方向的动作(如传感器信号值、阀门开度，阀门位置、变频器输出值) 的本地化字符串。
        /// </summary>
        public static string EPID_NegativeDirection_ToolTip {
            get {
                return ResourceManager.GetString("EPID_NegativeDirection_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 下一页 的本地化字符串。
        /// </summary>
        public static string EPID_NextPage {
            get {
                return ResourceManager.GetString("EPID_NextPage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无需自动调参 的本地化字符串。
        /// </summary>
        public static string EPID_NoAdaption {
            get {
                return ResourceManager.GetString("EPID_NoAdaption", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 输出地址 的本地化字符串。
        /// </summary>
        public static string EPID_OutputAddress {
            get {
                return ResourceManager.GetString("EPID_OutputAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 输出方向 的本地化字符串。
        /// </summary>
        public static string EPID_OutputDirection {
            get {
                return ResourceManager.GetString("EPID_OutputDirection", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 输出模式 的本地化字符串。
        /// </summary>
        public static string EPID_OutputMode {
            get {
                return ResourceManager.GetString("EPID_OutputMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模拟量 的本地化字符串。
        /// </summary>
        public static string EPID_OutputType_D {
            get {
                return ResourceManager.GetString("EPID_OutputType_D", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 缓存区 的本地化字符串。
        /// </summary>
        public static string EPID_OutputType_M {
            get {
                return ResourceManager.GetString("EPID_OutputType_M", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数字量 的本地化字符串。
        /// </summary>
        public static string EPID_OutputType_Y {
            get {
                return ResourceManager.GetString("EPID_OutputType_Y", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 PID算法 的本地化字符串。
        /// </summary>
        public static string EPID_PIDCalcMode {
            get {
                return ResourceManager.GetString("EPID_PIDCalcMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 PID配置 的本地化字符串。
        /// </summary>
        public static string EPID_PIDConfig {
            get {
                return ResourceManager.GetString("EPID_PIDConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 PID模式 的本地化字符串。
        /// </summary>
        public static string EPID_PIDMode {
            get {
                return ResourceManager.GetString("EPID_PIDMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 位置式PID 的本地化字符串。
        /// </summary>
        public static string EPID_PositionPID {
            get {
                return ResourceManager.GetString("EPID_PositionPID", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 反动作 的本地化字符串。
        /// </summary>
        public static string EPID_PositiveDirection {
            get {
                return ResourceManager.GetString("EPID_PositiveDirection", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 反动作:输出方向的动作(如变频器、报警器、控制比例阀等) 的本地化字符串。
        /// </summary>
        public static string EPID_PositiveDirection_ToolTip {
            get {
                return ResourceManager.GetString("EPID_PositiveDirection_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 上一页 的本地化字符串。
        /// </summary>
        public static string EPID_PreviousPage {
            get {
                return ResourceManager.GetString("EPID_PreviousPage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 比例 的本地化字符串。
        /// </summary>
        public static string EPID_Proportional {
            get {
                return ResourceManager.GetString("EPID_Proportional", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 读参(&amp;R) 的本地化字符串。
        /// </summary>
        public static string EPID_ReadPLC {
            get {
                return ResourceManager.GetString("EPID_ReadPLC", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 预留参数 的本地化字符串。
        /// </summary>
        public static string EPID_Reserve {
            get {
                return ResourceManager.GetString("EPID_Reserve", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 需自动调参 的本地化字符串。
        /// </summary>
        public static string EPID_SelfAdaption {
            get {
                return ResourceManager.GetString("EPID_SelfAdaption", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 监控 的本地化字符串。
        /// </summary>
        public static string EPID_SelfAdaptionFuzzyPIDStatus {
            get {
                return ResourceManager.GetString("EPID_SelfAdaptionFuzzyPIDStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自调整(T) 的本地化字符串。
        /// </summary>
        public static string EPID_SelfAdjust {
            get {
                return ResourceManager.GetString("EPID_SelfAdjust", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        public static string EPID_SelfAdjust0 {
            get {
                return ResourceManager.GetString("EPID_SelfAdjust0", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自调整(设置值/时间(S)) 的本地化字符串。
        /// </summary>
        public static string EPID_SelfAdjustArguments {
            get {
                return ResourceManager.GetString("EPID_SelfAdjustArguments", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自调整状态(SE) 的本地化字符串。
        /// </summary>
        public static string EPID_SelfAdjustStatus {
            get {
                return ResourceManager.GetString("EPID_SelfAdjustStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自调整(测量值/超时(T/O)) 的本地化字符串。
        /// </summary>
        public static string EPID_SelfAdjustTimeout {
            get {
                return ResourceManager.GetString("EPID_SelfAdjustTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自调整状态名 的本地化字符串。
        /// </summary>
        public static string EPID_SeNp {
            get {
                return ResourceManager.GetString("EPID_SeNp", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自调整状态值 的本地化字符串。
        /// </summary>
        public static string EPID_SeSt {
            get {
                return ResourceManager.GetString("EPID_SeSt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 稳定性判断 的本地化字符串。
        /// </summary>
        public static string EPID_StabilityAssertMode {
            get {
                return ResourceManager.GetString("EPID_StabilityAssertMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 已完成 的本地化字符串。
        /// </summary>
        public static string EPID_Status_Complete {
            get {
                return ResourceManager.GetString("EPID_Status_Complete", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 失败 的本地化字符串。
        /// </summary>
        public static string EPID_Status_Failed {
            get {
                return ResourceManager.GetString("EPID_Status_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 进行中 的本地化字符串。
        /// </summary>
        public static string EPID_Status_Running {
            get {
                return ResourceManager.GetString("EPID_Status_Running", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置值 的本地化字符串。
        /// </summary>
        public static string EPID_TargetValue {
            get {
                return ResourceManager.GetString("EPID_TargetValue", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 微分(D) 的本地化字符串。
        /// </summary>
        public static string EPID_TD {
            get {
                return ResourceManager.GetString("EPID_TD", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 积分(I) 的本地化字符串。
        /// </summary>
        public static string EPID_TI {
            get {
                return ResourceManager.GetString("EPID_TI", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 总 的本地化字符串。
        /// </summary>
        public static string EPID_Total {
            get {
                return ResourceManager.GetString("EPID_Total", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 采样周期 的本地化字符串。
        /// </summary>
        public static string EPID_TS {
            get {
                return ResourceManager.GetString("EPID_TS", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 用户定义 的本地化字符串。
        /// </summary>
        public static string EPID_UserAssertStability {
            get {
                return ResourceManager.GetString("EPID_UserAssertStability", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 V0/分钟 的本地化字符串。
        /// </summary>
        public static string EPID_V0 {
            get {
                return ResourceManager.GetString("EPID_V0", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 V1/微秒 的本地化字符串。
        /// </summary>
        public static string EPID_V1 {
            get {
                return ResourceManager.GetString("EPID_V1", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 写参(&amp;L) 的本地化字符串。
        /// </summary>
        public static string EPID_WritePLC {
            get {
                return ResourceManager.GetString("EPID_WritePLC", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 错误 的本地化字符串。
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 功能块AITools未安装：Ax元件功能块 的本地化字符串。
        /// </summary>
        public static string Error_AIToolsNotInstalled {
            get {
                return ResourceManager.GetString("Error_AIToolsNotInstalled", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 本元件不准出现有“AND”功能：{0} 的本地化字符串。
        /// </summary>
        public static string Error_CannotLogicAnd {
            get {
                return ResourceManager.GetString("Error_CannotLogicAnd", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 本元件不准出现有“OR”功能：{0} 的本地化字符串。
        /// </summary>
        public static string Error_CannotLogicOr {
            get {
                return ResourceManager.GetString("Error_CannotLogicOr", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 MBUS端口号 使用范围： 的本地化字符串。
        /// </summary>
        public static string Error_MBUSPortIdOutOfRange {
            get {
                return ResourceManager.GetString("Error_MBUSPortIdOutOfRange", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 MBUSTCP端口号超出范围（1~16） 的本地化字符串。
        /// </summary>
        public static string Error_MBUSTCPPortIdOutOfRange {
            get {
                return ResourceManager.GetString("Error_MBUSTCPPortIdOutOfRange", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 错误：没有可导入的清单 的本地化字符串。
        /// </summary>
        public static string Error_NoImportTarget {
            get {
                return ResourceManager.GetString("Error_NoImportTarget", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 位置 的本地化字符串。
        /// </summary>
        public static string ErrorListExcel_Location {
            get {
                return ResourceManager.GetString("ErrorListExcel_Location", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 错误信息 的本地化字符串。
        /// </summary>
        public static string ErrorListExcel_Message {
            get {
                return ResourceManager.GetString("ErrorListExcel_Message", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以太网模块初始化失败 的本地化字符串。
        /// </summary>
        public static string ETH_Init_Failed {
            get {
                return ResourceManager.GetString("ETH_Init_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以太网的端口、IP或MAC参数配置失败 的本地化字符串。
        /// </summary>
        public static string ETH_Params_Config_Failed {
            get {
                return ResourceManager.GetString("ETH_Params_Config_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以太网到物理层传输速度配置失败 的本地化字符串。
        /// </summary>
        public static string ETH_PHY_Config_Error {
            get {
                return ResourceManager.GetString("ETH_PHY_Config_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以太网TCP服务器监听失败 的本地化字符串。
        /// </summary>
        public static string ETH_TCP_Server_Failed {
            get {
                return ResourceManager.GetString("ETH_TCP_Server_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 客户端接收超时 的本地化字符串。
        /// </summary>
        public static string Ethernet_ClientReceiveTimeout {
            get {
                return ResourceManager.GetString("Ethernet_ClientReceiveTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 客户端请求超时 的本地化字符串。
        /// </summary>
        public static string Ethernet_ClientRequestTimeout {
            get {
                return ResourceManager.GetString("Ethernet_ClientRequestTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 本地网关 的本地化字符串。
        /// </summary>
        public static string Ethernet_Gateway {
            get {
                return ResourceManager.GetString("Ethernet_Gateway", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 本地网络配置 的本地化字符串。
        /// </summary>
        public static string Ethernet_LocalConfig {
            get {
                return ResourceManager.GetString("Ethernet_LocalConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 本地IP 的本地化字符串。
        /// </summary>
        public static string Ethernet_LocalIP {
            get {
                return ResourceManager.GetString("Ethernet_LocalIP", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 本地MAC地址 的本地化字符串。
        /// </summary>
        public static string Ethernet_LocalMacAddress {
            get {
                return ResourceManager.GetString("Ethernet_LocalMacAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 本地端口 的本地化字符串。
        /// </summary>
        public static string Ethernet_LocalPort {
            get {
                return ResourceManager.GetString("Ethernet_LocalPort", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 帧间超时 的本地化字符串。
        /// </summary>
        public static string Ethernet_ModbusTcpIp_FrameInterval {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIp_FrameInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 ModbusTCP端口 的本地化字符串。
        /// </summary>
        public static string Ethernet_ModbusTcpIp_Port {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIp_Port", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 重发次数 的本地化字符串。
        /// </summary>
        public static string Ethernet_ModbusTcpIp_Retry {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIp_Retry", resourceCulture);
            }
        }

        public static string Ethernet_ModbusTcpIp_Timeout {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIp_Timeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 ModbusTCP配置 的本地化字符串。
        /// </summary>
        public static string Ethernet_ModbusTcpIpConfig {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIpConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 服务器自动断开超时 的本地化字符串。
        /// </summary>
        public static string Ethernet_ServerAutoDisconnectTimeout {
            get {
                return ResourceManager.GetString("Ethernet_ServerAutoDisconnectTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 服务器请求超时 的本地化字符串。
        /// </summary>
        public static string Ethernet_ServerRequestTimeout {
            get {
                return ResourceManager.GetString("Ethernet_ServerRequestTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 子网掩码 的本地化字符串。
        /// </summary>
        public static string Ethernet_SubNetMask {
            get {
                return ResourceManager.GetString("Ethernet_SubNetMask", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通信超时配置 的本地化字符串。
        /// </summary>
        public static string Ethernet_TimeoutConfig {
            get {
                return ResourceManager.GetString("Ethernet_TimeoutConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 EtherNet/IP配置 的本地化字符串。
        /// </summary>
        public static string EtherNetIP_Config {
            get {
                return ResourceManager.GetString("EtherNetIP_Config", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以太网 的本地化字符串。
        /// </summary>
        public static string EtherNetwork {
            get {
                return ResourceManager.GetString("EtherNetwork", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 应用程序实例不存在或异常 的本地化字符串。
        /// </summary>
        public static string ExampleFolder_EmptyToolTip {
            get {
                return ResourceManager.GetString("ExampleFolder_EmptyToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 位 的本地化字符串。
        /// </summary>
        public static string Excel_BOOL {
            get {
                return ResourceManager.GetString("Excel_BOOL", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 32位动态 的本地化字符串。
        /// </summary>
        public static string Excel_DWORD {
            get {
                return ResourceManager.GetString("Excel_DWORD", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 浮点 的本地化字符串。
        /// </summary>
        public static string Excel_FLOAT {
            get {
                return ResourceManager.GetString("Excel_FLOAT", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 字符串 的本地化字符串。
        /// </summary>
        public static string Excel_STRING {
            get {
                return ResourceManager.GetString("Excel_STRING", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 32位静态 的本地化字符串。
        /// </summary>
        public static string Excel_UDWORD {
            get {
                return ResourceManager.GetString("Excel_UDWORD", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 16位静态 的本地化字符串。
        /// </summary>
        public static string Excel_UWORD {
            get {
                return ResourceManager.GetString("Excel_UWORD", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 16位动态 的本地化字符串。
        /// </summary>
        public static string Excel_WORD {
            get {
                return ResourceManager.GetString("Excel_WORD", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 K型 的本地化字符串。
        /// </summary>
        public static string ExModAI_KHotDog {
            get {
                return ResourceManager.GetString("ExModAI_KHotDog", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 P型 的本地化字符串。
        /// </summary>
        public static string ExModAI_PHotDog {
            get {
                return ResourceManager.GetString("ExModAI_PHotDog", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 PT100 的本地化字符串。
        /// </summary>
        public static string ExModAI_PT100 {
            get {
                return ResourceManager.GetString("ExModAI_PT100", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 T型 的本地化字符串。
        /// </summary>
        public static string ExModAI_THotDog {
            get {
                return ResourceManager.GetString("ExModAI_THotDog", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 当前配置 的本地化字符串。
        /// </summary>
        public static string ExModDetectReportDialog_Actual {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Actual", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 应用 的本地化字符串。
        /// </summary>
        public static string ExModDetectReportDialog_Apply {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Apply", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 取消 的本地化字符串。
        /// </summary>
        public static string ExModDetectReportDialog_Cancel {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Cancel", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 确认 的本地化字符串。
        /// </summary>
        public static string ExModDetectReportDialog_Ensure {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Ensure", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模块配置无效，可能出现意外行为，但仍将被应用，是否确定要应用此配置？ 的本地化字符串。
        /// </summary>
        public static string ExModDetectReportDialog_QuestApply {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_QuestApply", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 系统配置 的本地化字符串。
        /// </summary>
        public static string ExModDetectReportDialog_Setting {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Setting", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展模块Mod文件 的本地化字符串。
        /// </summary>
        public static string ExModule_MOD_VERLOW {
            get {
                return ResourceManager.GetString("ExModule_MOD_VERLOW", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展模块PLC版本 的本地化字符串。
        /// </summary>
        public static string ExModule_PLC_VERLOW {
            get {
                return ResourceManager.GetString("ExModule_PLC_VERLOW", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 [扩展模块检测失败]
        ///目标扩展模块检测有误， 请尝试重启软件或检查连接线路；用户需恢复检测信息，请点击扩展模块格栅备份按钮。 的本地化字符串。
        /// </summary>
        public static string ExModuleCheck_ERROR {
            get {
                return ResourceManager.GetString("ExModuleCheck_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 [扩展模块通讯异常]
        ///尝试访问的扩展模块未就位或通讯数据异常， 请确认所有扩展模块处于正常状态。 的本地化字符串。
        /// </summary>
        public static string ExModuleCom_ERROR {
            get {
                return ResourceManager.GetString("ExModuleCom_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 [扩展模块参数异常]
        ///应用程序尝试访问的扩展模块具有异常，参数超出了合理范围， 配置失败。 的本地化字符串。
        /// </summary>
        public static string ExModulePara_ERROR {
            get {
                return ResourceManager.GetString("ExModulePara_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 发生异常：重配置超时
        ///重配置动作未成功， 流程失败； 可能的原因是扩展模块通讯连接或数据交互错误。 的本地化字符串。
        /// </summary>
        public static string ExModuleReConfig_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("ExModuleReConfig_TIMEOUT_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 平均采样时间 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_AverageSampleTime {
            get {
                return ResourceManager.GetString("ExModUnitDialog_AverageSampleTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 转换频率 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_AverageSampleTime_4TC {
            get {
                return ResourceManager.GetString("ExModUnitDialog_AverageSampleTime_4TC", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 条码 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_BarCode {
            get {
                return ResourceManager.GetString("ExModUnitDialog_BarCode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 波特率 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_Baudrate {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Baudrate", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通道模式 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_Channel {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Channel", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数据寄存器 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_DataReg {
            get {
                return ResourceManager.GetString("ExModUnitDialog_DataReg", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数值量程 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_DigitalRange {
            get {
                return ResourceManager.GetString("ExModUnitDialog_DigitalRange", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波模式 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_FilterMode {
            get {
                return ResourceManager.GetString("ExModUnitDialog_FilterMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波时间 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_FilterTime {
            get {
                return ResourceManager.GetString("ExModUnitDialog_FilterTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 输入 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_Input {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Input", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否需使用 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_IsUsed {
            get {
                return ResourceManager.GetString("ExModUnitDialog_IsUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模式 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_Mode {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Mode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模式寄存器 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_ModeReg {
            get {
                return ResourceManager.GetString("ExModUnitDialog_ModeReg", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模块类型 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_ModuleType {
            get {
                return ResourceManager.GetString("ExModUnitDialog_ModuleType", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 节点ID 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_NodeId {
            get {
                return ResourceManager.GetString("ExModUnitDialog_NodeId", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 输出 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_Output {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Output", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 重试次数 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_RetryTime {
            get {
                return ResourceManager.GetString("ExModUnitDialog_RetryTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 超时时限 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_Timeout {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Timeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 占用寄存器数 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_UsedRegister {
            get {
                return ResourceManager.GetString("ExModUnitDialog_UsedRegister", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展模块版本信息 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_Version {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Version", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通道 的本地化字符串。
        /// </summary>
        public static string ExModUnitDialog_XChannel {
            get {
                return ResourceManager.GetString("ExModUnitDialog_XChannel", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 独立de滤波 的本地化字符串。
        /// </summary>
        public static string ExModUnitFilterMode_Independence {
            get {
                return ResourceManager.GetString("ExModUnitFilterMode_Independence", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 统一de滤波 的本地化字符串。
        /// </summary>
        public static string ExModUnitFilterMode_Unity {
            get {
                return ResourceManager.GetString("ExModUnitFilterMode_Unity", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 &lt;&lt; 后退 的本地化字符串。
        /// </summary>
        public static string ExModUnitView_Backward {
            get {
                return ResourceManager.GetString("ExModUnitView_Backward", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 前进 &gt;&gt; 的本地化字符串。
        /// </summary>
        public static string ExModUnitView_Forward {
            get {
                return ResourceManager.GetString("ExModUnitView_Forward", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 &lt; 插入 的本地化字符串。
        /// </summary>
        public static string ExModUnitView_Insert {
            get {
                return ResourceManager.GetString("ExModUnitView_Insert", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 &gt; 移除 的本地化字符串。
        /// </summary>
        public static string ExModUnitView_Remove {
            get {
                return ResourceManager.GetString("ExModUnitView_Remove", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 没有外部模块。 的本地化字符串。
        /// </summary>
        public static string ExpansionDetect_None {
            get {
                return ResourceManager.GetString("ExpansionDetect_None", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展模块(共{0}个)： 的本地化字符串。
        /// </summary>
        public static string ExpansionDetectReport_ExpansionNumber {
            get {
                return ResourceManager.GetString("ExpansionDetectReport_ExpansionNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 板卡(共{0}个)： 的本地化字符串。
        /// </summary>
        public static string ExpansionDetectReport_PluginNumber {
            get {
                return ResourceManager.GetString("ExpansionDetectReport_PluginNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 导出 的本地化字符串。
        /// </summary>
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 图形 的本地化字符串。
        /// </summary>
        public static string Export_Chart {
            get {
                return ResourceManager.GetString("Export_Chart", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 内部元件列表 的本地化字符串。
        /// </summary>
        public static string Export_ElemList {
            get {
                return ResourceManager.GetString("Export_ElemList", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 其他文件 的本地化字符串。
        /// </summary>
        public static string Export_Extra {
            get {
                return ResourceManager.GetString("Export_Extra", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 功能块 的本地化字符串。
        /// </summary>
        public static string Export_FuncBlock {
            get {
                return ResourceManager.GetString("Export_FuncBlock", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 初始化列表 的本地化字符串。
        /// </summary>
        public static string Export_InitList {
            get {
                return ResourceManager.GetString("Export_InitList", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 组态界面 的本地化字符串。
        /// </summary>
        public static string Export_Interaction {
            get {
                return ResourceManager.GetString("Export_Interaction", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 监控列表 的本地化字符串。
        /// </summary>
        public static string Export_MoniList {
            get {
                return ResourceManager.GetString("Export_MoniList", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 导出到 的本地化字符串。
        /// </summary>
        public static string Export_Path {
            get {
                return ResourceManager.GetString("Export_Path", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 程序 的本地化字符串。
        /// </summary>
        public static string Export_Program {
            get {
                return ResourceManager.GetString("Export_Program", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 重置配置 的本地化字符串。
        /// </summary>
        public static string Export_Reset {
            get {
                return ResourceManager.GetString("Export_Reset", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 全部选中 的本地化字符串。
        /// </summary>
        public static string Export_SelectAll {
            get {
                return ResourceManager.GetString("Export_SelectAll", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 导出类型 的本地化字符串。
        /// </summary>
        public static string Export_Type {
            get {
                return ResourceManager.GetString("Export_Type", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展模块 的本地化字符串。
        /// </summary>
        public static string ExtensionModule {
            get {
                return ResourceManager.GetString("ExtensionModule", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展板卡 的本地化字符串。
        /// </summary>
        public static string ExtensionPlugin {
            get {
                return ResourceManager.GetString("ExtensionPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展模块 的本地化字符串。
        /// </summary>
        public static string ExUnit {
            get {
                return ResourceManager.GetString("ExUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波模式 的本地化字符串。
        /// </summary>
        public static string ExUnit_FilterMode {
            get {
                return ResourceManager.GetString("ExUnit_FilterMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波时间 的本地化字符串。
        /// </summary>
        public static string ExUnit_FilterTime {
            get {
                return ResourceManager.GetString("ExUnit_FilterTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模块类型 的本地化字符串。
        /// </summary>
        public static string ExUnit_ModuleType {
            get {
                return ResourceManager.GetString("ExUnit_ModuleType", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 功能块 的本地化字符串。
        /// </summary>
        public static string Fbd {
            get {
                return ResourceManager.GetString("Fbd", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最近文件 的本地化字符串。
        /// </summary>
        public static string FilePopup_Title_RecentFile {
            get {
                return ResourceManager.GetString("FilePopup_Title_RecentFile", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波(&amp;R) 的本地化字符串。
        /// </summary>
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 其他滤波 的本地化字符串。
        /// </summary>
        public static string FilterMode_Other {
            get {
                return ResourceManager.GetString("FilterMode_Other", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 不可滤波 的本地化字符串。
        /// </summary>
        public static string FilterMode_Unable {
            get {
                return ResourceManager.GetString("FilterMode_Unable", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 独立滤波 的本地化字符串。
        /// </summary>
        public static string FilterMode_Unify {
            get {
                return ResourceManager.GetString("FilterMode_Unify", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 整个程序范围 的本地化字符串。
        /// </summary>
        public static string FindRange_All {
            get {
                return ResourceManager.GetString("FindRange_All", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 当前编辑窗范围 的本地化字符串。
        /// </summary>
        public static string FindRange_Current {
            get {
                return ResourceManager.GetString("FindRange_Current", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 已选中范围 的本地化字符串。
        /// </summary>
        public static string FindRange_Selection {
            get {
                return ResourceManager.GetString("FindRange_Selection", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 查找 的本地化字符串。
        /// </summary>
        public static string FindWindow_Find {
            get {
                return ResourceManager.GetString("FindWindow_Find", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 已自动配置网络参数（本机设备与硬件设置处于同一网段）。
        ///不合法的配置应该居于以下：
        ///1）与其他设备IP冲突；
        ///2）同一网段同一网关的IP环形；
        ///3）当前段网关入口与他段网关出口冲突；
        ///4）IP的前三个字节超出0-128的范围；
        ///Ip如果不连续则会出现意想不到的结果。。
        /// </summary>
        public static string FinishedNetworkDetected {
            get {
                return ResourceManager.GetString("FinishedNetworkDetected", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 申请 的本地化字符串。
        /// </summary>
        public static string FolderDialog_Assert {
            get {
                return ResourceManager.GetString("FolderDialog_Assert", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 文件夹名 的本地化字符串。
        /// </summary>
        public static string FolderDialog_FolderName {
            get {
                return ResourceManager.GetString("FolderDialog_FolderName", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 密码 的本地化字符串。
        /// </summary>
        public static string FolderDialog_Password {
            get {
                return ResourceManager.GetString("FolderDialog_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 确认密码 的本地化字符串。
        /// </summary>
        public static string FolderDialog_PasswordAssert {
            get {
                return ResourceManager.GetString("FolderDialog_PasswordAssert", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 错误：确认密码与密码不一致 的本地化字符串。
        /// </summary>
        public static string FolderDialog_PasswordDismatchMessage {
            get {
                return ResourceManager.GetString("FolderDialog_PasswordDismatchMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 重新录入 的本地化字符串。
        /// </summary>
        public static string FolderDialog_PasswordRetry {
            get {
                return ResourceManager.GetString("FolderDialog_PasswordRetry", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 错误：确认密码与PC储存的不一致 的本地化字符串。
        /// </summary>
        public static string FolderDialog_PCPasswordDismatchMessage {
            get {
                return ResourceManager.GetString("FolderDialog_PCPasswordDismatchMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 当前位置 的本地化字符串。
        /// </summary>
        public static string FolderDialog_SelectedFolder {
            get {
                return ResourceManager.GetString("FolderDialog_SelectedFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 使用密码 的本地化字符串。
        /// </summary>
        public static string FolderDialog_UsePassword {
            get {
                return ResourceManager.GetString("FolderDialog_UsePassword", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 超出了允许跟随数据的范围 的本地化字符串。
        /// </summary>
        public static string FOLLOW_OVERFLOW {
            get {
                return ResourceManager.GetString("FOLLOW_OVERFLOW", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string FOLLOWParamsView_Address {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Address", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 分频 的本地化字符串。
        /// </summary>
        public static string FOLLOWParamsView_Division {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Division", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 倍频 的本地化字符串。
        /// </summary>
        public static string FOLLOWParamsView_Multiply {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Multiply", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 周期 的本地化字符串。
        /// </summary>
        public static string FOLLOWParamsView_Period {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Period", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 前缀 的本地化字符串。
        /// </summary>
        public static string FOLLOWParamsView_Prefix {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Prefix", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 参考值 的本地化字符串。
        /// </summary>
        public static string FOLLOWParamsView_Target {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Target", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 字体 的本地化字符串。
        /// </summary>
        public static string Font_MainTitle {
            get {
                return ResourceManager.GetString("Font_MainTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 字体 的本地化字符串。
        /// </summary>
        public static string Font_ParagraphTitle {
            get {
                return ResourceManager.GetString("Font_ParagraphTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 字体 的本地化字符串。
        /// </summary>
        public static string Font_SubTitle {
            get {
                return ResourceManager.GetString("Font_SubTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 字体 的本地化字符串。
        /// </summary>
        public static string Font_Text {
            get {
                return ResourceManager.GetString("Font_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 字体(&amp;F) 的本地化字符串。
        /// </summary>
        public static string FontView_Font {
            get {
                return ResourceManager.GetString("FontView_Font", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 预览 的本地化字符串。
        /// </summary>
        public static string FontView_Preview {
            get {
                return ResourceManager.GetString("FontView_Preview", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 字体设置 的本地化字符串。
        /// </summary>
        public static string FontView_Setting {
            get {
                return ResourceManager.GetString("FontView_Setting", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 示例字体 的本地化字符串。
        /// </summary>
        public static string FontView_Status {
            get {
                return ResourceManager.GetString("FontView_Status", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 字体类型(&amp;T) 的本地化字符串。
        /// </summary>
        public static string FontView_Type {
            get {
                return ResourceManager.GetString("FontView_Type", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0}：地址错误。 的本地化字符串。
        /// </summary>
        public static string Format_AddressError_0Error {
            get {
                return ResourceManager.GetString("Format_AddressError_0Error", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0}：AI不能写入的地址。 的本地化字符串。
        /// </summary>
        public static string Format_AICannotWrite_0AI {
            get {
                return ResourceManager.GetString("Format_AICannotWrite_0AI", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0}：参数必须是BOOL类型：{1} 的本地化字符串。
        /// </summary>
        public static string Format_ArgumentBOOL_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_ArgumentBOOL_0Arg_1Dat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0}：元件的参数不准出现BIT类型。 的本地化字符串。
        /// </summary>
        public static string Format_ArgumentCannotBitWord_0Arg {
            get {
                return ResourceManager.GetString("Format_ArgumentCannotBitWord_0Arg", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0}：参数必须是[{1}]，不能使用数组。 的本地化字符串。
        /// </summary>
        public static string Format_ArgumentCannotVZ_0Arg_1VZ {
            get {
                return ResourceManager.GetString("Format_ArgumentCannotVZ_0Arg_1VZ", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0}：元件的参数不准出现WORD.BIT类型。 的本地化字符串。
        /// </summary>
        public static string Format_ArgumentCannotWordBit_0Arg {
            get {
                return ResourceManager.GetString("Format_ArgumentCannotWordBit_0Arg", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0}：参数必须是32位：{1} 的本地化字符串。
        /// </summary>
        public static string Format_ArgumentDWORD_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_ArgumentDWORD_0Arg_1Dat", resourceCulture);
            }
        }
    }
}
