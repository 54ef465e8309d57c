namespace Draverio.Common.Properties {
    public partial class Resources {
        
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
        ///   查找类似 启动速度 的本地化字符串。
        /// </summary>
        public static string TECAM_StartVelocity {
            get {
                return ResourceManager.GetString("TECAM_StartVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 状态起始地址 的本地化字符串。
        /// </summary>
        public static string TECAM_StatusAddr {
            get {
                return ResourceManager.GetString("TECAM_StatusAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 状态偏移位地址 的本地化字符串。
        /// </summary>
        public static string TECAM_StatusBitAddr {
            get {
                return ResourceManager.GetString("TECAM_StatusBitAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 角度比例 的本地化字符串。
        /// </summary>
        public static string TECAM_SyncDegree {
            get {
                return ResourceManager.GetString("TECAM_SyncDegree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始角度 的本地化字符串。
        /// </summary>
        public static string TECAM_SyncStartDegree {
            get {
                return ResourceManager.GetString("TECAM_SyncStartDegree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始位置 的本地化字符串。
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
        ///   查找类似 加速速度 的本地化字符串。
        /// </summary>
        public static string TECAM_XAAccelerate {
            get {
                return ResourceManager.GetString("TECAM_XAAccelerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XAcceLength {
            get {
                return ResourceManager.GetString("TECAM_XAcceLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减速长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XDeceLength {
            get {
                return ResourceManager.GetString("TECAM_XDeceLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 匀速长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XNtopLength {
            get {
                return ResourceManager.GetString("TECAM_XNtopLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 功能码 的本地化字符串。
        /// </summary>
        public static string TECAM_XPower {
            get {
                return ResourceManager.GetString("TECAM_XPower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动等待长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XPreWaitLength {
            get {
                return ResourceManager.GetString("TECAM_XPreWaitLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 同步长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XPtonLength {
            get {
                return ResourceManager.GetString("TECAM_XPtonLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移动方式 的本地化字符串。
        /// </summary>
        public static string TECAM_XRoundMove {
            get {
                return ResourceManager.GetString("TECAM_XRoundMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 转动脉冲量 的本地化字符串。
        /// </summary>
        public static string TECAM_XRoundPulse {
            get {
                return ResourceManager.GetString("TECAM_XRoundPulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 同步控制长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XSyncLength {
            get {
                return ResourceManager.GetString("TECAM_XSyncLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 总运行长度 的本地化字符串。
        /// </summary>
        public static string TECAM_XTotalLength {
            get {
                return ResourceManager.GetString("TECAM_XTotalLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 匀速速度 的本地化字符串。
        /// </summary>
        public static string TECAM_XVVelocity {
            get {
                return ResourceManager.GetString("TECAM_XVVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 速度移动位置 的本地化字符串。
        /// </summary>
        public static string TECAM_XYMove {
            get {
                return ResourceManager.GetString("TECAM_XYMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 滚轮直径 的本地化字符串。
        /// </summary>
        public static string TECAM_YDiameter {
            get {
                return ResourceManager.GetString("TECAM_YDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴极限速度 的本地化字符串。
        /// </summary>
        public static string TECAM_YLimitedVelocity {
            get {
                return ResourceManager.GetString("TECAM_YLimitedVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴极限脉冲量 的本地化字符串。
        /// </summary>
        public static string TECAM_YLimitLength {
            get {
                return ResourceManager.GetString("TECAM_YLimitLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴功能码 的本地化字符串。
        /// </summary>
        public static string TECAM_YPower {
            get {
                return ResourceManager.GetString("TECAM_YPower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴移动方式 的本地化字符串。
        /// </summary>
        public static string TECAM_YRoundMove {
            get {
                return ResourceManager.GetString("TECAM_YRoundMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴脉冲量 的本地化字符串。
        /// </summary>
        public static string TECAM_YRoundPulse {
            get {
                return ResourceManager.GetString("TECAM_YRoundPulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 校验过程中不允许修改 的本地化字符串。
        /// </summary>
        public static string TECAMDATASET_DisableWhileCal {
            get {
                return ResourceManager.GetString("TECAMDATASET_DisableWhileCal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 连接时不允许修改 的本地化字符串。
        /// </summary>
        public static string TECAMDATASET_DisableWhileConn {
            get {
                return ResourceManager.GetString("TECAMDATASET_DisableWhileConn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 该行号已经存在 的本地化字符串。
        /// </summary>
        public static string TECAMDATASET_OrderDuplicated {
            get {
                return ResourceManager.GetString("TECAMDATASET_OrderDuplicated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 钢结构（指数加速减速） 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Exp {
            get {
                return ResourceManager.GetString("TECAMLineType_Exp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 钢结构（直线形加速减速） 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Line {
            get {
                return ResourceManager.GetString("TECAMLineType_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 钢结构（多项式2加速减速） 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Polygen2 {
            get {
                return ResourceManager.GetString("TECAMLineType_Polygen2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 钢结构（多项式3加速减速） 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Polygen3 {
            get {
                return ResourceManager.GetString("TECAMLineType_Polygen3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 钢结构（正弦加减速） 的本地化字符串。
        /// </summary>
        public static string TECAMLineType_Sin {
            get {
                return ResourceManager.GetString("TECAMLineType_Sin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前模板文件夹中没有可用的模板 的本地化字符串。
        /// </summary>
        public static string TemplateFolder_EmptyToolTip {
            get {
                return ResourceManager.GetString("TemplateFolder_EmptyToolTip", resourceCulture);
            }
        }
        
        public static string Test_Input_Paths {
            get {
                return ResourceManager.GetString("Test_Input_Paths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 应用版本不支持在线下载功能 的本地化字符串。
        /// </summary>
        public static string The_APP_Version_Does_Not_Support_Online_Download {
            get {
                return ResourceManager.GetString("The_APP_Version_Does_Not_Support_Online_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 简易版本不支持除程序外的其他下载功能 的本地化字符串。
        /// </summary>
        public static string The_IAP_Version_Does_Not_Support_Complete_Download {
            get {
                return ResourceManager.GetString("The_IAP_Version_Does_Not_Support_Complete_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 暗蓝色 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Blue {
            get {
                return ResourceManager.GetString("ThemeSelecting_Blue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 发光的蓝色 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Blue_Desc {
            get {
                return ResourceManager.GetString("ThemeSelecting_Blue_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 深色 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Dark {
            get {
                return ResourceManager.GetString("ThemeSelecting_Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 暗色调的黑白灰色 的本地化字符串。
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
        ///   查找类似 亮色调的黑白灰色 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Light_Desc {
            get {
                return ResourceManager.GetString("ThemeSelecting_Light_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主题选择 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Title {
            get {
                return ResourceManager.GetString("ThemeSelecting_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时器单位 天 的本地化字符串。
        /// </summary>
        public static string Time_Day {
            get {
                return ResourceManager.GetString("Time_Day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时器单位 时 的本地化字符串。
        /// </summary>
        public static string Time_Hour {
            get {
                return ResourceManager.GetString("Time_Hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时器单位 分 的本地化字符串。
        /// </summary>
        public static string Time_Minute {
            get {
                return ResourceManager.GetString("Time_Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时器中断 100ms 的本地化字符串。
        /// </summary>
        public static string Timer100ms {
            get {
                return ResourceManager.GetString("Timer100ms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时器中断 10ms 的本地化字符串。
        /// </summary>
        public static string Timer10ms {
            get {
                return ResourceManager.GetString("Timer10ms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时器中断 1ms 的本地化字符串。
        /// </summary>
        public static string Timer1ms {
            get {
                return ResourceManager.GetString("Timer1ms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 WindSight 欢迎您 的本地化字符串。
        /// </summary>
        public static string Title_FirstStartup {
            get {
                return ResourceManager.GetString("Title_FirstStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 暂无元素可供搜索 的本地化字符串。
        /// </summary>
        public static string TL_ListInSearch_EmptyToolTip {
            get {
                return ResourceManager.GetString("TL_ListInSearch_EmptyToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 大写锁定已开启 的本地化字符串。
        /// </summary>
        public static string Tooltip_CapslockIsOpened {
            get {
                return ResourceManager.GetString("Tooltip_CapslockIsOpened", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加一条命令 的本地化字符串。
        /// </summary>
        public static string ToplineCommandConfigDialog_Add {
            get {
                return ResourceManager.GetString("ToplineCommandConfigDialog_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除当前行 的本地化字符串。
        /// </summary>
        public static string ToplineCommandConfigDialog_Remove {
            get {
                return ResourceManager.GetString("ToplineCommandConfigDialog_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 转为串口实现 的本地化字符串。
        /// </summary>
        public static string TurnToSerialPort {
            get {
                return ResourceManager.GetString("TurnToSerialPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文本文件 的本地化字符串。
        /// </summary>
        public static string TxtFile {
            get {
                return ResourceManager.GetString("TxtFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置警告数据 的本地化字符串。
        /// </summary>
        public static string UDV_Alert {
            get {
                return ResourceManager.GetString("UDV_Alert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置历史数据 的本地化字符串。
        /// </summary>
        public static string UDV_History {
            get {
                return ResourceManager.GetString("UDV_History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置全局数据 的本地化字符串。
        /// </summary>
        public static string UDV_Project {
            get {
                return ResourceManager.GetString("UDV_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置画面数据 的本地化字符串。
        /// </summary>
        public static string UDV_Screen {
            get {
                return ResourceManager.GetString("UDV_Screen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置窗口数据 的本地化字符串。
        /// </summary>
        public static string UDV_Window {
            get {
                return ResourceManager.GetString("UDV_Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Action {
            get {
                return ResourceManager.GetString("UDVAction_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作类型 的本地化字符串。
        /// </summary>
        public static string UDVAction_ActionType {
            get {
                return ResourceManager.GetString("UDVAction_ActionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 取数据操作 的本地化字符串。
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
        ///   查找类似 画面操作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Screen {
            get {
                return ResourceManager.GetString("UDVAction_Screen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脚本操作 的本地化字符串。
        /// </summary>
        public static string UDVAction_ScriptMethod {
            get {
                return ResourceManager.GetString("UDVAction_ScriptMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存数据操作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Setter {
            get {
                return ResourceManager.GetString("UDVAction_Setter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 窗口操作 的本地化字符串。
        /// </summary>
        public static string UDVAction_Window {
            get {
                return ResourceManager.GetString("UDVAction_Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 增加一条采样项目 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Add {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_At {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_At", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写满之后自动清除 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_AutoReset {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_AutoReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变化触发 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Change {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件写满将会当前文件并开始新文件 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_FullHandle {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_FullHandle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件写满时将不会继续写，直到手动将其清空 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_FullLimitation {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_FullLimitation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存储 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_General {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定点触发 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_IsClock {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_IsClock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 时间触发 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_IsTimer {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_IsTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 触发器触发 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_IsTrigger {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_IsTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Items {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件语言 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Language {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Minute {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件名称 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Name {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (提示：输入局部性合同名称，可自动筛选) 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Notice {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Notice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除当前行 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_Remove {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除所有采样条目 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_RemoveAll {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_RemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样参数：模式 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_SampleMode {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_SampleMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样参数：采样个数 的本地化字符串。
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
        ///   查找类似 写满停止 的本地化字符串。
        /// </summary>
        public static string UDVHistoryDialog_StopSample {
            get {
                return ResourceManager.GetString("UDVHistoryDialog_StopSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样参数：采样时间 的本地化字符串。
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
        ///   查找类似 采样地址 的本地化字符串。
        /// </summary>
        public static string UDVHistoryItem_Address {
            get {
                return ResourceManager.GetString("UDVHistoryItem_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样数据类型 的本地化字符串。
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
        ///   查找类似 采样名称 的本地化字符串。
        /// </summary>
        public static string UDVHistoryItem_Name {
            get {
                return ResourceManager.GetString("UDVHistoryItem_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样显示类型 的本地化字符串。
        /// </summary>
        public static string UDVHistoryItem_ShowType {
            get {
                return ResourceManager.GetString("UDVHistoryItem_ShowType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脚本编译 的本地化字符串。
        /// </summary>
        public static string UDVScriptEdit {
            get {
                return ResourceManager.GetString("UDVScriptEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基础控件 的本地化字符串。
        /// </summary>
        public static string UDVToolBox_BaseControl {
            get {
                return ResourceManager.GetString("UDVToolBox_BaseControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 布局容器 的本地化字符串。
        /// </summary>
        public static string UDVToolBox_LayoutCollection {
            get {
                return ResourceManager.GetString("UDVToolBox_LayoutCollection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作型控件 的本地化字符串。
        /// </summary>
        public static string UDVToolBox_OperationControl {
            get {
                return ResourceManager.GetString("UDVToolBox_OperationControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未定义列表 的本地化字符串。
        /// </summary>
        public static string UndefinedLabelListName {
            get {
                return ResourceManager.GetString("UndefinedLabelListName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 单元参数设置 的本地化字符串。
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
        ///   查找类似 未知值 的本地化字符串。
        /// </summary>
        public static string UnknownValue {
            get {
                return ResourceManager.GetString("UnknownValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所选PLC型号不支持多个CAN轴分配 的本地化字符串。
        /// </summary>
        public static string Unsupported_Distribute_CANNode {
            get {
                return ResourceManager.GetString("Unsupported_Distribute_CANNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 仅支持外部中断 的本地化字符串。
        /// </summary>
        public static string Unsupported_Interrupt {
            get {
                return ResourceManager.GetString("Unsupported Interrupt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不支持此类命令 的本地化字符串。
        /// </summary>
        public static string UNSUPPORTED_ORDER {
            get {
                return ResourceManager.GetString("UNSUPPORTED_ORDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无法监控局部变量地址 的本地化字符串。
        /// </summary>
        public static string UnsupportLocalVarToATCH {
            get {
                return ResourceManager.GetString("UnsupportLocalVarToATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在计算中... 的本地化字符串。
        /// </summary>
        public static string UpgrateDialog_Computing {
            get {
                return ResourceManager.GetString("UpgrateDialog_Computing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在检测通信端口 的本地化字符串。
        /// </summary>
        public static string UploadDialog_CommDetect {
            get {
                return ResourceManager.GetString("UploadDialog_CommDetect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在通信测试 的本地化字符串。
        /// </summary>
        public static string UploadDialog_CommTest {
            get {
                return ResourceManager.GetString("UploadDialog_CommTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在下载 的本地化字符串。
        /// </summary>
        public static string UploadDialog_Upload {
            get {
                return ResourceManager.GetString("UploadDialog_Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有元素可供下载 的本地化字符串。
        /// </summary>
        public static string UploadRunner_CannotUpload {
            get {
                return ResourceManager.GetString("UploadRunner_CannotUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 后台监视下载 的本地化字符串。
        /// </summary>
        public static string UploadView_BackWork {
            get {
                return ResourceManager.GetString("UploadView_BackWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释下载 的本地化字符串。
        /// </summary>
        public static string UploadView_Comment {
            get {
                return ResourceManager.GetString("UploadView_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始值下载 的本地化字符串。
        /// </summary>
        public static string UploadView_Initialize {
            get {
                return ResourceManager.GetString("UploadView_Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 单元参数下载 的本地化字符串。
        /// </summary>
        public static string UploadView_ModifyParameters {
            get {
                return ResourceManager.GetString("UploadView_ModifyParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置参数下载 的本地化字符串。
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
        ///   查找类似 下载配置 的本地化字符串。
        /// </summary>
        public static string UploadView_UploadConfig {
            get {
                return ResourceManager.GetString("UploadView_UploadConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载数据 的本地化字符串。
        /// </summary>
        public static string UploadView_UploadData {
            get {
                return ResourceManager.GetString("UploadView_UploadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 USB 下载超时 的本地化字符串。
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
        ///   查找类似 注释  的本地化字符串。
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
        ///   查找类似 标识符 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_Label {
            get {
                return ResourceManager.GetString("ValElemExcel_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入数值 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_SetValue {
            get {
                return ResourceManager.GetString("ValElemExcel_SetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前值 的本地化字符串。
        /// </summary>
        public static string ValElemExcel_Value {
            get {
                return ResourceManager.GetString("ValElemExcel_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编程 的本地化字符串。
        /// </summary>
        public static string ValElemMode_EPID {
            get {
                return ResourceManager.GetString("ValElemMode_EPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手动添加元素 的本地化字符串。
        /// </summary>
        public static string ValElemMode_NewItem {
            get {
                return ResourceManager.GetString("ValElemMode_NewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 批量增加元素 的本地化字符串。
        /// </summary>
        public static string ValElemMode_NewTable {
            get {
                return ResourceManager.GetString("ValElemMode_NewTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 每可增加间隔 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_AddSpan {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_AddSpan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 （前置部分）标识符 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_Alias {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 （后置部分）标识符号 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_AliasAppendIndex {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_AliasAppendIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变量乘数 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_Base {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 （二排后置部分）注释窗口 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_CommentExpression {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_CommentExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_DataType {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变量偏移 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_Offset {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基本 的本地化字符串。
        /// </summary>
        public static string ValElemTab_Base {
            get {
                return ResourceManager.GetString("ValElemTab_Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 系统变量 的本地化字符串。
        /// </summary>
        public static string ValElemTab_System {
            get {
                return ResourceManager.GetString("ValElemTab_System", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 修改范围起始 的本地化字符串。
        /// </summary>
        public static string ValInfoMoveDialog_From {
            get {
                return ResourceManager.GetString("ValInfoMoveDialog_From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 终止 的本地化字符串。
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
        ///   查找类似 设置数值 的本地化字符串。
        /// </summary>
        public static string ValInitExcel_SetValue {
            get {
                return ResourceManager.GetString("ValInitExcel_SetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编程 的本地化字符串。
        /// </summary>
        public static string ValInitMode_EPID {
            get {
                return ResourceManager.GetString("ValInitMode_EPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手动添加元素 的本地化字符串。
        /// </summary>
        public static string ValInitMode_NewItem {
            get {
                return ResourceManager.GetString("ValInitMode_NewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动加载选项 的本地化字符串。
        /// </summary>
        public static string ValInitMode_NewTable {
            get {
                return ResourceManager.GetString("ValInitMode_NewTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基础类型 的本地化字符串。
        /// </summary>
        public static string ValInitPlcLoadDialog_BaseType {
            get {
                return ResourceManager.GetString("ValInitPlcLoadDialog_BaseType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 元素数量 的本地化字符串。
        /// </summary>
        public static string ValInitPlcLoadDialog_Count {
            get {
                return ResourceManager.GetString("ValInitPlcLoadDialog_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似  元素数据类型 的本地化字符串。
        /// </summary>
        public static string ValInitPlcLoadDialog_DataType {
            get {
                return ResourceManager.GetString("ValInitPlcLoadDialog_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 表格名/列表名 的本地化字符串。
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
        ///   查找类似 基础 的本地化字符串。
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
        ///   查找类似 设置数值 的本地化字符串。
        /// </summary>
        public static string ValMoniExcel_SetValue {
            get {
                return ResourceManager.GetString("ValMoniExcel_SetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前监视值 的本地化字符串。
        /// </summary>
        public static string ValMoniExcel_Value {
            get {
                return ResourceManager.GetString("ValMoniExcel_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有程序 的本地化字符串。
        /// </summary>
        public static string ValMoniLad_All {
            get {
                return ResourceManager.GetString("ValMoniLad_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前POU 的本地化字符串。
        /// </summary>
        public static string ValMoniLad_Current {
            get {
                return ResourceManager.GetString("ValMoniLad_Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编程 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_EPID {
            get {
                return ResourceManager.GetString("ValMoniMode_EPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手动添加元素 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_NewItem {
            get {
                return ResourceManager.GetString("ValMoniMode_NewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 批量增加元素 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_NewTable {
            get {
                return ResourceManager.GetString("ValMoniMode_NewTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 一般模式 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_Quick {
            get {
                return ResourceManager.GetString("ValMoniMode_Quick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 监视所有 的本地化字符串。
        /// </summary>
        public static string ValMoniNet_All {
            get {
                return ResourceManager.GetString("ValMoniNet_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 局部监视 的本地化字符串。
        /// </summary>
        public static string ValMoniNet_Range {
            get {
                return ResourceManager.GetString("ValMoniNet_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基础选项 的本地化字符串。
        /// </summary>
        public static string ValMoniTab_Default {
            get {
                return ResourceManager.GetString("ValMoniTab_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有数据处理为一个列表(清空) 的本地化字符串。
        /// </summary>
        public static string ValMoniUnitsProcessMode_AllOneTable {
            get {
                return ResourceManager.GetString("ValMoniUnitsProcessMode_AllOneTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 每个单元生成一个单独列表 的本地化字符串。
        /// </summary>
        public static string ValMoniUnitsProcessMode_TablePerUnits {
            get {
                return ResourceManager.GetString("ValMoniUnitsProcessMode_TablePerUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据操作 的本地化字符串。
        /// </summary>
        public static string ValPath_Create {
            get {
                return ResourceManager.GetString("ValPath_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导出 的本地化字符串。
        /// </summary>
        public static string ValPath_Export {
            get {
                return ResourceManager.GetString("ValPath_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样数据 的本地化字符串。
        /// </summary>
        public static string ValPath_Historical_Data {
            get {
                return ResourceManager.GetString("ValPath_Historical_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭采样 的本地化字符串。
        /// </summary>
        public static string ValPath_Historical_Data_Close {
            get {
                return ResourceManager.GetString("ValPath_Historical_Data_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入 的本地化字符串。
        /// </summary>
        public static string ValPath_Import {
            get {
                return ResourceManager.GetString("ValPath_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除当前行 的本地化字符串。
        /// </summary>
        public static string ValPath_Remove {
            get {
                return ResourceManager.GetString("ValPath_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除所有行 的本地化字符串。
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
        ///   查找类似 说明 的本地化字符串。
        /// </summary>
        public static string ValPathExcel_Show {
            get {
                return ResourceManager.GetString("ValPathExcel_Show", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手动添加元素 的本地化字符串。
        /// </summary>
        public static string ValPathMode_NewItem {
            get {
                return ResourceManager.GetString("ValPathMode_NewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请等待设备切换 的本地化字符串。
        /// </summary>
        public static string Wait_For_Switch_Devices {
            get {
                return ResourceManager.GetString("Wait_For_Switch_Devices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请稍等，网络正在检测中... 的本地化字符串。
        /// </summary>
        public static string WaitingForNetworkDetecting {
            get {
                return ResourceManager.GetString("WaitingForNetworkDetecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 警示 的本地化字符串。
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 看门狗超时 的本地化字符串。
        /// </summary>
        public static string WATCH_DOG_TIMER_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("WATCH_DOG_TIMER_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数面板 的本地化字符串。
        /// </summary>
        public static string Window_Arguments {
            get {
                return ResourceManager.GetString("Window_Arguments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘断点元素集合’面板 的本地化字符串。
        /// </summary>
        public static string Window_BreakpointList {
            get {
                return ResourceManager.GetString("Window_BreakpointList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘断点窗口’面板 的本地化字符串。
        /// </summary>
        public static string Window_Breakpoints {
            get {
                return ResourceManager.GetString("Window_Breakpoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘CODESYS数据类型’面板 的本地化字符串。
        /// </summary>
        public static string Window_CodeSys_DataType {
            get {
                return ResourceManager.GetString("Window_CodeSys_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘CODESYS设备’面板 的本地化字符串。
        /// </summary>
        public static string Window_CodeSys_Device {
            get {
                return ResourceManager.GetString("Window_CodeSys_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘CODESYS工程树’面板 的本地化字符串。
        /// </summary>
        public static string Window_CodeSys_Pous {
            get {
                return ResourceManager.GetString("Window_CodeSys_Pous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘CODESYS资源’面板 的本地化字符串。
        /// </summary>
        public static string Window_CodeSys_Resources {
            get {
                return ResourceManager.GetString("Window_CodeSys_Resources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘编程工具箱’面板 的本地化字符串。
        /// </summary>
        public static string Window_CodeSys_ToolBox {
            get {
                return ResourceManager.GetString("Window_CodeSys_ToolBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘CODESYS画面’面板 的本地化字符串。
        /// </summary>
        public static string Window_CodeSys_Visualize {
            get {
                return ResourceManager.GetString("Window_CodeSys_Visualize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘比较窗口’工具 的本地化字符串。
        /// </summary>
        public static string Window_Compare {
            get {
                return ResourceManager.GetString("Window_Compare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘错误列表’面板 的本地化字符串。
        /// </summary>
        public static string Window_Error {
            get {
                return ResourceManager.GetString("Window_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘正向查找窗口’面板 的本地化字符串。
        /// </summary>
        public static string Window_Find {
            get {
                return ResourceManager.GetString("Window_Find", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘帮助文件目录/使用向导’面板 的本地化字符串。
        /// </summary>
        public static string Window_HelpTree {
            get {
                return ResourceManager.GetString("Window_HelpTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘交互面板’面板 的本地化字符串。
        /// </summary>
        public static string Window_Interaction {
            get {
                return ResourceManager.GetString("Window_Interaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘输出信息’面板 的本地化字符串。
        /// </summary>
        public static string Window_Output {
            get {
                return ResourceManager.GetString("Window_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘项目树’面板 的本地化字符串。
        /// </summary>
        public static string Window_ProjTree {
            get {
                return ResourceManager.GetString("Window_ProjTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ‘替换窗口’面板 的本地化字符串。
        /// </summary>
        public static string Window_Replace {
            get {
                return ResourceManager.GetString("Window_Replace", resourceCulture);
            }
        }
    }
}
