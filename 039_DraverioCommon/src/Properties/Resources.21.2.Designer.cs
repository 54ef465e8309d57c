namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string Message_NoLoopToContinue {
            get {
                return ResourceManager.GetString("Message_NoLoopToContinue", resourceCulture);
            }
        }
        
        public static string Message_NoMoreEmptySpace {
            get {
                return ResourceManager.GetString("Message_NoMoreEmptySpace", resourceCulture);
            }
        }
        
        public static string Message_NoRelatedUnit {
            get {
                return ResourceManager.GetString("Message_NoRelatedUnit", resourceCulture);
            }
        }
        
        public static string Message_NoSelectAnyFile {
            get {
                return ResourceManager.GetString("Message_NoSelectAnyFile", resourceCulture);
            }
        }
        
        public static string Message_NoSelectionToDownload {
            get {
                return ResourceManager.GetString("Message_NoSelectionToDownload", resourceCulture);
            }
        }
        
        public static string Message_NoticeModifyLost {
            get {
                return ResourceManager.GetString("Message_NoticeModifyLost", resourceCulture);
            }
        }
        
        public static string Message_NotInAIOMode {
            get {
                return ResourceManager.GetString("Message_NotInAIOMode", resourceCulture);
            }
        }
        
        public static string Message_NotUseLadderGenerateBlock {
            get {
                return ResourceManager.GetString("Message_NotUseLadderGenerateBlock", resourceCulture);
            }
        }
        
        public static string Message_NotValidProjectFileFormat {
            get {
                return ResourceManager.GetString("Message_NotValidProjectFileFormat", resourceCulture);
            }
        }
        
        public static string Message_NoValidDiagramFiles {
            get {
                return ResourceManager.GetString("Message_NoValidDiagramFiles", resourceCulture);
            }
        }
        
        public static string Message_OnlyCSVFileAbleToBeImported {
            get {
                return ResourceManager.GetString("Message_OnlyCSVFileAbleToBeImported", resourceCulture);
            }
        }
        
        public static string Message_OpenChartToDelete {
            get {
                return ResourceManager.GetString("Message_OpenChartToDelete", resourceCulture);
            }
        }
        
        public static string Message_OpenElemListToDelete {
            get {
                return ResourceManager.GetString("Message_OpenElemListToDelete", resourceCulture);
            }
        }
        
        public static string Message_OpenFuncBlockToDelete {
            get {
                return ResourceManager.GetString("Message_OpenFuncBlockToDelete", resourceCulture);
            }
        }
        
        public static string Message_OpeningProjectIsCoDeSys {
            get {
                return ResourceManager.GetString("Message_OpeningProjectIsCoDeSys", resourceCulture);
            }
        }
        
        public static string Message_OpeningProjectIsNotCoDeSys {
            get {
                return ResourceManager.GetString("Message_OpeningProjectIsNotCoDeSys", resourceCulture);
            }
        }
        
        public static string Message_OpenInitListToDelete {
            get {
                return ResourceManager.GetString("Message_OpenInitListToDelete", resourceCulture);
            }
        }
        
        public static string Message_OpenModbusToDelete {
            get {
                return ResourceManager.GetString("Message_OpenModbusToDelete", resourceCulture);
            }
        }
        
        public static string Message_OpenMoniListToDelete {
            get {
                return ResourceManager.GetString("Message_OpenMoniListToDelete", resourceCulture);
            }
        }
        
        public static string Message_OpenSubRoutineToDelete {
            get {
                return ResourceManager.GetString("Message_OpenSubRoutineToDelete", resourceCulture);
            }
        }
        
        public static string Message_OverArgument {
            get {
                return ResourceManager.GetString("Message_OverArgument", resourceCulture);
            }
        }
        
        public static string Message_PasswordAccept {
            get {
                return ResourceManager.GetString("Message_PasswordAccept", resourceCulture);
            }
        }
        
        public static string Message_PasswordDifference {
            get {
                return ResourceManager.GetString("Message_PasswordDifference", resourceCulture);
            }
        }
        
        public static string Message_PasswordError {
            get {
                return ResourceManager.GetString("Message_PasswordError", resourceCulture);
            }
        }
        
        public static string Message_PathEmpty {
            get {
                return ResourceManager.GetString("Message_PathEmpty", resourceCulture);
            }
        }
        
        public static string Message_PathInvalid {
            get {
                return ResourceManager.GetString("Message_PathInvalid", resourceCulture);
            }
        }
        
        public static string Message_PathNotFound {
            get {
                return ResourceManager.GetString("Message_PathNotFound", resourceCulture);
            }
        }
        
        public static string Message_PauseHere {
            get {
                return ResourceManager.GetString("Message_PauseHere", resourceCulture);
            }
        }
        
        public static string Message_PauseWhileSimulating {
            get {
                return ResourceManager.GetString("Message_PauseWhileSimulating", resourceCulture);
            }
        }
        
        public static string Message_PLC_OldVersion {
            get {
                return ResourceManager.GetString("Message_PLC_OldVersion", resourceCulture);
            }
        }
        
        public static string Message_PLCDisconnected {
            get {
                return ResourceManager.GetString("Message_PLCDisconnected", resourceCulture);
            }
        }
        
        public static string Message_PlcRunFailed {
            get {
                return ResourceManager.GetString("Message_PlcRunFailed", resourceCulture);
            }
        }
        
        public static string Message_PlcRunSuccess {
            get {
                return ResourceManager.GetString("Message_PlcRunSuccess", resourceCulture);
            }
        }
        
        public static string Message_PlcStopFailed {
            get {
                return ResourceManager.GetString("Message_PlcStopFailed", resourceCulture);
            }
        }
        
        public static string Message_PlcStopSuccess {
            get {
                return ResourceManager.GetString("Message_PlcStopSuccess", resourceCulture);
            }
        }
        
        public static string Message_PLCVersionUnsupported {
            get {
                return ResourceManager.GetString("Message_PLCVersionUnsupported", resourceCulture);
            }
        }
        
        public static string Message_PleaseHandleProgramError {
            get {
                return ResourceManager.GetString("Message_PleaseHandleProgramError", resourceCulture);
            }
        }
        
        public static string Message_PleaseInputInstruction {
            get {
                return ResourceManager.GetString("Message_PleaseInputInstruction", resourceCulture);
            }
        }
        
        public static string Message_PleaseInstantializeAnnounce {
            get {
                return ResourceManager.GetString("Message_PleaseInstantializeAnnounce", resourceCulture);
            }
        }
        
        public static string Message_PleaseWaitToolsSetupDone {
            get {
                return ResourceManager.GetString("Message_PleaseWaitToolsSetupDone", resourceCulture);
            }
        }
        
        public static string Message_PrepareToSynchronizeIP {
            get {
                return ResourceManager.GetString("Message_PrepareToSynchronizeIP", resourceCulture);
            }
        }
        
        public static string Message_ProgramPasswordNotAccepted {
            get {
                return ResourceManager.GetString("Message_ProgramPasswordNotAccepted", resourceCulture);
            }
        }
        
        public static string Message_ProgramTypeIsFbd {
            get {
                return ResourceManager.GetString("Message_ProgramTypeIsFbd", resourceCulture);
            }
        }
        
        public static string Message_ProgramTypeIsLad {
            get {
                return ResourceManager.GetString("Message_ProgramTypeIsLad", resourceCulture);
            }
        }
        
        public static string Message_ProgramTypeIsStl {
            get {
                return ResourceManager.GetString("Message_ProgramTypeIsStl", resourceCulture);
            }
        }
        
        public static string Message_ProjectAuthorizeDone {
            get {
                return ResourceManager.GetString("Message_ProjectAuthorizeDone", resourceCulture);
            }
        }
        
        public static string Message_ProjectLoadDone {
            get {
                return ResourceManager.GetString("Message_ProjectLoadDone", resourceCulture);
            }
        }
        
        public static string Message_ProjectPasswordEnsureDismatched {
            get {
                return ResourceManager.GetString("Message_ProjectPasswordEnsureDismatched", resourceCulture);
            }
        }
        
        public static string Message_ProjectSaveDone {
            get {
                return ResourceManager.GetString("Message_ProjectSaveDone", resourceCulture);
            }
        }
        
        public static string Message_QuestClearTable {
            get {
                return ResourceManager.GetString("Message_QuestClearTable", resourceCulture);
            }
        }
        
        public static string Message_QuestDeleteAllTables {
            get {
                return ResourceManager.GetString("Message_QuestDeleteAllTables", resourceCulture);
            }
        }
        
        public static string Message_QuestDeleteAllValPaths {
            get {
                return ResourceManager.GetString("Message_QuestDeleteAllValPaths", resourceCulture);
            }
        }
        
        public static string Message_QuestDeleteSelectedValPath {
            get {
                return ResourceManager.GetString("Message_QuestDeleteSelectedValPath", resourceCulture);
            }
        }
        
        public static string Message_QuestSave_CAD {
            get {
                return ResourceManager.GetString("Message_QuestSave_CAD", resourceCulture);
            }
        }
        
        public static string Message_RemoveColumnCauseProgramInvalid {
            get {
                return ResourceManager.GetString("Message_RemoveColumnCauseProgramInvalid", resourceCulture);
            }
        }
        
        public static string Message_ReplaceSuccess {
            get {
                return ResourceManager.GetString("Message_ReplaceSuccess", resourceCulture);
            }
        }
        
        public static string Message_Replacing {
            get {
                return ResourceManager.GetString("Message_Replacing", resourceCulture);
            }
        }
        
        public static string Message_ResetFactory {
            get {
                return ResourceManager.GetString("Message_ResetFactory", resourceCulture);
            }
        }
        
        public static string Message_ResetFactoryFailed {
            get {
                return ResourceManager.GetString("Message_ResetFactoryFailed", resourceCulture);
            }
        }
        
        public static string Message_ResetFactorySuccess {
            get {
                return ResourceManager.GetString("Message_ResetFactorySuccess", resourceCulture);
            }
        }
        
        public static string Message_RestartApplicationToApplyTheme {
            get {
                return ResourceManager.GetString("Message_RestartApplicationToApplyTheme", resourceCulture);
            }
        }
        
        public static string Message_RunToStop {
            get {
                return ResourceManager.GetString("Message_RunToStop", resourceCulture);
            }
        }
        
        public static string Message_SaveCalculating {
            get {
                return ResourceManager.GetString("Message_SaveCalculating", resourceCulture);
            }
        }
        
        public static string Message_SaveingProject {
            get {
                return ResourceManager.GetString("Message_SaveingProject", resourceCulture);
            }
        }
        
        public static string Message_SelectionEmpty {
            get {
                return ResourceManager.GetString("Message_SelectionEmpty", resourceCulture);
            }
        }
        
        public static string Message_SelectValuePathAndDelete {
            get {
                return ResourceManager.GetString("Message_SelectValuePathAndDelete", resourceCulture);
            }
        }
        
        public static string Message_ServerPortCannotSameAsDownloadPort {
            get {
                return ResourceManager.GetString("Message_ServerPortCannotSameAsDownloadPort", resourceCulture);
            }
        }
        
        public static string Message_SetupPlsTable {
            get {
                return ResourceManager.GetString("Message_SetupPlsTable", resourceCulture);
            }
        }
        
        public static string Message_SetupUploadedConfig {
            get {
                return ResourceManager.GetString("Message_SetupUploadedConfig", resourceCulture);
            }
        }
        
        public static string Message_SetupUploadedModbus {
            get {
                return ResourceManager.GetString("Message_SetupUploadedModbus", resourceCulture);
            }
        }
        
        public static string Message_SetupUploadedPlsTable {
            get {
                return ResourceManager.GetString("Message_SetupUploadedPlsTable", resourceCulture);
            }
        }
        
        public static string Message_SetupUploadedProject {
            get {
                return ResourceManager.GetString("Message_SetupUploadedProject", resourceCulture);
            }
        }
        
        public static string Message_SfcNotExists {
            get {
                return ResourceManager.GetString("Message_SfcNotExists", resourceCulture);
            }
        }
        
        public static string Message_SfcUnitNotContainsLad {
            get {
                return ResourceManager.GetString("Message_SfcUnitNotContainsLad", resourceCulture);
            }
        }
        
        public static string Message_SfcUnitNotSelected {
            get {
                return ResourceManager.GetString("Message_SfcUnitNotSelected", resourceCulture);
            }
        }
        
        public static string Message_ShallWeDeletePlsBlock {
            get {
                return ResourceManager.GetString("Message_ShallWeDeletePlsBlock", resourceCulture);
            }
        }
        
        public static string Message_ShowFixingScheme {
            get {
                return ResourceManager.GetString("Message_ShowFixingScheme", resourceCulture);
            }
        }
        
        public static string Message_SimulateFinalizeFailed {
            get {
                return ResourceManager.GetString("Message_SimulateFinalizeFailed", resourceCulture);
            }
        }
        
        public static string Message_SimulateFinalizeSuccess {
            get {
                return ResourceManager.GetString("Message_SimulateFinalizeSuccess", resourceCulture);
            }
        }
        
        public static string Message_SimulatePrepareFailed {
            get {
                return ResourceManager.GetString("Message_SimulatePrepareFailed", resourceCulture);
            }
        }
        
        public static string Message_SimulatePrepareSuccess {
            get {
                return ResourceManager.GetString("Message_SimulatePrepareSuccess", resourceCulture);
            }
        }
        
        public static string Message_SimulateStarting {
            get {
                return ResourceManager.GetString("Message_SimulateStarting", resourceCulture);
            }
        }
        
        public static string Message_SimulateStopping {
            get {
                return ResourceManager.GetString("Message_SimulateStopping", resourceCulture);
            }
        }
        
        public static string Message_ST_DxfBlockNotExists {
            get {
                return ResourceManager.GetString("Message_ST_DxfBlockNotExists", resourceCulture);
            }
        }
        
        public static string Message_ST_FuncBlockNotExists {
            get {
                return ResourceManager.GetString("Message_ST_FuncBlockNotExists", resourceCulture);
            }
        }
        
        public static string Message_ST_ModbusNotExists {
            get {
                return ResourceManager.GetString("Message_ST_ModbusNotExists", resourceCulture);
            }
        }
        
        public static string Message_ST_MustBeConstString {
            get {
                return ResourceManager.GetString("Message_ST_MustBeConstString", resourceCulture);
            }
        }
        
        public static string Message_ST_SDOModbusNotExists {
            get {
                return ResourceManager.GetString("Message_ST_SDOModbusNotExists", resourceCulture);
            }
        }
        
        public static string Message_ST_SubRoutineNotExists {
            get {
                return ResourceManager.GetString("Message_ST_SubRoutineNotExists", resourceCulture);
            }
        }
        
        public static string Message_StartingCreateDocument {
            get {
                return ResourceManager.GetString("Message_StartingCreateDocument", resourceCulture);
            }
        }
        
        public static string Message_StartSimulation {
            get {
                return ResourceManager.GetString("Message_StartSimulation", resourceCulture);
            }
        }
        
        public static string Message_STB_AimedAddressInvalid {
            get {
                return ResourceManager.GetString("Message_STB_AimedAddressInvalid", resourceCulture);
            }
        }
        
        public static string Message_STB_AimedAddressOutOfRange {
            get {
                return ResourceManager.GetString("Message_STB_AimedAddressOutOfRange", resourceCulture);
            }
        }
        
        public static string Message_STB_CannotAimAnAddress {
            get {
                return ResourceManager.GetString("Message_STB_CannotAimAnAddress", resourceCulture);
            }
        }
        
        public static string Message_STB_DataTypeUnsupported {
            get {
                return ResourceManager.GetString("Message_STB_DataTypeUnsupported", resourceCulture);
            }
        }
        
        public static string Message_STB_DataTypeUnsupportedInBitRegister {
            get {
                return ResourceManager.GetString("Message_STB_DataTypeUnsupportedInBitRegister", resourceCulture);
            }
        }
        
        public static string Message_STB_DataTypeUnsupportedInWordRegister {
            get {
                return ResourceManager.GetString("Message_STB_DataTypeUnsupportedInWordRegister", resourceCulture);
            }
        }
        
        public static string Message_STB_LocalVariableUnsupported {
            get {
                return ResourceManager.GetString("Message_STB_LocalVariableUnsupported", resourceCulture);
            }
        }
        
        public static string Message_STB_MustAimAnAddress {
            get {
                return ResourceManager.GetString("Message_STB_MustAimAnAddress", resourceCulture);
            }
        }
        
        public static string Message_STB_VariableGroupUnsupported {
            get {
                return ResourceManager.GetString("Message_STB_VariableGroupUnsupported", resourceCulture);
            }
        }
        
        public static string Message_StopToRun {
            get {
                return ResourceManager.GetString("Message_StopToRun", resourceCulture);
            }
        }
        
        public static string Message_StructureInvalid {
            get {
                return ResourceManager.GetString("Message_StructureInvalid", resourceCulture);
            }
        }
        
        public static string Message_SwitchCompanyStyleToCoDeSys {
            get {
                return ResourceManager.GetString("Message_SwitchCompanyStyleToCoDeSys", resourceCulture);
            }
        }
        
        public static string Message_SwitchCompanyStyleToMITSUBISHI {
            get {
                return ResourceManager.GetString("Message_SwitchCompanyStyleToMITSUBISHI", resourceCulture);
            }
        }
        
        public static string Message_SwitchCompanyStyleToNorrotor {
            get {
                return ResourceManager.GetString("Message_SwitchCompanyStyleToNorrotor", resourceCulture);
            }
        }
        
        public static string Message_SwitchCompanyStyleToSiemens {
            get {
                return ResourceManager.GetString("Message_SwitchCompanyStyleToSiemens", resourceCulture);
            }
        }
        
        public static string Message_SwitchLayoutStyleToSiemens {
            get {
                return ResourceManager.GetString("Message_SwitchLayoutStyleToSiemens", resourceCulture);
            }
        }
        
        public static string Message_SwitchLayoutStyleToTranditional {
            get {
                return ResourceManager.GetString("Message_SwitchLayoutStyleToTranditional", resourceCulture);
            }
        }
        
        public static string Message_SwitchManualHandleToRun {
            get {
                return ResourceManager.GetString("Message_SwitchManualHandleToRun", resourceCulture);
            }
        }
        
        public static string Message_SwitchStopToCheckExpansionModules {
            get {
                return ResourceManager.GetString("Message_SwitchStopToCheckExpansionModules", resourceCulture);
            }
        }
        
        public static string Message_SwitchUsb2HmiFailed {
            get {
                return ResourceManager.GetString("Message_SwitchUsb2HmiFailed", resourceCulture);
            }
        }
        
        public static string Message_SwitchUsb2HmiSuccess {
            get {
                return ResourceManager.GetString("Message_SwitchUsb2HmiSuccess", resourceCulture);
            }
        }
        
        public static string Message_SwitchUsb2PlcFailed {
            get {
                return ResourceManager.GetString("Message_SwitchUsb2PlcFailed", resourceCulture);
            }
        }
        
        public static string Message_SwitchUsb2PlcSuccess {
            get {
                return ResourceManager.GetString("Message_SwitchUsb2PlcSuccess", resourceCulture);
            }
        }
        
        public static string Message_SyntaxError {
            get {
                return ResourceManager.GetString("Message_SyntaxError", resourceCulture);
            }
        }
        
        public static string Message_TcpOfflineCauseStaticIP {
            get {
                return ResourceManager.GetString("Message_TcpOfflineCauseStaticIP", resourceCulture);
            }
        }
        
        public static string Message_TcpTimeoutCauseStaticIP {
            get {
                return ResourceManager.GetString("Message_TcpTimeoutCauseStaticIP", resourceCulture);
            }
        }
        
        public static string Message_ToClearDiagramsAndHistories {
            get {
                return ResourceManager.GetString("Message_ToClearDiagramsAndHistories", resourceCulture);
            }
        }
        
        public static string Message_Translating {
            get {
                return ResourceManager.GetString("Message_Translating", resourceCulture);
            }
        }
        
        public static string Message_UDVCompareInvalidAddress {
            get {
                return ResourceManager.GetString("Message_UDVCompareInvalidAddress", resourceCulture);
            }
        }
        
        public static string Message_UDVCompareUnsupportedTrigger {
            get {
                return ResourceManager.GetString("Message_UDVCompareUnsupportedTrigger", resourceCulture);
            }
        }
        
        public static string Message_UDVExecuteWillStopWithOtherFollowing {
            get {
                return ResourceManager.GetString("Message_UDVExecuteWillStopWithOtherFollowing", resourceCulture);
            }
        }
        
        public static string Message_UDVFullHandleInvalidAddress {
            get {
                return ResourceManager.GetString("Message_UDVFullHandleInvalidAddress", resourceCulture);
            }
        }
        
        public static string Message_UDVFullHandleUnsupportedSignal {
            get {
                return ResourceManager.GetString("Message_UDVFullHandleUnsupportedSignal", resourceCulture);
            }
        }
        
        public static string Message_UDVGetterInvalidAddress {
            get {
                return ResourceManager.GetString("Message_UDVGetterInvalidAddress", resourceCulture);
            }
        }
        
        public static string Message_UDVGetterUnsupportedTrigger {
            get {
                return ResourceManager.GetString("Message_UDVGetterUnsupportedTrigger", resourceCulture);
            }
        }
        
        public static string Message_UDVLimitInvalidAddress {
            get {
                return ResourceManager.GetString("Message_UDVLimitInvalidAddress", resourceCulture);
            }
        }
        
        public static string Message_UDVLimitUnsupportedTrigger {
            get {
                return ResourceManager.GetString("Message_UDVLimitUnsupportedTrigger", resourceCulture);
            }
        }
        
        public static string Message_UDVNoticeAutoResetValueInvalidAddress {
            get {
                return ResourceManager.GetString("Message_UDVNoticeAutoResetValueInvalidAddress", resourceCulture);
            }
        }
        
        public static string Message_UDVNoticeAutoResetValueUnsupportedTrigger {
            get {
                return ResourceManager.GetString("Message_UDVNoticeAutoResetValueUnsupportedTrigger", resourceCulture);
            }
        }
        
        public static string Message_UDVNoticeSetterInvalidAddress {
            get {
                return ResourceManager.GetString("Message_UDVNoticeSetterInvalidAddress", resourceCulture);
            }
        }
        
        public static string Message_UDVNoticeSetterUnsupportedTrigger {
            get {
                return ResourceManager.GetString("Message_UDVNoticeSetterUnsupportedTrigger", resourceCulture);
            }
        }
        
        public static string Message_UDVNoticeSetValueInvalidAddress {
            get {
                return ResourceManager.GetString("Message_UDVNoticeSetValueInvalidAddress", resourceCulture);
            }
        }
        
        public static string Message_UDVNoticeSetValueUnsupportedTrigger {
            get {
                return ResourceManager.GetString("Message_UDVNoticeSetValueUnsupportedTrigger", resourceCulture);
            }
        }
        
        public static string Message_UDVTriggerSampleInvalidAddress {
            get {
                return ResourceManager.GetString("Message_UDVTriggerSampleInvalidAddress", resourceCulture);
            }
        }
        
        public static string Message_UDVTriggerSampleUnsupportedTrigger {
            get {
                return ResourceManager.GetString("Message_UDVTriggerSampleUnsupportedTrigger", resourceCulture);
            }
        }
        
        public static string Message_UndefinedVariable {
            get {
                return ResourceManager.GetString("Message_UndefinedVariable", resourceCulture);
            }
        }
        
        public static string Message_Unexpected {
            get {
                return ResourceManager.GetString("Message_Unexpected", resourceCulture);
            }
        }
        
        public static string Message_UnsupportedDataType {
            get {
                return ResourceManager.GetString("Message_UnsupportedDataType", resourceCulture);
            }
        }
        
        public static string Message_UnsupportedGetterForUDVHistoryItem {
            get {
                return ResourceManager.GetString("Message_UnsupportedGetterForUDVHistoryItem", resourceCulture);
            }
        }
        
        public static string Message_UnsupportingDomainNameAndDNSInput {
            get {
                return ResourceManager.GetString("Message_UnsupportingDomainNameAndDNSInput", resourceCulture);
            }
        }
        
        public static string Message_UnzipNotSuccess {
            get {
                return ResourceManager.GetString("Message_UnzipNotSuccess", resourceCulture);
            }
        }
        
        public static string Message_UploadFailed {
            get {
                return ResourceManager.GetString("Message_UploadFailed", resourceCulture);
            }
        }
        
        public static string Message_Uploading {
            get {
                return ResourceManager.GetString("Message_Uploading", resourceCulture);
            }
        }
        
        public static string Message_UploadingConfig {
            get {
                return ResourceManager.GetString("Message_UploadingConfig", resourceCulture);
            }
        }
        
        public static string Message_UploadingProject {
            get {
                return ResourceManager.GetString("Message_UploadingProject", resourceCulture);
            }
        }
        
        public static string Message_UploadingUserBinary {
            get {
                return ResourceManager.GetString("Message_UploadingUserBinary", resourceCulture);
            }
        }
        
        public static string Message_UploadModbus {
            get {
                return ResourceManager.GetString("Message_UploadModbus", resourceCulture);
            }
        }
        
        public static string Message_UploadPasswordEnsureDismatched {
            get {
                return ResourceManager.GetString("Message_UploadPasswordEnsureDismatched", resourceCulture);
            }
        }
        
        public static string Message_UploadPlsTable {
            get {
                return ResourceManager.GetString("Message_UploadPlsTable", resourceCulture);
            }
        }
        
        public static string Message_UploadSuccess {
            get {
                return ResourceManager.GetString("Message_UploadSuccess", resourceCulture);
            }
        }
        
        public static string Message_UsedAllNetworkInMITSUBISHI {
            get {
                return ResourceManager.GetString("Message_UsedAllNetworkInMITSUBISHI", resourceCulture);
            }
        }
        
        public static string Message_V3_16_0_FloatFusionCompare_CannotUploadInElderVersion {
            get {
                return ResourceManager.GetString("Message_V3_16_0_FloatFusionCompare_CannotUploadInElderVersion", resourceCulture);
            }
        }
        
        public static string Message_V3_20_9_OptimizedAssembly_CannotUploadInElderVersion {
            get {
                return ResourceManager.GetString("Message_V3_20_9_OptimizedAssembly_CannotUploadInElderVersion", resourceCulture);
            }
        }
        
        public static string Message_V3_21_3_MoveRAM_CannotUploadInElderVersion {
            get {
                return ResourceManager.GetString("Message_V3_21_3_MoveRAM_CannotUploadInElderVersion", resourceCulture);
            }
        }
        
        public static string Message_VariableContinueCreating {
            get {
                return ResourceManager.GetString("Message_VariableContinueCreating", resourceCulture);
            }
        }
        
        public static string Message_WaitForMemoryAccessment {
            get {
                return ResourceManager.GetString("Message_WaitForMemoryAccessment", resourceCulture);
            }
        }
        
        public static string Message_WarningAboutCopyright_0 {
            get {
                return ResourceManager.GetString("Message_WarningAboutCopyright_0", resourceCulture);
            }
        }
        
        public static string Message_WarningAboutCopyright_1 {
            get {
                return ResourceManager.GetString("Message_WarningAboutCopyright_1", resourceCulture);
            }
        }
        
        public static string Message_WhyErasePasswordsInCalnoRioIIFile {
            get {
                return ResourceManager.GetString("Message_WhyErasePasswordsInCalnoRioIIFile", resourceCulture);
            }
        }
        
        public static string Message_WizardDone {
            get {
                return ResourceManager.GetString("Message_WizardDone", resourceCulture);
            }
        }
        
        public static string Message_WizardHandling {
            get {
                return ResourceManager.GetString("Message_WizardHandling", resourceCulture);
            }
        }
        
        public static string Message_WrongPassword {
            get {
                return ResourceManager.GetString("Message_WrongPassword", resourceCulture);
            }
        }
        
        public static string Message_ZipNotSuccess {
            get {
                return ResourceManager.GetString("Message_ZipNotSuccess", resourceCulture);
            }
        }
        
        public static string MHolding {
            get {
                return ResourceManager.GetString("MHolding", resourceCulture);
            }
        }
        
        public static string MidParamsView_AddLeft {
            get {
                return ResourceManager.GetString("MidParamsView_AddLeft", resourceCulture);
            }
        }
        
        public static string MidParamsView_AddRight {
            get {
                return ResourceManager.GetString("MidParamsView_AddRight", resourceCulture);
            }
        }
        
        public static string MidParamsView_CADEdit {
            get {
                return ResourceManager.GetString("MidParamsView_CADEdit", resourceCulture);
            }
        }
        
        public static string MidParamsView_ID {
            get {
                return ResourceManager.GetString("MidParamsView_ID", resourceCulture);
            }
        }
        
        public static string MidParamsView_Remove {
            get {
                return ResourceManager.GetString("MidParamsView_Remove", resourceCulture);
            }
        }
        
        public static string MidParamsView_X {
            get {
                return ResourceManager.GetString("MidParamsView_X", resourceCulture);
            }
        }
        
        public static string MidParamsView_Y {
            get {
                return ResourceManager.GetString("MidParamsView_Y", resourceCulture);
            }
        }
        
        public static string MissLicense {
            get {
                return ResourceManager.GetString("MissLicense", resourceCulture);
            }
        }
        
        public static string MNotHolding {
            get {
                return ResourceManager.GetString("MNotHolding", resourceCulture);
            }
        }
        
        public static string Modbus {
            get {
                return ResourceManager.GetString("Modbus", resourceCulture);
            }
        }
        
        public static string Modbus_Add {
            get {
                return ResourceManager.GetString("Modbus_Add", resourceCulture);
            }
        }
        
        public static string Modbus_Comment {
            get {
                return ResourceManager.GetString("Modbus_Comment", resourceCulture);
            }
        }
        
        public static string Modbus_HandleCode {
            get {
                return ResourceManager.GetString("Modbus_HandleCode", resourceCulture);
            }
        }
        
        public static string Modbus_MasteRegister {
            get {
                return ResourceManager.GetString("Modbus_MasteRegister", resourceCulture);
            }
        }
        
        public static string Modbus_NodeId {
            get {
                return ResourceManager.GetString("Modbus_NodeId", resourceCulture);
            }
        }
        
        public static string Modbus_Remove {
            get {
                return ResourceManager.GetString("Modbus_Remove", resourceCulture);
            }
        }
        
        public static string Modbus_Rename {
            get {
                return ResourceManager.GetString("Modbus_Rename", resourceCulture);
            }
        }
        
        public static string Modbus_RW {
            get {
                return ResourceManager.GetString("Modbus_RW", resourceCulture);
            }
        }
        
        public static string Modbus_SDO {
            get {
                return ResourceManager.GetString("Modbus_SDO", resourceCulture);
            }
        }
        
        public static string Modbus_SetPassword {
            get {
                return ResourceManager.GetString("Modbus_SetPassword", resourceCulture);
            }
        }
        
        public static string Modbus_SlaveCount {
            get {
                return ResourceManager.GetString("Modbus_SlaveCount", resourceCulture);
            }
        }
        
        public static string Modbus_SlavePort {
            get {
                return ResourceManager.GetString("Modbus_SlavePort", resourceCulture);
            }
        }
        
        public static string Modbus_SlaveRegister {
            get {
                return ResourceManager.GetString("Modbus_SlaveRegister", resourceCulture);
            }
        }
        
        public static string Modbus_TriggerBit {
            get {
                return ResourceManager.GetString("Modbus_TriggerBit", resourceCulture);
            }
        }
        
        public static string Modbus_TriggerMode {
            get {
                return ResourceManager.GetString("Modbus_TriggerMode", resourceCulture);
            }
        }
        
        public static string Modbus_TriggerMode_NewDevice_WillBeDisabled {
            get {
                return ResourceManager.GetString("Modbus_TriggerMode_NewDevice_WillBeDisabled", resourceCulture);
            }
        }
        
        public static string Modbus_TriggerMode_NewDevice_WillBeEnabled {
            get {
                return ResourceManager.GetString("Modbus_TriggerMode_NewDevice_WillBeEnabled", resourceCulture);
            }
        }
        
        public static string ModbusCode_ReadCoil {
            get {
                return ResourceManager.GetString("ModbusCode_ReadCoil", resourceCulture);
            }
        }
        
        public static string ModbusCode_ReadDisperse {
            get {
                return ResourceManager.GetString("ModbusCode_ReadDisperse", resourceCulture);
            }
        }
        
        public static string ModbusCode_ReadHolding {
            get {
                return ResourceManager.GetString("ModbusCode_ReadHolding", resourceCulture);
            }
        }
        
        public static string ModbusCode_ReadInput {
            get {
                return ResourceManager.GetString("ModbusCode_ReadInput", resourceCulture);
            }
        }
        
        public static string ModbusCode_WriteMultipleCoil {
            get {
                return ResourceManager.GetString("ModbusCode_WriteMultipleCoil", resourceCulture);
            }
        }
        
        public static string ModbusCode_WriteMultipleValue {
            get {
                return ResourceManager.GetString("ModbusCode_WriteMultipleValue", resourceCulture);
            }
        }
    }
}
