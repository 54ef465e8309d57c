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
        ///   查找类似 M4：相位调整 的本地化字符串。
        /// </summary>
        public static string TECAM_M4_PhaseAdjust {
            get {
                return ResourceManager.GetString("TECAM_M4_PhaseAdjust", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M5：停止模式 的本地化字符串。
        /// </summary>
        public static string TECAM_M5_StopMode {
            get {
                return ResourceManager.GetString("TECAM_M5_StopMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M6：数据保持 的本地化字符串。
        /// </summary>
        public static string TECAM_M6_DataHolding {
            get {
                return ResourceManager.GetString("TECAM_M6_DataHolding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M7：下一周期接下来的位置 的本地化字符串。
        /// </summary>
        public static string TECAM_M7_NextPeriod {
            get {
                return ResourceManager.GetString("TECAM_M7_NextPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M8：原点信号自动修正 的本地化字符串。
        /// </summary>
        public static string TECAM_M8_CorrectInitSignal {
            get {
                return ResourceManager.GetString("TECAM_M8_CorrectInitSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M9：异常后自动恢复 的本地化字符串。
        /// </summary>
        public static string TECAM_M9_ClearError {
            get {
                return ResourceManager.GetString("TECAM_M9_ClearError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 千分 的本地化字符串。
        /// </summary>
        public static string TECAM_Micrometer {
            get {
                return ResourceManager.GetString("TECAM_Micrometer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 名称 的本地化字符串。
        /// </summary>
        public static string TECAM_Name {
            get {
                return ResourceManager.GetString("TECAM_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无 的本地化字符串。
        /// </summary>
        public static string TECAM_None {
            get {
                return ResourceManager.GetString("TECAM_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 非周期运转到指定位置时保持值， 周期运转到最后一个位置时保持值 的本地化字符串。
        /// </summary>
        public static string TECAM_NotHolding {
            get {
                return ResourceManager.GetString("TECAM_NotHolding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 禁止 的本地化字符串。
        /// </summary>
        public static string TECAM_NotProhibit {
            get {
                return ResourceManager.GetString("TECAM_NotProhibit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 序号 的本地化字符串。
        /// </summary>
        public static string TECAM_Order {
            get {
                return ResourceManager.GetString("TECAM_Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string TECAM_ParaAddr {
            get {
                return ResourceManager.GetString("TECAM_ParaAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 双击以修改注释 的本地化字符串。
        /// </summary>
        public static string TECAM_ParaIndex_Comment {
            get {
                return ResourceManager.GetString("TECAM_ParaIndex_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 周期停止 的本地化字符串。
        /// </summary>
        public static string TECAM_PeriodStop {
            get {
                return ResourceManager.GetString("TECAM_PeriodStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 禁止 的本地化字符串。
        /// </summary>
        public static string TECAM_Prohibit {
            get {
                return ResourceManager.GetString("TECAM_Prohibit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出方向 的本地化字符串。
        /// </summary>
        public static string TECAM_PulseDirection {
            get {
                return ResourceManager.GetString("TECAM_PulseDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出数 的本地化字符串。
        /// </summary>
        public static string TECAM_PulseNumber {
            get {
                return ResourceManager.GetString("TECAM_PulseNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出 的本地化字符串。
        /// </summary>
        public static string TECAM_PulseOutput {
            get {
                return ResourceManager.GetString("TECAM_PulseOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 只读 的本地化字符串。
        /// </summary>
        public static string TECAM_ReadOnly {
            get {
                return ResourceManager.GetString("TECAM_ReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初速度 的本地化字符串。
        /// </summary>
        public static string TECAM_StartVelocity {
            get {
                return ResourceManager.GetString("TECAM_StartVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 状态地址 的本地化字符串。
        /// </summary>
        public static string TECAM_StatusAddr {
            get {
                return ResourceManager.GetString("TECAM_StatusAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 状态位地址 的本地化字符串。
        /// </summary>
        public static string TECAM_StatusBitAddr {
            get {
                return ResourceManager.GetString("TECAM_StatusBitAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴同步移动阶段 的本地化字符串。
        /// </summary>
        public static string TECAM_SyncDegree {
            get {
                return ResourceManager.GetString("TECAM_SyncDegree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 同步起始阶段 的本地化字符串。
        /// </summary>
        public static string TECAM_SyncStartDegree {
            get {
                return ResourceManager.GetString("TECAM_SyncStartDegree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴同步起始 的本地化字符串。
        /// </summary>
        public static string TECAM_SyncStartX {
            get {
                return ResourceManager.GetString("TECAM_SyncStartX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 单位 的本地化字符串。
        /// </summary>
        public static string TECAM_Unit {
            get {
                return ResourceManager.GetString("TECAM_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速度 的本地化字符串。
        /// </summary>
        public static string TECAM_XAAccelerate {
            get {
                return ResourceManager.GetString("TECAM_XAAccelerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速距离 的本地化字符串。
        /// </summary>
        public static string TECAM_XAcceLength {
            get {
                return ResourceManager.GetString("TECAM_XAcceLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减速距离 的本地化字符串。
        /// </summary>
        public static string TECAM_XDeceLength {
            get {
                return ResourceManager.GetString("TECAM_XDeceLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 恒速移动长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XNtopLength {
            get {
                return ResourceManager.GetString("TECAM_XNtopLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴输出功率 的本地化字符串。
        /// </summary>
        public static string TECAM_XPower {
            get {
                return ResourceManager.GetString("TECAM_XPower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 前置等待阶段 的本地化字符串。
        /// </summary>
        public static string TECAM_XPreWaitLength {
            get {
                return ResourceManager.GetString("TECAM_XPreWaitLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲补偿 的本地化字符串。
        /// </summary>
        public static string TECAM_XPtonLength {
            get {
                return ResourceManager.GetString("TECAM_XPtonLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴周期长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XRoundMove {
            get {
                return ResourceManager.GetString("TECAM_XRoundMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴周期脉冲数 的本地化字符串。
        /// </summary>
        public static string TECAM_XRoundPulse {
            get {
                return ResourceManager.GetString("TECAM_XRoundPulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 同步移动阶段 的本地化字符串。
        /// </summary>
        public static string TECAM_XSyncLength {
            get {
                return ResourceManager.GetString("TECAM_XSyncLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴总长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XTotalLength {
            get {
                return ResourceManager.GetString("TECAM_XTotalLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 V速度 的本地化字符串。
        /// </summary>
        public static string TECAM_XVVelocity {
            get {
                return ResourceManager.GetString("TECAM_XVVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴Y轴移动轴 的本地化字符串。
        /// </summary>
        public static string TECAM_XYMove {
            get {
                return ResourceManager.GetString("TECAM_XYMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴直径 的本地化字符串。
        /// </summary>
        public static string TECAM_YDiameter {
            get {
                return ResourceManager.GetString("TECAM_YDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴限制速度 的本地化字符串。
        /// </summary>
        public static string TECAM_YLimitedVelocity {
            get {
                return ResourceManager.GetString("TECAM_YLimitedVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴限位长度 的本地化字符串。
        /// </summary>
        public static string TECAM_YLimitLength {
            get {
                return ResourceManager.GetString("TECAM_YLimitLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴输出功率 的本地化字符串。
        /// </summary>
        public static string TECAM_YPower {
            get {
                return ResourceManager.GetString("TECAM_YPower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴周期长度 的本地化字符串。
        /// </summary>
        public static string TECAM_YRoundMove {
            get {
                return ResourceManager.GetString("TECAM_YRoundMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴周期脉冲数 的本地化字符串。
        /// </summary>
        public static string TECAM_YRoundPulse {
            get {
                return ResourceManager.GetString("TECAM_YRoundPulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计算模式禁用此功能 的本地化字符串。
        /// </summary>
        public static string TECAMDATASET_DisableWhileCal {
            get {
                return ResourceManager.GetString("TECAMDATASET_DisableWhileCal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 连接设备成功后才可操作 的本地化字符串。
        /// </summary>
        public static string TECAMDATASET_DisableWhileConn {
            get {
                return ResourceManager.GetString("TECAMDATASET_DisableWhileConn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 序号不可以重复： 的本地化字符串。
        /// </summary>
        public static string TECAMDATASET_OrderDuplicated {
            get {
                return ResourceManager.GetString("TECAMDATASET_OrderDuplicated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指数曲线 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Exp {
            get {
                return ResourceManager.GetString("TECAMLineType_Exp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直线 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Line {
            get {
                return ResourceManager.GetString("TECAMLineType_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 2次多项式曲线 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Polygen2 {
            get {
                return ResourceManager.GetString("TECAMLineType_Polygen2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 3次多项式曲线 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Polygen3 {
            get {
                return ResourceManager.GetString("TECAMLineType_Polygen3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正弦曲线 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Sin {
            get {
                return ResourceManager.GetString("TECAMLineType_Sin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 此目录为空，请添加内容 的本地化字符串。
        /// </summary>
        public static string TemplateFolder_EmptyToolTip {
            get {
                return ResourceManager.GetString("TemplateFolder_EmptyToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线上版本不提供此功能 的本地化字符串。
        /// </summary>
        public static string The_APP_Version_Does_Not_Support_Online_Download {
            get {
                return ResourceManager.GetString("The_APP_Version_Does_Not_Support_Online_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 APP版本不支持整包下载 的本地化字符串。
        /// </summary>
        public static string The_IAP_Version_Does_Not_Support_Complete_Download {
            get {
                return ResourceManager.GetString("The_IAP_Version_Does_Not_Support_Complete_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 蓝色 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Blue {
            get {
                return ResourceManager.GetString("ThemeSelecting_Blue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 绚丽的蓝色外观。 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Blue_Desc {
            get {
                return ResourceManager.GetString("ThemeSelecting_Blue_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 暗色 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Dark {
            get {
                return ResourceManager.GetString("ThemeSelecting_Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 深邃的暗色外观，不适合明亮的环境。 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Dark_Desc {
            get {
                return ResourceManager.GetString("ThemeSelecting_Dark_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 亮色 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Light {
            get {
                return ResourceManager.GetString("ThemeSelecting_Light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清新的亮色外观，阳光感十足。 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Light_Desc {
            get {
                return ResourceManager.GetString("ThemeSelecting_Light_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择你最喜欢的外观风格 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Please {
            get {
                return ResourceManager.GetString("ThemeSelecting_Please", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主题更换流程 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Title {
            get {
                return ResourceManager.GetString("ThemeSelecting_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 天 的本地化字符串。
        /// </summary>
        public static string Time_Day {
            get {
                return ResourceManager.GetString("Time_Day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 小时 的本地化字符串。
        /// </summary>
        public static string Time_Hour {
            get {
                return ResourceManager.GetString("Time_Hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分钟 的本地化字符串。
        /// </summary>
        public static string Time_Minute {
            get {
                return ResourceManager.GetString("Time_Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 100ms 的本地化字符串。
        /// </summary>
        public static string Timer100ms {
            get {
                return ResourceManager.GetString("Timer100ms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 10ms 的本地化字符串。
        /// </summary>
        public static string Timer10ms {
            get {
                return ResourceManager.GetString("Timer10ms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 1ms 的本地化字符串。
        /// </summary>
        public static string Timer1ms {
            get {
                return ResourceManager.GetString("Timer1ms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 第一次使用须知 的本地化字符串。
        /// </summary>
        public static string Title_FirstStartup {
            get {
                return ResourceManager.GetString("Title_FirstStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择你的查询所处的父文件夹，或用关键词快速搜索文件夹 的本地化字符串。
        /// </summary>
        public static string TL_ListInSearch_EmptyToolTip {
            get {
                return ResourceManager.GetString("TL_ListInSearch_EmptyToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 大写锁定已打开（按Shift键以输入大写字符） 的本地化字符串。
        /// </summary>
        public static string Tooltip_CapslockIsOpened {
            get {
                return ResourceManager.GetString("Tooltip_CapslockIsOpened", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加 的本地化字符串。
        /// </summary>
        public static string ToplineCommandConfigDialog_Add {
            get {
                return ResourceManager.GetString("ToplineCommandConfigDialog_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除 的本地化字符串。
        /// </summary>
        public static string ToplineCommandConfigDialog_Remove {
            get {
                return ResourceManager.GetString("ToplineCommandConfigDialog_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 转串口 的本地化字符串。
        /// </summary>
        public static string TurnToSerialPort {
            get {
                return ResourceManager.GetString("TurnToSerialPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Text 的本地化字符串。
        /// </summary>
        public static string TxtFile {
            get {
                return ResourceManager.GetString("TxtFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 警报 的本地化字符串。
        /// </summary>
        public static string UDV_Alert {
            get {
                return ResourceManager.GetString("UDV_Alert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 历史 的本地化字符串。
        /// </summary>
        public static string UDV_History {
            get {
                return ResourceManager.GetString("UDV_History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工程 的本地化字符串。
        /// </summary>
        public static string UDV_Project {
            get {
                return ResourceManager.GetString("UDV_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 画面 的本地化字符串。
        /// </summary>
        public static string UDV_Screen {
            get {
                return ResourceManager.GetString("UDV_Screen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 窗口 的本地化字符串。
        /// </summary>
        public static string UDV_Window {
            get {
                return ResourceManager.GetString("UDV_Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 动作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Action {
            get {
                return ResourceManager.GetString("UDVAction_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 动作类型 的本地化字符串。
        /// </summary>
        public static string UDVAction_ActionType {
            get {
                return ResourceManager.GetString("UDVAction_ActionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 获取器动作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Getter {
            get {
                return ResourceManager.GetString("UDVAction_Getter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插件命令 的本地化字符串。
        /// </summary>
        public static string UDVAction_PluginCommand {
            get {
                return ResourceManager.GetString("UDVAction_PluginCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插件模块 的本地化字符串。
        /// </summary>
        public static string UDVAction_PluginModule {
            get {
                return ResourceManager.GetString("UDVAction_PluginModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 画面动作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Screen {
            get {
                return ResourceManager.GetString("UDVAction_Screen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脚本方法 的本地化字符串。
        /// </summary>
        public static string UDVAction_ScriptMethod {
            get {
                return ResourceManager.GetString("UDVAction_ScriptMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置器动作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Setter {
            get {
                return ResourceManager.GetString("UDVAction_Setter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 窗体动作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Window {
            get {
                return ResourceManager.GetString("UDVAction_Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 增加历史 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Add {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序执行至： 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_At {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_At", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 满后自动重置 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_AutoReset {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_AutoReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 修改历史 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Change {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 满采取措施： 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_FullHandle {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_FullHandle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最大采样数： 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_FullLimitation {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_FullLimitation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 常规 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_General {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时触发 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_IsClock {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_IsClock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时采样 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_IsTimer {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_IsTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 位触发 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_IsTrigger {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_IsTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项： 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Items {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 语言 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Language {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分钟 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Minute {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 名称 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Name {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 以下关闭需要用到电脑中的 Microsoft Graph 4.0 组件（仅中文Excel/操作系统支持） 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Notice {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Notice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除历史 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Remove {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清除全部历史 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_RemoveAll {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_RemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动模式 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_SampleMode {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_SampleMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样次数： 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_SampleNumber {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_SampleNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 秒 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Second {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止采样 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_StopSample {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_StopSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样时间： 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_TimeSpan {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_TimeSpan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 触发位地址 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_TriggerBit {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_TriggerBit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string UDVHistoryItem_Address {
            get {
                return ResourceManager.GetString("UDVHistoryItem_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型 的本地化字符串。
        /// </summary>
        public static string UDVHistoryItem_DataType {
            get {
                return ResourceManager.GetString("UDVHistoryItem_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更多 的本地化字符串。
        /// </summary>
        public static string UDVHistoryItem_More {
            get {
                return ResourceManager.GetString("UDVHistoryItem_More", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 名称 的本地化字符串。
        /// </summary>
        public static string UDVHistoryItem_Name {
            get {
                return ResourceManager.GetString("UDVHistoryItem_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 显示类型 的本地化字符串。
        /// </summary>
        public static string UDVHistoryItem_ShowType {
            get {
                return ResourceManager.GetString("UDVHistoryItem_ShowType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脚本编辑 的本地化字符串。
        /// </summary>
        public static string UDVScriptEdit {
            get {
                return ResourceManager.GetString("UDVScriptEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 核心控件 的本地化字符串。
        /// </summary>
        public static string UDVToolBox_BaseControl {
            get {
                return ResourceManager.GetString("UDVToolBox_BaseControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 版式集合 的本地化字符串。
        /// </summary>
        public static string UDVToolBox_LayoutCollection {
            get {
                return ResourceManager.GetString("UDVToolBox_LayoutCollection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作控件 的本地化字符串。
        /// </summary>
        public static string UDVToolBox_OperationControl {
            get {
                return ResourceManager.GetString("UDVToolBox_OperationControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标签组(未定义) 的本地化字符串。
        /// </summary>
        public static string UndefinedLabelListName {
            get {
                return ResourceManager.GetString("UndefinedLabelListName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴参数设置 的本地化字符串。
        /// </summary>
        public static string UnitParamsSetting {
            get {
                return ResourceManager.GetString("UnitParamsSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未知错误 的本地化字符串。
        /// </summary>
        public static string UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {未知} 的本地化字符串。
        /// </summary>
        public static string UnknownValue {
            get {
                return ResourceManager.GetString("UnknownValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持分享CAN节点 的本地化字符串。
        /// </summary>
        public static string Unsupported_Distribute_CANNode {
            get {
                return ResourceManager.GetString("Unsupported_Distribute_CANNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持编辑中断程序 的本地化字符串。
        /// </summary>
        public static string Unsupported_Interrupt {
            get {
                return ResourceManager.GetString("Unsupported Interrupt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持的命令 的本地化字符串。
        /// </summary>
        public static string UNSUPPORTED_ORDER {
            get {
                return ResourceManager.GetString("UNSUPPORTED_ORDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持的ATCH指令格式（不支持在ATCH中使用局部变量） 的本地化字符串。
        /// </summary>
        public static string UnsupportLocalVarToATCH {
            get {
                return ResourceManager.GetString("UnsupportLocalVarToATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计算校验中 的本地化字符串。
        /// </summary>
        public static string UpgrateDialog_Computing {
            get {
                return ResourceManager.GetString("UpgrateDialog_Computing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯检测 的本地化字符串。
        /// </summary>
        public static string UploadDialog_CommDetect {
            get {
                return ResourceManager.GetString("UploadDialog_CommDetect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯测试 的本地化字符串。
        /// </summary>
        public static string UploadDialog_CommTest {
            get {
                return ResourceManager.GetString("UploadDialog_CommTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上传 的本地化字符串。
        /// </summary>
        public static string UploadDialog_Upload {
            get {
                return ResourceManager.GetString("UploadDialog_Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计算PLC模式下不能上传(连模拟器也不行) 的本地化字符串。
        /// </summary>
        public static string UploadRunner_CannotUpload {
            get {
                return ResourceManager.GetString("UploadRunner_CannotUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序校验 的本地化字符串。
        /// </summary>
        public static string UploadView_BackWork {
            get {
                return ResourceManager.GetString("UploadView_BackWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序注释 的本地化字符串。
        /// </summary>
        public static string UploadView_Comment {
            get {
                return ResourceManager.GetString("UploadView_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 执行初始化 的本地化字符串。
        /// </summary>
        public static string UploadView_Initialize {
            get {
                return ResourceManager.GetString("UploadView_Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模块属性参数 的本地化字符串。
        /// </summary>
        public static string UploadView_ModifyParameters {
            get {
                return ResourceManager.GetString("UploadView_ModifyParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模块参数 的本地化字符串。
        /// </summary>
        public static string UploadView_Parameters {
            get {
                return ResourceManager.GetString("UploadView_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序下载 的本地化字符串。
        /// </summary>
        public static string UploadView_Program {
            get {
                return ResourceManager.GetString("UploadView_Program", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 执行模块属性参数下载 的本地化字符串。
        /// </summary>
        public static string UploadView_UploadConfig {
            get {
                return ResourceManager.GetString("UploadView_UploadConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据准备中 的本地化字符串。
        /// </summary>
        public static string UploadView_UploadData {
            get {
                return ResourceManager.GetString("UploadView_UploadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载过程响应超时 的本地化字符串。
        /// </summary>
        public static string USB_DOWNLOAD_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("USB_DOWNLOAD_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_Address {
            get {
                return ResourceManager.GetString("ValElemExcel_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_Comment {
            get {
                return ResourceManager.GetString("ValElemExcel_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_DataType {
            get {
                return ResourceManager.GetString("ValElemExcel_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标签 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_Label {
            get {
                return ResourceManager.GetString("ValElemExcel_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 要设置的值 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_SetValue {
            get {
                return ResourceManager.GetString("ValElemExcel_SetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 实时值 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_Value {
            get {
                return ResourceManager.GetString("ValElemExcel_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址/编码 的本地化字符串。
        /// </summary>
        public static string ValElemMode_EPID {
            get {
                return ResourceManager.GetString("ValElemMode_EPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 物理值 的本地化字符串。
        /// </summary>
        public static string ValElemMode_NewItem {
            get {
                return ResourceManager.GetString("ValElemMode_NewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 监视 的本地化字符串。
        /// </summary>
        public static string ValElemMode_NewTable {
            get {
                return ResourceManager.GetString("ValElemMode_NewTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴位置 的本地化字符串。
        /// </summary>
        public static string ValElemMode_TECAM {
            get {
                return ResourceManager.GetString("ValElemMode_TECAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加数量 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_AddNumber {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_AddNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加跨度 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_AddSpan {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_AddSpan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变量名格式： 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_Alias {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 追加变量序号 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_AliasAppendIndex {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_AliasAppendIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基础 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_Base {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释格式： 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_Comment {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释变化表达式： 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_CommentExpression {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_CommentExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型： 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_DataType {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 偏移量 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_Offset {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基础 的本地化字符串。
        /// </summary>
        public static string ValElemTab_Base {
            get {
                return ResourceManager.GetString("ValElemTab_Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 系统 的本地化字符串。
        /// </summary>
        public static string ValElemTab_System {
            get {
                return ResourceManager.GetString("ValElemTab_System", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始监视值： 的本地化字符串。
        /// </summary>
        public static string ValInfoMoveDialog_From {
            get {
                return ResourceManager.GetString("ValInfoMoveDialog_From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目标值： 的本地化字符串。
        /// </summary>
        public static string ValInfoMoveDialog_To {
            get {
                return ResourceManager.GetString("ValInfoMoveDialog_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string ValInitExcel_Address {
            get {
                return ResourceManager.GetString("ValInitExcel_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型 的本地化字符串。
        /// </summary>
        public static string ValInitExcel_DataType {
            get {
                return ResourceManager.GetString("ValInitExcel_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 要设置的值 的本地化字符串。
        /// </summary>
        public static string ValInitExcel_SetValue {
            get {
                return ResourceManager.GetString("ValInitExcel_SetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址/编码 的本地化字符串。
        /// </summary>
        public static string ValInitMode_EPID {
            get {
                return ResourceManager.GetString("ValInitMode_EPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 物理值 的本地化字符串。
        /// </summary>
        public static string ValInitMode_NewItem {
            get {
                return ResourceManager.GetString("ValInitMode_NewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始预设 的本地化字符串。
        /// </summary>
        public static string ValInitMode_NewTable {
            get {
                return ResourceManager.GetString("ValInitMode_NewTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴位置 的本地化字符串。
        /// </summary>
        public static string ValInitMode_TECAM {
            get {
                return ResourceManager.GetString("ValInitMode_TECAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基址类型 的本地化字符串。
        /// </summary>
        public static string ValInitPlcLoadDialog_BaseType {
            get {
                return ResourceManager.GetString("ValInitPlcLoadDialog_BaseType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加载数量 的本地化字符串。
        /// </summary>
        public static string ValInitPlcLoadDialog_Count {
            get {
                return ResourceManager.GetString("ValInitPlcLoadDialog_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型 的本地化字符串。
        /// </summary>
        public static string ValInitPlcLoadDialog_DataType {
            get {
                return ResourceManager.GetString("ValInitPlcLoadDialog_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始值 的本地化字符串。
        /// </summary>
        public static string ValInitPlcLoadDialog_NewTableName {
            get {
                return ResourceManager.GetString("ValInitPlcLoadDialog_NewTableName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始地址 的本地化字符串。
        /// </summary>
        public static string ValInitPlcLoadDialog_Start {
            get {
                return ResourceManager.GetString("ValInitPlcLoadDialog_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 默认 的本地化字符串。
        /// </summary>
        public static string ValInitTab_Default {
            get {
                return ResourceManager.GetString("ValInitTab_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string ValMoniExcel_Address {
            get {
                return ResourceManager.GetString("ValMoniExcel_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型 的本地化字符串。
        /// </summary>
        public static string ValMoniExcel_DataType {
            get {
                return ResourceManager.GetString("ValMoniExcel_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 要设置的值 的本地化字符串。
        /// </summary>
        public static string ValMoniExcel_SetValue {
            get {
                return ResourceManager.GetString("ValMoniExcel_SetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 实时值 的本地化字符串。
        /// </summary>
        public static string ValMoniExcel_Value {
            get {
                return ResourceManager.GetString("ValMoniExcel_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 完整梯形图 的本地化字符串。
        /// </summary>
        public static string ValMoniLad_All {
            get {
                return ResourceManager.GetString("ValMoniLad_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前可见 的本地化字符串。
        /// </summary>
        public static string ValMoniLad_Current {
            get {
                return ResourceManager.GetString("ValMoniLad_Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址/编码 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_EPID {
            get {
                return ResourceManager.GetString("ValMoniMode_EPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 物理值 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_NewItem {
            get {
                return ResourceManager.GetString("ValMoniMode_NewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自定义 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_NewTable {
            get {
                return ResourceManager.GetString("ValMoniMode_NewTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 快速 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_Quick {
            get {
                return ResourceManager.GetString("ValMoniMode_Quick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴位置 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_TECAM {
            get {
                return ResourceManager.GetString("ValMoniMode_TECAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 完整网络 的本地化字符串。
        /// </summary>
        public static string ValMoniNet_All {
            get {
                return ResourceManager.GetString("ValMoniNet_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择范围 的本地化字符串。
        /// </summary>
        public static string ValMoniNet_Range {
            get {
                return ResourceManager.GetString("ValMoniNet_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 默认 的本地化字符串。
        /// </summary>
        public static string ValMoniTab_Default {
            get {
                return ResourceManager.GetString("ValMoniTab_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴参数统一存储 的本地化字符串。
        /// </summary>
        public static string ValMoniUnitsProcessMode_AllOneTable {
            get {
                return ResourceManager.GetString("ValMoniUnitsProcessMode_AllOneTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴参数分开存储 的本地化字符串。
        /// </summary>
        public static string ValMoniUnitsProcessMode_TablePerUnits {
            get {
                return ResourceManager.GetString("ValMoniUnitsProcessMode_TablePerUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建值 的本地化字符串。
        /// </summary>
        public static string ValPath_Create {
            get {
                return ResourceManager.GetString("ValPath_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导出值 的本地化字符串。
        /// </summary>
        public static string ValPath_Export {
            get {
                return ResourceManager.GetString("ValPath_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 历史值 的本地化字符串。
        /// </summary>
        public static string ValPath_Historical_Data {
            get {
                return ResourceManager.GetString("ValPath_Historical_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 收起历史值 的本地化字符串。
        /// </summary>
        public static string ValPath_Historical_Data_Close {
            get {
                return ResourceManager.GetString("ValPath_Historical_Data_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入值 的本地化字符串。
        /// </summary>
        public static string ValPath_Import {
            get {
                return ResourceManager.GetString("ValPath_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除值 的本地化字符串。
        /// </summary>
        public static string ValPath_Remove {
            get {
                return ResourceManager.GetString("ValPath_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除全部值 的本地化字符串。
        /// </summary>
        public static string ValPath_RemoveAll {
            get {
                return ResourceManager.GetString("ValPath_RemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string ValPathExcel_Address {
            get {
                return ResourceManager.GetString("ValPathExcel_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型 的本地化字符串。
        /// </summary>
        public static string ValPathExcel_DataType {
            get {
                return ResourceManager.GetString("ValPathExcel_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 显示格式 的本地化字符串。
        /// </summary>
        public static string ValPathExcel_Show {
            get {
                return ResourceManager.GetString("ValPathExcel_Show", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址/编码 的本地化字符串。
        /// </summary>
        public static string ValPathMode_NewItem {
            get {
                return ResourceManager.GetString("ValPathMode_NewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待切换设备 的本地化字符串。
        /// </summary>
        public static string Wait_For_Switch_Devices {
            get {
                return ResourceManager.GetString("Wait_For_Switch_Devices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在分析网络段 的本地化字符串。
        /// </summary>
        public static string WaitingForNetworkDetecting {
            get {
                return ResourceManager.GetString("WaitingForNetworkDetecting", resourceCulture);
            }
        }
    }
}
