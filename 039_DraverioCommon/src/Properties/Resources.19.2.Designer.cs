namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC_ToolTip_Search {
            get {
                return ResourceManager.GetString("MC_ToolTip_Search", resourceCulture);
            }
        }
        
        public static string MC_Torque {
            get {
                return ResourceManager.GetString("MC_Torque", resourceCulture);
            }
        }
        
        public static string MC_Total_Angle {
            get {
                return ResourceManager.GetString("MC_Total_Angle", resourceCulture);
            }
        }
        
        public static string MC_Transform {
            get {
                return ResourceManager.GetString("MC_Transform", resourceCulture);
            }
        }
        
        public static string MC_TransformInterval {
            get {
                return ResourceManager.GetString("MC_TransformInterval", resourceCulture);
            }
        }
        
        public static string MC_Translation {
            get {
                return ResourceManager.GetString("MC_Translation", resourceCulture);
            }
        }
        
        public static string MC_Transmission_Mode {
            get {
                return ResourceManager.GetString("MC_Transmission_Mode", resourceCulture);
            }
        }
        
        public static string MC_Transport_Receive_Error_Counter {
            get {
                return ResourceManager.GetString("MC_Transport_Receive_Error_Counter", resourceCulture);
            }
        }
        
        public static string MC_TRD_Inst {
            get {
                return ResourceManager.GetString("MC_TRD_Inst", resourceCulture);
            }
        }
        
        public static string MC_Trunc {
            get {
                return ResourceManager.GetString("MC_Trunc", resourceCulture);
            }
        }
        
        public static string MC_Two_Point {
            get {
                return ResourceManager.GetString("MC_Two_Point", resourceCulture);
            }
        }
        
        public static string MC_TWR_Inst {
            get {
                return ResourceManager.GetString("MC_TWR_Inst", resourceCulture);
            }
        }
        
        public static string MC_Type {
            get {
                return ResourceManager.GetString("MC_Type", resourceCulture);
            }
        }
        
        public static string MC_Type_Alias {
            get {
                return ResourceManager.GetString("MC_Type_Alias", resourceCulture);
            }
        }
        
        public static string MC_Type_Consistent {
            get {
                return ResourceManager.GetString("MC_Type_Consistent", resourceCulture);
            }
        }
        
        public static string MC_U_Disk_File {
            get {
                return ResourceManager.GetString("MC_U_Disk_File", resourceCulture);
            }
        }
        
        public static string MC_Unable {
            get {
                return ResourceManager.GetString("MC_Unable", resourceCulture);
            }
        }
        
        public static string MC_Unable_Connect_To_Controller {
            get {
                return ResourceManager.GetString("MC_Unable_Connect_To_Controller", resourceCulture);
            }
        }
        
        public static string MC_Undercut_Depth {
            get {
                return ResourceManager.GetString("MC_Undercut_Depth", resourceCulture);
            }
        }
        
        public static string MC_Undo {
            get {
                return ResourceManager.GetString("MC_Undo", resourceCulture);
            }
        }
        
        public static string MC_UnFixed_To_List {
            get {
                return ResourceManager.GetString("MC_UnFixed_To_List", resourceCulture);
            }
        }
        
        public static string MC_Unified_Mode {
            get {
                return ResourceManager.GetString("MC_Unified_Mode", resourceCulture);
            }
        }
        
        public static string MC_UnInstall {
            get {
                return ResourceManager.GetString("MC_UnInstall", resourceCulture);
            }
        }
        
        public static string MC_UnInstalling {
            get {
                return ResourceManager.GetString("MC_UnInstalling", resourceCulture);
            }
        }
        
        public static string MC_Unit {
            get {
                return ResourceManager.GetString("MC_Unit", resourceCulture);
            }
        }
        
        public static string MC_Unit_Convert_Config {
            get {
                return ResourceManager.GetString("MC_Unit_Convert_Config", resourceCulture);
            }
        }
        
        public static string MC_Unit_Length {
            get {
                return ResourceManager.GetString("MC_Unit_Length", resourceCulture);
            }
        }
        
        public static string MC_Unit_Scale_Length {
            get {
                return ResourceManager.GetString("MC_Unit_Scale_Length", resourceCulture);
            }
        }
        
        public static string MC_Unknowed_Exception {
            get {
                return ResourceManager.GetString("MC_Unknowed_Exception", resourceCulture);
            }
        }
        
        public static string MC_Unknown_Error {
            get {
                return ResourceManager.GetString("MC_Unknown_Error", resourceCulture);
            }
        }
        
        public static string MC_Unknown_PLC_Type {
            get {
                return ResourceManager.GetString("MC_Unknown_PLC_Type", resourceCulture);
            }
        }
        
        public static string MC_Unlock_Ladder {
            get {
                return ResourceManager.GetString("MC_Unlock_Ladder", resourceCulture);
            }
        }
        
        public static string MC_Unlocked_Ladder {
            get {
                return ResourceManager.GetString("MC_Unlocked_Ladder", resourceCulture);
            }
        }
        
        public static string MC_Unlocked_Success {
            get {
                return ResourceManager.GetString("MC_Unlocked_Success", resourceCulture);
            }
        }
        
        public static string MC_UnselectAll {
            get {
                return ResourceManager.GetString("MC_UnselectAll", resourceCulture);
            }
        }
        
        public static string MC_Up_View {
            get {
                return ResourceManager.GetString("MC_Up_View", resourceCulture);
            }
        }
        
        public static string MC_Up_View_Ac {
            get {
                return ResourceManager.GetString("MC_Up_View_Ac", resourceCulture);
            }
        }
        
        public static string MC_Update {
            get {
                return ResourceManager.GetString("MC_Update", resourceCulture);
            }
        }
        
        public static string MC_Update_Failed {
            get {
                return ResourceManager.GetString("MC_Update_Failed", resourceCulture);
            }
        }
        
        public static string MC_Update_Or_Not {
            get {
                return ResourceManager.GetString("MC_Update_Or_Not", resourceCulture);
            }
        }
        
        public static string MC_Update_Process {
            get {
                return ResourceManager.GetString("MC_Update_Process", resourceCulture);
            }
        }
        
        public static string MC_Update_Size {
            get {
                return ResourceManager.GetString("MC_Update_Size", resourceCulture);
            }
        }
        
        public static string MC_Update_Success {
            get {
                return ResourceManager.GetString("MC_Update_Success", resourceCulture);
            }
        }
        
        public static string MC_Update_Whether {
            get {
                return ResourceManager.GetString("MC_Update_Whether", resourceCulture);
            }
        }
        
        public static string MC_Updating {
            get {
                return ResourceManager.GetString("MC_Updating", resourceCulture);
            }
        }
        
        public static string MC_Upload {
            get {
                return ResourceManager.GetString("MC_Upload", resourceCulture);
            }
        }
        
        public static string MC_Upload_Data_Error {
            get {
                return ResourceManager.GetString("MC_Upload_Data_Error", resourceCulture);
            }
        }
        
        public static string MC_Upload_Download {
            get {
                return ResourceManager.GetString("MC_Upload_Download", resourceCulture);
            }
        }
        
        public static string MC_Upload_Encryption {
            get {
                return ResourceManager.GetString("MC_Upload_Encryption", resourceCulture);
            }
        }
        
        public static string MC_Upload_Fail {
            get {
                return ResourceManager.GetString("MC_Upload_Fail", resourceCulture);
            }
        }
        
        public static string MC_Uploading {
            get {
                return ResourceManager.GetString("MC_Uploading", resourceCulture);
            }
        }
        
        public static string MC_UploadPasswordNotion {
            get {
                return ResourceManager.GetString("MC_UploadPasswordNotion", resourceCulture);
            }
        }
        
        public static string MC_USB_DOWNLOAD_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("MC_USB_DOWNLOAD_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        public static string MC_USB_Port_Open {
            get {
                return ResourceManager.GetString("MC_USB_Port_Open", resourceCulture);
            }
        }
        
        public static string MC_USB_Port_Open_Failed {
            get {
                return ResourceManager.GetString("MC_USB_Port_Open_Failed", resourceCulture);
            }
        }
        
        public static string MC_USB_Relink {
            get {
                return ResourceManager.GetString("MC_USB_Relink", resourceCulture);
            }
        }
        
        public static string MC_Use_Expansion_Module {
            get {
                return ResourceManager.GetString("MC_Use_Expansion_Module", resourceCulture);
            }
        }
        
        public static string MC_Use_Regular_Expression {
            get {
                return ResourceManager.GetString("MC_Use_Regular_Expression", resourceCulture);
            }
        }
        
        public static string MC_Used_Element {
            get {
                return ResourceManager.GetString("MC_Used_Element", resourceCulture);
            }
        }
        
        public static string MC_UsedHMI {
            get {
                return ResourceManager.GetString("MC_UsedHMI", resourceCulture);
            }
        }
        
        public static string MC_User_Defined {
            get {
                return ResourceManager.GetString("MC_User_Defined", resourceCulture);
            }
        }
        
        public static string MC_User_Function {
            get {
                return ResourceManager.GetString("MC_User_Function", resourceCulture);
            }
        }
        
        public static string MC_User_RAM {
            get {
                return ResourceManager.GetString("MC_User_RAM", resourceCulture);
            }
        }
        
        public static string MC_Valid_Range {
            get {
                return ResourceManager.GetString("MC_Valid_Range", resourceCulture);
            }
        }
        
        public static string MC_Value {
            get {
                return ResourceManager.GetString("MC_Value", resourceCulture);
            }
        }
        
        public static string MC_Value_Modify_Dialog {
            get {
                return ResourceManager.GetString("MC_Value_Modify_Dialog", resourceCulture);
            }
        }
        
        public static string MC_ValueBrpo {
            get {
                return ResourceManager.GetString("MC_ValueBrpo", resourceCulture);
            }
        }
        
        public static string MC_ValueBrpo_Change {
            get {
                return ResourceManager.GetString("MC_ValueBrpo_Change", resourceCulture);
            }
        }
        
        public static string MC_ValueBrpo_DownEdge {
            get {
                return ResourceManager.GetString("MC_ValueBrpo_DownEdge", resourceCulture);
            }
        }
        
        public static string MC_ValueBrpo_UpEdge {
            get {
                return ResourceManager.GetString("MC_ValueBrpo_UpEdge", resourceCulture);
            }
        }
        
        public static string MC_ValueOutOfRange {
            get {
                return ResourceManager.GetString("MC_ValueOutOfRange", resourceCulture);
            }
        }
        
        public static string MC_ValueRange {
            get {
                return ResourceManager.GetString("MC_ValueRange", resourceCulture);
            }
        }
        
        public static string MC_Variable {
            get {
                return ResourceManager.GetString("MC_Variable", resourceCulture);
            }
        }
        
        public static string MC_Variable_IsReadonly {
            get {
                return ResourceManager.GetString("MC_Variable_IsReadonly", resourceCulture);
            }
        }
        
        public static string MC_Variable_Modification {
            get {
                return ResourceManager.GetString("MC_Variable_Modification", resourceCulture);
            }
        }
        
        public static string MC_VariableType {
            get {
                return ResourceManager.GetString("MC_VariableType", resourceCulture);
            }
        }
        
        public static string MC_VariableUnAssigned {
            get {
                return ResourceManager.GetString("MC_VariableUnAssigned", resourceCulture);
            }
        }
        
        public static string MC_VariableUnDeclared {
            get {
                return ResourceManager.GetString("MC_VariableUnDeclared", resourceCulture);
            }
        }
        
        public static string MC_VariableUnExist {
            get {
                return ResourceManager.GetString("MC_VariableUnExist", resourceCulture);
            }
        }
        
        public static string MC_Velocity {
            get {
                return ResourceManager.GetString("MC_Velocity", resourceCulture);
            }
        }
        
        public static string MC_Vendor {
            get {
                return ResourceManager.GetString("MC_Vendor", resourceCulture);
            }
        }
        
        public static string MC_Version {
            get {
                return ResourceManager.GetString("MC_Version", resourceCulture);
            }
        }
        
        public static string MC_Version_High {
            get {
                return ResourceManager.GetString("MC_Version_High", resourceCulture);
            }
        }
        
        public static string MC_Version_Number {
            get {
                return ResourceManager.GetString("MC_Version_Number", resourceCulture);
            }
        }
        
        public static string MC_VersionMessageDialog_Title {
            get {
                return ResourceManager.GetString("MC_VersionMessageDialog_Title", resourceCulture);
            }
        }
        
        public static string MC_VersionMessageDialog_Webside {
            get {
                return ResourceManager.GetString("MC_VersionMessageDialog_Webside", resourceCulture);
            }
        }
        
        public static string MC_Vertex {
            get {
                return ResourceManager.GetString("MC_Vertex", resourceCulture);
            }
        }
        
        public static string MC_Vertex_List {
            get {
                return ResourceManager.GetString("MC_Vertex_List", resourceCulture);
            }
        }
        
        public static string MC_Vertex_X {
            get {
                return ResourceManager.GetString("MC_Vertex_X", resourceCulture);
            }
        }
        
        public static string MC_Vertex_Y {
            get {
                return ResourceManager.GetString("MC_Vertex_Y", resourceCulture);
            }
        }
        
        public static string MC_View {
            get {
                return ResourceManager.GetString("MC_View", resourceCulture);
            }
        }
        
        public static string MC_View_Forbid {
            get {
                return ResourceManager.GetString("MC_View_Forbid", resourceCulture);
            }
        }
        
        public static string MC_View_Forbid_Describe {
            get {
                return ResourceManager.GetString("MC_View_Forbid_Describe", resourceCulture);
            }
        }
        
        public static string MC_View_Help {
            get {
                return ResourceManager.GetString("MC_View_Help", resourceCulture);
            }
        }
        
        public static string MC_Virtual_Axis_Mode {
            get {
                return ResourceManager.GetString("MC_Virtual_Axis_Mode", resourceCulture);
            }
        }
        
        public static string MC_Warning {
            get {
                return ResourceManager.GetString("MC_Warning", resourceCulture);
            }
        }
        
        public static string MC_WATCH_DOG_TIMER_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("MC_WATCH_DOG_TIMER_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        public static string MC_WatchDog_Settings {
            get {
                return ResourceManager.GetString("MC_WatchDog_Settings", resourceCulture);
            }
        }
        
        public static string MC_Watchdog_Time {
            get {
                return ResourceManager.GetString("MC_Watchdog_Time", resourceCulture);
            }
        }
        
        public static string MC_WatchDogTimeout {
            get {
                return ResourceManager.GetString("MC_WatchDogTimeout", resourceCulture);
            }
        }
        
        public static string MC_WD_Divisor {
            get {
                return ResourceManager.GetString("MC_WD_Divisor", resourceCulture);
            }
        }
        
        public static string MC_WD_PDI_Counter {
            get {
                return ResourceManager.GetString("MC_WD_PDI_Counter", resourceCulture);
            }
        }
        
        public static string MC_WD_SM_Counter {
            get {
                return ResourceManager.GetString("MC_WD_SM_Counter", resourceCulture);
            }
        }
        
        public static string MC_WD_Status {
            get {
                return ResourceManager.GetString("MC_WD_Status", resourceCulture);
            }
        }
        
        public static string MC_WD_Timer_PDI {
            get {
                return ResourceManager.GetString("MC_WD_Timer_PDI", resourceCulture);
            }
        }
        
        public static string MC_WD_Timer_SM {
            get {
                return ResourceManager.GetString("MC_WD_Timer_SM", resourceCulture);
            }
        }
        
        public static string MC_WDT_Inst {
            get {
                return ResourceManager.GetString("MC_WDT_Inst", resourceCulture);
            }
        }
        
        public static string MC_Weaken_Original_Graphics {
            get {
                return ResourceManager.GetString("MC_Weaken_Original_Graphics", resourceCulture);
            }
        }
        
        public static string MC_When_Changes {
            get {
                return ResourceManager.GetString("MC_When_Changes", resourceCulture);
            }
        }
        
        public static string MC_Word {
            get {
                return ResourceManager.GetString("MC_Word", resourceCulture);
            }
        }
        
        public static string MC_Word_Add {
            get {
                return ResourceManager.GetString("MC_Word_Add", resourceCulture);
            }
        }
        
        public static string MC_Word_Add_One {
            get {
                return ResourceManager.GetString("MC_Word_Add_One", resourceCulture);
            }
        }
        
        public static string MC_Word_And {
            get {
                return ResourceManager.GetString("MC_Word_And", resourceCulture);
            }
        }
        
        public static string MC_Word_Divide {
            get {
                return ResourceManager.GetString("MC_Word_Divide", resourceCulture);
            }
        }
        
        public static string MC_Word_Equal {
            get {
                return ResourceManager.GetString("MC_Word_Equal", resourceCulture);
            }
        }
        
        public static string MC_Word_Less {
            get {
                return ResourceManager.GetString("MC_Word_Less", resourceCulture);
            }
        }
        
        public static string MC_Word_Minus {
            get {
                return ResourceManager.GetString("MC_Word_Minus", resourceCulture);
            }
        }
        
        public static string MC_Word_Minus_One {
            get {
                return ResourceManager.GetString("MC_Word_Minus_One", resourceCulture);
            }
        }
        
        public static string MC_Word_More {
            get {
                return ResourceManager.GetString("MC_Word_More", resourceCulture);
            }
        }
        
        public static string MC_Word_Multiply {
            get {
                return ResourceManager.GetString("MC_Word_Multiply", resourceCulture);
            }
        }
        
        public static string MC_Word_Not_Equal {
            get {
                return ResourceManager.GetString("MC_Word_Not_Equal", resourceCulture);
            }
        }
        
        public static string MC_Word_Not_Less {
            get {
                return ResourceManager.GetString("MC_Word_Not_Less", resourceCulture);
            }
        }
        
        public static string MC_Word_Not_More {
            get {
                return ResourceManager.GetString("MC_Word_Not_More", resourceCulture);
            }
        }
        
        public static string MC_Word_Or {
            get {
                return ResourceManager.GetString("MC_Word_Or", resourceCulture);
            }
        }
        
        public static string MC_Word_Reverse {
            get {
                return ResourceManager.GetString("MC_Word_Reverse", resourceCulture);
            }
        }
        
        public static string MC_Word_To_DWord {
            get {
                return ResourceManager.GetString("MC_Word_To_DWord", resourceCulture);
            }
        }
        
        public static string MC_Word_XOR {
            get {
                return ResourceManager.GetString("MC_Word_XOR", resourceCulture);
            }
        }
        
        public static string MC_WorkSpace_Error {
            get {
                return ResourceManager.GetString("MC_WorkSpace_Error", resourceCulture);
            }
        }
        
        public static string MC_World_Coordinate {
            get {
                return ResourceManager.GetString("MC_World_Coordinate", resourceCulture);
            }
        }
        
        public static string MC_Write {
            get {
                return ResourceManager.GetString("MC_Write", resourceCulture);
            }
        }
        
        public static string MC_Write_Bit {
            get {
                return ResourceManager.GetString("MC_Write_Bit", resourceCulture);
            }
        }
        
        public static string MC_Write_Bits {
            get {
                return ResourceManager.GetString("MC_Write_Bits", resourceCulture);
            }
        }
        
        public static string MC_Write_DWord {
            get {
                return ResourceManager.GetString("MC_Write_DWord", resourceCulture);
            }
        }
        
        public static string MC_Write_DWords {
            get {
                return ResourceManager.GetString("MC_Write_DWords", resourceCulture);
            }
        }
        
        public static string MC_Write_En {
            get {
                return ResourceManager.GetString("MC_Write_En", resourceCulture);
            }
        }
        
        public static string MC_Write_Failed {
            get {
                return ResourceManager.GetString("MC_Write_Failed", resourceCulture);
            }
        }
        
        public static string MC_Write_In {
            get {
                return ResourceManager.GetString("MC_Write_In", resourceCulture);
            }
        }
        
        public static string MC_Write_OFF {
            get {
                return ResourceManager.GetString("MC_Write_OFF", resourceCulture);
            }
        }
        
        public static string MC_Write_ON {
            get {
                return ResourceManager.GetString("MC_Write_ON", resourceCulture);
            }
        }
        
        public static string MC_Write_Protect {
            get {
                return ResourceManager.GetString("MC_Write_Protect", resourceCulture);
            }
        }
        
        public static string MC_Write_Realtime {
            get {
                return ResourceManager.GetString("MC_Write_Realtime", resourceCulture);
            }
        }
        
        public static string MC_Write_Success {
            get {
                return ResourceManager.GetString("MC_Write_Success", resourceCulture);
            }
        }
        
        public static string MC_Write_Word {
            get {
                return ResourceManager.GetString("MC_Write_Word", resourceCulture);
            }
        }
        
        public static string MC_Write_Words {
            get {
                return ResourceManager.GetString("MC_Write_Words", resourceCulture);
            }
        }
        
        public static string MC_XAxias {
            get {
                return ResourceManager.GetString("MC_XAxias", resourceCulture);
            }
        }
        
        public static string MC_XCH_Inst {
            get {
                return ResourceManager.GetString("MC_XCH_Inst", resourceCulture);
            }
        }
        
        public static string MC_XCHD_Inst {
            get {
                return ResourceManager.GetString("MC_XCHD_Inst", resourceCulture);
            }
        }
        
        public static string MC_XCHF_Inst {
            get {
                return ResourceManager.GetString("MC_XCHF_Inst", resourceCulture);
            }
        }
        
        public static string MC_XmlData_Size_Exceed {
            get {
                return ResourceManager.GetString("MC_XmlData_Size_Exceed", resourceCulture);
            }
        }
        
        public static string MC_YAxias {
            get {
                return ResourceManager.GetString("MC_YAxias", resourceCulture);
            }
        }
        
        public static string MC_YES {
            get {
                return ResourceManager.GetString("MC_YES", resourceCulture);
            }
        }
        
        public static string MC_You_Can {
            get {
                return ResourceManager.GetString("MC_You_Can", resourceCulture);
            }
        }
        
        public static string MC_ZCP_Inst {
            get {
                return ResourceManager.GetString("MC_ZCP_Inst", resourceCulture);
            }
        }
        
        public static string MC_ZCPD_Inst {
            get {
                return ResourceManager.GetString("MC_ZCPD_Inst", resourceCulture);
            }
        }
        
        public static string MC_ZCPF_Inst {
            get {
                return ResourceManager.GetString("MC_ZCPF_Inst", resourceCulture);
            }
        }
        
        public static string MC_Zoom {
            get {
                return ResourceManager.GetString("MC_Zoom", resourceCulture);
            }
        }
        
        public static string MC_Zoom_In {
            get {
                return ResourceManager.GetString("MC_Zoom_In", resourceCulture);
            }
        }
        
        public static string MC_Zoom_Out {
            get {
                return ResourceManager.GetString("MC_Zoom_Out", resourceCulture);
            }
        }
        
        public static string MC_ZRN_Inst {
            get {
                return ResourceManager.GetString("MC_ZRN_Inst", resourceCulture);
            }
        }
        
        public static string MC_ZRND_Inst {
            get {
                return ResourceManager.GetString("MC_ZRND_Inst", resourceCulture);
            }
        }
        
        public static string MC_ZRNR_Inst {
            get {
                return ResourceManager.GetString("MC_ZRNR_Inst", resourceCulture);
            }
        }
        
        public static string MC_ZRNR_OriPosNegEqual {
            get {
                return ResourceManager.GetString("MC_ZRNR_OriPosNegEqual", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_AlwaysClose {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_AlwaysClose", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_AlwaysOpen {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_AlwaysOpen", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_CrawlVelocity {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_CrawlVelocity", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_DefaultReturnZeroDirection {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_DefaultReturnZeroDirection", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_InputPort {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_InputPort", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_NearSignal {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_NearSignal", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_NegativeDirection {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_NegativeDirection", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_OriginRisingEdge {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_OriginRisingEdge", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_OriginSignal {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_OriginSignal", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_Pole {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_Pole", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_PositiveDirection {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_PositiveDirection", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_PulseOutputDirection {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_PulseOutputDirection", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_PulseOutputPort {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_PulseOutputPort", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_RegressVelocity {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_RegressVelocity", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_ReturnZeroMode {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_ReturnZeroMode", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_UsedNegativeLimitationSignal {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_UsedNegativeLimitationSignal", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_UsedPositiveLimitationSignal {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_UsedPositiveLimitationSignal", resourceCulture);
            }
        }
        
        public static string MC_ZRNRDialog_UsedZDirectionSignal {
            get {
                return ResourceManager.GetString("MC_ZRNRDialog_UsedZDirectionSignal", resourceCulture);
            }
        }
        
        public static string MC_ZSignal_Error {
            get {
                return ResourceManager.GetString("MC_ZSignal_Error", resourceCulture);
            }
        }
        
        public static string MDataGrid_Insert {
            get {
                return ResourceManager.GetString("MDataGrid_Insert", resourceCulture);
            }
        }
        
        public static string MDataGrid_MoveBottom {
            get {
                return ResourceManager.GetString("MDataGrid_MoveBottom", resourceCulture);
            }
        }
        
        public static string MDataGrid_MoveDown {
            get {
                return ResourceManager.GetString("MDataGrid_MoveDown", resourceCulture);
            }
        }
        
        public static string MDataGrid_MoveTop {
            get {
                return ResourceManager.GetString("MDataGrid_MoveTop", resourceCulture);
            }
        }
        
        public static string MDataGrid_MoveUp {
            get {
                return ResourceManager.GetString("MDataGrid_MoveUp", resourceCulture);
            }
        }
        
        public static string MDataGrid_Remove {
            get {
                return ResourceManager.GetString("MDataGrid_Remove", resourceCulture);
            }
        }
        
        public static string Memory_Access_Error {
            get {
                return ResourceManager.GetString("Memory_Access_Error", resourceCulture);
            }
        }
        
        public static string MemoryAccessment {
            get {
                return ResourceManager.GetString("MemoryAccessment", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_FlashUsed {
            get {
                return ResourceManager.GetString("MemoryAccessment_FlashUsed", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_FunctionBlockCount {
            get {
                return ResourceManager.GetString("MemoryAccessment_FunctionBlockCount", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_LineCount {
            get {
                return ResourceManager.GetString("MemoryAccessment_LineCount", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_LineRemains {
            get {
                return ResourceManager.GetString("MemoryAccessment_LineRemains", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_ModbusCount {
            get {
                return ResourceManager.GetString("MemoryAccessment_ModbusCount", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_PulseTableCount {
            get {
                return ResourceManager.GetString("MemoryAccessment_PulseTableCount", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_RoutineCount {
            get {
                return ResourceManager.GetString("MemoryAccessment_RoutineCount", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_StepCount {
            get {
                return ResourceManager.GetString("MemoryAccessment_StepCount", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_StepRemains {
            get {
                return ResourceManager.GetString("MemoryAccessment_StepRemains", resourceCulture);
            }
        }
        
        public static string MemoryAccessment_UserRamUsed {
            get {
                return ResourceManager.GetString("MemoryAccessment_UserRamUsed", resourceCulture);
            }
        }
        
        public static string MemoryUsed_Block {
            get {
                return ResourceManager.GetString("MemoryUsed_Block", resourceCulture);
            }
        }
        
        public static string MemoryUsed_Modbus {
            get {
                return ResourceManager.GetString("MemoryUsed_Modbus", resourceCulture);
            }
        }
        
        public static string MemoryUsed_ProjectFile {
            get {
                return ResourceManager.GetString("MemoryUsed_ProjectFile", resourceCulture);
            }
        }
        
        public static string MemoryUsed_Table {
            get {
                return ResourceManager.GetString("MemoryUsed_Table", resourceCulture);
            }
        }
        
        public static string MemoryUsed_UserExecutedBinary {
            get {
                return ResourceManager.GetString("MemoryUsed_UserExecutedBinary", resourceCulture);
            }
        }
        
        public static string MenuBar_ButtonGroup {
            get {
                return ResourceManager.GetString("MenuBar_ButtonGroup", resourceCulture);
            }
        }
        
        public static string MenuBar_ButtonTable {
            get {
                return ResourceManager.GetString("MenuBar_ButtonTable", resourceCulture);
            }
        }
        
        public static string MenuBar_LargeButton {
            get {
                return ResourceManager.GetString("MenuBar_LargeButton", resourceCulture);
            }
        }
        
        public static string MenuBar_MenuGroup {
            get {
                return ResourceManager.GetString("MenuBar_MenuGroup", resourceCulture);
            }
        }
        
        public static string MenuBar_SmallButton {
            get {
                return ResourceManager.GetString("MenuBar_SmallButton", resourceCulture);
            }
        }
        
        public static string MenuBar_SubMenu {
            get {
                return ResourceManager.GetString("MenuBar_SubMenu", resourceCulture);
            }
        }
        
        public static string MenuBarConfig_Add {
            get {
                return ResourceManager.GetString("MenuBarConfig_Add", resourceCulture);
            }
        }
        
        public static string MenuBarConfig_Initialize {
            get {
                return ResourceManager.GetString("MenuBarConfig_Initialize", resourceCulture);
            }
        }
        
        public static string MenuBarConfig_MenuBar {
            get {
                return ResourceManager.GetString("MenuBarConfig_MenuBar", resourceCulture);
            }
        }
        
        public static string MenuBarConfig_Remove {
            get {
                return ResourceManager.GetString("MenuBarConfig_Remove", resourceCulture);
            }
        }
        
        public static string MenuBarSelecting_Classic {
            get {
                return ResourceManager.GetString("MenuBarSelecting_Classic", resourceCulture);
            }
        }
        
        public static string MenuBarSelecting_Classic_Desc {
            get {
                return ResourceManager.GetString("MenuBarSelecting_Classic_Desc", resourceCulture);
            }
        }
        
        public static string MenuBarSelecting_Modern {
            get {
                return ResourceManager.GetString("MenuBarSelecting_Modern", resourceCulture);
            }
        }
    }
}
