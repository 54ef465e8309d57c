namespace Draverio.Common.Properties {
    public partial class Resources {
        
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
        
        public static string LLM_Agent_Config {
            get {
                return ResourceManager.GetString("LLM_Agent_Config", resourceCulture);
            }
        }
        
        public static string LLM_AgentId {
            get {
                return ResourceManager.GetString("LLM_AgentId", resourceCulture);
            }
        }
        
        public static string LLM_AgentId_coder {
            get {
                return ResourceManager.GetString("LLM_AgentId_coder", resourceCulture);
            }
        }
        
        public static string LLM_AgentId_orchestrator {
            get {
                return ResourceManager.GetString("LLM_AgentId_orchestrator", resourceCulture);
            }
        }
        
        public static string LLM_AgentId_pc {
            get {
                return ResourceManager.GetString("LLM_AgentId_pc", resourceCulture);
            }
        }
        
        public static string LLM_AgentOnlySupportedGenerateProgram {
            get {
                return ResourceManager.GetString("LLM_AgentOnlySupportedGenerateProgram", resourceCulture);
            }
        }
        
        public static string LLM_AgentOutOfAction {
            get {
                return ResourceManager.GetString("LLM_AgentOutOfAction", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_all_completed {
            get {
                return ResourceManager.GetString("LLM_AgentTool_all_completed", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_check_plan {
            get {
                return ResourceManager.GetString("LLM_AgentTool_check_plan", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_clarify {
            get {
                return ResourceManager.GetString("LLM_AgentTool_clarify", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_compiler_json {
            get {
                return ResourceManager.GetString("LLM_AgentTool_compiler_json", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_convert_behavior_md_to_tests {
            get {
                return ResourceManager.GetString("LLM_AgentTool_convert_behavior_md_to_tests", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_copy_file {
            get {
                return ResourceManager.GetString("LLM_AgentTool_copy_file", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_create_directory {
            get {
                return ResourceManager.GetString("LLM_AgentTool_create_directory", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_edit_file {
            get {
                return ResourceManager.GetString("LLM_AgentTool_edit_file", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_find_files {
            get {
                return ResourceManager.GetString("LLM_AgentTool_find_files", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_get_cwd {
            get {
                return ResourceManager.GetString("LLM_AgentTool_get_cwd", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_get_simulator_snapshoot_values {
            get {
                return ResourceManager.GetString("LLM_AgentTool_get_simulation_snapshot_values", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_list_directory {
            get {
                return ResourceManager.GetString("LLM_AgentTool_list_directory", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_list_files {
            get {
                return ResourceManager.GetString("LLM_AgentTool_list_files", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_move_file {
            get {
                return ResourceManager.GetString("LLM_AgentTool_move_file", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_patch {
            get {
                return ResourceManager.GetString("LLM_AgentTool_patch", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_read_file {
            get {
                return ResourceManager.GetString("LLM_AgentTool_read_file", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_run_command {
            get {
                return ResourceManager.GetString("LLM_AgentTool_run_command", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_run_llm_simulator {
            get {
                return ResourceManager.GetString("LLM_AgentTool_run_llm_simulator", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_search_code {
            get {
                return ResourceManager.GetString("LLM_AgentTool_search_code", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_todo {
            get {
                return ResourceManager.GetString("LLM_AgentTool_todo", resourceCulture);
            }
        }
        
        public static string LLM_AgentTool_write_file {
            get {
                return ResourceManager.GetString("LLM_AgentTool_write_file", resourceCulture);
            }
        }
        
        public static string LLM_AgentViewMode_MarkDown {
            get {
                return ResourceManager.GetString("LLM_AgentViewMode_MarkDown", resourceCulture);
            }
        }
        
        public static string LLM_AgentViewMode_MessageBoxGroup {
            get {
                return ResourceManager.GetString("LLM_AgentViewMode_MessageBoxGroup", resourceCulture);
            }
        }
        
        public static string LLM_AgentViewMode_ToolCallGraph {
            get {
                return ResourceManager.GetString("LLM_AgentViewMode_ToolCallGraph", resourceCulture);
            }
        }
        
        public static string LLM_AgentWorkflow {
            get {
                return ResourceManager.GetString("LLM_AgentWorkflow", resourceCulture);
            }
        }
        
        public static string LLM_AgentWorkflow_Arguments {
            get {
                return ResourceManager.GetString("LLM_AgentWorkflow_Arguments", resourceCulture);
            }
        }
        
        public static string LLM_AgentWorkflow_Clarify {
            get {
                return ResourceManager.GetString("LLM_AgentWorkflow_Clarify", resourceCulture);
            }
        }
        
        public static string LLM_AgentWorkflow_RelativeFile {
            get {
                return ResourceManager.GetString("LLM_AgentWorkflow_RelativeFile", resourceCulture);
            }
        }
        
        public static string LLM_AgentWorkflow_Status {
            get {
                return ResourceManager.GetString("LLM_AgentWorkflow_Status", resourceCulture);
            }
        }
        
        public static string LLM_AgentWorkFlowViewMode {
            get {
                return ResourceManager.GetString("LLM_AgentWorkFlowViewMode", resourceCulture);
            }
        }
        
        public static string LLM_AllErrorsWereFixed {
            get {
                return ResourceManager.GetString("LLM_AllErrorsWereFixed", resourceCulture);
            }
        }
        
        public static string LLM_AnswerDone {
            get {
                return ResourceManager.GetString("LLM_AnswerDone", resourceCulture);
            }
        }
        
        public static string LLM_AnswerText {
            get {
                return ResourceManager.GetString("LLM_AnswerText", resourceCulture);
            }
        }
        
        public static string LLM_ArgumentName {
            get {
                return ResourceManager.GetString("LLM_ArgumentName", resourceCulture);
            }
        }
        
        public static string LLM_ArgumentValue {
            get {
                return ResourceManager.GetString("LLM_ArgumentValue", resourceCulture);
            }
        }
        
        public static string LLM_AutomaticallyGeneratedProgram {
            get {
                return ResourceManager.GetString("LLM_AutomaticallyGeneratedProgram", resourceCulture);
            }
        }
        
        public static string LLM_Busy {
            get {
                return ResourceManager.GetString("LLM_Busy", resourceCulture);
            }
        }
        
        public static string LLM_CannotCopyAnswer {
            get {
                return ResourceManager.GetString("LLM_CannotCopyAnswer", resourceCulture);
            }
        }
        
        public static string LLM_CannotSaveAnswer {
            get {
                return ResourceManager.GetString("LLM_CannotSaveAnswer", resourceCulture);
            }
        }
        
        public static string LLM_Copy {
            get {
                return ResourceManager.GetString("LLM_Copy", resourceCulture);
            }
        }
        
        public static string LLM_DeepThinkingComplete {
            get {
                return ResourceManager.GetString("LLM_DeepThinkingComplete", resourceCulture);
            }
        }
        
        public static string LLM_ErrorFixing {
            get {
                return ResourceManager.GetString("LLM_ErrorFixing", resourceCulture);
            }
        }
        
        public static string LLM_ErrorInCProgram_0Name {
            get {
                return ResourceManager.GetString("LLM_ErrorInCProgram_0Name", resourceCulture);
            }
        }
        
        public static string LLM_ErrorInIL {
            get {
                return ResourceManager.GetString("LLM_ErrorInIL", resourceCulture);
            }
        }
        
        public static string LLM_ErrorInILNeedToBeFixed {
            get {
                return ResourceManager.GetString("LLM_ErrorInILNeedToBeFixed", resourceCulture);
            }
        }
        
        public static string LLM_FixErrorInCPrograms {
            get {
                return ResourceManager.GetString("LLM_FixErrorInCPrograms", resourceCulture);
            }
        }
        
        public static string LLM_FixErrorInLadders {
            get {
                return ResourceManager.GetString("LLM_FixErrorInLadders", resourceCulture);
            }
        }
        
        public static string LLM_FixErrorInNetworks {
            get {
                return ResourceManager.GetString("LLM_FixErrorInNetworks", resourceCulture);
            }
        }
        
        public static string LLM_GenerateCComments {
            get {
                return ResourceManager.GetString("LLM_GenerateCComments", resourceCulture);
            }
        }
        
        public static string LLM_GenerateCProgram {
            get {
                return ResourceManager.GetString("LLM_GenerateCProgram", resourceCulture);
            }
        }
        
        public static string LLM_GenerateILProgram {
            get {
                return ResourceManager.GetString("LLM_GenerateILProgram", resourceCulture);
            }
        }
        
        public static string LLM_GenerateValueComments {
            get {
                return ResourceManager.GetString("LLM_GenerateValueComments", resourceCulture);
            }
        }
        
        public static string LLM_GenerateValueComments_2 {
            get {
                return ResourceManager.GetString("LLM_GenerateValueComments_2", resourceCulture);
            }
        }
        
        public static string LLM_HereIsCProgram_0Name {
            get {
                return ResourceManager.GetString("LLM_HereIsCProgram_0Name", resourceCulture);
            }
        }
        
        public static string LLM_HowToUseSoftElementInFBK_0 {
            get {
                return ResourceManager.GetString("LLM_HowToUseSoftElementInFBK_0", resourceCulture);
            }
        }
        
        public static string LLM_HowToUseSoftElementInFBK_1 {
            get {
                return ResourceManager.GetString("LLM_HowToUseSoftElementInFBK_1", resourceCulture);
            }
        }
        
        public static string LLM_HowToUseSoftElementInFBK_2 {
            get {
                return ResourceManager.GetString("LLM_HowToUseSoftElementInFBK_2", resourceCulture);
            }
        }
        
        public static string LLM_IL_LD_M8151 {
            get {
                return ResourceManager.GetString("LLM_IL_LD_M8151", resourceCulture);
            }
        }
        
        public static string LLM_InputCannotEmpty {
            get {
                return ResourceManager.GetString("LLM_InputCannotEmpty", resourceCulture);
            }
        }
        
        public static string LLM_ItWillModifyTheWholeProgram {
            get {
                return ResourceManager.GetString("LLM_ItWillModifyTheWholeProgram", resourceCulture);
            }
        }
        
        public static string LLM_Model {
            get {
                return ResourceManager.GetString("LLM_Model", resourceCulture);
            }
        }
        
        public static string LLM_ModifyCProgram {
            get {
                return ResourceManager.GetString("LLM_ModifyCProgram", resourceCulture);
            }
        }
        
        public static string LLM_ModifyILProgram {
            get {
                return ResourceManager.GetString("LLM_ModifyILProgram", resourceCulture);
            }
        }
        
        public static string LLM_NoFixTaskAndError {
            get {
                return ResourceManager.GetString("LLM_NoFixTaskAndError", resourceCulture);
            }
        }
        
        public static string LLM_NoFixTaskButErrorRemains {
            get {
                return ResourceManager.GetString("LLM_NoFixTaskButErrorRemains", resourceCulture);
            }
        }
        
        public static string LLM_OnlyFunction_0Name {
            get {
                return ResourceManager.GetString("LLM_OnlyFunction_0Name", resourceCulture);
            }
        }
        
        public static string LLM_PleaseChoice {
            get {
                return ResourceManager.GetString("LLM_PleaseChoice", resourceCulture);
            }
        }
        
        public static string LLM_PleaseChoiceAtLeastOne {
            get {
                return ResourceManager.GetString("LLM_PleaseChoiceAtLeastOne", resourceCulture);
            }
        }
        
        public static string LLM_PleaseDescribeContentAbove {
            get {
                return ResourceManager.GetString("LLM_PleaseDescribeContentAbove", resourceCulture);
            }
        }
        
        public static string LLM_PleaseFixTheError {
            get {
                return ResourceManager.GetString("LLM_PleaseFixTheError", resourceCulture);
            }
        }
        
        public static string LLM_Provider {
            get {
                return ResourceManager.GetString("LLM_Provider", resourceCulture);
            }
        }
        
        public static string LLM_QuestionNeedToBeAnswered {
            get {
                return ResourceManager.GetString("LLM_QuestionNeedToBeAnswered", resourceCulture);
            }
        }
        
        public static string LLM_Refresh {
            get {
                return ResourceManager.GetString("LLM_Refresh", resourceCulture);
            }
        }
        
        public static string LLM_Remove {
            get {
                return ResourceManager.GetString("LLM_Remove", resourceCulture);
            }
        }
        
        public static string LLM_Save {
            get {
                return ResourceManager.GetString("LLM_Save", resourceCulture);
            }
        }
        
        public static string LLM_SaveReasoningProcess {
            get {
                return ResourceManager.GetString("LLM_SaveReasoningProcess", resourceCulture);
            }
        }
        
        public static string LLM_ServerBusy {
            get {
                return ResourceManager.GetString("LLM_ServerBusy", resourceCulture);
            }
        }
        
        public static string LLM_ShallWeDeleteAnswer {
            get {
                return ResourceManager.GetString("LLM_ShallWeDeleteAnswer", resourceCulture);
            }
        }
        
        public static string LLM_Tool {
            get {
                return ResourceManager.GetString("LLM_Tool", resourceCulture);
            }
        }
        
        public static string LLM_WaitingForServer {
            get {
                return ResourceManager.GetString("LLM_WaitingForServer", resourceCulture);
            }
        }
        
        public static string LLM_WaitingForServerDeepThinking {
            get {
                return ResourceManager.GetString("LLM_WaitingForServerDeepThinking", resourceCulture);
            }
        }
        
        public static string LLM_Write {
            get {
                return ResourceManager.GetString("LLM_Write", resourceCulture);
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
    }
}
