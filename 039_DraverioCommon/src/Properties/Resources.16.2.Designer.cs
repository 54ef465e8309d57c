namespace Draverio.Common.Properties {
    public partial class Resources {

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

        public static string MC_PDI_SM_Change {
            get {
                return ResourceManager.GetString("MC_PDI_SM_Change", resourceCulture);
            }
        }

        public static string MC_PDI_SM_Start {
            get {
                return ResourceManager.GetString("MC_PDI_SM_Start", resourceCulture);
            }
        }

        public static string MC_Pdo_Assignment {
            get {
                return ResourceManager.GetString("MC_Pdo_Assignment", resourceCulture);
            }
        }

        public static string MC_Pdo_Content {
            get {
                return ResourceManager.GetString("MC_Pdo_Content", resourceCulture);
            }
        }

        public static string MC_Pdo_List {
            get {
                return ResourceManager.GetString("MC_Pdo_List", resourceCulture);
            }
        }

        public static string MC_PerformanceSetting {
            get {
                return ResourceManager.GetString("MC_PerformanceSetting", resourceCulture);
            }
        }

        public static string MC_Perimeter {
            get {
                return ResourceManager.GetString("MC_Perimeter", resourceCulture);
            }
        }

        public static string MC_Period_Setting {
            get {
                return ResourceManager.GetString("MC_Period_Setting", resourceCulture);
            }
        }

        public static string MC_Phys_RW_Offset {
            get {
                return ResourceManager.GetString("MC_Phys_RW_Offset", resourceCulture);
            }
        }

        public static string MC_Phys_Start_Address {
            get {
                return ResourceManager.GetString("MC_Phys_Start_Address", resourceCulture);
            }
        }

        public static string MC_Phys_Start_Bit {
            get {
                return ResourceManager.GetString("MC_Phys_Start_Bit", resourceCulture);
            }
        }

        public static string MC_PID_Control_Dead_Zone {
            get {
                return ResourceManager.GetString("MC_PID_Control_Dead_Zone", resourceCulture);
            }
        }

        public static string MC_PID_Inst {
            get {
                return ResourceManager.GetString("MC_PID_Inst", resourceCulture);
            }
        }

        public static string MC_PID_Output {
            get {
                return ResourceManager.GetString("MC_PID_Output", resourceCulture);
            }
        }

        public static string MC_PID_ProcessVariable {
            get {
                return ResourceManager.GetString("MC_PID_ProcessVariable", resourceCulture);
            }
        }

        public static string MC_PIDLoop {
            get {
                return ResourceManager.GetString("MC_PIDLoop", resourceCulture);
            }
        }

        public static string MC_PIDMode_Handle {
            get {
                return ResourceManager.GetString("MC_PIDMode_Handle", resourceCulture);
            }
        }

        public static string MC_Pitch_Config {
            get {
                return ResourceManager.GetString("MC_Pitch_Config", resourceCulture);
            }
        }

        public static string MC_Pitch_Error_Compensation {
            get {
                return ResourceManager.GetString("MC_Pitch_Error_Compensation", resourceCulture);
            }
        }

        public static string MC_PlatSys {
            get {
                return ResourceManager.GetString("MC_PlatSys", resourceCulture);
            }
        }

        public static string MC_PlatSys1 {
            get {
                return ResourceManager.GetString("MC_PlatSys1", resourceCulture);
            }
        }

        public static string MC_PlatSys2 {
            get {
                return ResourceManager.GetString("MC_PlatSys2", resourceCulture);
            }
        }

        public static string MC_PlatSys3 {
            get {
                return ResourceManager.GetString("MC_PlatSys3", resourceCulture);
            }
        }

        public static string MC_PlatSys4 {
            get {
                return ResourceManager.GetString("MC_PlatSys4", resourceCulture);
            }
        }

        public static string MC_PlatSys5 {
            get {
                return ResourceManager.GetString("MC_PlatSys5", resourceCulture);
            }
        }

        public static string MC_PlatSysSelect {
            get {
                return ResourceManager.GetString("MC_PlatSysSelect", resourceCulture);
            }
        }

        public static string MC_PLC_Analog_Quantity {
            get {
                return ResourceManager.GetString("MC_PLC_Analog_Quantity", resourceCulture);
            }
        }

        public static string MC_PLC_Axis {
            get {
                return ResourceManager.GetString("MC_PLC_Axis", resourceCulture);
            }
        }

        public static string MC_PLC_Communication_Parameters {
            get {
                return ResourceManager.GetString("MC_PLC_Communication_Parameters", resourceCulture);
            }
        }

        public static string MC_PLC_Device_Model {
            get {
                return ResourceManager.GetString("MC_PLC_Device_Model", resourceCulture);
            }
        }

        public static string MC_PLC_Expansion_Module {
            get {
                return ResourceManager.GetString("MC_PLC_Expansion_Module", resourceCulture);
            }
        }

        public static string MC_PLC_Filter_Parameters {
            get {
                return ResourceManager.GetString("MC_PLC_Filter_Parameters", resourceCulture);
            }
        }

        public static string MC_PLC_Iap_Update {
            get {
                return ResourceManager.GetString("MC_PLC_Iap_Update", resourceCulture);
            }
        }

        public static string MC_PLC_Password_Setting {
            get {
                return ResourceManager.GetString("MC_PLC_Password_Setting", resourceCulture);
            }
        }

        public static string MC_PLC_Reset {
            get {
                return ResourceManager.GetString("MC_PLC_Reset", resourceCulture);
            }
        }

        public static string MC_PLC_Reset_Message {
            get {
                return ResourceManager.GetString("MC_PLC_Reset_Message", resourceCulture);
            }
        }

        public static string MC_PLC_Reset_Success {
            get {
                return ResourceManager.GetString("MC_PLC_Reset_Success", resourceCulture);
            }
        }

        public static string MC_PLC_Reseting {
            get {
                return ResourceManager.GetString("MC_PLC_Reseting", resourceCulture);
            }
        }

        public static string MC_PLC_Retentive_Zone_Settings {
            get {
                return ResourceManager.GetString("MC_PLC_Retentive_Zone_Settings", resourceCulture);
            }
        }

        public static string MC_PLC_Status {
            get {
                return ResourceManager.GetString("MC_PLC_Status", resourceCulture);
            }
        }

        public static string MC_PLC_Status_Change_Error {
            get {
                return ResourceManager.GetString("MC_PLC_Status_Change_Error", resourceCulture);
            }
        }

        public static string MC_PLC_Status_To_Run {
            get {
                return ResourceManager.GetString("MC_PLC_Status_To_Run", resourceCulture);
            }
        }

        public static string MC_PLC_Status_To_Stop {
            get {
                return ResourceManager.GetString("MC_PLC_Status_To_Stop", resourceCulture);
            }
        }

        public static string MC_PLC_Type {
            get {
                return ResourceManager.GetString("MC_PLC_Type", resourceCulture);
            }
        }

        public static string MC_PLC_Type_Not_Equal {
            get {
                return ResourceManager.GetString("MC_PLC_Type_Not_Equal", resourceCulture);
            }
        }

        public static string MC_Please_Select {
            get {
                return ResourceManager.GetString("MC_Please_Select", resourceCulture);
            }
        }

        public static string MC_Please_Select_DownData {
            get {
                return ResourceManager.GetString("MC_Please_Select_DownData", resourceCulture);
            }
        }

        public static string MC_Please_Select_Range {
            get {
                return ResourceManager.GetString("MC_Please_Select_Range", resourceCulture);
            }
        }

        public static string MC_Please_Select_Slave_To_Monitor {
            get {
                return ResourceManager.GetString("MC_Please_Select_Slave_To_Monitor", resourceCulture);
            }
        }

        public static string MC_Please_Select_UpData {
            get {
                return ResourceManager.GetString("MC_Please_Select_UpData", resourceCulture);
            }
        }

        public static string MC_PleaseSelectPdoWrapperFirst {
            get {
                return ResourceManager.GetString("MC_PleaseSelectPdoWrapperFirst", resourceCulture);
            }
        }

        public static string MC_PleaseSelectSmWrapperFirst {
            get {
                return ResourceManager.GetString("MC_PleaseSelectSmWrapperFirst", resourceCulture);
            }
        }

        public static string MC_PLS_ACCTIME_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_ACCTIME_ERROR", resourceCulture);
            }
        }

        public static string MC_PLS_Block_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_PLS_Block_Buffer_Error", resourceCulture);
            }
        }

        public static string MC_PLS_FIRST_PART_FREQ_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_FIRST_PART_FREQ_ERROR", resourceCulture);
            }
        }

        public static string MC_PLS_FREQ_LOW_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_FREQ_LOW_ERROR", resourceCulture);
            }
        }

        public static string MC_PLS_ILLEGAL_ACC_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_ILLEGAL_ACC_ERROR", resourceCulture);
            }
        }

        public static string MC_PLS_LAST_PART_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_LAST_PART_ERROR", resourceCulture);
            }
        }

        public static string MC_PLS_PART_NUM_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_PART_NUM_ERROR", resourceCulture);
            }
        }

        public static string MC_PLS_PART_PLSNUM_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_PART_PLSNUM_ERROR", resourceCulture);
            }
        }

        public static string MC_PLS_Table_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_PLS_Table_Buffer_Error", resourceCulture);
            }
        }

        public static string MC_PLSA_Inst {
            get {
                return ResourceManager.GetString("MC_PLSA_Inst", resourceCulture);
            }
        }

        public static string MC_PLSBlockDialog_Title {
            get {
                return ResourceManager.GetString("MC_PLSBlockDialog_Title", resourceCulture);
            }
        }

        public static string MC_PLSF_Inst {
            get {
                return ResourceManager.GetString("MC_PLSF_Inst", resourceCulture);
            }
        }

        public static string MC_PLSNEXT_Inst {
            get {
                return ResourceManager.GetString("MC_PLSNEXT_Inst", resourceCulture);
            }
        }

        public static string MC_PlsParams_AddrOverLimit {
            get {
                return ResourceManager.GetString("MC_PlsParams_AddrOverLimit", resourceCulture);
            }
        }

        public static string MC_PLSR_Inst {
            get {
                return ResourceManager.GetString("MC_PLSR_Inst", resourceCulture);
            }
        }

        public static string MC_PLSRD_Inst {
            get {
                return ResourceManager.GetString("MC_PLSRD_Inst", resourceCulture);
            }
        }

        public static string MC_PLSSTOP_Inst {
            get {
                return ResourceManager.GetString("MC_PLSSTOP_Inst", resourceCulture);
            }
        }

        public static string MC_PLSY_Inst {
            get {
                return ResourceManager.GetString("MC_PLSY_Inst", resourceCulture);
            }
        }

        public static string MC_Plugin {
            get {
                return ResourceManager.GetString("MC_Plugin", resourceCulture);
            }
        }

        public static string MC_Plugin_Management {
            get {
                return ResourceManager.GetString("MC_Plugin_Management", resourceCulture);
            }
        }

        public static string MC_Plugin_Name {
            get {
                return ResourceManager.GetString("MC_Plugin_Name", resourceCulture);
            }
        }

        public static string MC_Polar_Axis_Capture {
            get {
                return ResourceManager.GetString("MC_Polar_Axis_Capture", resourceCulture);
            }
        }

        public static string MC_Pole {
            get {
                return ResourceManager.GetString("MC_Pole", resourceCulture);
            }
        }

        public static string MC_POLY_ACTime {
            get {
                return ResourceManager.GetString("MC_POLY_ACTime", resourceCulture);
            }
        }

        public static string MC_POLY_AddArch {
            get {
                return ResourceManager.GetString("MC_POLY_AddArch", resourceCulture);
            }
        }

        public static string MC_POLY_AddLine {
            get {
                return ResourceManager.GetString("MC_POLY_AddLine", resourceCulture);
            }
        }

        public static string MC_POLY_ArchRadius {
            get {
                return ResourceManager.GetString("MC_POLY_ArchRadius", resourceCulture);
            }
        }

        public static string MC_POLY_ArchType {
            get {
                return ResourceManager.GetString("MC_POLY_ArchType", resourceCulture);
            }
        }

        public static string MC_POLY_Circle {
            get {
                return ResourceManager.GetString("MC_POLY_Circle", resourceCulture);
            }
        }

        public static string MC_POLY_ClkDir {
            get {
                return ResourceManager.GetString("MC_POLY_ClkDir", resourceCulture);
            }
        }

        public static string MC_POLY_Clockwise {
            get {
                return ResourceManager.GetString("MC_POLY_Clockwise", resourceCulture);
            }
        }

        public static string MC_POLY_DCTime {
            get {
                return ResourceManager.GetString("MC_POLY_DCTime", resourceCulture);
            }
        }

        public static string MC_POLY_InfArch {
            get {
                return ResourceManager.GetString("MC_POLY_InfArch", resourceCulture);
            }
        }

        public static string MC_POLY_InfrArch {
            get {
                return ResourceManager.GetString("MC_POLY_InfrArch", resourceCulture);
            }
        }

        public static string MC_POLY_InsertArch {
            get {
                return ResourceManager.GetString("MC_POLY_InsertArch", resourceCulture);
            }
        }

        public static string MC_POLY_InsertLine {
            get {
                return ResourceManager.GetString("MC_POLY_InsertLine", resourceCulture);
            }
        }

        public static string MC_POLY_LocMode {
            get {
                return ResourceManager.GetString("MC_POLY_LocMode", resourceCulture);
            }
        }

        public static string MC_POLY_NotRefTo {
            get {
                return ResourceManager.GetString("MC_POLY_NotRefTo", resourceCulture);
            }
        }

        public static string MC_POLY_OnlyControl {
            get {
                return ResourceManager.GetString("MC_POLY_OnlyControl", resourceCulture);
            }
        }

        public static string MC_POLY_OptArch {
            get {
                return ResourceManager.GetString("MC_POLY_OptArch", resourceCulture);
            }
        }

        public static string MC_POLY_OptInf {
            get {
                return ResourceManager.GetString("MC_POLY_OptInf", resourceCulture);
            }
        }

        public static string MC_POLY_RefAddr {
            get {
                return ResourceManager.GetString("MC_POLY_RefAddr", resourceCulture);
            }
        }

        public static string MC_POLY_RefMode {
            get {
                return ResourceManager.GetString("MC_POLY_RefMode", resourceCulture);
            }
        }

        public static string MC_POLY_RefTo {
            get {
                return ResourceManager.GetString("MC_POLY_RefTo", resourceCulture);
            }
        }

        public static string MC_POLY_ThreePoint {
            get {
                return ResourceManager.GetString("MC_POLY_ThreePoint", resourceCulture);
            }
        }

        public static string MC_POLY_TwoPoint {
            get {
                return ResourceManager.GetString("MC_POLY_TwoPoint", resourceCulture);
            }
        }

        public static string MC_POLY_Unclockwise {
            get {
                return ResourceManager.GetString("MC_POLY_Unclockwise", resourceCulture);
            }
        }

        public static string MC_POLY_Velocity {
            get {
                return ResourceManager.GetString("MC_POLY_Velocity", resourceCulture);
            }
        }

        public static string MC_POLY_XCenter {
            get {
                return ResourceManager.GetString("MC_POLY_XCenter", resourceCulture);
            }
        }

        public static string MC_POLY_XCircle {
            get {
                return ResourceManager.GetString("MC_POLY_XCircle", resourceCulture);
            }
        }

        public static string MC_POLY_XEnd {
            get {
                return ResourceManager.GetString("MC_POLY_XEnd", resourceCulture);
            }
        }

        public static string MC_POLY_YCenter {
            get {
                return ResourceManager.GetString("MC_POLY_YCenter", resourceCulture);
            }
        }

        public static string MC_POLY_YCircle {
            get {
                return ResourceManager.GetString("MC_POLY_YCircle", resourceCulture);
            }
        }

        public static string MC_POLY_YEnd {
            get {
                return ResourceManager.GetString("MC_POLY_YEnd", resourceCulture);
            }
        }

        public static string MC_Polygon {
            get {
                return ResourceManager.GetString("MC_Polygon", resourceCulture);
            }
        }

        public static string MC_PolyLine {
            get {
                return ResourceManager.GetString("MC_PolyLine", resourceCulture);
            }
        }

        public static string MC_POLYLINEF_Inst {
            get {
                return ResourceManager.GetString("MC_POLYLINEF_Inst", resourceCulture);
            }
        }

        public static string MC_POLYLINEI_Inst {
            get {
                return ResourceManager.GetString("MC_POLYLINEI_Inst", resourceCulture);
            }
        }

        public static string MC_PolylineSystemSettingDialog_Title {
            get {
                return ResourceManager.GetString("MC_PolylineSystemSettingDialog_Title", resourceCulture);
            }
        }

        public static string MC_Port {
            get {
                return ResourceManager.GetString("MC_Port", resourceCulture);
            }
        }

        public static string MC_Port_Description {
            get {
                return ResourceManager.GetString("MC_Port_Description", resourceCulture);
            }
        }

        public static string MC_Port_Number {
            get {
                return ResourceManager.GetString("MC_Port_Number", resourceCulture);
            }
        }

        public static string MC_Port_Number_Error {
            get {
                return ResourceManager.GetString("MC_Port_Number_Error", resourceCulture);
            }
        }

        public static string MC_Port_Number_Tooltip {
            get {
                return ResourceManager.GetString("MC_Port_Number_Tooltip", resourceCulture);
            }
        }

        public static string MC_Port_Status {
            get {
                return ResourceManager.GetString("MC_Port_Status", resourceCulture);
            }
        }

        public static string MC_Pos_Enable {
            get {
                return ResourceManager.GetString("MC_Pos_Enable", resourceCulture);
            }
        }

        public static string MC_Position {
            get {
                return ResourceManager.GetString("MC_Position", resourceCulture);
            }
        }

        public static string MC_Position_Data {
            get {
                return ResourceManager.GetString("MC_Position_Data", resourceCulture);
            }
        }

        public static string MC_Positive {
            get {
                return ResourceManager.GetString("MC_Positive", resourceCulture);
            }
        }

        public static string MC_PositiveLimitation {
            get {
                return ResourceManager.GetString("MC_PositiveLimitation", resourceCulture);
            }
        }

        public static string MC_PosLimit {
            get {
                return ResourceManager.GetString("MC_PosLimit", resourceCulture);
            }
        }

        public static string MC_POW_Inst {
            get {
                return ResourceManager.GetString("MC_POW_Inst", resourceCulture);
            }
        }

        public static string MC_Power_Down_Detect_Time {
            get {
                return ResourceManager.GetString("MC_Power_Down_Detect_Time", resourceCulture);
            }
        }

        public static string MC_Power_Off {
            get {
                return ResourceManager.GetString("MC_Power_Off", resourceCulture);
            }
        }

        public static string MC_Power_off_Retention_Area_Setting {
            get {
                return ResourceManager.GetString("MC_Power_off_Retention_Area_Setting", resourceCulture);
            }
        }

        public static string MC_Power_On {
            get {
                return ResourceManager.GetString("MC_Power_On", resourceCulture);
            }
        }

        public static string MC_Power_Outage {
            get {
                return ResourceManager.GetString("MC_Power_Outage", resourceCulture);
            }
        }

        public static string MC_Preference {
            get {
                return ResourceManager.GetString("MC_Preference", resourceCulture);
            }
        }

        public static string MC_Preview {
            get {
                return ResourceManager.GetString("MC_Preview", resourceCulture);
            }
        }

        public static string MC_Preview_Color {
            get {
                return ResourceManager.GetString("MC_Preview_Color", resourceCulture);
            }
        }

        public static string MC_Previous {
            get {
                return ResourceManager.GetString("MC_Previous", resourceCulture);
            }
        }

        public static string MC_Primitive_Create {
            get {
                return ResourceManager.GetString("MC_Primitive_Create", resourceCulture);
            }
        }

        public static string MC_Primitive_Type {
            get {
                return ResourceManager.GetString("MC_Primitive_Type", resourceCulture);
            }
        }

        public static string MC_Process_Data {
            get {
                return ResourceManager.GetString("MC_Process_Data", resourceCulture);
            }
        }

        public static string MC_Process_Origin {
            get {
                return ResourceManager.GetString("MC_Process_Origin", resourceCulture);
            }
        }

        public static string MC_Process_Parameters {
            get {
                return ResourceManager.GetString("MC_Process_Parameters", resourceCulture);
            }
        }

        public static string MC_Product {
            get {
                return ResourceManager.GetString("MC_Product", resourceCulture);
            }
        }

        public static string MC_Product_Code {
            get {
                return ResourceManager.GetString("MC_Product_Code", resourceCulture);
            }
        }

        public static string MC_Program {
            get {
                return ResourceManager.GetString("MC_Program", resourceCulture);
            }
        }

        public static string MC_Program_Correct {
            get {
                return ResourceManager.GetString("MC_Program_Correct", resourceCulture);
            }
        }

        public static string MC_Program_Empty {
            get {
                return ResourceManager.GetString("MC_Program_Empty", resourceCulture);
            }
        }

        public static string MC_Program_Password_Protected {
            get {
                return ResourceManager.GetString("MC_Program_Password_Protected", resourceCulture);
            }
        }

        public static string MC_ProgramDeclaredLocationError {
            get {
                return ResourceManager.GetString("MC_ProgramDeclaredLocationError", resourceCulture);
            }
        }

        public static string MC_ProgramScanMode {
            get {
                return ResourceManager.GetString("MC_ProgramScanMode", resourceCulture);
            }
        }

        public static string MC_ProgramScanMode_Fixed {
            get {
                return ResourceManager.GetString("MC_ProgramScanMode_Fixed", resourceCulture);
            }
        }

        public static string MC_ProgramScanMode_Free {
            get {
                return ResourceManager.GetString("MC_ProgramScanMode_Free", resourceCulture);
            }
        }

        public static string MC_ProgramScanPeriod {
            get {
                return ResourceManager.GetString("MC_ProgramScanPeriod", resourceCulture);
            }
        }

        public static string MC_Project {
            get {
                return ResourceManager.GetString("MC_Project", resourceCulture);
            }
        }

        public static string MC_Project_Applied {
            get {
                return ResourceManager.GetString("MC_Project_Applied", resourceCulture);
            }
        }

        public static string MC_Project_Broken {
            get {
                return ResourceManager.GetString("MC_Project_Broken", resourceCulture);
            }
        }

        public static string MC_Project_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_Project_Buffer_Error", resourceCulture);
            }
        }

        public static string MC_Project_Changed {
            get {
                return ResourceManager.GetString("MC_Project_Changed", resourceCulture);
            }
        }

        public static string MC_Project_Config_Changed {
            get {
                return ResourceManager.GetString("MC_Project_Config_Changed", resourceCulture);
            }
        }
    }
}
