namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC_Element_Value_Modify {
            get {
                return ResourceManager.GetString("MC_Element_Value_Modify", resourceCulture);
            }
        }
        
        public static string MC_Ellipse {
            get {
                return ResourceManager.GetString("MC_Ellipse", resourceCulture);
            }
        }
        
        public static string MC_Ellipse_Axis_EndPoint {
            get {
                return ResourceManager.GetString("MC_Ellipse_Axis_EndPoint", resourceCulture);
            }
        }
        
        public static string MC_Ellipse_Center {
            get {
                return ResourceManager.GetString("MC_Ellipse_Center", resourceCulture);
            }
        }
        
        public static string MC_Elliptical_Arc {
            get {
                return ResourceManager.GetString("MC_Elliptical_Arc", resourceCulture);
            }
        }
        
        public static string MC_EllipticalArc {
            get {
                return ResourceManager.GetString("MC_EllipticalArc", resourceCulture);
            }
        }
        
        public static string MC_Elongate {
            get {
                return ResourceManager.GetString("MC_Elongate", resourceCulture);
            }
        }
        
        public static string MC_Emergency_Stop {
            get {
                return ResourceManager.GetString("MC_Emergency_Stop", resourceCulture);
            }
        }
        
        public static string MC_Empty {
            get {
                return ResourceManager.GetString("MC_Empty", resourceCulture);
            }
        }
        
        public static string MC_Enable {
            get {
                return ResourceManager.GetString("MC_Enable", resourceCulture);
            }
        }
        
        public static string MC_Enable_Absolute_Encoding {
            get {
                return ResourceManager.GetString("MC_Enable_Absolute_Encoding", resourceCulture);
            }
        }
        
        public static string MC_Enable_Disable {
            get {
                return ResourceManager.GetString("MC_Enable_Disable", resourceCulture);
            }
        }
        
        public static string MC_Enable_Extension {
            get {
                return ResourceManager.GetString("MC_Enable_Extension", resourceCulture);
            }
        }
        
        public static string MC_Enable_Filter_Time {
            get {
                return ResourceManager.GetString("MC_Enable_Filter_Time", resourceCulture);
            }
        }
        
        public static string MC_Enable_Hardware_Filter {
            get {
                return ResourceManager.GetString("MC_Enable_Hardware_Filter", resourceCulture);
            }
        }
        
        public static string MC_Enable_High_Speed_Pulse {
            get {
                return ResourceManager.GetString("MC_Enable_High_Speed_Pulse", resourceCulture);
            }
        }
        
        public static string MC_Enable_Selected_Items {
            get {
                return ResourceManager.GetString("MC_Enable_Selected_Items", resourceCulture);
            }
        }
        
        public static string MC_Enabled {
            get {
                return ResourceManager.GetString("MC_Enabled", resourceCulture);
            }
        }
        
        public static string MC_Encoder_Mode {
            get {
                return ResourceManager.GetString("MC_Encoder_Mode", resourceCulture);
            }
        }
        
        public static string MC_End_Action {
            get {
                return ResourceManager.GetString("MC_End_Action", resourceCulture);
            }
        }
        
        public static string MC_End_Frequency {
            get {
                return ResourceManager.GetString("MC_End_Frequency", resourceCulture);
            }
        }
        
        public static string MC_End_X {
            get {
                return ResourceManager.GetString("MC_End_X", resourceCulture);
            }
        }
        
        public static string MC_End_Y {
            get {
                return ResourceManager.GetString("MC_End_Y", resourceCulture);
            }
        }
        
        public static string MC_EndAngle {
            get {
                return ResourceManager.GetString("MC_EndAngle", resourceCulture);
            }
        }
        
        public static string MC_EndPoint {
            get {
                return ResourceManager.GetString("MC_EndPoint", resourceCulture);
            }
        }
        
        public static string MC_Endpoint_Axis {
            get {
                return ResourceManager.GetString("MC_Endpoint_Axis", resourceCulture);
            }
        }
        
        public static string MC_EndValue {
            get {
                return ResourceManager.GetString("MC_EndValue", resourceCulture);
            }
        }
        
        public static string MC_English {
            get {
                return ResourceManager.GetString("MC_English", resourceCulture);
            }
        }
        
        public static string MC_Ensure {
            get {
                return ResourceManager.GetString("MC_Ensure", resourceCulture);
            }
        }
        
        public static string MC_Ensure_Remove {
            get {
                return ResourceManager.GetString("MC_Ensure_Remove", resourceCulture);
            }
        }
        
        public static string MC_Ensure_Remove_Bus {
            get {
                return ResourceManager.GetString("MC_Ensure_Remove_Bus", resourceCulture);
            }
        }
        
        public static string MC_Enter_Password {
            get {
                return ResourceManager.GetString("MC_Enter_Password", resourceCulture);
            }
        }
        
        public static string MC_Enter_Sort {
            get {
                return ResourceManager.GetString("MC_Enter_Sort", resourceCulture);
            }
        }
        
        public static string MC_Entry_Already_Exists {
            get {
                return ResourceManager.GetString("MC_Entry_Already_Exists", resourceCulture);
            }
        }
        
        public static string MC_EPCS_CHECK_ID_ERROR {
            get {
                return ResourceManager.GetString("MC_EPCS_CHECK_ID_ERROR", resourceCulture);
            }
        }
        
        public static string MC_EPCS_ERASE_BULK_ERROR {
            get {
                return ResourceManager.GetString("MC_EPCS_ERASE_BULK_ERROR", resourceCulture);
            }
        }
        
        public static string MC_EPCS_UPDATE_PACKNUM_ERROR {
            get {
                return ResourceManager.GetString("MC_EPCS_UPDATE_PACKNUM_ERROR", resourceCulture);
            }
        }
        
        public static string MC_EPCS_UPDATE_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("MC_EPCS_UPDATE_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        public static string MC_EPLSR_Inst {
            get {
                return ResourceManager.GetString("MC_EPLSR_Inst", resourceCulture);
            }
        }
        
        public static string MC_Equivalency {
            get {
                return ResourceManager.GetString("MC_Equivalency", resourceCulture);
            }
        }
        
        public static string MC_Error {
            get {
                return ResourceManager.GetString("MC_Error", resourceCulture);
            }
        }
        
        public static string MC_Error_0 {
            get {
                return ResourceManager.GetString("MC_Error_0", resourceCulture);
            }
        }
        
        public static string MC_Error_Frame_Count {
            get {
                return ResourceManager.GetString("MC_Error_Frame_Count", resourceCulture);
            }
        }
        
        public static string MC_Error_List {
            get {
                return ResourceManager.GetString("MC_Error_List", resourceCulture);
            }
        }
        
        public static string MC_Error_VerticalLineBorder {
            get {
                return ResourceManager.GetString("MC_Error_VerticalLineBorder", resourceCulture);
            }
        }
        
        public static string MC_Error_VerticalLineUnder {
            get {
                return ResourceManager.GetString("MC_Error_VerticalLineUnder", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3000 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3000", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3001 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3001", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3002 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3002", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3003 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3003", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3004 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3004", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3005 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3005", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3006 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3006", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3007 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3007", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3008 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3008", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3009 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3009", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3010 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3010", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3011 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3011", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3012 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3012", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3013 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3013", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3014 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3014", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3015 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3015", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3016 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3016", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3017 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3017", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3018 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3018", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3019 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3019", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3020 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3020", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3021 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3021", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3022 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3022", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3023 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3023", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3024 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3024", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3025 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3025", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3026 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3026", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3027 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3027", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3028 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3028", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3029 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3029", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3030 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3030", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3031 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3031", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3032 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3032", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3033 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3033", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3034 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3034", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3035 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3035", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3036 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3036", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3037 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3037", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3038 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3038", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3039 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3039", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3040 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3040", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3041 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3041", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3042 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3042", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3043 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3043", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3044 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3044", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3045 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3045", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3046 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3046", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3047 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3047", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3048 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3048", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3049 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3049", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3050 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3050", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3051 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3051", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3052 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3052", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3053 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3053", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3054 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3054", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3055 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3055", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3056 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3056", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3057 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3057", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3058 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3058", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3059 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3059", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3060 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3060", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3061 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3061", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3062 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3062", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3063 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3063", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3064 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3064", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3065 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3065", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3066 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3066", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3067 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3067", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3068 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3068", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3069 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3069", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3070 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3070", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_3071 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3071", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4000 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4000", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4001 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4001", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4002 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4002", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4003 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4003", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4004 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4004", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4005 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4005", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4006 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4006", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4007 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4007", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4008 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4008", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4009 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4009", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4010 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4010", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4011 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4011", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4012 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4012", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4013 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4013", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4014 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4014", resourceCulture);
            }
        }
        
        public static string MC_ErrorMsg_4015 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4015", resourceCulture);
            }
        }
        
        public static string MC_ErrorReportWindow_Error {
            get {
                return ResourceManager.GetString("MC_ErrorReportWindow_Error", resourceCulture);
            }
        }
        
        public static string MC_ErrorReportWindow_Explanation {
            get {
                return ResourceManager.GetString("MC_ErrorReportWindow_Explanation", resourceCulture);
            }
        }
        
        public static string MC_ErrorReportWindow_Info {
            get {
                return ResourceManager.GetString("MC_ErrorReportWindow_Info", resourceCulture);
            }
        }
        
        public static string MC_ErrorReportWindow_Warning {
            get {
                return ResourceManager.GetString("MC_ErrorReportWindow_Warning", resourceCulture);
            }
        }
        
        public static string MC_ESC_Build {
            get {
                return ResourceManager.GetString("MC_ESC_Build", resourceCulture);
            }
        }
        
        public static string MC_ESC_Memory {
            get {
                return ResourceManager.GetString("MC_ESC_Memory", resourceCulture);
            }
        }
        
        public static string MC_ESC_Reset_Control {
            get {
                return ResourceManager.GetString("MC_ESC_Reset_Control", resourceCulture);
            }
        }
        
        public static string MC_ESC_Type {
            get {
                return ResourceManager.GetString("MC_ESC_Type", resourceCulture);
            }
        }
        
        public static string MC_Escape {
            get {
                return ResourceManager.GetString("MC_Escape", resourceCulture);
            }
        }
        
        public static string MC_ESCStatus_Init {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Init", resourceCulture);
            }
        }
        
        public static string MC_ESCStatus_Op {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Op", resourceCulture);
            }
        }
        
        public static string MC_ESCStatus_Pre_Op {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Pre_Op", resourceCulture);
            }
        }
        
        public static string MC_ESCStatus_Safe_Op {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Safe_Op", resourceCulture);
            }
        }
        
        public static string MC_ESCStatus_Unknown {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Unknown", resourceCulture);
            }
        }
        
        public static string MC_EtherCat {
            get {
                return ResourceManager.GetString("MC_EtherCat", resourceCulture);
            }
        }
        
        public static string MC_EtherCAT_Check {
            get {
                return ResourceManager.GetString("MC_EtherCAT_Check", resourceCulture);
            }
        }
        
        public static string MC_EtherCat_Config {
            get {
                return ResourceManager.GetString("MC_EtherCat_Config", resourceCulture);
            }
        }
        
        public static string MC_EtherCat_Master_Station {
            get {
                return ResourceManager.GetString("MC_EtherCat_Master_Station", resourceCulture);
            }
        }
        
        public static string MC_EtherCat_Master_Station_Unused {
            get {
                return ResourceManager.GetString("MC_EtherCat_Master_Station_Unused", resourceCulture);
            }
        }
        
        public static string MC_EtherCAT_Monitor {
            get {
                return ResourceManager.GetString("MC_EtherCAT_Monitor", resourceCulture);
            }
        }
        
        public static string MC_EtherCATSlaveDeviceLoading {
            get {
                return ResourceManager.GetString("MC_EtherCATSlaveDeviceLoading", resourceCulture);
            }
        }
        
        public static string MC_EtherNet {
            get {
                return ResourceManager.GetString("MC_EtherNet", resourceCulture);
            }
        }
        
        public static string MC_Example {
            get {
                return ResourceManager.GetString("MC_Example", resourceCulture);
            }
        }
        
        public static string MC_Exceed_Adddress {
            get {
                return ResourceManager.GetString("MC_Exceed_Adddress", resourceCulture);
            }
        }
        
        public static string MC_Exceed_Max_Line_Limit {
            get {
                return ResourceManager.GetString("MC_Exceed_Max_Line_Limit", resourceCulture);
            }
        }
        
        public static string MC_Exclude_Path {
            get {
                return ResourceManager.GetString("MC_Exclude_Path", resourceCulture);
            }
        }
        
        public static string MC_Exclude_Path_ToolTip {
            get {
                return ResourceManager.GetString("MC_Exclude_Path_ToolTip", resourceCulture);
            }
        }
        
        public static string MC_Excluded_Pdo {
            get {
                return ResourceManager.GetString("MC_Excluded_Pdo", resourceCulture);
            }
        }
        
        public static string MC_Execution_Number {
            get {
                return ResourceManager.GetString("MC_Execution_Number", resourceCulture);
            }
        }
        
        public static string MC_Exist_incomplete_Sort {
            get {
                return ResourceManager.GetString("MC_Exist_incomplete_Sort", resourceCulture);
            }
        }
        
        public static string MC_Exist_Sort {
            get {
                return ResourceManager.GetString("MC_Exist_Sort", resourceCulture);
            }
        }
        
        public static string MC_Exist_Sorted_Paths {
            get {
                return ResourceManager.GetString("MC_Exist_Sorted_Paths", resourceCulture);
            }
        }
        
        public static string MC_Exit {
            get {
                return ResourceManager.GetString("MC_Exit", resourceCulture);
            }
        }
        
        public static string MC_Exit_Mode {
            get {
                return ResourceManager.GetString("MC_Exit_Mode", resourceCulture);
            }
        }
        
        public static string MC_ExModuleCheck_ERROR {
            get {
                return ResourceManager.GetString("MC_ExModuleCheck_ERROR", resourceCulture);
            }
        }
        
        public static string MC_ExModulePara_ERROR {
            get {
                return ResourceManager.GetString("MC_ExModulePara_ERROR", resourceCulture);
            }
        }
        
        public static string MC_EXP_Operation {
            get {
                return ResourceManager.GetString("MC_EXP_Operation", resourceCulture);
            }
        }
        
        public static string MC_Expand {
            get {
                return ResourceManager.GetString("MC_Expand", resourceCulture);
            }
        }
        
        public static string MC_Expand_All {
            get {
                return ResourceManager.GetString("MC_Expand_All", resourceCulture);
            }
        }
        
        public static string MC_Expand_Collapsed {
            get {
                return ResourceManager.GetString("MC_Expand_Collapsed", resourceCulture);
            }
        }
        
        public static string MC_Expand_Module_Settings {
            get {
                return ResourceManager.GetString("MC_Expand_Module_Settings", resourceCulture);
            }
        }
        
        public static string MC_Expansion_Module_Check {
            get {
                return ResourceManager.GetString("MC_Expansion_Module_Check", resourceCulture);
            }
        }
        
        public static string MC_Expansion_Module_Check_Message {
            get {
                return ResourceManager.GetString("MC_Expansion_Module_Check_Message", resourceCulture);
            }
        }
        
        public static string MC_Expansion_UsedRegisters {
            get {
                return ResourceManager.GetString("MC_Expansion_UsedRegisters", resourceCulture);
            }
        }
        
        public static string MC_ExpansionModule_Sort {
            get {
                return ResourceManager.GetString("MC_ExpansionModule_Sort", resourceCulture);
            }
        }
        
        public static string MC_Export {
            get {
                return ResourceManager.GetString("MC_Export", resourceCulture);
            }
        }
        
        public static string MC_Export_CSV {
            get {
                return ResourceManager.GetString("MC_Export_CSV", resourceCulture);
            }
        }
        
        public static string MC_Export_Failed {
            get {
                return ResourceManager.GetString("MC_Export_Failed", resourceCulture);
            }
        }
        
        public static string MC_Export_GCode {
            get {
                return ResourceManager.GetString("MC_Export_GCode", resourceCulture);
            }
        }
        
        public static string MC_Expr_Type_Error {
            get {
                return ResourceManager.GetString("MC_Expr_Type_Error", resourceCulture);
            }
        }
        
        public static string MC_Expression_Error {
            get {
                return ResourceManager.GetString("MC_Expression_Error", resourceCulture);
            }
        }
        
        public static string MC_Extend_Function {
            get {
                return ResourceManager.GetString("MC_Extend_Function", resourceCulture);
            }
        }
        
        public static string MC_Extend_PDI_Config {
            get {
                return ResourceManager.GetString("MC_Extend_PDI_Config", resourceCulture);
            }
        }
        
        public static string MC_Extension {
            get {
                return ResourceManager.GetString("MC_Extension", resourceCulture);
            }
        }
        
        public static string MC_FACT_Inst {
            get {
                return ResourceManager.GetString("MC_FACT_Inst", resourceCulture);
            }
        }
        
        public static string MC_Falling_Edge {
            get {
                return ResourceManager.GetString("MC_Falling_Edge", resourceCulture);
            }
        }
        
        public static string MC_Feed_Override {
            get {
                return ResourceManager.GetString("MC_Feed_Override", resourceCulture);
            }
        }
        
        public static string MC_Feedback_Pulse {
            get {
                return ResourceManager.GetString("MC_Feedback_Pulse", resourceCulture);
            }
        }
        
        public static string MC_File {
            get {
                return ResourceManager.GetString("MC_File", resourceCulture);
            }
        }
        
        public static string MC_File_Allow_Close {
            get {
                return ResourceManager.GetString("MC_File_Allow_Close", resourceCulture);
            }
        }
        
        public static string MC_File_Changed_Outer {
            get {
                return ResourceManager.GetString("MC_File_Changed_Outer", resourceCulture);
            }
        }
        
        public static string MC_File_Convert {
            get {
                return ResourceManager.GetString("MC_File_Convert", resourceCulture);
            }
        }
        
        public static string MC_File_Converter {
            get {
                return ResourceManager.GetString("MC_File_Converter", resourceCulture);
            }
        }
        
        public static string MC_File_Exist_In_List {
            get {
                return ResourceManager.GetString("MC_File_Exist_In_List", resourceCulture);
            }
        }
        
        public static string MC_File_Name {
            get {
                return ResourceManager.GetString("MC_File_Name", resourceCulture);
            }
        }
        
        public static string MC_File_Name_Contanin_Illegal_Char {
            get {
                return ResourceManager.GetString("MC_File_Name_Contanin_Illegal_Char", resourceCulture);
            }
        }
        
        public static string MC_File_Name_Format_Illegal {
            get {
                return ResourceManager.GetString("MC_File_Name_Format_Illegal", resourceCulture);
            }
        }
        
        public static string MC_File_Name_illegal {
            get {
                return ResourceManager.GetString("MC_File_Name_illegal", resourceCulture);
            }
        }
        
        public static string MC_File_Name_Not_Chinese_Char {
            get {
                return ResourceManager.GetString("MC_File_Name_Not_Chinese_Char", resourceCulture);
            }
        }
        
        public static string MC_File_Name_Too_Long {
            get {
                return ResourceManager.GetString("MC_File_Name_Too_Long", resourceCulture);
            }
        }
        
        public static string MC_File_Not_Exist {
            get {
                return ResourceManager.GetString("MC_File_Not_Exist", resourceCulture);
            }
        }
        
        public static string MC_File_Override {
            get {
                return ResourceManager.GetString("MC_File_Override", resourceCulture);
            }
        }
        
        public static string MC_File_Select {
            get {
                return ResourceManager.GetString("MC_File_Select", resourceCulture);
            }
        }
        
        public static string MC_File_Select_To_Do {
            get {
                return ResourceManager.GetString("MC_File_Select_To_Do", resourceCulture);
            }
        }
        
        public static string MC_File_Sync_Error {
            get {
                return ResourceManager.GetString("MC_File_Sync_Error", resourceCulture);
            }
        }
        
        public static string MC_File_Sync_Not_Local {
            get {
                return ResourceManager.GetString("MC_File_Sync_Not_Local", resourceCulture);
            }
        }
    }
}
