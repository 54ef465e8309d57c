namespace Draverio.Common.Properties {
    public partial class Resources {

        public static string MC_Message_Can_Not_Be_Written {
            get {
                return ResourceManager.GetString("MC_Message_Can_Not_Be_Written", resourceCulture);
            }
        }
        
        public static string MC_Message_Can_Not_CALL {
            get {
                return ResourceManager.GetString("MC_Message_Can_Not_CALL", resourceCulture);
            }
        }
        
        public static string MC_Message_CannotTailAdd {
            get {
                return ResourceManager.GetString("MC_Message_CannotTailAdd", resourceCulture);
            }
        }
        
        public static string MC_Message_CFunc_Not_Found {
            get {
                return ResourceManager.GetString("MC_Message_CFunc_Not_Found", resourceCulture);
            }
        }
        
        public static string MC_Message_Changed {
            get {
                return ResourceManager.GetString("MC_Message_Changed", resourceCulture);
            }
        }
        
        public static string MC_Message_ClickHereToUpdate {
            get {
                return ResourceManager.GetString("MC_Message_ClickHereToUpdate", resourceCulture);
            }
        }
        
        public static string MC_Message_Confirm_Save {
            get {
                return ResourceManager.GetString("MC_Message_Confirm_Save", resourceCulture);
            }
        }
        
        public static string MC_Message_Converter_Error {
            get {
                return ResourceManager.GetString("MC_Message_Converter_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_Default {
            get {
                return ResourceManager.GetString("MC_Message_Default", resourceCulture);
            }
        }
        
        public static string MC_Message_Delete {
            get {
                return ResourceManager.GetString("MC_Message_Delete", resourceCulture);
            }
        }
        
        public static string MC_Message_DownloadPasswordNotEnsurance {
            get {
                return ResourceManager.GetString("MC_Message_DownloadPasswordNotEnsurance", resourceCulture);
            }
        }
        
        public static string MC_Message_DXF_HasBeenImported {
            get {
                return ResourceManager.GetString("MC_Message_DXF_HasBeenImported", resourceCulture);
            }
        }
        
        public static string MC_Message_Element_Has_Added {
            get {
                return ResourceManager.GetString("MC_Message_Element_Has_Added", resourceCulture);
            }
        }
        
        public static string MC_Message_EmptyError {
            get {
                return ResourceManager.GetString("MC_Message_EmptyError", resourceCulture);
            }
        }
        
        public static string MC_Message_ExpansionModuleTypeUnmatched {
            get {
                return ResourceManager.GetString("MC_Message_ExpansionModuleTypeUnmatched", resourceCulture);
            }
        }
        
        public static string MC_Message_ExpansionNumberUnmatched {
            get {
                return ResourceManager.GetString("MC_Message_ExpansionNumberUnmatched", resourceCulture);
            }
        }
        
        public static string MC_Message_File_Exist {
            get {
                return ResourceManager.GetString("MC_Message_File_Exist", resourceCulture);
            }
        }
        
        public static string MC_Message_File_Moved {
            get {
                return ResourceManager.GetString("MC_Message_File_Moved", resourceCulture);
            }
        }
        
        public static string MC_Message_File_Name {
            get {
                return ResourceManager.GetString("MC_Message_File_Name", resourceCulture);
            }
        }
        
        public static string MC_Message_File_Requried {
            get {
                return ResourceManager.GetString("MC_Message_File_Requried", resourceCulture);
            }
        }
        
        public static string MC_Message_Fold_File_Exist {
            get {
                return ResourceManager.GetString("MC_Message_Fold_File_Exist", resourceCulture);
            }
        }
        
        public static string MC_Message_FOR {
            get {
                return ResourceManager.GetString("MC_Message_FOR", resourceCulture);
            }
        }
        
        public static string MC_Message_FOR_Not_Found {
            get {
                return ResourceManager.GetString("MC_Message_FOR_Not_Found", resourceCulture);
            }
        }
        
        public static string MC_Message_Func_Name_Required {
            get {
                return ResourceManager.GetString("MC_Message_Func_Name_Required", resourceCulture);
            }
        }
        
        public static string MC_Message_Func_Not_Found {
            get {
                return ResourceManager.GetString("MC_Message_Func_Not_Found", resourceCulture);
            }
        }
        
        public static string MC_Message_Func_Params_Num_Error {
            get {
                return ResourceManager.GetString("MC_Message_Func_Params_Num_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_Funcblock_Exist {
            get {
                return ResourceManager.GetString("MC_Message_Funcblock_Exist", resourceCulture);
            }
        }
        
        public static string MC_Message_FusionError {
            get {
                return ResourceManager.GetString("MC_Message_FusionError", resourceCulture);
            }
        }
        
        public static string MC_Message_Has_Been_Used {
            get {
                return ResourceManager.GetString("MC_Message_Has_Been_Used", resourceCulture);
            }
        }
        
        public static string MC_Message_illegal_Char {
            get {
                return ResourceManager.GetString("MC_Message_illegal_Char", resourceCulture);
            }
        }
        
        public static string MC_Message_Input_Empty {
            get {
                return ResourceManager.GetString("MC_Message_Input_Empty", resourceCulture);
            }
        }
        
        public static string MC_Message_Input_Params_Num_Error {
            get {
                return ResourceManager.GetString("MC_Message_Input_Params_Num_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_InstAddInvalid {
            get {
                return ResourceManager.GetString("MC_Message_InstAddInvalid", resourceCulture);
            }
        }
        
        public static string MC_Message_Instruction_Not_Exist {
            get {
                return ResourceManager.GetString("MC_Message_Instruction_Not_Exist", resourceCulture);
            }
        }
        
        public static string MC_Message_Interrupt_1 {
            get {
                return ResourceManager.GetString("MC_Message_Interrupt_1", resourceCulture);
            }
        }
        
        public static string MC_Message_Interrupt_2 {
            get {
                return ResourceManager.GetString("MC_Message_Interrupt_2", resourceCulture);
            }
        }
        
        public static string MC_Message_Interrupt_3 {
            get {
                return ResourceManager.GetString("MC_Message_Interrupt_3", resourceCulture);
            }
        }
        
        public static string MC_Message_Interrupt_4 {
            get {
                return ResourceManager.GetString("MC_Message_Interrupt_4", resourceCulture);
            }
        }
        
        public static string MC_Message_Interrupt_5 {
            get {
                return ResourceManager.GetString("MC_Message_Interrupt_5", resourceCulture);
            }
        }
        
        public static string MC_Message_Intra_Coil_Error {
            get {
                return ResourceManager.GetString("MC_Message_Intra_Coil_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_Intra_Error {
            get {
                return ResourceManager.GetString("MC_Message_Intra_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_Invalid_Function_Name {
            get {
                return ResourceManager.GetString("MC_Message_Invalid_Function_Name", resourceCulture);
            }
        }
        
        public static string MC_Message_Is_Override {
            get {
                return ResourceManager.GetString("MC_Message_Is_Override", resourceCulture);
            }
        }
        
        public static string MC_Message_Jump_Not_Found {
            get {
                return ResourceManager.GetString("MC_Message_Jump_Not_Found", resourceCulture);
            }
        }
        
        public static string MC_Message_Lang {
            get {
                return ResourceManager.GetString("MC_Message_Lang", resourceCulture);
            }
        }
        
        public static string MC_Message_LaterVersion {
            get {
                return ResourceManager.GetString("MC_Message_LaterVersion", resourceCulture);
            }
        }
        
        public static string MC_Message_LBL {
            get {
                return ResourceManager.GetString("MC_Message_LBL", resourceCulture);
            }
        }
        
        public static string MC_Message_LBL_Error {
            get {
                return ResourceManager.GetString("MC_Message_LBL_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_LBL_Warning {
            get {
                return ResourceManager.GetString("MC_Message_LBL_Warning", resourceCulture);
            }
        }
        
        public static string MC_Message_LocalBit_Multiply {
            get {
                return ResourceManager.GetString("MC_Message_LocalBit_Multiply", resourceCulture);
            }
        }
        
        public static string MC_Message_LowerVersion {
            get {
                return ResourceManager.GetString("MC_Message_LowerVersion", resourceCulture);
            }
        }
        
        public static string MC_Message_LowerVersion_NoInfluence {
            get {
                return ResourceManager.GetString("MC_Message_LowerVersion_NoInfluence", resourceCulture);
            }
        }
        
        public static string MC_Message_MainDiagramIsEmpty {
            get {
                return ResourceManager.GetString("MC_Message_MainDiagramIsEmpty", resourceCulture);
            }
        }
        
        public static string MC_Message_Masked {
            get {
                return ResourceManager.GetString("MC_Message_Masked", resourceCulture);
            }
        }
        
        public static string MC_Message_Missing_Parameters {
            get {
                return ResourceManager.GetString("MC_Message_Missing_Parameters", resourceCulture);
            }
        }
        
        public static string MC_Message_Modbus_Name_Requied {
            get {
                return ResourceManager.GetString("MC_Message_Modbus_Name_Requied", resourceCulture);
            }
        }
        
        public static string MC_Message_Modbus_Table {
            get {
                return ResourceManager.GetString("MC_Message_Modbus_Table", resourceCulture);
            }
        }
        
        public static string MC_Message_Modbus_Table_Error {
            get {
                return ResourceManager.GetString("MC_Message_Modbus_Table_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_MonitorPasswordNotEnsurance {
            get {
                return ResourceManager.GetString("MC_Message_MonitorPasswordNotEnsurance", resourceCulture);
            }
        }
        
        public static string MC_Message_Multi_Coil {
            get {
                return ResourceManager.GetString("MC_Message_Multi_Coil", resourceCulture);
            }
        }
        
        public static string MC_Message_Name_Format_illegal {
            get {
                return ResourceManager.GetString("MC_Message_Name_Format_illegal", resourceCulture);
            }
        }
        
        public static string MC_Message_Name_Needed {
            get {
                return ResourceManager.GetString("MC_Message_Name_Needed", resourceCulture);
            }
        }
        
        public static string MC_Message_Network_Range_Error {
            get {
                return ResourceManager.GetString("MC_Message_Network_Range_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_NEXT {
            get {
                return ResourceManager.GetString("MC_Message_NEXT", resourceCulture);
            }
        }
        
        public static string MC_Message_NEXT_Not_Found {
            get {
                return ResourceManager.GetString("MC_Message_NEXT_Not_Found", resourceCulture);
            }
        }
        
        public static string MC_Message_Not_DexNumber {
            get {
                return ResourceManager.GetString("MC_Message_Not_DexNumber", resourceCulture);
            }
        }
        
        public static string MC_Message_Number_Error {
            get {
                return ResourceManager.GetString("MC_Message_Number_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_OpenError {
            get {
                return ResourceManager.GetString("MC_Message_OpenError", resourceCulture);
            }
        }
        
        public static string MC_Message_OutOfXRange {
            get {
                return ResourceManager.GetString("MC_Message_OutOfXRange", resourceCulture);
            }
        }
        
        public static string MC_Message_OutOfYRange {
            get {
                return ResourceManager.GetString("MC_Message_OutOfYRange", resourceCulture);
            }
        }
        
        public static string MC_Message_Over_Max_Len {
            get {
                return ResourceManager.GetString("MC_Message_Over_Max_Len", resourceCulture);
            }
        }
        
        public static string MC_Message_Path {
            get {
                return ResourceManager.GetString("MC_Message_Path", resourceCulture);
            }
        }
        
        public static string MC_Message_PLSBlock_Not_Found {
            get {
                return ResourceManager.GetString("MC_Message_PLSBlock_Not_Found", resourceCulture);
            }
        }
        
        public static string MC_Message_Project_Error {
            get {
                return ResourceManager.GetString("MC_Message_Project_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_Project_Loaded {
            get {
                return ResourceManager.GetString("MC_Message_Project_Loaded", resourceCulture);
            }
        }
        
        public static string MC_Message_ProjectPasswordNotEnsurance {
            get {
                return ResourceManager.GetString("MC_Message_ProjectPasswordNotEnsurance", resourceCulture);
            }
        }
        
        public static string MC_Message_Renamed_Error {
            get {
                return ResourceManager.GetString("MC_Message_Renamed_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_RouteInstLeft {
            get {
                return ResourceManager.GetString("MC_Message_RouteInstLeft", resourceCulture);
            }
        }
        
        public static string MC_Message_ShortError {
            get {
                return ResourceManager.GetString("MC_Message_ShortError", resourceCulture);
            }
        }
        
        public static string MC_Message_ST {
            get {
                return ResourceManager.GetString("MC_Message_ST", resourceCulture);
            }
        }
        
        public static string MC_Message_Stack {
            get {
                return ResourceManager.GetString("MC_Message_Stack", resourceCulture);
            }
        }
        
        public static string MC_Message_STL {
            get {
                return ResourceManager.GetString("MC_Message_STL", resourceCulture);
            }
        }
        
        public static string MC_Message_STL_NotMatch {
            get {
                return ResourceManager.GetString("MC_Message_STL_NotMatch", resourceCulture);
            }
        }
        
        public static string MC_Message_STL_OnlyOne {
            get {
                return ResourceManager.GetString("MC_Message_STL_OnlyOne", resourceCulture);
            }
        }
        
        public static string MC_Message_STL_Over {
            get {
                return ResourceManager.GetString("MC_Message_STL_Over", resourceCulture);
            }
        }
        
        public static string MC_Message_STLE {
            get {
                return ResourceManager.GetString("MC_Message_STLE", resourceCulture);
            }
        }
        
        public static string MC_Message_STLE_OnlyOne {
            get {
                return ResourceManager.GetString("MC_Message_STLE_OnlyOne", resourceCulture);
            }
        }
        
        public static string MC_Message_STLE_Over {
            get {
                return ResourceManager.GetString("MC_Message_STLE_Over", resourceCulture);
            }
        }
        
        public static string MC_Message_Subroutine_Exist {
            get {
                return ResourceManager.GetString("MC_Message_Subroutine_Exist", resourceCulture);
            }
        }
        
        public static string MC_Message_Subroutine_Name_Required {
            get {
                return ResourceManager.GetString("MC_Message_Subroutine_Name_Required", resourceCulture);
            }
        }
        
        public static string MC_Message_SubRoutine_Not_Found {
            get {
                return ResourceManager.GetString("MC_Message_SubRoutine_Not_Found", resourceCulture);
            }
        }
        
        public static string MC_Message_Table_Exist {
            get {
                return ResourceManager.GetString("MC_Message_Table_Exist", resourceCulture);
            }
        }
        
        public static string MC_Message_Table_Name_Exist {
            get {
                return ResourceManager.GetString("MC_Message_Table_Name_Exist", resourceCulture);
            }
        }
        
        public static string MC_Message_Text {
            get {
                return ResourceManager.GetString("MC_Message_Text", resourceCulture);
            }
        }
        
        public static string MC_Message_Tooltip {
            get {
                return ResourceManager.GetString("MC_Message_Tooltip", resourceCulture);
            }
        }
        
        public static string MC_Message_UnknownError {
            get {
                return ResourceManager.GetString("MC_Message_UnknownError", resourceCulture);
            }
        }
        
        public static string MC_Message_UploadPasswordNotEnsurance {
            get {
                return ResourceManager.GetString("MC_Message_UploadPasswordNotEnsurance", resourceCulture);
            }
        }
        
        public static string MC_Message_Used_Error {
            get {
                return ResourceManager.GetString("MC_Message_Used_Error", resourceCulture);
            }
        }
        
        public static string MC_Message_Word_Requried {
            get {
                return ResourceManager.GetString("MC_Message_Word_Requried", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_BranchNoChildren {
            get {
                return ResourceManager.GetString("MC_MessageBox_BranchNoChildren", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_Communication_Failed {
            get {
                return ResourceManager.GetString("MC_MessageBox_Communication_Failed", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_Communication_Success {
            get {
                return ResourceManager.GetString("MC_MessageBox_Communication_Success", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_Download_Successd {
            get {
                return ResourceManager.GetString("MC_MessageBox_Download_Successd", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_MergeNoChildren {
            get {
                return ResourceManager.GetString("MC_MessageBox_MergeNoChildren", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_NetworkLimit {
            get {
                return ResourceManager.GetString("MC_MessageBox_NetworkLimit", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_RowLimit {
            get {
                return ResourceManager.GetString("MC_MessageBox_RowLimit", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_SelectRoutineGenerateSource {
            get {
                return ResourceManager.GetString("MC_MessageBox_SelectRoutineGenerateSource", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_SFCCheckResult {
            get {
                return ResourceManager.GetString("MC_MessageBox_SFCCheckResult", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_SFCCheckSuccessful {
            get {
                return ResourceManager.GetString("MC_MessageBox_SFCCheckSuccessful", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_SFCColumnOverflow {
            get {
                return ResourceManager.GetString("MC_MessageBox_SFCColumnOverflow", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_SFCCompileSuccessful {
            get {
                return ResourceManager.GetString("MC_MessageBox_SFCCompileSuccessful", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_SFCIncreasedOrder {
            get {
                return ResourceManager.GetString("MC_MessageBox_SFCIncreasedOrder", resourceCulture);
            }
        }
        
        public static string MC_MessageBox_Upload_Successd {
            get {
                return ResourceManager.GetString("MC_MessageBox_Upload_Successd", resourceCulture);
            }
        }
        
        public static string MC_MilliSecond {
            get {
                return ResourceManager.GetString("MC_MilliSecond", resourceCulture);
            }
        }
        
        public static string MC_Min_Following_Error {
            get {
                return ResourceManager.GetString("MC_Min_Following_Error", resourceCulture);
            }
        }
        
        public static string MC_Minimize {
            get {
                return ResourceManager.GetString("MC_Minimize", resourceCulture);
            }
        }
        
        public static string MC_Minute {
            get {
                return ResourceManager.GetString("MC_Minute", resourceCulture);
            }
        }
        
        public static string MC_MIO_Access_ECAT {
            get {
                return ResourceManager.GetString("MC_MIO_Access_ECAT", resourceCulture);
            }
        }
        
        public static string MC_MIO_Access_PDI {
            get {
                return ResourceManager.GetString("MC_MIO_Access_PDI", resourceCulture);
            }
        }
        
        public static string MC_Mirror {
            get {
                return ResourceManager.GetString("MC_Mirror", resourceCulture);
            }
        }
        
        public static string MC_Modal_Conflict {
            get {
                return ResourceManager.GetString("MC_Modal_Conflict", resourceCulture);
            }
        }
        
        public static string MC_ModBus_Changed {
            get {
                return ResourceManager.GetString("MC_ModBus_Changed", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Create_New_Table {
            get {
                return ResourceManager.GetString("MC_Modbus_Create_New_Table", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Current_Row_Bottom {
            get {
                return ResourceManager.GetString("MC_Modbus_Current_Row_Bottom", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Current_Row_Down {
            get {
                return ResourceManager.GetString("MC_Modbus_Current_Row_Down", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Current_Row_Top {
            get {
                return ResourceManager.GetString("MC_Modbus_Current_Row_Top", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Current_Row_Up {
            get {
                return ResourceManager.GetString("MC_Modbus_Current_Row_Up", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Current_Table_Bottom {
            get {
                return ResourceManager.GetString("MC_Modbus_Current_Table_Bottom", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Current_Table_Down {
            get {
                return ResourceManager.GetString("MC_Modbus_Current_Table_Down", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Current_Table_Top {
            get {
                return ResourceManager.GetString("MC_Modbus_Current_Table_Top", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Current_Table_Up {
            get {
                return ResourceManager.GetString("MC_Modbus_Current_Table_Up", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Delete_Table {
            get {
                return ResourceManager.GetString("MC_Modbus_Delete_Table", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Device {
            get {
                return ResourceManager.GetString("MC_Modbus_Device", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Function_Code {
            get {
                return ResourceManager.GetString("MC_Modbus_Function_Code", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Item_ID {
            get {
                return ResourceManager.GetString("MC_Modbus_Item_ID", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Master_Register {
            get {
                return ResourceManager.GetString("MC_Modbus_Master_Register", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Master_Station {
            get {
                return ResourceManager.GetString("MC_Modbus_Master_Station", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Master_Station_Config {
            get {
                return ResourceManager.GetString("MC_Modbus_Master_Station_Config", resourceCulture);
            }
        }
        
        public static string MC_Modbus_ReadCoil {
            get {
                return ResourceManager.GetString("MC_Modbus_ReadCoil", resourceCulture);
            }
        }
        
        public static string MC_Modbus_ReadDisperse {
            get {
                return ResourceManager.GetString("MC_Modbus_ReadDisperse", resourceCulture);
            }
        }
        
        public static string MC_Modbus_ReadHold {
            get {
                return ResourceManager.GetString("MC_Modbus_ReadHold", resourceCulture);
            }
        }
        
        public static string MC_Modbus_ReadInput {
            get {
                return ResourceManager.GetString("MC_Modbus_ReadInput", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Slave_Length {
            get {
                return ResourceManager.GetString("MC_Modbus_Slave_Length", resourceCulture);
            }
        }
        
        public static string MC_Modbus_Slave_Register {
            get {
                return ResourceManager.GetString("MC_Modbus_Slave_Register", resourceCulture);
            }
        }
    }
}
