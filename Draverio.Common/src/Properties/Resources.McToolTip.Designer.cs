namespace Draverio.Common.Properties {
    
    
    public partial class Resources {
        
        /// <summary>
        ///   查找 MC_Slave_IPAddress 的本地化字符串。
        /// </summary>
        public static string MC_Slave_IPAddress {
            get {
                return ResourceManager.GetString("MC_Slave_IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Slave_Message 的本地化字符串。
        /// </summary>
        public static string MC_Slave_Message {
            get {
                return ResourceManager.GetString("MC_Slave_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Slave_Port 的本地化字符串。
        /// </summary>
        public static string MC_Slave_Port {
            get {
                return ResourceManager.GetString("MC_Slave_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Slave_Status 的本地化字符串。
        /// </summary>
        public static string MC_Slave_Status {
            get {
                return ResourceManager.GetString("MC_Slave_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Slot_Not_Support_Module_Type 的本地化字符串。
        /// </summary>
        public static string MC_Slot_Not_Support_Module_Type {
            get {
                return ResourceManager.GetString("MC_Slot_Not_Support_Module_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SMOV_Inst 的本地化字符串。
        /// </summary>
        public static string MC_SMOV_Inst {
            get {
                return ResourceManager.GetString("MC_SMOV_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SN_Number 的本地化字符串。
        /// </summary>
        public static string MC_SN_Number {
            get {
                return ResourceManager.GetString("MC_SN_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Soft_Element_Init 的本地化字符串。
        /// </summary>
        public static string MC_Soft_Element_Init {
            get {
                return ResourceManager.GetString("MC_Soft_Element_Init", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Soft_Element_Manager 的本地化字符串。
        /// </summary>
        public static string MC_Soft_Element_Manager {
            get {
                return ResourceManager.GetString("MC_Soft_Element_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Soft_Limit 的本地化字符串。
        /// </summary>
        public static string MC_Soft_Limit {
            get {
                return ResourceManager.GetString("MC_Soft_Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Soft_Limit_Negative 的本地化字符串。
        /// </summary>
        public static string MC_Soft_Limit_Negative {
            get {
                return ResourceManager.GetString("MC_Soft_Limit_Negative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Soft_Limit_Positive 的本地化字符串。
        /// </summary>
        public static string MC_Soft_Limit_Positive {
            get {
                return ResourceManager.GetString("MC_Soft_Limit_Positive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sort 的本地化字符串。
        /// </summary>
        public static string MC_Sort {
            get {
                return ResourceManager.GetString("MC_Sort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sort_Message 的本地化字符串。
        /// </summary>
        public static string MC_Sort_Message {
            get {
                return ResourceManager.GetString("MC_Sort_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sort_Selected_Paths 的本地化字符串。
        /// </summary>
        public static string MC_Sort_Selected_Paths {
            get {
                return ResourceManager.GetString("MC_Sort_Selected_Paths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sorting_Path 的本地化字符串。
        /// </summary>
        public static string MC_Sorting_Path {
            get {
                return ResourceManager.GetString("MC_Sorting_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Source 的本地化字符串。
        /// </summary>
        public static string MC_Source {
            get {
                return ResourceManager.GetString("MC_Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Special_Instruction_Error 的本地化字符串。
        /// </summary>
        public static string MC_Special_Instruction_Error {
            get {
                return ResourceManager.GetString("MC_Special_Instruction_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Special_Judgment 的本地化字符串。
        /// </summary>
        public static string MC_Special_Judgment {
            get {
                return ResourceManager.GetString("MC_Special_Judgment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spindle_Brake 的本地化字符串。
        /// </summary>
        public static string MC_Spindle_Brake {
            get {
                return ResourceManager.GetString("MC_Spindle_Brake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spindle_Control 的本地化字符串。
        /// </summary>
        public static string MC_Spindle_Control {
            get {
                return ResourceManager.GetString("MC_Spindle_Control", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spindle_Dec 的本地化字符串。
        /// </summary>
        public static string MC_Spindle_Dec {
            get {
                return ResourceManager.GetString("MC_Spindle_Dec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spindle_Inc 的本地化字符串。
        /// </summary>
        public static string MC_Spindle_Inc {
            get {
                return ResourceManager.GetString("MC_Spindle_Inc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spindle_Max_Maginification 的本地化字符串。
        /// </summary>
        public static string MC_Spindle_Max_Maginification {
            get {
                return ResourceManager.GetString("MC_Spindle_Max_Maginification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spindle_Override 的本地化字符串。
        /// </summary>
        public static string MC_Spindle_Override {
            get {
                return ResourceManager.GetString("MC_Spindle_Override", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spindle_Speed 的本地化字符串。
        /// </summary>
        public static string MC_Spindle_Speed {
            get {
                return ResourceManager.GetString("MC_Spindle_Speed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spline 的本地化字符串。
        /// </summary>
        public static string MC_Spline {
            get {
                return ResourceManager.GetString("MC_Spline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spline_ControlPoint 的本地化字符串。
        /// </summary>
        public static string MC_Spline_ControlPoint {
            get {
                return ResourceManager.GetString("MC_Spline_ControlPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SPLINE_DATA_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_SPLINE_DATA_ERROR {
            get {
                return ResourceManager.GetString("MC_SPLINE_DATA_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Spline_FitPoint 的本地化字符串。
        /// </summary>
        public static string MC_Spline_FitPoint {
            get {
                return ResourceManager.GetString("MC_Spline_FitPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sqrt_Operation 的本地化字符串。
        /// </summary>
        public static string MC_Sqrt_Operation {
            get {
                return ResourceManager.GetString("MC_Sqrt_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Square_Root 的本地化字符串。
        /// </summary>
        public static string MC_Square_Root {
            get {
                return ResourceManager.GetString("MC_Square_Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ST_Inst 的本地化字符串。
        /// </summary>
        public static string MC_ST_Inst {
            get {
                return ResourceManager.GetString("MC_ST_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stack_Overflow_Error 的本地化字符串。
        /// </summary>
        public static string MC_Stack_Overflow_Error {
            get {
                return ResourceManager.GetString("MC_Stack_Overflow_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start 的本地化字符串。
        /// </summary>
        public static string MC_Start {
            get {
                return ResourceManager.GetString("MC_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_Action 的本地化字符串。
        /// </summary>
        public static string MC_Start_Action {
            get {
                return ResourceManager.GetString("MC_Start_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_Address 的本地化字符串。
        /// </summary>
        public static string MC_Start_Address {
            get {
                return ResourceManager.GetString("MC_Start_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_Center_Angle 的本地化字符串。
        /// </summary>
        public static string MC_Start_Center_Angle {
            get {
                return ResourceManager.GetString("MC_Start_Center_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_Center_End 的本地化字符串。
        /// </summary>
        public static string MC_Start_Center_End {
            get {
                return ResourceManager.GetString("MC_Start_Center_End", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_Center_Length 的本地化字符串。
        /// </summary>
        public static string MC_Start_Center_Length {
            get {
                return ResourceManager.GetString("MC_Start_Center_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_End_Angle 的本地化字符串。
        /// </summary>
        public static string MC_Start_End_Angle {
            get {
                return ResourceManager.GetString("MC_Start_End_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_End_Dir 的本地化字符串。
        /// </summary>
        public static string MC_Start_End_Dir {
            get {
                return ResourceManager.GetString("MC_Start_End_Dir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_End_Radius 的本地化字符串。
        /// </summary>
        public static string MC_Start_End_Radius {
            get {
                return ResourceManager.GetString("MC_Start_End_Radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_Frequency 的本地化字符串。
        /// </summary>
        public static string MC_Start_Frequency {
            get {
                return ResourceManager.GetString("MC_Start_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_X 的本地化字符串。
        /// </summary>
        public static string MC_Start_X {
            get {
                return ResourceManager.GetString("MC_Start_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Start_Y 的本地化字符串。
        /// </summary>
        public static string MC_Start_Y {
            get {
                return ResourceManager.GetString("MC_Start_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_StartAngle 的本地化字符串。
        /// </summary>
        public static string MC_StartAngle {
            get {
                return ResourceManager.GetString("MC_StartAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_StartPage 的本地化字符串。
        /// </summary>
        public static string MC_StartPage {
            get {
                return ResourceManager.GetString("MC_StartPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_StartPoint 的本地化字符串。
        /// </summary>
        public static string MC_StartPoint {
            get {
                return ResourceManager.GetString("MC_StartPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_StartUp 的本地化字符串。
        /// </summary>
        public static string MC_StartUp {
            get {
                return ResourceManager.GetString("MC_StartUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_StartValue 的本地化字符串。
        /// </summary>
        public static string MC_StartValue {
            get {
                return ResourceManager.GetString("MC_StartValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_State 的本地化字符串。
        /// </summary>
        public static string MC_State {
            get {
                return ResourceManager.GetString("MC_State", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_State_Failed 的本地化字符串。
        /// </summary>
        public static string MC_State_Failed {
            get {
                return ResourceManager.GetString("MC_State_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Statement 的本地化字符串。
        /// </summary>
        public static string MC_Statement {
            get {
                return ResourceManager.GetString("MC_Statement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Station_Address 的本地化字符串。
        /// </summary>
        public static string MC_Station_Address {
            get {
                return ResourceManager.GetString("MC_Station_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Station_Alias 的本地化字符串。
        /// </summary>
        public static string MC_Station_Alias {
            get {
                return ResourceManager.GetString("MC_Station_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Station_Number_Range 的本地化字符串。
        /// </summary>
        public static string MC_Station_Number_Range {
            get {
                return ResourceManager.GetString("MC_Station_Number_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Station_Number_Setting 的本地化字符串。
        /// </summary>
        public static string MC_Station_Number_Setting {
            get {
                return ResourceManager.GetString("MC_Station_Number_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Status 的本地化字符串。
        /// </summary>
        public static string MC_Status {
            get {
                return ResourceManager.GetString("MC_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Status_Register 的本地化字符串。
        /// </summary>
        public static string MC_Status_Register {
            get {
                return ResourceManager.GetString("MC_Status_Register", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stay_Open_After_Project_Loaded 的本地化字符串。
        /// </summary>
        public static string MC_Stay_Open_After_Project_Loaded {
            get {
                return ResourceManager.GetString("MC_Stay_Open_After_Project_Loaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_STL_Inst 的本地化字符串。
        /// </summary>
        public static string MC_STL_Inst {
            get {
                return ResourceManager.GetString("MC_STL_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_STLE_Inst 的本地化字符串。
        /// </summary>
        public static string MC_STLE_Inst {
            get {
                return ResourceManager.GetString("MC_STLE_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stop 的本地化字符串。
        /// </summary>
        public static string MC_Stop {
            get {
                return ResourceManager.GetString("MC_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stop_Bit 的本地化字符串。
        /// </summary>
        public static string MC_Stop_Bit {
            get {
                return ResourceManager.GetString("MC_Stop_Bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stop_NoneHotKey 的本地化字符串。
        /// </summary>
        public static string MC_Stop_NoneHotKey {
            get {
                return ResourceManager.GetString("MC_Stop_NoneHotKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stop_Run 的本地化字符串。
        /// </summary>
        public static string MC_Stop_Run {
            get {
                return ResourceManager.GetString("MC_Stop_Run", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Store_Address 的本地化字符串。
        /// </summary>
        public static string MC_Store_Address {
            get {
                return ResourceManager.GetString("MC_Store_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stretch 的本地化字符串。
        /// </summary>
        public static string MC_Stretch {
            get {
                return ResourceManager.GetString("MC_Stretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stretch_FitPoint 的本地化字符串。
        /// </summary>
        public static string MC_Stretch_FitPoint {
            get {
                return ResourceManager.GetString("MC_Stretch_FitPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Stretch_Vertex 的本地化字符串。
        /// </summary>
        public static string MC_Stretch_Vertex {
            get {
                return ResourceManager.GetString("MC_Stretch_Vertex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Structural_Parameters 的本地化字符串。
        /// </summary>
        public static string MC_Structural_Parameters {
            get {
                return ResourceManager.GetString("MC_Structural_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SubIndex 的本地化字符串。
        /// </summary>
        public static string MC_SubIndex {
            get {
                return ResourceManager.GetString("MC_SubIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Subnet_Mask 的本地化字符串。
        /// </summary>
        public static string MC_Subnet_Mask {
            get {
                return ResourceManager.GetString("MC_Subnet_Mask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SubProgram_Not_Found 的本地化字符串。
        /// </summary>
        public static string MC_SubProgram_Not_Found {
            get {
                return ResourceManager.GetString("MC_SubProgram_Not_Found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SubRoutine 的本地化字符串。
        /// </summary>
        public static string MC_SubRoutine {
            get {
                return ResourceManager.GetString("MC_SubRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SubRoutine_Name 的本地化字符串。
        /// </summary>
        public static string MC_SubRoutine_Name {
            get {
                return ResourceManager.GetString("MC_SubRoutine_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Switch_Coordinate 的本地化字符串。
        /// </summary>
        public static string MC_Switch_Coordinate {
            get {
                return ResourceManager.GetString("MC_Switch_Coordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Switch_Type 的本地化字符串。
        /// </summary>
        public static string MC_Switch_Type {
            get {
                return ResourceManager.GetString("MC_Switch_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SwNegLimit 的本地化字符串。
        /// </summary>
        public static string MC_SwNegLimit {
            get {
                return ResourceManager.GetString("MC_SwNegLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SwPosLimit 的本地化字符串。
        /// </summary>
        public static string MC_SwPosLimit {
            get {
                return ResourceManager.GetString("MC_SwPosLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sync 的本地化字符串。
        /// </summary>
        public static string MC_Sync {
            get {
                return ResourceManager.GetString("MC_Sync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sync_File_Monitor 的本地化字符串。
        /// </summary>
        public static string MC_Sync_File_Monitor {
            get {
                return ResourceManager.GetString("MC_Sync_File_Monitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sync_IO 的本地化字符串。
        /// </summary>
        public static string MC_Sync_IO {
            get {
                return ResourceManager.GetString("MC_Sync_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SYNC_LATCH_Port_Config 的本地化字符串。
        /// </summary>
        public static string MC_SYNC_LATCH_Port_Config {
            get {
                return ResourceManager.GetString("MC_SYNC_LATCH_Port_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sync_Manager 的本地化字符串。
        /// </summary>
        public static string MC_Sync_Manager {
            get {
                return ResourceManager.GetString("MC_Sync_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Sync_Unit_Cycle 的本地化字符串。
        /// </summary>
        public static string MC_Sync_Unit_Cycle {
            get {
                return ResourceManager.GetString("MC_Sync_Unit_Cycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_System_Config 的本地化字符串。
        /// </summary>
        public static string MC_System_Config {
            get {
                return ResourceManager.GetString("MC_System_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_System_Cycle 的本地化字符串。
        /// </summary>
        public static string MC_System_Cycle {
            get {
                return ResourceManager.GetString("MC_System_Cycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_System_Specific_IO 的本地化字符串。
        /// </summary>
        public static string MC_System_Specific_IO {
            get {
                return ResourceManager.GetString("MC_System_Specific_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_System_Time 的本地化字符串。
        /// </summary>
        public static string MC_System_Time {
            get {
                return ResourceManager.GetString("MC_System_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_System_Time_Delay 的本地化字符串。
        /// </summary>
        public static string MC_System_Time_Delay {
            get {
                return ResourceManager.GetString("MC_System_Time_Delay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_System_Time_Offset 的本地化字符串。
        /// </summary>
        public static string MC_System_Time_Offset {
            get {
                return ResourceManager.GetString("MC_System_Time_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_SysUnit 的本地化字符串。
        /// </summary>
        public static string MC_SysUnit {
            get {
                return ResourceManager.GetString("MC_SysUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tan_Operation 的本地化字符串。
        /// </summary>
        public static string MC_Tan_Operation {
            get {
                return ResourceManager.GetString("MC_Tan_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tangent_Direction 的本地化字符串。
        /// </summary>
        public static string MC_Tangent_Direction {
            get {
                return ResourceManager.GetString("MC_Tangent_Direction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Target_Value 的本地化字符串。
        /// </summary>
        public static string MC_Target_Value {
            get {
                return ResourceManager.GetString("MC_Target_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TargetPos 的本地化字符串。
        /// </summary>
        public static string MC_TargetPos {
            get {
                return ResourceManager.GetString("MC_TargetPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TargetValue 的本地化字符串。
        /// </summary>
        public static string MC_TargetValue {
            get {
                return ResourceManager.GetString("MC_TargetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TargetVel 的本地化字符串。
        /// </summary>
        public static string MC_TargetVel {
            get {
                return ResourceManager.GetString("MC_TargetVel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Task_Mode 的本地化字符串。
        /// </summary>
        public static string MC_Task_Mode {
            get {
                return ResourceManager.GetString("MC_Task_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Task_State 的本地化字符串。
        /// </summary>
        public static string MC_Task_State {
            get {
                return ResourceManager.GetString("MC_Task_State", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_ATCTime 的本地化字符串。
        /// </summary>
        public static string MC_TBL_ATCTime {
            get {
                return ResourceManager.GetString("MC_TBL_ATCTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_Condition 的本地化字符串。
        /// </summary>
        public static string MC_TBL_Condition {
            get {
                return ResourceManager.GetString("MC_TBL_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_DataAddress 的本地化字符串。
        /// </summary>
        public static string MC_TBL_DataAddress {
            get {
                return ResourceManager.GetString("MC_TBL_DataAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_EndLabel 的本地化字符串。
        /// </summary>
        public static string MC_TBL_EndLabel {
            get {
                return ResourceManager.GetString("MC_TBL_EndLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_Frequency 的本地化字符串。
        /// </summary>
        public static string MC_TBL_Frequency {
            get {
                return ResourceManager.GetString("MC_TBL_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_ID 的本地化字符串。
        /// </summary>
        public static string MC_TBL_ID {
            get {
                return ResourceManager.GetString("MC_TBL_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_Inst 的本地化字符串。
        /// </summary>
        public static string MC_TBL_Inst {
            get {
                return ResourceManager.GetString("MC_TBL_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_JumpTo 的本地化字符串。
        /// </summary>
        public static string MC_TBL_JumpTo {
            get {
                return ResourceManager.GetString("MC_TBL_JumpTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_PulseDirection 的本地化字符串。
        /// </summary>
        public static string MC_TBL_PulseDirection {
            get {
                return ResourceManager.GetString("MC_TBL_PulseDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_PulseFinish 的本地化字符串。
        /// </summary>
        public static string MC_TBL_PulseFinish {
            get {
                return ResourceManager.GetString("MC_TBL_PulseFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_PulseNumber 的本地化字符串。
        /// </summary>
        public static string MC_TBL_PulseNumber {
            get {
                return ResourceManager.GetString("MC_TBL_PulseNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_PulseOutput 的本地化字符串。
        /// </summary>
        public static string MC_TBL_PulseOutput {
            get {
                return ResourceManager.GetString("MC_TBL_PulseOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_WaitEvent 的本地化字符串。
        /// </summary>
        public static string MC_TBL_WaitEvent {
            get {
                return ResourceManager.GetString("MC_TBL_WaitEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TBL_WaitSignal 的本地化字符串。
        /// </summary>
        public static string MC_TBL_WaitSignal {
            get {
                return ResourceManager.GetString("MC_TBL_WaitSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Temperature_Module 的本地化字符串。
        /// </summary>
        public static string MC_Temperature_Module {
            get {
                return ResourceManager.GetString("MC_Temperature_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Text_File 的本地化字符串。
        /// </summary>
        public static string MC_Text_File {
            get {
                return ResourceManager.GetString("MC_Text_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Text_NewName 的本地化字符串。
        /// </summary>
        public static string MC_Text_NewName {
            get {
                return ResourceManager.GetString("MC_Text_NewName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Text_NewName_CannotBeEmpty 的本地化字符串。
        /// </summary>
        public static string MC_Text_NewName_CannotBeEmpty {
            get {
                return ResourceManager.GetString("MC_Text_NewName_CannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Text_OldName 的本地化字符串。
        /// </summary>
        public static string MC_Text_OldName {
            get {
                return ResourceManager.GetString("MC_Text_OldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TextMode_Comment 的本地化字符串。
        /// </summary>
        public static string MC_TextMode_Comment {
            get {
                return ResourceManager.GetString("MC_TextMode_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TextMode_Element 的本地化字符串。
        /// </summary>
        public static string MC_TextMode_Element {
            get {
                return ResourceManager.GetString("MC_TextMode_Element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TextMode_Title 的本地化字符串。
        /// </summary>
        public static string MC_TextMode_Title {
            get {
                return ResourceManager.GetString("MC_TextMode_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Thermocouple 的本地化字符串。
        /// </summary>
        public static string MC_Thermocouple {
            get {
                return ResourceManager.GetString("MC_Thermocouple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Three_Point 的本地化字符串。
        /// </summary>
        public static string MC_Three_Point {
            get {
                return ResourceManager.GetString("MC_Three_Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Timed_Save 的本地化字符串。
        /// </summary>
        public static string MC_Timed_Save {
            get {
                return ResourceManager.GetString("MC_Timed_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Timed_Save_Settings 的本地化字符串。
        /// </summary>
        public static string MC_Timed_Save_Settings {
            get {
                return ResourceManager.GetString("MC_Timed_Save_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Timed_Update 的本地化字符串。
        /// </summary>
        public static string MC_Timed_Update {
            get {
                return ResourceManager.GetString("MC_Timed_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Timed_Update_PLC 的本地化字符串。
        /// </summary>
        public static string MC_Timed_Update_PLC {
            get {
                return ResourceManager.GetString("MC_Timed_Update_PLC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Timeout 的本地化字符串。
        /// </summary>
        public static string MC_Timeout {
            get {
                return ResourceManager.GetString("MC_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Timeout_Range 的本地化字符串。
        /// </summary>
        public static string MC_Timeout_Range {
            get {
                return ResourceManager.GetString("MC_Timeout_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Title_MultiplyModify 的本地化字符串。
        /// </summary>
        public static string MC_Title_MultiplyModify {
            get {
                return ResourceManager.GetString("MC_Title_MultiplyModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Title_SimuCommBuildDialog 的本地化字符串。
        /// </summary>
        public static string MC_Title_SimuCommBuildDialog {
            get {
                return ResourceManager.GetString("MC_Title_SimuCommBuildDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TOF_Inst 的本地化字符串。
        /// </summary>
        public static string MC_TOF_Inst {
            get {
                return ResourceManager.GetString("MC_TOF_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tolerance 的本地化字符串。
        /// </summary>
        public static string MC_Tolerance {
            get {
                return ResourceManager.GetString("MC_Tolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TON_Inst 的本地化字符串。
        /// </summary>
        public static string MC_TON_Inst {
            get {
                return ResourceManager.GetString("MC_TON_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TONR_Inst 的本地化字符串。
        /// </summary>
        public static string MC_TONR_Inst {
            get {
                return ResourceManager.GetString("MC_TONR_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tool_Coordinate_Calibration 的本地化字符串。
        /// </summary>
        public static string MC_Tool_Coordinate_Calibration {
            get {
                return ResourceManager.GetString("MC_Tool_Coordinate_Calibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tool_Parameter 的本地化字符串。
        /// </summary>
        public static string MC_Tool_Parameter {
            get {
                return ResourceManager.GetString("MC_Tool_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Brief 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Brief {
            get {
                return ResourceManager.GetString("MC_ToolTip_Brief", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_Col_Delete 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Col_Delete {
            get {
                return ResourceManager.GetString("MC_Tooltip_Col_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_Col_Insert 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Col_Insert {
            get {
                return ResourceManager.GetString("MC_Tooltip_Col_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Comment 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Comment {
            get {
                return ResourceManager.GetString("MC_ToolTip_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_DeleteCol_SFC 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_DeleteCol_SFC {
            get {
                return ResourceManager.GetString("MC_Tooltip_DeleteCol_SFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_DeleteRow_SFC 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_DeleteRow_SFC {
            get {
                return ResourceManager.GetString("MC_Tooltip_DeleteRow_SFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Describe 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Describe {
            get {
                return ResourceManager.GetString("MC_ToolTip_Describe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_File_Select 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_File_Select {
            get {
                return ResourceManager.GetString("MC_ToolTip_File_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_InsertCol_SFC 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_InsertCol_SFC {
            get {
                return ResourceManager.GetString("MC_Tooltip_InsertCol_SFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_InsertRow_SFC 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_InsertRow_SFC {
            get {
                return ResourceManager.GetString("MC_Tooltip_InsertRow_SFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Message 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Message {
            get {
                return ResourceManager.GetString("MC_ToolTip_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Name 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Name {
            get {
                return ResourceManager.GetString("MC_ToolTip_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_Net_Delete 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Net_Delete {
            get {
                return ResourceManager.GetString("MC_Tooltip_Net_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_Net_Insert 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Net_Insert {
            get {
                return ResourceManager.GetString("MC_Tooltip_Net_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Parameter 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Parameter {
            get {
                return ResourceManager.GetString("MC_ToolTip_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Password 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Password {
            get {
                return ResourceManager.GetString("MC_ToolTip_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Path 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Path {
            get {
                return ResourceManager.GetString("MC_ToolTip_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Replace 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Replace {
            get {
                return ResourceManager.GetString("MC_ToolTip_Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_Row_Delete 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Row_Delete {
            get {
                return ResourceManager.GetString("MC_Tooltip_Row_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Tooltip_Row_Insert 的本地化字符串。
        /// </summary>
        public static string MC_Tooltip_Row_Insert {
            get {
                return ResourceManager.GetString("MC_Tooltip_Row_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_ToolTip_Search 的本地化字符串。
        /// </summary>
        public static string MC_ToolTip_Search {
            get {
                return ResourceManager.GetString("MC_ToolTip_Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Torque 的本地化字符串。
        /// </summary>
        public static string MC_Torque {
            get {
                return ResourceManager.GetString("MC_Torque", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Total_Angle 的本地化字符串。
        /// </summary>
        public static string MC_Total_Angle {
            get {
                return ResourceManager.GetString("MC_Total_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Transform 的本地化字符串。
        /// </summary>
        public static string MC_Transform {
            get {
                return ResourceManager.GetString("MC_Transform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TransformInterval 的本地化字符串。
        /// </summary>
        public static string MC_TransformInterval {
            get {
                return ResourceManager.GetString("MC_TransformInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Translation 的本地化字符串。
        /// </summary>
        public static string MC_Translation {
            get {
                return ResourceManager.GetString("MC_Translation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Transmission_Mode 的本地化字符串。
        /// </summary>
        public static string MC_Transmission_Mode {
            get {
                return ResourceManager.GetString("MC_Transmission_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Transport_Receive_Error_Counter 的本地化字符串。
        /// </summary>
        public static string MC_Transport_Receive_Error_Counter {
            get {
                return ResourceManager.GetString("MC_Transport_Receive_Error_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TRD_Inst 的本地化字符串。
        /// </summary>
        public static string MC_TRD_Inst {
            get {
                return ResourceManager.GetString("MC_TRD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Trunc 的本地化字符串。
        /// </summary>
        public static string MC_Trunc {
            get {
                return ResourceManager.GetString("MC_Trunc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Two_Point 的本地化字符串。
        /// </summary>
        public static string MC_Two_Point {
            get {
                return ResourceManager.GetString("MC_Two_Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_TWR_Inst 的本地化字符串。
        /// </summary>
        public static string MC_TWR_Inst {
            get {
                return ResourceManager.GetString("MC_TWR_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Type 的本地化字符串。
        /// </summary>
        public static string MC_Type {
            get {
                return ResourceManager.GetString("MC_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Type_Alias 的本地化字符串。
        /// </summary>
        public static string MC_Type_Alias {
            get {
                return ResourceManager.GetString("MC_Type_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Type_Consistent 的本地化字符串。
        /// </summary>
        public static string MC_Type_Consistent {
            get {
                return ResourceManager.GetString("MC_Type_Consistent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_U_Disk_File 的本地化字符串。
        /// </summary>
        public static string MC_U_Disk_File {
            get {
                return ResourceManager.GetString("MC_U_Disk_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unable 的本地化字符串。
        /// </summary>
        public static string MC_Unable {
            get {
                return ResourceManager.GetString("MC_Unable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unable_Connect_To_Controller 的本地化字符串。
        /// </summary>
        public static string MC_Unable_Connect_To_Controller {
            get {
                return ResourceManager.GetString("MC_Unable_Connect_To_Controller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Undercut_Depth 的本地化字符串。
        /// </summary>
        public static string MC_Undercut_Depth {
            get {
                return ResourceManager.GetString("MC_Undercut_Depth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Undo 的本地化字符串。
        /// </summary>
        public static string MC_Undo {
            get {
                return ResourceManager.GetString("MC_Undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_UnFixed_To_List 的本地化字符串。
        /// </summary>
        public static string MC_UnFixed_To_List {
            get {
                return ResourceManager.GetString("MC_UnFixed_To_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unified_Mode 的本地化字符串。
        /// </summary>
        public static string MC_Unified_Mode {
            get {
                return ResourceManager.GetString("MC_Unified_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_UnInstall 的本地化字符串。
        /// </summary>
        public static string MC_UnInstall {
            get {
                return ResourceManager.GetString("MC_UnInstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_UnInstalling 的本地化字符串。
        /// </summary>
        public static string MC_UnInstalling {
            get {
                return ResourceManager.GetString("MC_UnInstalling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unit 的本地化字符串。
        /// </summary>
        public static string MC_Unit {
            get {
                return ResourceManager.GetString("MC_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unit_Convert_Config 的本地化字符串。
        /// </summary>
        public static string MC_Unit_Convert_Config {
            get {
                return ResourceManager.GetString("MC_Unit_Convert_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unit_Length 的本地化字符串。
        /// </summary>
        public static string MC_Unit_Length {
            get {
                return ResourceManager.GetString("MC_Unit_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unit_Scale_Length 的本地化字符串。
        /// </summary>
        public static string MC_Unit_Scale_Length {
            get {
                return ResourceManager.GetString("MC_Unit_Scale_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unknowed_Exception 的本地化字符串。
        /// </summary>
        public static string MC_Unknowed_Exception {
            get {
                return ResourceManager.GetString("MC_Unknowed_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unknown_Error 的本地化字符串。
        /// </summary>
        public static string MC_Unknown_Error {
            get {
                return ResourceManager.GetString("MC_Unknown_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unknown_PLC_Type 的本地化字符串。
        /// </summary>
        public static string MC_Unknown_PLC_Type {
            get {
                return ResourceManager.GetString("MC_Unknown_PLC_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unlock_Ladder 的本地化字符串。
        /// </summary>
        public static string MC_Unlock_Ladder {
            get {
                return ResourceManager.GetString("MC_Unlock_Ladder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unlocked_Ladder 的本地化字符串。
        /// </summary>
        public static string MC_Unlocked_Ladder {
            get {
                return ResourceManager.GetString("MC_Unlocked_Ladder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Unlocked_Success 的本地化字符串。
        /// </summary>
        public static string MC_Unlocked_Success {
            get {
                return ResourceManager.GetString("MC_Unlocked_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_UnselectAll 的本地化字符串。
        /// </summary>
        public static string MC_UnselectAll {
            get {
                return ResourceManager.GetString("MC_UnselectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Up_View 的本地化字符串。
        /// </summary>
        public static string MC_Up_View {
            get {
                return ResourceManager.GetString("MC_Up_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Up_View_Ac 的本地化字符串。
        /// </summary>
        public static string MC_Up_View_Ac {
            get {
                return ResourceManager.GetString("MC_Up_View_Ac", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Update 的本地化字符串。
        /// </summary>
        public static string MC_Update {
            get {
                return ResourceManager.GetString("MC_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Update_Failed 的本地化字符串。
        /// </summary>
        public static string MC_Update_Failed {
            get {
                return ResourceManager.GetString("MC_Update_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Update_Or_Not 的本地化字符串。
        /// </summary>
        public static string MC_Update_Or_Not {
            get {
                return ResourceManager.GetString("MC_Update_Or_Not", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Update_Process 的本地化字符串。
        /// </summary>
        public static string MC_Update_Process {
            get {
                return ResourceManager.GetString("MC_Update_Process", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Update_Size 的本地化字符串。
        /// </summary>
        public static string MC_Update_Size {
            get {
                return ResourceManager.GetString("MC_Update_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Update_Success 的本地化字符串。
        /// </summary>
        public static string MC_Update_Success {
            get {
                return ResourceManager.GetString("MC_Update_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Update_Whether 的本地化字符串。
        /// </summary>
        public static string MC_Update_Whether {
            get {
                return ResourceManager.GetString("MC_Update_Whether", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Updating 的本地化字符串。
        /// </summary>
        public static string MC_Updating {
            get {
                return ResourceManager.GetString("MC_Updating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Upload 的本地化字符串。
        /// </summary>
        public static string MC_Upload {
            get {
                return ResourceManager.GetString("MC_Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Upload_Data_Error 的本地化字符串。
        /// </summary>
        public static string MC_Upload_Data_Error {
            get {
                return ResourceManager.GetString("MC_Upload_Data_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Upload_Download 的本地化字符串。
        /// </summary>
        public static string MC_Upload_Download {
            get {
                return ResourceManager.GetString("MC_Upload_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Upload_Encryption 的本地化字符串。
        /// </summary>
        public static string MC_Upload_Encryption {
            get {
                return ResourceManager.GetString("MC_Upload_Encryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Upload_Fail 的本地化字符串。
        /// </summary>
        public static string MC_Upload_Fail {
            get {
                return ResourceManager.GetString("MC_Upload_Fail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Uploading 的本地化字符串。
        /// </summary>
        public static string MC_Uploading {
            get {
                return ResourceManager.GetString("MC_Uploading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_UploadPasswordNotion 的本地化字符串。
        /// </summary>
        public static string MC_UploadPasswordNotion {
            get {
                return ResourceManager.GetString("MC_UploadPasswordNotion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_USB_DOWNLOAD_TIMEOUT_ERROR 的本地化字符串。
        /// </summary>
        public static string MC_USB_DOWNLOAD_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("MC_USB_DOWNLOAD_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_USB_Port_Open 的本地化字符串。
        /// </summary>
        public static string MC_USB_Port_Open {
            get {
                return ResourceManager.GetString("MC_USB_Port_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_USB_Port_Open_Failed 的本地化字符串。
        /// </summary>
        public static string MC_USB_Port_Open_Failed {
            get {
                return ResourceManager.GetString("MC_USB_Port_Open_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_USB_Relink 的本地化字符串。
        /// </summary>
        public static string MC_USB_Relink {
            get {
                return ResourceManager.GetString("MC_USB_Relink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Use_Expansion_Module 的本地化字符串。
        /// </summary>
        public static string MC_Use_Expansion_Module {
            get {
                return ResourceManager.GetString("MC_Use_Expansion_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Use_Regular_Expression 的本地化字符串。
        /// </summary>
        public static string MC_Use_Regular_Expression {
            get {
                return ResourceManager.GetString("MC_Use_Regular_Expression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_Used_Element 的本地化字符串。
        /// </summary>
        public static string MC_Used_Element {
            get {
                return ResourceManager.GetString("MC_Used_Element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_UsedHMI 的本地化字符串。
        /// </summary>
        public static string MC_UsedHMI {
            get {
                return ResourceManager.GetString("MC_UsedHMI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_User_Defined 的本地化字符串。
        /// </summary>
        public static string MC_User_Defined {
            get {
                return ResourceManager.GetString("MC_User_Defined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 MC_User_Function 的本地化字符串。
        /// </summary>
        public static string MC_User_Function {
            get {
                return ResourceManager.GetString("MC_User_Function", resourceCulture);
            }
        }
    }
}
