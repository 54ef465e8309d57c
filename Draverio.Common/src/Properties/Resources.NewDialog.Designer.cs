namespace Draverio.Common.Properties {
    public partial class Resources {
        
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
        
        public static string ModbusCode_WriteSingleCoil {
            get {
                return ResourceManager.GetString("ModbusCode_WriteSingleCoil", resourceCulture);
            }
        }
        
        public static string ModbusCode_WriteSingleValue {
            get {
                return ResourceManager.GetString("ModbusCode_WriteSingleValue", resourceCulture);
            }
        }
        
        public static string ModbusCreate_Comment {
            get {
                return ResourceManager.GetString("ModbusCreate_Comment", resourceCulture);
            }
        }
        
        public static string ModbusCreate_Name {
            get {
                return ResourceManager.GetString("ModbusCreate_Name", resourceCulture);
            }
        }
        
        public static string ModbusMode_Loop {
            get {
                return ResourceManager.GetString("ModbusMode_Loop", resourceCulture);
            }
        }
        
        public static string ModbusMode_Single {
            get {
                return ResourceManager.GetString("ModbusMode_Single", resourceCulture);
            }
        }
        
        public static string ModbusSystem {
            get {
                return ResourceManager.GetString("ModbusSystem", resourceCulture);
            }
        }
        
        public static string ModbusTable_Buffer_Error {
            get {
                return ResourceManager.GetString("ModbusTable_Buffer_Error", resourceCulture);
            }
        }
        
        public static string MoniList {
            get {
                return ResourceManager.GetString("MoniList", resourceCulture);
            }
        }
        
        public static string MonitorExpressionOperationDialog_CurrentValue {
            get {
                return ResourceManager.GetString("MonitorExpressionOperationDialog_CurrentValue", resourceCulture);
            }
        }
        
        public static string MonitorExpressionOperationDialog_DataType {
            get {
                return ResourceManager.GetString("MonitorExpressionOperationDialog_DataType", resourceCulture);
            }
        }
        
        public static string MonitorExpressionOperationDialog_Expression {
            get {
                return ResourceManager.GetString("MonitorExpressionOperationDialog_Expression", resourceCulture);
            }
        }
        
        public static string MonitorExpressionOperationDialog_PrepareValue {
            get {
                return ResourceManager.GetString("MonitorExpressionOperationDialog_PrepareValue", resourceCulture);
            }
        }
        
        public static string MonitorExpressionOperationDialog_RemovePrepareValue {
            get {
                return ResourceManager.GetString("MonitorExpressionOperationDialog_RemovePrepareValue", resourceCulture);
            }
        }
        
        public static string MonitorExpressionOperationDialog_UnforceAndRepair {
            get {
                return ResourceManager.GetString("MonitorExpressionOperationDialog_UnforceAndRepair", resourceCulture);
            }
        }
        
        public static string MonitorExpressionOperationDialog_UnforceWithoutModify {
            get {
                return ResourceManager.GetString("MonitorExpressionOperationDialog_UnforceWithoutModify", resourceCulture);
            }
        }
        
        public static string MonitorExpressionOperationDialog_WishToDo {
            get {
                return ResourceManager.GetString("MonitorExpressionOperationDialog_WishToDo", resourceCulture);
            }
        }
        
        public static string MPropGrid_Name {
            get {
                return ResourceManager.GetString("MPropGrid_Name", resourceCulture);
            }
        }
        
        public static string MPropGrid_Value {
            get {
                return ResourceManager.GetString("MPropGrid_Value", resourceCulture);
            }
        }
        
        public static string NestedCall {
            get {
                return ResourceManager.GetString("NestedCall", resourceCulture);
            }
        }
        
        public static string Net_Port_Params_Error {
            get {
                return ResourceManager.GetString("Net_Port_Params_Error", resourceCulture);
            }
        }
        
        public static string NetAdvancedSettingDialog_DownloadPackSize {
            get {
                return ResourceManager.GetString("NetAdvancedSettingDialog_DownloadPackSize", resourceCulture);
            }
        }
        
        public static string NetAdvancedSettingDialog_DownloadRetry {
            get {
                return ResourceManager.GetString("NetAdvancedSettingDialog_DownloadRetry", resourceCulture);
            }
        }
        
        public static string NetArg_ClientReceiveTimeout {
            get {
                return ResourceManager.GetString("NetArg_ClientReceiveTimeout", resourceCulture);
            }
        }
        
        public static string NetArg_ClientRequestTimeout {
            get {
                return ResourceManager.GetString("NetArg_ClientRequestTimeout", resourceCulture);
            }
        }
        
        public static string NetArg_Gateway {
            get {
                return ResourceManager.GetString("NetArg_Gateway", resourceCulture);
            }
        }
        
        public static string NetArg_LocalIP {
            get {
                return ResourceManager.GetString("NetArg_LocalIP", resourceCulture);
            }
        }
        
        public static string NetArg_LocalPort {
            get {
                return ResourceManager.GetString("NetArg_LocalPort", resourceCulture);
            }
        }
        
        public static string NetArg_MacAddress {
            get {
                return ResourceManager.GetString("NetArg_MacAddress", resourceCulture);
            }
        }
        
        public static string NetArg_MTIFrameInterval {
            get {
                return ResourceManager.GetString("NetArg_MTIFrameInterval", resourceCulture);
            }
        }
        
        public static string NetArg_MTIRetry {
            get {
                return ResourceManager.GetString("NetArg_MTIRetry", resourceCulture);
            }
        }
        
        public static string NetArg_MTIStation {
            get {
                return ResourceManager.GetString("NetArg_MTIStation", resourceCulture);
            }
        }
        
        public static string NetArg_MTITimeout {
            get {
                return ResourceManager.GetString("NetArg_MTITimeout", resourceCulture);
            }
        }
        
        public static string NetArg_ServerAutoDisconnectTimeout {
            get {
                return ResourceManager.GetString("NetArg_ServerAutoDisconnectTimeout", resourceCulture);
            }
        }
        
        public static string NetArg_ServerRequestTimeout {
            get {
                return ResourceManager.GetString("NetArg_ServerRequestTimeout", resourceCulture);
            }
        }
        
        public static string NetArg_SubNetMask {
            get {
                return ResourceManager.GetString("NetArg_SubNetMask", resourceCulture);
            }
        }
        
        public static string NetArg_TCPClient {
            get {
                return ResourceManager.GetString("NetArg_TCPClient", resourceCulture);
            }
        }
        
        public static string NetArg_TCPServer {
            get {
                return ResourceManager.GetString("NetArg_TCPServer", resourceCulture);
            }
        }
        
        public static string NetArg_UDPClient {
            get {
                return ResourceManager.GetString("NetArg_UDPClient", resourceCulture);
            }
        }
        
        public static string NetArg_UDPServer {
            get {
                return ResourceManager.GetString("NetArg_UDPServer", resourceCulture);
            }
        }
        
        public static string NetArg_WorkMode {
            get {
                return ResourceManager.GetString("NetArg_WorkMode", resourceCulture);
            }
        }
        
        public static string NetSettingDialog_RemoteDownload {
            get {
                return ResourceManager.GetString("NetSettingDialog_RemoteDownload", resourceCulture);
            }
        }
        
        public static string NetSettingDialog_Station {
            get {
                return ResourceManager.GetString("NetSettingDialog_Station", resourceCulture);
            }
        }
        
        public static string Network {
            get {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }
        
        public static string NetworkComment {
            get {
                return ResourceManager.GetString("NetworkComment", resourceCulture);
            }
        }
        
        public static string NewDialog_BaseSetting {
            get {
                return ResourceManager.GetString("NewDialog_BaseSetting", resourceCulture);
            }
        }
        
        public static string NewDialog_CodeSys {
            get {
                return ResourceManager.GetString("NewDialog_CodeSys", resourceCulture);
            }
        }
        
        public static string NewDialog_Fbd {
            get {
                return ResourceManager.GetString("NewDialog_Fbd", resourceCulture);
            }
        }
        
        public static string NewDialog_FilePath {
            get {
                return ResourceManager.GetString("NewDialog_FilePath", resourceCulture);
            }
        }
        
        public static string NewDialog_FileSetting {
            get {
                return ResourceManager.GetString("NewDialog_FileSetting", resourceCulture);
            }
        }
        
        public static string NewDialog_Lad {
            get {
                return ResourceManager.GetString("NewDialog_Lad", resourceCulture);
            }
        }
        
        public static string NewDialog_Password {
            get {
                return ResourceManager.GetString("NewDialog_Password", resourceCulture);
            }
        }
        
        public static string NewDialog_PasswordRetry {
            get {
                return ResourceManager.GetString("NewDialog_PasswordRetry", resourceCulture);
            }
        }
        
        public static string NewDialog_PLCDevice {
            get {
                return ResourceManager.GetString("NewDialog_PLCDevice", resourceCulture);
            }
        }
        
        public static string NewDialog_PLCSeries {
            get {
                return ResourceManager.GetString("NewDialog_PLCSeries", resourceCulture);
            }
        }
        
        public static string NewDialog_ProgramType {
            get {
                return ResourceManager.GetString("NewDialog_ProgramType", resourceCulture);
            }
        }
    }
}
