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
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_EditMode {
            get {
                return ResourceManager.GetString("MC_SFC_EditMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_InvalidDown {
            get {
                return ResourceManager.GetString("MC_SFC_InvalidDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_InvalidJump {
            get {
                return ResourceManager.GetString("MC_SFC_InvalidJump", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_InvalidUp {
            get {
                return ResourceManager.GetString("MC_SFC_InvalidUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_JumpDown {
            get {
                return ResourceManager.GetString("MC_SFC_JumpDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_Location {
            get {
                return ResourceManager.GetString("MC_SFC_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_LookMode {
            get {
                return ResourceManager.GetString("MC_SFC_LookMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_NotSelectRoutine {
            get {
                return ResourceManager.GetString("MC_SFC_NotSelectRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_OpenDown {
            get {
                return ResourceManager.GetString("MC_SFC_OpenDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_OpenUp {
            get {
                return ResourceManager.GetString("MC_SFC_OpenUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_OrMerge_OutOfRange {
            get {
                return ResourceManager.GetString("MC_SFC_OrMerge_OutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_Paste {
            get {
                return ResourceManager.GetString("MC_SFC_Paste", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_Row {
            get {
                return ResourceManager.GetString("MC_SFC_Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_SelectAll {
            get {
                return ResourceManager.GetString("MC_SFC_SelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFC_SFCLadder {
            get {
                return ResourceManager.GetString("MC_SFC_SFCLadder", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCAttribute {
            get {
                return ResourceManager.GetString("MC_SFCAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCDialog_StateRegister {
            get {
                return ResourceManager.GetString("MC_SFCDialog_StateRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCEditor {
            get {
                return ResourceManager.GetString("MC_SFCEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCLadder_Changed {
            get {
                return ResourceManager.GetString("MC_SFCLadder_Changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType {
            get {
                return ResourceManager.GetString("MC_SFCType", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_ConditionBranch {
            get {
                return ResourceManager.GetString("MC_SFCType_ConditionBranch", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_ConditionMerge {
            get {
                return ResourceManager.GetString("MC_SFCType_ConditionMerge", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_CP_Branch {
            get {
                return ResourceManager.GetString("MC_SFCType_CP_Branch", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_CP_Merge {
            get {
                return ResourceManager.GetString("MC_SFCType_CP_Merge", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_Empty {
            get {
                return ResourceManager.GetString("MC_SFCType_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_Jump {
            get {
                return ResourceManager.GetString("MC_SFCType_Jump", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_Line {
            get {
                return ResourceManager.GetString("MC_SFCType_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_ParellelBranch {
            get {
                return ResourceManager.GetString("MC_SFCType_ParellelBranch", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_ParellelMerge {
            get {
                return ResourceManager.GetString("MC_SFCType_ParellelMerge", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_State {
            get {
                return ResourceManager.GetString("MC_SFCType_State", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SFCType_Transfer {
            get {
                return ResourceManager.GetString("MC_SFCType_Transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sharpen {
            get {
                return ResourceManager.GetString("MC_Sharpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Shift_Time {
            get {
                return ResourceManager.GetString("MC_Shift_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SHL_Inst {
            get {
                return ResourceManager.GetString("MC_SHL_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SHLB_Inst {
            get {
                return ResourceManager.GetString("MC_SHLB_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SHLD_Inst {
            get {
                return ResourceManager.GetString("MC_SHLD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Short_Error {
            get {
                return ResourceManager.GetString("MC_Short_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Show_Dashed {
            get {
                return ResourceManager.GetString("MC_Show_Dashed", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Show_Grid {
            get {
                return ResourceManager.GetString("MC_Show_Grid", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Show_Hide_DataSource {
            get {
                return ResourceManager.GetString("MC_Show_Hide_DataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Show_Page_After_Started {
            get {
                return ResourceManager.GetString("MC_Show_Page_After_Started", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Show_Password {
            get {
                return ResourceManager.GetString("MC_Show_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ShowAlias {
            get {
                return ResourceManager.GetString("MC_ShowAlias", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ShowControlPoints {
            get {
                return ResourceManager.GetString("MC_ShowControlPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ShowDoubleWord {
            get {
                return ResourceManager.GetString("MC_ShowDoubleWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ShowFitPoints {
            get {
                return ResourceManager.GetString("MC_ShowFitPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SHR_Inst {
            get {
                return ResourceManager.GetString("MC_SHR_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SHRB_Inst {
            get {
                return ResourceManager.GetString("MC_SHRB_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SHRD_Inst {
            get {
                return ResourceManager.GetString("MC_SHRD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Signal_Status {
            get {
                return ResourceManager.GetString("MC_Signal_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Simulate {
            get {
                return ResourceManager.GetString("MC_Simulate", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Simulate_Another_Running {
            get {
                return ResourceManager.GetString("MC_Simulate_Another_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Simulate_Closing {
            get {
                return ResourceManager.GetString("MC_Simulate_Closing", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Simulate_Error {
            get {
                return ResourceManager.GetString("MC_Simulate_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Simulate_Initing {
            get {
                return ResourceManager.GetString("MC_Simulate_Initing", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sin_Operation {
            get {
                return ResourceManager.GetString("MC_Sin_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Singularity_Error {
            get {
                return ResourceManager.GetString("MC_Singularity_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Size {
            get {
                return ResourceManager.GetString("MC_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Slave_Address {
            get {
                return ResourceManager.GetString("MC_Slave_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Slave_Count {
            get {
                return ResourceManager.GetString("MC_Slave_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Slave_IPAddress {
            get {
                return ResourceManager.GetString("MC_Slave_IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Slave_Message {
            get {
                return ResourceManager.GetString("MC_Slave_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Slave_Port {
            get {
                return ResourceManager.GetString("MC_Slave_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Slave_Status {
            get {
                return ResourceManager.GetString("MC_Slave_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Slot_Not_Support_Module_Type {
            get {
                return ResourceManager.GetString("MC_Slot_Not_Support_Module_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SMOV_Inst {
            get {
                return ResourceManager.GetString("MC_SMOV_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SN_Number {
            get {
                return ResourceManager.GetString("MC_SN_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Soft_Element_Init {
            get {
                return ResourceManager.GetString("MC_Soft_Element_Init", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Soft_Element_Manager {
            get {
                return ResourceManager.GetString("MC_Soft_Element_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Soft_Limit {
            get {
                return ResourceManager.GetString("MC_Soft_Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Soft_Limit_Negative {
            get {
                return ResourceManager.GetString("MC_Soft_Limit_Negative", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Soft_Limit_Positive {
            get {
                return ResourceManager.GetString("MC_Soft_Limit_Positive", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sort {
            get {
                return ResourceManager.GetString("MC_Sort", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sort_Message {
            get {
                return ResourceManager.GetString("MC_Sort_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sort_Selected_Paths {
            get {
                return ResourceManager.GetString("MC_Sort_Selected_Paths", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sorting_Path {
            get {
                return ResourceManager.GetString("MC_Sorting_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Source {
            get {
                return ResourceManager.GetString("MC_Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Special_Instruction_Error {
            get {
                return ResourceManager.GetString("MC_Special_Instruction_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Special_Judgment {
            get {
                return ResourceManager.GetString("MC_Special_Judgment", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spindle_Brake {
            get {
                return ResourceManager.GetString("MC_Spindle_Brake", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spindle_Control {
            get {
                return ResourceManager.GetString("MC_Spindle_Control", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spindle_Dec {
            get {
                return ResourceManager.GetString("MC_Spindle_Dec", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spindle_Inc {
            get {
                return ResourceManager.GetString("MC_Spindle_Inc", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spindle_Max_Maginification {
            get {
                return ResourceManager.GetString("MC_Spindle_Max_Maginification", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spindle_Override {
            get {
                return ResourceManager.GetString("MC_Spindle_Override", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spindle_Speed {
            get {
                return ResourceManager.GetString("MC_Spindle_Speed", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spline {
            get {
                return ResourceManager.GetString("MC_Spline", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spline_ControlPoint {
            get {
                return ResourceManager.GetString("MC_Spline_ControlPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SPLINE_DATA_ERROR {
            get {
                return ResourceManager.GetString("MC_SPLINE_DATA_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Spline_FitPoint {
            get {
                return ResourceManager.GetString("MC_Spline_FitPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sqrt_Operation {
            get {
                return ResourceManager.GetString("MC_Sqrt_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Square_Root {
            get {
                return ResourceManager.GetString("MC_Square_Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ST_Inst {
            get {
                return ResourceManager.GetString("MC_ST_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stack_Overflow_Error {
            get {
                return ResourceManager.GetString("MC_Stack_Overflow_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start {
            get {
                return ResourceManager.GetString("MC_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_Action {
            get {
                return ResourceManager.GetString("MC_Start_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_Address {
            get {
                return ResourceManager.GetString("MC_Start_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_Center_Angle {
            get {
                return ResourceManager.GetString("MC_Start_Center_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_Center_End {
            get {
                return ResourceManager.GetString("MC_Start_Center_End", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_Center_Length {
            get {
                return ResourceManager.GetString("MC_Start_Center_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_End_Angle {
            get {
                return ResourceManager.GetString("MC_Start_End_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_End_Dir {
            get {
                return ResourceManager.GetString("MC_Start_End_Dir", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_End_Radius {
            get {
                return ResourceManager.GetString("MC_Start_End_Radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_Frequency {
            get {
                return ResourceManager.GetString("MC_Start_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_X {
            get {
                return ResourceManager.GetString("MC_Start_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Start_Y {
            get {
                return ResourceManager.GetString("MC_Start_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_StartAngle {
            get {
                return ResourceManager.GetString("MC_StartAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_StartPage {
            get {
                return ResourceManager.GetString("MC_StartPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_StartPoint {
            get {
                return ResourceManager.GetString("MC_StartPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_StartUp {
            get {
                return ResourceManager.GetString("MC_StartUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_StartValue {
            get {
                return ResourceManager.GetString("MC_StartValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_State {
            get {
                return ResourceManager.GetString("MC_State", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_State_Failed {
            get {
                return ResourceManager.GetString("MC_State_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Statement {
            get {
                return ResourceManager.GetString("MC_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Station_Address {
            get {
                return ResourceManager.GetString("MC_Station_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Station_Alias {
            get {
                return ResourceManager.GetString("MC_Station_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Station_Number_Range {
            get {
                return ResourceManager.GetString("MC_Station_Number_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Station_Number_Setting {
            get {
                return ResourceManager.GetString("MC_Station_Number_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Status {
            get {
                return ResourceManager.GetString("MC_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Status_Register {
            get {
                return ResourceManager.GetString("MC_Status_Register", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stay_Open_After_Project_Loaded {
            get {
                return ResourceManager.GetString("MC_Stay_Open_After_Project_Loaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_STL_Inst {
            get {
                return ResourceManager.GetString("MC_STL_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_STLE_Inst {
            get {
                return ResourceManager.GetString("MC_STLE_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stop {
            get {
                return ResourceManager.GetString("MC_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stop_Bit {
            get {
                return ResourceManager.GetString("MC_Stop_Bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stop_NoneHotKey {
            get {
                return ResourceManager.GetString("MC_Stop_NoneHotKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stop_Run {
            get {
                return ResourceManager.GetString("MC_Stop_Run", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Store_Address {
            get {
                return ResourceManager.GetString("MC_Store_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stretch {
            get {
                return ResourceManager.GetString("MC_Stretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stretch_FitPoint {
            get {
                return ResourceManager.GetString("MC_Stretch_FitPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Stretch_Vertex {
            get {
                return ResourceManager.GetString("MC_Stretch_Vertex", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Structural_Parameters {
            get {
                return ResourceManager.GetString("MC_Structural_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SubIndex {
            get {
                return ResourceManager.GetString("MC_SubIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Subnet_Mask {
            get {
                return ResourceManager.GetString("MC_Subnet_Mask", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SubProgram_Not_Found {
            get {
                return ResourceManager.GetString("MC_SubProgram_Not_Found", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SubRoutine {
            get {
                return ResourceManager.GetString("MC_SubRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SubRoutine_Name {
            get {
                return ResourceManager.GetString("MC_SubRoutine_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Switch_Coordinate {
            get {
                return ResourceManager.GetString("MC_Switch_Coordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Switch_Type {
            get {
                return ResourceManager.GetString("MC_Switch_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SwNegLimit {
            get {
                return ResourceManager.GetString("MC_SwNegLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SwPosLimit {
            get {
                return ResourceManager.GetString("MC_SwPosLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sync {
            get {
                return ResourceManager.GetString("MC_Sync", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sync_File_Monitor {
            get {
                return ResourceManager.GetString("MC_Sync_File_Monitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sync_IO {
            get {
                return ResourceManager.GetString("MC_Sync_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SYNC_LATCH_Port_Config {
            get {
                return ResourceManager.GetString("MC_SYNC_LATCH_Port_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sync_Manager {
            get {
                return ResourceManager.GetString("MC_Sync_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Sync_Unit_Cycle {
            get {
                return ResourceManager.GetString("MC_Sync_Unit_Cycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_System_Config {
            get {
                return ResourceManager.GetString("MC_System_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_System_Cycle {
            get {
                return ResourceManager.GetString("MC_System_Cycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_System_Specific_IO {
            get {
                return ResourceManager.GetString("MC_System_Specific_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_System_Time {
            get {
                return ResourceManager.GetString("MC_System_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_System_Time_Delay {
            get {
                return ResourceManager.GetString("MC_System_Time_Delay", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_System_Time_Offset {
            get {
                return ResourceManager.GetString("MC_System_Time_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_SysUnit {
            get {
                return ResourceManager.GetString("MC_SysUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tan_Operation {
            get {
                return ResourceManager.GetString("MC_Tan_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tangent_Direction {
            get {
                return ResourceManager.GetString("MC_Tangent_Direction", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Target_Value {
            get {
                return ResourceManager.GetString("MC_Target_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TargetPos {
            get {
                return ResourceManager.GetString("MC_TargetPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TargetValue {
            get {
                return ResourceManager.GetString("MC_TargetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TargetVel {
            get {
                return ResourceManager.GetString("MC_TargetVel", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Task_Mode {
            get {
                return ResourceManager.GetString("MC_Task_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Task_State {
            get {
                return ResourceManager.GetString("MC_Task_State", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_ATCTime {
            get {
                return ResourceManager.GetString("MC_TBL_ATCTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_Condition {
            get {
                return ResourceManager.GetString("MC_TBL_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_DataAddress {
            get {
                return ResourceManager.GetString("MC_TBL_DataAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_EndLabel {
            get {
                return ResourceManager.GetString("MC_TBL_EndLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_Frequency {
            get {
                return ResourceManager.GetString("MC_TBL_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_ID {
            get {
                return ResourceManager.GetString("MC_TBL_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_Inst {
            get {
                return ResourceManager.GetString("MC_TBL_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_JumpTo {
            get {
                return ResourceManager.GetString("MC_TBL_JumpTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_PulseDirection {
            get {
                return ResourceManager.GetString("MC_TBL_PulseDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_PulseFinish {
            get {
                return ResourceManager.GetString("MC_TBL_PulseFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_PulseNumber {
            get {
                return ResourceManager.GetString("MC_TBL_PulseNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_PulseOutput {
            get {
                return ResourceManager.GetString("MC_TBL_PulseOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_WaitEvent {
            get {
                return ResourceManager.GetString("MC_TBL_WaitEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TBL_WaitSignal {
            get {
                return ResourceManager.GetString("MC_TBL_WaitSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Temperature_Module {
            get {
                return ResourceManager.GetString("MC_Temperature_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Text_File {
            get {
                return ResourceManager.GetString("MC_Text_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Text_NewName {
            get {
                return ResourceManager.GetString("MC_Text_NewName", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Text_NewName_CannotBeEmpty {
            get {
                return ResourceManager.GetString("MC_Text_NewName_CannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Text_OldName {
            get {
                return ResourceManager.GetString("MC_Text_OldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TextMode_Comment {
            get {
                return ResourceManager.GetString("MC_TextMode_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TextMode_Element {
            get {
                return ResourceManager.GetString("MC_TextMode_Element", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TextMode_Title {
            get {
                return ResourceManager.GetString("MC_TextMode_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Thermocouple {
            get {
                return ResourceManager.GetString("MC_Thermocouple", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Three_Point {
            get {
                return ResourceManager.GetString("MC_Three_Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Timed_Save {
            get {
                return ResourceManager.GetString("MC_Timed_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Timed_Save_Settings {
            get {
                return ResourceManager.GetString("MC_Timed_Save_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Timed_Update {
            get {
                return ResourceManager.GetString("MC_Timed_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Timed_Update_PLC {
            get {
                return ResourceManager.GetString("MC_Timed_Update_PLC", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Timeout {
            get {
                return ResourceManager.GetString("MC_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Timeout_Range {
            get {
                return ResourceManager.GetString("MC_Timeout_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Title_MultiplyModify {
            get {
                return ResourceManager.GetString("MC_Title_MultiplyModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Title_SimuCommBuildDialog {
            get {
                return ResourceManager.GetString("MC_Title_SimuCommBuildDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TOF_Inst {
            get {
                return ResourceManager.GetString("MC_TOF_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tolerance {
            get {
                return ResourceManager.GetString("MC_Tolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TON_Inst {
            get {
                return ResourceManager.GetString("MC_TON_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_TONR_Inst {
            get {
                return ResourceManager.GetString("MC_TONR_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tool_Coordinate_Calibration {
            get {
                return ResourceManager.GetString("MC_Tool_Coordinate_Calibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tool_Parameter {
            get {
                return ResourceManager.GetString("MC_Tool_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Brief {
            get {
                return ResourceManager.GetString("MC_ToolTip_Brief", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Col_Delete {
            get {
                return ResourceManager.GetString("MC_Tooltip_Col_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Col_Insert {
            get {
                return ResourceManager.GetString("MC_Tooltip_Col_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Comment {
            get {
                return ResourceManager.GetString("MC_ToolTip_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_DeleteCol_SFC {
            get {
                return ResourceManager.GetString("MC_Tooltip_DeleteCol_SFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_DeleteRow_SFC {
            get {
                return ResourceManager.GetString("MC_Tooltip_DeleteRow_SFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Describe {
            get {
                return ResourceManager.GetString("MC_ToolTip_Describe", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_File_Select {
            get {
                return ResourceManager.GetString("MC_ToolTip_File_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_InsertCol_SFC {
            get {
                return ResourceManager.GetString("MC_Tooltip_InsertCol_SFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_InsertRow_SFC {
            get {
                return ResourceManager.GetString("MC_Tooltip_InsertRow_SFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Message {
            get {
                return ResourceManager.GetString("MC_ToolTip_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Name {
            get {
                return ResourceManager.GetString("MC_ToolTip_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Net_Delete {
            get {
                return ResourceManager.GetString("MC_Tooltip_Net_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Net_Insert {
            get {
                return ResourceManager.GetString("MC_Tooltip_Net_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Parameter {
            get {
                return ResourceManager.GetString("MC_ToolTip_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Password {
            get {
                return ResourceManager.GetString("MC_ToolTip_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Path {
            get {
                return ResourceManager.GetString("MC_ToolTip_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Replace {
            get {
                return ResourceManager.GetString("MC_ToolTip_Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Row_Delete {
            get {
                return ResourceManager.GetString("MC_Tooltip_Row_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Row_Insert {
            get {
                return ResourceManager.GetString("MC_Tooltip_Row_Insert", resourceCulture);
            }
        }
    }
}
