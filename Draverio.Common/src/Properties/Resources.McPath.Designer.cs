namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC_Msg_4 {
            get {
                return ResourceManager.GetString("MC_Msg_4", resourceCulture);
            }
        }
        
        public static string MC_Msg_40 {
            get {
                return ResourceManager.GetString("MC_Msg_40", resourceCulture);
            }
        }
        
        public static string MC_Msg_41 {
            get {
                return ResourceManager.GetString("MC_Msg_41", resourceCulture);
            }
        }
        
        public static string MC_Msg_42 {
            get {
                return ResourceManager.GetString("MC_Msg_42", resourceCulture);
            }
        }
        
        public static string MC_Msg_43 {
            get {
                return ResourceManager.GetString("MC_Msg_43", resourceCulture);
            }
        }
        
        public static string MC_Msg_44 {
            get {
                return ResourceManager.GetString("MC_Msg_44", resourceCulture);
            }
        }
        
        public static string MC_Msg_45 {
            get {
                return ResourceManager.GetString("MC_Msg_45", resourceCulture);
            }
        }
        
        public static string MC_Msg_46 {
            get {
                return ResourceManager.GetString("MC_Msg_46", resourceCulture);
            }
        }
        
        public static string MC_Msg_47 {
            get {
                return ResourceManager.GetString("MC_Msg_47", resourceCulture);
            }
        }
        
        public static string MC_Msg_48 {
            get {
                return ResourceManager.GetString("MC_Msg_48", resourceCulture);
            }
        }
        
        public static string MC_Msg_49 {
            get {
                return ResourceManager.GetString("MC_Msg_49", resourceCulture);
            }
        }
        
        public static string MC_Msg_5 {
            get {
                return ResourceManager.GetString("MC_Msg_5", resourceCulture);
            }
        }
        
        public static string MC_Msg_50 {
            get {
                return ResourceManager.GetString("MC_Msg_50", resourceCulture);
            }
        }
        
        public static string MC_Msg_51 {
            get {
                return ResourceManager.GetString("MC_Msg_51", resourceCulture);
            }
        }
        
        public static string MC_Msg_52 {
            get {
                return ResourceManager.GetString("MC_Msg_52", resourceCulture);
            }
        }
        
        public static string MC_Msg_53 {
            get {
                return ResourceManager.GetString("MC_Msg_53", resourceCulture);
            }
        }
        
        public static string MC_Msg_54 {
            get {
                return ResourceManager.GetString("MC_Msg_54", resourceCulture);
            }
        }
        
        public static string MC_Msg_55 {
            get {
                return ResourceManager.GetString("MC_Msg_55", resourceCulture);
            }
        }
        
        public static string MC_Msg_56 {
            get {
                return ResourceManager.GetString("MC_Msg_56", resourceCulture);
            }
        }
        
        public static string MC_Msg_57 {
            get {
                return ResourceManager.GetString("MC_Msg_57", resourceCulture);
            }
        }
        
        public static string MC_Msg_58 {
            get {
                return ResourceManager.GetString("MC_Msg_58", resourceCulture);
            }
        }
        
        public static string MC_Msg_59 {
            get {
                return ResourceManager.GetString("MC_Msg_59", resourceCulture);
            }
        }
        
        public static string MC_Msg_6 {
            get {
                return ResourceManager.GetString("MC_Msg_6", resourceCulture);
            }
        }
        
        public static string MC_Msg_60 {
            get {
                return ResourceManager.GetString("MC_Msg_60", resourceCulture);
            }
        }
        
        public static string MC_Msg_61 {
            get {
                return ResourceManager.GetString("MC_Msg_61", resourceCulture);
            }
        }
        
        public static string MC_Msg_62 {
            get {
                return ResourceManager.GetString("MC_Msg_62", resourceCulture);
            }
        }
        
        public static string MC_Msg_63 {
            get {
                return ResourceManager.GetString("MC_Msg_63", resourceCulture);
            }
        }
        
        public static string MC_Msg_64 {
            get {
                return ResourceManager.GetString("MC_Msg_64", resourceCulture);
            }
        }
        
        public static string MC_Msg_7 {
            get {
                return ResourceManager.GetString("MC_Msg_7", resourceCulture);
            }
        }
        
        public static string MC_Msg_9 {
            get {
                return ResourceManager.GetString("MC_Msg_9", resourceCulture);
            }
        }
        
        public static string MC_Option {
            get {
                return ResourceManager.GetString("MC_Option", resourceCulture);
            }
        }
        
        public static string MC_Optional {
            get {
                return ResourceManager.GetString("MC_Optional", resourceCulture);
            }
        }
        
        public static string MC_Origin_Home_Config {
            get {
                return ResourceManager.GetString("MC_Origin_Home_Config", resourceCulture);
            }
        }
        
        public static string MC_Origin_Point {
            get {
                return ResourceManager.GetString("MC_Origin_Point", resourceCulture);
            }
        }
        
        public static string MC_OriginOffset {
            get {
                return ResourceManager.GetString("MC_OriginOffset", resourceCulture);
            }
        }
        
        public static string MC_OriginTrigger {
            get {
                return ResourceManager.GetString("MC_OriginTrigger", resourceCulture);
            }
        }
        
        public static string MC_Oscilloscope {
            get {
                return ResourceManager.GetString("MC_Oscilloscope", resourceCulture);
            }
        }
        
        public static string MC_Other {
            get {
                return ResourceManager.GetString("MC_Other", resourceCulture);
            }
        }
        
        public static string MC_Other_Tool {
            get {
                return ResourceManager.GetString("MC_Other_Tool", resourceCulture);
            }
        }
        
        public static string MC_Outline {
            get {
                return ResourceManager.GetString("MC_Outline", resourceCulture);
            }
        }
        
        public static string MC_Output {
            get {
                return ResourceManager.GetString("MC_Output", resourceCulture);
            }
        }
        
        public static string MC_Output_Dialog {
            get {
                return ResourceManager.GetString("MC_Output_Dialog", resourceCulture);
            }
        }
        
        public static string MC_Output_Mode {
            get {
                return ResourceManager.GetString("MC_Output_Mode", resourceCulture);
            }
        }
        
        public static string MC_Output_Port {
            get {
                return ResourceManager.GetString("MC_Output_Port", resourceCulture);
            }
        }
        
        public static string MC_Output_Status {
            get {
                return ResourceManager.GetString("MC_Output_Status", resourceCulture);
            }
        }
        
        public static string MC_Overflow_DecelerateStop {
            get {
                return ResourceManager.GetString("MC_Overflow_DecelerateStop", resourceCulture);
            }
        }
        
        public static string MC_Overflow_NotProcess {
            get {
                return ResourceManager.GetString("MC_Overflow_NotProcess", resourceCulture);
            }
        }
        
        public static string MC_OverflowProcess {
            get {
                return ResourceManager.GetString("MC_OverflowProcess", resourceCulture);
            }
        }
        
        public static string MC_Overwritten {
            get {
                return ResourceManager.GetString("MC_Overwritten", resourceCulture);
            }
        }
        
        public static string MC_Parameter_Angle {
            get {
                return ResourceManager.GetString("MC_Parameter_Angle", resourceCulture);
            }
        }
        
        public static string MC_Parameter_Description {
            get {
                return ResourceManager.GetString("MC_Parameter_Description", resourceCulture);
            }
        }
        
        public static string MC_Parameter_Error {
            get {
                return ResourceManager.GetString("MC_Parameter_Error", resourceCulture);
            }
        }
        
        public static string MC_Parameter_Setting {
            get {
                return ResourceManager.GetString("MC_Parameter_Setting", resourceCulture);
            }
        }
        
        public static string MC_Params_Func {
            get {
                return ResourceManager.GetString("MC_Params_Func", resourceCulture);
            }
        }
        
        public static string MC_Parse_Error_By_Wrong_Separator {
            get {
                return ResourceManager.GetString("MC_Parse_Error_By_Wrong_Separator", resourceCulture);
            }
        }
        
        public static string MC_Password {
            get {
                return ResourceManager.GetString("MC_Password", resourceCulture);
            }
        }
        
        public static string MC_Password_Empty {
            get {
                return ResourceManager.GetString("MC_Password_Empty", resourceCulture);
            }
        }
        
        public static string MC_Password_Ensurance {
            get {
                return ResourceManager.GetString("MC_Password_Ensurance", resourceCulture);
            }
        }
        
        public static string MC_Password_Ensure {
            get {
                return ResourceManager.GetString("MC_Password_Ensure", resourceCulture);
            }
        }
        
        public static string MC_Password_Error {
            get {
                return ResourceManager.GetString("MC_Password_Error", resourceCulture);
            }
        }
        
        public static string MC_Password_IsEnable {
            get {
                return ResourceManager.GetString("MC_Password_IsEnable", resourceCulture);
            }
        }
        
        public static string MC_Password_Length_Error {
            get {
                return ResourceManager.GetString("MC_Password_Length_Error", resourceCulture);
            }
        }
        
        public static string MC_Password_Message {
            get {
                return ResourceManager.GetString("MC_Password_Message", resourceCulture);
            }
        }
        
        public static string MC_Password_Protected_Success {
            get {
                return ResourceManager.GetString("MC_Password_Protected_Success", resourceCulture);
            }
        }
        
        public static string MC_Paste {
            get {
                return ResourceManager.GetString("MC_Paste", resourceCulture);
            }
        }
        
        public static string MC_Paste_Option {
            get {
                return ResourceManager.GetString("MC_Paste_Option", resourceCulture);
            }
        }
        
        public static string MC_Path {
            get {
                return ResourceManager.GetString("MC_Path", resourceCulture);
            }
        }
        
        public static string MC_Path_Array {
            get {
                return ResourceManager.GetString("MC_Path_Array", resourceCulture);
            }
        }
        
        public static string MC_Path_Mode {
            get {
                return ResourceManager.GetString("MC_Path_Mode", resourceCulture);
            }
        }
        
        public static string MC_Path_Mode_Detail {
            get {
                return ResourceManager.GetString("MC_Path_Mode_Detail", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg10 {
            get {
                return ResourceManager.GetString("MC_Path_Msg10", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg11 {
            get {
                return ResourceManager.GetString("MC_Path_Msg11", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg12 {
            get {
                return ResourceManager.GetString("MC_Path_Msg12", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg13 {
            get {
                return ResourceManager.GetString("MC_Path_Msg13", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg14 {
            get {
                return ResourceManager.GetString("MC_Path_Msg14", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg15 {
            get {
                return ResourceManager.GetString("MC_Path_Msg15", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg16 {
            get {
                return ResourceManager.GetString("MC_Path_Msg16", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg17 {
            get {
                return ResourceManager.GetString("MC_Path_Msg17", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg2 {
            get {
                return ResourceManager.GetString("MC_Path_Msg2", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg3 {
            get {
                return ResourceManager.GetString("MC_Path_Msg3", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg4 {
            get {
                return ResourceManager.GetString("MC_Path_Msg4", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg5 {
            get {
                return ResourceManager.GetString("MC_Path_Msg5", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg6 {
            get {
                return ResourceManager.GetString("MC_Path_Msg6", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg7 {
            get {
                return ResourceManager.GetString("MC_Path_Msg7", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg8 {
            get {
                return ResourceManager.GetString("MC_Path_Msg8", resourceCulture);
            }
        }
        
        public static string MC_Path_Msg9 {
            get {
                return ResourceManager.GetString("MC_Path_Msg9", resourceCulture);
            }
        }
        
        public static string MC_Path_Override {
            get {
                return ResourceManager.GetString("MC_Path_Override", resourceCulture);
            }
        }
        
        public static string MC_Path_Sorted_Can_Not_Modify {
            get {
                return ResourceManager.GetString("MC_Path_Sorted_Can_Not_Modify", resourceCulture);
            }
        }
        
        public static string MC_PathMode {
            get {
                return ResourceManager.GetString("MC_PathMode", resourceCulture);
            }
        }
        
        public static string MC_Paths_Msg1 {
            get {
                return ResourceManager.GetString("MC_Paths_Msg1", resourceCulture);
            }
        }
        
        public static string MC_Pause {
            get {
                return ResourceManager.GetString("MC_Pause", resourceCulture);
            }
        }
        
        public static string MC_PAUSE_Inst {
            get {
                return ResourceManager.GetString("MC_PAUSE_Inst", resourceCulture);
            }
        }
        
        public static string MC_PDI_Error_Counter {
            get {
                return ResourceManager.GetString("MC_PDI_Error_Counter", resourceCulture);
            }
        }
    }
}
