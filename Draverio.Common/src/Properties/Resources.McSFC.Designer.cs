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
    }
}
