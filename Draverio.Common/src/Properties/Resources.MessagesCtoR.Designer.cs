namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string Message_ChangeProjectCauseCompanyStyle {
            get {
                return ResourceManager.GetString("Message_ChangeProjectCauseCompanyStyle", resourceCulture);
            }
        }
        
        public static string Message_CloseDialogToShowHelp {
            get {
                return ResourceManager.GetString("Message_CloseDialogToShowHelp", resourceCulture);
            }
        }
        
        public static string Message_CommFailed {
            get {
                return ResourceManager.GetString("Message_CommFailed", resourceCulture);
            }
        }
        
        public static string Message_CommunicateFailed {
            get {
                return ResourceManager.GetString("Message_CommunicateFailed", resourceCulture);
            }
        }
        
        public static string Message_CommunicateSuccess {
            get {
                return ResourceManager.GetString("Message_CommunicateSuccess", resourceCulture);
            }
        }
        
        public static string Message_CommunicationRouteEmpty {
            get {
                return ResourceManager.GetString("Message_CommunicationRouteEmpty", resourceCulture);
            }
        }
        
        public static string Message_CompareSuccess {
            get {
                return ResourceManager.GetString("Message_CompareSuccess", resourceCulture);
            }
        }
        
        public static string Message_Comparing {
            get {
                return ResourceManager.GetString("Message_Comparing", resourceCulture);
            }
        }
        
        public static string Message_CompileAccept {
            get {
                return ResourceManager.GetString("Message_CompileAccept", resourceCulture);
            }
        }
        
        public static string Message_CompileFailed {
            get {
                return ResourceManager.GetString("Message_CompileFailed", resourceCulture);
            }
        }
        
        public static string Message_CompileFailedToSwitchCompanyStyle {
            get {
                return ResourceManager.GetString("Message_CompileFailedToSwitchCompanyStyle", resourceCulture);
            }
        }
        
        public static string Message_Compiling {
            get {
                return ResourceManager.GetString("Message_Compiling", resourceCulture);
            }
        }
        
        public static string Message_ConnectCNC {
            get {
                return ResourceManager.GetString("Message_ConnectCNC", resourceCulture);
            }
        }
        
        public static string Message_ConstCannotVar {
            get {
                return ResourceManager.GetString("Message_ConstCannotVar", resourceCulture);
            }
        }
        
        public static string Message_CraeteLibraryFailed {
            get {
                return ResourceManager.GetString("Message_CraeteLibraryFailed", resourceCulture);
            }
        }
        
        public static string Message_CreateingUndefinedLabelList {
            get {
                return ResourceManager.GetString("Message_CreateingUndefinedLabelList", resourceCulture);
            }
        }
        
        public static string Message_CreateSubroutine {
            get {
                return ResourceManager.GetString("Message_CreateSubroutine", resourceCulture);
            }
        }
        
        public static string Message_CreateSubroutineCompleted {
            get {
                return ResourceManager.GetString("Message_CreateSubroutineCompleted", resourceCulture);
            }
        }
        
        public static string Message_CreateSubroutineFailed {
            get {
                return ResourceManager.GetString("Message_CreateSubroutineFailed", resourceCulture);
            }
        }
        
        public static string Message_CreateUDVAndOpenScreenToUseToolBox {
            get {
                return ResourceManager.GetString("Message_CreateUDVAndOpenScreenToUseToolBox", resourceCulture);
            }
        }
        
        public static string Message_CreateUndefinedLabelListComplete {
            get {
                return ResourceManager.GetString("Message_CreateUndefinedLabelListComplete", resourceCulture);
            }
        }
        
        public static string Message_CreatingCatalog {
            get {
                return ResourceManager.GetString("Message_CreatingCatalog", resourceCulture);
            }
        }
        
        public static string Message_DataTypeError {
            get {
                return ResourceManager.GetString("Message_DataTypeError", resourceCulture);
            }
        }
        
        public static string Message_DeleteNeverRecovery {
            get {
                return ResourceManager.GetString("Message_DeleteNeverRecovery", resourceCulture);
            }
        }
        
        public static string Message_DeviceNotUniform {
            get {
                return ResourceManager.GetString("Message_DeviceNotUniform", resourceCulture);
            }
        }
        
        public static string Message_DisconnectCNC {
            get {
                return ResourceManager.GetString("Message_DisconnectCNC", resourceCulture);
            }
        }
        
        public static string Message_DisconnectLeft {
            get {
                return ResourceManager.GetString("Message_DisconnectLeft", resourceCulture);
            }
        }
        
        public static string Message_DisconnectRight {
            get {
                return ResourceManager.GetString("Message_DisconnectRight", resourceCulture);
            }
        }
        
        public static string Message_DowloadStarting {
            get {
                return ResourceManager.GetString("Message_DowloadStarting", resourceCulture);
            }
        }
        
        public static string Message_DownloadFailed {
            get {
                return ResourceManager.GetString("Message_DownloadFailed", resourceCulture);
            }
        }
        
        public static string Message_DownloadFailed_Exceed_Capacity {
            get {
                return ResourceManager.GetString("Message_DownloadFailed_Exceed_Capacity", resourceCulture);
            }
        }
        
        public static string Message_Downloading {
            get {
                return ResourceManager.GetString("Message_Downloading", resourceCulture);
            }
        }
        
        public static string Message_DownloadingBinary {
            get {
                return ResourceManager.GetString("Message_DownloadingBinary", resourceCulture);
            }
        }
        
        public static string Message_DownloadingConfig {
            get {
                return ResourceManager.GetString("Message_DownloadingConfig", resourceCulture);
            }
        }
        
        public static string Message_DownloadingHashCode {
            get {
                return ResourceManager.GetString("Message_DownloadingHashCode", resourceCulture);
            }
        }
        
        public static string Message_DownloadingModbus {
            get {
                return ResourceManager.GetString("Message_DownloadingModbus", resourceCulture);
            }
        }
        
        public static string Message_DownloadingPlsBlock {
            get {
                return ResourceManager.GetString("Message_DownloadingPlsBlock", resourceCulture);
            }
        }
        
        public static string Message_DownloadingPlsTable {
            get {
                return ResourceManager.GetString("Message_DownloadingPlsTable", resourceCulture);
            }
        }
        
        public static string Message_DownloadingProject {
            get {
                return ResourceManager.GetString("Message_DownloadingProject", resourceCulture);
            }
        }
        
        public static string Message_DownloadingProjectOnline {
            get {
                return ResourceManager.GetString("Message_DownloadingProjectOnline", resourceCulture);
            }
        }
        
        public static string Message_DownloadingUserBinary {
            get {
                return ResourceManager.GetString("Message_DownloadingUserBinary", resourceCulture);
            }
        }
        
        public static string Message_DownloadOpeationsEmpty {
            get {
                return ResourceManager.GetString("Message_DownloadOpeationsEmpty", resourceCulture);
            }
        }
        
        public static string Message_DownloadOutOfTime {
            get {
                return ResourceManager.GetString("Message_DownloadOutOfTime", resourceCulture);
            }
        }
        
        public static string Message_DownloadPasswordEnsureDismatched {
            get {
                return ResourceManager.GetString("Message_DownloadPasswordEnsureDismatched", resourceCulture);
            }
        }
        
        public static string Message_DownloadSuccess {
            get {
                return ResourceManager.GetString("Message_DownloadSuccess", resourceCulture);
            }
        }
        
        public static string Message_DxfImage_Accelerate_Time_Error {
            get {
                return ResourceManager.GetString("Message_DxfImage_Accelerate_Time_Error", resourceCulture);
            }
        }
        
        public static string Message_DxfImage_Decelerate_Time_Error {
            get {
                return ResourceManager.GetString("Message_DxfImage_Decelerate_Time_Error", resourceCulture);
            }
        }
        
        public static string Message_DxfImage_Empty {
            get {
                return ResourceManager.GetString("Message_DxfImage_Empty", resourceCulture);
            }
        }
        
        public static string Message_DxfImage_Velocity_Error {
            get {
                return ResourceManager.GetString("Message_DxfImage_Velocity_Error", resourceCulture);
            }
        }
        
        public static string Message_DynamicIPCatchingFailed {
            get {
                return ResourceManager.GetString("Message_DynamicIPCatchingFailed", resourceCulture);
            }
        }
        
        public static string Message_EnWithNotBool {
            get {
                return ResourceManager.GetString("Message_EnWithNotBool", resourceCulture);
            }
        }
        
        public static string Message_ErrorWhileSimulating {
            get {
                return ResourceManager.GetString("Message_ErrorWhileSimulating", resourceCulture);
            }
        }
        
        public static string Message_ExistInvalidPrepareValue {
            get {
                return ResourceManager.GetString("Message_ExistInvalidPrepareValue", resourceCulture);
            }
        }
        
        public static string Message_ExistInvalidValueRange {
            get {
                return ResourceManager.GetString("Message_ExistInvalidValueRange", resourceCulture);
            }
        }
        
        public static string Message_ExportFinished {
            get {
                return ResourceManager.GetString("Message_ExportFinished", resourceCulture);
            }
        }
        
        public static string Message_ExportProgram {
            get {
                return ResourceManager.GetString("Message_ExportProgram", resourceCulture);
            }
        }
        
        public static string Message_FactoryState {
            get {
                return ResourceManager.GetString("Message_FactoryState", resourceCulture);
            }
        }
        
        public static string Message_FileAccessReadOnly {
            get {
                return ResourceManager.GetString("Message_FileAccessReadOnly", resourceCulture);
            }
        }
        
        public static string Message_FileNameInvalid {
            get {
                return ResourceManager.GetString("Message_FileNameInvalid", resourceCulture);
            }
        }
        
        public static string Message_Finding {
            get {
                return ResourceManager.GetString("Message_Finding", resourceCulture);
            }
        }
        
        public static string Message_FindSuccess {
            get {
                return ResourceManager.GetString("Message_FindSuccess", resourceCulture);
            }
        }
        
        public static string Message_GatherError {
            get {
                return ResourceManager.GetString("Message_GatherError", resourceCulture);
            }
        }
        
        public static string Message_GeneratingDownloadFile {
            get {
                return ResourceManager.GetString("Message_GeneratingDownloadFile", resourceCulture);
            }
        }
        
        public static string Message_IapReloadFailed {
            get {
                return ResourceManager.GetString("Message_IapReloadFailed", resourceCulture);
            }
        }
        
        public static string Message_IapReloading {
            get {
                return ResourceManager.GetString("Message_IapReloading", resourceCulture);
            }
        }
        
        public static string Message_IapReloadSuccess {
            get {
                return ResourceManager.GetString("Message_IapReloadSuccess", resourceCulture);
            }
        }
        
        public static string Message_ImportFinished {
            get {
                return ResourceManager.GetString("Message_ImportFinished", resourceCulture);
            }
        }
        
        public static string Message_ImportProgram {
            get {
                return ResourceManager.GetString("Message_ImportProgram", resourceCulture);
            }
        }
        
        public static string Message_ImportUnsupportedFile {
            get {
                return ResourceManager.GetString("Message_ImportUnsupportedFile", resourceCulture);
            }
        }
        
        public static string Message_InitializeElement {
            get {
                return ResourceManager.GetString("Message_InitializeElement", resourceCulture);
            }
        }
        
        public static string Message_InitializeLadEx {
            get {
                return ResourceManager.GetString("Message_InitializeLadEx", resourceCulture);
            }
        }
        
        public static string Message_InputAddressInvalid {
            get {
                return ResourceManager.GetString("Message_InputAddressInvalid", resourceCulture);
            }
        }
        
        public static string Message_InputDownloadPassword {
            get {
                return ResourceManager.GetString("Message_InputDownloadPassword", resourceCulture);
            }
        }
        
        public static string Message_InputMonitorPassword {
            get {
                return ResourceManager.GetString("Message_InputMonitorPassword", resourceCulture);
            }
        }
        
        public static string Message_InputUploadPassword {
            get {
                return ResourceManager.GetString("Message_InputUploadPassword", resourceCulture);
            }
        }
        
        public static string Message_InsertNewItemInBaseElemList {
            get {
                return ResourceManager.GetString("Message_InsertNewItemInBaseElemList", resourceCulture);
            }
        }
        
        public static string Message_InteractionWaitCompile {
            get {
                return ResourceManager.GetString("Message_InteractionWaitCompile", resourceCulture);
            }
        }
        
        public static string Message_InvalidAction {
            get {
                return ResourceManager.GetString("Message_InvalidAction", resourceCulture);
            }
        }
        
        public static string Message_InvalidCallFormat {
            get {
                return ResourceManager.GetString("Message_InvalidCallFormat", resourceCulture);
            }
        }
        
        public static string Message_InvalidFile {
            get {
                return ResourceManager.GetString("Message_InvalidFile", resourceCulture);
            }
        }
        
        public static string Message_InvalidNetwork {
            get {
                return ResourceManager.GetString("Message_InvalidNetwork", resourceCulture);
            }
        }
        
        public static string Message_InvalidVariable {
            get {
                return ResourceManager.GetString("Message_InvalidVariable", resourceCulture);
            }
        }
        
        public static string Message_IsNotCsvFileForProgram {
            get {
                return ResourceManager.GetString("Message_IsNotCsvFileForProgram", resourceCulture);
            }
        }
        
        public static string Message_IsNotCsvFileForValElem {
            get {
                return ResourceManager.GetString("Message_IsNotCsvFileForValElem", resourceCulture);
            }
        }
        
        public static string Message_IsNotCsvFileForValInit {
            get {
                return ResourceManager.GetString("Message_IsNotCsvFileForValInit", resourceCulture);
            }
        }
        
        public static string Message_IsNotCsvFileForValMoni {
            get {
                return ResourceManager.GetString("Message_IsNotCsvFileForValMoni", resourceCulture);
            }
        }
        
        public static string Message_IsNotValidLibraryFile {
            get {
                return ResourceManager.GetString("Message_IsNotValidLibraryFile", resourceCulture);
            }
        }
        
        public static string Message_LabelAlreadyUsed {
            get {
                return ResourceManager.GetString("Message_LabelAlreadyUsed", resourceCulture);
            }
        }
        
        public static string Message_LadExReadCompleted {
            get {
                return ResourceManager.GetString("Message_LadExReadCompleted", resourceCulture);
            }
        }
        
        public static string Message_LadExReadFailed {
            get {
                return ResourceManager.GetString("Message_LadExReadFailed", resourceCulture);
            }
        }
        
        public static string Message_LadExReading {
            get {
                return ResourceManager.GetString("Message_LadExReading", resourceCulture);
            }
        }
        
        public static string Message_LadExWriteCompleted {
            get {
                return ResourceManager.GetString("Message_LadExWriteCompleted", resourceCulture);
            }
        }
        
        public static string Message_LadExWriteFailed {
            get {
                return ResourceManager.GetString("Message_LadExWriteFailed", resourceCulture);
            }
        }
        
        public static string Message_LadExWriting {
            get {
                return ResourceManager.GetString("Message_LadExWriting", resourceCulture);
            }
        }
        
        public static string Message_LessArguments {
            get {
                return ResourceManager.GetString("Message_LessArguments", resourceCulture);
            }
        }
        
        public static string Message_LibraryImporting {
            get {
                return ResourceManager.GetString("Message_LibraryImporting", resourceCulture);
            }
        }
        
        public static string Message_LoadingProject {
            get {
                return ResourceManager.GetString("Message_LoadingProject", resourceCulture);
            }
        }
        
        public static string Message_LoadLadExReadable {
            get {
                return ResourceManager.GetString("Message_LoadLadExReadable", resourceCulture);
            }
        }
        
        public static string Message_MainLadderNotArguments {
            get {
                return ResourceManager.GetString("Message_MainLadderNotArguments", resourceCulture);
            }
        }
        
        public static string Message_MakeSureBatchNumMoreThanZero {
            get {
                return ResourceManager.GetString("Message_MakeSureBatchNumMoreThanZero", resourceCulture);
            }
        }
        
        public static string Message_MakeSureFindTextValid {
            get {
                return ResourceManager.GetString("Message_MakeSureFindTextValid", resourceCulture);
            }
        }
        
        public static string Message_MakeSureReplaceTextValid {
            get {
                return ResourceManager.GetString("Message_MakeSureReplaceTextValid", resourceCulture);
            }
        }
        
        public static string Message_MaxinumPageCount {
            get {
                return ResourceManager.GetString("Message_MaxinumPageCount", resourceCulture);
            }
        }
        
        public static string Message_MissArgument {
            get {
                return ResourceManager.GetString("Message_MissArgument", resourceCulture);
            }
        }
        
        public static string Message_MissAssign {
            get {
                return ResourceManager.GetString("Message_MissAssign", resourceCulture);
            }
        }
        
        public static string Message_MissColon {
            get {
                return ResourceManager.GetString("Message_MissColon", resourceCulture);
            }
        }
        
        public static string Message_MissDataType {
            get {
                return ResourceManager.GetString("Message_MissDataType", resourceCulture);
            }
        }
        
        public static string Message_MissDivider {
            get {
                return ResourceManager.GetString("Message_MissDivider", resourceCulture);
            }
        }
        
        public static string Message_MissDo {
            get {
                return ResourceManager.GetString("Message_MissDo", resourceCulture);
            }
        }
        
        public static string Message_MissEndIf {
            get {
                return ResourceManager.GetString("Message_MissEndIf", resourceCulture);
            }
        }
        
        public static string Message_MissIf {
            get {
                return ResourceManager.GetString("Message_MissIf", resourceCulture);
            }
        }
        
        public static string Message_MissInput {
            get {
                return ResourceManager.GetString("Message_MissInput", resourceCulture);
            }
        }
        
        public static string Message_MissOf {
            get {
                return ResourceManager.GetString("Message_MissOf", resourceCulture);
            }
        }
        
        public static string Message_MissOutput {
            get {
                return ResourceManager.GetString("Message_MissOutput", resourceCulture);
            }
        }
        
        public static string Message_MissSubExpr {
            get {
                return ResourceManager.GetString("Message_MissSubExpr", resourceCulture);
            }
        }
        
        public static string Message_MissSubExpression {
            get {
                return ResourceManager.GetString("Message_MissSubExpression", resourceCulture);
            }
        }
        
        public static string Message_MissThen {
            get {
                return ResourceManager.GetString("Message_MissThen", resourceCulture);
            }
        }
        
        public static string Message_MissTo {
            get {
                return ResourceManager.GetString("Message_MissTo", resourceCulture);
            }
        }
        
        public static string Message_MissUntil {
            get {
                return ResourceManager.GetString("Message_MissUntil", resourceCulture);
            }
        }
        
        public static string Message_ModifiedFuncBlock {
            get {
                return ResourceManager.GetString("Message_ModifiedFuncBlock", resourceCulture);
            }
        }
        
        public static string Message_ModifiedLadder {
            get {
                return ResourceManager.GetString("Message_ModifiedLadder", resourceCulture);
            }
        }
        
        public static string Message_ModifiedModbus {
            get {
                return ResourceManager.GetString("Message_ModifiedModbus", resourceCulture);
            }
        }
        
        public static string Message_ModifiedPlaneSystem {
            get {
                return ResourceManager.GetString("Message_ModifiedPlaneSystem", resourceCulture);
            }
        }
        
        public static string Message_ModifiedPlcParams {
            get {
                return ResourceManager.GetString("Message_ModifiedPlcParams", resourceCulture);
            }
        }
        
        public static string Message_ModifiedSfc {
            get {
                return ResourceManager.GetString("Message_ModifiedSfc", resourceCulture);
            }
        }
        
        public static string Message_Monitoring {
            get {
                return ResourceManager.GetString("Message_Monitoring", resourceCulture);
            }
        }
        
        public static string Message_MonitorPasswordEnsureDismatched {
            get {
                return ResourceManager.GetString("Message_MonitorPasswordEnsureDismatched", resourceCulture);
            }
        }
        
        public static string Message_MonitorStartFailed {
            get {
                return ResourceManager.GetString("Message_MonitorStartFailed", resourceCulture);
            }
        }
        
        public static string Message_MonitorStarting {
            get {
                return ResourceManager.GetString("Message_MonitorStarting", resourceCulture);
            }
        }
        
        public static string Message_MonitorStartSuccess {
            get {
                return ResourceManager.GetString("Message_MonitorStartSuccess", resourceCulture);
            }
        }
        
        public static string Message_MonitorStop2DetectExpansion {
            get {
                return ResourceManager.GetString("Message_MonitorStop2DetectExpansion", resourceCulture);
            }
        }
        
        public static string Message_MonitorStopFailed {
            get {
                return ResourceManager.GetString("Message_MonitorStopFailed", resourceCulture);
            }
        }
        
        public static string Message_MonitorStopping {
            get {
                return ResourceManager.GetString("Message_MonitorStopping", resourceCulture);
            }
        }
        
        public static string Message_MonitorStopSuccess {
            get {
                return ResourceManager.GetString("Message_MonitorStopSuccess", resourceCulture);
            }
        }
        
        public static string Message_MoreAddressStart {
            get {
                return ResourceManager.GetString("Message_MoreAddressStart", resourceCulture);
            }
        }
        
        public static string Message_MoreArgument {
            get {
                return ResourceManager.GetString("Message_MoreArgument", resourceCulture);
            }
        }
        
        public static string Message_MoreArguments {
            get {
                return ResourceManager.GetString("Message_MoreArguments", resourceCulture);
            }
        }
        
        public static string Message_MoreAssign {
            get {
                return ResourceManager.GetString("Message_MoreAssign", resourceCulture);
            }
        }
        
        public static string Message_MoreAt {
            get {
                return ResourceManager.GetString("Message_MoreAt", resourceCulture);
            }
        }
        
        public static string Message_MoreBy {
            get {
                return ResourceManager.GetString("Message_MoreBy", resourceCulture);
            }
        }
        
        public static string Message_MoreDo {
            get {
                return ResourceManager.GetString("Message_MoreDo", resourceCulture);
            }
        }
        
        public static string Message_MoreElse {
            get {
                return ResourceManager.GetString("Message_MoreElse", resourceCulture);
            }
        }
        
        public static string Message_MoreElsif {
            get {
                return ResourceManager.GetString("Message_MoreElsif", resourceCulture);
            }
        }
        
        public static string Message_MoreIf {
            get {
                return ResourceManager.GetString("Message_MoreIf", resourceCulture);
            }
        }
        
        public static string Message_MoreOf {
            get {
                return ResourceManager.GetString("Message_MoreOf", resourceCulture);
            }
        }
        
        public static string Message_MoreThanOneProgramStyle {
            get {
                return ResourceManager.GetString("Message_MoreThanOneProgramStyle", resourceCulture);
            }
        }
        
        public static string Message_MoreThen {
            get {
                return ResourceManager.GetString("Message_MoreThen", resourceCulture);
            }
        }
        
        public static string Message_MoreTo {
            get {
                return ResourceManager.GetString("Message_MoreTo", resourceCulture);
            }
        }
        
        public static string Message_MoreUntil {
            get {
                return ResourceManager.GetString("Message_MoreUntil", resourceCulture);
            }
        }
        
        public static string Message_MustBeExprInConstArray {
            get {
                return ResourceManager.GetString("Message_MustBeExprInConstArray", resourceCulture);
            }
        }
        
        public static string Message_NameEmpty {
            get {
                return ResourceManager.GetString("Message_NameEmpty", resourceCulture);
            }
        }
        
        public static string Message_NewGradientStop {
            get {
                return ResourceManager.GetString("Message_NewGradientStop", resourceCulture);
            }
        }
        
        public static string Message_NoElementDataTypeInArray {
            get {
                return ResourceManager.GetString("Message_NoElementDataTypeInArray", resourceCulture);
            }
        }
        
        public static string Message_NoKey {
            get {
                return ResourceManager.GetString("Message_NoKey", resourceCulture);
            }
        }
        
        public static string Message_NoLegalImportFiles {
            get {
                return ResourceManager.GetString("Message_NoLegalImportFiles", resourceCulture);
            }
        }
        
        public static string Message_NoLoopToBreak {
            get {
                return ResourceManager.GetString("Message_NoLoopToBreak", resourceCulture);
            }
        }
        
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
    }
}
