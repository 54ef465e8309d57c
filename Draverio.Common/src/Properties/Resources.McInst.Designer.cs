namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 FREQUENCY_DIVISION_FACTOR 的本地化字符串。
        /// </summary>
        public static string MC_Frequency_Division_Factor {
            get {
                return ResourceManager.GetString("MC_Frequency_Division_Factor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FRONT_VIEW 的本地化字符串。
        /// </summary>
        public static string MC_Front_View {
            get {
                return ResourceManager.GetString("MC_Front_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FRONT_VIEW_AC 的本地化字符串。
        /// </summary>
        public static string MC_Front_View_Ac {
            get {
                return ResourceManager.GetString("MC_Front_View_Ac", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FULL_SCREEN_DISPLAY 的本地化字符串。
        /// </summary>
        public static string MC_Full_Screen_Display {
            get {
                return ResourceManager.GetString("MC_Full_Screen_Display", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNC_CHANGED 的本地化字符串。
        /// </summary>
        public static string MC_Func_Changed {
            get {
                return ResourceManager.GetString("MC_Func_Changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCBLOCK 的本地化字符串。
        /// </summary>
        public static string MC_FuncBlock {
            get {
                return ResourceManager.GetString("MC_FuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCBLOCK_CHECK 的本地化字符串。
        /// </summary>
        public static string MC_Funcblock_Check {
            get {
                return ResourceManager.GetString("MC_Funcblock_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCBLOCK_CHECKED 的本地化字符串。
        /// </summary>
        public static string MC_Funcblock_Checked {
            get {
                return ResourceManager.GetString("MC_Funcblock_Checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCBLOCK_CORRECT 的本地化字符串。
        /// </summary>
        public static string MC_FuncBlock_Correct {
            get {
                return ResourceManager.GetString("MC_FuncBlock_Correct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCBLOCK_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_FuncBlock_Error {
            get {
                return ResourceManager.GetString("MC_FuncBlock_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCTIONS_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_Funcblock_Of_Function {
            get {
                return ResourceManager.GetString("MC_Funcblock_Of_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCBLOCK_OUTPUT 的本地化字符串。
        /// </summary>
        public static string MC_FuncBlockExporting {
            get {
                return ResourceManager.GetString("MC_FuncBlockExporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCBLOCK_INPUT 的本地化字符串。
        /// </summary>
        public static string MC_FuncBlockImporting {
            get {
                return ResourceManager.GetString("MC_FuncBlockImporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_ALLFUNCS 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_AllFuncs {
            get {
                return ResourceManager.GetString("MC_FuncDialog_AllFuncs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_ARGUMENTS 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_Arguments {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Arguments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_AUTHOR 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_Author {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Author", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_CREATEFUNC 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_CreateFunc {
            get {
                return ResourceManager.GetString("MC_FuncDialog_CreateFunc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_CREATENAME 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_CreateName {
            get {
                return ResourceManager.GetString("MC_FuncDialog_CreateName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_NAME 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_Name {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_REMOVEFUNC 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_RemoveFunc {
            get {
                return ResourceManager.GetString("MC_FuncDialog_RemoveFunc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_TYPE 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_Type {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCDIALOG_VERSION 的本地化字符串。
        /// </summary>
        public static string MC_FuncDialog_Version {
            get {
                return ResourceManager.GetString("MC_FuncDialog_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCTION 的本地化字符串。
        /// </summary>
        public static string MC_Function {
            get {
                return ResourceManager.GetString("MC_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCTION_BLOCK_CORRECT 的本地化字符串。
        /// </summary>
        public static string MC_Function_Block_Correct {
            get {
                return ResourceManager.GetString("MC_Function_Block_Correct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUNCTION_SELECTION 的本地化字符串。
        /// </summary>
        public static string MC_Function_Selection {
            get {
                return ResourceManager.GetString("MC_Function_Selection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FUZZY_PID 的本地化字符串。
        /// </summary>
        public static string MC_Fuzzy_PID {
            get {
                return ResourceManager.GetString("MC_Fuzzy_PID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE 的本地化字符串。
        /// </summary>
        public static string MC_GCode {
            get {
                return ResourceManager.GetString("MC_GCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_EMULATOR 的本地化字符串。
        /// </summary>
        public static string MC_GCode_Emulator {
            get {
                return ResourceManager.GetString("MC_GCode_Emulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_FILE 的本地化字符串。
        /// </summary>
        public static string MC_GCode_File {
            get {
                return ResourceManager.GetString("MC_GCode_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_FILE_MANAGER 的本地化字符串。
        /// </summary>
        public static string MC_GCode_File_Manager {
            get {
                return ResourceManager.GetString("MC_GCode_File_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_FOLDER 的本地化字符串。
        /// </summary>
        public static string MC_GCode_Folder {
            get {
                return ResourceManager.GetString("MC_GCode_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_INVALID 的本地化字符串。
        /// </summary>
        public static string MC_GCode_Invalid {
            get {
                return ResourceManager.GetString("MC_GCode_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_LOCALFILE 的本地化字符串。
        /// </summary>
        public static string MC_GCode_LocalFile {
            get {
                return ResourceManager.GetString("MC_GCode_LocalFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_MONITOR 的本地化字符串。
        /// </summary>
        public static string MC_GCode_Monitor {
            get {
                return ResourceManager.GetString("MC_GCode_Monitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_PATH_EDITOR 的本地化字符串。
        /// </summary>
        public static string MC_GCode_Path_Editor {
            get {
                return ResourceManager.GetString("MC_GCode_Path_Editor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 G_CODE_REMOTEFILE 的本地化字符串。
        /// </summary>
        public static string MC_GCode_RemoteFile {
            get {
                return ResourceManager.GetString("MC_GCode_RemoteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GCODEERROR_FEEDRATE_ZERO 的本地化字符串。
        /// </summary>
        public static string MC_GCodeError_FeedRate_Zero {
            get {
                return ResourceManager.GetString("MC_GCodeError_FeedRate_Zero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GCODEERROR_STACKOVERFLOW 的本地化字符串。
        /// </summary>
        public static string MC_GCodeError_StackOverflow {
            get {
                return ResourceManager.GetString("MC_GCodeError_StackOverflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GCODEERROR_UNKNOWN 的本地化字符串。
        /// </summary>
        public static string MC_GCodeError_Unknown {
            get {
                return ResourceManager.GetString("MC_GCodeError_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERAL 的本地化字符串。
        /// </summary>
        public static string MC_General {
            get {
                return ResourceManager.GetString("MC_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERAL_INPUT 的本地化字符串。
        /// </summary>
        public static string MC_General_Input {
            get {
                return ResourceManager.GetString("MC_General_Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERAL_INPUT_DATA 的本地化字符串。
        /// </summary>
        public static string MC_General_Input_Data {
            get {
                return ResourceManager.GetString("MC_General_Input_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERAL_OUTPUT 的本地化字符串。
        /// </summary>
        public static string MC_General_Output {
            get {
                return ResourceManager.GetString("MC_General_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERAL_OUTPUT_DATA 的本地化字符串。
        /// </summary>
        public static string MC_General_Output_Data {
            get {
                return ResourceManager.GetString("MC_General_Output_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERATE 的本地化字符串。
        /// </summary>
        public static string MC_Generate {
            get {
                return ResourceManager.GetString("MC_Generate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERATE_U_DISK_FILE 的本地化字符串。
        /// </summary>
        public static string MC_Generate_U_Disk_File {
            get {
                return ResourceManager.GetString("MC_Generate_U_Disk_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERATED_FAILED 的本地化字符串。
        /// </summary>
        public static string MC_Generated_Failed {
            get {
                return ResourceManager.GetString("MC_Generated_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERATED_PATH 的本地化字符串。
        /// </summary>
        public static string MC_Generated_Path {
            get {
                return ResourceManager.GetString("MC_Generated_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERATING 的本地化字符串。
        /// </summary>
        public static string MC_Generating {
            get {
                return ResourceManager.GetString("MC_Generating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERATING_FINAL 的本地化字符串。
        /// </summary>
        public static string MC_Generating_Final {
            get {
                return ResourceManager.GetString("MC_Generating_Final", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GIVE_UP 的本地化字符串。
        /// </summary>
        public static string MC_Give_Up {
            get {
                return ResourceManager.GetString("MC_Give_Up", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GLOBALVARIABLEDECLAREDLOCATIONERROR 的本地化字符串。
        /// </summary>
        public static string MC_GlobalVariableDeclaredLocationError {
            get {
                return ResourceManager.GetString("MC_GlobalVariableDeclaredLocationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GLYPH 的本地化字符串。
        /// </summary>
        public static string MC_Glyph {
            get {
                return ResourceManager.GetString("MC_Glyph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GRAPHICS_RATE 的本地化字符串。
        /// </summary>
        public static string MC_Graphics_Rate {
            get {
                return ResourceManager.GetString("MC_Graphics_Rate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HAND_DEDICATED_IO 的本地化字符串。
        /// </summary>
        public static string MC_Hand_Dedicated_IO {
            get {
                return ResourceManager.GetString("MC_Hand_Dedicated_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HANDLED_ADDRESS 的本地化字符串。
        /// </summary>
        public static string MC_HandledAddress {
            get {
                return ResourceManager.GetString("MC_HandledAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HANDLE_MODE 的本地化字符串。
        /// </summary>
        public static string MC_HandleMode {
            get {
                return ResourceManager.GetString("MC_HandleMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HARDWARE_CONFIG 的本地化字符串。
        /// </summary>
        public static string MC_Hardware_Config {
            get {
                return ResourceManager.GetString("MC_Hardware_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HAS_CHANGED 的本地化字符串。
        /// </summary>
        public static string MC_Has_Changed {
            get {
                return ResourceManager.GetString("MC_Has_Changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HAS_CONFIGURED 的本地化字符串。
        /// </summary>
        public static string MC_Has_Configured {
            get {
                return ResourceManager.GetString("MC_Has_Configured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HAS_EXIST_MODULE 的本地化字符串。
        /// </summary>
        public static string MC_Has_Exist_Module {
            get {
                return ResourceManager.GetString("MC_Has_Exist_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HAS_SAVED 的本地化字符串。
        /// </summary>
        public static string MC_Has_Saved {
            get {
                return ResourceManager.GetString("MC_Has_Saved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HASHCODE_BUFFER_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_HashCode_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_HashCode_Buffer_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HCNT_SETVALUE_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_HCNT_SETVALUE_ERROR {
            get {
                return ResourceManager.GetString("MC_HCNT_SETVALUE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HELP 的本地化字符串。
        /// </summary>
        public static string MC_Help {
            get {
                return ResourceManager.GetString("MC_Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HEREBRANCHERROR 的本地化字符串。
        /// </summary>
        public static string MC_HereBranchError {
            get {
                return ResourceManager.GetString("MC_HereBranchError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HEREFUSIONERROR 的本地化字符串。
        /// </summary>
        public static string MC_HereFusionError {
            get {
                return ResourceManager.GetString("MC_HereFusionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HEREOPENERROR 的本地化字符串。
        /// </summary>
        public static string MC_HereOpenError {
            get {
                return ResourceManager.GetString("MC_HereOpenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HERESHORTERROR 的本地化字符串。
        /// </summary>
        public static string MC_HereShortError {
            get {
                return ResourceManager.GetString("MC_HereShortError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HEX 的本地化字符串。
        /// </summary>
        public static string MC_Hex {
            get {
                return ResourceManager.GetString("MC_Hex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HIDE_DASHED 的本地化字符串。
        /// </summary>
        public static string MC_Hide_Dashed {
            get {
                return ResourceManager.GetString("MC_Hide_Dashed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HIDE_G_CODE_GRAPHICS 的本地化字符串。
        /// </summary>
        public static string MC_Hide_GCode_Graphics {
            get {
                return ResourceManager.GetString("MC_Hide_GCode_Graphics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HIGH 的本地化字符串。
        /// </summary>
        public static string MC_High {
            get {
                return ResourceManager.GetString("MC_High", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HIGH_SPEED_PULSE 的本地化字符串。
        /// </summary>
        public static string MC_High_Speed_Pulse {
            get {
                return ResourceManager.GetString("MC_High_Speed_Pulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HISTORY_ALARM_PANEL 的本地化字符串。
        /// </summary>
        public static string MC_History_Alarm_Panel {
            get {
                return ResourceManager.GetString("MC_History_Alarm_Panel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HIT_COUNT 的本地化字符串。
        /// </summary>
        public static string MC_Hit_Count {
            get {
                return ResourceManager.GetString("MC_Hit_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HMIBLOCK_INST 的本地化字符串。
        /// </summary>
        public static string MC_HMIBLOCK_Inst {
            get {
                return ResourceManager.GetString("MC_HMIBLOCK_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HMID_DATAADDRESS 的本地化字符串。
        /// </summary>
        public static string MC_HMIDataAddress {
            get {
                return ResourceManager.GetString("MC_HMIDataAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME 的本地化字符串。
        /// </summary>
        public static string MC_Home {
            get {
                return ResourceManager.GetString("MC_Home", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_FINAL_SPEED 的本地化字符串。
        /// </summary>
        public static string MC_Home_Final_Speed {
            get {
                return ResourceManager.GetString("MC_Home_Final_Speed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_IGNORE_LIMITS 的本地化字符串。
        /// </summary>
        public static string MC_Home_Ignore_Limits {
            get {
                return ResourceManager.GetString("MC_Home_Ignore_Limits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_LATCH_SPEED 的本地化字符串。
        /// </summary>
        public static string MC_Home_Latch_Speed {
            get {
                return ResourceManager.GetString("MC_Home_Latch_Speed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_MSG_1 的本地化字符串。
        /// </summary>
        public static string MC_Home_Msg_1 {
            get {
                return ResourceManager.GetString("MC_Home_Msg_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_MSG_2 的本地化字符串。
        /// </summary>
        public static string MC_Home_Msg_2 {
            get {
                return ResourceManager.GetString("MC_Home_Msg_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_MSG_3 的本地化字符串。
        /// </summary>
        public static string MC_Home_Msg_3 {
            get {
                return ResourceManager.GetString("MC_Home_Msg_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_OFFSET 的本地化字符串。
        /// </summary>
        public static string MC_Home_Offset {
            get {
                return ResourceManager.GetString("MC_Home_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_SEARCH_SPEED 的本地化字符串。
        /// </summary>
        public static string MC_Home_Search_Speed {
            get {
                return ResourceManager.GetString("MC_Home_Search_Speed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_SEQUENCE 的本地化字符串。
        /// </summary>
        public static string MC_Home_Sequence {
            get {
                return ResourceManager.GetString("MC_Home_Sequence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_SETTING 的本地化字符串。
        /// </summary>
        public static string MC_Home_Setting {
            get {
                return ResourceManager.GetString("MC_Home_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOME_USE_INDEX 的本地化字符串。
        /// </summary>
        public static string MC_Home_Use_Index {
            get {
                return ResourceManager.GetString("MC_Home_Use_Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOMEMODE35 的本地化字符串。
        /// </summary>
        public static string MC_HomeMode35 {
            get {
                return ResourceManager.GetString("MC_HomeMode35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HYBRIDLINKERROR 的本地化字符串。
        /// </summary>
        public static string MC_HybridLink_Error {
            get {
                return ResourceManager.GetString("MC_HybridLink_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 I_O_DEVCIES 的本地化字符串。
        /// </summary>
        public static string MC_I_O_Devcies {
            get {
                return ResourceManager.GetString("MC_I/O_Devcies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 I_O_MODULES 的本地化字符串。
        /// </summary>
        public static string MC_I_O_Modules {
            get {
                return ResourceManager.GetString("MC_I/O_Modules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IAP_FORBID 的本地化字符串。
        /// </summary>
        public static string MC_Iap_Forbid {
            get {
                return ResourceManager.GetString("MC_Iap_Forbid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ID 的本地化字符串。
        /// </summary>
        public static string MC_ID {
            get {
                return ResourceManager.GetString("MC_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IGNORECASE 的本地化字符串。
        /// </summary>
        public static string MC_IgnoreCase {
            get {
                return ResourceManager.GetString("MC_IgnoreCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ILLEGALNETWORKRANGE 的本地化字符串。
        /// </summary>
        public static string MC_IllegalNetworkRange {
            get {
                return ResourceManager.GetString("MC_IllegalNetworkRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMAGE_FILE 的本地化字符串。
        /// </summary>
        public static string MC_Image_File {
            get {
                return ResourceManager.GetString("MC_Image_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORT 的本地化字符串。
        /// </summary>
        public static string MC_Import {
            get {
                return ResourceManager.GetString("MC_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORT_CSV 的本地化字符串。
        /// </summary>
        public static string MC_Import_CSV {
            get {
                return ResourceManager.GetString("MC_Import_CSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORT_ETHERCAT_DEVICE 的本地化字符串。
        /// </summary>
        public static string MC_Import_EtherCAT_Device {
            get {
                return ResourceManager.GetString("MC_Import_EtherCAT_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORT_FAILD 的本地化字符串。
        /// </summary>
        public static string MC_Import_Failed {
            get {
                return ResourceManager.GetString("MC_Import_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORT_IMAGE 的本地化字符串。
        /// </summary>
        public static string MC_Import_Image {
            get {
                return ResourceManager.GetString("MC_Import_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORT_SLAVE 的本地化字符串。
        /// </summary>
        public static string MC_Import_Slave {
            get {
                return ResourceManager.GetString("MC_Import_Slave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORT_TEXT 的本地化字符串。
        /// </summary>
        public static string MC_Import_Text {
            get {
                return ResourceManager.GetString("MC_Import_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORTANT 的本地化字符串。
        /// </summary>
        public static string MC_Important {
            get {
                return ResourceManager.GetString("MC_Important", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMPORTFOLDER 的本地化字符串。
        /// </summary>
        public static string MC_ImportFolder {
            get {
                return ResourceManager.GetString("MC_ImportFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_ACC_SLOW_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_IN_ACC_SLOW_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_ACC_SLOW_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_BEYOND_LIMT 的本地化字符串。
        /// </summary>
        public static string MC_IN_BEYOND_LIMT {
            get {
                return ResourceManager.GetString("MC_IN_BEYOND_LIMT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_BOWERR_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_IN_BOWERR_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_BOWERR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_DATA_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_IN_DATA_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_DATA_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_EDIT_MODE 的本地化字符串。
        /// </summary>
        public static string MC_In_Edit_Mode {
            get {
                return ResourceManager.GetString("MC_In_Edit_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_ELEMENT_TYPE_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_IN_ELEMENT_TYPE_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_ELEMENT_TYPE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_OVER_MAXFREQ 的本地化字符串。
        /// </summary>
        public static string MC_IN_OVER_MAXFREQ {
            get {
                return ResourceManager.GetString("MC_IN_OVER_MAXFREQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_POSITION_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_IN_POSITION_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_POSITION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_RADIUS_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_IN_RADIUS_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_RADIUS_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IN_SPEED_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_IN_SPEED_ERROR {
            get {
                return ResourceManager.GetString("MC_IN_SPEED_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INCR_POS 的本地化字符串。
        /// </summary>
        public static string MC_Incr_Pos {
            get {
                return ResourceManager.GetString("MC_Incr_Pos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INCREMENT_MODE 的本地化字符串。
        /// </summary>
        public static string MC_Increment_Mode {
            get {
                return ResourceManager.GetString("MC_Increment_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INDEX 的本地化字符串。
        /// </summary>
        public static string MC_Index {
            get {
                return ResourceManager.GetString("MC_Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INFORMATION 的本地化字符串。
        /// </summary>
        public static string MC_Information {
            get {
                return ResourceManager.GetString("MC_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INITIALIZE 的本地化字符串。
        /// </summary>
        public static string MC_Initialize {
            get {
                return ResourceManager.GetString("MC_Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INITIALIZE_DATA 的本地化字符串。
        /// </summary>
        public static string MC_Initialize_Data {
            get {
                return ResourceManager.GetString("MC_Initialize_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INPUT 的本地化字符串。
        /// </summary>
        public static string MC_Input {
            get {
                return ResourceManager.GetString("MC_Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INPUT_COORDINATE 的本地化字符串。
        /// </summary>
        public static string MC_Input_Coordinate {
            get {
                return ResourceManager.GetString("MC_Input_Coordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INPUT_EMPTY 的本地化字符串。
        /// </summary>
        public static string MC_Input_Empty {
            get {
                return ResourceManager.GetString("MC_Input_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INPUT_MODE 的本地化字符串。
        /// </summary>
        public static string MC_Input_Mode {
            get {
                return ResourceManager.GetString("MC_Input_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INPUT_PORT 的本地化字符串。
        /// </summary>
        public static string MC_Input_Port {
            get {
                return ResourceManager.GetString("MC_Input_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INPUT_SELECT 的本地化字符串。
        /// </summary>
        public static string MC_Input_Select {
            get {
                return ResourceManager.GetString("MC_Input_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INPUT_STATUS 的本地化字符串。
        /// </summary>
        public static string MC_Input_Status {
            get {
                return ResourceManager.GetString("MC_Input_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INPUT_VALUE_ILLEGAL 的本地化字符串。
        /// </summary>
        public static string MC_Input_Value_illegal {
            get {
                return ResourceManager.GetString("MC_Input_Value_illegal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INSCRIBED_CIRCLE 的本地化字符串。
        /// </summary>
        public static string MC_Inscribed_Cicle {
            get {
                return ResourceManager.GetString("MC_Inscribed_Cicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INSERT 的本地化字符串。
        /// </summary>
        public static string MC_Insert {
            get {
                return ResourceManager.GetString("MC_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INSERT_BREAKPOINT 的本地化字符串。
        /// </summary>
        public static string MC_Insert_Breakpoint {
            get {
                return ResourceManager.GetString("MC_Insert_Breakpoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INSERT_ROW 的本地化字符串。
        /// </summary>
        public static string MC_Insert_Row {
            get {
                return ResourceManager.GetString("MC_Insert_Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_AUXILIAR 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Auxiliar {
            get {
                return ResourceManager.GetString("MC_Inst_Auxiliar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_BIT 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Bit {
            get {
                return ResourceManager.GetString("MC_Inst_Bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_CAM 的本地化字符串。
        /// </summary>
        public static string MC_Inst_CAM {
            get {
                return ResourceManager.GetString("MC_Inst_CAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_COMMUNICATION 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Communication {
            get {
                return ResourceManager.GetString("MC_Inst_Communication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_COMPARE 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Compare {
            get {
                return ResourceManager.GetString("MC_Inst_Compare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_CONVERT 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Convert {
            get {
                return ResourceManager.GetString("MC_Inst_Convert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_COUNTER 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Counter {
            get {
                return ResourceManager.GetString("MC_Inst_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_EHCNT 的本地化字符串。
        /// </summary>
        public static string MC_Inst_EHCNT {
            get {
                return ResourceManager.GetString("MC_Inst_EHCNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_FLOAT_CALCULATION 的本地化字符串。
        /// </summary>
        public static string MC_Inst_FloatCalculation {
            get {
                return ResourceManager.GetString("MC_Inst_FloatCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_HIGH_COUNT 的本地化字符串。
        /// </summary>
        public static string MC_Inst_HighCount {
            get {
                return ResourceManager.GetString("MC_Inst_HighCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_INTEGER_CALCULATION 的本地化字符串。
        /// </summary>
        public static string MC_Inst_IntegerCalculation {
            get {
                return ResourceManager.GetString("MC_Inst_IntegerCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_INTERRUPT 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Interrupt {
            get {
                return ResourceManager.GetString("MC_Inst_Interrupt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_LOGIC_OPERATION 的本地化字符串。
        /// </summary>
        public static string MC_Inst_LogicOperation {
            get {
                return ResourceManager.GetString("MC_Inst_LogicOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_MC 的本地化字符串。
        /// </summary>
        public static string MC_Inst_MC {
            get {
                return ResourceManager.GetString("MC_Inst_MC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_MOVE 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Move {
            get {
                return ResourceManager.GetString("MC_Inst_Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_PID 的本地化字符串。
        /// </summary>
        public static string MC_Inst_PID {
            get {
                return ResourceManager.GetString("MC_Inst_PID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_PROGRAM_CONTROL 的本地化字符串。
        /// </summary>
        public static string MC_Inst_ProgramControl {
            get {
                return ResourceManager.GetString("MC_Inst_ProgramControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_PULSE 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Pulse {
            get {
                return ResourceManager.GetString("MC_Inst_Pulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_REAL_TIME 的本地化字符串。
        /// </summary>
        public static string MC_Inst_RealTime {
            get {
                return ResourceManager.GetString("MC_Inst_RealTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_SELECT 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Select {
            get {
                return ResourceManager.GetString("MC_Inst_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_SHIFT 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Shift {
            get {
                return ResourceManager.GetString("MC_Inst_Shift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INST_TIMER 的本地化字符串。
        /// </summary>
        public static string MC_Inst_Timer {
            get {
                return ResourceManager.GetString("MC_Inst_Timer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INSTERROR_ANDB 的本地化字符串。
        /// </summary>
        public static string MC_InstError_ANDB {
            get {
                return ResourceManager.GetString("MC_InstError_ANDB", resourceCulture);
            }
        }
    }
}
