namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    public partial class Resources {

        /// <summary>
        ///   查找类似 轴 00 的 Id 丢失，不可以进行伺服使能操作!!! 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxis_0Id_Initialize {
            get {
                return ResourceManager.GetString("PlsVirtualAxis_0Id_Initialize", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 _PLSVirtual 轴的输出文件路径 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxis_DirectoryPath {
            get {
                return ResourceManager.GetString("PlsVirtualAxis_DirectoryPath", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 用于初始化虚拟脉冲轴（集成于内核，能对虚拟的一个轴进行定位控制，实现突增式加速。该命令带有学习控制功能。使用时，每次和用户任务周期同步执行。执行的结果是按照 dwFreq 规定的速度（Hz）走过 dwLength 的脉冲数。）：
        ///用于对虚拟轴进行的初始化操作。
        ///执行完该功能后才能执行 PlsVirtualStart 进行定位操作，已经进行定位操作的 Acc_value 只有经过 PlsVirtualAxisInitialize 初始 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxis_Initialize_Description {
            get {
                return ResourceManager.GetString("PlsVirtualAxis_Initialize_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加速时间 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_accTime {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_accTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 当前频率 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_curFreq {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_curFreq", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 当前位置 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_curPos {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_curPos", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 减速时间 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_dccTime {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_dccTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 使能时回原点偏移 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_enRegOffset {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_enRegOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 初始位置偏移 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_initPosOffset {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_initPosOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 手动减速关闭时间 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_manDec {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_manDec", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最大频率/Hz 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_maxFreq {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_maxFreq", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 启动频率/Hz 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_startFreq {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_startFreq", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 步长 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_stepLen {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_stepLen", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 目标频率 的本地化字符串。
        /// </summary>
        public static string PlsVirtualAxisDialog_targeFreq {
            get {
                return ResourceManager.GetString("PlsVirtualAxisDialog_targeFreq", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 您即将拔出 {0} 号接口上的插件 的本地化字符串。
        /// </summary>
        public static string PLUGINK1_PULL_OUT {
            get {
                return ResourceManager.GetString("PLUGINK1_PULL_OUT", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 您即将拔出 {0} 号接口上的插件 的本地化字符串。
        /// </summary>
        public static string PLUGINK2_PULL_OUT {
            get {
                return ResourceManager.GetString("PLUGINK2_PULL_OUT", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 波特率 的本地化字符串。
        /// </summary>
        public static string PortSettingDialog_BaudRate {
            get {
                return ResourceManager.GetString("PortSettingDialog_BaudRate", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数据位 的本地化字符串。
        /// </summary>
        public static string PortSettingDialog_DataBits {
            get {
                return ResourceManager.GetString("PortSettingDialog_DataBits", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 帧间隔 的本地化字符串。
        /// </summary>
        public static string PortSettingDialog_FrameInterval {
            get {
                return ResourceManager.GetString("PortSettingDialog_FrameInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 更多... 的本地化字符串。
        /// </summary>
        public static string PortSettingDialog_More {
            get {
                return ResourceManager.GetString("PortSettingDialog_More", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 奇偶校验 的本地化字符串。
        /// </summary>
        public static string PortSettingDialog_Parity {
            get {
                return ResourceManager.GetString("PortSettingDialog_Parity", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 端口
        ///名称 的本地化字符串。
        /// </summary>
        public static string PortSettingDialog_PortName {
            get {
                return ResourceManager.GetString("PortSettingDialog_PortName", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 停止位 的本地化字符串。
        /// </summary>
        public static string PortSettingDialog_StopBits {
            get {
                return ResourceManager.GetString("PortSettingDialog_StopBits", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 超时时间 的本地化字符串。
        /// </summary>
        public static string PortSettingDialog_Timeout {
            get {
                return ResourceManager.GetString("PortSettingDialog_Timeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 标准功能块 的本地化字符串。
        /// </summary>
        public static string PouGroup_StandradFunctionBlocks {
            get {
                return ResourceManager.GetString("PouGroup_StandradFunctionBlocks", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 标准函数 的本地化字符串。
        /// </summary>
        public static string PouGroup_StandradFunctions {
            get {
                return ResourceManager.GetString("PouGroup_StandradFunctions", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 标准程序 的本地化字符串。
        /// </summary>
        public static string PouGroup_StandradPrograms {
            get {
                return ResourceManager.GetString("PouGroup_StandradPrograms", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 用户定义的功能块 的本地化字符串。
        /// </summary>
        public static string PouGruop_UserDefinedFunctionBlocks {
            get {
                return ResourceManager.GetString("PouGruop_UserDefinedFunctionBlocks", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 用户定义的函数 的本地化字符串。
        /// </summary>
        public static string PouGruop_UserDefinedFunctions {
            get {
                return ResourceManager.GetString("PouGruop_UserDefinedFunctions", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 用户定义的程序 的本地化字符串。
        /// </summary>
        public static string PouGruop_UserDefinedPrograms {
            get {
                return ResourceManager.GetString("PouGruop_UserDefinedPrograms", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 断电保持清除错误 的本地化字符串。
        /// </summary>
        public static string POWERDOWN_RST_ERROR {
            get {
                return ResourceManager.GetString("POWERDOWN_RST_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请按任意键&lt;ENTE&gt;进行设置 的本地化字符串。
        /// </summary>
        public static string Press_Any_Key_To_Set {
            get {
                return ResourceManager.GetString("Press_Any_Key_To_Set", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 上一页 的本地化字符串。
        /// </summary>
        public static string PreviousPage {
            get {
                return ResourceManager.GetString("PreviousPage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 打印... 的本地化字符串。
        /// </summary>
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 打印参数变量 的本地化字符串。
        /// </summary>
        public static string Print_MainTitle {
            get {
                return ResourceManager.GetString("Print_MainTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 选择 的本地化字符串。
        /// </summary>
        public static string Print_PageName_Selection {
            get {
                return ResourceManager.GetString("Print_PageName_Selection", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置 的本地化字符串。
        /// </summary>
        public static string Print_PageName_Setup {
            get {
                return ResourceManager.GetString("Print_PageName_Setup", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 您可以选择需要打印的参数变量列表以及参数变量的范围，并可以设置打印的方向、页边距、纸张大小等 的本地化字符串。
        /// </summary>
        public static string Print_Paragraph {
            get {
                return ResourceManager.GetString("Print_Paragraph", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 变量打印 的本地化字符串。
        /// </summary>
        public static string Print_SubtItle {
            get {
                return ResourceManager.GetString("Print_SubtItle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 网络打印机 的本地化字符串。
        /// </summary>
        public static string Printer_Network {
            get {
                return ResourceManager.GetString("Printer_Network", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 元件列表 的本地化字符串。
        /// </summary>
        public static string PrinterType_Elem {
            get {
                return ResourceManager.GetString("PrinterType_Elem", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 功能块参数 的本地化字符串。
        /// </summary>
        public static string PrinterType_FuncBlock {
            get {
                return ResourceManager.GetString("PrinterType_FuncBlock", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 初始化参数 的本地化字符串。
        /// </summary>
        public static string PrinterType_Init {
            get {
                return ResourceManager.GetString("PrinterType_Init", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 modbus站号列表 的本地化字符串。
        /// </summary>
        public static string PrinterType_Modbus {
            get {
                return ResourceManager.GetString("PrinterType_Modbus", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通信参数 的本地化字符串。
        /// </summary>
        public static string PrinterType_Moni {
            get {
                return ResourceManager.GetString("PrinterType_Moni", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 打印预览... 的本地化字符串。
        /// </summary>
        public static string PrintPreview {
            get {
                return ResourceManager.GetString("PrintPreview", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 程序 的本地化字符串。
        /// </summary>
        public static string Program {
            get {
                return ResourceManager.GetString("Program", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 编程单位描述 的本地化字符串。
        /// </summary>
        public static string ProgramComment {
            get {
                return ResourceManager.GetString("ProgramComment", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 工程 的本地化字符串。
        /// </summary>
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 不能编辑 “运行中” 或 “已停机” 状态下的工程
        ///您需要先将K1M和工程一起下载到主机，然后再通过连接主机重新编辑 的本地化字符串。
        /// </summary>
        public static string Project_Buffer_Error {
            get {
                return ResourceManager.GetString("Project_Buffer_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 建立临时工程 的本地化字符串。
        /// </summary>
        public static string ProjectCreate_CreateTemporaryProject {
            get {
                return ResourceManager.GetString("ProjectCreate_CreateTemporaryProject", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 全部 的本地化字符串。
        /// </summary>
        public static string ProjectCreator_All {
            get {
                return ResourceManager.GetString("ProjectCreator_All", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 示例程序 的本地化字符串。
        /// </summary>
        public static string ProjectCreator_Example {
            get {
                return ResourceManager.GetString("ProjectCreator_Example", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 更多模板... 的本地化字符串。
        /// </summary>
        public static string ProjectCreator_LocationBrownzer {
            get {
                return ResourceManager.GetString("ProjectCreator_LocationBrownzer", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 脱机
        ///(无 探测 到  的本地化字符串。
        /// </summary>
        public static string ProjectCreator_Offline {
            get {
                return ResourceManager.GetString("ProjectCreator_Offline", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 在线
        ///段 的本地化字符串。
        /// </summary>
        public static string ProjectCreator_Online {
            get {
                return ResourceManager.GetString("ProjectCreator_Online", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最近使用的模板 的本地化字符串。
        /// </summary>
        public static string ProjectCreator_Recent {
            get {
                return ResourceManager.GetString("ProjectCreator_Recent", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 工程模板类型 的本地化字符串。
        /// </summary>
        public static string ProjectCreator_SortMode {
            get {
                return ResourceManager.GetString("ProjectCreator_SortMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 工程模板 的本地化字符串。
        /// </summary>
        public static string ProjectCreator_Template {
            get {
                return ResourceManager.GetString("ProjectCreator_Template", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模拟
        ///量 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Analog {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Analog", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 波特
        ///率 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_BaudRate {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_BaudRate", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 缓冲
        ///存储器位 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_BufferBits {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_BufferBits", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通道速
        ///度变化 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_ChannelTransformVelocity {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ChannelTransformVelocity", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 校验
        ///代码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_CheckCode {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_CheckCode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 第二路
        ///COM口 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Com2 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com2", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 第二路
        ///COM (RS-232) 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Com232 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com232", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 第三路
        ///COM口 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Com3 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com3", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 第四路
        ///COM口 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Com4 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com4", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 第二路
        ///COM (RS-485) 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Com485 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com485", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数据
        ///位 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_DataBits {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_DataBits", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数据
        ///偏移地址 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_DataOffsetRegister {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_DataOffsetRegister", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数字
        ///量 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_DigitalRange {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_DigitalRange", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 下载
        ///密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_DownloadPassword {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_DownloadPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展
        ///模块 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_ExModule {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ExModule", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 扩展模块
        ///设置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_ExpansionModule {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ExpansionModule", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波
        ///器 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Filter {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Filter", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波
        ///输入 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_FilterInput {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FilterInput", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波
        ///模式 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_FilterMode {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FilterMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波
        ///时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_FilterTime {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FilterTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 帧超
        ///时 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_FrameTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FrameTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 分频
        ///系数 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_FrequencyDivideFactor {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FrequencyDivideFactor", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加强滤波输入 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_HardwareModeFilterInput {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_HardwareModeFilterInput", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 开启比较 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_HardwareModeOpened {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_HardwareModeOpened", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 保持
        ///型 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Holding {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Holding", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否
        ///自动重连 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_IsAutoRelink {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_IsAutoRelink", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 工作
        ///模式 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Mode {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Mode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 工作模式切换
        ///寄存器 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_ModeChangeRegister {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ModeChangeRegister", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模块
        ///型号 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_ModuleType {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ModuleType", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 监控
        ///密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_MonitorPassword {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_MonitorPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以太网 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Net {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Net", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 否 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_No {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_No", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 不清空保持
        ///型区 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_NotClearHolding {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_NotClearHolding", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 其他 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Other {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Other", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Password {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 掉电
        ///检测时 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_PowerOffTime {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_PowerOffTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通信
        ///协议 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Protocol {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Protocol", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 实时
        ///钟格式 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_RealTimeFormat {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_RealTimeFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 重传
        ///次数 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_RetransCount {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_RetransCount", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 采样点数 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_SampleNumber {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_SampleNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 监控
        ///站号 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_StationNumber {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_StationNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 停止
        ///位 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_StopBits {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_StopBits", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 超时
        ///时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Timeout {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Timeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 不使用 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Unused {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Unused", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 上传
        ///密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_UploadPassword {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UploadPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 USB 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Usb {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Usb", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 使用 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Used {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Used", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否使用
        ///扩展模块设置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_UsedExpansionModule {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UsedExpansionModule", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否使用
        ///硬件还原功能 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_UsedHardwareRestore {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UsedHardwareRestore", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否使用
        ///实时钟检测 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_UsedRealTimeErrorDetect {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UsedRealTimeErrorDetect", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否使用
        ///看门狗 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_UsedWatchDog {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UsedWatchDog", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 看门狗
        ///监控时 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_WatchDogTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_WatchDogTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是 的本地化字符串。
        /// </summary>
        public static string ProjectParamsCompare_Yes {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Yes", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 允许修改 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_AllowModify {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_AllowModify", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自动探测 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_AutoDetect {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_AutoDetect", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 波特率 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_BaudRate {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_BaudRate", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 缓存存储器位 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_BufferBits {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_BufferBits", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通道 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_C {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_C", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 CAN配置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_CANConfig {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CANConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 不可以上传 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_CannotUpload {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CannotUpload", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 校验代码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_CheckCode {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CheckCode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通信协议 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_CommProtocol {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CommProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 连接超时时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_ConnectTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ConnectTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 CV 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_CV {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CV", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 CV32(高) 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_CV32H {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CV32H", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 CV32(低) 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_CV32L {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CV32L", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数字量 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_D {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_D", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 数据位 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DataBits {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DataBits", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 默认值 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DefaultValue {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DefaultValue", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设备 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Device {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Device", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 分频系数 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DivideFactor {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DivideFactor", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 DNS 服务器地址（DNSServer） 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DNSAddress {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DNSAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 DNS 服务器端口 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DNSPort {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DNSPort", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 DNS 超时时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DNSTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DNSTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 秒 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DNSTimeoutUnit {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DNSTimeoutUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 也许在下载程序之前您想为工程密码设置一个限制操作权限的口令 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DownloadPasswordHint {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DownloadPasswordHint", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 动态IP 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_DynamicIP {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DynamicIP", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 注：扩展模块的通讯地址是默认的，当使用了USB模块时自动开启 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_ExModNotice {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ExModNotice", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波模式 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FilterMode {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterMode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 未启用 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FilterMode_NotUsed {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterMode_NotUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 多项滤波 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FilterMode_Others {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterMode_Others", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 全部统一滤波 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FilterMode_Unify {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterMode_Unify", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波设置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FilterSetting {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 滤波时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FilterTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 &lt;自由端口&gt;缓存存储器位 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FreeBufferBits {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FreeBufferBits", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 &lt;自由端口&gt;连接超时时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FreeConnectTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FreeConnectTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 &lt;自由端口&gt;目标端口号 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FreePort {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FreePort", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 &lt;自由端口&gt;帧超时 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_FreePortFrameTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FreePortFrameTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 默认网关 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Gateway {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Gateway", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 处理时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_HandleTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_HandleTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自动探测 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_InputSelect {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_InputSelect", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 适配器IP 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IPSource {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IPSource", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 目标设备IP 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IPTarget {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IPTarget", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否自动重连 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsAutoRelink {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsAutoRelink", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用扩展模块 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUsedExtension {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedExtension", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用硬件滤波 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUsedHardwareFilter {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedHardwareFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用硬件还原 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUsedHarewareRestore {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedHarewareRestore", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用下载密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUseDownloadPassword {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUseDownloadPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用OK插件... 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUsedPlugins {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedPlugins", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用实时钟错误检测 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUsedRTCDetect {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedRTCDetect", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用看门狗 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUsedWatchDog {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedWatchDog", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用监控密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUseMonitorPassword {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUseMonitorPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用工程密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUseProjectPassword {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUseProjectPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 是否启用上传密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_IsUseUploadPassword {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUseUploadPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 长度 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Length {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Length", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 存储器 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_M {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_M", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最大偏移地址 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_MaxinumOffset {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_MaxinumOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最小偏移地址 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_MininumOffset {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_MininumOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 超时等待时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_ModbusFrameInterval {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ModbusFrameInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 Modbus主 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_ModbusMaster {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ModbusMaster", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 Modbus从 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_ModbusSlave {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ModbusSlave", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 也许在下载完程序后您想为强制操作设置一个限制操作权限的口令 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_MonitorPasswordHint {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_MonitorPasswordHint", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 监控站号 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_MonitorStation {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_MonitorStation", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 更多信息... 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_MoreInfo {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_MoreInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通信配置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_NetTabItem_CommConfig {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_NetTabItem_CommConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以太网配置 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_NetTabItem_NetConfig {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_NetTabItem_NetConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 节点ID 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_NodeID {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_NodeID", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 不清空 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_NotClear {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_NotClear", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 掉电检测时间 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_OutOfPowerDetectTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_OutOfPowerDetectTime", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 只有启动了硬件还原时，设置才生效 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_OutOfPowerDetectTime_Hint {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_OutOfPowerDetectTime_Hint", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Password {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 确认密码 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_PasswordEnsurance {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_PasswordEnsurance", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 适配器端口 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_PortSource {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_PortSource", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 目标设备端口 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_PortTarget {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_PortTarget", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 指令压缩 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_ProgramZipped {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ProgramZipped", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 也许在下载完程序之后您想为工程程序设置一个限制操作权限的口令 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_ProjectPasswordHint {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ProjectPasswordHint", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 寄存器 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Register {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Register", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 重发次数 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_Retransmission {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Retransmission", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 实时钟格式 的本地化字符串。
        /// </summary>
        public static string ProjectParamsDialog_RTCFormat {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_RTCFormat", resourceCulture);
            }
        }
    }
}
