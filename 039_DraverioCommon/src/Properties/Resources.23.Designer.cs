namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string ProjectParamsDialog_RTCFormat_BCD {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_RTCFormat_BCD", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_RTCFormat_Dec {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_RTCFormat_Dec", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_RTCSetting {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_RTCSetting", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_S {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_S", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_ServerPort {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_ServerPort", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_SlaveHandleTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SlaveHandleTime", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_SlavePort {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SlavePort", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_SlaveStation {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SlaveStation", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_StartAddress {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_StartAddress", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Station {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Station", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_StopBits {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_StopBits", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_SubDevice {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SubDevice", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_SubNetMask {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_SubNetMask", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Analog {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Analog", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Comm {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Comm", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Device {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Device", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Ethernet {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Ethernet", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Expansion {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Expansion", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Filter {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Filter", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_HighCounter {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_HighCounter", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Holding {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Holding", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_IORelink {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_IORelink", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Other {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Other", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Password {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Password", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_PlaneContact {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_PlaneContact", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Plugins {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Plugins", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Tab_Pulse {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Tab_Pulse", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TabItem_Com0 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com0", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TabItem_Com1 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com1", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TabItem_Com2 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com2", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TabItem_Com2_RT1061 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com2_RT1061", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TabItem_Com3_RT1061 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com3_RT1061", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TabItem_Com4_RT1061 {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Com4_RT1061", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TabItem_Net {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Net", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TabItem_Usb {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TabItem_Usb", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TCPClient {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TCPClient", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TCPIPMaster {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TCPIPMaster", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TCPIPSlave {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TCPIPSlave", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_TCPServer {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_TCPServer", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_Timeout {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_Timeout", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_UDPClient {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_UDPClient", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_UDPServer {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_UDPServer", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_UploadPasswordHint {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_UploadPasswordHint", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_UseDNS {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_UseDNS", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_WatchDogTime {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_WatchDogTime", resourceCulture);
            }
        }
        
        public static string ProjectParamsDialog_WDTSetting {
            get {
                return ResourceManager.GetString("ProjectParamsDialog_WDTSetting", resourceCulture);
            }
        }
        
        public static string PTOParamsView_Direction {
            get {
                return ResourceManager.GetString("PTOParamsView_Direction", resourceCulture);
            }
        }
        
        public static string PTOParamsView_FreqEnd {
            get {
                return ResourceManager.GetString("PTOParamsView_FreqEnd", resourceCulture);
            }
        }
        
        public static string PTOParamsView_FreqStart {
            get {
                return ResourceManager.GetString("PTOParamsView_FreqStart", resourceCulture);
            }
        }
        
        public static string PTOParamsView_Negative {
            get {
                return ResourceManager.GetString("PTOParamsView_Negative", resourceCulture);
            }
        }
        
        public static string PTOParamsView_Positive {
            get {
                return ResourceManager.GetString("PTOParamsView_Positive", resourceCulture);
            }
        }
        
        public static string PulseAllocateId {
            get {
                return ResourceManager.GetString("PulseAllocateId", resourceCulture);
            }
        }
        
        public static string PulseArg_0d01mm {
            get {
                return ResourceManager.GetString("PulseArg_0d01mm", resourceCulture);
            }
        }
        
        public static string PulseArg_0d1mm {
            get {
                return ResourceManager.GetString("PulseArg_0d1mm", resourceCulture);
            }
        }
        
        public static string PulseArg_ClearCLRSignalPinConfig {
            get {
                return ResourceManager.GetString("PulseArg_ClearCLRSignalPinConfig", resourceCulture);
            }
        }
        
        public static string PulseArg_Close {
            get {
                return ResourceManager.GetString("PulseArg_Close", resourceCulture);
            }
        }
        
        public static string PulseArg_CLRSignalDelay {
            get {
                return ResourceManager.GetString("PulseArg_CLRSignalDelay", resourceCulture);
            }
        }
        
        public static string PulseArg_CurveType {
            get {
                return ResourceManager.GetString("PulseArg_CurveType", resourceCulture);
            }
        }
        
        public static string PulseArg_DirectionPin {
            get {
                return ResourceManager.GetString("PulseArg_DirectionPin", resourceCulture);
            }
        }
        
        public static string PulseArg_DirectionPole {
            get {
                return ResourceManager.GetString("PulseArg_DirectionPole", resourceCulture);
            }
        }
        
        public static string PulseArg_DistancePerCircle {
            get {
                return ResourceManager.GetString("PulseArg_DistancePerCircle", resourceCulture);
            }
        }
        
        public static string PulseArg_EndVelocity {
            get {
                return ResourceManager.GetString("PulseArg_EndVelocity", resourceCulture);
            }
        }
        
        public static string PulseArg_GearSpanNegativeFix {
            get {
                return ResourceManager.GetString("PulseArg_GearSpanNegativeFix", resourceCulture);
            }
        }
        
        public static string PulseArg_GearSpanPositiveFix {
            get {
                return ResourceManager.GetString("PulseArg_GearSpanPositiveFix", resourceCulture);
            }
        }
        
        public static string PulseArg_InstructionDisableMode {
            get {
                return ResourceManager.GetString("PulseArg_InstructionDisableMode", resourceCulture);
            }
        }
        
        public static string PulseArg_InstructionDisableSlowlyTime {
            get {
                return ResourceManager.GetString("PulseArg_InstructionDisableSlowlyTime", resourceCulture);
            }
        }
        
        public static string PulseArg_IntervalAcceTime {
            get {
                return ResourceManager.GetString("PulseArg_IntervalAcceTime", resourceCulture);
            }
        }
        
        public static string PulseArg_IsUsed {
            get {
                return ResourceManager.GetString("PulseArg_IsUsed", resourceCulture);
            }
        }
        
        public static string PulseArg_IsUsedSoftLimit {
            get {
                return ResourceManager.GetString("PulseArg_IsUsedSoftLimit", resourceCulture);
            }
        }
        
        public static string PulseArg_IsUseNegativeUtimateSignal {
            get {
                return ResourceManager.GetString("PulseArg_IsUseNegativeUtimateSignal", resourceCulture);
            }
        }
        
        public static string PulseArg_IsUsePositiveUtimateSignal {
            get {
                return ResourceManager.GetString("PulseArg_IsUsePositiveUtimateSignal", resourceCulture);
            }
        }
        
        public static string PulseArg_IsUseZPhaseSignal {
            get {
                return ResourceManager.GetString("PulseArg_IsUseZPhaseSignal", resourceCulture);
            }
        }
        
        public static string PulseArg_Line {
            get {
                return ResourceManager.GetString("PulseArg_Line", resourceCulture);
            }
        }
        
        public static string PulseArg_MachineOriginLocation {
            get {
                return ResourceManager.GetString("PulseArg_MachineOriginLocation", resourceCulture);
            }
        }
        
        public static string PulseArg_MachineReturnDefaultDirection {
            get {
                return ResourceManager.GetString("PulseArg_MachineReturnDefaultDirection", resourceCulture);
            }
        }
        
        public static string PulseArg_MaxinumVelocity {
            get {
                return ResourceManager.GetString("PulseArg_MaxinumVelocity", resourceCulture);
            }
        }
        
        public static string PulseArg_mm {
            get {
                return ResourceManager.GetString("PulseArg_mm", resourceCulture);
            }
        }
        
        public static string PulseArg_NearSignal {
            get {
                return ResourceManager.GetString("PulseArg_NearSignal", resourceCulture);
            }
        }
        
        public static string PulseArg_NegativeDirection {
            get {
                return ResourceManager.GetString("PulseArg_NegativeDirection", resourceCulture);
            }
        }
        
        public static string PulseArg_NegativePole {
            get {
                return ResourceManager.GetString("PulseArg_NegativePole", resourceCulture);
            }
        }
        
        public static string PulseArg_NegativeSoftLimitVolume {
            get {
                return ResourceManager.GetString("PulseArg_NegativeSoftLimitVolume", resourceCulture);
            }
        }
        
        public static string PulseArg_NegativeUtimateSignalPinConfig {
            get {
                return ResourceManager.GetString("PulseArg_NegativeUtimateSignalPinConfig", resourceCulture);
            }
        }
        
        public static string PulseArg_NegativeUtimateSignalPole {
            get {
                return ResourceManager.GetString("PulseArg_NegativeUtimateSignalPole", resourceCulture);
            }
        }
        
        public static string PulseArg_NotUsed {
            get {
                return ResourceManager.GetString("PulseArg_NotUsed", resourceCulture);
            }
        }
        
        public static string PulseArg_Open {
            get {
                return ResourceManager.GetString("PulseArg_Open", resourceCulture);
            }
        }
        
        public static string PulseArg_OriginRisingEdge {
            get {
                return ResourceManager.GetString("PulseArg_OriginRisingEdge", resourceCulture);
            }
        }
        
        public static string PulseArg_OriginSignalPinConfig {
            get {
                return ResourceManager.GetString("PulseArg_OriginSignalPinConfig", resourceCulture);
            }
        }
        
        public static string PulseArg_OriginSignalPole {
            get {
                return ResourceManager.GetString("PulseArg_OriginSignalPole", resourceCulture);
            }
        }
        
        public static string PulseArg_PositiveDirection {
            get {
                return ResourceManager.GetString("PulseArg_PositiveDirection", resourceCulture);
            }
        }
        
        public static string PulseArg_PositivePole {
            get {
                return ResourceManager.GetString("PulseArg_PositivePole", resourceCulture);
            }
        }
        
        public static string PulseArg_PositiveSoftLimitVolume {
            get {
                return ResourceManager.GetString("PulseArg_PositiveSoftLimitVolume", resourceCulture);
            }
        }
        
        public static string PulseArg_PositiveUtimateSignalPinConfig {
            get {
                return ResourceManager.GetString("PulseArg_PositiveUtimateSignalPinConfig", resourceCulture);
            }
        }
        
        public static string PulseArg_PositiveUtimateSignalPole {
            get {
                return ResourceManager.GetString("PulseArg_PositiveUtimateSignalPole", resourceCulture);
            }
        }
        
        public static string PulseArg_PulseDirectionDelay {
            get {
                return ResourceManager.GetString("PulseArg_PulseDirectionDelay", resourceCulture);
            }
        }
        
        public static string PulseArg_PulseNumber {
            get {
                return ResourceManager.GetString("PulseArg_PulseNumber", resourceCulture);
            }
        }
        
        public static string PulseArg_PulsePerCircle {
            get {
                return ResourceManager.GetString("PulseArg_PulsePerCircle", resourceCulture);
            }
        }
        
        public static string PulseArg_PulseUnit {
            get {
                return ResourceManager.GetString("PulseArg_PulseUnit", resourceCulture);
            }
        }
        
        public static string PulseArg_PWMSConfig {
            get {
                return ResourceManager.GetString("PulseArg_PWMSConfig", resourceCulture);
            }
        }
        
        public static string PulseArg_ReturnMode {
            get {
                return ResourceManager.GetString("PulseArg_ReturnMode", resourceCulture);
            }
        }
        
        public static string PulseArg_SCurve {
            get {
                return ResourceManager.GetString("PulseArg_SCurve", resourceCulture);
            }
        }
        
        public static string PulseArg_SharplyStop {
            get {
                return ResourceManager.GetString("PulseArg_SharplyStop", resourceCulture);
            }
        }
        
        public static string PulseArg_SinCurve {
            get {
                return ResourceManager.GetString("PulseArg_SinCurve", resourceCulture);
            }
        }
        
        public static string PulseArg_SlowlyStop {
            get {
                return ResourceManager.GetString("PulseArg_SlowlyStop", resourceCulture);
            }
        }
        
        public static string PulseArg_SlowlyStopNotThroughOrigin {
            get {
                return ResourceManager.GetString("PulseArg_SlowlyStopNotThroughOrigin", resourceCulture);
            }
        }
        
        public static string PulseArg_SoftLimitSlowlyStopTime {
            get {
                return ResourceManager.GetString("PulseArg_SoftLimitSlowlyStopTime", resourceCulture);
            }
        }
        
        public static string PulseArg_StartVelocity {
            get {
                return ResourceManager.GetString("PulseArg_StartVelocity", resourceCulture);
            }
        }
        
        public static string PulseArg_um {
            get {
                return ResourceManager.GetString("PulseArg_um", resourceCulture);
            }
        }
        
        public static string PulseArg_UtimateSignalStopMode {
            get {
                return ResourceManager.GetString("PulseArg_UtimateSignalStopMode", resourceCulture);
            }
        }
        
        public static string PulseArg_ZPhaseSignalNumber {
            get {
                return ResourceManager.GetString("PulseArg_ZPhaseSignalNumber", resourceCulture);
            }
        }
        
        public static string PulseArg_ZPhaseSignalPole {
            get {
                return ResourceManager.GetString("PulseArg_ZPhaseSignalPole", resourceCulture);
            }
        }
        
        public static string PulseParams_Argument {
            get {
                return ResourceManager.GetString("PulseParams_Argument", resourceCulture);
            }
        }
        
        public static string PulseParams_IsUsed {
            get {
                return ResourceManager.GetString("PulseParams_IsUsed", resourceCulture);
            }
        }
        
        public static string PulseParams_SetValue {
            get {
                return ResourceManager.GetString("PulseParams_SetValue", resourceCulture);
            }
        }
        
        public static string Quest_ApplyDetectedIP2Project {
            get {
                return ResourceManager.GetString("Quest_ApplyDetectedIP2Project", resourceCulture);
            }
        }
        
        public static string Quest_DeleteEPIDLoop {
            get {
                return ResourceManager.GetString("Quest_DeleteEPIDLoop", resourceCulture);
            }
        }
        
        public static string Quest_DownloadSuperiorActiveToClose {
            get {
                return ResourceManager.GetString("Quest_DownloadSuperiorActiveToClose", resourceCulture);
            }
        }
        
        public static string Quest_ImportExistedUDV {
            get {
                return ResourceManager.GetString("Quest_ImportExistedUDV", resourceCulture);
            }
        }
        
        public static string Quest_IndependentUDV {
            get {
                return ResourceManager.GetString("Quest_IndependentUDV", resourceCulture);
            }
        }
        
        public static string Quest_ResetDefaultValue {
            get {
                return ResourceManager.GetString("Quest_ResetDefaultValue", resourceCulture);
            }
        }
        
        public static string Quest_ResetFactory {
            get {
                return ResourceManager.GetString("Quest_ResetFactory", resourceCulture);
            }
        }
        
        public static string Quest_RestoreBackupFile2Origin {
            get {
                return ResourceManager.GetString("Quest_RestoreBackupFile2Origin", resourceCulture);
            }
        }
        
        public static string REALTIME_CLOCK_ERROR {
            get {
                return ResourceManager.GetString("REALTIME_CLOCK_ERROR", resourceCulture);
            }
        }
        
        public static string RecentFolder_EmptyToolTip {
            get {
                return ResourceManager.GetString("RecentFolder_EmptyToolTip", resourceCulture);
            }
        }
        
        public static string Reference {
            get {
                return ResourceManager.GetString("Reference", resourceCulture);
            }
        }
        
        public static string RemoteAuthorize_AtLeastOneAuthZ {
            get {
                return ResourceManager.GetString("RemoteAuthorize_AtLeastOneAuthZ", resourceCulture);
            }
        }
        
        public static string RemoteAuthorize_AuthZTypeExists {
            get {
                return ResourceManager.GetString("RemoteAuthorize_AuthZTypeExists", resourceCulture);
            }
        }
        
        public static string RemoteAuthorize_CannotOverwriteSource {
            get {
                return ResourceManager.GetString("RemoteAuthorize_CannotOverwriteSource", resourceCulture);
            }
        }
        
        public static string RemoteAuthorize_ProjectEmpty {
            get {
                return ResourceManager.GetString("RemoteAuthorize_ProjectEmpty", resourceCulture);
            }
        }
        
        public static string RemoteAuthorizeSource {
            get {
                return ResourceManager.GetString("RemoteAuthorizeSource", resourceCulture);
            }
        }
        
        public static string RemoteAuthorizeTarget {
            get {
                return ResourceManager.GetString("RemoteAuthorizeTarget", resourceCulture);
            }
        }
        
        public static string RemoteAuthorizeType_Download {
            get {
                return ResourceManager.GetString("RemoteAuthorizeType_Download", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RemoveAuthorize {
            get {
                return ResourceManager.GetString("RemoveAuthorize", resourceCulture);
            }
        }
        
        public static string RemoveKey {
            get {
                return ResourceManager.GetString("RemoveKey", resourceCulture);
            }
        }
        
        public static string ReplaceWindow_Batch_Replace {
            get {
                return ResourceManager.GetString("ReplaceWindow_Batch_Replace", resourceCulture);
            }
        }
        
        public static string ReplaceWindow_Find {
            get {
                return ResourceManager.GetString("ReplaceWindow_Find", resourceCulture);
            }
        }
        
        public static string ReplaceWindow_Find_Content {
            get {
                return ResourceManager.GetString("ReplaceWindow_Find_Content", resourceCulture);
            }
        }
        
        public static string ReplaceWindow_Number_Of_Replacements {
            get {
                return ResourceManager.GetString("ReplaceWindow_Number_Of_Replacements", resourceCulture);
            }
        }
        
        public static string ReplaceWindow_Replace {
            get {
                return ResourceManager.GetString("ReplaceWindow_Replace", resourceCulture);
            }
        }
        
        public static string ReplaceWindow_Replace_Content {
            get {
                return ResourceManager.GetString("ReplaceWindow_Replace_Content", resourceCulture);
            }
        }
        
        public static string ReplaceWindow_ReplaceItemByMouse {
            get {
                return ResourceManager.GetString("ReplaceWindow_ReplaceItemByMouse", resourceCulture);
            }
        }
        
        public static string Restore_Defaults {
            get {
                return ResourceManager.GetString("Restore_Defaults", resourceCulture);
            }
        }
        
        public static string ResultSelecting_Habit {
            get {
                return ResourceManager.GetString("ResultSelecting_Habit", resourceCulture);
            }
        }
        
        public static string ResultSelecting_Language {
            get {
                return ResourceManager.GetString("ResultSelecting_Language", resourceCulture);
            }
        }
        
        public static string ResultSelecting_MenuBar {
            get {
                return ResourceManager.GetString("ResultSelecting_MenuBar", resourceCulture);
            }
        }
        
        public static string ResultSelecting_Text0 {
            get {
                return ResourceManager.GetString("ResultSelecting_Text0", resourceCulture);
            }
        }
        
        public static string ResultSelecting_Text1 {
            get {
                return ResourceManager.GetString("ResultSelecting_Text1", resourceCulture);
            }
        }
        
        public static string ResultSelecting_Theme {
            get {
                return ResourceManager.GetString("ResultSelecting_Theme", resourceCulture);
            }
        }
        
        public static string ResultSelecting_Title {
            get {
                return ResourceManager.GetString("ResultSelecting_Title", resourceCulture);
            }
        }
        
        public static string Return {
            get {
                return ResourceManager.GetString("Return", resourceCulture);
            }
        }
        
        public static string s {
            get {
                return ResourceManager.GetString("s", resourceCulture);
            }
        }
        
        public static string CalnoRioII_FBD_Unsupported {
            get {
                return ResourceManager.GetString("CalnoRioII_FBD_Unsupported", resourceCulture);
            }
        }
        
        public static string CalnoRioII_SDO_Modbus_Unsupported {
            get {
                return ResourceManager.GetString("CalnoRioII_SDO_Modbus_Unsupported", resourceCulture);
            }
        }
        
        public static string CalnoRioII_SFC_Unsupported {
            get {
                return ResourceManager.GetString("CalnoRioII_SFC_Unsupported", resourceCulture);
            }
        }
        
        public static string CalnoRioII_STL_Unsupported {
            get {
                return ResourceManager.GetString("CalnoRioII_STL_Unsupported", resourceCulture);
            }
        }
        
        public static string ScanMaxPeriod {
            get {
                return ResourceManager.GetString("ScanMaxPeriod", resourceCulture);
            }
        }
        
        public static string ScanPeriod {
            get {
                return ResourceManager.GetString("ScanPeriod", resourceCulture);
            }
        }
        
        public static string SDOModbus_NewDevice_Supported {
            get {
                return ResourceManager.GetString("SDOModbus_NewDevice_Supported", resourceCulture);
            }
        }
        
        public static string SDOModbus_NewDevice_Unsupported {
            get {
                return ResourceManager.GetString("SDOModbus_NewDevice_Unsupported", resourceCulture);
            }
        }
        
        public static string SDOModbusSystem {
            get {
                return ResourceManager.GetString("SDOModbusSystem", resourceCulture);
            }
        }
        
        public static string SearchDialog_All {
            get {
                return ResourceManager.GetString("SearchDialog_All", resourceCulture);
            }
        }
        
        public static string SearchDialog_Current {
            get {
                return ResourceManager.GetString("SearchDialog_Current", resourceCulture);
            }
        }
        
        public static string SearchDialog_IsNearestSearch {
            get {
                return ResourceManager.GetString("SearchDialog_IsNearestSearch", resourceCulture);
            }
        }
        
        public static string SearchDialog_Keyword {
            get {
                return ResourceManager.GetString("SearchDialog_Keyword", resourceCulture);
            }
        }
        
        public static string SearchDialog_Range {
            get {
                return ResourceManager.GetString("SearchDialog_Range", resourceCulture);
            }
        }
        
        public static string SearchHelpTree {
            get {
                return ResourceManager.GetString("SearchHelpTree", resourceCulture);
            }
        }
        
        public static string SearchProjectTree {
            get {
                return ResourceManager.GetString("SearchProjectTree", resourceCulture);
            }
        }
        
        public static string SearchProjectType {
            get {
                return ResourceManager.GetString("SearchProjectType", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectBlockDialog_BaseType {
            get {
                return ResourceManager.GetString("SelectBlockDialog_BaseType", resourceCulture);
            }
        }
        
        public static string SelectBlockDialog_Converter {
            get {
                return ResourceManager.GetString("SelectBlockDialog_Converter", resourceCulture);
            }
        }
        
        public static string SelectBlockDialog_Function {
            get {
                return ResourceManager.GetString("SelectBlockDialog_Function", resourceCulture);
            }
        }
        
        public static string SelectBlockDialog_FunctionBlock {
            get {
                return ResourceManager.GetString("SelectBlockDialog_FunctionBlock", resourceCulture);
            }
        }
        
        public static string SelectBlockDialog_Operator {
            get {
                return ResourceManager.GetString("SelectBlockDialog_Operator", resourceCulture);
            }
        }
        
        public static string SelectBlockDialog_Program {
            get {
                return ResourceManager.GetString("SelectBlockDialog_Program", resourceCulture);
            }
        }
        
        public static string SelectBlockDialog_SelectType {
            get {
                return ResourceManager.GetString("SelectBlockDialog_SelectType", resourceCulture);
            }
        }
        
        public static string SelectHere {
            get {
                return ResourceManager.GetString("SelectHere", resourceCulture);
            }
        }
        
        public static string SelectNetworkToGenAIProgram {
            get {
                return ResourceManager.GetString("SelectNetworkToGenAIProgram", resourceCulture);
            }
        }
        
        public static string SelectProgramPlaceToPutIL {
            get {
                return ResourceManager.GetString("SelectProgramPlaceToPutIL", resourceCulture);
            }
        }
        
        public static string SerialPort {
            get {
                return ResourceManager.GetString("SerialPort", resourceCulture);
            }
        }
        
        public static string SerialPortPage_CountFreePort {
            get {
                return ResourceManager.GetString("SerialPortPage_CountFreePort", resourceCulture);
            }
        }
        
        public static string SerialPortPage_CountMitarixFGs {
            get {
                return ResourceManager.GetString("SerialPortPage_CountMitarixFGs", resourceCulture);
            }
        }
        
        public static string SettingPasswordDialog_Password {
            get {
                return ResourceManager.GetString("SettingPasswordDialog_Password", resourceCulture);
            }
        }
        
        public static string SettingPasswordDialog_PasswordRetry {
            get {
                return ResourceManager.GetString("SettingPasswordDialog_PasswordRetry", resourceCulture);
            }
        }
        
        public static string SettingPasswordDialog_UsePassword {
            get {
                return ResourceManager.GetString("SettingPasswordDialog_UsePassword", resourceCulture);
            }
        }
        
        public static string SfcButton_End {
            get {
                return ResourceManager.GetString("SfcButton_End", resourceCulture);
            }
        }
        
        public static string SfcButton_HLine1 {
            get {
                return ResourceManager.GetString("SfcButton_HLine1", resourceCulture);
            }
        }
        
        public static string SfcButton_HLine2 {
            get {
                return ResourceManager.GetString("SfcButton_HLine2", resourceCulture);
            }
        }
        
        public static string SfcButton_Jump {
            get {
                return ResourceManager.GetString("SfcButton_Jump", resourceCulture);
            }
        }
        
        public static string SfcButton_Start {
            get {
                return ResourceManager.GetString("SfcButton_Start", resourceCulture);
            }
        }
        
        public static string SfcButton_Step {
            get {
                return ResourceManager.GetString("SfcButton_Step", resourceCulture);
            }
        }
        
        public static string SfcButton_Tran {
            get {
                return ResourceManager.GetString("SfcButton_Tran", resourceCulture);
            }
        }
        
        public static string SfcButton_VLine {
            get {
                return ResourceManager.GetString("SfcButton_VLine", resourceCulture);
            }
        }
        
        public static string SfcError_ConnectionInvalid {
            get {
                return ResourceManager.GetString("SfcError_ConnectionInvalid", resourceCulture);
            }
        }
        
        public static string SfcError_ConnectionMissed {
            get {
                return ResourceManager.GetString("SfcError_ConnectionMissed", resourceCulture);
            }
        }
        
        public static string SfcError_OccupiedInvalid {
            get {
                return ResourceManager.GetString("SfcError_OccupiedInvalid", resourceCulture);
            }
        }
        
        public static string SfcError_Unknown {
            get {
                return ResourceManager.GetString("SfcError_Unknown", resourceCulture);
            }
        }
        
        public static string SHolding {
            get {
                return ResourceManager.GetString("SHolding", resourceCulture);
            }
        }
    }
}
