namespace Draverio.Common.Properties {
    public partial class Resources {
        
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
        
        public static string Show_Only_Duplicates {
            get {
                return ResourceManager.GetString("Show_Only_Duplicates", resourceCulture);
            }
        }
        
        public static string Show_Only_Set_Shortcuts {
            get {
                return ResourceManager.GetString("Show_Only_Set_Shortcuts", resourceCulture);
            }
        }
        
        public static string ShowAllLayer {
            get {
                return ResourceManager.GetString("ShowAllLayer", resourceCulture);
            }
        }
        
        public static string ShowAllLayer_Description {
            get {
                return ResourceManager.GetString("ShowAllLayer_Description", resourceCulture);
            }
        }
        
        public static string ShowAllLayer_FullName {
            get {
                return ResourceManager.GetString("ShowAllLayer_FullName", resourceCulture);
            }
        }
        
        public static string ShowAnotherEditor {
            get {
                return ResourceManager.GetString("ShowAnotherEditor", resourceCulture);
            }
        }
        
        public static string ShowCommentedElementOnly {
            get {
                return ResourceManager.GetString("ShowCommentedElementOnly", resourceCulture);
            }
        }
        
        public static string ShowUsedElementOnly {
            get {
                return ResourceManager.GetString("ShowUsedElementOnly", resourceCulture);
            }
        }
        
        public static string SingleUsedWidget_InRestrictedMode {
            get {
                return ResourceManager.GetString("SingleUsedWidget_InRestrictedMode", resourceCulture);
            }
        }
        
        public static string SingleUsedWidget_TheseActionsAreAvailavle {
            get {
                return ResourceManager.GetString("SingleUsedWidget_TheseActionsAreAvailavle", resourceCulture);
            }
        }
        
        public static string SNotHolding {
            get {
                return ResourceManager.GetString("SNotHolding", resourceCulture);
            }
        }
        
        public static string SOC_Temp_High {
            get {
                return ResourceManager.GetString("SOC_Temp_High", resourceCulture);
            }
        }
        
        public static string SOC_Temp_Low {
            get {
                return ResourceManager.GetString("SOC_Temp_Low", resourceCulture);
            }
        }
        
        public static string SPLINE_DATA_ERROR {
            get {
                return ResourceManager.GetString("SPLINE_DATA_ERROR", resourceCulture);
            }
        }
        
        public static string ST_FixingScheme_ChangeVarDataType {
            get {
                return ResourceManager.GetString("ST_FixingScheme_ChangeVarDataType", resourceCulture);
            }
        }
        
        public static string ST_FixingScheme_DeclearGlobalVar {
            get {
                return ResourceManager.GetString("ST_FixingScheme_DeclearGlobalVar", resourceCulture);
            }
        }
        
        public static string ST_FixingScheme_DeclearLocalVar {
            get {
                return ResourceManager.GetString("ST_FixingScheme_DeclearLocalVar", resourceCulture);
            }
        }
        
        public static string ST_FixingScheme_RegisterInVarList {
            get {
                return ResourceManager.GetString("ST_FixingScheme_RegisterInVarList", resourceCulture);
            }
        }
        
        public static string ST_FixingScheme_ReplaceVariable {
            get {
                return ResourceManager.GetString("ST_FixingScheme_ReplaceVariable", resourceCulture);
            }
        }
        
        public static string Stack_Overflow_Error {
            get {
                return ResourceManager.GetString("Stack_Overflow_Error", resourceCulture);
            }
        }
        
        public static string StageNumber {
            get {
                return ResourceManager.GetString("StageNumber", resourceCulture);
            }
        }

        public static string StartAuthorize {
            get {
                return ResourceManager.GetString("StartAuthorize", resourceCulture);
            }
        }

        public static string StartHere {
            get {
                return ResourceManager.GetString("StartHere", resourceCulture);
            }
        }
        
        public static string Startup_AppInteraction {
            get {
                return ResourceManager.GetString("Startup_AppInteraction", resourceCulture);
            }
        }
        
        public static string Startup_InitializeAssemblyTools {
            get {
                return ResourceManager.GetString("Startup_InitializeAssemblyTools", resourceCulture);
            }
        }
        
        public static string Startup_InitializeDock {
            get {
                return ResourceManager.GetString("Startup_InitializeDock", resourceCulture);
            }
        }
        
        public static string Startup_InitializeEvent {
            get {
                return ResourceManager.GetString("Startup_InitializeEvent", resourceCulture);
            }
        }
        
        public static string Startup_InitializeHelpDocument {
            get {
                return ResourceManager.GetString("Startup_InitializeHelpDocument", resourceCulture);
            }
        }
        
        public static string Startup_InitializePicsLibrary {
            get {
                return ResourceManager.GetString("Startup_InitializePicsLibrary", resourceCulture);
            }
        }
        
        public static string Startup_InitStatic {
            get {
                return ResourceManager.GetString("Startup_InitStatic", resourceCulture);
            }
        }
        
        public static string Startup_LoadingColorSystem {
            get {
                return ResourceManager.GetString("Startup_LoadingColorSystem", resourceCulture);
            }
        }
        
        public static string Startup_LoadingFontSystem {
            get {
                return ResourceManager.GetString("Startup_LoadingFontSystem", resourceCulture);
            }
        }
        
        public static string Startup_LoadingLangSystem {
            get {
                return ResourceManager.GetString("Startup_LoadingLangSystem", resourceCulture);
            }
        }
        
        public static string Startup_LoadingLogSystem {
            get {
                return ResourceManager.GetString("Startup_LoadingLogSystem", resourceCulture);
            }
        }
        
        public static string Startup_LoadingMainCore {
            get {
                return ResourceManager.GetString("Startup_LoadingMainCore", resourceCulture);
            }
        }
        
        public static string Startup_LoadingMainWindow {
            get {
                return ResourceManager.GetString("Startup_LoadingMainWindow", resourceCulture);
            }
        }
        
        public static string Startup_LoadingXml {
            get {
                return ResourceManager.GetString("Startup_LoadingXml", resourceCulture);
            }
        }
        
        public static string Startup_New {
            get {
                return ResourceManager.GetString("Startup_New", resourceCulture);
            }
        }
        
        public static string Startup_New_Message {
            get {
                return ResourceManager.GetString("Startup_New_Message", resourceCulture);
            }
        }
        
        public static string Startup_Open {
            get {
                return ResourceManager.GetString("Startup_Open", resourceCulture);
            }
        }
        
        public static string Startup_Open_Message {
            get {
                return ResourceManager.GetString("Startup_Open_Message", resourceCulture);
            }
        }
        
        public static string Startup_OptimizeCompileProcess {
            get {
                return ResourceManager.GetString("Startup_OptimizeCompileProcess", resourceCulture);
            }
        }
        
        public static string Startup_Prepare {
            get {
                return ResourceManager.GetString("Startup_Prepare", resourceCulture);
            }
        }
        
        public static string Startup_Resize {
            get {
                return ResourceManager.GetString("Startup_Resize", resourceCulture);
            }
        }
        
        public static string Startup_ShowingMainWindow {
            get {
                return ResourceManager.GetString("Startup_ShowingMainWindow", resourceCulture);
            }
        }
        
        public static string Startup_StartLoadingPlugins {
            get {
                return ResourceManager.GetString("Startup_StartLoadingPlugins", resourceCulture);
            }
        }
        
        public static string Startup_Upload {
            get {
                return ResourceManager.GetString("Startup_Upload", resourceCulture);
            }
        }
        
        public static string Startup_Upload_Message {
            get {
                return ResourceManager.GetString("Startup_Upload_Message", resourceCulture);
            }
        }
        
        public static string StartupWizard_Finish {
            get {
                return ResourceManager.GetString("StartupWizard_Finish", resourceCulture);
            }
        }
        
        public static string StartupWizard_Next {
            get {
                return ResourceManager.GetString("StartupWizard_Next", resourceCulture);
            }
        }
        
        public static string StartupWizard_Previous {
            get {
                return ResourceManager.GetString("StartupWizard_Previous", resourceCulture);
            }
        }
        
        public static string STBlock {
            get {
                return ResourceManager.GetString("STBlock", resourceCulture);
            }
        }
        
        public static string StBlockAttrDialog_DescName {
            get {
                return ResourceManager.GetString("StBlockAttrDialog_DescName", resourceCulture);
            }
        }
        
        public static string StBlockAttrDialog_FuncName {
            get {
                return ResourceManager.GetString("StBlockAttrDialog_FuncName", resourceCulture);
            }
        }
        
        public static string StBlockAttrDialog_ProgramType {
            get {
                return ResourceManager.GetString("StBlockAttrDialog_ProgramType", resourceCulture);
            }
        }
        
        public static string StDemoComment1 {
            get {
                return ResourceManager.GetString("StDemoComment1", resourceCulture);
            }
        }
        
        public static string StDemoComment10 {
            get {
                return ResourceManager.GetString("StDemoComment10", resourceCulture);
            }
        }
        
        public static string StDemoComment11 {
            get {
                return ResourceManager.GetString("StDemoComment11", resourceCulture);
            }
        }
        
        public static string StDemoComment12 {
            get {
                return ResourceManager.GetString("StDemoComment12", resourceCulture);
            }
        }
        
        public static string StDemoComment13 {
            get {
                return ResourceManager.GetString("StDemoComment13", resourceCulture);
            }
        }
        
        public static string StDemoComment14 {
            get {
                return ResourceManager.GetString("StDemoComment14", resourceCulture);
            }
        }
        
        public static string StDemoComment15 {
            get {
                return ResourceManager.GetString("StDemoComment15", resourceCulture);
            }
        }
        
        public static string StDemoComment16 {
            get {
                return ResourceManager.GetString("StDemoComment16", resourceCulture);
            }
        }
        
        public static string StDemoComment17 {
            get {
                return ResourceManager.GetString("StDemoComment17", resourceCulture);
            }
        }
        
        public static string StDemoComment18 {
            get {
                return ResourceManager.GetString("StDemoComment18", resourceCulture);
            }
        }
        
        public static string StDemoComment19 {
            get {
                return ResourceManager.GetString("StDemoComment19", resourceCulture);
            }
        }
        
        public static string StDemoComment2 {
            get {
                return ResourceManager.GetString("StDemoComment2", resourceCulture);
            }
        }
        
        public static string StDemoComment20 {
            get {
                return ResourceManager.GetString("StDemoComment20", resourceCulture);
            }
        }
        
        public static string StDemoComment21 {
            get {
                return ResourceManager.GetString("StDemoComment21", resourceCulture);
            }
        }
        
        public static string StDemoComment22 {
            get {
                return ResourceManager.GetString("StDemoComment22", resourceCulture);
            }
        }
        
        public static string StDemoComment23 {
            get {
                return ResourceManager.GetString("StDemoComment23", resourceCulture);
            }
        }
        
        public static string StDemoComment24 {
            get {
                return ResourceManager.GetString("StDemoComment24", resourceCulture);
            }
        }
        
        public static string StDemoComment3 {
            get {
                return ResourceManager.GetString("StDemoComment3", resourceCulture);
            }
        }
        
        public static string StDemoComment4 {
            get {
                return ResourceManager.GetString("StDemoComment4", resourceCulture);
            }
        }
        
        public static string StDemoComment5 {
            get {
                return ResourceManager.GetString("StDemoComment5", resourceCulture);
            }
        }
        
        public static string StDemoComment6 {
            get {
                return ResourceManager.GetString("StDemoComment6", resourceCulture);
            }
        }
        
        public static string StDemoComment7 {
            get {
                return ResourceManager.GetString("StDemoComment7", resourceCulture);
            }
        }
        
        public static string StDemoComment8 {
            get {
                return ResourceManager.GetString("StDemoComment8", resourceCulture);
            }
        }
        
        public static string StDemoComment9 {
            get {
                return ResourceManager.GetString("StDemoComment9", resourceCulture);
            }
        }
        
        public static string Stl {
            get {
                return ResourceManager.GetString("Stl", resourceCulture);
            }
        }
        
        public static string StopMonitoringWithUDV {
            get {
                return ResourceManager.GetString("StopMonitoringWithUDV", resourceCulture);
            }
        }
        
        public static string StopSimulatingWithUDV {
            get {
                return ResourceManager.GetString("StopSimulatingWithUDV", resourceCulture);
            }
        }
        
        public static string StringRWDialog_Modify {
            get {
                return ResourceManager.GetString("StringRWDialog_Modify", resourceCulture);
            }
        }
        
        public static string StringRWDialog_SoftElement {
            get {
                return ResourceManager.GetString("StringRWDialog_SoftElement", resourceCulture);
            }
        }
        
        public static string StringRWDialog_String {
            get {
                return ResourceManager.GetString("StringRWDialog_String", resourceCulture);
            }
        }
        
        public static string StringRWDialog_StringReading {
            get {
                return ResourceManager.GetString("StringRWDialog_StringReading", resourceCulture);
            }
        }
        
        public static string StVarChanging_NewName {
            get {
                return ResourceManager.GetString("StVarChanging_NewName", resourceCulture);
            }
        }
        
        public static string StVarChanging_OldName {
            get {
                return ResourceManager.GetString("StVarChanging_OldName", resourceCulture);
            }
        }
        
        public static string StVarChanging_ReplaceTo {
            get {
                return ResourceManager.GetString("StVarChanging_ReplaceTo", resourceCulture);
            }
        }
        
        public static string StVariableAttributesEditor_CheckingConflict {
            get {
                return ResourceManager.GetString("StVariableAttributesEditor_CheckingConflict", resourceCulture);
            }
        }
        
        public static string StVariableAttributesEditor_InitialValue {
            get {
                return ResourceManager.GetString("StVariableAttributesEditor_InitialValue", resourceCulture);
            }
        }
        
        public static string SubProgram {
            get {
                return ResourceManager.GetString("SubProgram", resourceCulture);
            }
        }
        
        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        public static string TableContent {
            get {
                return ResourceManager.GetString("TableContent", resourceCulture);
            }
        }
        
        public static string TableEnd {
            get {
                return ResourceManager.GetString("TableEnd", resourceCulture);
            }
        }
        
        public static string TableStart {
            get {
                return ResourceManager.GetString("TableStart", resourceCulture);
            }
        }
        
        public static string TBL_Absolute {
            get {
                return ResourceManager.GetString("TBL_Absolute", resourceCulture);
            }
        }
        
        public static string TBL_ATCTime {
            get {
                return ResourceManager.GetString("TBL_ATCTime", resourceCulture);
            }
        }
        
        public static string TBL_Condition {
            get {
                return ResourceManager.GetString("TBL_Condition", resourceCulture);
            }
        }
        
        public static string TBL_Csv_Header {
            get {
                return ResourceManager.GetString("TBL_Csv_Header", resourceCulture);
            }
        }
        
        public static string TBL_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("TBL_Csv_ItemsCount", resourceCulture);
            }
        }
        
        public static string TBL_Direction {
            get {
                return ResourceManager.GetString("TBL_Direction", resourceCulture);
            }
        }
        
        public static string TBL_EndSignal {
            get {
                return ResourceManager.GetString("TBL_EndSignal", resourceCulture);
            }
        }
        
        public static string TBL_Frequency {
            get {
                return ResourceManager.GetString("TBL_Frequency", resourceCulture);
            }
        }
        
        public static string TBL_Jump {
            get {
                return ResourceManager.GetString("TBL_Jump", resourceCulture);
            }
        }
        
        public static string TBL_Mode {
            get {
                return ResourceManager.GetString("TBL_Mode", resourceCulture);
            }
        }
        
        public static string TBL_Number {
            get {
                return ResourceManager.GetString("TBL_Number", resourceCulture);
            }
        }
        
        public static string TBL_PARACHAG_ERROR {
            get {
                return ResourceManager.GetString("TBL_PARACHAG_ERROR", resourceCulture);
            }
        }
        
        public static string TBL_Pulse {
            get {
                return ResourceManager.GetString("TBL_Pulse", resourceCulture);
            }
        }
        
        public static string TBL_PulseFinish {
            get {
                return ResourceManager.GetString("TBL_PulseFinish", resourceCulture);
            }
        }
        
        public static string TBL_Relative {
            get {
                return ResourceManager.GetString("TBL_Relative", resourceCulture);
            }
        }
        
        public static string TBL_StartAddress {
            get {
                return ResourceManager.GetString("TBL_StartAddress", resourceCulture);
            }
        }
        
        public static string TBL_WaitEvent {
            get {
                return ResourceManager.GetString("TBL_WaitEvent", resourceCulture);
            }
        }
        
        public static string TBL_WaitForSignal {
            get {
                return ResourceManager.GetString("TBL_WaitForSignal", resourceCulture);
            }
        }
        
        public static string TCP_Activate {
            get {
                return ResourceManager.GetString("TCP_Activate", resourceCulture);
            }
        }
        
        public static string TCP_CONNECT_Conflict_DESTIP {
            get {
                return ResourceManager.GetString("TCP_CONNECT_Conflict_DESTIP", resourceCulture);
            }
        }
        
        public static string TCP_CONNECT_IPCannotNULLWithoutPasstiveMode {
            get {
                return ResourceManager.GetString("TCP_CONNECT_IPCannotNULLWithoutPasstiveMode", resourceCulture);
            }
        }
        
        public static string TCP_CONNECT_PortCannotSameAsDownloadPort {
            get {
                return ResourceManager.GetString("TCP_CONNECT_PortCannotSameAsDownloadPort", resourceCulture);
            }
        }
        
        public static string TCP_CONNECT_PortCannotSameAsServerPort {
            get {
                return ResourceManager.GetString("TCP_CONNECT_PortCannotSameAsServerPort", resourceCulture);
            }
        }
        
        public static string TCP_Passive {
            get {
                return ResourceManager.GetString("TCP_Passive", resourceCulture);
            }
        }
        
        public static string TECAM_Address {
            get {
                return ResourceManager.GetString("TECAM_Address", resourceCulture);
            }
        }
        
        public static string TECAM_Csv_Header {
            get {
                return ResourceManager.GetString("TECAM_Csv_Header", resourceCulture);
            }
        }
        
        public static string TECAM_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("TECAM_Csv_ItemsCount", resourceCulture);
            }
        }
        
        public static string TECAM_CurveType {
            get {
                return ResourceManager.GetString("TECAM_CurveType", resourceCulture);
            }
        }
        
        public static string TECAM_Custom {
            get {
                return ResourceManager.GetString("TECAM_Custom", resourceCulture);
            }
        }
        
        public static string TECAM_Custom_Interpolation {
            get {
                return ResourceManager.GetString("TECAM_Custom_Interpolation", resourceCulture);
            }
        }
        
        public static string TECAM_D0_TableId {
            get {
                return ResourceManager.GetString("TECAM_D0_TableId", resourceCulture);
            }
        }
        
        public static string TECAM_D10_YPhasePosition {
            get {
                return ResourceManager.GetString("TECAM_D10_YPhasePosition", resourceCulture);
            }
        }
        
        public static string TECAM_D100_CAMFlyCarLimit {
            get {
                return ResourceManager.GetString("TECAM_D100_CAMFlyCarLimit", resourceCulture);
            }
        }
        
        public static string TECAM_D102_XAdjustPhasePosition {
            get {
                return ResourceManager.GetString("TECAM_D102_XAdjustPhasePosition", resourceCulture);
            }
        }
        
        public static string TECAM_D104_XAdjustPhaseVelocity {
            get {
                return ResourceManager.GetString("TECAM_D104_XAdjustPhaseVelocity", resourceCulture);
            }
        }
        
        public static string TECAM_D106_ZeroSignalFix {
            get {
                return ResourceManager.GetString("TECAM_D106_ZeroSignalFix", resourceCulture);
            }
        }
        
        public static string TECAM_D108_SampleScaleFactor {
            get {
                return ResourceManager.GetString("TECAM_D108_SampleScaleFactor", resourceCulture);
            }
        }
        
        public static string TECAM_D110_VelocityFixFactor {
            get {
                return ResourceManager.GetString("TECAM_D110_VelocityFixFactor", resourceCulture);
            }
        }
        
        public static string TECAM_D12_YCurrentPulseCount {
            get {
                return ResourceManager.GetString("TECAM_D12_YCurrentPulseCount", resourceCulture);
            }
        }
        
        public static string TECAM_D14_XCurrentVelocity {
            get {
                return ResourceManager.GetString("TECAM_D14_XCurrentVelocity", resourceCulture);
            }
        }
        
        public static string TECAM_D16_XMaxinumVelocity {
            get {
                return ResourceManager.GetString("TECAM_D16_XMaxinumVelocity", resourceCulture);
            }
        }
        
        public static string TECAM_D18_YCurrentVelocity {
            get {
                return ResourceManager.GetString("TECAM_D18_YCurrentVelocity", resourceCulture);
            }
        }
        
        public static string TECAM_D2_ErrorState {
            get {
                return ResourceManager.GetString("TECAM_D2_ErrorState", resourceCulture);
            }
        }
        
        public static string TECAM_D20_YSpecialFrequency {
            get {
                return ResourceManager.GetString("TECAM_D20_YSpecialFrequency", resourceCulture);
            }
        }
        
        public static string TECAM_D22_YCurrentPulseValue {
            get {
                return ResourceManager.GetString("TECAM_D22_YCurrentPulseValue", resourceCulture);
            }
        }
        
        public static string TECAM_D24_YStageIndex {
            get {
                return ResourceManager.GetString("TECAM_D24_YStageIndex", resourceCulture);
            }
        }
        
        public static string TECAM_D26_PeriodTotal {
            get {
                return ResourceManager.GetString("TECAM_D26_PeriodTotal", resourceCulture);
            }
        }
        
        public static string TECAM_D28_CorrectiveTotallyVolumn {
            get {
                return ResourceManager.GetString("TECAM_D28_CorrectiveTotallyVolumn", resourceCulture);
            }
        }
        
        public static string TECAM_D30_VelocityFixVolume {
            get {
                return ResourceManager.GetString("TECAM_D30_VelocityFixVolume", resourceCulture);
            }
        }
        
        public static string TECAM_D4_XPulseCount {
            get {
                return ResourceManager.GetString("TECAM_D4_XPulseCount", resourceCulture);
            }
        }
        
        public static string TECAM_D48_XType {
            get {
                return ResourceManager.GetString("TECAM_D48_XType", resourceCulture);
            }
        }
        
        public static string TECAM_D50_XPosIndex {
            get {
                return ResourceManager.GetString("TECAM_D50_XPosIndex", resourceCulture);
            }
        }
        
        public static string TECAM_D6_XPhasePosition {
            get {
                return ResourceManager.GetString("TECAM_D6_XPhasePosition", resourceCulture);
            }
        }
        
        public static string TECAM_D72_FixSignal {
            get {
                return ResourceManager.GetString("TECAM_D72_FixSignal", resourceCulture);
            }
        }
        
        public static string TECAM_D74_CAMStartSignal {
            get {
                return ResourceManager.GetString("TECAM_D74_CAMStartSignal", resourceCulture);
            }
        }
        
        public static string TECAM_D76_CAMStartSignalAddress {
            get {
                return ResourceManager.GetString("TECAM_D76_CAMStartSignalAddress", resourceCulture);
            }
        }
        
        public static string TECAM_D78_FixSignalInvokeNumber {
            get {
                return ResourceManager.GetString("TECAM_D78_FixSignalInvokeNumber", resourceCulture);
            }
        }
        
        public static string TECAM_D8_YPulseCount {
            get {
                return ResourceManager.GetString("TECAM_D8_YPulseCount", resourceCulture);
            }
        }
        
        public static string TECAM_D80_SearchXInput {
            get {
                return ResourceManager.GetString("TECAM_D80_SearchXInput", resourceCulture);
            }
        }
        
        public static string TECAM_D82_SearchYOutput {
            get {
                return ResourceManager.GetString("TECAM_D82_SearchYOutput", resourceCulture);
            }
        }
        
        public static string TECAM_D84_RectifySignalLoc {
            get {
                return ResourceManager.GetString("TECAM_D84_RectifySignalLoc", resourceCulture);
            }
        }
        
        public static string TECAM_D98_CAMExecutedPeriodNumber {
            get {
                return ResourceManager.GetString("TECAM_D98_CAMExecutedPeriodNumber", resourceCulture);
            }
        }
        
        public static string TECAM_DataAddr {
            get {
                return ResourceManager.GetString("TECAM_DataAddr", resourceCulture);
            }
        }
        
        public static string TECAM_DataParamsAddr {
            get {
                return ResourceManager.GetString("TECAM_DataParamsAddr", resourceCulture);
            }
        }
        
        public static string TECAM_DATASET_DirectoryPath {
            get {
                return ResourceManager.GetString("TECAM_DATASET_DirectoryPath", resourceCulture);
            }
        }
        
        public static string TECAM_DATASET_Initialize {
            get {
                return ResourceManager.GetString("TECAM_DATASET_Initialize", resourceCulture);
            }
        }
        
        public static string TECAM_DATASET_Initialize_Description {
            get {
                return ResourceManager.GetString("TECAM_DATASET_Initialize_Description", resourceCulture);
            }
        }
        
        public static string TECAM_Diagram {
            get {
                return ResourceManager.GetString("TECAM_Diagram", resourceCulture);
            }
        }
        
        public static string TECAM_DirectoryPath {
            get {
                return ResourceManager.GetString("TECAM_DirectoryPath", resourceCulture);
            }
        }
        
        public static string TECAM_FlyKnife {
            get {
                return ResourceManager.GetString("TECAM_FlyKnife", resourceCulture);
            }
        }
        
        public static string TECAM_FlyView {
            get {
                return ResourceManager.GetString("TECAM_FlyView", resourceCulture);
            }
        }
        
        public static string TECAM_FollowKnife {
            get {
                return ResourceManager.GetString("TECAM_FollowKnife", resourceCulture);
            }
        }
        
        public static string TECAM_FollowView {
            get {
                return ResourceManager.GetString("TECAM_FollowView", resourceCulture);
            }
        }
        
        public static string TECAM_FreeView {
            get {
                return ResourceManager.GetString("TECAM_FreeView", resourceCulture);
            }
        }
        
        public static string TECAM_Holding {
            get {
                return ResourceManager.GetString("TECAM_Holding", resourceCulture);
            }
        }
        
        public static string TECAM_ImmeStop {
            get {
                return ResourceManager.GetString("TECAM_ImmeStop", resourceCulture);
            }
        }
        
        public static string TECAM_Initialize {
            get {
                return ResourceManager.GetString("TECAM_Initialize", resourceCulture);
            }
        }
        
        public static string TECAM_Initialize_Description {
            get {
                return ResourceManager.GetString("TECAM_Initialize_Description", resourceCulture);
            }
        }
        
        public static string TECAM_InputData {
            get {
                return ResourceManager.GetString("TECAM_InputData", resourceCulture);
            }
        }
        
        public static string TECAM_Invalid {
            get {
                return ResourceManager.GetString("TECAM_Invalid", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_Id {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_Id", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_InsertLeft {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_InsertLeft", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_InsertRight {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_InsertRight", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_K {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_K", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_LineType {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_LineType", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_Remove {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_Remove", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_Resolution {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_Resolution", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_X {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_X", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPoint_Y {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_Y", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPointCount_Comment {
            get {
                return ResourceManager.GetString("TECAM_KeyPointCount_Comment", resourceCulture);
            }
        }
        
        public static string TECAM_KeyPointUnit_Comment {
            get {
                return ResourceManager.GetString("TECAM_KeyPointUnit_Comment", resourceCulture);
            }
        }
        
        public static string TECAM_KnifeNumber {
            get {
                return ResourceManager.GetString("TECAM_KnifeNumber", resourceCulture);
            }
        }
        
        public static string TECAM_M0_Warning {
            get {
                return ResourceManager.GetString("TECAM_M0_Warning", resourceCulture);
            }
        }
        
        public static string TECAM_M1_Initialize {
            get {
                return ResourceManager.GetString("TECAM_M1_Initialize", resourceCulture);
            }
        }
        
        public static string TECAM_M10_SearchSignal {
            get {
                return ResourceManager.GetString("TECAM_M10_SearchSignal", resourceCulture);
            }
        }
        
        public static string TECAM_M11_ProhibitReverse {
            get {
                return ResourceManager.GetString("TECAM_M11_ProhibitReverse", resourceCulture);
            }
        }
        
        public static string TECAM_M12_SearchListXAxisLocated {
            get {
                return ResourceManager.GetString("TECAM_M12_SearchListXAxisLocated", resourceCulture);
            }
        }
        
        public static string TECAM_M2_XYGearClose {
            get {
                return ResourceManager.GetString("TECAM_M2_XYGearClose", resourceCulture);
            }
        }
        
        public static string TECAM_M3_PeriodEnd {
            get {
                return ResourceManager.GetString("TECAM_M3_PeriodEnd", resourceCulture);
            }
        }
    }
}
