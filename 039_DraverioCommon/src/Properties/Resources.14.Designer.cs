namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC_Move_Blocks_DWord {
            get {
                return ResourceManager.GetString("MC_Move_Blocks_DWord", resourceCulture);
            }
        }
        
        public static string MC_Move_Blocks_Word {
            get {
                return ResourceManager.GetString("MC_Move_Blocks_Word", resourceCulture);
            }
        }
        
        public static string MC_Move_Distance {
            get {
                return ResourceManager.GetString("MC_Move_Distance", resourceCulture);
            }
        }
        
        public static string MC_Move_DWord {
            get {
                return ResourceManager.GetString("MC_Move_DWord", resourceCulture);
            }
        }
        
        public static string MC_Move_Float {
            get {
                return ResourceManager.GetString("MC_Move_Float", resourceCulture);
            }
        }
        
        public static string MC_Move_Word {
            get {
                return ResourceManager.GetString("MC_Move_Word", resourceCulture);
            }
        }
        
        public static string MC_MoveDown {
            get {
                return ResourceManager.GetString("MC_MoveDown", resourceCulture);
            }
        }
        
        public static string MC_MoveUp {
            get {
                return ResourceManager.GetString("MC_MoveUp", resourceCulture);
            }
        }
        
        public static string MC_Msg_0 {
            get {
                return ResourceManager.GetString("MC_Msg_0", resourceCulture);
            }
        }
        
        public static string MC_MSG_1 {
            get {
                return ResourceManager.GetString("MC_MSG_1", resourceCulture);
            }
        }
        
        public static string MC_MSG_10 {
            get {
                return ResourceManager.GetString("MC_MSG_10", resourceCulture);
            }
        }
        
        public static string MC_Msg_11 {
            get {
                return ResourceManager.GetString("MC_Msg_11", resourceCulture);
            }
        }
        
        public static string MC_Msg_12 {
            get {
                return ResourceManager.GetString("MC_Msg_12", resourceCulture);
            }
        }
        
        public static string MC_Msg_13 {
            get {
                return ResourceManager.GetString("MC_Msg_13", resourceCulture);
            }
        }
        
        public static string MC_Msg_14 {
            get {
                return ResourceManager.GetString("MC_Msg_14", resourceCulture);
            }
        }
        
        public static string MC_Msg_15 {
            get {
                return ResourceManager.GetString("MC_Msg_15", resourceCulture);
            }
        }
        
        public static string MC_Msg_16 {
            get {
                return ResourceManager.GetString("MC_Msg_16", resourceCulture);
            }
        }
        
        public static string MC_Msg_17 {
            get {
                return ResourceManager.GetString("MC_Msg_17", resourceCulture);
            }
        }
        
        public static string MC_Msg_18 {
            get {
                return ResourceManager.GetString("MC_Msg_18", resourceCulture);
            }
        }
        
        public static string MC_Msg_19 {
            get {
                return ResourceManager.GetString("MC_Msg_19", resourceCulture);
            }
        }
        
        public static string MC_MSG_2 {
            get {
                return ResourceManager.GetString("MC_MSG_2", resourceCulture);
            }
        }
        
        public static string MC_Msg_20 {
            get {
                return ResourceManager.GetString("MC_Msg_20", resourceCulture);
            }
        }
        
        public static string MC_Msg_21 {
            get {
                return ResourceManager.GetString("MC_Msg_21", resourceCulture);
            }
        }
        
        public static string MC_Msg_22 {
            get {
                return ResourceManager.GetString("MC_Msg_22", resourceCulture);
            }
        }
        
        public static string MC_Msg_23 {
            get {
                return ResourceManager.GetString("MC_Msg_23", resourceCulture);
            }
        }
        
        public static string MC_Msg_24 {
            get {
                return ResourceManager.GetString("MC_Msg_24", resourceCulture);
            }
        }
        
        public static string MC_Msg_25 {
            get {
                return ResourceManager.GetString("MC_Msg_25", resourceCulture);
            }
        }
        
        public static string MC_Msg_26 {
            get {
                return ResourceManager.GetString("MC_Msg_26", resourceCulture);
            }
        }
        
        public static string MC_Msg_27 {
            get {
                return ResourceManager.GetString("MC_Msg_27", resourceCulture);
            }
        }
        
        public static string MC_Msg_28 {
            get {
                return ResourceManager.GetString("MC_Msg_28", resourceCulture);
            }
        }
        
        public static string MC_Msg_29 {
            get {
                return ResourceManager.GetString("MC_Msg_29", resourceCulture);
            }
        }
        
        public static string MC_Msg_3 {
            get {
                return ResourceManager.GetString("MC_Msg_3", resourceCulture);
            }
        }
        
        public static string MC_Msg_30 {
            get {
                return ResourceManager.GetString("MC_Msg_30", resourceCulture);
            }
        }
        
        public static string MC_Msg_31 {
            get {
                return ResourceManager.GetString("MC_Msg_31", resourceCulture);
            }
        }
        
        public static string MC_Msg_32 {
            get {
                return ResourceManager.GetString("MC_Msg_32", resourceCulture);
            }
        }
        
        public static string MC_Msg_33 {
            get {
                return ResourceManager.GetString("MC_Msg_33", resourceCulture);
            }
        }
        
        public static string MC_Msg_34 {
            get {
                return ResourceManager.GetString("MC_Msg_34", resourceCulture);
            }
        }
        
        public static string MC_Msg_35 {
            get {
                return ResourceManager.GetString("MC_Msg_35", resourceCulture);
            }
        }
        
        public static string MC_Msg_36 {
            get {
                return ResourceManager.GetString("MC_Msg_36", resourceCulture);
            }
        }
        
        public static string MC_Msg_37 {
            get {
                return ResourceManager.GetString("MC_Msg_37", resourceCulture);
            }
        }
        
        public static string MC_Msg_38 {
            get {
                return ResourceManager.GetString("MC_Msg_38", resourceCulture);
            }
        }
        
        public static string MC_Msg_39 {
            get {
                return ResourceManager.GetString("MC_Msg_39", resourceCulture);
            }
        }
        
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
        
        public static string MC_MSG_8 {
            get {
                return ResourceManager.GetString("MC_MSG_8", resourceCulture);
            }
        }
        
        public static string MC_Msg_9 {
            get {
                return ResourceManager.GetString("MC_Msg_9", resourceCulture);
            }
        }
        
        public static string MC_MSG_Set_Offset {
            get {
                return ResourceManager.GetString("MC_MSG_Set_Offset", resourceCulture);
            }
        }
        
        public static string MC_Multiply {
            get {
                return ResourceManager.GetString("MC_Multiply", resourceCulture);
            }
        }
        
        public static string MC_NagitiveLimitation {
            get {
                return ResourceManager.GetString("MC_NagitiveLimitation", resourceCulture);
            }
        }
        
        public static string MC_Name {
            get {
                return ResourceManager.GetString("MC_Name", resourceCulture);
            }
        }
        
        public static string MC_Name_Invalid {
            get {
                return ResourceManager.GetString("MC_Name_Invalid", resourceCulture);
            }
        }
        
        public static string MC_Neg_Enable {
            get {
                return ResourceManager.GetString("MC_Neg_Enable", resourceCulture);
            }
        }
        
        public static string MC_NEG_Inst {
            get {
                return ResourceManager.GetString("MC_NEG_Inst", resourceCulture);
            }
        }
        
        public static string MC_Negative {
            get {
                return ResourceManager.GetString("MC_Negative", resourceCulture);
            }
        }
        
        public static string MC_NEGD_Inst {
            get {
                return ResourceManager.GetString("MC_NEGD_Inst", resourceCulture);
            }
        }
        
        public static string MC_NegLimit {
            get {
                return ResourceManager.GetString("MC_NegLimit", resourceCulture);
            }
        }
        
        public static string MC_Net_Setting {
            get {
                return ResourceManager.GetString("MC_Net_Setting", resourceCulture);
            }
        }
        
        public static string MC_Network {
            get {
                return ResourceManager.GetString("MC_Network", resourceCulture);
            }
        }
        
        public static string MC_Network_Config {
            get {
                return ResourceManager.GetString("MC_Network_Config", resourceCulture);
            }
        }
        
        public static string MC_Network_Error {
            get {
                return ResourceManager.GetString("MC_Network_Error", resourceCulture);
            }
        }
        
        public static string MC_Network_Number {
            get {
                return ResourceManager.GetString("MC_Network_Number", resourceCulture);
            }
        }
        
        public static string MC_Network_Number_Range {
            get {
                return ResourceManager.GetString("MC_Network_Number_Range", resourceCulture);
            }
        }
        
        public static string MC_Network_Port_Open {
            get {
                return ResourceManager.GetString("MC_Network_Port_Open", resourceCulture);
            }
        }
        
        public static string MC_Network_Port_Open_Failed {
            get {
                return ResourceManager.GetString("MC_Network_Port_Open_Failed", resourceCulture);
            }
        }
        
        public static string MC_Network_Range {
            get {
                return ResourceManager.GetString("MC_Network_Range", resourceCulture);
            }
        }
        
        public static string MC_Network_Structure_Error {
            get {
                return ResourceManager.GetString("MC_Network_Structure_Error", resourceCulture);
            }
        }
        
        public static string MC_New {
            get {
                return ResourceManager.GetString("MC_New", resourceCulture);
            }
        }
        
        public static string MC_New_Folder {
            get {
                return ResourceManager.GetString("MC_New_Folder", resourceCulture);
            }
        }
        
        public static string MC_New_FuncBlock {
            get {
                return ResourceManager.GetString("MC_New_FuncBlock", resourceCulture);
            }
        }
        
        public static string MC_New_Funcblock_Name {
            get {
                return ResourceManager.GetString("MC_New_Funcblock_Name", resourceCulture);
            }
        }
        
        public static string MC_New_Function_Name {
            get {
                return ResourceManager.GetString("MC_New_Function_Name", resourceCulture);
            }
        }
        
        public static string MC_New_Ladder_Func {
            get {
                return ResourceManager.GetString("MC_New_Ladder_Func", resourceCulture);
            }
        }
        
        public static string MC_New_Primitive {
            get {
                return ResourceManager.GetString("MC_New_Primitive", resourceCulture);
            }
        }
        
        public static string MC_New_Proj {
            get {
                return ResourceManager.GetString("MC_New_Proj", resourceCulture);
            }
        }
        
        public static string MC_New_Project {
            get {
                return ResourceManager.GetString("MC_New_Project", resourceCulture);
            }
        }
        
        public static string MC_New_Routine {
            get {
                return ResourceManager.GetString("MC_New_Routine", resourceCulture);
            }
        }
        
        public static string MC_New_Version {
            get {
                return ResourceManager.GetString("MC_New_Version", resourceCulture);
            }
        }
        
        public static string MC_NewProjectDialog_BaseSetting {
            get {
                return ResourceManager.GetString("MC_NewProjectDialog_BaseSetting", resourceCulture);
            }
        }
        
        public static string MC_NewProjectDialog_FileSetting {
            get {
                return ResourceManager.GetString("MC_NewProjectDialog_FileSetting", resourceCulture);
            }
        }
        
        public static string MC_Next {
            get {
                return ResourceManager.GetString("MC_Next", resourceCulture);
            }
        }
        
        public static string MC_NEXT_Inst {
            get {
                return ResourceManager.GetString("MC_NEXT_Inst", resourceCulture);
            }
        }
        
        public static string MC_NO {
            get {
                return ResourceManager.GetString("MC_NO", resourceCulture);
            }
        }
        
        public static string MC_No_Information {
            get {
                return ResourceManager.GetString("MC_No_Information", resourceCulture);
            }
        }
        
        public static string MC_None {
            get {
                return ResourceManager.GetString("MC_None", resourceCulture);
            }
        }
        
        public static string MC_NONE_ERROR {
            get {
                return ResourceManager.GetString("MC_NONE_ERROR", resourceCulture);
            }
        }
        
        public static string MC_Normal {
            get {
                return ResourceManager.GetString("MC_Normal", resourceCulture);
            }
        }
        
        public static string MC_Not_Clear_While_Download {
            get {
                return ResourceManager.GetString("MC_Not_Clear_While_Download", resourceCulture);
            }
        }
        
        public static string MC_Not_Command {
            get {
                return ResourceManager.GetString("MC_Not_Command", resourceCulture);
            }
        }
        
        public static string MC_Not_Compiled {
            get {
                return ResourceManager.GetString("MC_Not_Compiled", resourceCulture);
            }
        }
        
        public static string MC_Not_Enabled {
            get {
                return ResourceManager.GetString("MC_Not_Enabled", resourceCulture);
            }
        }
        
        public static string MC_Not_Support_Jog_Mode {
            get {
                return ResourceManager.GetString("MC_Not_Support_Jog_Mode", resourceCulture);
            }
        }
        
        public static string MC_Not_Support_Pdo_Mapping {
            get {
                return ResourceManager.GetString("MC_Not_Support_Pdo_Mapping", resourceCulture);
            }
        }
        
        public static string MC_Number {
            get {
                return ResourceManager.GetString("MC_Number", resourceCulture);
            }
        }
        
        public static string MC_Number_Lock {
            get {
                return ResourceManager.GetString("MC_Number_Lock", resourceCulture);
            }
        }
        
        public static string MC_Number_Of_Additions {
            get {
                return ResourceManager.GetString("MC_Number_Of_Additions", resourceCulture);
            }
        }
        
        public static string MC_Number_Of_Pulse_Segements {
            get {
                return ResourceManager.GetString("MC_Number_Of_Pulse_Segements", resourceCulture);
            }
        }
        
        public static string MC_Number_Of_Retransmission {
            get {
                return ResourceManager.GetString("MC_Number_Of_Retransmission", resourceCulture);
            }
        }
        
        public static string MC_Object {
            get {
                return ResourceManager.GetString("MC_Object", resourceCulture);
            }
        }
        
        public static string MC_Oblique {
            get {
                return ResourceManager.GetString("MC_Oblique", resourceCulture);
            }
        }
        
        public static string MC_Oblique_Bold {
            get {
                return ResourceManager.GetString("MC_Oblique_Bold", resourceCulture);
            }
        }
        
        public static string MC_OCode_Inconsistent {
            get {
                return ResourceManager.GetString("MC_OCode_Inconsistent", resourceCulture);
            }
        }
        
        public static string MC_OCode_Invalid {
            get {
                return ResourceManager.GetString("MC_OCode_Invalid", resourceCulture);
            }
        }
        
        public static string MC_OCode_Repeat {
            get {
                return ResourceManager.GetString("MC_OCode_Repeat", resourceCulture);
            }
        }
        
        public static string MC_Offset {
            get {
                return ResourceManager.GetString("MC_Offset", resourceCulture);
            }
        }
        
        public static string MC_Offset_Element_Select {
            get {
                return ResourceManager.GetString("MC_Offset_Element_Select", resourceCulture);
            }
        }
        
        public static string MC_ON_OFF_CurrentValue {
            get {
                return ResourceManager.GetString("MC_ON_OFF_CurrentValue", resourceCulture);
            }
        }
        
        public static string MC_On_Off_Value {
            get {
                return ResourceManager.GetString("MC_On_Off_Value", resourceCulture);
            }
        }
        
        public static string MC_Online_Debug {
            get {
                return ResourceManager.GetString("MC_Online_Debug", resourceCulture);
            }
        }
        
        public static string MC_OnlyControl {
            get {
                return ResourceManager.GetString("MC_OnlyControl", resourceCulture);
            }
        }
        
        public static string MC_Open {
            get {
                return ResourceManager.GetString("MC_Open", resourceCulture);
            }
        }
        
        public static string MC_Open_Error {
            get {
                return ResourceManager.GetString("MC_Open_Error", resourceCulture);
            }
        }
        
        public static string MC_Open_Folder_File {
            get {
                return ResourceManager.GetString("MC_Open_Folder_File", resourceCulture);
            }
        }
        
        public static string MC_Open_GCode_File {
            get {
                return ResourceManager.GetString("MC_Open_GCode_File", resourceCulture);
            }
        }
        
        public static string MC_Open_Proj {
            get {
                return ResourceManager.GetString("MC_Open_Proj", resourceCulture);
            }
        }
        
        public static string MC_Open_Project {
            get {
                return ResourceManager.GetString("MC_Open_Project", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_AcceptClause {
            get {
                return ResourceManager.GetString("MC_OpenNotion_AcceptClause", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_Clause {
            get {
                return ResourceManager.GetString("MC_OpenNotion_Clause", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_Continue {
            get {
                return ResourceManager.GetString("MC_OpenNotion_Continue", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_FuncNameExist {
            get {
                return ResourceManager.GetString("MC_OpenNotion_FuncNameExist", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_FuncNameInfliction {
            get {
                return ResourceManager.GetString("MC_OpenNotion_FuncNameInfliction", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_HasClause {
            get {
                return ResourceManager.GetString("MC_OpenNotion_HasClause", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_LaterVersion {
            get {
                return ResourceManager.GetString("MC_OpenNotion_LaterVersion", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_LowerVersion {
            get {
                return ResourceManager.GetString("MC_OpenNotion_LowerVersion", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_MoreInfo {
            get {
                return ResourceManager.GetString("MC_OpenNotion_MoreInfo", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_OpenLaterVersion1 {
            get {
                return ResourceManager.GetString("MC_OpenNotion_OpenLaterVersion1", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_OpenLowerVersion {
            get {
                return ResourceManager.GetString("MC_OpenNotion_OpenLowerVersion", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_Password {
            get {
                return ResourceManager.GetString("MC_OpenNotion_Password", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_PasswordAccepted {
            get {
                return ResourceManager.GetString("MC_OpenNotion_PasswordAccepted", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_PasswordAssert {
            get {
                return ResourceManager.GetString("MC_OpenNotion_PasswordAssert", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_PasswordInput {
            get {
                return ResourceManager.GetString("MC_OpenNotion_PasswordInput", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_PasswordShow {
            get {
                return ResourceManager.GetString("MC_OpenNotion_PasswordShow", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_RemoveLibrary {
            get {
                return ResourceManager.GetString("MC_OpenNotion_RemoveLibrary", resourceCulture);
            }
        }
        
        public static string MC_OpenNotion_Title {
            get {
                return ResourceManager.GetString("MC_OpenNotion_Title", resourceCulture);
            }
        }
        
        public static string MC_Operate {
            get {
                return ResourceManager.GetString("MC_Operate", resourceCulture);
            }
        }
        
        public static string MC_Operation_Failed {
            get {
                return ResourceManager.GetString("MC_Operation_Failed", resourceCulture);
            }
        }
        
        public static string MC_Operation_Mode {
            get {
                return ResourceManager.GetString("MC_Operation_Mode", resourceCulture);
            }
        }
        
        public static string MC_Optimize_Vertex {
            get {
                return ResourceManager.GetString("MC_Optimize_Vertex", resourceCulture);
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
