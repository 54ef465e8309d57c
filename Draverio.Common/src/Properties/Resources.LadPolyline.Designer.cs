namespace Draverio.Common.Properties {
    public partial class Resources {

        public static string HoldingView_Manual_PowerLoss_Retention_Tip {
            get {
                return ResourceManager.GetString("HoldingView_Manual_PowerLoss_Retention_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {0} 的本地化字符串。
        /// </summary>
        public static string HowToSolveUnknownValue {
            get {
                return ResourceManager.GetString("HowToSolveUnknownValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 呼叫 的本地化字符串。
        /// </summary>
        public static string HSCS_Call {
            get {
                return ResourceManager.GetString("HSCS_Call", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 高速计数 的本地化字符串。
        /// </summary>
        public static string HSCS_Counter {
            get {
                return ResourceManager.GetString("HSCS_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 绝对读取 的本地化字符串。
        /// </summary>
        public static string HSCS_CounterMode_Absolute {
            get {
                return ResourceManager.GetString("HSCS_CounterMode_Absolute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相对读取 的本地化字符串。
        /// </summary>
        public static string HSCS_CounterMode_Relative {
            get {
                return ResourceManager.GetString("HSCS_CounterMode_Relative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计数模式 的本地化字符串。
        /// </summary>
        public static string HSCS_CountMode {
            get {
                return ResourceManager.GetString("HSCS_CountMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 字段名 的本地化字符串。
        /// </summary>
        public static string HSCS_Csv_CallName {
            get {
                return ResourceManager.GetString("HSCS_Csv_CallName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 调用。字段名,调用,次数,操作,操作值,目标值 的本地化字符串。
        /// </summary>
        public static string HSCS_Csv_Header {
            get {
                return ResourceManager.GetString("HSCS_Csv_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 次数 的本地化字符串。
        /// </summary>
        public static string HSCS_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("HSCS_Csv_ItemsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作值 的本地化字符串。
        /// </summary>
        public static string HSCS_Csv_OperatedValue {
            get {
                return ResourceManager.GetString("HSCS_Csv_OperatedValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作 的本地化字符串。
        /// </summary>
        public static string HSCS_Csv_Operation {
            get {
                return ResourceManager.GetString("HSCS_Csv_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目标值 的本地化字符串。
        /// </summary>
        public static string HSCS_Csv_TargetValue {
            get {
                return ResourceManager.GetString("HSCS_Csv_TargetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 循环点数 的本地化字符串。
        /// </summary>
        public static string HSCS_CycleNumber {
            get {
                return ResourceManager.GetString("HSCS_CycleNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 预存错误值并编辑参数 的本地化字符串。
        /// </summary>
        public static string HSCS_ErrorAndEditArguments {
            get {
                return ResourceManager.GetString("HSCS_ErrorAndEditArguments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 索引 的本地化字符串。
        /// </summary>
        public static string HSCS_Index {
            get {
                return ResourceManager.GetString("HSCS_Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 索引范围从 0 到 127，范围外的索引无数据显示。 的本地化字符串。
        /// </summary>
        public static string HSCS_Index_Invalid {
            get {
                return ResourceManager.GetString("HSCS_Index_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 调用方式 的本地化字符串。
        /// </summary>
        public static string HSCS_InvokeMode {
            get {
                return ResourceManager.GetString("HSCS_InvokeMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 循环调用 的本地化字符串。
        /// </summary>
        public static string HSCS_InvokeMode_Cycle {
            get {
                return ResourceManager.GetString("HSCS_InvokeMode_Cycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 单次调用 的本地化字符串。
        /// </summary>
        public static string HSCS_InvokeMode_Single {
            get {
                return ResourceManager.GetString("HSCS_InvokeMode_Single", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 预存正确值并编辑参数 的本地化字符串。
        /// </summary>
        public static string HSCS_OkAndEditArguments {
            get {
                return ResourceManager.GetString("HSCS_OkAndEditArguments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作方式 的本地化字符串。
        /// </summary>
        public static string HSCS_Operation {
            get {
                return ResourceManager.GetString("HSCS_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作目标 的本地化字符串。
        /// </summary>
        public static string HSCS_OperationTarget {
            get {
                return ResourceManager.GetString("HSCS_OperationTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复位 的本地化字符串。
        /// </summary>
        public static string HSCS_Reset {
            get {
                return ResourceManager.GetString("HSCS_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 置位 的本地化字符串。
        /// </summary>
        public static string HSCS_Set {
            get {
                return ResourceManager.GetString("HSCS_Set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目标 的本地化字符串。
        /// </summary>
        public static string HSCS_Target {
            get {
                return ResourceManager.GetString("HSCS_Target", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 调用参数 的本地化字符串。
        /// </summary>
        public static string HSCSCallArgsView_Arguments {
            get {
                return ResourceManager.GetString("HSCSCallArgsView_Arguments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 子程序 的本地化字符串。
        /// </summary>
        public static string HSCSCallArgsView_SubRoutine {
            get {
                return ResourceManager.GetString("HSCSCallArgsView_SubRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数值 的本地化字符串。
        /// </summary>
        public static string HSCSCallArgsView_Value {
            get {
                return ResourceManager.GetString("HSCSCallArgsView_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目标模块的固件版本不支持远程固件更新 的本地化字符串。
        /// </summary>
        public static string IAP_Versions_Do_Not_Support_Network_Firmware_Updates {
            get {
                return ResourceManager.GetString("IAP_Versions_Do_Not_Support_Network_Firmware_Updates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 波特率 的本地化字符串。
        /// </summary>
        public static string IapSettingDialog_DownloadBaudRate {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadBaudRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据位 的本地化字符串。
        /// </summary>
        public static string IapSettingDialog_DownloadDataBits {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadDataBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据包长度[1-1024] 的本地化字符串。
        /// </summary>
        public static string IapSettingDialog_DownloadPackSize {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadPackSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 校验位 的本地化字符串。
        /// </summary>
        public static string IapSettingDialog_DownloadParity {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadParity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止位 的本地化字符串。
        /// </summary>
        public static string IapSettingDialog_DownloadStopBits {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadStopBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 序列标码 的本地化字符串。
        /// </summary>
        public static string IdentifyNumber {
            get {
                return ResourceManager.GetString("IdentifyNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 忽略大小写 的本地化字符串。
        /// </summary>
        public static string IgnoreCase {
            get {
                return ResourceManager.GetString("IgnoreCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IL 程序 的本地化字符串。
        /// </summary>
        public static string IL_Program {
            get {
                return ResourceManager.GetString("IL_Program", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入 的本地化字符串。
        /// </summary>
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入定时/限时器 的本地化字符串。
        /// </summary>
        public static string Import_Chart {
            get {
                return ResourceManager.GetString("Import_Chart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建新功能块 的本地化字符串。
        /// </summary>
        public static string Import_CreateNewFuncBlock {
            get {
                return ResourceManager.GetString("Import_CreateNewFuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建新程序块入口 的本地化字符串。
        /// </summary>
        public static string Import_CreateNewProgram {
            get {
                return ResourceManager.GetString("Import_CreateNewProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建新元件变量列表 的本地化字符串。
        /// </summary>
        public static string Import_CreateNewValElemList {
            get {
                return ResourceManager.GetString("Import_CreateNewValElemList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建新初始化变量列表 的本地化字符串。
        /// </summary>
        public static string Import_CreateNewValInitList {
            get {
                return ResourceManager.GetString("Import_CreateNewValInitList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建新监视变量列表 的本地化字符串。
        /// </summary>
        public static string Import_CreateNewValMoniList {
            get {
                return ResourceManager.GetString("Import_CreateNewValMoniList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前程序块 的本地化字符串。
        /// </summary>
        public static string Import_CurrentProgream {
            get {
                return ResourceManager.GetString("Import_CurrentProgream", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入元件变量列表 的本地化字符串。
        /// </summary>
        public static string Import_ElemList {
            get {
                return ResourceManager.GetString("Import_ElemList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入功能块失败 的本地化字符串。
        /// </summary>
        public static string Import_Failed {
            get {
                return ResourceManager.GetString("Import_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件 的本地化字符串。
        /// </summary>
        public static string Import_File {
            get {
                return ResourceManager.GetString("Import_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入功能块 的本地化字符串。
        /// </summary>
        public static string Import_FuncBlock {
            get {
                return ResourceManager.GetString("Import_FuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入初始化变量列表 的本地化字符串。
        /// </summary>
        public static string Import_InitList {
            get {
                return ResourceManager.GetString("Import_InitList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保留 Csv 程序块入口 的本地化字符串。
        /// </summary>
        public static string Import_KeepCsvOriginProgram {
            get {
                return ResourceManager.GetString("Import_KeepCsvOriginProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保留 Csv 原始结构 的本地化字符串。
        /// </summary>
        public static string Import_KeepCsvOriginStructure {
            get {
                return ResourceManager.GetString("Import_KeepCsvOriginStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保留原始功能块 的本地化字符串。
        /// </summary>
        public static string Import_KeepOriginFuncBlock {
            get {
                return ResourceManager.GetString("Import_KeepOriginFuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入监视变量列表 的本地化字符串。
        /// </summary>
        public static string Import_MoniList {
            get {
                return ResourceManager.GetString("Import_MoniList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入程序块入口 的本地化字符串。
        /// </summary>
        public static string Import_Program {
            get {
                return ResourceManager.GetString("Import_Program", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 AI 程序导入为 LAD 程序块失败 的本地化字符串。
        /// </summary>
        public static string Import_Program_AI_LAD {
            get {
                return ResourceManager.GetString("Import_Program_AI_LAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入项目/工程 的本地化字符串。
        /// </summary>
        public static string Import_Project {
            get {
                return ResourceManager.GetString("Import_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择功能块 的本地化字符串。
        /// </summary>
        public static string Import_SelectFuncBlock {
            get {
                return ResourceManager.GetString("Import_SelectFuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择程序块进入 的本地化字符串。
        /// </summary>
        public static string Import_SelectProgram {
            get {
                return ResourceManager.GetString("Import_SelectProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择元件变量列表 的本地化字符串。
        /// </summary>
        public static string Import_SelectValElemList {
            get {
                return ResourceManager.GetString("Import_SelectValElemList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择初始化变量列表 的本地化字符串。
        /// </summary>
        public static string Import_SelectValInitList {
            get {
                return ResourceManager.GetString("Import_SelectValInitList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择监视变量列表 的本地化字符串。
        /// </summary>
        public static string Import_SelectValMoniList {
            get {
                return ResourceManager.GetString("Import_SelectValMoniList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入功能块成功 的本地化字符串。
        /// </summary>
        public static string Import_Succeeded {
            get {
                return ResourceManager.GetString("Import_Succeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 类型 的本地化字符串。
        /// </summary>
        public static string Import_Type {
            get {
                return ResourceManager.GetString("Import_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速度设置错误： 的本地化字符串。
        /// </summary>
        public static string IN_ACC_SLOW_ERROR {
            get {
                return ResourceManager.GetString("IN_ACC_SLOW_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置速度值大于极限值： 的本地化字符串。
        /// </summary>
        public static string IN_BEYOND_LIMT {
            get {
                return ResourceManager.GetString("IN_BEYOND_LIMT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轨迹中弧线弓长设置错误 的本地化字符串。
        /// </summary>
        public static string IN_BOWERR_ERROR {
            get {
                return ResourceManager.GetString("IN_BOWERR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标记弧线中间点设置错误： 的本地化字符串。
        /// </summary>
        public static string IN_CENTER_ERROR {
            get {
                return ResourceManager.GetString("IN_CENTER_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中断数据格式错误： 的本地化字符串。
        /// </summary>
        public static string IN_DATA_ERROR {
            get {
                return ResourceManager.GetString("IN_DATA_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据编辑模式： 的本地化字符串。
        /// </summary>
        public static string In_Edit_Mode {
            get {
                return ResourceManager.GetString("In_Edit_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 元素类型指定错误： 的本地化字符串。
        /// </summary>
        public static string IN_ELEMENT_TYPE_ERROR {
            get {
                return ResourceManager.GetString("IN_ELEMENT_TYPE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 单位微分半径设置错误： 的本地化字符串。
        /// </summary>
        public static string IN_MICRO_ARC {
            get {
                return ResourceManager.GetString("IN_MICRO_ARC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轨迹设置速度超过电机最大频率： 的本地化字符串。
        /// </summary>
        public static string IN_OVER_MAXFREQ {
            get {
                return ResourceManager.GetString("IN_OVER_MAXFREQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y 轴不支持脉冲输出： 的本地化字符串。
        /// </summary>
        public static string IN_PLS_YPORT_ERROR {
            get {
                return ResourceManager.GetString("IN_PLS_YPORT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲位置表数据为空： 的本地化字符串。
        /// </summary>
        public static string IN_PLSTABLE_EMPTY {
            get {
                return ResourceManager.GetString("IN_PLSTABLE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置中断坐标处于最大位置： 的本地化字符串。
        /// </summary>
        public static string IN_POSITION_ERROR {
            get {
                return ResourceManager.GetString("IN_POSITION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轨迹圆弧半径设置错误： 的本地化字符串。
        /// </summary>
        public static string IN_RADIUS_ERROR {
            get {
                return ResourceManager.GetString("IN_RADIUS_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轨迹中弧线回转空隙设置错误： 的本地化字符串。
        /// </summary>
        public static string IN_RETURNGAP_ERR {
            get {
                return ResourceManager.GetString("IN_RETURNGAP_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置速度值有误： 的本地化字符串。
        /// </summary>
        public static string IN_SPEED_ERROR {
            get {
                return ResourceManager.GetString("IN_SPEED_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 速度表当前值大于停止： 的本地化字符串。
        /// </summary>
        public static string IN_SPEED_HIGH {
            get {
                return ResourceManager.GetString("IN_SPEED_HIGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 速度表当前值小于初始： 的本地化字符串。
        /// </summary>
        public static string IN_SPEED_LOW {
            get {
                return ResourceManager.GetString("IN_SPEED_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请点击运行按钮，初始化 TECAM-EPID 控制器. 的本地化字符串。
        /// </summary>
        public static string Initialize_TECAM_EPID_Before_Running {
            get {
                return ResourceManager.GetString("Initialize_TECAM_EPID_Before_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化在线文档失败 的本地化字符串。
        /// </summary>
        public static string InitializeDocumentFailed {
            get {
                return ResourceManager.GetString("InitializeDocumentFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化在线文档失败：无法找到 Document.pro 文档配置文件 的本地化字符串。
        /// </summary>
        public static string InitializeDocumentFailed_CannotFoundZipFile {
            get {
                return ResourceManager.GetString("InitializeDocumentFailed_CannotFoundZipFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化在线文档图片失败 的本地化字符串。
        /// </summary>
        public static string InitializePicsFailed {
            get {
                return ResourceManager.GetString("InitializePicsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化在线文档图片失败：无法找到 Picture.pro 文档图片文件 的本地化字符串。
        /// </summary>
        public static string InitializePicsFailed_CannotFoundZipFile {
            get {
                return ResourceManager.GetString("InitializePicsFailed_CannotFoundZipFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化 的本地化字符串。
        /// </summary>
        public static string InitList {
            get {
                return ResourceManager.GetString("InitList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指令表 的本地化字符串。
        /// </summary>
        public static string Inst_HAs {
            get {
                return ResourceManager.GetString("Inst_HAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 说明 的本地化字符串。
        /// </summary>
        public static string Instruction {
            get {
                return ResourceManager.GetString("Instruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模块看门狗故障，{0} 的本地化字符串。
        /// </summary>
        public static string Int_WatchDog_Error {
            get {
                return ResourceManager.GetString("Int_WatchDog_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 偏移地址 的本地化字符串。
        /// </summary>
        public static string InteractionExcel_Address {
            get {
                return ResourceManager.GetString("InteractionExcel_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 内容 的本地化字符串。
        /// </summary>
        public static string InteractionExcel_Context {
            get {
                return ResourceManager.GetString("InteractionExcel_Context", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始地址 的本地化字符串。
        /// </summary>
        public static string InteractionExcel_Position {
            get {
                return ResourceManager.GetString("InteractionExcel_Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 功能单元(POU) 的本地化字符串。
        /// </summary>
        public static string InteractionExcel_Pou {
            get {
                return ResourceManager.GetString("InteractionExcel_Pou", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 列表 的本地化字符串。
        /// </summary>
        public static string InteractionTabItem_List {
            get {
                return ResourceManager.GetString("InteractionTabItem_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 占用 的本地化字符串。
        /// </summary>
        public static string InteractionTabItem_Occupied {
            get {
                return ResourceManager.GetString("InteractionTabItem_Occupied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择筛选条件 的本地化字符串。
        /// </summary>
        public static string InteractionWindow_PleaseSelectFilter {
            get {
                return ResourceManager.GetString("InteractionWindow_PleaseSelectFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 交互窗口资源中，请等待全局程序编译完成后重新筛选。 的本地化字符串。
        /// </summary>
        public static string InteractionWindow_WaitCompile {
            get {
                return ResourceManager.GetString("InteractionWindow_WaitCompile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输入 IO 映射关系 的本地化字符串。
        /// </summary>
        public static string IORelink_InputRelink {
            get {
                return ResourceManager.GetString("IORelink_InputRelink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输入反演 的本地化字符串。
        /// </summary>
        public static string IORelink_InputReverse {
            get {
                return ResourceManager.GetString("IORelink_InputReverse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输出 IO 映射关系 的本地化字符串。
        /// </summary>
        public static string IORelink_OutputRelink {
            get {
                return ResourceManager.GetString("IORelink_OutputRelink", resourceCulture);
            }
        }
        
        public static string Json_Property {
            get {
                return ResourceManager.GetString("Json_Property", resourceCulture);
            }
        }
        
        public static string Json_Value {
            get {
                return ResourceManager.GetString("Json_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 JSON 配置文件  的本地化字符串。
        /// </summary>
        public static string JsonFile {
            get {
                return ResourceManager.GetString("JsonFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图 的本地化字符串。
        /// </summary>
        public static string Lad {
            get {
                return ResourceManager.GetString("Lad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输入变量 的本地化字符串。
        /// </summary>
        public static string LadArgAccess_IN {
            get {
                return ResourceManager.GetString("LadArgAccess_IN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输入输出变量 的本地化字符串。
        /// </summary>
        public static string LadArgAccess_INOUT {
            get {
                return ResourceManager.GetString("LadArgAccess_INOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输出变量 的本地化字符串。
        /// </summary>
        public static string LadArgAccess_OUT {
            get {
                return ResourceManager.GetString("LadArgAccess_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 临时变量 的本地化字符串。
        /// </summary>
        public static string LadArgAccess_TEMP {
            get {
                return ResourceManager.GetString("LadArgAccess_TEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存取 的本地化字符串。
        /// </summary>
        public static string LadArgsExcel_Acc {
            get {
                return ResourceManager.GetString("LadArgsExcel_Acc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数组大小 的本地化字符串。
        /// </summary>
        public static string LadArgsExcel_ArrayCount {
            get {
                return ResourceManager.GetString("LadArgsExcel_ArrayCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 备注 的本地化字符串。
        /// </summary>
        public static string LadArgsExcel_Comment {
            get {
                return ResourceManager.GetString("LadArgsExcel_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 默认值 的本地化字符串。
        /// </summary>
        public static string LadArgsExcel_Dat {
            get {
                return ResourceManager.GetString("LadArgsExcel_Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 名称 的本地化字符串。
        /// </summary>
        public static string LadArgsExcel_Name {
            get {
                return ResourceManager.GetString("LadArgsExcel_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开机/SFC激活时执行一次 的本地化字符串。
        /// </summary>
        public static string LadAttributeDialog_IsSfcAutoActiveStart {
            get {
                return ResourceManager.GetString("LadAttributeDialog_IsSfcAutoActiveStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 需要对所在路径文件夹设置文件夹保护 的本地化字符串。
        /// </summary>
        public static string LadAttributeDialog_PleaseProtectFolder {
            get {
                return ResourceManager.GetString("LadAttributeDialog_PleaseProtectFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件夹内操作按钮 的本地化字符串。
        /// </summary>
        public static string LadAttributeDialog_Protection {
            get {
                return ResourceManager.GetString("LadAttributeDialog_Protection", resourceCulture);
            }
        }
        
        public static string LadAttributeDialog_UseSfc {
            get {
                return ResourceManager.GetString("LadAttributeDialog_UseSfc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 共计行数 的本地化字符串。
        /// </summary>
        public static string LadEx_Csv_TotalLine {
            get {
                return ResourceManager.GetString("LadEx_Csv_TotalLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更多 的本地化字符串。
        /// </summary>
        public static string LadEx_More {
            get {
                return ResourceManager.GetString("LadEx_More", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 搜索子程序 的本地化字符串。
        /// </summary>
        public static string LadExDialog_CreateSub {
            get {
                return ResourceManager.GetString("LadExDialog_CreateSub", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分析读取 的本地化字符串。
        /// </summary>
        public static string LadExDialog_ReadData {
            get {
                return ResourceManager.GetString("LadExDialog_ReadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分析写入 的本地化字符串。
        /// </summary>
        public static string LadExDialog_WriteData {
            get {
                return ResourceManager.GetString("LadExDialog_WriteData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 是否创建子程序符号 的本地化字符串。
        /// </summary>
        public static string LadExSubCreate_IsCreateSymbol {
            get {
                return ResourceManager.GetString("LadExSubCreate_IsCreateSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 子程序名 的本地化字符串。
        /// </summary>
        public static string LadExSubCreate_Name {
            get {
                return ResourceManager.GetString("LadExSubCreate_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 子程序创建 的本地化字符串。
        /// </summary>
        public static string LadExSubCreate_SubCreate {
            get {
                return ResourceManager.GetString("LadExSubCreate_SubCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 符号前缀 的本地化字符串。
        /// </summary>
        public static string LadExSubCreate_SymbolProfix {
            get {
                return ResourceManager.GetString("LadExSubCreate_SymbolProfix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输出至指令或功能块 的本地化字符串。
        /// </summary>
        public static string LadInput_OtherOutput {
            get {
                return ResourceManager.GetString("LadInput_OtherOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建 FBD_AND 的本地化字符串。
        /// </summary>
        public static string LadInputButton_FbdAnd {
            get {
                return ResourceManager.GetString("LadInputButton_FbdAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建 FBD_OR 的本地化字符串。
        /// </summary>
        public static string LadInputButton_FbdOr {
            get {
                return ResourceManager.GetString("LadInputButton_FbdOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string LadLabelTooltip_Address {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数 的本地化字符串。
        /// </summary>
        public static string LadLabelTooltip_Argument {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Argument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释 的本地化字符串。
        /// </summary>
        public static string LadLabelTooltip_Comment {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 链接 的本地化字符串。
        /// </summary>
        public static string LadLabelTooltip_DNS {
            get {
                return ResourceManager.GetString("LadLabelTooltip_DNS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 错误 的本地化字符串。
        /// </summary>
        public static string LadLabelTooltip_Error {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标签 的本地化字符串。
        /// </summary>
        public static string LadLabelTooltip_Label {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 值 的本地化字符串。
        /// </summary>
        public static string LadLabelTooltip_Value {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 源 的本地化字符串。
        /// </summary>
        public static string LadLabelTooltip_WWW {
            get {
                return ResourceManager.GetString("LadLabelTooltip_WWW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 网络地址 的本地化字符串。
        /// </summary>
        public static string LadNetLabel_Address {
            get {
                return ResourceManager.GetString("LadNetLabel_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 网络备注 的本地化字符串。
        /// </summary>
        public static string LadNetLabel_Comment {
            get {
                return ResourceManager.GetString("LadNetLabel_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 网络名称 的本地化字符串。
        /// </summary>
        public static string LadNetLabel_Name {
            get {
                return ResourceManager.GetString("LadNetLabel_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 网络列表 的本地化字符串。
        /// </summary>
        public static string LadNetLabel_Table {
            get {
                return ResourceManager.GetString("LadNetLabel_Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 绝对坐标 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Absolute {
            get {
                return ResourceManager.GetString("LadPolyline_Absolute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速度 的本地化字符串。
        /// </summary>
        public static string LadPolyline_AC {
            get {
                return ResourceManager.GetString("LadPolyline_AC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Arch {
            get {
                return ResourceManager.GetString("LadPolyline_Arch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧圆心 X 轴 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ArchCenterX {
            get {
                return ResourceManager.GetString("LadPolyline_ArchCenterX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧圆心 Y 轴 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ArchCenterY {
            get {
                return ResourceManager.GetString("LadPolyline_ArchCenterY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧方向 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ArchDirection {
            get {
                return ResourceManager.GetString("LadPolyline_ArchDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧中点 X 轴 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ArchMiddleX {
            get {
                return ResourceManager.GetString("LadPolyline_ArchMiddleX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧中点 Y 轴 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ArchMiddleY {
            get {
                return ResourceManager.GetString("LadPolyline_ArchMiddleY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧质量 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ArchQuality {
            get {
                return ResourceManager.GetString("LadPolyline_ArchQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧半径 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ArchRadius {
            get {
                return ResourceManager.GetString("LadPolyline_ArchRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧弧度 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ArchType {
            get {
                return ResourceManager.GetString("LadPolyline_ArchType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 属性遗漏 的本地化字符串。
        /// </summary>
        public static string LadPolyline_AttributeMissed {
            get {
                return ResourceManager.GetString("LadPolyline_AttributeMissed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆心 的本地化字符串。
        /// </summary>
        public static string LadPolyline_CircleCenter {
            get {
                return ResourceManager.GetString("LadPolyline_CircleCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 顺时针 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Clockwise {
            get {
                return ResourceManager.GetString("LadPolyline_Clockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 逆时针 的本地化字符串。
        /// </summary>
        public static string LadPolyline_CoClockwise {
            get {
                return ResourceManager.GetString("LadPolyline_CoClockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中控点 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Control {
            get {
                return ResourceManager.GetString("LadPolyline_Control", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 点数 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("LadPolyline_Csv_ItemsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减速度 的本地化字符串。
        /// </summary>
        public static string LadPolyline_DC {
            get {
                return ResourceManager.GetString("LadPolyline_DC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 劣弧 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Inferior {
            get {
                return ResourceManager.GetString("LadPolyline_Inferior", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线段 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Line {
            get {
                return ResourceManager.GetString("LadPolyline_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线型 的本地化字符串。
        /// </summary>
        public static string LadPolyline_LineType {
            get {
                return ResourceManager.GetString("LadPolyline_LineType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 运行模式 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Mode {
            get {
                return ResourceManager.GetString("LadPolyline_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无对称 的本地化字符串。
        /// </summary>
        public static string LadPolyline_NoReflict {
            get {
                return ResourceManager.GetString("LadPolyline_NoReflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 优位 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Optimize {
            get {
                return ResourceManager.GetString("LadPolyline_Optimize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 坐标系 的本地化字符串。
        /// </summary>
        public static string LadPolyline_PlaneSystem {
            get {
                return ResourceManager.GetString("LadPolyline_PlaneSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 反射地址 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ReflectAddress {
            get {
                return ResourceManager.GetString("LadPolyline_ReflectAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 反射模式 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ReflectMode {
            get {
                return ResourceManager.GetString("LadPolyline_ReflectMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 镜像 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Reflict {
            get {
                return ResourceManager.GetString("LadPolyline_Reflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相对坐标 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Relative {
            get {
                return ResourceManager.GetString("LadPolyline_Relative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 三点圆弧 的本地化字符串。
        /// </summary>
        public static string LadPolyline_ThreePoint {
            get {
                return ResourceManager.GetString("LadPolyline_ThreePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 两点圆弧 的本地化字符串。
        /// </summary>
        public static string LadPolyline_TwoPoint {
            get {
                return ResourceManager.GetString("LadPolyline_TwoPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 滯留点速度 的本地化字符串。
        /// </summary>
        public static string LadPolyline_V {
            get {
                return ResourceManager.GetString("LadPolyline_V", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 横坐标 X 的本地化字符串。
        /// </summary>
        public static string LadPolyline_X {
            get {
                return ResourceManager.GetString("LadPolyline_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 纵坐标 Y 的本地化字符串。
        /// </summary>
        public static string LadPolyline_Y {
            get {
                return ResourceManager.GetString("LadPolyline_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查找下一个 的本地化字符串。
        /// </summary>
        public static string LadSpotBoardToolButton_FindNext {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_FindNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查找上一个 的本地化字符串。
        /// </summary>
        public static string LadSpotBoardToolButton_FindPrevious {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_FindPrevious", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 替换 的本地化字符串。
        /// </summary>
        public static string LadSpotBoardToolButton_Replace {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 替换全部 的本地化字符串。
        /// </summary>
        public static string LadSpotBoardToolButton_ReplaceAll {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_ReplaceAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 解除暂停 的本地化字符串。
        /// </summary>
        public static string LadSpotBoardToolButton_Resume {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_Resume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 执行面 的本地化字符串。
        /// </summary>
        public static string LadSpotBoardToolButton_StepFace {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_StepFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 单次执行 的本地化字符串。
        /// </summary>
        public static string LadSpotBoardToolButton_StepOne {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_StepOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 立刻暂停 的本地化字符串。
        /// </summary>
        public static string LadSpotBoardToolButton_Stop {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入指令 的本地化字符串。
        /// </summary>
        public static string LadTextLineBox_PleaseInputInstruction {
            get {
                return ResourceManager.GetString("LadTextLineBox_PleaseInputInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 名称： 的本地化字符串。
        /// </summary>
        public static string LadUnitParamsFuncDialog_Name {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建功能块： 的本地化字符串。
        /// </summary>
        public static string LadUnitParamsFuncDialog_NewFuncBlock {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_NewFuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [新建功能块] 的本地化字符串。
        /// </summary>
        public static string LadUnitParamsFuncDialog_NewFuncBlockName {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_NewFuncBlockName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数拆分 的本地化字符串。
        /// </summary>
        public static string LadUnitParamsFuncDialog_Position {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 功能块参数强制化 的本地化字符串。
        /// </summary>
        public static string LadUnitParamsFuncDialog_Title {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据类型 的本地化字符串。
        /// </summary>
        public static string LadValWriteWidget_DataType {
            get {
                return ResourceManager.GetString("LadValWriteWidget_DataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 取消强制 的本地化字符串。
        /// </summary>
        public static string LadValWriteWidget_ForceCancel {
            get {
                return ResourceManager.GetString("LadValWriteWidget_ForceCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 全部取消强制 的本地化字符串。
        /// </summary>
        public static string LadValWriteWidget_ForceCancelAll {
            get {
                return ResourceManager.GetString("LadValWriteWidget_ForceCancelAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 全部强制关 的本地化字符串。
        /// </summary>
        public static string LadValWriteWidget_ForceOff {
            get {
                return ResourceManager.GetString("LadValWriteWidget_ForceOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 全部强制开 的本地化字符串。
        /// </summary>
        public static string LadValWriteWidget_ForceOn {
            get {
                return ResourceManager.GetString("LadValWriteWidget_ForceOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直接写入 的本地化字符串。
        /// </summary>
        public static string LadValWriteWidget_Write {
            get {
                return ResourceManager.GetString("LadValWriteWidget_Write", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入关 的本地化字符串。
        /// </summary>
        public static string LadValWriteWidget_WriteOff {
            get {
                return ResourceManager.GetString("LadValWriteWidget_WriteOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入开 的本地化字符串。
        /// </summary>
        public static string LadValWriteWidget_WriteOn {
            get {
                return ResourceManager.GetString("LadValWriteWidget_WriteOn", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string LadViewItem_Address {
            get {
                return ResourceManager.GetString("LadViewItem_Address", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 注释 的本地化字符串。
        /// </summary>
        public static string LadViewItem_Comment {
            get {
                return ResourceManager.GetString("LadViewItem_Comment", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 标签 的本地化字符串。
        /// </summary>
        public static string LadViewItem_Label {
            get {
                return ResourceManager.GetString("LadViewItem_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 现代 的本地化字符串。
        /// </summary>
        public static string LayoutStyle_Modern {
            get {
                return ResourceManager.GetString("LayoutStyle_Modern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 传统 的本地化字符串。
        /// </summary>
        public static string LayoutStyle_Tranditional {
            get {
                return ResourceManager.GetString("LayoutStyle_Tranditional", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 长度必须是 2 的倍数 的本地化字符串。
        /// </summary>
        public static string LengthMustBeAlignedEven {
            get {
                return ResourceManager.GetString("LengthMustBeAlignedEven", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 备注 的本地化字符串。
        /// </summary>
        public static string Library_Comment {
            get {
                return ResourceManager.GetString("Library_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 库 的本地化字符串。
        /// </summary>
        public static string Library_Device {
            get {
                return ResourceManager.GetString("Library_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 名称 的本地化字符串。
        /// </summary>
        public static string Library_Name {
            get {
                return ResourceManager.GetString("Library_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 命名空间 的本地化字符串。
        /// </summary>
        public static string Library_Namespace {
            get {
                return ResourceManager.GetString("Library_Namespace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 库配置 的本地化字符串。
        /// </summary>
        public static string Library_SubDevice {
            get {
                return ResourceManager.GetString("Library_SubDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 库描述 的本地化字符串。
        /// </summary>
        public static string LibraryConfigSuit_Tab_Description {
            get {
                return ResourceManager.GetString("LibraryConfigSuit_Tab_Description", resourceCulture);
            }
        }
    }
}
