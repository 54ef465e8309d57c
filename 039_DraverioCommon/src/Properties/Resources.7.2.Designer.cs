namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string Import_Project {
            get {
                return ResourceManager.GetString("Import_Project", resourceCulture);
            }
        }
        
        public static string Import_SelectFuncBlock {
            get {
                return ResourceManager.GetString("Import_SelectFuncBlock", resourceCulture);
            }
        }
        
        public static string Import_SelectProgram {
            get {
                return ResourceManager.GetString("Import_SelectProgram", resourceCulture);
            }
        }
        
        public static string Import_SelectValElemList {
            get {
                return ResourceManager.GetString("Import_SelectValElemList", resourceCulture);
            }
        }
        
        public static string Import_SelectValInitList {
            get {
                return ResourceManager.GetString("Import_SelectValInitList", resourceCulture);
            }
        }
        
        public static string Import_SelectValMoniList {
            get {
                return ResourceManager.GetString("Import_SelectValMoniList", resourceCulture);
            }
        }
        
        public static string Import_Succeeded {
            get {
                return ResourceManager.GetString("Import_Succeeded", resourceCulture);
            }
        }
        
        public static string Import_Type {
            get {
                return ResourceManager.GetString("Import_Type", resourceCulture);
            }
        }
        
        public static string IN_ACC_SLOW_ERROR {
            get {
                return ResourceManager.GetString("IN_ACC_SLOW_ERROR", resourceCulture);
            }
        }
        
        public static string IN_BEYOND_LIMT {
            get {
                return ResourceManager.GetString("IN_BEYOND_LIMT", resourceCulture);
            }
        }
        
        public static string IN_BOWERR_ERROR {
            get {
                return ResourceManager.GetString("IN_BOWERR_ERROR", resourceCulture);
            }
        }
        
        public static string IN_CENTER_ERROR {
            get {
                return ResourceManager.GetString("IN_CENTER_ERROR", resourceCulture);
            }
        }
        
        public static string IN_DATA_ERROR {
            get {
                return ResourceManager.GetString("IN_DATA_ERROR", resourceCulture);
            }
        }
        
        public static string In_Edit_Mode {
            get {
                return ResourceManager.GetString("In_Edit_Mode", resourceCulture);
            }
        }
        
        public static string IN_ELEMENT_TYPE_ERROR {
            get {
                return ResourceManager.GetString("IN_ELEMENT_TYPE_ERROR", resourceCulture);
            }
        }
        
        public static string IN_MICRO_ARC {
            get {
                return ResourceManager.GetString("IN_MICRO_ARC", resourceCulture);
            }
        }
        
        public static string IN_OVER_MAXFREQ {
            get {
                return ResourceManager.GetString("IN_OVER_MAXFREQ", resourceCulture);
            }
        }
        
        public static string IN_PLS_YPORT_ERROR {
            get {
                return ResourceManager.GetString("IN_PLS_YPORT_ERROR", resourceCulture);
            }
        }
        
        public static string IN_PLSTABLE_EMPTY {
            get {
                return ResourceManager.GetString("IN_PLSTABLE_EMPTY", resourceCulture);
            }
        }
        
        public static string IN_POSITION_ERROR {
            get {
                return ResourceManager.GetString("IN_POSITION_ERROR", resourceCulture);
            }
        }
        
        public static string IN_RADIUS_ERROR {
            get {
                return ResourceManager.GetString("IN_RADIUS_ERROR", resourceCulture);
            }
        }
        
        public static string IN_RETURNGAP_ERR {
            get {
                return ResourceManager.GetString("IN_RETURNGAP_ERR", resourceCulture);
            }
        }
        
        public static string IN_SPEED_ERROR {
            get {
                return ResourceManager.GetString("IN_SPEED_ERROR", resourceCulture);
            }
        }
        
        public static string IN_SPEED_HIGH {
            get {
                return ResourceManager.GetString("IN_SPEED_HIGH", resourceCulture);
            }
        }
        
        public static string IN_SPEED_LOW {
            get {
                return ResourceManager.GetString("IN_SPEED_LOW", resourceCulture);
            }
        }
        
        public static string Initialize_TECAM_EPID_Before_Running {
            get {
                return ResourceManager.GetString("Initialize_TECAM_EPID_Before_Running", resourceCulture);
            }
        }
        
        public static string InitializeDocumentFailed {
            get {
                return ResourceManager.GetString("InitializeDocumentFailed", resourceCulture);
            }
        }
        
        public static string InitializeDocumentFailed_CannotFoundZipFile {
            get {
                return ResourceManager.GetString("InitializeDocumentFailed_CannotFoundZipFile", resourceCulture);
            }
        }
        
        public static string InitializePicsFailed {
            get {
                return ResourceManager.GetString("InitializePicsFailed", resourceCulture);
            }
        }
        
        public static string InitializePicsFailed_CannotFoundZipFile {
            get {
                return ResourceManager.GetString("InitializePicsFailed_CannotFoundZipFile", resourceCulture);
            }
        }
        
        public static string InitList {
            get {
                return ResourceManager.GetString("InitList", resourceCulture);
            }
        }
        
        public static string Inst_HAs {
            get {
                return ResourceManager.GetString("Inst_HAs", resourceCulture);
            }
        }
        
        public static string Instruction {
            get {
                return ResourceManager.GetString("Instruction", resourceCulture);
            }
        }
        
        public static string Int_WatchDog_Error {
            get {
                return ResourceManager.GetString("Int_WatchDog_Error", resourceCulture);
            }
        }
        
        public static string InteractionExcel_Address {
            get {
                return ResourceManager.GetString("InteractionExcel_Address", resourceCulture);
            }
        }
        
        public static string InteractionExcel_Context {
            get {
                return ResourceManager.GetString("InteractionExcel_Context", resourceCulture);
            }
        }
        
        public static string InteractionExcel_Position {
            get {
                return ResourceManager.GetString("InteractionExcel_Position", resourceCulture);
            }
        }
        
        public static string InteractionExcel_Pou {
            get {
                return ResourceManager.GetString("InteractionExcel_Pou", resourceCulture);
            }
        }
        
        public static string InteractionTabItem_List {
            get {
                return ResourceManager.GetString("InteractionTabItem_List", resourceCulture);
            }
        }
        
        public static string InteractionTabItem_Occupied {
            get {
                return ResourceManager.GetString("InteractionTabItem_Occupied", resourceCulture);
            }
        }
        
        public static string InteractionWindow_PleaseSelectFilter {
            get {
                return ResourceManager.GetString("InteractionWindow_PleaseSelectFilter", resourceCulture);
            }
        }
        
        public static string InteractionWindow_WaitCompile {
            get {
                return ResourceManager.GetString("InteractionWindow_WaitCompile", resourceCulture);
            }
        }
        
        public static string IORelink_InputRelink {
            get {
                return ResourceManager.GetString("IORelink_InputRelink", resourceCulture);
            }
        }
        
        public static string IORelink_InputReverse {
            get {
                return ResourceManager.GetString("IORelink_InputReverse", resourceCulture);
            }
        }
        
        public static string IORelink_OutputRelink {
            get {
                return ResourceManager.GetString("IORelink_OutputRelink", resourceCulture);
            }
        }
        
        public static string JsonFile {
            get {
                return ResourceManager.GetString("JsonFile", resourceCulture);
            }
        }
        
        public static string Lad {
            get {
                return ResourceManager.GetString("Lad", resourceCulture);
            }
        }
        
        public static string LadArgAccess_IN {
            get {
                return ResourceManager.GetString("LadArgAccess_IN", resourceCulture);
            }
        }
        
        public static string LadArgAccess_INOUT {
            get {
                return ResourceManager.GetString("LadArgAccess_INOUT", resourceCulture);
            }
        }
        
        public static string LadArgAccess_OUT {
            get {
                return ResourceManager.GetString("LadArgAccess_OUT", resourceCulture);
            }
        }
        
        public static string LadArgAccess_TEMP {
            get {
                return ResourceManager.GetString("LadArgAccess_TEMP", resourceCulture);
            }
        }
        
        public static string LadArgsExcel_Acc {
            get {
                return ResourceManager.GetString("LadArgsExcel_Acc", resourceCulture);
            }
        }
        
        public static string LadArgsExcel_ArrayCount {
            get {
                return ResourceManager.GetString("LadArgsExcel_ArrayCount", resourceCulture);
            }
        }
        
        public static string LadArgsExcel_Comment {
            get {
                return ResourceManager.GetString("LadArgsExcel_Comment", resourceCulture);
            }
        }
        
        public static string LadArgsExcel_Dat {
            get {
                return ResourceManager.GetString("LadArgsExcel_Dat", resourceCulture);
            }
        }
        
        public static string LadArgsExcel_Name {
            get {
                return ResourceManager.GetString("LadArgsExcel_Name", resourceCulture);
            }
        }
        
        public static string LadAttributeDialog_IsSfcAutoActiveStart {
            get {
                return ResourceManager.GetString("LadAttributeDialog_IsSfcAutoActiveStart", resourceCulture);
            }
        }
        
        public static string LadAttributeDialog_PleaseProtectFolder {
            get {
                return ResourceManager.GetString("LadAttributeDialog_PleaseProtectFolder", resourceCulture);
            }
        }
        
        public static string LadAttributeDialog_Protection {
            get {
                return ResourceManager.GetString("LadAttributeDialog_Protection", resourceCulture);
            }
        }
        
        public static string LadAttributeDialog_UseSfc {
            get {
                return ResourceManager.GetString("LadAttributeDialog_UseSfc", resourceCulture);
            }
        }
        
        public static string LadEx_Csv_TotalLine {
            get {
                return ResourceManager.GetString("LadEx_Csv_TotalLine", resourceCulture);
            }
        }
        
        public static string LadEx_More {
            get {
                return ResourceManager.GetString("LadEx_More", resourceCulture);
            }
        }
        
        public static string LadExDialog_CreateSub {
            get {
                return ResourceManager.GetString("LadExDialog_CreateSub", resourceCulture);
            }
        }
        
        public static string LadExDialog_ReadData {
            get {
                return ResourceManager.GetString("LadExDialog_ReadData", resourceCulture);
            }
        }
        
        public static string LadExDialog_WriteData {
            get {
                return ResourceManager.GetString("LadExDialog_WriteData", resourceCulture);
            }
        }
        
        public static string LadExSubCreate_IsCreateSymbol {
            get {
                return ResourceManager.GetString("LadExSubCreate_IsCreateSymbol", resourceCulture);
            }
        }
        
        public static string LadExSubCreate_Name {
            get {
                return ResourceManager.GetString("LadExSubCreate_Name", resourceCulture);
            }
        }
        
        public static string LadExSubCreate_SubCreate {
            get {
                return ResourceManager.GetString("LadExSubCreate_SubCreate", resourceCulture);
            }
        }
        
        public static string LadExSubCreate_SymbolProfix {
            get {
                return ResourceManager.GetString("LadExSubCreate_SymbolProfix", resourceCulture);
            }
        }
        
        public static string LadInput_OtherOutput {
            get {
                return ResourceManager.GetString("LadInput_OtherOutput", resourceCulture);
            }
        }
        
        public static string LadInputButton_FbdAnd {
            get {
                return ResourceManager.GetString("LadInputButton_FbdAnd", resourceCulture);
            }
        }
        
        public static string LadInputButton_FbdOr {
            get {
                return ResourceManager.GetString("LadInputButton_FbdOr", resourceCulture);
            }
        }
        
        public static string LadLabelTooltip_Address {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Address", resourceCulture);
            }
        }
        
        public static string LadLabelTooltip_Argument {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Argument", resourceCulture);
            }
        }
        
        public static string LadLabelTooltip_Comment {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Comment", resourceCulture);
            }
        }
        
        public static string LadLabelTooltip_DNS {
            get {
                return ResourceManager.GetString("LadLabelTooltip_DNS", resourceCulture);
            }
        }
        
        public static string LadLabelTooltip_Error {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Error", resourceCulture);
            }
        }
        
        public static string LadLabelTooltip_Label {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Label", resourceCulture);
            }
        }
        
        public static string LadLabelTooltip_Value {
            get {
                return ResourceManager.GetString("LadLabelTooltip_Value", resourceCulture);
            }
        }
        
        public static string LadLabelTooltip_WWW {
            get {
                return ResourceManager.GetString("LadLabelTooltip_WWW", resourceCulture);
            }
        }
        
        public static string LadNetLabel_Address {
            get {
                return ResourceManager.GetString("LadNetLabel_Address", resourceCulture);
            }
        }
        
        public static string LadNetLabel_Comment {
            get {
                return ResourceManager.GetString("LadNetLabel_Comment", resourceCulture);
            }
        }
        
        public static string LadNetLabel_Name {
            get {
                return ResourceManager.GetString("LadNetLabel_Name", resourceCulture);
            }
        }
        
        public static string LadNetLabel_Table {
            get {
                return ResourceManager.GetString("LadNetLabel_Table", resourceCulture);
            }
        }
        
        public static string LadPolyline_Absolute {
            get {
                return ResourceManager.GetString("LadPolyline_Absolute", resourceCulture);
            }
        }
        
        public static string LadPolyline_AC {
            get {
                return ResourceManager.GetString("LadPolyline_AC", resourceCulture);
            }
        }
        
        public static string LadPolyline_Arch {
            get {
                return ResourceManager.GetString("LadPolyline_Arch", resourceCulture);
            }
        }
        
        public static string LadPolyline_ArchCenterX {
            get {
                return ResourceManager.GetString("LadPolyline_ArchCenterX", resourceCulture);
            }
        }
        
        public static string LadPolyline_ArchCenterY {
            get {
                return ResourceManager.GetString("LadPolyline_ArchCenterY", resourceCulture);
            }
        }
        
        public static string LadPolyline_ArchDirection {
            get {
                return ResourceManager.GetString("LadPolyline_ArchDirection", resourceCulture);
            }
        }
        
        public static string LadPolyline_ArchMiddleX {
            get {
                return ResourceManager.GetString("LadPolyline_ArchMiddleX", resourceCulture);
            }
        }
        
        public static string LadPolyline_ArchMiddleY {
            get {
                return ResourceManager.GetString("LadPolyline_ArchMiddleY", resourceCulture);
            }
        }
        
        public static string LadPolyline_ArchQuality {
            get {
                return ResourceManager.GetString("LadPolyline_ArchQuality", resourceCulture);
            }
        }
        
        public static string LadPolyline_ArchRadius {
            get {
                return ResourceManager.GetString("LadPolyline_ArchRadius", resourceCulture);
            }
        }
        
        public static string LadPolyline_ArchType {
            get {
                return ResourceManager.GetString("LadPolyline_ArchType", resourceCulture);
            }
        }
        
        public static string LadPolyline_AttributeMissed {
            get {
                return ResourceManager.GetString("LadPolyline_AttributeMissed", resourceCulture);
            }
        }
        
        public static string LadPolyline_CircleCenter {
            get {
                return ResourceManager.GetString("LadPolyline_CircleCenter", resourceCulture);
            }
        }
        
        public static string LadPolyline_Clockwise {
            get {
                return ResourceManager.GetString("LadPolyline_Clockwise", resourceCulture);
            }
        }
        
        public static string LadPolyline_CoClockwise {
            get {
                return ResourceManager.GetString("LadPolyline_CoClockwise", resourceCulture);
            }
        }
        
        public static string LadPolyline_Control {
            get {
                return ResourceManager.GetString("LadPolyline_Control", resourceCulture);
            }
        }
        
        public static string LadPolyline_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("LadPolyline_Csv_ItemsCount", resourceCulture);
            }
        }
        
        public static string LadPolyline_DC {
            get {
                return ResourceManager.GetString("LadPolyline_DC", resourceCulture);
            }
        }
        
        public static string LadPolyline_Inferior {
            get {
                return ResourceManager.GetString("LadPolyline_Inferior", resourceCulture);
            }
        }
        
        public static string LadPolyline_Line {
            get {
                return ResourceManager.GetString("LadPolyline_Line", resourceCulture);
            }
        }
        
        public static string LadPolyline_LineType {
            get {
                return ResourceManager.GetString("LadPolyline_LineType", resourceCulture);
            }
        }
        
        public static string LadPolyline_Mode {
            get {
                return ResourceManager.GetString("LadPolyline_Mode", resourceCulture);
            }
        }
        
        public static string LadPolyline_NoReflict {
            get {
                return ResourceManager.GetString("LadPolyline_NoReflict", resourceCulture);
            }
        }
        
        public static string LadPolyline_Optimize {
            get {
                return ResourceManager.GetString("LadPolyline_Optimize", resourceCulture);
            }
        }
        
        public static string LadPolyline_PlaneSystem {
            get {
                return ResourceManager.GetString("LadPolyline_PlaneSystem", resourceCulture);
            }
        }
        
        public static string LadPolyline_ReflectAddress {
            get {
                return ResourceManager.GetString("LadPolyline_ReflectAddress", resourceCulture);
            }
        }
        
        public static string LadPolyline_ReflectMode {
            get {
                return ResourceManager.GetString("LadPolyline_ReflectMode", resourceCulture);
            }
        }
        
        public static string LadPolyline_Reflict {
            get {
                return ResourceManager.GetString("LadPolyline_Reflict", resourceCulture);
            }
        }
        
        public static string LadPolyline_Relative {
            get {
                return ResourceManager.GetString("LadPolyline_Relative", resourceCulture);
            }
        }
        
        public static string LadPolyline_ThreePoint {
            get {
                return ResourceManager.GetString("LadPolyline_ThreePoint", resourceCulture);
            }
        }
        
        public static string LadPolyline_TwoPoint {
            get {
                return ResourceManager.GetString("LadPolyline_TwoPoint", resourceCulture);
            }
        }
        
        public static string LadPolyline_V {
            get {
                return ResourceManager.GetString("LadPolyline_V", resourceCulture);
            }
        }
        
        public static string LadPolyline_X {
            get {
                return ResourceManager.GetString("LadPolyline_X", resourceCulture);
            }
        }
        
        public static string LadPolyline_Y {
            get {
                return ResourceManager.GetString("LadPolyline_Y", resourceCulture);
            }
        }
        
        public static string LadSpotBoardToolButton_FindNext {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_FindNext", resourceCulture);
            }
        }
        
        public static string LadSpotBoardToolButton_FindPrevious {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_FindPrevious", resourceCulture);
            }
        }
        
        public static string LadSpotBoardToolButton_Replace {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_Replace", resourceCulture);
            }
        }
        
        public static string LadSpotBoardToolButton_ReplaceAll {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_ReplaceAll", resourceCulture);
            }
        }
        
        public static string LadSpotBoardToolButton_Resume {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_Resume", resourceCulture);
            }
        }
        
        public static string LadSpotBoardToolButton_StepFace {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_StepFace", resourceCulture);
            }
        }
        
        public static string LadSpotBoardToolButton_StepOne {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_StepOne", resourceCulture);
            }
        }
        
        public static string LadSpotBoardToolButton_Stop {
            get {
                return ResourceManager.GetString("LadSpotBoardToolButton_Stop", resourceCulture);
            }
        }
        
        public static string LadTextLineBox_PleaseInputInstruction {
            get {
                return ResourceManager.GetString("LadTextLineBox_PleaseInputInstruction", resourceCulture);
            }
        }
        
        public static string LadUnitParamsFuncDialog_Name {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_Name", resourceCulture);
            }
        }
        
        public static string LadUnitParamsFuncDialog_NewFuncBlock {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_NewFuncBlock", resourceCulture);
            }
        }
        
        public static string LadUnitParamsFuncDialog_NewFuncBlockName {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_NewFuncBlockName", resourceCulture);
            }
        }
        
        public static string LadUnitParamsFuncDialog_Position {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_Position", resourceCulture);
            }
        }
        
        public static string LadUnitParamsFuncDialog_Title {
            get {
                return ResourceManager.GetString("LadUnitParamsFuncDialog_Title", resourceCulture);
            }
        }
        
        public static string LadValWriteWidget_DataType {
            get {
                return ResourceManager.GetString("LadValWriteWidget_DataType", resourceCulture);
            }
        }
        
        public static string LadValWriteWidget_ForceCancel {
            get {
                return ResourceManager.GetString("LadValWriteWidget_ForceCancel", resourceCulture);
            }
        }
        
        public static string LadValWriteWidget_ForceCancelAll {
            get {
                return ResourceManager.GetString("LadValWriteWidget_ForceCancelAll", resourceCulture);
            }
        }
        
        public static string LadValWriteWidget_ForceOff {
            get {
                return ResourceManager.GetString("LadValWriteWidget_ForceOff", resourceCulture);
            }
        }
        
        public static string LadValWriteWidget_ForceOn {
            get {
                return ResourceManager.GetString("LadValWriteWidget_ForceOn", resourceCulture);
            }
        }
        
        public static string LadValWriteWidget_Write {
            get {
                return ResourceManager.GetString("LadValWriteWidget_Write", resourceCulture);
            }
        }
        
        public static string LadValWriteWidget_WriteOff {
            get {
                return ResourceManager.GetString("LadValWriteWidget_WriteOff", resourceCulture);
            }
        }
        
        public static string LadValWriteWidget_WriteOn {
            get {
                return ResourceManager.GetString("LadValWriteWidget_WriteOn", resourceCulture);
            }
        }
        
        public static string LadViewItem_Address {
            get {
                return ResourceManager.GetString("LadViewItem_Address", resourceCulture);
            }
        }
        
        public static string LadViewItem_Comment {
            get {
                return ResourceManager.GetString("LadViewItem_Comment", resourceCulture);
            }
        }
        
        public static string LadViewItem_Label {
            get {
                return ResourceManager.GetString("LadViewItem_Label", resourceCulture);
            }
        }
        
        public static string LayoutStyle_Modern {
            get {
                return ResourceManager.GetString("LayoutStyle_Modern", resourceCulture);
            }
        }
        
        public static string LayoutStyle_Tranditional {
            get {
                return ResourceManager.GetString("LayoutStyle_Tranditional", resourceCulture);
            }
        }
        
        public static string LengthMustBeAlignedEven {
            get {
                return ResourceManager.GetString("LengthMustBeAlignedEven", resourceCulture);
            }
        }
        
        public static string Library_Comment {
            get {
                return ResourceManager.GetString("Library_Comment", resourceCulture);
            }
        }
        
        public static string Library_Device {
            get {
                return ResourceManager.GetString("Library_Device", resourceCulture);
            }
        }
        
        public static string Library_Name {
            get {
                return ResourceManager.GetString("Library_Name", resourceCulture);
            }
        }
        
        public static string Library_Namespace {
            get {
                return ResourceManager.GetString("Library_Namespace", resourceCulture);
            }
        }
        
        public static string Library_SubDevice {
            get {
                return ResourceManager.GetString("Library_SubDevice", resourceCulture);
            }
        }
        
        public static string LibraryConfigSuit_Tab_Description {
            get {
                return ResourceManager.GetString("LibraryConfigSuit_Tab_Description", resourceCulture);
            }
        }
        
        public static string LibraryConfigSuit_Tab_Memory {
            get {
                return ResourceManager.GetString("LibraryConfigSuit_Tab_Memory", resourceCulture);
            }
        }
        
        public static string LibraryConfigSuit_Tab_Namespace {
            get {
                return ResourceManager.GetString("LibraryConfigSuit_Tab_Namespace", resourceCulture);
            }
        }
        
        public static string LibraryMemoryEditor_Count {
            get {
                return ResourceManager.GetString("LibraryMemoryEditor_Count", resourceCulture);
            }
        }
        
        public static string LibraryMemoryEditor_Hint0 {
            get {
                return ResourceManager.GetString("LibraryMemoryEditor_Hint0", resourceCulture);
            }
        }
        
        public static string LibraryMemoryEditor_Name {
            get {
                return ResourceManager.GetString("LibraryMemoryEditor_Name", resourceCulture);
            }
        }
        
        public static string LibraryMemoryEditor_ShareMode {
            get {
                return ResourceManager.GetString("LibraryMemoryEditor_ShareMode", resourceCulture);
            }
        }
        
        public static string LibraryMemoryEditor_Start {
            get {
                return ResourceManager.GetString("LibraryMemoryEditor_Start", resourceCulture);
            }
        }
        
        public static string LibValRangeShareMode_Private {
            get {
                return ResourceManager.GetString("LibValRangeShareMode_Private", resourceCulture);
            }
        }
        
        public static string LibValRangeShareMode_Shared {
            get {
                return ResourceManager.GetString("LibValRangeShareMode_Shared", resourceCulture);
            }
        }
        
        public static string LogicError_ConvertInvalid {
            get {
                return ResourceManager.GetString("LogicError_ConvertInvalid", resourceCulture);
            }
        }
        
        public static string LogicError_Fusion {
            get {
                return ResourceManager.GetString("LogicError_Fusion", resourceCulture);
            }
        }
        
        public static string LogicError_InputEmpty {
            get {
                return ResourceManager.GetString("LogicError_InputEmpty", resourceCulture);
            }
        }
        
        public static string LogicError_MStackEmpty {
            get {
                return ResourceManager.GetString("LogicError_MStackEmpty", resourceCulture);
            }
        }
        
        public static string LogicError_MStackRemain {
            get {
                return ResourceManager.GetString("LogicError_MStackRemain", resourceCulture);
            }
        }
        
        public static string LogicError_Open {
            get {
                return ResourceManager.GetString("LogicError_Open", resourceCulture);
            }
        }
        
        public static string LogicError_OutputEmpty {
            get {
                return ResourceManager.GetString("LogicError_OutputEmpty", resourceCulture);
            }
        }
        
        public static string LogicError_Short {
            get {
                return ResourceManager.GetString("LogicError_Short", resourceCulture);
            }
        }
        
        public static string LogicError_SpecialInstEffectBeforeOr {
            get {
                return ResourceManager.GetString("LogicError_SpecialInstEffectBeforeOr", resourceCulture);
            }
        }
        
        public static string LogicError_StackEmpty {
            get {
                return ResourceManager.GetString("LogicError_StackEmpty", resourceCulture);
            }
        }
        
        public static string LogicError_StackRemain {
            get {
                return ResourceManager.GetString("LogicError_StackRemain", resourceCulture);
            }
        }
        
        public static string MAC_Address {
            get {
                return ResourceManager.GetString("MAC_Address", resourceCulture);
            }
        }
        
        public static string MacroList {
            get {
                return ResourceManager.GetString("MacroList", resourceCulture);
            }
        }
        
        public static string MainProgram {
            get {
                return ResourceManager.GetString("MainProgram", resourceCulture);
            }
        }
        
        public static string MainTabDropArea_Text {
            get {
                return ResourceManager.GetString("MainTabDropArea_Text", resourceCulture);
            }
        }
        
        public static string MarkDown_BitWord {
            get {
                return ResourceManager.GetString("MarkDown_BitWord", resourceCulture);
            }
        }
        
        public static string MarkDown_FBD {
            get {
                return ResourceManager.GetString("MarkDown_FBD", resourceCulture);
            }
        }
        
        public static string MarkDown_LAD {
            get {
                return ResourceManager.GetString("MarkDown_LAD", resourceCulture);
            }
        }
        
        public static string MarkDown_Local {
            get {
                return ResourceManager.GetString("MarkDown_Local", resourceCulture);
            }
        }
        
        public static string MarkDown_STL {
            get {
                return ResourceManager.GetString("MarkDown_STL", resourceCulture);
            }
        }
        
        public static string MarkDown_WordBit {
            get {
                return ResourceManager.GetString("MarkDown_WordBit", resourceCulture);
            }
        }
        
        public static string MATH_ERROR {
            get {
                return ResourceManager.GetString("MATH_ERROR", resourceCulture);
            }
        }
        
        public static string MBrush_Center {
            get {
                return ResourceManager.GetString("MBrush_Center", resourceCulture);
            }
        }
        
        public static string MBrush_EndPoint {
            get {
                return ResourceManager.GetString("MBrush_EndPoint", resourceCulture);
            }
        }
        
        public static string MBrush_GradientStart {
            get {
                return ResourceManager.GetString("MBrush_GradientStart", resourceCulture);
            }
        }
        
        public static string MBrush_GradientStopRemove {
            get {
                return ResourceManager.GetString("MBrush_GradientStopRemove", resourceCulture);
            }
        }
        
        public static string MBrush_RadiusX {
            get {
                return ResourceManager.GetString("MBrush_RadiusX", resourceCulture);
            }
        }
        
        public static string MBrush_RadiusY {
            get {
                return ResourceManager.GetString("MBrush_RadiusY", resourceCulture);
            }
        }
        
        public static string MBrush_StartPoint {
            get {
                return ResourceManager.GetString("MBrush_StartPoint", resourceCulture);
            }
        }
        
        public static string MBrushType {
            get {
                return ResourceManager.GetString("MBrushType", resourceCulture);
            }
        }
        
        public static string MBrushType_LinearGradient {
            get {
                return ResourceManager.GetString("MBrushType_LinearGradient", resourceCulture);
            }
        }
        
        public static string MBrushType_RadialGradient {
            get {
                return ResourceManager.GetString("MBrushType_RadialGradient", resourceCulture);
            }
        }
        
        public static string MBrushType_SolidColor {
            get {
                return ResourceManager.GetString("MBrushType_SolidColor", resourceCulture);
            }
        }
        
        public static string MC__Add {
            get {
                return ResourceManager.GetString("MC__Add", resourceCulture);
            }
        }
        
        public static string MC__Arc {
            get {
                return ResourceManager.GetString("MC__Arc", resourceCulture);
            }
        }
        
        public static string MC__Backward_Navigate {
            get {
                return ResourceManager.GetString("MC__Backward_Navigate", resourceCulture);
            }
        }
        
        public static string MC__Bezier {
            get {
                return ResourceManager.GetString("MC__Bezier", resourceCulture);
            }
        }
        
        public static string MC__Close {
            get {
                return ResourceManager.GetString("MC__Close", resourceCulture);
            }
        }
        
        public static string MC__Closure {
            get {
                return ResourceManager.GetString("MC__Closure", resourceCulture);
            }
        }
        
        public static string MC__Copy {
            get {
                return ResourceManager.GetString("MC__Copy", resourceCulture);
            }
        }
        
        public static string MC__Curve {
            get {
                return ResourceManager.GetString("MC__Curve", resourceCulture);
            }
        }
        
        public static string MC__Custom {
            get {
                return ResourceManager.GetString("MC__Custom", resourceCulture);
            }
        }
        
        public static string MC__Cut {
            get {
                return ResourceManager.GetString("MC__Cut", resourceCulture);
            }
        }
        
        public static string MC__Cycle_Time {
            get {
                return ResourceManager.GetString("MC__Cycle_Time", resourceCulture);
            }
        }
        
        public static string MC__Del {
            get {
                return ResourceManager.GetString("MC__Del", resourceCulture);
            }
        }
        
        public static string MC__Delay {
            get {
                return ResourceManager.GetString("MC__Delay", resourceCulture);
            }
        }
        
        public static string MC__Delete {
            get {
                return ResourceManager.GetString("MC__Delete", resourceCulture);
            }
        }
        
        public static string MC__Download {
            get {
                return ResourceManager.GetString("MC__Download", resourceCulture);
            }
        }
        
        public static string MC__Edit {
            get {
                return ResourceManager.GetString("MC__Edit", resourceCulture);
            }
        }
        
        public static string MC__Ellipse {
            get {
                return ResourceManager.GetString("MC__Ellipse", resourceCulture);
            }
        }
        
        public static string MC__Empty {
            get {
                return ResourceManager.GetString("MC__Empty", resourceCulture);
            }
        }
        
        public static string MC__EtherCAT {
            get {
                return ResourceManager.GetString("MC__EtherCAT", resourceCulture);
            }
        }
        
        public static string MC__EtherCAT_Monitor {
            get {
                return ResourceManager.GetString("MC__EtherCAT_Monitor", resourceCulture);
            }
        }
    }
}
