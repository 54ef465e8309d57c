namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string NewDialog_ProjectName {
            get {
                return ResourceManager.GetString("NewDialog_ProjectName", resourceCulture);
            }
        }
        
        public static string NewDialog_Sfc {
            get {
                return ResourceManager.GetString("NewDialog_Sfc", resourceCulture);
            }
        }
        
        public static string NewDialog_Stl {
            get {
                return ResourceManager.GetString("NewDialog_Stl", resourceCulture);
            }
        }
        
        public static string NewDialog_UsePassword {
            get {
                return ResourceManager.GetString("NewDialog_UsePassword", resourceCulture);
            }
        }
        
        public static string NewFolder {
            get {
                return ResourceManager.GetString("NewFolder", resourceCulture);
            }
        }
        
        public static string NewFont {
            get {
                return ResourceManager.GetString("NewFont", resourceCulture);
            }
        }
        
        public static string NewFuncblockName {
            get {
                return ResourceManager.GetString("NewFuncblockName", resourceCulture);
            }
        }
        
        public static string NewName {
            get {
                return ResourceManager.GetString("NewName", resourceCulture);
            }
        }
        
        public static string NewPou_CFC {
            get {
                return ResourceManager.GetString("NewPou_CFC", resourceCulture);
            }
        }
        
        public static string NewPou_FBD {
            get {
                return ResourceManager.GetString("NewPou_FBD", resourceCulture);
            }
        }
        
        public static string NewPou_Function {
            get {
                return ResourceManager.GetString("NewPou_Function", resourceCulture);
            }
        }
        
        public static string NewPou_FunctionBlock {
            get {
                return ResourceManager.GetString("NewPou_FunctionBlock", resourceCulture);
            }
        }
        
        public static string NewPou_IL {
            get {
                return ResourceManager.GetString("NewPou_IL", resourceCulture);
            }
        }
        
        public static string NewPou_Language {
            get {
                return ResourceManager.GetString("NewPou_Language", resourceCulture);
            }
        }
        
        public static string NewPou_LD {
            get {
                return ResourceManager.GetString("NewPou_LD", resourceCulture);
            }
        }
        
        public static string NewPou_Name {
            get {
                return ResourceManager.GetString("NewPou_Name", resourceCulture);
            }
        }
        
        public static string NewPou_Program {
            get {
                return ResourceManager.GetString("NewPou_Program", resourceCulture);
            }
        }
        
        public static string NewPou_SFC {
            get {
                return ResourceManager.GetString("NewPou_SFC", resourceCulture);
            }
        }
        
        public static string NewPou_ST {
            get {
                return ResourceManager.GetString("NewPou_ST", resourceCulture);
            }
        }
        
        public static string NewPou_Type {
            get {
                return ResourceManager.GetString("NewPou_Type", resourceCulture);
            }
        }
        
        public static string NewProgram {
            get {
                return ResourceManager.GetString("NewProgram", resourceCulture);
            }
        }
        
        public static string NewProject {
            get {
                return ResourceManager.GetString("NewProject", resourceCulture);
            }
        }
        
        public static string NewSTBlock {
            get {
                return ResourceManager.GetString("NewSTBlock", resourceCulture);
            }
        }
        
        public static string NewTable {
            get {
                return ResourceManager.GetString("NewTable", resourceCulture);
            }
        }
        
        public static string NextPage {
            get {
                return ResourceManager.GetString("NextPage", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string No_MAC_Address {
            get {
                return ResourceManager.GetString("No_MAC_Address", resourceCulture);
            }
        }
        
        public static string NoFilter {
            get {
                return ResourceManager.GetString("NoFilter", resourceCulture);
            }
        }
        
        public static string NoFunctionWasSelected {
            get {
                return ResourceManager.GetString("NoFunctionWasSelected", resourceCulture);
            }
        }
        
        public static string OfflineFolder_EmptyToolTip {
            get {
                return ResourceManager.GetString("OfflineFolder_EmptyToolTip", resourceCulture);
            }
        }
        
        public static string OFile {
            get {
                return ResourceManager.GetString("OFile", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string OpenAI_APIKey {
            get {
                return ResourceManager.GetString("OpenAI_APIKey", resourceCulture);
            }
        }
        
        public static string OpenAI_APIUrl {
            get {
                return ResourceManager.GetString("OpenAI_APIUrl", resourceCulture);
            }
        }
        
        public static string OpenAI_BaseConfig {
            get {
                return ResourceManager.GetString("OpenAI_BaseConfig", resourceCulture);
            }
        }
        
        public static string OpenAI_DisplayHiddenAPIKey {
            get {
                return ResourceManager.GetString("OpenAI_DisplayHiddenAPIKey", resourceCulture);
            }
        }
        
        public static string OpenAI_ModelName {
            get {
                return ResourceManager.GetString("OpenAI_ModelName", resourceCulture);
            }
        }
        
        public static string OpenAI_ModelProvider {
            get {
                return ResourceManager.GetString("OpenAI_ModelProvider", resourceCulture);
            }
        }
        
        public static string OpenAI_ModelSource {
            get {
                return ResourceManager.GetString("OpenAI_ModelSource", resourceCulture);
            }
        }
        
        public static string OpenAI_ProviderInSystem {
            get {
                return ResourceManager.GetString("OpenAI_ProviderInSystem", resourceCulture);
            }
        }
        
        public static string OpenAI_ProviderInUser {
            get {
                return ResourceManager.GetString("OpenAI_ProviderInUser", resourceCulture);
            }
        }
        
        public static string OpenDialog_CoDeSysProject {
            get {
                return ResourceManager.GetString("OpenDialog_CoDeSysProject", resourceCulture);
            }
        }
        
        public static string OpenDialog_CoDeSysV2Project {
            get {
                return ResourceManager.GetString("OpenDialog_CoDeSysV2Project", resourceCulture);
            }
        }
        
        public static string OpenDialog_CoDeSysV3CompiledLibrary {
            get {
                return ResourceManager.GetString("OpenDialog_CoDeSysV3CompiledLibrary", resourceCulture);
            }
        }
        
        public static string OpenDialog_CoDeSysV3Project {
            get {
                return ResourceManager.GetString("OpenDialog_CoDeSysV3Project", resourceCulture);
            }
        }
        
        public static string OpenDialog_DeltaDvpFile {
            get {
                return ResourceManager.GetString("OpenDialog_DeltaDvpFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_DeltaIspFile {
            get {
                return ResourceManager.GetString("OpenDialog_DeltaIspFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_DxfFile {
            get {
                return ResourceManager.GetString("OpenDialog_DxfFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_GXWFile {
            get {
                return ResourceManager.GetString("OpenDialog_GXWFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_LibraryFile {
            get {
                return ResourceManager.GetString("OpenDialog_LibraryFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_ProjectFile {
            get {
                return ResourceManager.GetString("OpenDialog_ProjectFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_ProjectFileVerAll {
            get {
                return ResourceManager.GetString("OpenDialog_ProjectFileVerAll", resourceCulture);
            }
        }
        
        public static string OpenDialog_SpdFile {
            get {
                return ResourceManager.GetString("OpenDialog_SpdFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_SR3File {
            get {
                return ResourceManager.GetString("OpenDialog_SR3File", resourceCulture);
            }
        }
        
        public static string OpenDialog_SSRFile_CalnoRioII {
            get {
                return ResourceManager.GetString("OpenDialog_SSRFile_CalnoRioII", resourceCulture);
            }
        }
        
        public static string OpenDialog_Step7SmartFile {
            get {
                return ResourceManager.GetString("OpenDialog_Step7SmartFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_UDVFile {
            get {
                return ResourceManager.GetString("OpenDialog_UDVFile", resourceCulture);
            }
        }
        
        public static string OpenDialog_UDVProject {
            get {
                return ResourceManager.GetString("OpenDialog_UDVProject", resourceCulture);
            }
        }
        
        public static string OpenDialog_XDPFile {
            get {
                return ResourceManager.GetString("OpenDialog_XDPFile", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_LaterVersion {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_LaterVersion", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_LowerVersion {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_LowerVersion", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_MissLicense {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_MissLicense", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_More {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_More", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_NotAllowedPC {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_NotAllowedPC", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_NotAllowedPC_2 {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_NotAllowedPC_2", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_PasswordAssert {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_PasswordAssert", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_PleaseInputMainProgramPassword {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_PleaseInputMainProgramPassword", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_PleaseInputPassword {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_PleaseInputPassword", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_QuestContinueOpen {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_QuestContinueOpen", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_TryToOpenLaterVersion {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_TryToOpenLaterVersion", resourceCulture);
            }
        }
        
        public static string OpeningNoticeDialog_TryToOpenLowerVersion {
            get {
                return ResourceManager.GetString("OpeningNoticeDialog_TryToOpenLowerVersion", resourceCulture);
            }
        }
        
        public static string OtherView_AntiAliased {
            get {
                return ResourceManager.GetString("OtherView_AntiAliased", resourceCulture);
            }
        }
        
        public static string OtherView_ApplyProjectIPOnOpen {
            get {
                return ResourceManager.GetString("OtherView_ApplyProjectIPOnOpen", resourceCulture);
            }
        }
        
        public static string OtherView_AutoCompile {
            get {
                return ResourceManager.GetString("OtherView_AutoCompile", resourceCulture);
            }
        }
        
        public static string OtherView_AutoCompileTime_Unit {
            get {
                return ResourceManager.GetString("OtherView_AutoCompileTime_Unit", resourceCulture);
            }
        }
        
        public static string OtherView_AutoSave {
            get {
                return ResourceManager.GetString("OtherView_AutoSave", resourceCulture);
            }
        }
        
        public static string OtherView_AutoSaveBeforeCompile {
            get {
                return ResourceManager.GetString("OtherView_AutoSaveBeforeCompile", resourceCulture);
            }
        }
        
        public static string OtherView_AutoSaveTime_Unit {
            get {
                return ResourceManager.GetString("OtherView_AutoSaveTime_Unit", resourceCulture);
            }
        }
        
        public static string OtherView_CanEditWhileMonitor {
            get {
                return ResourceManager.GetString("OtherView_CanEditWhileMonitor", resourceCulture);
            }
        }
        
        public static string OtherView_CheckCoil {
            get {
                return ResourceManager.GetString("OtherView_CheckCoil", resourceCulture);
            }
        }
        
        public static string OtherView_CheckCounter {
            get {
                return ResourceManager.GetString("OtherView_CheckCounter", resourceCulture);
            }
        }
        
        public static string OtherView_CheckNestedCall {
            get {
                return ResourceManager.GetString("OtherView_CheckNestedCall", resourceCulture);
            }
        }
        
        public static string OtherView_CheckSetting {
            get {
                return ResourceManager.GetString("OtherView_CheckSetting", resourceCulture);
            }
        }
        
        public static string OtherView_CheckTimer {
            get {
                return ResourceManager.GetString("OtherView_CheckTimer", resourceCulture);
            }
        }
        
        public static string OtherView_ContinueInputNextArgument {
            get {
                return ResourceManager.GetString("OtherView_ContinueInputNextArgument", resourceCulture);
            }
        }
        
        public static string OtherView_ConvinenceSetting {
            get {
                return ResourceManager.GetString("OtherView_ConvinenceSetting", resourceCulture);
            }
        }
        
        public static string OtherView_CvTvCommentAsCT {
            get {
                return ResourceManager.GetString("OtherView_CvTvCommentAsCT", resourceCulture);
            }
        }
        
        public static string OtherView_ElderAppEditStyle {
            get {
                return ResourceManager.GetString("OtherView_ElderAppEditStyle", resourceCulture);
            }
        }
        
        public static string OtherView_EnterKeyEnsureInputArgument {
            get {
                return ResourceManager.GetString("OtherView_EnterKeyEnsureInputArgument", resourceCulture);
            }
        }
        
        public static string OtherView_FasterCompile {
            get {
                return ResourceManager.GetString("OtherView_FasterCompile", resourceCulture);
            }
        }
        
        public static string OtherView_FirstOpenAndCompile {
            get {
                return ResourceManager.GetString("OtherView_FirstOpenAndCompile", resourceCulture);
            }
        }
        
        public static string OtherView_IgnoreFusion {
            get {
                return ResourceManager.GetString("OtherView_IgnoreFusion", resourceCulture);
            }
        }
        
        public static string OtherView_IsAutoDetectWhileCommunicationFailed {
            get {
                return ResourceManager.GetString("OtherView_IsAutoDetectWhileCommunicationFailed", resourceCulture);
            }
        }
        
        public static string OtherView_IsAutoNewLineAfterInst {
            get {
                return ResourceManager.GetString("OtherView_IsAutoNewLineAfterInst", resourceCulture);
            }
        }
        
        public static string OtherView_IsAutoSelectOnInstInput {
            get {
                return ResourceManager.GetString("OtherView_IsAutoSelectOnInstInput", resourceCulture);
            }
        }
        
        public static string OtherView_MonitorElementTable {
            get {
                return ResourceManager.GetString("OtherView_MonitorElementTable", resourceCulture);
            }
        }
        
        public static string OtherView_MonitorListShowComment {
            get {
                return ResourceManager.GetString("OtherView_MonitorListShowComment", resourceCulture);
            }
        }
        
        public static string OtherView_MouseLeftEditWhileMonitor {
            get {
                return ResourceManager.GetString("OtherView_MouseLeftEditWhileMonitor", resourceCulture);
            }
        }
        
        public static string OtherView_OptimizeSetting {
            get {
                return ResourceManager.GetString("OtherView_OptimizeSetting", resourceCulture);
            }
        }
        
        public static string OtherView_ShowAllInElemList {
            get {
                return ResourceManager.GetString("OtherView_ShowAllInElemList", resourceCulture);
            }
        }
        
        public static string OtherView_UseClassicModbus {
            get {
                return ResourceManager.GetString("OtherView_UseClassicModbus", resourceCulture);
            }
        }
        
        public static string PageSetting_Direction {
            get {
                return ResourceManager.GetString("PageSetting_Direction", resourceCulture);
            }
        }
        
        public static string PageSetting_Horizontal {
            get {
                return ResourceManager.GetString("PageSetting_Horizontal", resourceCulture);
            }
        }
        
        public static string PageSetting_MarginBottom {
            get {
                return ResourceManager.GetString("PageSetting_MarginBottom", resourceCulture);
            }
        }
        
        public static string PageSetting_MarginLeft {
            get {
                return ResourceManager.GetString("PageSetting_MarginLeft", resourceCulture);
            }
        }
        
        public static string PageSetting_MarginRight {
            get {
                return ResourceManager.GetString("PageSetting_MarginRight", resourceCulture);
            }
        }
        
        public static string PageSetting_MarginTop {
            get {
                return ResourceManager.GetString("PageSetting_MarginTop", resourceCulture);
            }
        }
        
        public static string PageSetting_Paper {
            get {
                return ResourceManager.GetString("PageSetting_Paper", resourceCulture);
            }
        }
        
        public static string PageSetting_Vertical {
            get {
                return ResourceManager.GetString("PageSetting_Vertical", resourceCulture);
            }
        }
        
        public static string ParamsComment {
            get {
                return ResourceManager.GetString("ParamsComment", resourceCulture);
            }
        }
        
        public static string ParamsDescription {
            get {
                return ResourceManager.GetString("ParamsDescription", resourceCulture);
            }
        }
        
        public static string PasswordAssert {
            get {
                return ResourceManager.GetString("PasswordAssert", resourceCulture);
            }
        }
        
        public static string PasswordBoxProtection {
            get {
                return ResourceManager.GetString("PasswordBoxProtection", resourceCulture);
            }
        }
        
        public static string PauseNetworkDetecting {
            get {
                return ResourceManager.GetString("PauseNetworkDetecting", resourceCulture);
            }
        }
        
        public static string PID_Address {
            get {
                return ResourceManager.GetString("PID_Address", resourceCulture);
            }
        }
        
        public static string PID_DeadZone {
            get {
                return ResourceManager.GetString("PID_DeadZone", resourceCulture);
            }
        }
        
        public static string PID_Direction {
            get {
                return ResourceManager.GetString("PID_Direction", resourceCulture);
            }
        }
        
        public static string PID_DWord {
            get {
                return ResourceManager.GetString("PID_DWord", resourceCulture);
            }
        }
        
        public static string PID_Float {
            get {
                return ResourceManager.GetString("PID_Float", resourceCulture);
            }
        }
        
        public static string PID_From0to1 {
            get {
                return ResourceManager.GetString("PID_From0to1", resourceCulture);
            }
        }
        
        public static string PID_From0to2 {
            get {
                return ResourceManager.GetString("PID_From0to2", resourceCulture);
            }
        }
        
        public static string PID_Handle {
            get {
                return ResourceManager.GetString("PID_Handle", resourceCulture);
            }
        }
        
        public static string PID_Input {
            get {
                return ResourceManager.GetString("PID_Input", resourceCulture);
            }
        }
        
        public static string PID_InputAndOutput {
            get {
                return ResourceManager.GetString("PID_InputAndOutput", resourceCulture);
            }
        }
        
        public static string PID_KP {
            get {
                return ResourceManager.GetString("PID_KP", resourceCulture);
            }
        }
        
        public static string PID_Loop {
            get {
                return ResourceManager.GetString("PID_Loop", resourceCulture);
            }
        }
        
        public static string PID_Maxinum {
            get {
                return ResourceManager.GetString("PID_Maxinum", resourceCulture);
            }
        }
        
        public static string PID_Mininum {
            get {
                return ResourceManager.GetString("PID_Mininum", resourceCulture);
            }
        }
        
        public static string PID_Mode {
            get {
                return ResourceManager.GetString("PID_Mode", resourceCulture);
            }
        }
        
        public static string PID_Output {
            get {
                return ResourceManager.GetString("PID_Output", resourceCulture);
            }
        }
        
        public static string PID_OutputVolume {
            get {
                return ResourceManager.GetString("PID_OutputVolume", resourceCulture);
            }
        }
        
        public static string PID_Parameter {
            get {
                return ResourceManager.GetString("PID_Parameter", resourceCulture);
            }
        }
        
        public static string PID_SampleNumber {
            get {
                return ResourceManager.GetString("PID_SampleNumber", resourceCulture);
            }
        }
        
        public static string PID_SampleTime {
            get {
                return ResourceManager.GetString("PID_SampleTime", resourceCulture);
            }
        }
        
        public static string PID_SelfAdjust {
            get {
                return ResourceManager.GetString("PID_SelfAdjust", resourceCulture);
            }
        }
        
        public static string PID_StartAddress {
            get {
                return ResourceManager.GetString("PID_StartAddress", resourceCulture);
            }
        }
        
        public static string PID_Target {
            get {
                return ResourceManager.GetString("PID_Target", resourceCulture);
            }
        }
        
        public static string PID_TI {
            get {
                return ResourceManager.GetString("PID_TI", resourceCulture);
            }
        }
        
        public static string PID_TS {
            get {
                return ResourceManager.GetString("PID_TS", resourceCulture);
            }
        }
        
        public static string PID_ValueRange {
            get {
                return ResourceManager.GetString("PID_ValueRange", resourceCulture);
            }
        }
        
        public static string PID_VariableType {
            get {
                return ResourceManager.GetString("PID_VariableType", resourceCulture);
            }
        }
        
        public static string PID_Word {
            get {
                return ResourceManager.GetString("PID_Word", resourceCulture);
            }
        }
        
        public static string PlaneAxis_Direction {
            get {
                return ResourceManager.GetString("PlaneAxis_Direction", resourceCulture);
            }
        }
        
        public static string PlaneAxis_Interval {
            get {
                return ResourceManager.GetString("PlaneAxis_Interval", resourceCulture);
            }
        }
        
        public static string PlaneAxis_NegativeLimitation {
            get {
                return ResourceManager.GetString("PlaneAxis_NegativeLimitation", resourceCulture);
            }
        }
        
        public static string PlaneAxis_PositiveLimitation {
            get {
                return ResourceManager.GetString("PlaneAxis_PositiveLimitation", resourceCulture);
            }
        }
        
        public static string PlaneAxis_Pulse {
            get {
                return ResourceManager.GetString("PlaneAxis_Pulse", resourceCulture);
            }
        }
        
        public static string PlaneAxis_PulseEquivalent {
            get {
                return ResourceManager.GetString("PlaneAxis_PulseEquivalent", resourceCulture);
            }
        }
        
        public static string PlaneContact_IsUsed {
            get {
                return ResourceManager.GetString("PlaneContact_IsUsed", resourceCulture);
            }
        }
        
        public static string PlaneContact_OverflowInvokeMode {
            get {
                return ResourceManager.GetString("PlaneContact_OverflowInvokeMode", resourceCulture);
            }
        }
        
        public static string PlaneContact_XDirect {
            get {
                return ResourceManager.GetString("PlaneContact_XDirect", resourceCulture);
            }
        }
        
        public static string PlaneContact_XPulse {
            get {
                return ResourceManager.GetString("PlaneContact_XPulse", resourceCulture);
            }
        }
        
        public static string PlaneContact_YDirect {
            get {
                return ResourceManager.GetString("PlaneContact_YDirect", resourceCulture);
            }
        }
        
        public static string PlaneContact_YPulse {
            get {
                return ResourceManager.GetString("PlaneContact_YPulse", resourceCulture);
            }
        }
        
        public static string PlaneContactOverflowInvokeMode_NoneInvoke {
            get {
                return ResourceManager.GetString("PlaneContactOverflowInvokeMode_NoneInvoke", resourceCulture);
            }
        }
        
        public static string PlaneContactOverflowInvokeMode_SharplyStop {
            get {
                return ResourceManager.GetString("PlaneContactOverflowInvokeMode_SharplyStop", resourceCulture);
            }
        }
        
        public static string PlaneContactOverflowInvokeMode_SlowlyStop {
            get {
                return ResourceManager.GetString("PlaneContactOverflowInvokeMode_SlowlyStop", resourceCulture);
            }
        }
        
        public static string PlaneOverflow_None {
            get {
                return ResourceManager.GetString("PlaneOverflow_None", resourceCulture);
            }
        }
        
        public static string PlaneOverflow_Stop {
            get {
                return ResourceManager.GetString("PlaneOverflow_Stop", resourceCulture);
            }
        }
        
        public static string PlaneSystem_HmiAddress {
            get {
                return ResourceManager.GetString("PlaneSystem_HmiAddress", resourceCulture);
            }
        }
        
        public static string PlaneSystem_IsHmiShow {
            get {
                return ResourceManager.GetString("PlaneSystem_IsHmiShow", resourceCulture);
            }
        }
        
        public static string PlaneSystem_IsUsed {
            get {
                return ResourceManager.GetString("PlaneSystem_IsUsed", resourceCulture);
            }
        }
        
        public static string PlaneSystem_Overflow {
            get {
                return ResourceManager.GetString("PlaneSystem_Overflow", resourceCulture);
            }
        }
        
        public static string PlaneSystem_PlaneSelect {
            get {
                return ResourceManager.GetString("PlaneSystem_PlaneSelect", resourceCulture);
            }
        }
        
        public static string PlaneSystem_Unit {
            get {
                return ResourceManager.GetString("PlaneSystem_Unit", resourceCulture);
            }
        }
        
        public static string PlaneSystem_XAxis {
            get {
                return ResourceManager.GetString("PlaneSystem_XAxis", resourceCulture);
            }
        }
        
        public static string PlaneSystem_YAxis {
            get {
                return ResourceManager.GetString("PlaneSystem_YAxis", resourceCulture);
            }
        }
        
        public static string PLC_RUNNING_OK {
            get {
                return ResourceManager.GetString("PLC_RUNNING_OK", resourceCulture);
            }
        }
        
        public static string PlcCatch_AppVersion {
            get {
                return ResourceManager.GetString("PlcCatch_AppVersion", resourceCulture);
            }
        }
        
        public static string PlcCatch_FpgaVersion {
            get {
                return ResourceManager.GetString("PlcCatch_FpgaVersion", resourceCulture);
            }
        }
        
        public static string PlcCatch_IapVersion {
            get {
                return ResourceManager.GetString("PlcCatch_IapVersion", resourceCulture);
            }
        }
        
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
    }
}
