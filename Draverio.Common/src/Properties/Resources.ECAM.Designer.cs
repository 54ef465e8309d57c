namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    public partial class Resources {

        /// <summary>
        ///   查找类似 ADTU-MC 的本地化字符串。
        /// </summary>
        public static string DeviceSeries_MC {
            get {
                return ResourceManager.GetString("DeviceSeries_MC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PLC的本地化字符串。
        /// </summary>
        public static string DeviceSeries_PLC {
            get {
                return ResourceManager.GetString("DeviceSeries_PLC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ADTU-PLC-5A的本地化字符串。
        /// </summary>
        public static string DeviceSeries_PLC_Base {
            get {
                return ResourceManager.GetString("DeviceSeries_PLC_Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ADTU-PLC-BUS的本地化字符串。
        /// </summary>
        public static string DeviceSeries_PLC_Bus {
            get {
                return ResourceManager.GetString("DeviceSeries_PLC_Bus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Mini的本地化字符串。
        /// </summary>
        public static string DeviceSeries_PLC_Mini {
            get {
                return ResourceManager.GetString("DeviceSeries_PLC_Mini", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ADTU-PLC-RT1061的本地化字符串。
        /// </summary>
        public static string DeviceSeries_PLC_RT1061 {
            get {
                return ResourceManager.GetString("DeviceSeries_PLC_RT1061", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保持型区的本地化字符串。
        /// </summary>
        public static string DHolding {
            get {
                return ResourceManager.GetString("DHolding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 取消的本地化字符串。
        /// </summary>
        public static string Dialog_Cancel {
            get {
                return ResourceManager.GetString("Dialog_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 确保的本地化字符串。
        /// </summary>
        public static string Dialog_Ensure {
            get {
                return ResourceManager.GetString("Dialog_Ensure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 完成的本地化字符串。
        /// </summary>
        public static string Dialog_Finish {
            get {
                return ResourceManager.GetString("Dialog_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 帮助的本地化字符串。
        /// </summary>
        public static string Dialog_Help {
            get {
                return ResourceManager.GetString("Dialog_Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 否的本地化字符串。
        /// </summary>
        public static string Dialog_No {
            get {
                return ResourceManager.GetString("Dialog_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 是的本地化字符串。
        /// </summary>
        public static string Dialog_Ok {
            get {
                return ResourceManager.GetString("Dialog_Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 是的本地化字符串。
        /// </summary>
        public static string Dialog_Yes {
            get {
                return ResourceManager.GetString("Dialog_Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 非保持型区的本地化字符串。
        /// </summary>
        public static string DNotHolding {
            get {
                return ResourceManager.GetString("DNotHolding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检测连接状态...的本地化字符串。
        /// </summary>
        public static string DownloadDialog_CommDetect {
            get {
                return ResourceManager.GetString("DownloadDialog_CommDetect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 尝试初次握手以建立联机状态...的本地化字符串。
        /// </summary>
        public static string DownloadDialog_CommTest {
            get {
                return ResourceManager.GetString("DownloadDialog_CommTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载中...的本地化字符串。
        /// </summary>
        public static string DownloadDialog_Download {
            get {
                return ResourceManager.GetString("DownloadDialog_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载失败，是否继续下载？的本地化字符串。
        /// </summary>
        public static string DownloadFailedAndQuestContinue {
            get {
                return ResourceManager.GetString("DownloadFailedAndQuestContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 扩展单元条码：的本地化字符串。
        /// </summary>
        public static string DownloadSelect_ExpansionUnitBarCode {
            get {
                return ResourceManager.GetString("DownloadSelect_ExpansionUnitBarCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 任意FPGA的本地化字符串。
        /// </summary>
        public static string DownloadSelect_FPGA {
            get {
                return ResourceManager.GetString("DownloadSelect_FPGA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 任意的本地化字符串。
        /// </summary>
        public static string DownloadSelect_None {
            get {
                return ResourceManager.GetString("DownloadSelect_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 任意PLC的本地化字符串。
        /// </summary>
        public static string DownloadSelect_PLC {
            get {
                return ResourceManager.GetString("DownloadSelect_PLC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PLC条码：的本地化字符串。
        /// </summary>
        public static string DownloadSelect_PLCBarCode {
            get {
                return ResourceManager.GetString("DownloadSelect_PLCBarCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载后执行的本地化字符串。
        /// </summary>
        public static string DownloadSelect_PlcRun {
            get {
                return ResourceManager.GetString("DownloadSelect_PlcRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载后停止的本地化字符串。
        /// </summary>
        public static string DownloadSelect_PlcStop {
            get {
                return ResourceManager.GetString("DownloadSelect_PlcStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 看门狗重载时间：的本地化字符串。
        /// </summary>
        public static string DownloadSelect_ReloadIap {
            get {
                return ResourceManager.GetString("DownloadSelect_ReloadIap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载后复位的本地化字符串。
        /// </summary>
        public static string DownloadSelect_Reset {
            get {
                return ResourceManager.GetString("DownloadSelect_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入实时值的本地化字符串。
        /// </summary>
        public static string DownloadSelect_WriteRealTime {
            get {
                return ResourceManager.GetString("DownloadSelect_WriteRealTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载成功，是否继续下载？的本地化字符串。
        /// </summary>
        public static string DownloadSuccessAndQuestContinue {
            get {
                return ResourceManager.GetString("DownloadSuccessAndQuestContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 串口实际名称：的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_ActualComName {
            get {
                return ResourceManager.GetString("DownloadSuperior_ActualComName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_Close {
            get {
                return ResourceManager.GetString("DownloadSuperior_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通信路线：的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_CommunicationRoute {
            get {
                return ResourceManager.GetString("DownloadSuperior_CommunicationRoute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设备的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_Device {
            get {
                return ResourceManager.GetString("DownloadSuperior_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设备名：的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_DeviceName {
            get {
                return ResourceManager.GetString("DownloadSuperior_DeviceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载配置的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_DownloadConfig {
            get {
                return ResourceManager.GetString("DownloadSuperior_DownloadConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载选择的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_DownloadSelect {
            get {
                return ResourceManager.GetString("DownloadSuperior_DownloadSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载任务的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_DownloadTask {
            get {
                return ResourceManager.GetString("DownloadSuperior_DownloadTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 执行的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_Execute {
            get {
                return ResourceManager.GetString("DownloadSuperior_Execute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 依次执行所有下载任务的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_ExecuteAll {
            get {
                return ResourceManager.GetString("DownloadSuperior_ExecuteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件名：的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_FileName {
            get {
                return ResourceManager.GetString("DownloadSuperior_FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载 | 下载配置  下载选择  下载任务的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_IconText {
            get {
                return ResourceManager.GetString("DownloadSuperior_IconText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_Remove {
            get {
                return ResourceManager.GetString("DownloadSuperior_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择文件的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_SelectFile {
            get {
                return ResourceManager.GetString("DownloadSuperior_SelectFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 可启用热插拔中的PLC的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_StartWhileHotPlugging {
            get {
                return ResourceManager.GetString("DownloadSuperior_StartWhileHotPlugging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 符号化路径：的本地化字符串。
        /// </summary>
        public static string DownloadSuperior_SymbolicPath {
            get {
                return ResourceManager.GetString("DownloadSuperior_SymbolicPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载时间的本地化字符串。
        /// </summary>
        public static string DownloadTime {
            get {
                return ResourceManager.GetString("DownloadTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动关闭的本地化字符串。
        /// </summary>
        public static string DownloadView_AutoClose {
            get {
                return ResourceManager.GetString("DownloadView_AutoClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 后台工作的本地化字符串。
        /// </summary>
        public static string DownloadView_BackWork {
            get {
                return ResourceManager.GetString("DownloadView_BackWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释的本地化字符串。
        /// </summary>
        public static string DownloadView_Comment {
            get {
                return ResourceManager.GetString("DownloadView_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置的本地化字符串。
        /// </summary>
        public static string DownloadView_Config {
            get {
                return ResourceManager.GetString("DownloadView_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 修改配置的本地化字符串。
        /// </summary>
        public static string DownloadView_ConfigModify {
            get {
                return ResourceManager.GetString("DownloadView_ConfigModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据的本地化字符串。
        /// </summary>
        public static string DownloadView_Data {
            get {
                return ResourceManager.GetString("DownloadView_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据初始化的本地化字符串。
        /// </summary>
        public static string DownloadView_DataInitialize {
            get {
                return ResourceManager.GetString("DownloadView_DataInitialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前显示为RUN模式，是否要切换至STOP模式？的本地化字符串。
        /// </summary>
        public static string DownloadView_HintRunToStop {
            get {
                return ResourceManager.GetString("DownloadView_HintRunToStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前显示为STOP模式，是否要切换至RUN模式？的本地化字符串。
        /// </summary>
        public static string DownloadView_HintStopToRun {
            get {
                return ResourceManager.GetString("DownloadView_HintStopToRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化的本地化字符串。
        /// </summary>
        public static string DownloadView_Initialize {
            get {
                return ResourceManager.GetString("DownloadView_Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化设置的本地化字符串。
        /// </summary>
        public static string DownloadView_InitializeSetting {
            get {
                return ResourceManager.GetString("DownloadView_InitializeSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不清除保持型区的本地化字符串。
        /// </summary>
        public static string DownloadView_NotClearHolding {
            get {
                return ResourceManager.GetString("DownloadView_NotClearHolding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联机下载的本地化字符串。
        /// </summary>
        public static string DownloadView_OnlineDownload {
            get {
                return ResourceManager.GetString("DownloadView_OnlineDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序的本地化字符串。
        /// </summary>
        public static string DownloadView_Program {
            get {
                return ResourceManager.GetString("DownloadView_Program", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置的本地化字符串。
        /// </summary>
        public static string DownloadView_Setting {
            get {
                return ResourceManager.GetString("DownloadView_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入实时值的本地化字符串。
        /// </summary>
        public static string DownloadView_WriteRealTime {
            get {
                return ResourceManager.GetString("DownloadView_WriteRealTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Doxygen文档编辑器的本地化字符串。
        /// </summary>
        public static string DoxygenDocumentEditor {
            get {
                return ResourceManager.GetString("DoxygenDocumentEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在后方插入参数的本地化字符串。
        /// </summary>
        public static string DrawingHint_InsertArgumentAfter {
            get {
                return ResourceManager.GetString("DrawingHint_InsertArgumentAfter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在前方插入参数的本地化字符串。
        /// </summary>
        public static string DrawingHint_InsertArgumentBefore {
            get {
                return ResourceManager.GetString("DrawingHint_InsertArgumentBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速时间的本地化字符串。
        /// </summary>
        public static string DVIT_AccelerateTime {
            get {
                return ResourceManager.GetString("DVIT_AccelerateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 允许来自在的本地化字符串。
        /// </summary>
        public static string DVIT_EnableSignal {
            get {
                return ResourceManager.GetString("DVIT_EnableSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 频率：的本地化字符串。
        /// </summary>
        public static string DVIT_Frequency {
            get {
                return ResourceManager.GetString("DVIT_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中断程序的本地化字符串。
        /// </summary>
        public static string DVIT_Interruption {
            get {
                return ResourceManager.GetString("DVIT_Interruption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请检测并重新设置中断程序。中断程序不能为空。的本地化字符串。
        /// </summary>
        public static string DVIT_Interruption_IsNull {
            get {
                return ResourceManager.GetString("DVIT_Interruption_IsNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X0上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K0_X0RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K0_X0RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X0下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K1_X0FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K1_X0FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X2中断的本地化字符串。
        /// </summary>
        public static string DVIT_K10_X2Edge {
            get {
                return ResourceManager.GetString("DVIT_K10_X2Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X3上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K11_X3RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K11_X3RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X3下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K12_X3FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K12_X3FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X3中断的本地化字符串。
        /// </summary>
        public static string DVIT_K13_X3Edge {
            get {
                return ResourceManager.GetString("DVIT_K13_X3Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X4上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K14_X4RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K14_X4RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X4下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K15_X4FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K15_X4FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X4中断的本地化字符串。
        /// </summary>
        public static string DVIT_K16_X4Edge {
            get {
                return ResourceManager.GetString("DVIT_K16_X4Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X5上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K17_X5RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K17_X5RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 XXXXY205上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K18_X_RisingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K18_X_RisingEdge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X5下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K18_X5FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K18_X5FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 XXXXY205下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K19_X_FallingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K19_X_FallingEdge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X5中断的本地化字符串。
        /// </summary>
        public static string DVIT_K19_X5Edge {
            get {
                return ResourceManager.GetString("DVIT_K19_X5Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X1上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K2_X0Edge {
            get {
                return ResourceManager.GetString("DVIT_K2_X0Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 XXXXY205中断的本地化字符串。
        /// </summary>
        public static string DVIT_K20_X_Edge_Old {
            get {
                return ResourceManager.GetString("DVIT_K20_X_Edge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X6上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K20_X6RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K20_X6RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X6下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K21_X6FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K21_X6FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y200上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K21_Y_RisingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K21_Y_RisingEdge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X6中断的本地化字符串。
        /// </summary>
        public static string DVIT_K22_X6Edge {
            get {
                return ResourceManager.GetString("DVIT_K22_X6Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y200下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K22_Y_FallingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K22_Y_FallingEdge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X7上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K23_X7RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K23_X7RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y200中断的本地化字符串。
        /// </summary>
        public static string DVIT_K23_Y_Edge_Old {
            get {
                return ResourceManager.GetString("DVIT_K23_Y_Edge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M8040上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K24_M_RisingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K24_M_RisingEdge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X7下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K24_X7FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K24_X7FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M8040下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K25_M_FallingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K25_M_FallingEdge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X7中断的本地化字符串。
        /// </summary>
        public static string DVIT_K25_X7Edge {
            get {
                return ResourceManager.GetString("DVIT_K25_X7Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M8040中断的本地化字符串。
        /// </summary>
        public static string DVIT_K26_M_Edge_Old {
            get {
                return ResourceManager.GetString("DVIT_K26_M_Edge_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 XXXXY200上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K26_X_RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K26_X_RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 XXXXY200下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K27_X_FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K27_X_FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 XXXXY200中断的本地化字符串。
        /// </summary>
        public static string DVIT_K28_X_Edge {
            get {
                return ResourceManager.GetString("DVIT_K28_X_Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y200上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K29_Y_RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K29_Y_RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X1下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K3_X1RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K3_X1RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y200下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K30_Y_FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K30_Y_FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y200中断的本地化字符串。
        /// </summary>
        public static string DVIT_K31_Y_Edge {
            get {
                return ResourceManager.GetString("DVIT_K31_Y_Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M8040上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K32_M_RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K32_M_RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M8040下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K33_M_FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K33_M_FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M8040中断的本地化字符串。
        /// </summary>
        public static string DVIT_K34_M_Edge {
            get {
                return ResourceManager.GetString("DVIT_K34_M_Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X1中断的本地化字符串。
        /// </summary>
        public static string DVIT_K4_X1FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K4_X1FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X0中断的本地化字符串。
        /// </summary>
        public static string DVIT_K5_X1Edge {
            get {
                return ResourceManager.GetString("DVIT_K5_X1Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X2上升沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K8_X2RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K8_X2RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X2下降沿时的本地化字符串。
        /// </summary>
        public static string DVIT_K9_X2FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K9_X2FallingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲方向：的本地化字符串。
        /// </summary>
        public static string DVIT_PulseDirection {
            get {
                return ResourceManager.GetString("DVIT_PulseDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲数：的本地化字符串。
        /// </summary>
        public static string DVIT_PulseNumber {
            get {
                return ResourceManager.GetString("DVIT_PulseNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出：的本地化字符串。
        /// </summary>
        public static string DVIT_PulseOutput {
            get {
                return ResourceManager.GetString("DVIT_PulseOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 常开的本地化字符串。
        /// </summary>
        public static string DVITEnableSignal_AlwaysOn {
            get {
                return ResourceManager.GetString("DVITEnableSignal_AlwaysOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M线圈的本地化字符串。
        /// </summary>
        public static string DVITEnableSignal_M {
            get {
                return ResourceManager.GetString("DVITEnableSignal_M", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X位点的本地化字符串。
        /// </summary>
        public static string DVITEnableSignal_X {
            get {
                return ResourceManager.GetString("DVITEnableSignal_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y位点的本地化字符串。
        /// </summary>
        public static string DVITEnableSignal_Y {
            get {
                return ResourceManager.GetString("DVITEnableSignal_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速倍率的本地化字符串。
        /// </summary>
        public static string ECAM_AccelerateRate {
            get {
                return ResourceManager.GetString("ECAM_AccelerateRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴补偿加速度的本地化字符串。
        /// </summary>
        public static string ECAM_AngleAcce {
            get {
                return ResourceManager.GetString("ECAM_AngleAcce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 角度同步的本地化字符串。
        /// </summary>
        public static string ECAM_AngleSync {
            get {
                return ResourceManager.GetString("ECAM_AngleSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基本参数的本地化字符串。
        /// </summary>
        public static string ECAM_BaseParams {
            get {
                return ResourceManager.GetString("ECAM_BaseParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 离合的本地化字符串。
        /// </summary>
        public static string ECAM_Clutch {
            get {
                return ResourceManager.GetString("ECAM_Clutch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 色标定位的本地化字符串。
        /// </summary>
        public static string ECAM_ColorLocLabel {
            get {
                return ResourceManager.GetString("ECAM_ColorLocLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 光电保护的本地化字符串。
        /// </summary>
        public static string ECAM_ColorLocProtect {
            get {
                return ResourceManager.GetString("ECAM_ColorLocProtect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制起始地址的本地化字符串。
        /// </summary>
        public static string ECAM_ControlStartAddress {
            get {
                return ResourceManager.GetString("ECAM_ControlStartAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 序号,对象类型,Ｘ,Ｙ,起始角度,终止角度,量程,齿数,模式,K系数的本地化字符串。
        /// </summary>
        public static string ECAM_Csv_Header {
            get {
                return ResourceManager.GetString("ECAM_Csv_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ,＊＊＊行,,,,,,,,,的本地化字符串。
        /// </summary>
        public static string ECAM_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("ECAM_Csv_ItemsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定长切割的本地化字符串。
        /// </summary>
        public static string ECAM_CutLength {
            get {
                return ResourceManager.GetString("ECAM_CutLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定长切脉冲数的本地化字符串。
        /// </summary>
        public static string ECAM_CutWithLengthSpecified {
            get {
                return ResourceManager.GetString("ECAM_CutWithLengthSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定位切脉冲数的本地化字符串。
        /// </summary>
        public static string ECAM_CutWithLocationSpecified {
            get {
                return ResourceManager.GetString("ECAM_CutWithLocationSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 偏差控制的本地化字符串。
        /// </summary>
        public static string ECAM_DControl {
            get {
                return ResourceManager.GetString("ECAM_DControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FIFO溢出的本地化字符串。
        /// </summary>
        public static string ECAM_FIFO_ERROR {
            get {
                return ResourceManager.GetString("ECAM_FIFO_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴频率值的本地化字符串。
        /// </summary>
        public static string ECAM_FixedFactor {
            get {
                return ResourceManager.GetString("ECAM_FixedFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 飞刀的本地化字符串。
        /// </summary>
        public static string ECAM_FlyKnifeParams {
            get {
                return ResourceManager.GetString("ECAM_FlyKnifeParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴频率系数随动的本地化字符串。
        /// </summary>
        public static string ECAM_FollowFactor {
            get {
                return ResourceManager.GetString("ECAM_FollowFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 飞刀轨迹随动的本地化字符串。
        /// </summary>
        public static string ECAM_FollowKnifeParams {
            get {
                return ResourceManager.GetString("ECAM_FollowKnifeParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 随动跟随效果的本地化字符串。
        /// </summary>
        public static string ECAM_FollowPerformance {
            get {
                return ResourceManager.GetString("ECAM_FollowPerformance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ＩＤ的本地化字符串。
        /// </summary>
        public static string ECAM_ID {
            get {
                return ResourceManager.GetString("ECAM_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在前方插入的本地化字符串。
        /// </summary>
        public static string ECAM_InsertBefore {
            get {
                return ResourceManager.GetString("ECAM_InsertBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相位记忆的本地化字符串。
        /// </summary>
        public static string ECAM_IsRememberPhase {
            get {
                return ResourceManager.GetString("ECAM_IsRememberPhase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｋ的本地化字符串。
        /// </summary>
        public static string ECAM_K {
            get {
                return ResourceManager.GetString("ECAM_K", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 刀个数的本地化字符串。
        /// </summary>
        public static string ECAM_KnifeDiameter {
            get {
                return ResourceManager.GetString("ECAM_KnifeDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 刀直径的本地化字符串。
        /// </summary>
        public static string ECAM_KnifeNumber {
            get {
                return ResourceManager.GetString("ECAM_KnifeNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 曲线类型的本地化字符串。
        /// </summary>
        public static string ECAM_LineType {
            get {
                return ResourceManager.GetString("ECAM_LineType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定位参数的本地化字符串。
        /// </summary>
        public static string ECAM_LocatedParams {
            get {
                return ResourceManager.GetString("ECAM_LocatedParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 整机参数的本地化字符串。
        /// </summary>
        public static string ECAM_MachineParams {
            get {
                return ResourceManager.GetString("ECAM_MachineParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 毫米的本地化字符串。
        /// </summary>
        public static string ECAM_mm {
            get {
                return ResourceManager.GetString("ECAM_mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 纯偏差的本地化字符串。
        /// </summary>
        public static string ECAM_OnlyDControl {
            get {
                return ResourceManager.GetString("ECAM_OnlyDControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相位的本地化字符串。
        /// </summary>
        public static string ECAM_PhaseID {
            get {
                return ResourceManager.GetString("ECAM_PhaseID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲的本地化字符串。
        /// </summary>
        public static string ECAM_pls {
            get {
                return ResourceManager.GetString("ECAM_pls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲方向的本地化字符串。
        /// </summary>
        public static string ECAM_PulseDirection {
            get {
                return ResourceManager.GetString("ECAM_PulseDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出位点的本地化字符串。
        /// </summary>
        public static string ECAM_PulseOutput {
            get {
                return ResourceManager.GetString("ECAM_PulseOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除曲线的本地化字符串。
        /// </summary>
        public static string ECAM_RemoveLine {
            get {
                return ResourceManager.GetString("ECAM_RemoveLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 运行状态的本地化字符串。
        /// </summary>
        public static string ECAM_RunStatus {
            get {
                return ResourceManager.GetString("ECAM_RunStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 同步检测的本地化字符串。
        /// </summary>
        public static string ECAM_SynchorousLabel {
            get {
                return ResourceManager.GetString("ECAM_SynchorousLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 系统保留的本地化字符串。
        /// </summary>
        public static string ECAM_SystemReserved {
            get {
                return ResourceManager.GetString("ECAM_SystemReserved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 系统参数的本地化字符串。
        /// </summary>
        public static string ECAM_SystemReserved1 {
            get {
                return ResourceManager.GetString("ECAM_SystemReserved1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 系统状态的本地化字符串。
        /// </summary>
        public static string ECAM_SystemReserved2 {
            get {
                return ResourceManager.GetString("ECAM_SystemReserved2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定位位点值的本地化字符串。
        /// </summary>
        public static string ECAM_TargetAddress {
            get {
                return ResourceManager.GetString("ECAM_TargetAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定位计数方向的本地化字符串。
        /// </summary>
        public static string ECAM_TargetCounterDirection {
            get {
                return ResourceManager.GetString("ECAM_TargetCounterDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴速度系数的本地化字符串。
        /// </summary>
        public static string ECAM_VelocityRate {
            get {
                return ResourceManager.GetString("ECAM_VelocityRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ的本地化字符串。
        /// </summary>
        public static string ECAM_X {
            get {
                return ResourceManager.GetString("ECAM_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ的本地化字符串。
        /// </summary>
        public static string ECAM_XAAccelerate {
            get {
                return ResourceManager.GetString("ECAM_XAAccelerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ加速系数的本地化字符串。
        /// </summary>
        public static string ECAM_XAc {
            get {
                return ResourceManager.GetString("ECAM_XAc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ减速系数的本地化字符串。
        /// </summary>
        public static string ECAM_XDc {
            get {
                return ResourceManager.GetString("ECAM_XDc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等效Ｋ值的本地化字符串。
        /// </summary>
        public static string ECAM_XEquivalent {
            get {
                return ResourceManager.GetString("ECAM_XEquivalent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴固定移动量的本地化字符串。
        /// </summary>
        public static string ECAM_XFixMove {
            get {
                return ResourceManager.GetString("ECAM_XFixMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴频率补偿量的本地化字符串。
        /// </summary>
        public static string ECAM_XFixOffset {
            get {
                return ResourceManager.GetString("ECAM_XFixOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴固定频率的本地化字符串。
        /// </summary>
        public static string ECAM_XFixVelocity {
            get {
                return ResourceManager.GetString("ECAM_XFixVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 测量偏移的本地化字符串。
        /// </summary>
        public static string ECAM_XMeasureOffset {
            get {
                return ResourceManager.GetString("ECAM_XMeasureOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正向驱动允许的本地化字符串。
        /// </summary>
        public static string ECAM_XReverseEnable {
            get {
                return ResourceManager.GetString("ECAM_XReverseEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴脉冲当量的本地化字符串。
        /// </summary>
        public static string ECAM_XRoundPls {
            get {
                return ResourceManager.GetString("ECAM_XRoundPls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴齿轮周径的本地化字符串。
        /// </summary>
        public static string ECAM_XRoundSize {
            get {
                return ResourceManager.GetString("ECAM_XRoundSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ轴同步速度系数的本地化字符串。
        /// </summary>
        public static string ECAM_XSyn {
            get {
                return ResourceManager.GetString("ECAM_XSyn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｖｘ的本地化字符串。
        /// </summary>
        public static string ECAM_XVVelocity {
            get {
                return ResourceManager.GetString("ECAM_XVVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ＸＹ绑定运动的本地化字符串。
        /// </summary>
        public static string ECAM_XYBindingLabel {
            get {
                return ResourceManager.GetString("ECAM_XYBindingLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｘ移动设定的本地化字符串。
        /// </summary>
        public static string ECAM_XYMove {
            get {
                return ResourceManager.GetString("ECAM_XYMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ的本地化字符串。
        /// </summary>
        public static string ECAM_Y {
            get {
                return ResourceManager.GetString("ECAM_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ加速扩大系数的本地化字符串。
        /// </summary>
        public static string ECAM_YAc {
            get {
                return ResourceManager.GetString("ECAM_YAc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等效Ｋ值的本地化字符串。
        /// </summary>
        public static string ECAM_YEquivalent {
            get {
                return ResourceManager.GetString("ECAM_YEquivalent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ当前偏移量的本地化字符串。
        /// </summary>
        public static string ECAM_YNowOffset {
            get {
                return ResourceManager.GetString("ECAM_YNowOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ量程的本地化字符串。
        /// </summary>
        public static string ECAM_YRange {
            get {
                return ResourceManager.GetString("ECAM_YRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ轴脉冲当量的本地化字符串。
        /// </summary>
        public static string ECAM_YRoundPls {
            get {
                return ResourceManager.GetString("ECAM_YRoundPls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ轴齿轮周径的本地化字符串。
        /// </summary>
        public static string ECAM_YRoundSize {
            get {
                return ResourceManager.GetString("ECAM_YRoundSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ缩小系数的本地化字符串。
        /// </summary>
        public static string ECAM_YScaleDown {
            get {
                return ResourceManager.GetString("ECAM_YScaleDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ扩大系数的本地化字符串。
        /// </summary>
        public static string ECAM_YScaleUp {
            get {
                return ResourceManager.GetString("ECAM_YScaleUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目标偏移量的本地化字符串。
        /// </summary>
        public static string ECAM_YTargetOffset {
            get {
                return ResourceManager.GetString("ECAM_YTargetOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ｙ总计的本地化字符串。
        /// </summary>
        public static string ECAM_YTotal {
            get {
                return ResourceManager.GetString("ECAM_YTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减少一齿的本地化字符串。
        /// </summary>
        public static string ECAMDirection_Decrease {
            get {
                return ResourceManager.GetString("ECAMDirection_Decrease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 增加一齿的本地化字符串。
        /// </summary>
        public static string ECAMDirection_Increase {
            get {
                return ResourceManager.GetString("ECAMDirection_Increase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主线的本地化字符串。
        /// </summary>
        public static string ECAMEntityType_Line {
            get {
                return ResourceManager.GetString("ECAMEntityType_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 随动线的本地化字符串。
        /// </summary>
        public static string ECAMEntityType_Sin {
            get {
                return ResourceManager.GetString("ECAMEntityType_Sin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编辑授权的本地化字符串。
        /// </summary>
        public static string EditAuthorize {
            get {
                return ResourceManager.GetString("EditAuthorize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编辑程序的本地化字符串。
        /// </summary>
        public static string EditProgram {
            get {
                return ResourceManager.GetString("EditProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编辑数据的本地化字符串。
        /// </summary>
        public static string EditValue {
            get {
                return ResourceManager.GetString("EditValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通信初始化的本地化字符串。
        /// </summary>
        public static string ElementInitializeInCommunication {
            get {
                return ResourceManager.GetString("ElementInitializeInCommunication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序初始化的本地化字符串。
        /// </summary>
        public static string ElementInitializeInProgram {
            get {
                return ResourceManager.GetString("ElementInitializeInProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 元素清单的本地化字符串。
        /// </summary>
        public static string ElemList {
            get {
                return ResourceManager.GetString("ElemList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CHECK_ID_ERROR的本地化字符串。
        /// </summary>
        public static string EPCS_CHECK_ID_ERROR {
            get {
                return ResourceManager.GetString("EPCS_CHECK_ID_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ERASE_BULK_ERROR的本地化字符串。
        /// </summary>
        public static string EPCS_ERASE_BULK_ERROR {
            get {
                return ResourceManager.GetString("EPCS_ERASE_BULK_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 UPDATE_PACKNUM_ERROR的本地化字符串。
        /// </summary>
        public static string EPCS_UPDATE_PACKNUM_ERROR {
            get {
                return ResourceManager.GetString("EPCS_UPDATE_PACKNUM_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 UPDATE_TIMEOUT_ERROR的本地化字符串。
        /// </summary>
        public static string EPCS_UPDATE_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("EPCS_UPDATE_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址的本地化字符串。
        /// </summary>
        public static string EPID_Address {
            get {
                return ResourceManager.GetString("EPID_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 调整状态的本地化字符串。
        /// </summary>
        public static string EPID_AdjustStatus {
            get {
                return ResourceManager.GetString("EPID_AdjustStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数的本地化字符串。
        /// </summary>
        public static string EPID_Argument {
            get {
                return ResourceManager.GetString("EPID_Argument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数位址表的本地化字符串。
        /// </summary>
        public static string EPID_ArgumentAddressList {
            get {
                return ResourceManager.GetString("EPID_ArgumentAddressList", resourceCulture);
            }
        }
    }
}
