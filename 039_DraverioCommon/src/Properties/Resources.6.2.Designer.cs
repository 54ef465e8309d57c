namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string FPGA_UPLOAD_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("FPGA_UPLOAD_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        public static string FreqPower_Four {
            get {
                return ResourceManager.GetString("FreqPower_Four", resourceCulture);
            }
        }
        
        public static string FreqPower_One {
            get {
                return ResourceManager.GetString("FreqPower_One", resourceCulture);
            }
        }
        
        public static string FreqPower_Two {
            get {
                return ResourceManager.GetString("FreqPower_Two", resourceCulture);
            }
        }
        
        public static string FullWord {
            get {
                return ResourceManager.GetString("FullWord", resourceCulture);
            }
        }
        
        public static string FuncBlock {
            get {
                return ResourceManager.GetString("FuncBlock", resourceCulture);
            }
        }
        
        public static string FuncBlockAttributeDialog_SetUnvisible {
            get {
                return ResourceManager.GetString("FuncBlockAttributeDialog_SetUnvisible", resourceCulture);
            }
        }
        
        public static string FuncBlockAttributeDialog_SetUnvisible_Hint {
            get {
                return ResourceManager.GetString("FuncBlockAttributeDialog_SetUnvisible_Hint", resourceCulture);
            }
        }
        
        public static string FunctionLibrary {
            get {
                return ResourceManager.GetString("FunctionLibrary", resourceCulture);
            }
        }
        
        public static string GeneralView_Addressing {
            get {
                return ResourceManager.GetString("GeneralView_Addressing", resourceCulture);
            }
        }
        
        public static string GeneralView_Addressing_Address {
            get {
                return ResourceManager.GetString("GeneralView_Addressing_Address", resourceCulture);
            }
        }
        
        public static string GeneralView_Addressing_Symbol {
            get {
                return ResourceManager.GetString("GeneralView_Addressing_Symbol", resourceCulture);
            }
        }
        
        public static string GeneralView_Addressing_SymbolAndAddress {
            get {
                return ResourceManager.GetString("GeneralView_Addressing_SymbolAndAddress", resourceCulture);
            }
        }
        
        public static string GeneralView_CompanyStyle {
            get {
                return ResourceManager.GetString("GeneralView_CompanyStyle", resourceCulture);
            }
        }
        
        public static string GeneralView_Language {
            get {
                return ResourceManager.GetString("GeneralView_Language", resourceCulture);
            }
        }
        
        public static string GeneralView_Language_English {
            get {
                return ResourceManager.GetString("GeneralView_Language_English", resourceCulture);
            }
        }
        
        public static string GeneralView_Language_Russian {
            get {
                return ResourceManager.GetString("GeneralView_Language_Russian", resourceCulture);
            }
        }
        
        public static string GeneralView_Language_SimplifyChinese {
            get {
                return ResourceManager.GetString("GeneralView_Language_SimplifyChinese", resourceCulture);
            }
        }
        
        public static string GeneralView_LayoutStyle {
            get {
                return ResourceManager.GetString("GeneralView_LayoutStyle", resourceCulture);
            }
        }
        
        public static string GeneralView_ShowDWord {
            get {
                return ResourceManager.GetString("GeneralView_ShowDWord", resourceCulture);
            }
        }
        
        public static string GeneralView_Theme {
            get {
                return ResourceManager.GetString("GeneralView_Theme", resourceCulture);
            }
        }
        
        public static string GenerateUsbFileDialog_FileName {
            get {
                return ResourceManager.GetString("GenerateUsbFileDialog_FileName", resourceCulture);
            }
        }
        
        public static string GenerateUsbFileDialog_HasAppBinary {
            get {
                return ResourceManager.GetString("GenerateUsbFileDialog_HasAppBinary", resourceCulture);
            }
        }
        
        public static string GenerateUsbFileDialog_LoadFile {
            get {
                return ResourceManager.GetString("GenerateUsbFileDialog_LoadFile", resourceCulture);
            }
        }
        
        public static string GenerateUsbFileDialog_NotClearHolding {
            get {
                return ResourceManager.GetString("GenerateUsbFileDialog_NotClearHolding", resourceCulture);
            }
        }
        
        public static string GenerateUsbFileDialog_SavedDirectory {
            get {
                return ResourceManager.GetString("GenerateUsbFileDialog_SavedDirectory", resourceCulture);
            }
        }
        
        public static string GotoStep_StepNumber {
            get {
                return ResourceManager.GetString("GotoStep_StepNumber", resourceCulture);
            }
        }
        
        public static string GXW3BoolBox_ForceCancel {
            get {
                return ResourceManager.GetString("GXW3BoolBox_ForceCancel", resourceCulture);
            }
        }
        
        public static string GXW3BoolBox_ForceOff {
            get {
                return ResourceManager.GetString("GXW3BoolBox_ForceOff", resourceCulture);
            }
        }
        
        public static string GXW3BoolBox_ForceOn {
            get {
                return ResourceManager.GetString("GXW3BoolBox_ForceOn", resourceCulture);
            }
        }
        
        public static string GXW3BoolBox_Off {
            get {
                return ResourceManager.GetString("GXW3BoolBox_Off", resourceCulture);
            }
        }
        
        public static string GXW3BoolBox_On {
            get {
                return ResourceManager.GetString("GXW3BoolBox_On", resourceCulture);
            }
        }
        
        public static string GXW3Commentor_Comment {
            get {
                return ResourceManager.GetString("GXW3Commentor_Comment", resourceCulture);
            }
        }
        
        public static string GXW3Commentor_Name {
            get {
                return ResourceManager.GetString("GXW3Commentor_Name", resourceCulture);
            }
        }
        
        public static string GXW3LadAccessMode_MonitorRead {
            get {
                return ResourceManager.GetString("GXW3LadAccessMode_MonitorRead", resourceCulture);
            }
        }
        
        public static string GXW3LadAccessMode_MonitorWrite {
            get {
                return ResourceManager.GetString("GXW3LadAccessMode_MonitorWrite", resourceCulture);
            }
        }
        
        public static string GXW3LadAccessMode_Read {
            get {
                return ResourceManager.GetString("GXW3LadAccessMode_Read", resourceCulture);
            }
        }
        
        public static string GXW3LadAccessMode_Write {
            get {
                return ResourceManager.GetString("GXW3LadAccessMode_Write", resourceCulture);
            }
        }
        
        public static string GXW3LadTextLineBox_ExtensionShow {
            get {
                return ResourceManager.GetString("GXW3LadTextLineBox_ExtensionShow", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_AfterIncrease {
            get {
                return ResourceManager.GetString("GXW3PasteMore_AfterIncrease", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_Direction_Down {
            get {
                return ResourceManager.GetString("GXW3PasteMore_Direction_Down", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_Direction_Right {
            get {
                return ResourceManager.GetString("GXW3PasteMore_Direction_Right", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_Increase {
            get {
                return ResourceManager.GetString("GXW3PasteMore_Increase", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_IncreaseModifyAll {
            get {
                return ResourceManager.GetString("GXW3PasteMore_IncreaseModifyAll", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_Introduction1 {
            get {
                return ResourceManager.GetString("GXW3PasteMore_Introduction1", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_Introduction2 {
            get {
                return ResourceManager.GetString("GXW3PasteMore_Introduction2", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_Number {
            get {
                return ResourceManager.GetString("GXW3PasteMore_Number", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_Overrides {
            get {
                return ResourceManager.GetString("GXW3PasteMore_Overrides", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_PasteSource {
            get {
                return ResourceManager.GetString("GXW3PasteMore_PasteSource", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_SoftElement {
            get {
                return ResourceManager.GetString("GXW3PasteMore_SoftElement", resourceCulture);
            }
        }
        
        public static string GXW3PasteMore_Type {
            get {
                return ResourceManager.GetString("GXW3PasteMore_Type", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_Book {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_Book", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_Comment {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_Comment", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_DataType {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_DataType", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_Description {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_Description", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_Detail {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_Detail", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_EnabledSoftElements {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_EnabledSoftElements", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_Instruction {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_Instruction", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_RisingEdge {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_RisingEdge", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_Search {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_Search", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_Simple {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_Simple", resourceCulture);
            }
        }
        
        public static string GXW3UnitSelector_SoftElementOrLabel {
            get {
                return ResourceManager.GetString("GXW3UnitSelector_SoftElementOrLabel", resourceCulture);
            }
        }
        
        public static string HabitSelecting_NewApp {
            get {
                return ResourceManager.GetString("HabitSelecting_NewApp", resourceCulture);
            }
        }
        
        public static string HabitSelecting_NewApp_Desc {
            get {
                return ResourceManager.GetString("HabitSelecting_NewApp_Desc", resourceCulture);
            }
        }
        
        public static string HabitSelecting_OldApp {
            get {
                return ResourceManager.GetString("HabitSelecting_OldApp", resourceCulture);
            }
        }
        
        public static string HabitSelecting_OldApp_Desc {
            get {
                return ResourceManager.GetString("HabitSelecting_OldApp_Desc", resourceCulture);
            }
        }
        
        public static string HabitSelecting_Please {
            get {
                return ResourceManager.GetString("HabitSelecting_Please", resourceCulture);
            }
        }
        
        public static string HabitSelecting_Title {
            get {
                return ResourceManager.GetString("HabitSelecting_Title", resourceCulture);
            }
        }
        
        public static string Hard_Fault_Error {
            get {
                return ResourceManager.GetString("Hard_Fault_Error", resourceCulture);
            }
        }
        
        public static string HashCode_Buffer_Error {
            get {
                return ResourceManager.GetString("HashCode_Buffer_Error", resourceCulture);
            }
        }
        
        public static string HCNT_INDEX_ERROR {
            get {
                return ResourceManager.GetString("HCNT_INDEX_ERROR", resourceCulture);
            }
        }
        
        public static string HCNT_INDEX_NOTFOUND {
            get {
                return ResourceManager.GetString("HCNT_INDEX_NOTFOUND", resourceCulture);
            }
        }
        
        public static string HCNT_Not_Enable {
            get {
                return ResourceManager.GetString("HCNT_Not_Enable", resourceCulture);
            }
        }
        
        public static string HCNT_SETVALUE_ERROR {
            get {
                return ResourceManager.GetString("HCNT_SETVALUE_ERROR", resourceCulture);
            }
        }
        
        public static string HDCatalogView_Span {
            get {
                return ResourceManager.GetString("HDCatalogView_Span", resourceCulture);
            }
        }
        
        public static string HDCatalogView_Used {
            get {
                return ResourceManager.GetString("HDCatalogView_Used", resourceCulture);
            }
        }
        
        public static string HDLayoutParams_pagetoplefttext0 {
            get {
                return ResourceManager.GetString("HDLayoutParams_pagetoplefttext0", resourceCulture);
            }
        }
        
        public static string HDLayoutView_IgnoreDirectory {
            get {
                return ResourceManager.GetString("HDLayoutView_IgnoreDirectory", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageBottomLeftText {
            get {
                return ResourceManager.GetString("HDLayoutView_PageBottomLeftText", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageBottomMiddleText {
            get {
                return ResourceManager.GetString("HDLayoutView_PageBottomMiddleText", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageBottomRightText {
            get {
                return ResourceManager.GetString("HDLayoutView_PageBottomRightText", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageDownAlternative {
            get {
                return ResourceManager.GetString("HDLayoutView_PageDownAlternative", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageSplitLevel {
            get {
                return ResourceManager.GetString("HDLayoutView_PageSplitLevel", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageTopLeftText0 {
            get {
                return ResourceManager.GetString("HDLayoutView_PageTopLeftText0", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageTopLeftText1 {
            get {
                return ResourceManager.GetString("HDLayoutView_PageTopLeftText1", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageTopRightText0 {
            get {
                return ResourceManager.GetString("HDLayoutView_PageTopRightText0", resourceCulture);
            }
        }
        
        public static string HDLayoutView_PageTopRightText1 {
            get {
                return ResourceManager.GetString("HDLayoutView_PageTopRightText1", resourceCulture);
            }
        }
        
        public static string HDLayoutView_UsedPageBottom {
            get {
                return ResourceManager.GetString("HDLayoutView_UsedPageBottom", resourceCulture);
            }
        }
        
        public static string HDLayoutView_UsedPageTop {
            get {
                return ResourceManager.GetString("HDLayoutView_UsedPageTop", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string HelpDocument {
            get {
                return ResourceManager.GetString("HelpDocument", resourceCulture);
            }
        }
        
        public static string HelpDocumentPrintSetting_Catalog {
            get {
                return ResourceManager.GetString("HelpDocumentPrintSetting_Catalog", resourceCulture);
            }
        }
        
        public static string HelpDocumentPrintSetting_Layout {
            get {
                return ResourceManager.GetString("HelpDocumentPrintSetting_Layout", resourceCulture);
            }
        }
        
        public static string HelpDocumentPrintSetting_Select {
            get {
                return ResourceManager.GetString("HelpDocumentPrintSetting_Select", resourceCulture);
            }
        }
        
        public static string HelpExcel_Caption_DataType {
            get {
                return ResourceManager.GetString("HelpExcel_Caption_DataType", resourceCulture);
            }
        }
        
        public static string HelpExcel_Caption_Description {
            get {
                return ResourceManager.GetString("HelpExcel_Caption_Description", resourceCulture);
            }
        }
        
        public static string HelpExcel_Caption_HandledValue {
            get {
                return ResourceManager.GetString("HelpExcel_Caption_HandledValue", resourceCulture);
            }
        }
        
        public static string HelpExcel_Caption_InputOutput {
            get {
                return ResourceManager.GetString("HelpExcel_Caption_InputOutput", resourceCulture);
            }
        }
        
        public static string HelpExcel_Caption_PulseOutput {
            get {
                return ResourceManager.GetString("HelpExcel_Caption_PulseOutput", resourceCulture);
            }
        }
        
        public static string HelpExcel_Caption_Register {
            get {
                return ResourceManager.GetString("HelpExcel_Caption_Register", resourceCulture);
            }
        }
        
        public static string HFile {
            get {
                return ResourceManager.GetString("HFile", resourceCulture);
            }
        }
        
        public static string HiddenGlobalMemory {
            get {
                return ResourceManager.GetString("HiddenGlobalMemory", resourceCulture);
            }
        }
        
        public static string HighCounter_ABPhase {
            get {
                return ResourceManager.GetString("HighCounter_ABPhase", resourceCulture);
            }
        }
        
        public static string HighCounter_ABZPhase {
            get {
                return ResourceManager.GetString("HighCounter_ABZPhase", resourceCulture);
            }
        }
        
        public static string HighCounter_DirectedSinglePhase {
            get {
                return ResourceManager.GetString("HighCounter_DirectedSinglePhase", resourceCulture);
            }
        }
        
        public static string HighCounter_InternalClock {
            get {
                return ResourceManager.GetString("HighCounter_InternalClock", resourceCulture);
            }
        }
        
        public static string HighCounter_SinglePhase {
            get {
                return ResourceManager.GetString("HighCounter_SinglePhase", resourceCulture);
            }
        }
        
        public static string HighCounter_SinglePhaseDoubleOutput {
            get {
                return ResourceManager.GetString("HighCounter_SinglePhaseDoubleOutput", resourceCulture);
            }
        }
        
        public static string HighCounterParams_ABPhase {
            get {
                return ResourceManager.GetString("HighCounterParams_ABPhase", resourceCulture);
            }
        }
        
        public static string HighCounterParams_CounterMode {
            get {
                return ResourceManager.GetString("HighCounterParams_CounterMode", resourceCulture);
            }
        }
        
        public static string HighCounterParams_CycleMaxinum {
            get {
                return ResourceManager.GetString("HighCounterParams_CycleMaxinum", resourceCulture);
            }
        }
        
        public static string HighCounterParams_CycleMininum {
            get {
                return ResourceManager.GetString("HighCounterParams_CycleMininum", resourceCulture);
            }
        }
        
        public static string HighCounterParams_EnableCycle {
            get {
                return ResourceManager.GetString("HighCounterParams_EnableCycle", resourceCulture);
            }
        }
        
        public static string HighCounterParams_FreqPower {
            get {
                return ResourceManager.GetString("HighCounterParams_FreqPower", resourceCulture);
            }
        }
        
        public static string HighCounterParams_NegativeInvokeMode {
            get {
                return ResourceManager.GetString("HighCounterParams_NegativeInvokeMode", resourceCulture);
            }
        }
        
        public static string HighCounterParams_PositiveInvokeMode {
            get {
                return ResourceManager.GetString("HighCounterParams_PositiveInvokeMode", resourceCulture);
            }
        }
        
        public static string HighCounterParams_Selection {
            get {
                return ResourceManager.GetString("HighCounterParams_Selection", resourceCulture);
            }
        }
        
        public static string HighCounterParams_SinglePhase {
            get {
                return ResourceManager.GetString("HighCounterParams_SinglePhase", resourceCulture);
            }
        }
        
        public static string HMIPLINE_AccelTime {
            get {
                return ResourceManager.GetString("HMIPLINE_AccelTime", resourceCulture);
            }
        }
        
        public static string HMIPLINE_AutoSwitch {
            get {
                return ResourceManager.GetString("HMIPLINE_AutoSwitch", resourceCulture);
            }
        }
        
        public static string HMIPLINE_ClearIndex {
            get {
                return ResourceManager.GetString("HMIPLINE_ClearIndex", resourceCulture);
            }
        }
        
        public static string HMIPLINE_Csv_Header {
            get {
                return ResourceManager.GetString("HMIPLINE_Csv_Header", resourceCulture);
            }
        }
        
        public static string HMIPLINE_DecelTime {
            get {
                return ResourceManager.GetString("HMIPLINE_DecelTime", resourceCulture);
            }
        }
        
        public static string HMIPLINE_DeleteIndex {
            get {
                return ResourceManager.GetString("HMIPLINE_DeleteIndex", resourceCulture);
            }
        }
        
        public static string HMIPLINE_DestAddr {
            get {
                return ResourceManager.GetString("HMIPLINE_DestAddr", resourceCulture);
            }
        }
        
        public static string HMIPLINE_EndDestination {
            get {
                return ResourceManager.GetString("HMIPLINE_EndDestination", resourceCulture);
            }
        }
        
        public static string HMIPLINE_EndIndex {
            get {
                return ResourceManager.GetString("HMIPLINE_EndIndex", resourceCulture);
            }
        }
        
        public static string HMIPLINE_EndSource {
            get {
                return ResourceManager.GetString("HMIPLINE_EndSource", resourceCulture);
            }
        }
        
        public static string HMIPLINE_ExecuteCondition {
            get {
                return ResourceManager.GetString("HMIPLINE_ExecuteCondition", resourceCulture);
            }
        }
        
        public static string HMIPLINE_ExportFile {
            get {
                return ResourceManager.GetString("HMIPLINE_ExportFile", resourceCulture);
            }
        }
        
        public static string HMIPLINE_FIFO_ERROR {
            get {
                return ResourceManager.GetString("HMIPLINE_FIFO_ERROR", resourceCulture);
            }
        }
        
        public static string HMIPLINE_FileAddr {
            get {
                return ResourceManager.GetString("HMIPLINE_FileAddr", resourceCulture);
            }
        }
        
        public static string HMIPLINE_FileFirst {
            get {
                return ResourceManager.GetString("HMIPLINE_FileFirst", resourceCulture);
            }
        }
        
        public static string HMIPLINE_FinallySignal {
            get {
                return ResourceManager.GetString("HMIPLINE_FinallySignal", resourceCulture);
            }
        }
        
        public static string HMIPLINE_MotionPlot {
            get {
                return ResourceManager.GetString("HMIPLINE_MotionPlot", resourceCulture);
            }
        }
        
        public static string HMIPLINE_NextBit {
            get {
                return ResourceManager.GetString("HMIPLINE_NextBit", resourceCulture);
            }
        }
        
        public static string HMIPLINE_PlaneIndex {
            get {
                return ResourceManager.GetString("HMIPLINE_PlaneIndex", resourceCulture);
            }
        }
        
        public static string HMIPLINE_PrevBit {
            get {
                return ResourceManager.GetString("HMIPLINE_PrevBit", resourceCulture);
            }
        }
        
        public static string HMIPLINE_RefreshIndex {
            get {
                return ResourceManager.GetString("HMIPLINE_RefreshIndex", resourceCulture);
            }
        }
        
        public static string HMIPLINE_Running {
            get {
                return ResourceManager.GetString("HMIPLINE_Running", resourceCulture);
            }
        }
        
        public static string HMIPLINE_SaveToFile {
            get {
                return ResourceManager.GetString("HMIPLINE_SaveToFile", resourceCulture);
            }
        }
        
        public static string HMIPLINE_Velocity {
            get {
                return ResourceManager.GetString("HMIPLINE_Velocity", resourceCulture);
            }
        }
        
        public static string HMIPLINE_WaitEvent {
            get {
                return ResourceManager.GetString("HMIPLINE_WaitEvent", resourceCulture);
            }
        }
        
        public static string HMIPLINE_XOffset {
            get {
                return ResourceManager.GetString("HMIPLINE_XOffset", resourceCulture);
            }
        }
        
        public static string HMIPLINE_YOffset {
            get {
                return ResourceManager.GetString("HMIPLINE_YOffset", resourceCulture);
            }
        }
        
        public static string HoldingView_Auto_PowerLoss_Retention_Tip {
            get {
                return ResourceManager.GetString("HoldingView_Auto_PowerLoss_Retention_Tip", resourceCulture);
            }
        }
        
        public static string HoldingView_Manual_PowerLoss_Retention_Tip {
            get {
                return ResourceManager.GetString("HoldingView_Manual_PowerLoss_Retention_Tip", resourceCulture);
            }
        }
        
        public static string HowToSolveUnknownValue {
            get {
                return ResourceManager.GetString("HowToSolveUnknownValue", resourceCulture);
            }
        }
        
        public static string HSCS_Call {
            get {
                return ResourceManager.GetString("HSCS_Call", resourceCulture);
            }
        }
        
        public static string HSCS_Counter {
            get {
                return ResourceManager.GetString("HSCS_Counter", resourceCulture);
            }
        }
        
        public static string HSCS_CounterMode_Absolute {
            get {
                return ResourceManager.GetString("HSCS_CounterMode_Absolute", resourceCulture);
            }
        }
        
        public static string HSCS_CounterMode_Relative {
            get {
                return ResourceManager.GetString("HSCS_CounterMode_Relative", resourceCulture);
            }
        }
        
        public static string HSCS_CountMode {
            get {
                return ResourceManager.GetString("HSCS_CountMode", resourceCulture);
            }
        }
        
        public static string HSCS_Csv_CallName {
            get {
                return ResourceManager.GetString("HSCS_Csv_CallName", resourceCulture);
            }
        }
        
        public static string HSCS_Csv_Header {
            get {
                return ResourceManager.GetString("HSCS_Csv_Header", resourceCulture);
            }
        }
        
        public static string HSCS_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("HSCS_Csv_ItemsCount", resourceCulture);
            }
        }
        
        public static string HSCS_Csv_OperatedValue {
            get {
                return ResourceManager.GetString("HSCS_Csv_OperatedValue", resourceCulture);
            }
        }
        
        public static string HSCS_Csv_Operation {
            get {
                return ResourceManager.GetString("HSCS_Csv_Operation", resourceCulture);
            }
        }
        
        public static string HSCS_Csv_TargetValue {
            get {
                return ResourceManager.GetString("HSCS_Csv_TargetValue", resourceCulture);
            }
        }
        
        public static string HSCS_CycleNumber {
            get {
                return ResourceManager.GetString("HSCS_CycleNumber", resourceCulture);
            }
        }
        
        public static string HSCS_ErrorAndEditArguments {
            get {
                return ResourceManager.GetString("HSCS_ErrorAndEditArguments", resourceCulture);
            }
        }
        
        public static string HSCS_Index {
            get {
                return ResourceManager.GetString("HSCS_Index", resourceCulture);
            }
        }
        
        public static string HSCS_Index_Invalid {
            get {
                return ResourceManager.GetString("HSCS_Index_Invalid", resourceCulture);
            }
        }
        
        public static string HSCS_InvokeMode {
            get {
                return ResourceManager.GetString("HSCS_InvokeMode", resourceCulture);
            }
        }
        
        public static string HSCS_InvokeMode_Cycle {
            get {
                return ResourceManager.GetString("HSCS_InvokeMode_Cycle", resourceCulture);
            }
        }
        
        public static string HSCS_InvokeMode_Single {
            get {
                return ResourceManager.GetString("HSCS_InvokeMode_Single", resourceCulture);
            }
        }
        
        public static string HSCS_OkAndEditArguments {
            get {
                return ResourceManager.GetString("HSCS_OkAndEditArguments", resourceCulture);
            }
        }
        
        public static string HSCS_Operation {
            get {
                return ResourceManager.GetString("HSCS_Operation", resourceCulture);
            }
        }
        
        public static string HSCS_OperationTarget {
            get {
                return ResourceManager.GetString("HSCS_OperationTarget", resourceCulture);
            }
        }
        
        public static string HSCS_Reset {
            get {
                return ResourceManager.GetString("HSCS_Reset", resourceCulture);
            }
        }
        
        public static string HSCS_Set {
            get {
                return ResourceManager.GetString("HSCS_Set", resourceCulture);
            }
        }
        
        public static string HSCS_Target {
            get {
                return ResourceManager.GetString("HSCS_Target", resourceCulture);
            }
        }
        
        public static string HSCSCallArgsView_Arguments {
            get {
                return ResourceManager.GetString("HSCSCallArgsView_Arguments", resourceCulture);
            }
        }
        
        public static string HSCSCallArgsView_SubRoutine {
            get {
                return ResourceManager.GetString("HSCSCallArgsView_SubRoutine", resourceCulture);
            }
        }
        
        public static string HSCSCallArgsView_Value {
            get {
                return ResourceManager.GetString("HSCSCallArgsView_Value", resourceCulture);
            }
        }
        
        public static string IAP_Versions_Do_Not_Support_Network_Firmware_Updates {
            get {
                return ResourceManager.GetString("IAP_Versions_Do_Not_Support_Network_Firmware_Updates", resourceCulture);
            }
        }
        
        public static string IapSettingDialog_DownloadBaudRate {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadBaudRate", resourceCulture);
            }
        }
        
        public static string IapSettingDialog_DownloadDataBits {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadDataBits", resourceCulture);
            }
        }
        
        public static string IapSettingDialog_DownloadPackSize {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadPackSize", resourceCulture);
            }
        }
        
        public static string IapSettingDialog_DownloadParity {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadParity", resourceCulture);
            }
        }
        
        public static string IapSettingDialog_DownloadStopBits {
            get {
                return ResourceManager.GetString("IapSettingDialog_DownloadStopBits", resourceCulture);
            }
        }
        
        public static string IdentifyNumber {
            get {
                return ResourceManager.GetString("IdentifyNumber", resourceCulture);
            }
        }
        
        public static string IgnoreCase {
            get {
                return ResourceManager.GetString("IgnoreCase", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string Import_Chart {
            get {
                return ResourceManager.GetString("Import_Chart", resourceCulture);
            }
        }
        
        public static string Import_CreateNewFuncBlock {
            get {
                return ResourceManager.GetString("Import_CreateNewFuncBlock", resourceCulture);
            }
        }
        
        public static string Import_CreateNewProgram {
            get {
                return ResourceManager.GetString("Import_CreateNewProgram", resourceCulture);
            }
        }
        
        public static string Import_CreateNewValElemList {
            get {
                return ResourceManager.GetString("Import_CreateNewValElemList", resourceCulture);
            }
        }
        
        public static string Import_CreateNewValInitList {
            get {
                return ResourceManager.GetString("Import_CreateNewValInitList", resourceCulture);
            }
        }
        
        public static string Import_CreateNewValMoniList {
            get {
                return ResourceManager.GetString("Import_CreateNewValMoniList", resourceCulture);
            }
        }
        
        public static string Import_CurrentProgream {
            get {
                return ResourceManager.GetString("Import_CurrentProgream", resourceCulture);
            }
        }
        
        public static string Import_ElemList {
            get {
                return ResourceManager.GetString("Import_ElemList", resourceCulture);
            }
        }
        
        public static string Import_Failed {
            get {
                return ResourceManager.GetString("Import_Failed", resourceCulture);
            }
        }
        
        public static string Import_File {
            get {
                return ResourceManager.GetString("Import_File", resourceCulture);
            }
        }
        
        public static string Import_FuncBlock {
            get {
                return ResourceManager.GetString("Import_FuncBlock", resourceCulture);
            }
        }
        
        public static string Import_InitList {
            get {
                return ResourceManager.GetString("Import_InitList", resourceCulture);
            }
        }
        
        public static string Import_KeepCsvOriginProgram {
            get {
                return ResourceManager.GetString("Import_KeepCsvOriginProgram", resourceCulture);
            }
        }
        
        public static string Import_KeepCsvOriginStructure {
            get {
                return ResourceManager.GetString("Import_KeepCsvOriginStructure", resourceCulture);
            }
        }
        
        public static string Import_KeepOriginFuncBlock {
            get {
                return ResourceManager.GetString("Import_KeepOriginFuncBlock", resourceCulture);
            }
        }
        
        public static string Import_MoniList {
            get {
                return ResourceManager.GetString("Import_MoniList", resourceCulture);
            }
        }
        
        public static string Import_Program {
            get {
                return ResourceManager.GetString("Import_Program", resourceCulture);
            }
        }
        
        public static string Import_Program_AI_LAD {
            get {
                return ResourceManager.GetString("Import_Program_AI_LAD", resourceCulture);
            }
        }
    }
}
