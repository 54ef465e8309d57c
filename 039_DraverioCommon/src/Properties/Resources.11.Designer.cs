namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC_Frequency_Division_Factor {
            get {
                return ResourceManager.GetString("MC_Frequency_Division_Factor", resourceCulture);
            }
        }
        
        public static string MC_Front_View {
            get {
                return ResourceManager.GetString("MC_Front_View", resourceCulture);
            }
        }
        
        public static string MC_Front_View_Ac {
            get {
                return ResourceManager.GetString("MC_Front_View_Ac", resourceCulture);
            }
        }
        
        public static string MC_Full_Screen_Display {
            get {
                return ResourceManager.GetString("MC_Full_Screen_Display", resourceCulture);
            }
        }
        
        public static string MC_Func_Changed {
            get {
                return ResourceManager.GetString("MC_Func_Changed", resourceCulture);
            }
        }
        
        public static string MC_FuncBlock {
            get {
                return ResourceManager.GetString("MC_FuncBlock", resourceCulture);
            }
        }
        
        public static string MC_Funcblock_Check {
            get {
                return ResourceManager.GetString("MC_Funcblock_Check", resourceCulture);
            }
        }
        
        public static string MC_Funcblock_Checked {
            get {
                return ResourceManager.GetString("MC_Funcblock_Checked", resourceCulture);
            }
        }
        
        public static string MC_FuncBlock_Correct {
            get {
                return ResourceManager.GetString("MC_FuncBlock_Correct", resourceCulture);
            }
        }
        
        public static string MC_FuncBlock_Error {
            get {
                return ResourceManager.GetString("MC_FuncBlock_Error", resourceCulture);
            }
        }
        
        public static string MC_Funcblock_Of_Function {
            get {
                return ResourceManager.GetString("MC_Funcblock_Of_Function", resourceCulture);
            }
        }
        
        public static string MC_FuncBlockExporting {
            get {
                return ResourceManager.GetString("MC_FuncBlockExporting", resourceCulture);
            }
        }
        
        public static string MC_FuncBlockImporting {
            get {
                return ResourceManager.GetString("MC_FuncBlockImporting", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_AllFuncs {
            get {
                return ResourceManager.GetString("MC_FuncDialog_AllFuncs", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_Arguments {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Arguments", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_Author {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Author", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_CreateFunc {
            get {
                return ResourceManager.GetString("MC_FuncDialog_CreateFunc", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_CreateName {
            get {
                return ResourceManager.GetString("MC_FuncDialog_CreateName", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_Name {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Name", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_RemoveFunc {
            get {
                return ResourceManager.GetString("MC_FuncDialog_RemoveFunc", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_Type {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Type", resourceCulture);
            }
        }
        
        public static string MC_FuncDialog_Version {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Version", resourceCulture);
            }
        }
        
        public static string MC_Function {
            get {
                return ResourceManager.GetString("MC_Function", resourceCulture);
            }
        }
        
        public static string MC_Function_Block_Correct {
            get {
                return ResourceManager.GetString("MC_Function_Block_Correct", resourceCulture);
            }
        }
        
        public static string MC_Function_Selection {
            get {
                return ResourceManager.GetString("MC_Function_Selection", resourceCulture);
            }
        }
        
        public static string MC_Fuzzy_PID {
            get {
                return ResourceManager.GetString("MC_Fuzzy_PID", resourceCulture);
            }
        }
        
        public static string MC_GCode {
            get {
                return ResourceManager.GetString("MC_GCode", resourceCulture);
            }
        }
        
        public static string MC_GCode_Emulator {
            get {
                return ResourceManager.GetString("MC_GCode_Emulator", resourceCulture);
            }
        }
        
        public static string MC_GCode_File {
            get {
                return ResourceManager.GetString("MC_GCode_File", resourceCulture);
            }
        }
        
        public static string MC_GCode_File_Manager {
            get {
                return ResourceManager.GetString("MC_GCode_File_Manager", resourceCulture);
            }
        }
        
        public static string MC_GCode_Folder {
            get {
                return ResourceManager.GetString("MC_GCode_Folder", resourceCulture);
            }
        }
        
        public static string MC_GCode_Invalid {
            get {
                return ResourceManager.GetString("MC_GCode_Invalid", resourceCulture);
            }
        }
        
        public static string MC_GCode_LocalFile {
            get {
                return ResourceManager.GetString("MC_GCode_LocalFile", resourceCulture);
            }
        }
        
        public static string MC_GCode_Monitor {
            get {
                return ResourceManager.GetString("MC_GCode_Monitor", resourceCulture);
            }
        }
        
        public static string MC_GCode_Path_Editor {
            get {
                return ResourceManager.GetString("MC_GCode_Path_Editor", resourceCulture);
            }
        }
        
        public static string MC_GCode_RemoteFile {
            get {
                return ResourceManager.GetString("MC_GCode_RemoteFile", resourceCulture);
            }
        }
        
        public static string MC_GCodeError_FeedRate_Zero {
            get {
                return ResourceManager.GetString("MC_GCodeError_FeedRate_Zero", resourceCulture);
            }
        }
        
        public static string MC_GCodeError_StackOverflow {
            get {
                return ResourceManager.GetString("MC_GCodeError_StackOverflow", resourceCulture);
            }
        }
        
        public static string MC_GCodeError_Unknown {
            get {
                return ResourceManager.GetString("MC_GCodeError_Unknown", resourceCulture);
            }
        }
        
        public static string MC_General {
            get {
                return ResourceManager.GetString("MC_General", resourceCulture);
            }
        }
        
        public static string MC_General_Input {
            get {
                return ResourceManager.GetString("MC_General_Input", resourceCulture);
            }
        }
        
        public static string MC_General_Input_Data {
            get {
                return ResourceManager.GetString("MC_General_Input_Data", resourceCulture);
            }
        }
        
        public static string MC_General_Output {
            get {
                return ResourceManager.GetString("MC_General_Output", resourceCulture);
            }
        }
        
        public static string MC_General_Output_Data {
            get {
                return ResourceManager.GetString("MC_General_Output_Data", resourceCulture);
            }
        }
        
        public static string MC_Generate {
            get {
                return ResourceManager.GetString("MC_Generate", resourceCulture);
            }
        }
        
        public static string MC_Generate_U_Disk_File {
            get {
                return ResourceManager.GetString("MC_Generate_U_Disk_File", resourceCulture);
            }
        }
        
        public static string MC_Generated_Failed {
            get {
                return ResourceManager.GetString("MC_Generated_Failed", resourceCulture);
            }
        }
        
        public static string MC_Generated_Path {
            get {
                return ResourceManager.GetString("MC_Generated_Path", resourceCulture);
            }
        }
        
        public static string MC_Generating {
            get {
                return ResourceManager.GetString("MC_Generating", resourceCulture);
            }
        }
        
        public static string MC_Generating_Final {
            get {
                return ResourceManager.GetString("MC_Generating_Final", resourceCulture);
            }
        }
        
        public static string MC_Give_Up {
            get {
                return ResourceManager.GetString("MC_Give_Up", resourceCulture);
            }
        }
        
        public static string MC_GlobalVariableDeclaredLocationError {
            get {
                return ResourceManager.GetString("MC_GlobalVariableDeclaredLocationError", resourceCulture);
            }
        }
        
        public static string MC_Glyph {
            get {
                return ResourceManager.GetString("MC_Glyph", resourceCulture);
            }
        }
        
        public static string MC_Graphics_Rate {
            get {
                return ResourceManager.GetString("MC_Graphics_Rate", resourceCulture);
            }
        }
        
        public static string MC_Hand_Dedicated_IO {
            get {
                return ResourceManager.GetString("MC_Hand_Dedicated_IO", resourceCulture);
            }
        }
        
        public static string MC_HandledAddress {
            get {
                return ResourceManager.GetString("MC_HandledAddress", resourceCulture);
            }
        }
        
        public static string MC_HandleMode {
            get {
                return ResourceManager.GetString("MC_HandleMode", resourceCulture);
            }
        }
        
        public static string MC_Hardware_Config {
            get {
                return ResourceManager.GetString("MC_Hardware_Config", resourceCulture);
            }
        }
        
        public static string MC_Has_Changed {
            get {
                return ResourceManager.GetString("MC_Has_Changed", resourceCulture);
            }
        }
        
        public static string MC_Has_Configured {
            get {
                return ResourceManager.GetString("MC_Has_Configured", resourceCulture);
            }
        }
        
        public static string MC_Has_Exist_Module {
            get {
                return ResourceManager.GetString("MC_Has_Exist_Module", resourceCulture);
            }
        }
        
        public static string MC_Has_Saved {
            get {
                return ResourceManager.GetString("MC_Has_Saved", resourceCulture);
            }
        }
        
        public static string MC_HashCode_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_HashCode_Buffer_Error", resourceCulture);
            }
        }
        
        public static string MC_HCNT_SETVALUE_ERROR {
            get {
                return ResourceManager.GetString("MC_HCNT_SETVALUE_ERROR", resourceCulture);
            }
        }
        
        public static string MC_Help {
            get {
                return ResourceManager.GetString("MC_Help", resourceCulture);
            }
        }
        
        public static string MC_HereBranchError {
            get {
                return ResourceManager.GetString("MC_HereBranchError", resourceCulture);
            }
        }
        
        public static string MC_HereFusionError {
            get {
                return ResourceManager.GetString("MC_HereFusionError", resourceCulture);
            }
        }
        
        public static string MC_HereOpenError {
            get {
                return ResourceManager.GetString("MC_HereOpenError", resourceCulture);
            }
        }
        
        public static string MC_HereShortError {
            get {
                return ResourceManager.GetString("MC_HereShortError", resourceCulture);
            }
        }
        
        public static string MC_Hex {
            get {
                return ResourceManager.GetString("MC_Hex", resourceCulture);
            }
        }
        
        public static string MC_Hide_Dashed {
            get {
                return ResourceManager.GetString("MC_Hide_Dashed", resourceCulture);
            }
        }
        
        public static string MC_Hide_GCode_Graphics {
            get {
                return ResourceManager.GetString("MC_Hide_GCode_Graphics", resourceCulture);
            }
        }
        
        public static string MC_High {
            get {
                return ResourceManager.GetString("MC_High", resourceCulture);
            }
        }
        
        public static string MC_High_Speed_Pulse {
            get {
                return ResourceManager.GetString("MC_High_Speed_Pulse", resourceCulture);
            }
        }
        
        public static string MC_History_Alarm_Panel {
            get {
                return ResourceManager.GetString("MC_History_Alarm_Panel", resourceCulture);
            }
        }
        
        public static string MC_Hit_Count {
            get {
                return ResourceManager.GetString("MC_Hit_Count", resourceCulture);
            }
        }
        
        public static string MC_HMIBLOCK_Inst {
            get {
                return ResourceManager.GetString("MC_HMIBLOCK_Inst", resourceCulture);
            }
        }
        
        public static string MC_HMIDataAddress {
            get {
                return ResourceManager.GetString("MC_HMIDataAddress", resourceCulture);
            }
        }
        
        public static string MC_Home {
            get {
                return ResourceManager.GetString("MC_Home", resourceCulture);
            }
        }
        
        public static string MC_Home_Final_Speed {
            get {
                return ResourceManager.GetString("MC_Home_Final_Speed", resourceCulture);
            }
        }
        
        public static string MC_Home_Ignore_Limits {
            get {
                return ResourceManager.GetString("MC_Home_Ignore_Limits", resourceCulture);
            }
        }
        
        public static string MC_Home_Latch_Speed {
            get {
                return ResourceManager.GetString("MC_Home_Latch_Speed", resourceCulture);
            }
        }
        
        public static string MC_Home_Msg_1 {
            get {
                return ResourceManager.GetString("MC_Home_Msg_1", resourceCulture);
            }
        }
        
        public static string MC_Home_Msg_2 {
            get {
                return ResourceManager.GetString("MC_Home_Msg_2", resourceCulture);
            }
        }
        
        public static string MC_Home_Msg_3 {
            get {
                return ResourceManager.GetString("MC_Home_Msg_3", resourceCulture);
            }
        }
        
        public static string MC_Home_Offset {
            get {
                return ResourceManager.GetString("MC_Home_Offset", resourceCulture);
            }
        }
        
        public static string MC_Home_Search_Speed {
            get {
                return ResourceManager.GetString("MC_Home_Search_Speed", resourceCulture);
            }
        }
        
        public static string MC_Home_Sequence {
            get {
                return ResourceManager.GetString("MC_Home_Sequence", resourceCulture);
            }
        }
        
        public static string MC_Home_Setting {
            get {
                return ResourceManager.GetString("MC_Home_Setting", resourceCulture);
            }
        }
        
        public static string MC_Home_Use_Index {
            get {
                return ResourceManager.GetString("MC_Home_Use_Index", resourceCulture);
            }
        }
        
        public static string MC_HomeMode35 {
            get {
                return ResourceManager.GetString("MC_HomeMode35", resourceCulture);
            }
        }
        
        public static string MC_HybridLink_Error {
            get {
                return ResourceManager.GetString("MC_HybridLink_Error", resourceCulture);
            }
        }
        
        public static string MC_I_O_Devcies {
            get {
                return ResourceManager.GetString("MC_I/O_Devcies", resourceCulture);
            }
        }
        
        public static string MC_I_O_Modules {
            get {
                return ResourceManager.GetString("MC_I/O_Modules", resourceCulture);
            }
        }
        
        public static string MC_Iap_Forbid {
            get {
                return ResourceManager.GetString("MC_Iap_Forbid", resourceCulture);
            }
        }
        
        public static string MC_ID {
            get {
                return ResourceManager.GetString("MC_ID", resourceCulture);
            }
        }
        
        public static string MC_IgnoreCase {
            get {
                return ResourceManager.GetString("MC_IgnoreCase", resourceCulture);
            }
        }
        
        public static string MC_IllegalNetworkRange {
            get {
                return ResourceManager.GetString("MC_IllegalNetworkRange", resourceCulture);
            }
        }
        
        public static string MC_Image_File {
            get {
                return ResourceManager.GetString("MC_Image_File", resourceCulture);
            }
        }
        
        public static string MC_Import {
            get {
                return ResourceManager.GetString("MC_Import", resourceCulture);
            }
        }
        
        public static string MC_Import_CSV {
            get {
                return ResourceManager.GetString("MC_Import_CSV", resourceCulture);
            }
        }
        
        public static string MC_Import_EtherCAT_Device {
            get {
                return ResourceManager.GetString("MC_Import_EtherCAT_Device", resourceCulture);
            }
        }
        
        public static string MC_Import_Failed {
            get {
                return ResourceManager.GetString("MC_Import_Failed", resourceCulture);
            }
        }
        
        public static string MC_Import_Image {
            get {
                return ResourceManager.GetString("MC_Import_Image", resourceCulture);
            }
        }
        
        public static string MC_Import_Slave {
            get {
                return ResourceManager.GetString("MC_Import_Slave", resourceCulture);
            }
        }
        
        public static string MC_Import_Text {
            get {
                return ResourceManager.GetString("MC_Import_Text", resourceCulture);
            }
        }
        
        public static string MC_Important {
            get {
                return ResourceManager.GetString("MC_Important", resourceCulture);
            }
        }
        
        public static string MC_ImportFolder {
            get {
                return ResourceManager.GetString("MC_ImportFolder", resourceCulture);
            }
        }
        
        public static string MC_IN_ACC_SLOW_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_ACC_SLOW_ERROR", resourceCulture);
            }
        }
        
        public static string MC_IN_BEYOND_LIMT {
            get {
                return ResourceManager.GetString("MC_IN_BEYOND_LIMT", resourceCulture);
            }
        }
        
        public static string MC_IN_BOWERR_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_BOWERR_ERROR", resourceCulture);
            }
        }
        
        public static string MC_IN_DATA_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_DATA_ERROR", resourceCulture);
            }
        }
        
        public static string MC_In_Edit_Mode {
            get {
                return ResourceManager.GetString("MC_In_Edit_Mode", resourceCulture);
            }
        }
        
        public static string MC_IN_ELEMENT_TYPE_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_ELEMENT_TYPE_ERROR", resourceCulture);
            }
        }
        
        public static string MC_IN_OVER_MAXFREQ {
            get {
                return ResourceManager.GetString("MC_IN_OVER_MAXFREQ", resourceCulture);
            }
        }
        
        public static string MC_IN_POSITION_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_POSITION_ERROR", resourceCulture);
            }
        }
        
        public static string MC_IN_RADIUS_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_RADIUS_ERROR", resourceCulture);
            }
        }
        
        public static string MC_IN_SPEED_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_SPEED_ERROR", resourceCulture);
            }
        }
        
        public static string MC_Incr_Pos {
            get {
                return ResourceManager.GetString("MC_Incr_Pos", resourceCulture);
            }
        }
        
        public static string MC_Increment_Mode {
            get {
                return ResourceManager.GetString("MC_Increment_Mode", resourceCulture);
            }
        }
        
        public static string MC_Index {
            get {
                return ResourceManager.GetString("MC_Index", resourceCulture);
            }
        }
        
        public static string MC_Information {
            get {
                return ResourceManager.GetString("MC_Information", resourceCulture);
            }
        }
        
        public static string MC_Initialize {
            get {
                return ResourceManager.GetString("MC_Initialize", resourceCulture);
            }
        }
        
        public static string MC_Initialize_Data {
            get {
                return ResourceManager.GetString("MC_Initialize_Data", resourceCulture);
            }
        }
        
        public static string MC_Input {
            get {
                return ResourceManager.GetString("MC_Input", resourceCulture);
            }
        }
        
        public static string MC_Input_Coordinate {
            get {
                return ResourceManager.GetString("MC_Input_Coordinate", resourceCulture);
            }
        }
        
        public static string MC_Input_Empty {
            get {
                return ResourceManager.GetString("MC_Input_Empty", resourceCulture);
            }
        }
        
        public static string MC_Input_Mode {
            get {
                return ResourceManager.GetString("MC_Input_Mode", resourceCulture);
            }
        }
        
        public static string MC_Input_Port {
            get {
                return ResourceManager.GetString("MC_Input_Port", resourceCulture);
            }
        }
        
        public static string MC_Input_Select {
            get {
                return ResourceManager.GetString("MC_Input_Select", resourceCulture);
            }
        }
        
        public static string MC_Input_Status {
            get {
                return ResourceManager.GetString("MC_Input_Status", resourceCulture);
            }
        }
        
        public static string MC_Input_Value_illegal {
            get {
                return ResourceManager.GetString("MC_Input_Value_illegal", resourceCulture);
            }
        }
        
        public static string MC_Inscribed_Cicle {
            get {
                return ResourceManager.GetString("MC_Inscribed_Cicle", resourceCulture);
            }
        }
        
        public static string MC_Insert {
            get {
                return ResourceManager.GetString("MC_Insert", resourceCulture);
            }
        }
        
        public static string MC_Insert_Breakpoint {
            get {
                return ResourceManager.GetString("MC_Insert_Breakpoint", resourceCulture);
            }
        }
        
        public static string MC_Insert_Row {
            get {
                return ResourceManager.GetString("MC_Insert_Row", resourceCulture);
            }
        }
        
        public static string MC_Inst_Auxiliar {
            get {
                return ResourceManager.GetString("MC_Inst_Auxiliar", resourceCulture);
            }
        }
        
        public static string MC_Inst_Bit {
            get {
                return ResourceManager.GetString("MC_Inst_Bit", resourceCulture);
            }
        }
        
        public static string MC_Inst_CAM {
            get {
                return ResourceManager.GetString("MC_Inst_CAM", resourceCulture);
            }
        }
        
        public static string MC_Inst_Communication {
            get {
                return ResourceManager.GetString("MC_Inst_Communication", resourceCulture);
            }
        }
        
        public static string MC_Inst_Compare {
            get {
                return ResourceManager.GetString("MC_Inst_Compare", resourceCulture);
            }
        }
        
        public static string MC_Inst_Convert {
            get {
                return ResourceManager.GetString("MC_Inst_Convert", resourceCulture);
            }
        }
        
        public static string MC_Inst_Counter {
            get {
                return ResourceManager.GetString("MC_Inst_Counter", resourceCulture);
            }
        }
        
        public static string MC_Inst_EHCNT {
            get {
                return ResourceManager.GetString("MC_Inst_EHCNT", resourceCulture);
            }
        }
        
        public static string MC_Inst_FloatCalculation {
            get {
                return ResourceManager.GetString("MC_Inst_FloatCalculation", resourceCulture);
            }
        }
        
        public static string MC_Inst_HighCount {
            get {
                return ResourceManager.GetString("MC_Inst_HighCount", resourceCulture);
            }
        }
        
        public static string MC_Inst_IntegerCalculation {
            get {
                return ResourceManager.GetString("MC_Inst_IntegerCalculation", resourceCulture);
            }
        }
        
        public static string MC_Inst_Interrupt {
            get {
                return ResourceManager.GetString("MC_Inst_Interrupt", resourceCulture);
            }
        }
        
        public static string MC_Inst_LogicOperation {
            get {
                return ResourceManager.GetString("MC_Inst_LogicOperation", resourceCulture);
            }
        }
        
        public static string MC_Inst_MC {
            get {
                return ResourceManager.GetString("MC_Inst_MC", resourceCulture);
            }
        }
        
        public static string MC_Inst_Move {
            get {
                return ResourceManager.GetString("MC_Inst_Move", resourceCulture);
            }
        }
        
        public static string MC_Inst_PID {
            get {
                return ResourceManager.GetString("MC_Inst_PID", resourceCulture);
            }
        }
        
        public static string MC_Inst_ProgramControl {
            get {
                return ResourceManager.GetString("MC_Inst_ProgramControl", resourceCulture);
            }
        }
        
        public static string MC_Inst_Pulse {
            get {
                return ResourceManager.GetString("MC_Inst_Pulse", resourceCulture);
            }
        }
        
        public static string MC_Inst_RealTime {
            get {
                return ResourceManager.GetString("MC_Inst_RealTime", resourceCulture);
            }
        }
        
        public static string MC_Inst_Select {
            get {
                return ResourceManager.GetString("MC_Inst_Select", resourceCulture);
            }
        }
        
        public static string MC_Inst_Shift {
            get {
                return ResourceManager.GetString("MC_Inst_Shift", resourceCulture);
            }
        }
        
        public static string MC_Inst_Timer {
            get {
                return ResourceManager.GetString("MC_Inst_Timer", resourceCulture);
            }
        }
        
        public static string MC_InstError_ANDB {
            get {
                return ResourceManager.GetString("MC_InstError_ANDB", resourceCulture);
            }
        }
        
        public static string MC_InstError_EmptyLine {
            get {
                return ResourceManager.GetString("MC_InstError_EmptyLine", resourceCulture);
            }
        }
        
        public static string MC_InstError_InvalidInst {
            get {
                return ResourceManager.GetString("MC_InstError_InvalidInst", resourceCulture);
            }
        }
        
        public static string MC_InstError_InvalidTail {
            get {
                return ResourceManager.GetString("MC_InstError_InvalidTail", resourceCulture);
            }
        }
        
        public static string MC_InstError_LDInvalid {
            get {
                return ResourceManager.GetString("MC_InstError_LDInvalid", resourceCulture);
            }
        }
        
        public static string MC_InstError_MPPEmpty {
            get {
                return ResourceManager.GetString("MC_InstError_MPPEmpty", resourceCulture);
            }
        }
        
        public static string MC_InstError_MPSNotPop {
            get {
                return ResourceManager.GetString("MC_InstError_MPSNotPop", resourceCulture);
            }
        }
        
        public static string MC_InstError_MRDNotPop {
            get {
                return ResourceManager.GetString("MC_InstError_MRDNotPop", resourceCulture);
            }
        }
        
        public static string MC_InstError_ORB {
            get {
                return ResourceManager.GetString("MC_InstError_ORB", resourceCulture);
            }
        }
        
        public static string MC_InstError_ORBRight {
            get {
                return ResourceManager.GetString("MC_InstError_ORBRight", resourceCulture);
            }
        }
        
        public static string MC_InstError_ORRight {
            get {
                return ResourceManager.GetString("MC_InstError_ORRight", resourceCulture);
            }
        }
        
        public static string MC_InstError_OUTNotCond {
            get {
                return ResourceManager.GetString("MC_InstError_OUTNotCond", resourceCulture);
            }
        }
        
        public static string MC_InstError_POPInvalid {
            get {
                return ResourceManager.GetString("MC_InstError_POPInvalid", resourceCulture);
            }
        }
        
        public static string MC_InstError_POPMustBe {
            get {
                return ResourceManager.GetString("MC_InstError_POPMustBe", resourceCulture);
            }
        }
        
        public static string MC_InstError_PSHCond {
            get {
                return ResourceManager.GetString("MC_InstError_PSHCond", resourceCulture);
            }
        }
        
        public static string MC_Instruction {
            get {
                return ResourceManager.GetString("MC_Instruction", resourceCulture);
            }
        }
        
        public static string MC_Instruction_Input {
            get {
                return ResourceManager.GetString("MC_Instruction_Input", resourceCulture);
            }
        }
        
        public static string MC_Integer_Exceed {
            get {
                return ResourceManager.GetString("MC_Integer_Exceed", resourceCulture);
            }
        }
        
        public static string MC_Integer_To_BCD_Code {
            get {
                return ResourceManager.GetString("MC_Integer_To_BCD_Code", resourceCulture);
            }
        }
        
        public static string MC_Integration_Time {
            get {
                return ResourceManager.GetString("MC_Integration_Time", resourceCulture);
            }
        }
        
        public static string MC_Interrupt_Condition {
            get {
                return ResourceManager.GetString("MC_Interrupt_Condition", resourceCulture);
            }
        }
        
        public static string MC_Intra_Address {
            get {
                return ResourceManager.GetString("MC_Intra_Address", resourceCulture);
            }
        }
        
        public static string MC_Intra_Cross {
            get {
                return ResourceManager.GetString("MC_Intra_Cross", resourceCulture);
            }
        }
        
        public static string MC_Intra_Empty {
            get {
                return ResourceManager.GetString("MC_Intra_Empty", resourceCulture);
            }
        }
        
        public static string MC_Invalid_Chars {
            get {
                return ResourceManager.GetString("MC_Invalid_Chars", resourceCulture);
            }
        }
        
        public static string MC_Invalid_Funcblock_Name {
            get {
                return ResourceManager.GetString("MC_Invalid_Funcblock_Name", resourceCulture);
            }
        }
        
        public static string MC_Invalid_Input {
            get {
                return ResourceManager.GetString("MC_Invalid_Input", resourceCulture);
            }
        }
        
        public static string MC_InvalidVariableName {
            get {
                return ResourceManager.GetString("MC_InvalidVariableName", resourceCulture);
            }
        }
        
        public static string MC_IO_Mapping {
            get {
                return ResourceManager.GetString("MC_IO_Mapping", resourceCulture);
            }
        }
        
        public static string MC_IO_Module {
            get {
                return ResourceManager.GetString("MC_IO_Module", resourceCulture);
            }
        }
        
        public static string MC_IO_Module_List {
            get {
                return ResourceManager.GetString("MC_IO_Module_List", resourceCulture);
            }
        }
        
        public static string MC_IP_Address {
            get {
                return ResourceManager.GetString("MC_IP_Address", resourceCulture);
            }
        }
        
        public static string MC_IP_Address_Error {
            get {
                return ResourceManager.GetString("MC_IP_Address_Error", resourceCulture);
            }
        }
        
        public static string MC_IP_Address_Tooltip {
            get {
                return ResourceManager.GetString("MC_IP_Address_Tooltip", resourceCulture);
            }
        }
        
        public static string MC_is_illegal {
            get {
                return ResourceManager.GetString("MC_is_illegal", resourceCulture);
            }
        }
        
        public static string MC_Is_True {
            get {
                return ResourceManager.GetString("MC_Is_True", resourceCulture);
            }
        }
        
        public static string MC_IsEnable_Watchdog {
            get {
                return ResourceManager.GetString("MC_IsEnable_Watchdog", resourceCulture);
            }
        }
        
        public static string MC_Item_Rename {
            get {
                return ResourceManager.GetString("MC_Item_Rename", resourceCulture);
            }
        }
        
        public static string MC_JMP_Inst {
            get {
                return ResourceManager.GetString("MC_JMP_Inst", resourceCulture);
            }
        }
        
        public static string MC_Jog {
            get {
                return ResourceManager.GetString("MC_Jog", resourceCulture);
            }
        }
        
        public static string MC_JOG_Inst {
            get {
                return ResourceManager.GetString("MC_JOG_Inst", resourceCulture);
            }
        }
        
        public static string MC_Jog_Speed {
            get {
                return ResourceManager.GetString("MC_Jog_Speed", resourceCulture);
            }
        }
        
        public static string MC_Jog_Target {
            get {
                return ResourceManager.GetString("MC_Jog_Target", resourceCulture);
            }
        }
        
        public static string MC_Joint {
            get {
                return ResourceManager.GetString("MC_Joint", resourceCulture);
            }
        }
        
        public static string MC_Joint_0_Config {
            get {
                return ResourceManager.GetString("MC_Joint_0_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_1_Config {
            get {
                return ResourceManager.GetString("MC_Joint_1_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_2_Config {
            get {
                return ResourceManager.GetString("MC_Joint_2_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_3_Config {
            get {
                return ResourceManager.GetString("MC_Joint_3_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_4_Config {
            get {
                return ResourceManager.GetString("MC_Joint_4_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_5_Config {
            get {
                return ResourceManager.GetString("MC_Joint_5_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_6_Config {
            get {
                return ResourceManager.GetString("MC_Joint_6_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_7_Config {
            get {
                return ResourceManager.GetString("MC_Joint_7_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_8_Config {
            get {
                return ResourceManager.GetString("MC_Joint_8_Config", resourceCulture);
            }
        }
        
        public static string MC_Joint_Angle_Error {
            get {
                return ResourceManager.GetString("MC_Joint_Angle_Error", resourceCulture);
            }
        }
        
        public static string MC_Joint_Coordinate {
            get {
                return ResourceManager.GetString("MC_Joint_Coordinate", resourceCulture);
            }
        }
        
        public static string MC_Joint_Displacement_Error {
            get {
                return ResourceManager.GetString("MC_Joint_Displacement_Error", resourceCulture);
            }
        }
        
        public static string MC_Joint_Limit {
            get {
                return ResourceManager.GetString("MC_Joint_Limit", resourceCulture);
            }
        }
        
        public static string MC_Joint_Setting {
            get {
                return ResourceManager.GetString("MC_Joint_Setting", resourceCulture);
            }
        }
        
        public static string MC_Joint_Speed_Exceed {
            get {
                return ResourceManager.GetString("MC_Joint_Speed_Exceed", resourceCulture);
            }
        }
        
        public static string MC_Joint_Type {
            get {
                return ResourceManager.GetString("MC_Joint_Type", resourceCulture);
            }
        }
        
        public static string MC_Jump {
            get {
                return ResourceManager.GetString("MC_Jump", resourceCulture);
            }
        }
        
        public static string MC_Jump_Mark {
            get {
                return ResourceManager.GetString("MC_Jump_Mark", resourceCulture);
            }
        }
    }
}
