namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC__EtherNet {
            get {
                return ResourceManager.GetString("MC__EtherNet", resourceCulture);
            }
        }
        
        public static string MC__File {
            get {
                return ResourceManager.GetString("MC__File", resourceCulture);
            }
        }
        
        public static string MC__Find {
            get {
                return ResourceManager.GetString("MC__Find", resourceCulture);
            }
        }
        
        public static string MC__Forward_Navigate {
            get {
                return ResourceManager.GetString("MC__Forward_Navigate", resourceCulture);
            }
        }
        
        public static string MC__Function {
            get {
                return ResourceManager.GetString("MC__Function", resourceCulture);
            }
        }
        
        public static string MC__GCode_Emulator {
            get {
                return ResourceManager.GetString("MC__GCode_Emulator", resourceCulture);
            }
        }
        
        public static string MC__GCode_Monitor {
            get {
                return ResourceManager.GetString("MC__GCode_Monitor", resourceCulture);
            }
        }
        
        public static string MC__General {
            get {
                return ResourceManager.GetString("MC__General", resourceCulture);
            }
        }
        
        public static string MC__Help {
            get {
                return ResourceManager.GetString("MC__Help", resourceCulture);
            }
        }
        
        public static string MC__Hour {
            get {
                return ResourceManager.GetString("MC__Hour", resourceCulture);
            }
        }
        
        public static string MC__Input {
            get {
                return ResourceManager.GetString("MC__Input", resourceCulture);
            }
        }
        
        public static string MC__Ladder_Monitor {
            get {
                return ResourceManager.GetString("MC__Ladder_Monitor", resourceCulture);
            }
        }
        
        public static string MC__Line {
            get {
                return ResourceManager.GetString("MC__Line", resourceCulture);
            }
        }
        
        public static string MC__Manual {
            get {
                return ResourceManager.GetString("MC__Manual", resourceCulture);
            }
        }
        
        public static string MC__Minute {
            get {
                return ResourceManager.GetString("MC__Minute", resourceCulture);
            }
        }
        
        public static string MC__Mode {
            get {
                return ResourceManager.GetString("MC__Mode", resourceCulture);
            }
        }
        
        public static string MC__MoveDown {
            get {
                return ResourceManager.GetString("MC__MoveDown", resourceCulture);
            }
        }
        
        public static string MC__MoveUp {
            get {
                return ResourceManager.GetString("MC__MoveUp", resourceCulture);
            }
        }
        
        public static string MC__New {
            get {
                return ResourceManager.GetString("MC__New", resourceCulture);
            }
        }
        
        public static string MC__New_Proj {
            get {
                return ResourceManager.GetString("MC__New_Proj", resourceCulture);
            }
        }
        
        public static string MC__New_Project {
            get {
                return ResourceManager.GetString("MC__New_Project", resourceCulture);
            }
        }
        
        public static string MC__NO {
            get {
                return ResourceManager.GetString("MC__NO", resourceCulture);
            }
        }
        
        public static string MC__Open {
            get {
                return ResourceManager.GetString("MC__Open", resourceCulture);
            }
        }
        
        public static string MC__Open_Proj {
            get {
                return ResourceManager.GetString("MC__Open_Proj", resourceCulture);
            }
        }
        
        public static string MC__Other {
            get {
                return ResourceManager.GetString("MC__Other", resourceCulture);
            }
        }
        
        public static string MC__Output {
            get {
                return ResourceManager.GetString("MC__Output", resourceCulture);
            }
        }
        
        public static string MC__Paste {
            get {
                return ResourceManager.GetString("MC__Paste", resourceCulture);
            }
        }
        
        public static string MC__Pause {
            get {
                return ResourceManager.GetString("MC__Pause", resourceCulture);
            }
        }
        
        public static string MC__Polygon {
            get {
                return ResourceManager.GetString("MC__Polygon", resourceCulture);
            }
        }
        
        public static string MC__Port {
            get {
                return ResourceManager.GetString("MC__Port", resourceCulture);
            }
        }
        
        public static string MC__Position {
            get {
                return ResourceManager.GetString("MC__Position", resourceCulture);
            }
        }
        
        public static string MC__Property {
            get {
                return ResourceManager.GetString("MC__Property", resourceCulture);
            }
        }
        
        public static string MC__Redo {
            get {
                return ResourceManager.GetString("MC__Redo", resourceCulture);
            }
        }
        
        public static string MC__Reference {
            get {
                return ResourceManager.GetString("MC__Reference", resourceCulture);
            }
        }
        
        public static string MC__Remove {
            get {
                return ResourceManager.GetString("MC__Remove", resourceCulture);
            }
        }
        
        public static string MC__Remove_All {
            get {
                return ResourceManager.GetString("MC__Remove_All", resourceCulture);
            }
        }
        
        public static string MC__Replace {
            get {
                return ResourceManager.GetString("MC__Replace", resourceCulture);
            }
        }
        
        public static string MC__Resume {
            get {
                return ResourceManager.GetString("MC__Resume", resourceCulture);
            }
        }
        
        public static string MC__Run {
            get {
                return ResourceManager.GetString("MC__Run", resourceCulture);
            }
        }
        
        public static string MC__Scale {
            get {
                return ResourceManager.GetString("MC__Scale", resourceCulture);
            }
        }
        
        public static string MC__Second {
            get {
                return ResourceManager.GetString("MC__Second", resourceCulture);
            }
        }
        
        public static string MC__Select_All {
            get {
                return ResourceManager.GetString("MC__Select_All", resourceCulture);
            }
        }
        
        public static string MC__Serialport {
            get {
                return ResourceManager.GetString("MC__Serialport", resourceCulture);
            }
        }
        
        public static string MC__Spline {
            get {
                return ResourceManager.GetString("MC__Spline", resourceCulture);
            }
        }
        
        public static string MC__StartPage {
            get {
                return ResourceManager.GetString("MC__StartPage", resourceCulture);
            }
        }
        
        public static string MC__Stop {
            get {
                return ResourceManager.GetString("MC__Stop", resourceCulture);
            }
        }
        
        public static string MC__Switch {
            get {
                return ResourceManager.GetString("MC__Switch", resourceCulture);
            }
        }
        
        public static string MC__Timeout {
            get {
                return ResourceManager.GetString("MC__Timeout", resourceCulture);
            }
        }
        
        public static string MC__Tool {
            get {
                return ResourceManager.GetString("MC__Tool", resourceCulture);
            }
        }
        
        public static string MC__Tool_Coordinate_Calibration {
            get {
                return ResourceManager.GetString("MC__Tool_Coordinate_Calibration", resourceCulture);
            }
        }
        
        public static string MC__Transform {
            get {
                return ResourceManager.GetString("MC__Transform", resourceCulture);
            }
        }
        
        public static string MC__Type {
            get {
                return ResourceManager.GetString("MC__Type", resourceCulture);
            }
        }
        
        public static string MC__Undo {
            get {
                return ResourceManager.GetString("MC__Undo", resourceCulture);
            }
        }
        
        public static string MC__Upload {
            get {
                return ResourceManager.GetString("MC__Upload", resourceCulture);
            }
        }
        
        public static string MC__Value {
            get {
                return ResourceManager.GetString("MC__Value", resourceCulture);
            }
        }
        
        public static string MC__View {
            get {
                return ResourceManager.GetString("MC__View", resourceCulture);
            }
        }
        
        public static string MC__YES {
            get {
                return ResourceManager.GetString("MC__YES", resourceCulture);
            }
        }
        
        public static string MC_About {
            get {
                return ResourceManager.GetString("MC_About", resourceCulture);
            }
        }
        
        public static string MC_About_MitarixProIDE {
            get {
                return ResourceManager.GetString("MC_About_MitarixProIDE", resourceCulture);
            }
        }
        
        public static string MC_Abs_Pos {
            get {
                return ResourceManager.GetString("MC_Abs_Pos", resourceCulture);
            }
        }
        
        public static string MC_Absolute {
            get {
                return ResourceManager.GetString("MC_Absolute", resourceCulture);
            }
        }
        
        public static string MC_Absolute_Mode {
            get {
                return ResourceManager.GetString("MC_Absolute_Mode", resourceCulture);
            }
        }
        
        public static string MC_AbsoluteLocate {
            get {
                return ResourceManager.GetString("MC_AbsoluteLocate", resourceCulture);
            }
        }
        
        public static string MC_Accel {
            get {
                return ResourceManager.GetString("MC_Accel", resourceCulture);
            }
        }
        
        public static string MC_AccelerateTime {
            get {
                return ResourceManager.GetString("MC_AccelerateTime", resourceCulture);
            }
        }
        
        public static string MC_Access_Status {
            get {
                return ResourceManager.GetString("MC_Access_Status", resourceCulture);
            }
        }
        
        public static string MC_Accuracy {
            get {
                return ResourceManager.GetString("MC_Accuracy", resourceCulture);
            }
        }
        
        public static string MC_ACDist_Error {
            get {
                return ResourceManager.GetString("MC_ACDist_Error", resourceCulture);
            }
        }
        
        public static string MC_Action_Edit {
            get {
                return ResourceManager.GetString("MC_Action_Edit", resourceCulture);
            }
        }
        
        public static string MC_Action_List {
            get {
                return ResourceManager.GetString("MC_Action_List", resourceCulture);
            }
        }
        
        public static string MC_Action_List_Empty {
            get {
                return ResourceManager.GetString("MC_Action_List_Empty", resourceCulture);
            }
        }
        
        public static string MC_Action_Management {
            get {
                return ResourceManager.GetString("MC_Action_Management", resourceCulture);
            }
        }
        
        public static string MC_Action_Name {
            get {
                return ResourceManager.GetString("MC_Action_Name", resourceCulture);
            }
        }
        
        public static string MC_Activate {
            get {
                return ResourceManager.GetString("MC_Activate", resourceCulture);
            }
        }
        
        public static string MC_Activate_Plugin_After_AppStarted {
            get {
                return ResourceManager.GetString("MC_Activate_Plugin_After_AppStarted", resourceCulture);
            }
        }
        
        public static string MC_Activating {
            get {
                return ResourceManager.GetString("MC_Activating", resourceCulture);
            }
        }
        
        public static string MC_Actived {
            get {
                return ResourceManager.GetString("MC_Actived", resourceCulture);
            }
        }
        
        public static string MC_Actual_Coordinate {
            get {
                return ResourceManager.GetString("MC_Actual_Coordinate", resourceCulture);
            }
        }
        
        public static string MC_Add {
            get {
                return ResourceManager.GetString("MC_Add", resourceCulture);
            }
        }
        
        public static string MC_Add_Axis {
            get {
                return ResourceManager.GetString("MC_Add_Axis", resourceCulture);
            }
        }
        
        public static string MC_Add_DataSource {
            get {
                return ResourceManager.GetString("MC_Add_DataSource", resourceCulture);
            }
        }
        
        public static string MC_Add_Edit_Source {
            get {
                return ResourceManager.GetString("MC_Add_Edit_Source", resourceCulture);
            }
        }
        
        public static string MC_Add_Element {
            get {
                return ResourceManager.GetString("MC_Add_Element", resourceCulture);
            }
        }
        
        public static string MC_Add_End {
            get {
                return ResourceManager.GetString("MC_Add_End", resourceCulture);
            }
        }
        
        public static string MC_Add_FitPoint {
            get {
                return ResourceManager.GetString("MC_Add_FitPoint", resourceCulture);
            }
        }
        
        public static string MC_Add_FuncBlock {
            get {
                return ResourceManager.GetString("MC_Add_FuncBlock", resourceCulture);
            }
        }
        
        public static string MC_Add_Modbus_Table {
            get {
                return ResourceManager.GetString("MC_Add_Modbus_Table", resourceCulture);
            }
        }
        
        public static string MC_Add_Module_Double_Click {
            get {
                return ResourceManager.GetString("MC_Add_Module_Double_Click", resourceCulture);
            }
        }
        
        public static string MC_Add_Operation_Forbidden {
            get {
                return ResourceManager.GetString("MC_Add_Operation_Forbidden", resourceCulture);
            }
        }
        
        public static string MC_Add_Pdo_Entry {
            get {
                return ResourceManager.GetString("MC_Add_Pdo_Entry", resourceCulture);
            }
        }
        
        public static string MC_Add_Row {
            get {
                return ResourceManager.GetString("MC_Add_Row", resourceCulture);
            }
        }
        
        public static string MC_Add_Slave_Device {
            get {
                return ResourceManager.GetString("MC_Add_Slave_Device", resourceCulture);
            }
        }
        
        public static string MC_Add_Slave_Double_Click {
            get {
                return ResourceManager.GetString("MC_Add_Slave_Double_Click", resourceCulture);
            }
        }
        
        public static string MC_Add_Start {
            get {
                return ResourceManager.GetString("MC_Add_Start", resourceCulture);
            }
        }
        
        public static string MC_Add_SubRoutine {
            get {
                return ResourceManager.GetString("MC_Add_SubRoutine", resourceCulture);
            }
        }
        
        public static string MC_Add_Vertex {
            get {
                return ResourceManager.GetString("MC_Add_Vertex", resourceCulture);
            }
        }
        
        public static string MC_Addition {
            get {
                return ResourceManager.GetString("MC_Addition", resourceCulture);
            }
        }
        
        public static string MC_AddNewSubRoutine {
            get {
                return ResourceManager.GetString("MC_AddNewSubRoutine", resourceCulture);
            }
        }
        
        public static string MC_AddOrEditStartupEntry {
            get {
                return ResourceManager.GetString("MC_AddOrEditStartupEntry", resourceCulture);
            }
        }
        
        public static string MC_Address {
            get {
                return ResourceManager.GetString("MC_Address", resourceCulture);
            }
        }
        
        public static string MC_Address_Cross {
            get {
                return ResourceManager.GetString("MC_Address_Cross", resourceCulture);
            }
        }
        
        public static string MC_Advanced_Setting {
            get {
                return ResourceManager.GetString("MC_Advanced_Setting", resourceCulture);
            }
        }
        
        public static string MC_AL_Control {
            get {
                return ResourceManager.GetString("MC_AL_Control", resourceCulture);
            }
        }
        
        public static string MC_AL_Interrupt_Event_Mask {
            get {
                return ResourceManager.GetString("MC_AL_Interrupt_Event_Mask", resourceCulture);
            }
        }
        
        public static string MC_AL_Interrupt_Event_Request {
            get {
                return ResourceManager.GetString("MC_AL_Interrupt_Event_Request", resourceCulture);
            }
        }
        
        public static string MC_AL_Status {
            get {
                return ResourceManager.GetString("MC_AL_Status", resourceCulture);
            }
        }
        
        public static string MC_AL_Status_Code {
            get {
                return ResourceManager.GetString("MC_AL_Status_Code", resourceCulture);
            }
        }
        
        public static string MC_Alarm_Message {
            get {
                return ResourceManager.GetString("MC_Alarm_Message", resourceCulture);
            }
        }
        
        public static string MC_Alarm_Number {
            get {
                return ResourceManager.GetString("MC_Alarm_Number", resourceCulture);
            }
        }
        
        public static string MC_All_Information {
            get {
                return ResourceManager.GetString("MC_All_Information", resourceCulture);
            }
        }
        
        public static string MC_All_Judgments {
            get {
                return ResourceManager.GetString("MC_All_Judgments", resourceCulture);
            }
        }
        
        public static string MC_All_Lifted {
            get {
                return ResourceManager.GetString("MC_All_Lifted", resourceCulture);
            }
        }
        
        public static string MC_All_Networks {
            get {
                return ResourceManager.GetString("MC_All_Networks", resourceCulture);
            }
        }
        
        public static string MC_All_Routine {
            get {
                return ResourceManager.GetString("MC_All_Routine", resourceCulture);
            }
        }
        
        public static string MC_All_Text {
            get {
                return ResourceManager.GetString("MC_All_Text", resourceCulture);
            }
        }
        
        public static string MC_All_Types {
            get {
                return ResourceManager.GetString("MC_All_Types", resourceCulture);
            }
        }
        
        public static string MC_AllEdge {
            get {
                return ResourceManager.GetString("MC_AllEdge", resourceCulture);
            }
        }
        
        public static string MC_Alternating_Output {
            get {
                return ResourceManager.GetString("MC_Alternating_Output", resourceCulture);
            }
        }
        
        public static string MC_Analog_Input {
            get {
                return ResourceManager.GetString("MC_Analog_Input", resourceCulture);
            }
        }
        
        public static string MC_Analog_Module {
            get {
                return ResourceManager.GetString("MC_Analog_Module", resourceCulture);
            }
        }
        
        public static string MC_Analog_Output {
            get {
                return ResourceManager.GetString("MC_Analog_Output", resourceCulture);
            }
        }
        
        public static string MC_And {
            get {
                return ResourceManager.GetString("MC_And", resourceCulture);
            }
        }
        
        public static string MC_Angle {
            get {
                return ResourceManager.GetString("MC_Angle", resourceCulture);
            }
        }
        
        public static string MC_Angle_Inclusion {
            get {
                return ResourceManager.GetString("MC_Angle_Inclusion", resourceCulture);
            }
        }
        
        public static string MC_Annotated_Element {
            get {
                return ResourceManager.GetString("MC_Annotated_Element", resourceCulture);
            }
        }
        
        public static string MC_Annotation_Edit {
            get {
                return ResourceManager.GetString("MC_Annotation_Edit", resourceCulture);
            }
        }
        
        public static string MC_Anti_Aliased {
            get {
                return ResourceManager.GetString("MC_Anti_Aliased", resourceCulture);
            }
        }
        
        public static string MC_Apply {
            get {
                return ResourceManager.GetString("MC_Apply", resourceCulture);
            }
        }
        
        public static string MC_Arc {
            get {
                return ResourceManager.GetString("MC_Arc", resourceCulture);
            }
        }
        
        public static string MC_Arc_Length {
            get {
                return ResourceManager.GetString("MC_Arc_Length", resourceCulture);
            }
        }
        
        public static string MC_ARCF_Inst {
            get {
                return ResourceManager.GetString("MC_ARCF_Inst", resourceCulture);
            }
        }
        
        public static string MC_ARCI_Inst {
            get {
                return ResourceManager.GetString("MC_ARCI_Inst", resourceCulture);
            }
        }
        
        public static string MC_Area {
            get {
                return ResourceManager.GetString("MC_Area", resourceCulture);
            }
        }
        
        public static string MC_Argument {
            get {
                return ResourceManager.GetString("MC_Argument", resourceCulture);
            }
        }
        
        public static string MC_Array {
            get {
                return ResourceManager.GetString("MC_Array", resourceCulture);
            }
        }
        
        public static string MC_ATCH_Inst {
            get {
                return ResourceManager.GetString("MC_ATCH_Inst", resourceCulture);
            }
        }
        
        public static string MC_Attitude_Data {
            get {
                return ResourceManager.GetString("MC_Attitude_Data", resourceCulture);
            }
        }
        
        public static string MC_Attribute {
            get {
                return ResourceManager.GetString("MC_Attribute", resourceCulture);
            }
        }
        
        public static string MC_Auto {
            get {
                return ResourceManager.GetString("MC_Auto", resourceCulture);
            }
        }
        
        public static string MC_Auto_Check {
            get {
                return ResourceManager.GetString("MC_Auto_Check", resourceCulture);
            }
        }
        
        public static string MC_Auto_Checking {
            get {
                return ResourceManager.GetString("MC_Auto_Checking", resourceCulture);
            }
        }
        
        public static string MC_Auto_Combine {
            get {
                return ResourceManager.GetString("MC_Auto_Combine", resourceCulture);
            }
        }
        
        public static string MC_Auto_Select {
            get {
                return ResourceManager.GetString("MC_Auto_Select", resourceCulture);
            }
        }
        
        public static string MC_Automatic_Capture_Point {
            get {
                return ResourceManager.GetString("MC_Automatic_Capture_Point", resourceCulture);
            }
        }
        
        public static string MC_AutoSort {
            get {
                return ResourceManager.GetString("MC_AutoSort", resourceCulture);
            }
        }
        
        public static string MC_AutoSort_Detail {
            get {
                return ResourceManager.GetString("MC_AutoSort_Detail", resourceCulture);
            }
        }
        
        public static string MC_Average_Number_Of_Samples {
            get {
                return ResourceManager.GetString("MC_Average_Number_Of_Samples", resourceCulture);
            }
        }
        
        public static string MC_Axis {
            get {
                return ResourceManager.GetString("MC_Axis", resourceCulture);
            }
        }
        
        public static string MC_Axis_A_Config {
            get {
                return ResourceManager.GetString("MC_Axis_A_Config", resourceCulture);
            }
        }
        
        public static string MC_Axis_A_Radius {
            get {
                return ResourceManager.GetString("MC_Axis_A_Radius", resourceCulture);
            }
        }
        
        public static string MC_Axis_ALM {
            get {
                return ResourceManager.GetString("MC_Axis_ALM", resourceCulture);
            }
        }
        
        public static string MC_Axis_B_Config {
            get {
                return ResourceManager.GetString("MC_Axis_B_Config", resourceCulture);
            }
        }
        
        public static string MC_Axis_B_Radius {
            get {
                return ResourceManager.GetString("MC_Axis_B_Radius", resourceCulture);
            }
        }
        
        public static string MC_Axis_C_Config {
            get {
                return ResourceManager.GetString("MC_Axis_C_Config", resourceCulture);
            }
        }
        
        public static string MC_Axis_Dedicated_IO {
            get {
                return ResourceManager.GetString("MC_Axis_Dedicated_IO", resourceCulture);
            }
        }
        
        public static string MC_Axis_ID {
            get {
                return ResourceManager.GetString("MC_Axis_ID", resourceCulture);
            }
        }
        
        public static string MC_Axis_Module {
            get {
                return ResourceManager.GetString("MC_Axis_Module", resourceCulture);
            }
        }
        
        public static string MC_Axis_Name_Exist {
            get {
                return ResourceManager.GetString("MC_Axis_Name_Exist", resourceCulture);
            }
        }
        
        public static string MC_Axis_ORG {
            get {
                return ResourceManager.GetString("MC_Axis_ORG", resourceCulture);
            }
        }
        
        public static string MC_Axis_RDY {
            get {
                return ResourceManager.GetString("MC_Axis_RDY", resourceCulture);
            }
        }
        
        public static string MC_Axis_RST {
            get {
                return ResourceManager.GetString("MC_Axis_RST", resourceCulture);
            }
        }
        
        public static string MC_Axis_SEN {
            get {
                return ResourceManager.GetString("MC_Axis_SEN", resourceCulture);
            }
        }
        
        public static string MC_Axis_Speed_Setting {
            get {
                return ResourceManager.GetString("MC_Axis_Speed_Setting", resourceCulture);
            }
        }
        
        public static string MC_Axis_U_Config {
            get {
                return ResourceManager.GetString("MC_Axis_U_Config", resourceCulture);
            }
        }
        
        public static string MC_Axis_V_Config {
            get {
                return ResourceManager.GetString("MC_Axis_V_Config", resourceCulture);
            }
        }
        
        public static string MC_Axis_W_Config {
            get {
                return ResourceManager.GetString("MC_Axis_W_Config", resourceCulture);
            }
        }
        
        public static string MC_Axis_X_Config {
            get {
                return ResourceManager.GetString("MC_Axis_X_Config", resourceCulture);
            }
        }
        
        public static string MC_Axis_Y_Config {
            get {
                return ResourceManager.GetString("MC_Axis_Y_Config", resourceCulture);
            }
        }
        
        public static string MC_Axis_Z_Config {
            get {
                return ResourceManager.GetString("MC_Axis_Z_Config", resourceCulture);
            }
        }
        
        public static string MC_AxisMode {
            get {
                return ResourceManager.GetString("MC_AxisMode", resourceCulture);
            }
        }
        
        public static string MC_B_Communication_Config {
            get {
                return ResourceManager.GetString("MC_B_Communication_Config", resourceCulture);
            }
        }
        
        public static string MC_Back_View {
            get {
                return ResourceManager.GetString("MC_Back_View", resourceCulture);
            }
        }
        
        public static string MC_Back_View_Ac {
            get {
                return ResourceManager.GetString("MC_Back_View_Ac", resourceCulture);
            }
        }
        
        public static string MC_Backlash_Compensation {
            get {
                return ResourceManager.GetString("MC_Backlash_Compensation", resourceCulture);
            }
        }
        
        public static string MC_Backward_Deviation {
            get {
                return ResourceManager.GetString("MC_Backward_Deviation", resourceCulture);
            }
        }
        
        public static string MC_Backward_Navigate {
            get {
                return ResourceManager.GetString("MC_Backward_Navigate", resourceCulture);
            }
        }
        
        public static string MC_Base_Point {
            get {
                return ResourceManager.GetString("MC_Base_Point", resourceCulture);
            }
        }
        
        public static string MC_Basic_Setting {
            get {
                return ResourceManager.GetString("MC_Basic_Setting", resourceCulture);
            }
        }
        
        public static string MC_Batch {
            get {
                return ResourceManager.GetString("MC_Batch", resourceCulture);
            }
        }
        
        public static string MC_Baud_Rate {
            get {
                return ResourceManager.GetString("MC_Baud_Rate", resourceCulture);
            }
        }
        
        public static string MC_BCD_Code {
            get {
                return ResourceManager.GetString("MC_BCD_Code", resourceCulture);
            }
        }
        
        public static string MC_BCD_Code_To_Integer {
            get {
                return ResourceManager.GetString("MC_BCD_Code_To_Integer", resourceCulture);
            }
        }
        
        public static string MC_Bezier {
            get {
                return ResourceManager.GetString("MC_Bezier", resourceCulture);
            }
        }
        
        public static string MC_Bit {
            get {
                return ResourceManager.GetString("MC_Bit", resourceCulture);
            }
        }
        
        public static string MC_BitSize {
            get {
                return ResourceManager.GetString("MC_BitSize", resourceCulture);
            }
        }
        
        public static string MC_BLOCK_Inst {
            get {
                return ResourceManager.GetString("MC_BLOCK_Inst", resourceCulture);
            }
        }
        
        public static string MC_Bold {
            get {
                return ResourceManager.GetString("MC_Bold", resourceCulture);
            }
        }
        
        public static string MC_BranchOver_Error {
            get {
                return ResourceManager.GetString("MC_BranchOver_Error", resourceCulture);
            }
        }
        
        public static string MC_Breakpoint_Active {
            get {
                return ResourceManager.GetString("MC_Breakpoint_Active", resourceCulture);
            }
        }
        
        public static string MC_Breakpoint_List {
            get {
                return ResourceManager.GetString("MC_Breakpoint_List", resourceCulture);
            }
        }
        
        public static string MC_BreakPoint_Setting {
            get {
                return ResourceManager.GetString("MC_BreakPoint_Setting", resourceCulture);
            }
        }
        
        public static string MC_Breakpoint_Unactive {
            get {
                return ResourceManager.GetString("MC_Breakpoint_Unactive", resourceCulture);
            }
        }
        
        public static string MC_Brief_Description {
            get {
                return ResourceManager.GetString("MC_Brief_Description", resourceCulture);
            }
        }
        
        public static string MC_Browse {
            get {
                return ResourceManager.GetString("MC_Browse", resourceCulture);
            }
        }
        
        public static string MC_Browse_Upload {
            get {
                return ResourceManager.GetString("MC_Browse_Upload", resourceCulture);
            }
        }
        
        public static string MC_Buffer_Bit {
            get {
                return ResourceManager.GetString("MC_Buffer_Bit", resourceCulture);
            }
        }
        
        public static string MC_ByteSize {
            get {
                return ResourceManager.GetString("MC_ByteSize", resourceCulture);
            }
        }
        
        public static string MC_CAD_Confuse_Power {
            get {
                return ResourceManager.GetString("MC_CAD_Confuse_Power", resourceCulture);
            }
        }
        
        public static string MC_CAD_Confuse_Range {
            get {
                return ResourceManager.GetString("MC_CAD_Confuse_Range", resourceCulture);
            }
        }
        
        public static string MC_CAD_DOWNLOAD_PACKNUM_ERROR {
            get {
                return ResourceManager.GetString("MC_CAD_DOWNLOAD_PACKNUM_ERROR", resourceCulture);
            }
        }
        
        public static string MC_CAD_Fill {
            get {
                return ResourceManager.GetString("MC_CAD_Fill", resourceCulture);
            }
        }
        
        public static string MC_CAD_FLASH_ERROR {
            get {
                return ResourceManager.GetString("MC_CAD_FLASH_ERROR", resourceCulture);
            }
        }
        
        public static string MC_CAD_FLASH_WR_ERROR {
            get {
                return ResourceManager.GetString("MC_CAD_FLASH_WR_ERROR", resourceCulture);
            }
        }
        
        public static string MC_CAD_FormulaCurve {
            get {
                return ResourceManager.GetString("MC_CAD_FormulaCurve", resourceCulture);
            }
        }
        
        public static string MC_CAD_Height {
            get {
                return ResourceManager.GetString("MC_CAD_Height", resourceCulture);
            }
        }
        
        public static string MC_CAD_Intelegent_Connect {
            get {
                return ResourceManager.GetString("MC_CAD_Intelegent_Connect", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg1 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg1", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg10 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg10", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg100 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg100", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg101 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg101", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg102 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg102", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg103 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg103", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg104 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg104", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg105 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg105", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg106 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg106", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg107 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg107", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg108 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg108", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg109 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg109", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg11 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg11", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg110 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg110", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg111 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg111", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg112 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg112", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg113 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg113", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg114 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg114", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg115 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg115", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg116 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg116", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg117 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg117", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg118 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg118", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg119 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg119", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg12 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg12", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg120 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg120", resourceCulture);
            }
        }
    }
}
