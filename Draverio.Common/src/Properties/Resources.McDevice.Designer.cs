namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC_CTUD_Inst {
            get {
                return ResourceManager.GetString("MC_CTUD_Inst", resourceCulture);
            }
        }
        
        public static string MC_Current_Color {
            get {
                return ResourceManager.GetString("MC_Current_Color", resourceCulture);
            }
        }
        
        public static string MC_Current_Routine {
            get {
                return ResourceManager.GetString("MC_Current_Routine", resourceCulture);
            }
        }
        
        public static string MC_Current_Text {
            get {
                return ResourceManager.GetString("MC_Current_Text", resourceCulture);
            }
        }
        
        public static string MC_Current_Value_Of_Samples {
            get {
                return ResourceManager.GetString("MC_Current_Value_Of_Samples", resourceCulture);
            }
        }
        
        public static string MC_CurrentNotLadder {
            get {
                return ResourceManager.GetString("MC_CurrentNotLadder", resourceCulture);
            }
        }
        
        public static string MC_Curve {
            get {
                return ResourceManager.GetString("MC_Curve", resourceCulture);
            }
        }
        
        public static string MC_Custom {
            get {
                return ResourceManager.GetString("MC_Custom", resourceCulture);
            }
        }
        
        public static string MC_Custom_GCode {
            get {
                return ResourceManager.GetString("MC_Custom_GCode", resourceCulture);
            }
        }
        
        public static string MC_Cut {
            get {
                return ResourceManager.GetString("MC_Cut", resourceCulture);
            }
        }
        
        public static string MC_Cutting_Tool {
            get {
                return ResourceManager.GetString("MC_Cutting_Tool", resourceCulture);
            }
        }
        
        public static string MC_CycImPulse {
            get {
                return ResourceManager.GetString("MC_CycImPulse", resourceCulture);
            }
        }
        
        public static string MC_Cycle_Time {
            get {
                return ResourceManager.GetString("MC_Cycle_Time", resourceCulture);
            }
        }
        
        public static string MC_Cycle_Unit_Ctrl {
            get {
                return ResourceManager.GetString("MC_Cycle_Unit_Ctrl", resourceCulture);
            }
        }
        
        public static string MC_CycTime {
            get {
                return ResourceManager.GetString("MC_CycTime", resourceCulture);
            }
        }
        
        public static string MC_DA_Port {
            get {
                return ResourceManager.GetString("MC_DA_Port", resourceCulture);
            }
        }
        
        public static string MC_DashLine {
            get {
                return ResourceManager.GetString("MC_DashLine", resourceCulture);
            }
        }
        
        public static string MC_Data {
            get {
                return ResourceManager.GetString("MC_Data", resourceCulture);
            }
        }
        
        public static string MC_Data_Bit {
            get {
                return ResourceManager.GetString("MC_Data_Bit", resourceCulture);
            }
        }
        
        public static string MC_Data_Bits {
            get {
                return ResourceManager.GetString("MC_Data_Bits", resourceCulture);
            }
        }
        
        public static string MC_Data_Collection {
            get {
                return ResourceManager.GetString("MC_Data_Collection", resourceCulture);
            }
        }
        
        public static string MC_Data_Link_Control {
            get {
                return ResourceManager.GetString("MC_Data_Link_Control", resourceCulture);
            }
        }
        
        public static string MC_Data_Link_Status {
            get {
                return ResourceManager.GetString("MC_Data_Link_Status", resourceCulture);
            }
        }
        
        public static string MC_Data_Type {
            get {
                return ResourceManager.GetString("MC_Data_Type", resourceCulture);
            }
        }
        
        public static string MC_Data_Uplaod_Empty {
            get {
                return ResourceManager.GetString("MC_Data_Uplaod_Empty", resourceCulture);
            }
        }
        
        public static string MC_Data_Uplaod_Error {
            get {
                return ResourceManager.GetString("MC_Data_Uplaod_Error", resourceCulture);
            }
        }
        
        public static string MC_DataGrid_Disabled {
            get {
                return ResourceManager.GetString("MC_DataGrid_Disabled", resourceCulture);
            }
        }
        
        public static string MC_DataGrid_Enabled {
            get {
                return ResourceManager.GetString("MC_DataGrid_Enabled", resourceCulture);
            }
        }
        
        public static string MC_DataGrid_Invalid {
            get {
                return ResourceManager.GetString("MC_DataGrid_Invalid", resourceCulture);
            }
        }
        
        public static string MC_DataSource_Added {
            get {
                return ResourceManager.GetString("MC_DataSource_Added", resourceCulture);
            }
        }
        
        public static string MC_DataType {
            get {
                return ResourceManager.GetString("MC_DataType", resourceCulture);
            }
        }
        
        public static string MC_DC_Ctrl_Error {
            get {
                return ResourceManager.GetString("MC_DC_Ctrl_Error", resourceCulture);
            }
        }
        
        public static string MC_DC_Filt_Exp {
            get {
                return ResourceManager.GetString("MC_DC_Filt_Exp", resourceCulture);
            }
        }
        
        public static string MC_DC_Receive_Time {
            get {
                return ResourceManager.GetString("MC_DC_Receive_Time", resourceCulture);
            }
        }
        
        public static string MC_DDRVA_Inst {
            get {
                return ResourceManager.GetString("MC_DDRVA_Inst", resourceCulture);
            }
        }
        
        public static string MC_DDRVI_Inst {
            get {
                return ResourceManager.GetString("MC_DDRVI_Inst", resourceCulture);
            }
        }
        
        public static string MC_Decimal {
            get {
                return ResourceManager.GetString("MC_Decimal", resourceCulture);
            }
        }
        
        public static string MC_Default {
            get {
                return ResourceManager.GetString("MC_Default", resourceCulture);
            }
        }
        
        public static string MC_Default_Linear_Acceleration {
            get {
                return ResourceManager.GetString("MC_Default_Linear_Acceleration", resourceCulture);
            }
        }
        
        public static string MC_Default_Linear_Speed {
            get {
                return ResourceManager.GetString("MC_Default_Linear_Speed", resourceCulture);
            }
        }
        
        public static string MC_Default_Rotation_Speed {
            get {
                return ResourceManager.GetString("MC_Default_Rotation_Speed", resourceCulture);
            }
        }
        
        public static string MC_Del {
            get {
                return ResourceManager.GetString("MC_Del", resourceCulture);
            }
        }
        
        public static string MC_Delay {
            get {
                return ResourceManager.GetString("MC_Delay", resourceCulture);
            }
        }
        
        public static string MC_Delay_Time {
            get {
                return ResourceManager.GetString("MC_Delay_Time", resourceCulture);
            }
        }
        
        public static string MC_Delete {
            get {
                return ResourceManager.GetString("MC_Delete", resourceCulture);
            }
        }
        
        public static string MC_Delete_All {
            get {
                return ResourceManager.GetString("MC_Delete_All", resourceCulture);
            }
        }
        
        public static string MC_Delete_Breakpoint {
            get {
                return ResourceManager.GetString("MC_Delete_Breakpoint", resourceCulture);
            }
        }
        
        public static string MC_Delete_Recent_Reference {
            get {
                return ResourceManager.GetString("MC_Delete_Recent_Reference", resourceCulture);
            }
        }
        
        public static string MC_Delete_Selected_Rows {
            get {
                return ResourceManager.GetString("MC_Delete_Selected_Rows", resourceCulture);
            }
        }
        
        public static string MC_Deleting {
            get {
                return ResourceManager.GetString("MC_Deleting", resourceCulture);
            }
        }
        
        public static string MC_Demo_Message_Element_Comment {
            get {
                return ResourceManager.GetString("MC_Demo_Message_Element_Comment", resourceCulture);
            }
        }
        
        public static string MC_Detailed_Description {
            get {
                return ResourceManager.GetString("MC_Detailed_Description", resourceCulture);
            }
        }
        
        public static string MC_Details {
            get {
                return ResourceManager.GetString("MC_Details", resourceCulture);
            }
        }
        
        public static string MC_Developer_Tool {
            get {
                return ResourceManager.GetString("MC_Developer_Tool", resourceCulture);
            }
        }
        
        public static string MC_Device {
            get {
                return ResourceManager.GetString("MC_Device", resourceCulture);
            }
        }
        
        public static string MC_Device_List {
            get {
                return ResourceManager.GetString("MC_Device_List", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_AIRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_AIRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_AORange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_AORange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_CRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_CRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_CVRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_CVRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_Details {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_Details", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_DRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_DRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_MRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_MRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_SRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_SRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_TRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_TRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_TVRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_TVRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_XRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_XRange", resourceCulture);
            }
        }
        
        public static string MC_DeviceDialog_YRange {
            get {
                return ResourceManager.GetString("MC_DeviceDialog_YRange", resourceCulture);
            }
        }
        
        public static string MC_DI_Inst {
            get {
                return ResourceManager.GetString("MC_DI_Inst", resourceCulture);
            }
        }
        
        public static string MC_Diagram {
            get {
                return ResourceManager.GetString("MC_Diagram", resourceCulture);
            }
        }
        
        public static string MC_Dialog_Closing {
            get {
                return ResourceManager.GetString("MC_Dialog_Closing", resourceCulture);
            }
        }
        
        public static string MC_Diameter {
            get {
                return ResourceManager.GetString("MC_Diameter", resourceCulture);
            }
        }
        
        public static string MC_Differential_Time {
            get {
                return ResourceManager.GetString("MC_Differential_Time", resourceCulture);
            }
        }
        
        public static string MC_Digital {
            get {
                return ResourceManager.GetString("MC_Digital", resourceCulture);
            }
        }
        
        public static string MC_Digital_Input {
            get {
                return ResourceManager.GetString("MC_Digital_Input", resourceCulture);
            }
        }
        
        public static string MC_Digital_Module {
            get {
                return ResourceManager.GetString("MC_Digital_Module", resourceCulture);
            }
        }
        
        public static string MC_Digital_Out {
            get {
                return ResourceManager.GetString("MC_Digital_Out", resourceCulture);
            }
        }
        
        public static string MC_Digital_Output {
            get {
                return ResourceManager.GetString("MC_Digital_Output", resourceCulture);
            }
        }
        
        public static string MC_Digital_Quantity_Range {
            get {
                return ResourceManager.GetString("MC_Digital_Quantity_Range", resourceCulture);
            }
        }
        
        public static string MC_Direction_Fixed {
            get {
                return ResourceManager.GetString("MC_Direction_Fixed", resourceCulture);
            }
        }
        
        public static string MC_Direction_Setting {
            get {
                return ResourceManager.GetString("MC_Direction_Setting", resourceCulture);
            }
        }
        
        public static string MC_Direction_Sign {
            get {
                return ResourceManager.GetString("MC_Direction_Sign", resourceCulture);
            }
        }
        
        public static string MC_DirectionOutput {
            get {
                return ResourceManager.GetString("MC_DirectionOutput", resourceCulture);
            }
        }
        
        public static string MC_Disable_Selected_Items {
            get {
                return ResourceManager.GetString("MC_Disable_Selected_Items", resourceCulture);
            }
        }
        
        public static string MC_Disabled {
            get {
                return ResourceManager.GetString("MC_Disabled", resourceCulture);
            }
        }
        
        public static string MC_DisableReflictionToAddress {
            get {
                return ResourceManager.GetString("MC_DisableReflictionToAddress", resourceCulture);
            }
        }
        
        public static string MC_Display_Output_Source {
            get {
                return ResourceManager.GetString("MC_Display_Output_Source", resourceCulture);
            }
        }
        
        public static string MC_Displays_Details {
            get {
                return ResourceManager.GetString("MC_Displays_Details", resourceCulture);
            }
        }
        
        public static string MC_Distributed_Clock {
            get {
                return ResourceManager.GetString("MC_Distributed_Clock", resourceCulture);
            }
        }
        
        public static string MC_Divide {
            get {
                return ResourceManager.GetString("MC_Divide", resourceCulture);
            }
        }
        
        public static string MC_Doubling {
            get {
                return ResourceManager.GetString("MC_Doubling", resourceCulture);
            }
        }
        
        public static string MC_Down_View {
            get {
                return ResourceManager.GetString("MC_Down_View", resourceCulture);
            }
        }
        
        public static string MC_Down_View_Ac {
            get {
                return ResourceManager.GetString("MC_Down_View_Ac", resourceCulture);
            }
        }
        
        public static string MC_Download {
            get {
                return ResourceManager.GetString("MC_Download", resourceCulture);
            }
        }
        
        public static string MC_Download_Encryption {
            get {
                return ResourceManager.GetString("MC_Download_Encryption", resourceCulture);
            }
        }
        
        public static string MC_Download_Fail {
            get {
                return ResourceManager.GetString("MC_Download_Fail", resourceCulture);
            }
        }
        
        public static string MC_Download_Failed {
            get {
                return ResourceManager.GetString("MC_Download_Failed", resourceCulture);
            }
        }
        
        public static string MC_Download_Size_Beyond {
            get {
                return ResourceManager.GetString("MC_Download_Size_Beyond", resourceCulture);
            }
        }
        
        public static string MC_Download_To_Local {
            get {
                return ResourceManager.GetString("MC_Download_To_Local", resourceCulture);
            }
        }
        
        public static string MC_Downloading {
            get {
                return ResourceManager.GetString("MC_Downloading", resourceCulture);
            }
        }
        
        public static string MC_Downloading_File {
            get {
                return ResourceManager.GetString("MC_Downloading_File", resourceCulture);
            }
        }
        
        public static string MC_DownloadPasswordNotion {
            get {
                return ResourceManager.GetString("MC_DownloadPasswordNotion", resourceCulture);
            }
        }
        
        public static string MC_DPLSA_Inst {
            get {
                return ResourceManager.GetString("MC_DPLSA_Inst", resourceCulture);
            }
        }
        
        public static string MC_DPLSF_Inst {
            get {
                return ResourceManager.GetString("MC_DPLSF_Inst", resourceCulture);
            }
        }
        
        public static string MC_DPLSR_Inst {
            get {
                return ResourceManager.GetString("MC_DPLSR_Inst", resourceCulture);
            }
        }
        
        public static string MC_DPLSRD_Inst {
            get {
                return ResourceManager.GetString("MC_DPLSRD_Inst", resourceCulture);
            }
        }
        
        public static string MC_DPLSY_Inst {
            get {
                return ResourceManager.GetString("MC_DPLSY_Inst", resourceCulture);
            }
        }
        
        public static string MC_DPWM_Inst {
            get {
                return ResourceManager.GetString("MC_DPWM_Inst", resourceCulture);
            }
        }
        
        public static string MC_DRVA_Inst {
            get {
                return ResourceManager.GetString("MC_DRVA_Inst", resourceCulture);
            }
        }
        
        public static string MC_DRVI_Inst {
            get {
                return ResourceManager.GetString("MC_DRVI_Inst", resourceCulture);
            }
        }
        
        public static string MC_DTCH_Inst {
            get {
                return ResourceManager.GetString("MC_DTCH_Inst", resourceCulture);
            }
        }
        
        public static string MC_DWord {
            get {
                return ResourceManager.GetString("MC_DWord", resourceCulture);
            }
        }
        
        public static string MC_DWord_Add {
            get {
                return ResourceManager.GetString("MC_DWord_Add", resourceCulture);
            }
        }
        
        public static string MC_DWord_Add_One {
            get {
                return ResourceManager.GetString("MC_DWord_Add_One", resourceCulture);
            }
        }
        
        public static string MC_DWord_And {
            get {
                return ResourceManager.GetString("MC_DWord_And", resourceCulture);
            }
        }
        
        public static string MC_DWord_Divide {
            get {
                return ResourceManager.GetString("MC_DWord_Divide", resourceCulture);
            }
        }
        
        public static string MC_DWord_Equal {
            get {
                return ResourceManager.GetString("MC_DWord_Equal", resourceCulture);
            }
        }
        
        public static string MC_DWord_Less {
            get {
                return ResourceManager.GetString("MC_DWord_Less", resourceCulture);
            }
        }
        
        public static string MC_DWord_Minus {
            get {
                return ResourceManager.GetString("MC_DWord_Minus", resourceCulture);
            }
        }
        
        public static string MC_DWord_Minus_One {
            get {
                return ResourceManager.GetString("MC_DWord_Minus_One", resourceCulture);
            }
        }
        
        public static string MC_DWord_More {
            get {
                return ResourceManager.GetString("MC_DWord_More", resourceCulture);
            }
        }
        
        public static string MC_DWord_Multiply {
            get {
                return ResourceManager.GetString("MC_DWord_Multiply", resourceCulture);
            }
        }
        
        public static string MC_DWord_Not_Equal {
            get {
                return ResourceManager.GetString("MC_DWord_Not_Equal", resourceCulture);
            }
        }
        
        public static string MC_DWord_Not_Less {
            get {
                return ResourceManager.GetString("MC_DWord_Not_Less", resourceCulture);
            }
        }
        
        public static string MC_DWord_Not_More {
            get {
                return ResourceManager.GetString("MC_DWord_Not_More", resourceCulture);
            }
        }
        
        public static string MC_DWord_Or {
            get {
                return ResourceManager.GetString("MC_DWord_Or", resourceCulture);
            }
        }
        
        public static string MC_DWord_Reverse {
            get {
                return ResourceManager.GetString("MC_DWord_Reverse", resourceCulture);
            }
        }
        
        public static string MC_DWord_To_Float {
            get {
                return ResourceManager.GetString("MC_DWord_To_Float", resourceCulture);
            }
        }
        
        public static string MC_DWord_To_Word {
            get {
                return ResourceManager.GetString("MC_DWord_To_Word", resourceCulture);
            }
        }
        
        public static string MC_DWord_XOR {
            get {
                return ResourceManager.GetString("MC_DWord_XOR", resourceCulture);
            }
        }
        
        public static string MC_DXF_ACTime {
            get {
                return ResourceManager.GetString("MC_DXF_ACTime", resourceCulture);
            }
        }
        
        public static string MC_DXF_DCTime {
            get {
                return ResourceManager.GetString("MC_DXF_DCTime", resourceCulture);
            }
        }
        
        public static string MC_DXF_File {
            get {
                return ResourceManager.GetString("MC_DXF_File", resourceCulture);
            }
        }
        
        public static string MC_DXF_Import {
            get {
                return ResourceManager.GetString("MC_DXF_Import", resourceCulture);
            }
        }
        
        public static string MC_DXF_Import_Message {
            get {
                return ResourceManager.GetString("MC_DXF_Import_Message", resourceCulture);
            }
        }
        
        public static string MC_DXF_Velocity {
            get {
                return ResourceManager.GetString("MC_DXF_Velocity", resourceCulture);
            }
        }
        
        public static string MC_DZRN_Inst {
            get {
                return ResourceManager.GetString("MC_DZRN_Inst", resourceCulture);
            }
        }
        
        public static string MC_DZRND_Inst {
            get {
                return ResourceManager.GetString("MC_DZRND_Inst", resourceCulture);
            }
        }
        
        public static string MC_ECAT_Interrupt_Mask {
            get {
                return ResourceManager.GetString("MC_ECAT_Interrupt_Mask", resourceCulture);
            }
        }
        
        public static string MC_ECAT_Interrupt_Request {
            get {
                return ResourceManager.GetString("MC_ECAT_Interrupt_Request", resourceCulture);
            }
        }
        
        public static string MC_ECAT_Proc_Error_Counter {
            get {
                return ResourceManager.GetString("MC_ECAT_Proc_Error_Counter", resourceCulture);
            }
        }
        
        public static string MC_Edit_Color {
            get {
                return ResourceManager.GetString("MC_Edit_Color", resourceCulture);
            }
        }
        
        public static string MC_EditDiagram {
            get {
                return ResourceManager.GetString("MC_EditDiagram", resourceCulture);
            }
        }
        
        public static string MC_EditNetwork {
            get {
                return ResourceManager.GetString("MC_EditNetwork", resourceCulture);
            }
        }
        
        public static string MC_EditVertex {
            get {
                return ResourceManager.GetString("MC_EditVertex", resourceCulture);
            }
        }
        
        public static string MC_Effect_Preview {
            get {
                return ResourceManager.GetString("MC_Effect_Preview", resourceCulture);
            }
        }
        
        public static string MC_EI_Inst {
            get {
                return ResourceManager.GetString("MC_EI_Inst", resourceCulture);
            }
        }
        
        public static string MC_Element {
            get {
                return ResourceManager.GetString("MC_Element", resourceCulture);
            }
        }
        
        public static string MC_Element_Address {
            get {
                return ResourceManager.GetString("MC_Element_Address", resourceCulture);
            }
        }
        
        public static string MC_Element_Alias {
            get {
                return ResourceManager.GetString("MC_Element_Alias", resourceCulture);
            }
        }
        
        public static string MC_Element_Comment {
            get {
                return ResourceManager.GetString("MC_Element_Comment", resourceCulture);
            }
        }
        
        public static string MC_Element_Comment_D0 {
            get {
                return ResourceManager.GetString("MC_Element_Comment_D0", resourceCulture);
            }
        }
        
        public static string MC_Element_Comment_D1 {
            get {
                return ResourceManager.GetString("MC_Element_Comment_D1", resourceCulture);
            }
        }
        
        public static string MC_Element_Comment_K0 {
            get {
                return ResourceManager.GetString("MC_Element_Comment_K0", resourceCulture);
            }
        }
        
        public static string MC_Element_Comment_K1 {
            get {
                return ResourceManager.GetString("MC_Element_Comment_K1", resourceCulture);
            }
        }
        
        public static string MC_Element_Comment_K2 {
            get {
                return ResourceManager.GetString("MC_Element_Comment_K2", resourceCulture);
            }
        }
        
        public static string MC_Element_Delete {
            get {
                return ResourceManager.GetString("MC_Element_Delete", resourceCulture);
            }
        }
        
        public static string MC_Element_Length {
            get {
                return ResourceManager.GetString("MC_Element_Length", resourceCulture);
            }
        }
        
        public static string MC_Element_Name {
            get {
                return ResourceManager.GetString("MC_Element_Name", resourceCulture);
            }
        }
        
        public static string MC_Element_Parameter_Setting {
            get {
                return ResourceManager.GetString("MC_Element_Parameter_Setting", resourceCulture);
            }
        }
        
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
    }
}
