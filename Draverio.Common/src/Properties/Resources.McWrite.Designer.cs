namespace Draverio.Common.Properties {
    public partial class Resources {
        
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
