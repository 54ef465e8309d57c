namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC_Read_Bit {
            get {
                return ResourceManager.GetString("MC_Read_Bit", resourceCulture);
            }
        }
        
        public static string MC_Read_DWord {
            get {
                return ResourceManager.GetString("MC_Read_DWord", resourceCulture);
            }
        }
        
        public static string MC_Read_Word {
            get {
                return ResourceManager.GetString("MC_Read_Word", resourceCulture);
            }
        }
        
        public static string MC_ReadOnly {
            get {
                return ResourceManager.GetString("MC_ReadOnly", resourceCulture);
            }
        }
        
        public static string MC_ReadOnly_Describe {
            get {
                return ResourceManager.GetString("MC_ReadOnly_Describe", resourceCulture);
            }
        }
        
        public static string MC_Ready {
            get {
                return ResourceManager.GetString("MC_Ready", resourceCulture);
            }
        }
        
        public static string MC_Real_Time_Clock {
            get {
                return ResourceManager.GetString("MC_Real_Time_Clock", resourceCulture);
            }
        }
        
        public static string MC_Real_Time_Selection {
            get {
                return ResourceManager.GetString("MC_Real_Time_Selection", resourceCulture);
            }
        }
        
        public static string MC_RealTime_Check_Error {
            get {
                return ResourceManager.GetString("MC_RealTime_Check_Error", resourceCulture);
            }
        }
        
        public static string MC_REALTIME_CLOCK_ERROR {
            get {
                return ResourceManager.GetString("MC_REALTIME_CLOCK_ERROR", resourceCulture);
            }
        }
        
        public static string MC_RealTime_Format {
            get {
                return ResourceManager.GetString("MC_RealTime_Format", resourceCulture);
            }
        }
        
        public static string MC_RealTime_Setting {
            get {
                return ResourceManager.GetString("MC_RealTime_Setting", resourceCulture);
            }
        }
        
        public static string MC_Receive_Error_Counter {
            get {
                return ResourceManager.GetString("MC_Receive_Error_Counter", resourceCulture);
            }
        }
        
        public static string MC_Receive_Time {
            get {
                return ResourceManager.GetString("MC_Receive_Time", resourceCulture);
            }
        }
        
        public static string MC_Recent {
            get {
                return ResourceManager.GetString("MC_Recent", resourceCulture);
            }
        }
        
        public static string MC_Recently_Open {
            get {
                return ResourceManager.GetString("MC_Recently_Open", resourceCulture);
            }
        }
        
        public static string MC_Recommend_Const_Expr {
            get {
                return ResourceManager.GetString("MC_Recommend_Const_Expr", resourceCulture);
            }
        }
        
        public static string MC_Rect_Array {
            get {
                return ResourceManager.GetString("MC_Rect_Array", resourceCulture);
            }
        }
        
        public static string MC_Recv_SM_Change {
            get {
                return ResourceManager.GetString("MC_Recv_SM_Change", resourceCulture);
            }
        }
        
        public static string MC_Redo {
            get {
                return ResourceManager.GetString("MC_Redo", resourceCulture);
            }
        }
        
        public static string MC_Reference {
            get {
                return ResourceManager.GetString("MC_Reference", resourceCulture);
            }
        }
        
        public static string MC_ReflictedAddress {
            get {
                return ResourceManager.GetString("MC_ReflictedAddress", resourceCulture);
            }
        }
        
        public static string MC_Refresh {
            get {
                return ResourceManager.GetString("MC_Refresh", resourceCulture);
            }
        }
        
        public static string MC_Refresh_When_Open {
            get {
                return ResourceManager.GetString("MC_Refresh_When_Open", resourceCulture);
            }
        }
        
        public static string MC_Refreshing {
            get {
                return ResourceManager.GetString("MC_Refreshing", resourceCulture);
            }
        }
        
        public static string MC_Register {
            get {
                return ResourceManager.GetString("MC_Register", resourceCulture);
            }
        }
        
        public static string MC_Register_Is_Readonly {
            get {
                return ResourceManager.GetString("MC_Register_Is_Readonly", resourceCulture);
            }
        }
        
        public static string MC_Register_Map {
            get {
                return ResourceManager.GetString("MC_Register_Map", resourceCulture);
            }
        }
        
        public static string MC_Register_Range {
            get {
                return ResourceManager.GetString("MC_Register_Range", resourceCulture);
            }
        }
        
        public static string MC_Register_Write_En {
            get {
                return ResourceManager.GetString("MC_Register_Write_En", resourceCulture);
            }
        }
        
        public static string MC_Register_Write_Protect {
            get {
                return ResourceManager.GetString("MC_Register_Write_Protect", resourceCulture);
            }
        }
        
        public static string MC_Regular_Polygon {
            get {
                return ResourceManager.GetString("MC_Regular_Polygon", resourceCulture);
            }
        }
        
        public static string MC_Regular_Polygon_Center {
            get {
                return ResourceManager.GetString("MC_Regular_Polygon_Center", resourceCulture);
            }
        }
        
        public static string MC_Regular_Polygon_Edge {
            get {
                return ResourceManager.GetString("MC_Regular_Polygon_Edge", resourceCulture);
            }
        }
        
        public static string MC_Relative {
            get {
                return ResourceManager.GetString("MC_Relative", resourceCulture);
            }
        }
        
        public static string MC_RelativeLocate {
            get {
                return ResourceManager.GetString("MC_RelativeLocate", resourceCulture);
            }
        }
        
        public static string MC_Release {
            get {
                return ResourceManager.GetString("MC_Release", resourceCulture);
            }
        }
        
        public static string MC_Release_All {
            get {
                return ResourceManager.GetString("MC_Release_All", resourceCulture);
            }
        }
        
        public static string MC_Reload_File {
            get {
                return ResourceManager.GetString("MC_Reload_File", resourceCulture);
            }
        }
        
        public static string MC_Remark {
            get {
                return ResourceManager.GetString("MC_Remark", resourceCulture);
            }
        }
        
        public static string MC_Remote_File {
            get {
                return ResourceManager.GetString("MC_Remote_File", resourceCulture);
            }
        }
        
        public static string MC_Remove {
            get {
                return ResourceManager.GetString("MC_Remove", resourceCulture);
            }
        }
        
        public static string MC_Remove_All_Device {
            get {
                return ResourceManager.GetString("MC_Remove_All_Device", resourceCulture);
            }
        }
        
        public static string MC_Remove_All_Module {
            get {
                return ResourceManager.GetString("MC_Remove_All_Module", resourceCulture);
            }
        }
        
        public static string MC_Remove_DataSource {
            get {
                return ResourceManager.GetString("MC_Remove_DataSource", resourceCulture);
            }
        }
        
        public static string MC_Remove_Device {
            get {
                return ResourceManager.GetString("MC_Remove_Device", resourceCulture);
            }
        }
        
        public static string MC_Remove_FitPoint {
            get {
                return ResourceManager.GetString("MC_Remove_FitPoint", resourceCulture);
            }
        }
        
        public static string MC_Remove_Module {
            get {
                return ResourceManager.GetString("MC_Remove_Module", resourceCulture);
            }
        }
        
        public static string MC_Remove_Selected_Module {
            get {
                return ResourceManager.GetString("MC_Remove_Selected_Module", resourceCulture);
            }
        }
        
        public static string MC_Remove_Vertex {
            get {
                return ResourceManager.GetString("MC_Remove_Vertex", resourceCulture);
            }
        }
        
        public static string MC_Render {
            get {
                return ResourceManager.GetString("MC_Render", resourceCulture);
            }
        }
        
        public static string MC_Replace {
            get {
                return ResourceManager.GetString("MC_Replace", resourceCulture);
            }
        }
        
        public static string MC_Replace_Result {
            get {
                return ResourceManager.GetString("MC_Replace_Result", resourceCulture);
            }
        }
        
        public static string MC_Report_All_Sources {
            get {
                return ResourceManager.GetString("MC_Report_All_Sources", resourceCulture);
            }
        }
        
        public static string MC_Report_Display_Output_Source {
            get {
                return ResourceManager.GetString("MC_Report_Display_Output_Source", resourceCulture);
            }
        }
        
        public static string MC_Report_Funcblock_Compilation {
            get {
                return ResourceManager.GetString("MC_Report_Funcblock_Compilation", resourceCulture);
            }
        }
        
        public static string MC_Report_Generate {
            get {
                return ResourceManager.GetString("MC_Report_Generate", resourceCulture);
            }
        }
        
        public static string MC_Required_File_Path {
            get {
                return ResourceManager.GetString("MC_Required_File_Path", resourceCulture);
            }
        }
        
        public static string MC_Reserved {
            get {
                return ResourceManager.GetString("MC_Reserved", resourceCulture);
            }
        }
        
        public static string MC_Reset {
            get {
                return ResourceManager.GetString("MC_Reset", resourceCulture);
            }
        }
        
        public static string MC_Reset_Coil {
            get {
                return ResourceManager.GetString("MC_Reset_Coil", resourceCulture);
            }
        }
        
        public static string MC_Reset_Immediately {
            get {
                return ResourceManager.GetString("MC_Reset_Immediately", resourceCulture);
            }
        }
        
        public static string MC_Reset_Sort_Msg {
            get {
                return ResourceManager.GetString("MC_Reset_Sort_Msg", resourceCulture);
            }
        }
        
        public static string MC_Reset_To_Default_Value {
            get {
                return ResourceManager.GetString("MC_Reset_To_Default_Value", resourceCulture);
            }
        }
        
        public static string MC_Reset_View {
            get {
                return ResourceManager.GetString("MC_Reset_View", resourceCulture);
            }
        }
        
        public static string MC_Resize_Columns {
            get {
                return ResourceManager.GetString("MC_Resize_Columns", resourceCulture);
            }
        }
        
        public static string MC_Resize_Colums_failed {
            get {
                return ResourceManager.GetString("MC_Resize_Colums_failed", resourceCulture);
            }
        }
        
        public static string MC_Resort {
            get {
                return ResourceManager.GetString("MC_Resort", resourceCulture);
            }
        }
        
        public static string MC_Restart_Path {
            get {
                return ResourceManager.GetString("MC_Restart_Path", resourceCulture);
            }
        }
        
        public static string MC_Restore {
            get {
                return ResourceManager.GetString("MC_Restore", resourceCulture);
            }
        }
        
        public static string MC_Resume {
            get {
                return ResourceManager.GetString("MC_Resume", resourceCulture);
            }
        }
        
        public static string MC_Ret_Edit_Mode {
            get {
                return ResourceManager.GetString("MC_Ret_Edit_Mode", resourceCulture);
            }
        }
        
        public static string MC_Retransmission {
            get {
                return ResourceManager.GetString("MC_Retransmission", resourceCulture);
            }
        }
        
        public static string MC_REV_Inst {
            get {
                return ResourceManager.GetString("MC_REV_Inst", resourceCulture);
            }
        }
        
        public static string MC_Reverse {
            get {
                return ResourceManager.GetString("MC_Reverse", resourceCulture);
            }
        }
        
        public static string MC_Reverse_Select {
            get {
                return ResourceManager.GetString("MC_Reverse_Select", resourceCulture);
            }
        }
        
        public static string MC_Revision_Number {
            get {
                return ResourceManager.GetString("MC_Revision_Number", resourceCulture);
            }
        }
        
        public static string MC_Right_View {
            get {
                return ResourceManager.GetString("MC_Right_View", resourceCulture);
            }
        }
        
        public static string MC_Right_View_Ac {
            get {
                return ResourceManager.GetString("MC_Right_View_Ac", resourceCulture);
            }
        }
        
        public static string MC_Rising_Edge {
            get {
                return ResourceManager.GetString("MC_Rising_Edge", resourceCulture);
            }
        }
        
        public static string MC_Robot_Emulator {
            get {
                return ResourceManager.GetString("MC_Robot_Emulator", resourceCulture);
            }
        }
        
        public static string MC_Robotics {
            get {
                return ResourceManager.GetString("MC_Robotics", resourceCulture);
            }
        }
        
        public static string MC_Robotics_Msg1 {
            get {
                return ResourceManager.GetString("MC_Robotics_Msg1", resourceCulture);
            }
        }
        
        public static string MC_Robotics_Msg2 {
            get {
                return ResourceManager.GetString("MC_Robotics_Msg2", resourceCulture);
            }
        }
        
        public static string MC_ROL_Inst {
            get {
                return ResourceManager.GetString("MC_ROL_Inst", resourceCulture);
            }
        }
        
        public static string MC_ROLD_Inst {
            get {
                return ResourceManager.GetString("MC_ROLD_Inst", resourceCulture);
            }
        }
        
        public static string MC_ROR_Inst {
            get {
                return ResourceManager.GetString("MC_ROR_Inst", resourceCulture);
            }
        }
        
        public static string MC_RORD_Inst {
            get {
                return ResourceManager.GetString("MC_RORD_Inst", resourceCulture);
            }
        }
        
        public static string MC_Rotate {
            get {
                return ResourceManager.GetString("MC_Rotate", resourceCulture);
            }
        }
        
        public static string MC_Rotate_Angle {
            get {
                return ResourceManager.GetString("MC_Rotate_Angle", resourceCulture);
            }
        }
        
        public static string MC_Rotate_Period {
            get {
                return ResourceManager.GetString("MC_Rotate_Period", resourceCulture);
            }
        }
        
        public static string MC_Rotation_Mode {
            get {
                return ResourceManager.GetString("MC_Rotation_Mode", resourceCulture);
            }
        }
        
        public static string MC_Round {
            get {
                return ResourceManager.GetString("MC_Round", resourceCulture);
            }
        }
        
        public static string MC_Routine {
            get {
                return ResourceManager.GetString("MC_Routine", resourceCulture);
            }
        }
        
        public static string MC_Routine_Range {
            get {
                return ResourceManager.GetString("MC_Routine_Range", resourceCulture);
            }
        }
        
        public static string MC_Routine_SelectedRange {
            get {
                return ResourceManager.GetString("MC_Routine_SelectedRange", resourceCulture);
            }
        }
        
        public static string MC_Row {
            get {
                return ResourceManager.GetString("MC_Row", resourceCulture);
            }
        }
        
        public static string MC_Run {
            get {
                return ResourceManager.GetString("MC_Run", resourceCulture);
            }
        }
        
        public static string MC_Run_Stop {
            get {
                return ResourceManager.GetString("MC_Run_Stop", resourceCulture);
            }
        }
        
        public static string MC_Same_Name_Funcblock {
            get {
                return ResourceManager.GetString("MC_Same_Name_Funcblock", resourceCulture);
            }
        }
        
        public static string MC_Same_Name_Function {
            get {
                return ResourceManager.GetString("MC_Same_Name_Function", resourceCulture);
            }
        }
        
        public static string MC_Sample {
            get {
                return ResourceManager.GetString("MC_Sample", resourceCulture);
            }
        }
        
        public static string MC_Sample_Time {
            get {
                return ResourceManager.GetString("MC_Sample_Time", resourceCulture);
            }
        }
        
        public static string MC_Sampling_Points {
            get {
                return ResourceManager.GetString("MC_Sampling_Points", resourceCulture);
            }
        }
        
        public static string MC_Sampling_Time {
            get {
                return ResourceManager.GetString("MC_Sampling_Time", resourceCulture);
            }
        }
        
        public static string MC_Save {
            get {
                return ResourceManager.GetString("MC_Save", resourceCulture);
            }
        }
        
        public static string MC_Save_Proj {
            get {
                return ResourceManager.GetString("MC_Save_Proj", resourceCulture);
            }
        }
        
        public static string MC_SB_Column {
            get {
                return ResourceManager.GetString("MC_SB_Column", resourceCulture);
            }
        }
        
        public static string MC_SB_Func {
            get {
                return ResourceManager.GetString("MC_SB_Func", resourceCulture);
            }
        }
        
        public static string MC_SB_Modbus {
            get {
                return ResourceManager.GetString("MC_SB_Modbus", resourceCulture);
            }
        }
        
        public static string MC_SB_Network {
            get {
                return ResourceManager.GetString("MC_SB_Network", resourceCulture);
            }
        }
        
        public static string MC_SB_Program {
            get {
                return ResourceManager.GetString("MC_SB_Program", resourceCulture);
            }
        }
        
        public static string MC_SB_Routine {
            get {
                return ResourceManager.GetString("MC_SB_Routine", resourceCulture);
            }
        }
        
        public static string MC_SB_Row {
            get {
                return ResourceManager.GetString("MC_SB_Row", resourceCulture);
            }
        }
        
        public static string MC_Scale {
            get {
                return ResourceManager.GetString("MC_Scale", resourceCulture);
            }
        }
        
        public static string MC_ScanCycle {
            get {
                return ResourceManager.GetString("MC_ScanCycle", resourceCulture);
            }
        }
        
        public static string MC_Search {
            get {
                return ResourceManager.GetString("MC_Search", resourceCulture);
            }
        }
        
        public static string MC_SearchEtherCatSlaveDevice {
            get {
                return ResourceManager.GetString("MC_SearchEtherCatSlaveDevice", resourceCulture);
            }
        }
        
        public static string MC_Second {
            get {
                return ResourceManager.GetString("MC_Second", resourceCulture);
            }
        }
        
        public static string MC_Select_Element_Range {
            get {
                return ResourceManager.GetString("MC_Select_Element_Range", resourceCulture);
            }
        }
        
        public static string MC_Select_Least_One {
            get {
                return ResourceManager.GetString("MC_Select_Least_One", resourceCulture);
            }
        }
        
        public static string MC_Select_Mode {
            get {
                return ResourceManager.GetString("MC_Select_Mode", resourceCulture);
            }
        }
        
        public static string MC_Select_Mode_Detail {
            get {
                return ResourceManager.GetString("MC_Select_Mode_Detail", resourceCulture);
            }
        }
        
        public static string MC_Select_Module {
            get {
                return ResourceManager.GetString("MC_Select_Module", resourceCulture);
            }
        }
        
        public static string MC_Select_Operate_Obj {
            get {
                return ResourceManager.GetString("MC_Select_Operate_Obj", resourceCulture);
            }
        }
        
        public static string MC_Select_Option {
            get {
                return ResourceManager.GetString("MC_Select_Option", resourceCulture);
            }
        }
        
        public static string MC_Select_Start {
            get {
                return ResourceManager.GetString("MC_Select_Start", resourceCulture);
            }
        }
        
        public static string MC_Select_Sync_Path {
            get {
                return ResourceManager.GetString("MC_Select_Sync_Path", resourceCulture);
            }
        }
        
        public static string MC_SelectAll_Use_Condition {
            get {
                return ResourceManager.GetString("MC_SelectAll_Use_Condition", resourceCulture);
            }
        }
        
        public static string MC_Selected {
            get {
                return ResourceManager.GetString("MC_Selected", resourceCulture);
            }
        }
        
        public static string MC_SelectSort {
            get {
                return ResourceManager.GetString("MC_SelectSort", resourceCulture);
            }
        }
        
        public static string MC_SelectSort_Detail {
            get {
                return ResourceManager.GetString("MC_SelectSort_Detail", resourceCulture);
            }
        }
        
        public static string MC_Self_Tuning_State {
            get {
                return ResourceManager.GetString("MC_Self-Tuning_State", resourceCulture);
            }
        }
        
        public static string MC_Selfloop_Error {
            get {
                return ResourceManager.GetString("MC_Selfloop_Error", resourceCulture);
            }
        }
        
        public static string MC_SEND_Inst {
            get {
                return ResourceManager.GetString("MC_SEND_Inst", resourceCulture);
            }
        }
        
        public static string MC_Separator_Select {
            get {
                return ResourceManager.GetString("MC_Separator_Select", resourceCulture);
            }
        }
        
        public static string MC_Serial_Number {
            get {
                return ResourceManager.GetString("MC_Serial_Number", resourceCulture);
            }
        }
        
        public static string MC_Serial_Port_Open {
            get {
                return ResourceManager.GetString("MC_Serial_Port_Open", resourceCulture);
            }
        }
        
        public static string MC_Serial_Port_Open_Failed {
            get {
                return ResourceManager.GetString("MC_Serial_Port_Open_Failed", resourceCulture);
            }
        }
        
        public static string MC_Serialport {
            get {
                return ResourceManager.GetString("MC_Serialport", resourceCulture);
            }
        }
        
        public static string MC_Serialport_Config {
            get {
                return ResourceManager.GetString("MC_Serialport_Config", resourceCulture);
            }
        }
        
        public static string MC_SerialPort_Occupied {
            get {
                return ResourceManager.GetString("MC_SerialPort_Occupied", resourceCulture);
            }
        }
        
        public static string MC_Serialport0 {
            get {
                return ResourceManager.GetString("MC_Serialport0", resourceCulture);
            }
        }
        
        public static string MC_Serialport1 {
            get {
                return ResourceManager.GetString("MC_Serialport1", resourceCulture);
            }
        }
        
        public static string MC_Serialport2 {
            get {
                return ResourceManager.GetString("MC_Serialport2", resourceCulture);
            }
        }
        
        public static string MC_Serialport3 {
            get {
                return ResourceManager.GetString("MC_Serialport3", resourceCulture);
            }
        }
        
        public static string MC_Serialport4 {
            get {
                return ResourceManager.GetString("MC_Serialport4", resourceCulture);
            }
        }
        
        public static string MC_ServoError {
            get {
                return ResourceManager.GetString("MC_ServoError", resourceCulture);
            }
        }
        
        public static string MC_Set_Coil {
            get {
                return ResourceManager.GetString("MC_Set_Coil", resourceCulture);
            }
        }
        
        public static string MC_Set_Immediately {
            get {
                return ResourceManager.GetString("MC_Set_Immediately", resourceCulture);
            }
        }
        
        public static string MC_Set_Value {
            get {
                return ResourceManager.GetString("MC_Set_Value", resourceCulture);
            }
        }
        
        public static string MC_Setpoint_High_Limit {
            get {
                return ResourceManager.GetString("MC_Setpoint_High_Limit", resourceCulture);
            }
        }
        
        public static string MC_SetPosition {
            get {
                return ResourceManager.GetString("MC_SetPosition", resourceCulture);
            }
        }
        
        public static string MC_Setting {
            get {
                return ResourceManager.GetString("MC_Setting", resourceCulture);
            }
        }
        
        public static string MC_Setting_Error {
            get {
                return ResourceManager.GetString("MC_Setting_Error", resourceCulture);
            }
        }
        
        public static string MC_Setting_LadderShow {
            get {
                return ResourceManager.GetString("MC_Setting_LadderShow", resourceCulture);
            }
        }
        
        public static string MC_Setting_Modify {
            get {
                return ResourceManager.GetString("MC_Setting_Modify", resourceCulture);
            }
        }
        
        public static string MC_SetValue {
            get {
                return ResourceManager.GetString("MC_SetValue", resourceCulture);
            }
        }
        
        public static string MC_Several_Times {
            get {
                return ResourceManager.GetString("MC_Several_Times", resourceCulture);
            }
        }
        
        public static string MC_SFC_Check {
            get {
                return ResourceManager.GetString("MC_SFC_Check", resourceCulture);
            }
        }
        
        public static string MC_SFC_Column {
            get {
                return ResourceManager.GetString("MC_SFC_Column", resourceCulture);
            }
        }
        
        public static string MC_SFC_Compile {
            get {
                return ResourceManager.GetString("MC_SFC_Compile", resourceCulture);
            }
        }
        
        public static string MC_SFC_Copy {
            get {
                return ResourceManager.GetString("MC_SFC_Copy", resourceCulture);
            }
        }
        
        public static string MC_SFC_CurrentRoutine {
            get {
                return ResourceManager.GetString("MC_SFC_CurrentRoutine", resourceCulture);
            }
        }
        
        public static string MC_SFC_Cut {
            get {
                return ResourceManager.GetString("MC_SFC_Cut", resourceCulture);
            }
        }
        
        public static string MC_SFC_Delete {
            get {
                return ResourceManager.GetString("MC_SFC_Delete", resourceCulture);
            }
        }
    }
}
