namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string PlcCatch_Message {
            get {
                return ResourceManager.GetString("PlcCatch_Message", resourceCulture);
            }
        }
        
        public static string PlcCatch_Name {
            get {
                return ResourceManager.GetString("PlcCatch_Name", resourceCulture);
            }
        }
        
        public static string PlcCatch_NotFpga {
            get {
                return ResourceManager.GetString("PlcCatch_NotFpga", resourceCulture);
            }
        }
        
        public static string PlcCatch_NotTemporary {
            get {
                return ResourceManager.GetString("PlcCatch_NotTemporary", resourceCulture);
            }
        }
        
        public static string PlcCatch_TemporaryVersion {
            get {
                return ResourceManager.GetString("PlcCatch_TemporaryVersion", resourceCulture);
            }
        }
        
        public static string PleaseInputNetworkCommentHere {
            get {
                return ResourceManager.GetString("PleaseInputNetworkCommentHere", resourceCulture);
            }
        }
        
        public static string PleaseInputTheAuthorizeCode {
            get {
                return ResourceManager.GetString("PleaseInputTheAuthorizeCode", resourceCulture);
            }
        }
        
        public static string PLS_ACCTIME_ERROR {
            get {
                return ResourceManager.GetString("PLS_ACCTIME_ERROR", resourceCulture);
            }
        }
        
        public static string PLS_Block_Buffer_Error {
            get {
                return ResourceManager.GetString("PLS_Block_Buffer_Error", resourceCulture);
            }
        }
        
        public static string Pls_DVIT_Param_Error {
            get {
                return ResourceManager.GetString("Pls_DVIT_Param_Error", resourceCulture);
            }
        }
        
        public static string PLS_FIRST_PART_FREQ_ERROR {
            get {
                return ResourceManager.GetString("PLS_FIRST_PART_FREQ_ERROR", resourceCulture);
            }
        }
        
        public static string PLS_FREQ_LOW_ERROR {
            get {
                return ResourceManager.GetString("PLS_FREQ_LOW_ERROR", resourceCulture);
            }
        }
        
        public static string PLS_ILLEGAL_ACC_ERROR {
            get {
                return ResourceManager.GetString("PLS_ILLEGAL_ACC_ERROR", resourceCulture);
            }
        }
        
        public static string PLS_LAST_PART_ERROR {
            get {
                return ResourceManager.GetString("PLS_LAST_PART_ERROR", resourceCulture);
            }
        }
        
        public static string PLS_PART_NUM_ERROR {
            get {
                return ResourceManager.GetString("PLS_PART_NUM_ERROR", resourceCulture);
            }
        }
        
        public static string PLS_PART_PLSNUM_ERROR {
            get {
                return ResourceManager.GetString("PLS_PART_PLSNUM_ERROR", resourceCulture);
            }
        }
        
        public static string PLS_Table_Buffer_Error {
            get {
                return ResourceManager.GetString("PLS_Table_Buffer_Error", resourceCulture);
            }
        }
        
        public static string PlsBlock_AccelTime {
            get {
                return ResourceManager.GetString("PlsBlock_AccelTime", resourceCulture);
            }
        }
        
        public static string PlsBlock_DecelTime {
            get {
                return ResourceManager.GetString("PlsBlock_DecelTime", resourceCulture);
            }
        }
        
        public static string PlsBlock_Delete {
            get {
                return ResourceManager.GetString("PlsBlock_Delete", resourceCulture);
            }
        }
        
        public static string PlsBlock_Edit {
            get {
                return ResourceManager.GetString("PlsBlock_Edit", resourceCulture);
            }
        }
        
        public static string PlsBlock_Ensure {
            get {
                return ResourceManager.GetString("PlsBlock_Ensure", resourceCulture);
            }
        }
        
        public static string PlsBlock_Help {
            get {
                return ResourceManager.GetString("PlsBlock_Help", resourceCulture);
            }
        }
        
        public static string PlsBlock_Import {
            get {
                return ResourceManager.GetString("PlsBlock_Import", resourceCulture);
            }
        }
        
        public static string PlsBlock_LineNumber {
            get {
                return ResourceManager.GetString("PlsBlock_LineNumber", resourceCulture);
            }
        }
        
        public static string PlsBlock_Name {
            get {
                return ResourceManager.GetString("PlsBlock_Name", resourceCulture);
            }
        }
        
        public static string PlsBlock_PlaneSystem {
            get {
                return ResourceManager.GetString("PlsBlock_PlaneSystem", resourceCulture);
            }
        }
        
        public static string PlsBlock_Size {
            get {
                return ResourceManager.GetString("PlsBlock_Size", resourceCulture);
            }
        }
        
        public static string PlsBlock_Velocity {
            get {
                return ResourceManager.GetString("PlsBlock_Velocity", resourceCulture);
            }
        }
        
        public static string PlsDis_OutTime_ERROR {
            get {
                return ResourceManager.GetString("PlsDis_OutTime_ERROR", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_AccelerateTendency {
            get {
                return ResourceManager.GetString("PLSRParamsView_AccelerateTendency", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_AccelTime {
            get {
                return ResourceManager.GetString("PLSRParamsView_AccelTime", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_Address {
            get {
                return ResourceManager.GetString("PLSRParamsView_Address", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_Channels {
            get {
                return ResourceManager.GetString("PLSRParamsView_Channels", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_Freq {
            get {
                return ResourceManager.GetString("PLSRParamsView_Freq", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_FrequencyTendency {
            get {
                return ResourceManager.GetString("PLSRParamsView_FrequencyTendency", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_FunctionName {
            get {
                return ResourceManager.GetString("PLSRParamsView_FunctionName", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_Number {
            get {
                return ResourceManager.GetString("PLSRParamsView_Number", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_Phases {
            get {
                return ResourceManager.GetString("PLSRParamsView_Phases", resourceCulture);
            }
        }
        
        public static string PLSRParamsView_PulseNumberTendency {
            get {
                return ResourceManager.GetString("PLSRParamsView_PulseNumberTendency", resourceCulture);
            }
        }
        
        public static string PLUGINK1_PULL_OUT {
            get {
                return ResourceManager.GetString("PLUGINK1_PULL_OUT", resourceCulture);
            }
        }
        
        public static string PLUGINK2_PULL_OUT {
            get {
                return ResourceManager.GetString("PLUGINK2_PULL_OUT", resourceCulture);
            }
        }
        
        public static string PortSettingDialog_BaudRate {
            get {
                return ResourceManager.GetString("PortSettingDialog_BaudRate", resourceCulture);
            }
        }
        
        public static string PortSettingDialog_DataBits {
            get {
                return ResourceManager.GetString("PortSettingDialog_DataBits", resourceCulture);
            }
        }
        
        public static string PortSettingDialog_FrameInterval {
            get {
                return ResourceManager.GetString("PortSettingDialog_FrameInterval", resourceCulture);
            }
        }
        
        public static string PortSettingDialog_More {
            get {
                return ResourceManager.GetString("PortSettingDialog_More", resourceCulture);
            }
        }
        
        public static string PortSettingDialog_Parity {
            get {
                return ResourceManager.GetString("PortSettingDialog_Parity", resourceCulture);
            }
        }
        
        public static string PortSettingDialog_PortName {
            get {
                return ResourceManager.GetString("PortSettingDialog_PortName", resourceCulture);
            }
        }
        
        public static string PortSettingDialog_StopBits {
            get {
                return ResourceManager.GetString("PortSettingDialog_StopBits", resourceCulture);
            }
        }
        
        public static string PortSettingDialog_Timeout {
            get {
                return ResourceManager.GetString("PortSettingDialog_Timeout", resourceCulture);
            }
        }
        
        public static string PouGroup_StandradFunctionBlocks {
            get {
                return ResourceManager.GetString("PouGroup_StandradFunctionBlocks", resourceCulture);
            }
        }
        
        public static string PouGroup_StandradFunctions {
            get {
                return ResourceManager.GetString("PouGroup_StandradFunctions", resourceCulture);
            }
        }
        
        public static string PouGroup_StandradPrograms {
            get {
                return ResourceManager.GetString("PouGroup_StandradPrograms", resourceCulture);
            }
        }
        
        public static string PouGruop_UserDefinedFunctionBlocks {
            get {
                return ResourceManager.GetString("PouGruop_UserDefinedFunctionBlocks", resourceCulture);
            }
        }
        
        public static string PouGruop_UserDefinedFunctions {
            get {
                return ResourceManager.GetString("PouGruop_UserDefinedFunctions", resourceCulture);
            }
        }
        
        public static string PouGruop_UserDefinedPrograms {
            get {
                return ResourceManager.GetString("PouGruop_UserDefinedPrograms", resourceCulture);
            }
        }
        
        public static string POWERDOWN_RST_ERROR {
            get {
                return ResourceManager.GetString("POWERDOWN_RST_ERROR", resourceCulture);
            }
        }
        
        public static string Press_Any_Key_To_Set {
            get {
                return ResourceManager.GetString("Press_Any_Key_To_Set", resourceCulture);
            }
        }
        
        public static string PreviousPage {
            get {
                return ResourceManager.GetString("PreviousPage", resourceCulture);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string Print_MainTitle {
            get {
                return ResourceManager.GetString("Print_MainTitle", resourceCulture);
            }
        }
        
        public static string Print_PageName_Selection {
            get {
                return ResourceManager.GetString("Print_PageName_Selection", resourceCulture);
            }
        }
        
        public static string Print_PageName_Setup {
            get {
                return ResourceManager.GetString("Print_PageName_Setup", resourceCulture);
            }
        }
        
        public static string Print_Paragraph {
            get {
                return ResourceManager.GetString("Print_Paragraph", resourceCulture);
            }
        }
        
        public static string Print_SubtItle {
            get {
                return ResourceManager.GetString("Print_SubtItle", resourceCulture);
            }
        }
        
        public static string Printer_Network {
            get {
                return ResourceManager.GetString("Printer_Network", resourceCulture);
            }
        }
        
        public static string PrintPreview {
            get {
                return ResourceManager.GetString("PrintPreview", resourceCulture);
            }
        }
        
        public static string Program {
            get {
                return ResourceManager.GetString("Program", resourceCulture);
            }
        }
        
        public static string ProgramComment {
            get {
                return ResourceManager.GetString("ProgramComment", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        public static string Project_Buffer_Error {
            get {
                return ResourceManager.GetString("Project_Buffer_Error", resourceCulture);
            }
        }
        
        public static string ProjectCreate_CreateTemporaryProject {
            get {
                return ResourceManager.GetString("ProjectCreate_CreateTemporaryProject", resourceCulture);
            }
        }
        
        public static string ProjectCreator_All {
            get {
                return ResourceManager.GetString("ProjectCreator_All", resourceCulture);
            }
        }
        
        public static string ProjectCreator_Example {
            get {
                return ResourceManager.GetString("ProjectCreator_Example", resourceCulture);
            }
        }
        
        public static string ProjectCreator_LocationBrownzer {
            get {
                return ResourceManager.GetString("ProjectCreator_LocationBrownzer", resourceCulture);
            }
        }
        
        public static string ProjectCreator_Offline {
            get {
                return ResourceManager.GetString("ProjectCreator_Offline", resourceCulture);
            }
        }
        
        public static string ProjectCreator_Online {
            get {
                return ResourceManager.GetString("ProjectCreator_Online", resourceCulture);
            }
        }
        
        public static string ProjectCreator_Recent {
            get {
                return ResourceManager.GetString("ProjectCreator_Recent", resourceCulture);
            }
        }
        
        public static string ProjectCreator_SortMode {
            get {
                return ResourceManager.GetString("ProjectCreator_SortMode", resourceCulture);
            }
        }
        
        public static string ProjectCreator_Template {
            get {
                return ResourceManager.GetString("ProjectCreator_Template", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Analog {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Analog", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_BaudRate {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_BaudRate", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_BufferBits {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_BufferBits", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_ChannelTransformVelocity {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ChannelTransformVelocity", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_CheckCode {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_CheckCode", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Com2 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com2", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Com232 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com232", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Com3 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com3", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Com4 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com4", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Com485 {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Com485", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_DataBits {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_DataBits", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_DataOffsetRegister {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_DataOffsetRegister", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_DigitalRange {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_DigitalRange", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_DownloadPassword {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_DownloadPassword", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_ExModule {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ExModule", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_ExpansionModule {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ExpansionModule", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Filter {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Filter", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_FilterInput {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FilterInput", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_FilterMode {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FilterMode", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_FilterTime {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FilterTime", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_FrameTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FrameTimeout", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_FrequencyDivideFactor {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_FrequencyDivideFactor", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_HardwareModeFilterInput {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_HardwareModeFilterInput", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_HardwareModeOpened {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_HardwareModeOpened", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Holding {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Holding", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_IsAutoRelink {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_IsAutoRelink", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Mode {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Mode", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_ModeChangeRegister {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ModeChangeRegister", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_ModuleType {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_ModuleType", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_MonitorPassword {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_MonitorPassword", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Net {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Net", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_No {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_No", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_NotClearHolding {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_NotClearHolding", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Other {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Other", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Password {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Password", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_PowerOffTime {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_PowerOffTime", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Protocol {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Protocol", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_RealTimeFormat {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_RealTimeFormat", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_RetransCount {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_RetransCount", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_SampleNumber {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_SampleNumber", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_StationNumber {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_StationNumber", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_StopBits {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_StopBits", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Timeout {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Timeout", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Unused {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Unused", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_UploadPassword {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UploadPassword", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Usb {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Usb", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Used {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Used", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_UsedExpansionModule {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UsedExpansionModule", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_UsedHardwareRestore {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UsedHardwareRestore", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_UsedRealTimeErrorDetect {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UsedRealTimeErrorDetect", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_UsedWatchDog {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_UsedWatchDog", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_WatchDogTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_WatchDogTimeout", resourceCulture);
            }
        }
        
        public static string ProjectParamsCompare_Yes {
            get {
                return ResourceManager.GetString("ProjectParamsCompare_Yes", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_AllowModify {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_AllowModify", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_AutoDetect {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_AutoDetect", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_BaudRate {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_BaudRate", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_BufferBits {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_BufferBits", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_C {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_C", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_CANConfig {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CANConfig", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_CannotUpload {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CannotUpload", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_CheckCode {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CheckCode", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_CommProtocol {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CommProtocol", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_ConnectTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ConnectTimeout", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_CV {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CV", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_CV32H {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CV32H", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_CV32L {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_CV32L", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_D {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_D", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DataBits {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DataBits", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DefaultValue {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DefaultValue", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Device {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Device", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DivideFactor {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DivideFactor", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DNSAddress {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DNSAddress", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DNSPort {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DNSPort", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DNSTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DNSTimeout", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DNSTimeoutUnit {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DNSTimeoutUnit", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DownloadPasswordHint {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DownloadPasswordHint", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_DynamicIP {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_DynamicIP", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_ExModNotice {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ExModNotice", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FilterMode {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterMode", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FilterMode_NotUsed {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterMode_NotUsed", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FilterMode_Others {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterMode_Others", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FilterMode_Unify {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterMode_Unify", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FilterSetting {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterSetting", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FilterTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FilterTime", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FreeBufferBits {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FreeBufferBits", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FreeConnectTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FreeConnectTimeout", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FreePort {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FreePort", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_FreePortFrameTimeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_FreePortFrameTimeout", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Gateway {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Gateway", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_HandleTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_HandleTime", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_InputSelect {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_InputSelect", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IPSource {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IPSource", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IPTarget {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IPTarget", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsAutoRelink {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsAutoRelink", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUsedExtension {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedExtension", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUsedHardwareFilter {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedHardwareFilter", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUsedHarewareRestore {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedHarewareRestore", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUseDownloadPassword {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUseDownloadPassword", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUsedPlugins {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedPlugins", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUsedRTCDetect {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedRTCDetect", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUsedWatchDog {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUsedWatchDog", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUseMonitorPassword {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUseMonitorPassword", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUseProjectPassword {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUseProjectPassword", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_IsUseUploadPassword {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_IsUseUploadPassword", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Length {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Length", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_M {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_M", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_MaxinumOffset {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_MaxinumOffset", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_MininumOffset {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_MininumOffset", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_ModbusFrameInterval {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ModbusFrameInterval", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_ModbusMaster {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ModbusMaster", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_ModbusSlave {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ModbusSlave", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_MonitorPasswordHint {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_MonitorPasswordHint", resourceCulture);
            }
        }
    }
}
