namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string DownloadSelect_PlcRun {
            get {
                return ResourceManager.GetString("DownloadSelect_PlcRun", resourceCulture);
            }
        }
        
        public static string DownloadSelect_PlcStop {
            get {
                return ResourceManager.GetString("DownloadSelect_PlcStop", resourceCulture);
            }
        }
        
        public static string DownloadSelect_ReloadIap {
            get {
                return ResourceManager.GetString("DownloadSelect_ReloadIap", resourceCulture);
            }
        }
        
        public static string DownloadSelect_Reset {
            get {
                return ResourceManager.GetString("DownloadSelect_Reset", resourceCulture);
            }
        }
        
        public static string DownloadSelect_WriteRealTime {
            get {
                return ResourceManager.GetString("DownloadSelect_WriteRealTime", resourceCulture);
            }
        }
        
        public static string DownloadSuccessAndQuestContinue {
            get {
                return ResourceManager.GetString("DownloadSuccessAndQuestContinue", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_ActualComName {
            get {
                return ResourceManager.GetString("DownloadSuperior_ActualComName", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_Close {
            get {
                return ResourceManager.GetString("DownloadSuperior_Close", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_CommunicationRoute {
            get {
                return ResourceManager.GetString("DownloadSuperior_CommunicationRoute", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_Device {
            get {
                return ResourceManager.GetString("DownloadSuperior_Device", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_DeviceName {
            get {
                return ResourceManager.GetString("DownloadSuperior_DeviceName", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_DownloadConfig {
            get {
                return ResourceManager.GetString("DownloadSuperior_DownloadConfig", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_DownloadSelect {
            get {
                return ResourceManager.GetString("DownloadSuperior_DownloadSelect", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_DownloadTask {
            get {
                return ResourceManager.GetString("DownloadSuperior_DownloadTask", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_Execute {
            get {
                return ResourceManager.GetString("DownloadSuperior_Execute", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_ExecuteAll {
            get {
                return ResourceManager.GetString("DownloadSuperior_ExecuteAll", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_FileName {
            get {
                return ResourceManager.GetString("DownloadSuperior_FileName", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_IconText {
            get {
                return ResourceManager.GetString("DownloadSuperior_IconText", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_Remove {
            get {
                return ResourceManager.GetString("DownloadSuperior_Remove", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_SelectFile {
            get {
                return ResourceManager.GetString("DownloadSuperior_SelectFile", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_StartWhileHotPlugging {
            get {
                return ResourceManager.GetString("DownloadSuperior_StartWhileHotPlugging", resourceCulture);
            }
        }
        
        public static string DownloadSuperior_SymbolicPath {
            get {
                return ResourceManager.GetString("DownloadSuperior_SymbolicPath", resourceCulture);
            }
        }
        
        public static string DownloadTime {
            get {
                return ResourceManager.GetString("DownloadTime", resourceCulture);
            }
        }
        
        public static string DownloadView_AutoClose {
            get {
                return ResourceManager.GetString("DownloadView_AutoClose", resourceCulture);
            }
        }
        
        public static string DownloadView_BackWork {
            get {
                return ResourceManager.GetString("DownloadView_BackWork", resourceCulture);
            }
        }
        
        public static string DownloadView_Comment {
            get {
                return ResourceManager.GetString("DownloadView_Comment", resourceCulture);
            }
        }
        
        public static string DownloadView_Config {
            get {
                return ResourceManager.GetString("DownloadView_Config", resourceCulture);
            }
        }
        
        public static string DownloadView_ConfigModify {
            get {
                return ResourceManager.GetString("DownloadView_ConfigModify", resourceCulture);
            }
        }
        
        public static string DownloadView_Data {
            get {
                return ResourceManager.GetString("DownloadView_Data", resourceCulture);
            }
        }
        
        public static string DownloadView_DataInitialize {
            get {
                return ResourceManager.GetString("DownloadView_DataInitialize", resourceCulture);
            }
        }
        
        public static string DownloadView_HintRunToStop {
            get {
                return ResourceManager.GetString("DownloadView_HintRunToStop", resourceCulture);
            }
        }
        
        public static string DownloadView_HintStopToRun {
            get {
                return ResourceManager.GetString("DownloadView_HintStopToRun", resourceCulture);
            }
        }
        
        public static string DownloadView_Initialize {
            get {
                return ResourceManager.GetString("DownloadView_Initialize", resourceCulture);
            }
        }
        
        public static string DownloadView_InitializeSetting {
            get {
                return ResourceManager.GetString("DownloadView_InitializeSetting", resourceCulture);
            }
        }
        
        public static string DownloadView_NotClearHolding {
            get {
                return ResourceManager.GetString("DownloadView_NotClearHolding", resourceCulture);
            }
        }
        
        public static string DownloadView_OnlineDownload {
            get {
                return ResourceManager.GetString("DownloadView_OnlineDownload", resourceCulture);
            }
        }
        
        public static string DownloadView_Program {
            get {
                return ResourceManager.GetString("DownloadView_Program", resourceCulture);
            }
        }
        
        public static string DownloadView_Setting {
            get {
                return ResourceManager.GetString("DownloadView_Setting", resourceCulture);
            }
        }
        
        public static string DownloadView_WriteRealTime {
            get {
                return ResourceManager.GetString("DownloadView_WriteRealTime", resourceCulture);
            }
        }
        
        public static string DrawingHint_InsertArgumentAfter {
            get {
                return ResourceManager.GetString("DrawingHint_InsertArgumentAfter", resourceCulture);
            }
        }
        
        public static string DrawingHint_InsertArgumentBefore {
            get {
                return ResourceManager.GetString("DrawingHint_InsertArgumentBefore", resourceCulture);
            }
        }
        
        public static string DVIT_AccelerateTime {
            get {
                return ResourceManager.GetString("DVIT_AccelerateTime", resourceCulture);
            }
        }
        
        public static string DVIT_EnableSignal {
            get {
                return ResourceManager.GetString("DVIT_EnableSignal", resourceCulture);
            }
        }
        
        public static string DVIT_Frequency {
            get {
                return ResourceManager.GetString("DVIT_Frequency", resourceCulture);
            }
        }
        
        public static string DVIT_Interruption {
            get {
                return ResourceManager.GetString("DVIT_Interruption", resourceCulture);
            }
        }
        
        public static string DVIT_Interruption_IsNull {
            get {
                return ResourceManager.GetString("DVIT_Interruption_IsNull", resourceCulture);
            }
        }
        
        public static string DVIT_K0_X0RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K0_X0RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K1_X0FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K1_X0FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K10_X2Edge {
            get {
                return ResourceManager.GetString("DVIT_K10_X2Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K11_X3RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K11_X3RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K12_X3FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K12_X3FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K13_X3Edge {
            get {
                return ResourceManager.GetString("DVIT_K13_X3Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K14_X4RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K14_X4RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K15_X4FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K15_X4FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K16_X4Edge {
            get {
                return ResourceManager.GetString("DVIT_K16_X4Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K17_X5RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K17_X5RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K18_X_RisingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K18_X_RisingEdge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K18_X5FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K18_X5FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K19_X_FallingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K19_X_FallingEdge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K19_X5Edge {
            get {
                return ResourceManager.GetString("DVIT_K19_X5Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K2_X0Edge {
            get {
                return ResourceManager.GetString("DVIT_K2_X0Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K20_X_Edge_Old {
            get {
                return ResourceManager.GetString("DVIT_K20_X_Edge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K20_X6RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K20_X6RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K21_X6FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K21_X6FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K21_Y_RisingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K21_Y_RisingEdge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K22_X6Edge {
            get {
                return ResourceManager.GetString("DVIT_K22_X6Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K22_Y_FallingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K22_Y_FallingEdge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K23_X7RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K23_X7RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K23_Y_Edge_Old {
            get {
                return ResourceManager.GetString("DVIT_K23_Y_Edge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K24_M_RisingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K24_M_RisingEdge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K24_X7FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K24_X7FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K25_M_FallingEdge_Old {
            get {
                return ResourceManager.GetString("DVIT_K25_M_FallingEdge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K25_X7Edge {
            get {
                return ResourceManager.GetString("DVIT_K25_X7Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K26_M_Edge_Old {
            get {
                return ResourceManager.GetString("DVIT_K26_M_Edge_Old", resourceCulture);
            }
        }
        
        public static string DVIT_K26_X_RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K26_X_RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K27_X_FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K27_X_FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K28_X_Edge {
            get {
                return ResourceManager.GetString("DVIT_K28_X_Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K29_Y_RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K29_Y_RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K3_X1RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K3_X1RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K30_Y_FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K30_Y_FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K31_Y_Edge {
            get {
                return ResourceManager.GetString("DVIT_K31_Y_Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K32_M_RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K32_M_RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K33_M_FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K33_M_FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K34_M_Edge {
            get {
                return ResourceManager.GetString("DVIT_K34_M_Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K4_X1FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K4_X1FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K5_X1Edge {
            get {
                return ResourceManager.GetString("DVIT_K5_X1Edge", resourceCulture);
            }
        }
        
        public static string DVIT_K8_X2RisingEdge {
            get {
                return ResourceManager.GetString("DVIT_K8_X2RisingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_K9_X2FallingEdge {
            get {
                return ResourceManager.GetString("DVIT_K9_X2FallingEdge", resourceCulture);
            }
        }
        
        public static string DVIT_PulseDirection {
            get {
                return ResourceManager.GetString("DVIT_PulseDirection", resourceCulture);
            }
        }
        
        public static string DVIT_PulseNumber {
            get {
                return ResourceManager.GetString("DVIT_PulseNumber", resourceCulture);
            }
        }
        
        public static string DVIT_PulseOutput {
            get {
                return ResourceManager.GetString("DVIT_PulseOutput", resourceCulture);
            }
        }
        
        public static string DVITEnableSignal_AlwaysOn {
            get {
                return ResourceManager.GetString("DVITEnableSignal_AlwaysOn", resourceCulture);
            }
        }
        
        public static string DVITEnableSignal_M {
            get {
                return ResourceManager.GetString("DVITEnableSignal_M", resourceCulture);
            }
        }
        
        public static string DVITEnableSignal_X {
            get {
                return ResourceManager.GetString("DVITEnableSignal_X", resourceCulture);
            }
        }
        
        public static string DVITEnableSignal_Y {
            get {
                return ResourceManager.GetString("DVITEnableSignal_Y", resourceCulture);
            }
        }
        
        public static string ECAM_AccelerateRate {
            get {
                return ResourceManager.GetString("ECAM_AccelerateRate", resourceCulture);
            }
        }
        
        public static string ECAM_AngleAcce {
            get {
                return ResourceManager.GetString("ECAM_AngleAcce", resourceCulture);
            }
        }
        
        public static string ECAM_AngleSync {
            get {
                return ResourceManager.GetString("ECAM_AngleSync", resourceCulture);
            }
        }
        
        public static string ECAM_BaseParams {
            get {
                return ResourceManager.GetString("ECAM_BaseParams", resourceCulture);
            }
        }
        
        public static string ECAM_Clutch {
            get {
                return ResourceManager.GetString("ECAM_Clutch", resourceCulture);
            }
        }
        
        public static string ECAM_ColorLocLabel {
            get {
                return ResourceManager.GetString("ECAM_ColorLocLabel", resourceCulture);
            }
        }
        
        public static string ECAM_ColorLocProtect {
            get {
                return ResourceManager.GetString("ECAM_ColorLocProtect", resourceCulture);
            }
        }
        
        public static string ECAM_ControlStartAddress {
            get {
                return ResourceManager.GetString("ECAM_ControlStartAddress", resourceCulture);
            }
        }
        
        public static string ECAM_Csv_Header {
            get {
                return ResourceManager.GetString("ECAM_Csv_Header", resourceCulture);
            }
        }
        
        public static string ECAM_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("ECAM_Csv_ItemsCount", resourceCulture);
            }
        }
        
        public static string ECAM_CutLength {
            get {
                return ResourceManager.GetString("ECAM_CutLength", resourceCulture);
            }
        }
        
        public static string ECAM_CutWithLengthSpecified {
            get {
                return ResourceManager.GetString("ECAM_CutWithLengthSpecified", resourceCulture);
            }
        }
        
        public static string ECAM_CutWithLocationSpecified {
            get {
                return ResourceManager.GetString("ECAM_CutWithLocationSpecified", resourceCulture);
            }
        }
        
        public static string ECAM_DControl {
            get {
                return ResourceManager.GetString("ECAM_DControl", resourceCulture);
            }
        }
        
        public static string ECAM_FIFO_ERROR {
            get {
                return ResourceManager.GetString("ECAM_FIFO_ERROR", resourceCulture);
            }
        }
        
        public static string ECAM_FixedFactor {
            get {
                return ResourceManager.GetString("ECAM_FixedFactor", resourceCulture);
            }
        }
        
        public static string ECAM_FlyKnifeParams {
            get {
                return ResourceManager.GetString("ECAM_FlyKnifeParams", resourceCulture);
            }
        }
        
        public static string ECAM_FollowFactor {
            get {
                return ResourceManager.GetString("ECAM_FollowFactor", resourceCulture);
            }
        }
        
        public static string ECAM_FollowKnifeParams {
            get {
                return ResourceManager.GetString("ECAM_FollowKnifeParams", resourceCulture);
            }
        }
        
        public static string ECAM_FollowPerformance {
            get {
                return ResourceManager.GetString("ECAM_FollowPerformance", resourceCulture);
            }
        }
        
        public static string ECAM_ID {
            get {
                return ResourceManager.GetString("ECAM_ID", resourceCulture);
            }
        }
        
        public static string ECAM_InsertBefore {
            get {
                return ResourceManager.GetString("ECAM_InsertBefore", resourceCulture);
            }
        }
        
        public static string ECAM_IsRememberPhase {
            get {
                return ResourceManager.GetString("ECAM_IsRememberPhase", resourceCulture);
            }
        }
        
        public static string ECAM_K {
            get {
                return ResourceManager.GetString("ECAM_K", resourceCulture);
            }
        }
        
        public static string ECAM_KnifeDiameter {
            get {
                return ResourceManager.GetString("ECAM_KnifeDiameter", resourceCulture);
            }
        }
        
        public static string ECAM_KnifeNumber {
            get {
                return ResourceManager.GetString("ECAM_KnifeNumber", resourceCulture);
            }
        }
        
        public static string ECAM_LineType {
            get {
                return ResourceManager.GetString("ECAM_LineType", resourceCulture);
            }
        }
        
        public static string ECAM_LocatedParams {
            get {
                return ResourceManager.GetString("ECAM_LocatedParams", resourceCulture);
            }
        }
        
        public static string ECAM_MachineParams {
            get {
                return ResourceManager.GetString("ECAM_MachineParams", resourceCulture);
            }
        }
        
        public static string ECAM_mm {
            get {
                return ResourceManager.GetString("ECAM_mm", resourceCulture);
            }
        }
        
        public static string ECAM_OnlyDControl {
            get {
                return ResourceManager.GetString("ECAM_OnlyDControl", resourceCulture);
            }
        }
        
        public static string ECAM_PhaseID {
            get {
                return ResourceManager.GetString("ECAM_PhaseID", resourceCulture);
            }
        }
        
        public static string ECAM_pls {
            get {
                return ResourceManager.GetString("ECAM_pls", resourceCulture);
            }
        }
        
        public static string ECAM_PulseDirection {
            get {
                return ResourceManager.GetString("ECAM_PulseDirection", resourceCulture);
            }
        }
        
        public static string ECAM_PulseOutput {
            get {
                return ResourceManager.GetString("ECAM_PulseOutput", resourceCulture);
            }
        }
        
        public static string ECAM_RemoveLine {
            get {
                return ResourceManager.GetString("ECAM_RemoveLine", resourceCulture);
            }
        }
        
        public static string ECAM_RunStatus {
            get {
                return ResourceManager.GetString("ECAM_RunStatus", resourceCulture);
            }
        }
        
        public static string ECAM_SynchorousLabel {
            get {
                return ResourceManager.GetString("ECAM_SynchorousLabel", resourceCulture);
            }
        }
        
        public static string ECAM_SystemReserved {
            get {
                return ResourceManager.GetString("ECAM_SystemReserved", resourceCulture);
            }
        }
        
        public static string ECAM_SystemReserved1 {
            get {
                return ResourceManager.GetString("ECAM_SystemReserved1", resourceCulture);
            }
        }
        
        public static string ECAM_SystemReserved2 {
            get {
                return ResourceManager.GetString("ECAM_SystemReserved2", resourceCulture);
            }
        }
        
        public static string ECAM_TargetAddress {
            get {
                return ResourceManager.GetString("ECAM_TargetAddress", resourceCulture);
            }
        }
        
        public static string ECAM_TargetCounterDirection {
            get {
                return ResourceManager.GetString("ECAM_TargetCounterDirection", resourceCulture);
            }
        }
        
        public static string ECAM_VelocityRate {
            get {
                return ResourceManager.GetString("ECAM_VelocityRate", resourceCulture);
            }
        }
        
        public static string ECAM_X {
            get {
                return ResourceManager.GetString("ECAM_X", resourceCulture);
            }
        }
        
        public static string ECAM_XAAccelerate {
            get {
                return ResourceManager.GetString("ECAM_XAAccelerate", resourceCulture);
            }
        }
        
        public static string ECAM_XAc {
            get {
                return ResourceManager.GetString("ECAM_XAc", resourceCulture);
            }
        }
        
        public static string ECAM_XDc {
            get {
                return ResourceManager.GetString("ECAM_XDc", resourceCulture);
            }
        }
        
        public static string ECAM_XEquivalent {
            get {
                return ResourceManager.GetString("ECAM_XEquivalent", resourceCulture);
            }
        }
        
        public static string ECAM_XFixMove {
            get {
                return ResourceManager.GetString("ECAM_XFixMove", resourceCulture);
            }
        }
        
        public static string ECAM_XFixOffset {
            get {
                return ResourceManager.GetString("ECAM_XFixOffset", resourceCulture);
            }
        }
        
        public static string ECAM_XFixVelocity {
            get {
                return ResourceManager.GetString("ECAM_XFixVelocity", resourceCulture);
            }
        }
        
        public static string ECAM_XMeasureOffset {
            get {
                return ResourceManager.GetString("ECAM_XMeasureOffset", resourceCulture);
            }
        }
        
        public static string ECAM_XReverseEnable {
            get {
                return ResourceManager.GetString("ECAM_XReverseEnable", resourceCulture);
            }
        }
        
        public static string ECAM_XRoundPls {
            get {
                return ResourceManager.GetString("ECAM_XRoundPls", resourceCulture);
            }
        }
        
        public static string ECAM_XRoundSize {
            get {
                return ResourceManager.GetString("ECAM_XRoundSize", resourceCulture);
            }
        }
        
        public static string ECAM_XSyn {
            get {
                return ResourceManager.GetString("ECAM_XSyn", resourceCulture);
            }
        }
        
        public static string ECAM_XVVelocity {
            get {
                return ResourceManager.GetString("ECAM_XVVelocity", resourceCulture);
            }
        }
        
        public static string ECAM_XYBindingLabel {
            get {
                return ResourceManager.GetString("ECAM_XYBindingLabel", resourceCulture);
            }
        }
        
        public static string ECAM_XYMove {
            get {
                return ResourceManager.GetString("ECAM_XYMove", resourceCulture);
            }
        }
        
        public static string ECAM_Y {
            get {
                return ResourceManager.GetString("ECAM_Y", resourceCulture);
            }
        }
        
        public static string ECAM_YAc {
            get {
                return ResourceManager.GetString("ECAM_YAc", resourceCulture);
            }
        }
        
        public static string ECAM_YEquivalent {
            get {
                return ResourceManager.GetString("ECAM_YEquivalent", resourceCulture);
            }
        }
        
        public static string ECAM_YNowOffset {
            get {
                return ResourceManager.GetString("ECAM_YNowOffset", resourceCulture);
            }
        }
        
        public static string ECAM_YRange {
            get {
                return ResourceManager.GetString("ECAM_YRange", resourceCulture);
            }
        }
        
        public static string ECAM_YRoundPls {
            get {
                return ResourceManager.GetString("ECAM_YRoundPls", resourceCulture);
            }
        }
        
        public static string ECAM_YRoundSize {
            get {
                return ResourceManager.GetString("ECAM_YRoundSize", resourceCulture);
            }
        }
        
        public static string ECAM_YScaleDown {
            get {
                return ResourceManager.GetString("ECAM_YScaleDown", resourceCulture);
            }
        }
        
        public static string ECAM_YScaleUp {
            get {
                return ResourceManager.GetString("ECAM_YScaleUp", resourceCulture);
            }
        }
        
        public static string ECAM_YTargetOffset {
            get {
                return ResourceManager.GetString("ECAM_YTargetOffset", resourceCulture);
            }
        }
        
        public static string ECAM_YTotal {
            get {
                return ResourceManager.GetString("ECAM_YTotal", resourceCulture);
            }
        }
        
        public static string ECAMDirection_Decrease {
            get {
                return ResourceManager.GetString("ECAMDirection_Decrease", resourceCulture);
            }
        }
        
        public static string ECAMDirection_Increase {
            get {
                return ResourceManager.GetString("ECAMDirection_Increase", resourceCulture);
            }
        }
        
        public static string ECAMEntityType_Line {
            get {
                return ResourceManager.GetString("ECAMEntityType_Line", resourceCulture);
            }
        }
        
        public static string ECAMEntityType_Sin {
            get {
                return ResourceManager.GetString("ECAMEntityType_Sin", resourceCulture);
            }
        }
        
        public static string EditAuthorize {
            get {
                return ResourceManager.GetString("EditAuthorize", resourceCulture);
            }
        }
        
        public static string EditProgram {
            get {
                return ResourceManager.GetString("EditProgram", resourceCulture);
            }
        }
        
        public static string EditValue {
            get {
                return ResourceManager.GetString("EditValue", resourceCulture);
            }
        }
        
        public static string ElementInitializeInCommunication {
            get {
                return ResourceManager.GetString("ElementInitializeInCommunication", resourceCulture);
            }
        }
        
        public static string ElementInitializeInProgram {
            get {
                return ResourceManager.GetString("ElementInitializeInProgram", resourceCulture);
            }
        }
        
        public static string ElemList {
            get {
                return ResourceManager.GetString("ElemList", resourceCulture);
            }
        }
        
        public static string EPCS_CHECK_ID_ERROR {
            get {
                return ResourceManager.GetString("EPCS_CHECK_ID_ERROR", resourceCulture);
            }
        }
        
        public static string EPCS_ERASE_BULK_ERROR {
            get {
                return ResourceManager.GetString("EPCS_ERASE_BULK_ERROR", resourceCulture);
            }
        }
        
        public static string EPCS_UPDATE_PACKNUM_ERROR {
            get {
                return ResourceManager.GetString("EPCS_UPDATE_PACKNUM_ERROR", resourceCulture);
            }
        }
        
        public static string EPCS_UPDATE_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("EPCS_UPDATE_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        public static string EPID_Address {
            get {
                return ResourceManager.GetString("EPID_Address", resourceCulture);
            }
        }
        
        public static string EPID_AdjustStatus {
            get {
                return ResourceManager.GetString("EPID_AdjustStatus", resourceCulture);
            }
        }
        
        public static string EPID_Argument {
            get {
                return ResourceManager.GetString("EPID_Argument", resourceCulture);
            }
        }
        
        public static string EPID_ArgumentAddressList {
            get {
                return ResourceManager.GetString("EPID_ArgumentAddressList", resourceCulture);
            }
        }
        
        public static string EPID_ArgumentName {
            get {
                return ResourceManager.GetString("EPID_ArgumentName", resourceCulture);
            }
        }
        
        public static string EPID_ArgumentType {
            get {
                return ResourceManager.GetString("EPID_ArgumentType", resourceCulture);
            }
        }
        
        public static string EPID_AutoAssertStability {
            get {
                return ResourceManager.GetString("EPID_AutoAssertStability", resourceCulture);
            }
        }
        
        public static string EPID_BaseSetting {
            get {
                return ResourceManager.GetString("EPID_BaseSetting", resourceCulture);
            }
        }
        
        public static string EPID_CalcRange {
            get {
                return ResourceManager.GetString("EPID_CalcRange", resourceCulture);
            }
        }
        
        public static string EPID_CalcRange_ToolTip {
            get {
                return ResourceManager.GetString("EPID_CalcRange_ToolTip", resourceCulture);
            }
        }
        
        public static string EPID_CalcVolume {
            get {
                return ResourceManager.GetString("EPID_CalcVolume", resourceCulture);
            }
        }
        
        public static string EPID_CD {
            get {
                return ResourceManager.GetString("EPID_CD", resourceCulture);
            }
        }
        
        public static string EPID_CD_Uncompleted {
            get {
                return ResourceManager.GetString("EPID_CD_Uncompleted", resourceCulture);
            }
        }
        
        public static string EPID_CI {
            get {
                return ResourceManager.GetString("EPID_CI", resourceCulture);
            }
        }
        
        public static string EPID_ControlMode {
            get {
                return ResourceManager.GetString("EPID_ControlMode", resourceCulture);
            }
        }
        
        public static string EPID_ControlMode_ToolTip {
            get {
                return ResourceManager.GetString("EPID_ControlMode_ToolTip", resourceCulture);
            }
        }
        
        public static string EPID_Csv_Header {
            get {
                return ResourceManager.GetString("EPID_Csv_Header", resourceCulture);
            }
        }
        
        public static string EPID_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("EPID_Csv_ItemsCount", resourceCulture);
            }
        }
        
        public static string EPID_Derivative {
            get {
                return ResourceManager.GetString("EPID_Derivative", resourceCulture);
            }
        }
        
        public static string EPID_DirectoryPath {
            get {
                return ResourceManager.GetString("EPID_DirectoryPath", resourceCulture);
            }
        }
        
        public static string EPID_DZ {
            get {
                return ResourceManager.GetString("EPID_DZ", resourceCulture);
            }
        }
        
        public static string EPID_Enable {
            get {
                return ResourceManager.GetString("EPID_Enable", resourceCulture);
            }
        }
        
        public static string EPID_EnableSelfAdjust {
            get {
                return ResourceManager.GetString("EPID_EnableSelfAdjust", resourceCulture);
            }
        }
        
        public static string EPID_ErrorCode {
            get {
                return ResourceManager.GetString("EPID_ErrorCode", resourceCulture);
            }
        }
        
        public static string EPID_Finish {
            get {
                return ResourceManager.GetString("EPID_Finish", resourceCulture);
            }
        }
        
        public static string EPID_Finish0 {
            get {
                return ResourceManager.GetString("EPID_Finish0", resourceCulture);
            }
        }
        
        public static string EPID_FuzzyPID {
            get {
                return ResourceManager.GetString("EPID_FuzzyPID", resourceCulture);
            }
        }
        
        public static string EPID_Hint {
            get {
                return ResourceManager.GetString("EPID_Hint", resourceCulture);
            }
        }
        
        public static string EPID_Hint_AdjustStatus {
            get {
                return ResourceManager.GetString("EPID_Hint_AdjustStatus", resourceCulture);
            }
        }
        
        public static string EPID_Hint_Helper {
            get {
                return ResourceManager.GetString("EPID_Hint_Helper", resourceCulture);
            }
        }
    }
}
