namespace Draverio.Common.Properties {
    using System.CodeDom.Compiler;
    using System.Resources;
    
    
    public partial class Resources {
        
        public static string FolderDialog_PCPasswordDismatchMessage {
            get {
                return ResourceManager.GetString("FolderDialog_PCPasswordDismatchMessage", resourceCulture);
            }
        }
        
        public static string FolderDialog_SelectedFolder {
            get {
                return ResourceManager.GetString("FolderDialog_SelectedFolder", resourceCulture);
            }
        }
        
        public static string FolderDialog_UsePassword {
            get {
                return ResourceManager.GetString("FolderDialog_UsePassword", resourceCulture);
            }
        }
        
        public static string FOLLOW_OVERFLOW {
            get {
                return ResourceManager.GetString("FOLLOW_OVERFLOW", resourceCulture);
            }
        }
        
        public static string FOLLOWParamsView_Address {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Address", resourceCulture);
            }
        }
        
        public static string FOLLOWParamsView_Division {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Division", resourceCulture);
            }
        }
        
        public static string FOLLOWParamsView_Multiply {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Multiply", resourceCulture);
            }
        }
        
        public static string FOLLOWParamsView_Period {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Period", resourceCulture);
            }
        }
        
        public static string FOLLOWParamsView_Prefix {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Prefix", resourceCulture);
            }
        }
        
        public static string FOLLOWParamsView_Target {
            get {
                return ResourceManager.GetString("FOLLOWParamsView_Target", resourceCulture);
            }
        }
        
        public static string Font_MainTitle {
            get {
                return ResourceManager.GetString("Font_MainTitle", resourceCulture);
            }
        }
        
        public static string Font_ParagraphTitle {
            get {
                return ResourceManager.GetString("Font_ParagraphTitle", resourceCulture);
            }
        }
        
        public static string Font_SubTitle {
            get {
                return ResourceManager.GetString("Font_SubTitle", resourceCulture);
            }
        }
        
        public static string Font_Text {
            get {
                return ResourceManager.GetString("Font_Text", resourceCulture);
            }
        }
        
        public static string FontView_Font {
            get {
                return ResourceManager.GetString("FontView_Font", resourceCulture);
            }
        }
        
        public static string FontView_Preview {
            get {
                return ResourceManager.GetString("FontView_Preview", resourceCulture);
            }
        }
        
        public static string FontView_Setting {
            get {
                return ResourceManager.GetString("FontView_Setting", resourceCulture);
            }
        }
        
        public static string FontView_Status {
            get {
                return ResourceManager.GetString("FontView_Status", resourceCulture);
            }
        }
        
        public static string FontView_Type {
            get {
                return ResourceManager.GetString("FontView_Type", resourceCulture);
            }
        }
        
        public static string Format_AddressError_0Error {
            get {
                return ResourceManager.GetString("Format_AddressError_0Error", resourceCulture);
            }
        }
        
        public static string Format_AICannotWrite_0AI {
            get {
                return ResourceManager.GetString("Format_AICannotWrite_0AI", resourceCulture);
            }
        }
        
        public static string Format_ArgumentBOOL_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_ArgumentBOOL_0Arg_1Dat", resourceCulture);
            }
        }
        
        public static string Format_ArgumentCannotBitWord_0Arg {
            get {
                return ResourceManager.GetString("Format_ArgumentCannotBitWord_0Arg", resourceCulture);
            }
        }
        
        public static string Format_ArgumentCannotVZ_0Arg_1VZ {
            get {
                return ResourceManager.GetString("Format_ArgumentCannotVZ_0Arg_1VZ", resourceCulture);
            }
        }
        
        public static string Format_ArgumentCannotWordBit_0Arg {
            get {
                return ResourceManager.GetString("Format_ArgumentCannotWordBit_0Arg", resourceCulture);
            }
        }
        
        public static string Format_ArgumentDWORD_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_ArgumentDWORD_0Arg_1Dat", resourceCulture);
            }
        }
        
        public static string Format_ArgumentFLOAT_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_ArgumentFLOAT_0Arg_1Dat", resourceCulture);
            }
        }
        
        public static string Format_ArgumentOverflow_0Arg_1Inst {
            get {
                return ResourceManager.GetString("Format_ArgumentOverflow_0Arg_1Inst", resourceCulture);
            }
        }
        
        public static string Format_ArgumentsWhileHSCSCall_0CallName {
            get {
                return ResourceManager.GetString("Format_ArgumentsWhileHSCSCall_0CallName", resourceCulture);
            }
        }
        
        public static string Format_ArgumentWORD_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_ArgumentWORD_0Arg_1Dat", resourceCulture);
            }
        }
        
        public static string Format_AtTime_0Day_1Hour_2Minute_3Second {
            get {
                return ResourceManager.GetString("Format_AtTime_0Day_1Hour_2Minute_3Second", resourceCulture);
            }
        }
        
        public static string Format_AtTime_0Hour_1Minute_2Second {
            get {
                return ResourceManager.GetString("Format_AtTime_0Hour_1Minute_2Second", resourceCulture);
            }
        }
        
        public static string Format_AtTime_0Minute_1Second {
            get {
                return ResourceManager.GetString("Format_AtTime_0Minute_1Second", resourceCulture);
            }
        }
        
        public static string Format_AtTime_0Second {
            get {
                return ResourceManager.GetString("Format_AtTime_0Second", resourceCulture);
            }
        }
        
        public static string Format_BitWord_0Base {
            get {
                return ResourceManager.GetString("Format_BitWord_0Base", resourceCulture);
            }
        }
        
        public static string Format_BitWordAsBOOL_0Adr_1Com {
            get {
                return ResourceManager.GetString("Format_BitWordAsBOOL_0Adr_1Com", resourceCulture);
            }
        }
        
        public static string Format_BitWordAsFLOAT_0Adr_1Com {
            get {
                return ResourceManager.GetString("Format_BitWordAsFLOAT_0Adr_1Com", resourceCulture);
            }
        }
        
        public static string Format_Breakpoint_0Lad_1Net_2Unit {
            get {
                return ResourceManager.GetString("Format_Breakpoint_0Lad_1Net_2Unit", resourceCulture);
            }
        }
        
        public static string Format_CannotBeLabel_0Label {
            get {
                return ResourceManager.GetString("Format_CannotBeLabel_0Label", resourceCulture);
            }
        }
        
        public static string Format_CannotConvert_0From_1To {
            get {
                return ResourceManager.GetString("Format_CannotConvert_0From_1To", resourceCulture);
            }
        }
        
        public static string Format_CannotConvertDataType_0From_1To {
            get {
                return ResourceManager.GetString("Format_CannotConvertDataType_0From_1To", resourceCulture);
            }
        }
        
        public static string Format_CannotDeleteTable_0Name {
            get {
                return ResourceManager.GetString("Format_CannotDeleteTable_0Name", resourceCulture);
            }
        }
        
        public static string Format_CannotFonudFile_0File {
            get {
                return ResourceManager.GetString("Format_CannotFonudFile_0File", resourceCulture);
            }
        }
        
        public static string Format_ConnotFound_0Program {
            get {
                return ResourceManager.GetString("Format_ConnotFound_0Program", resourceCulture);
            }
        }
        
        public static string Format_ConstCannotAsOneEyesDestination_0Const_1Inst {
            get {
                return ResourceManager.GetString("Format_ConstCannotAsOneEyesDestination_0Const_1Inst", resourceCulture);
            }
        }
        
        public static string Format_ConstCannotAsTwoEyesDestination_0Const_1Inst {
            get {
                return ResourceManager.GetString("Format_ConstCannotAsTwoEyesDestination_0Const_1Inst", resourceCulture);
            }
        }
        
        public static string Format_ConstCannotWrite_0Const {
            get {
                return ResourceManager.GetString("Format_ConstCannotWrite_0Const", resourceCulture);
            }
        }
        
        public static string Format_ConvertFBD_0Lad_1NetId {
            get {
                return ResourceManager.GetString("Format_ConvertFBD_0Lad_1NetId", resourceCulture);
            }
        }
        
        public static string Format_ConvertLAD_0Lad_1NetId {
            get {
                return ResourceManager.GetString("Format_ConvertLAD_0Lad_1NetId", resourceCulture);
            }
        }
        
        public static string Format_CounterDWORD_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_CounterDWORD_0Adr_1Dat", resourceCulture);
            }
        }
        
        public static string Format_CounterDWORDCannotWORD_0Adr {
            get {
                return ResourceManager.GetString("Format_CounterDWORDCannotWORD_0Adr", resourceCulture);
            }
        }
        
        public static string Format_CounterDWORDInteger_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_CounterDWORDInteger_0Adr_1Dat", resourceCulture);
            }
        }
        
        public static string Format_CounterFinishInterrupt_0C {
            get {
                return ResourceManager.GetString("Format_CounterFinishInterrupt_0C", resourceCulture);
            }
        }
        
        public static string Format_CounterWORD_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_CounterWORD_0Adr_1Dat", resourceCulture);
            }
        }
        
        public static string Format_CounterWORDCannotDWORD_0Adr {
            get {
                return ResourceManager.GetString("Format_CounterWORDCannotDWORD_0Adr", resourceCulture);
            }
        }
        
        public static string Format_CounterWORDInteger_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_CounterWORDInteger_0Adr_1Dat", resourceCulture);
            }
        }
        
        public static string Format_CreateingFlowDocumentContent_0Now_1Count {
            get {
                return ResourceManager.GetString("Format_CreateingFlowDocumentContent_0Now_1Count", resourceCulture);
            }
        }
        
        public static string Format_CreateLibrary_0Filename {
            get {
                return ResourceManager.GetString("Format_CreateLibrary_0Filename", resourceCulture);
            }
        }
        
        public static string Format_CtoCV_0Offset {
            get {
                return ResourceManager.GetString("Format_CtoCV_0Offset", resourceCulture);
            }
        }
        
        public static string Format_CVtoC_0Offset {
            get {
                return ResourceManager.GetString("Format_CVtoC_0Offset", resourceCulture);
            }
        }
        
        public static string Format_DataTypeError_0Wrong_1Expect {
            get {
                return ResourceManager.GetString("Format_DataTypeError_0Wrong_1Expect", resourceCulture);
            }
        }
        
        public static string Format_DeltaValue_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_DeltaValue_0ChannelIndex", resourceCulture);
            }
        }
        
        public static string Format_Detected_0Comm {
            get {
                return ResourceManager.GetString("Format_Detected_0Comm", resourceCulture);
            }
        }
        
        public static string Format_Dot_0Adr_1Mem {
            get {
                return ResourceManager.GetString("Format_Dot_0Adr_1Mem", resourceCulture);
            }
        }
        
        public static string Format_DotTail_0Adr {
            get {
                return ResourceManager.GetString("Format_DotTail_0Adr", resourceCulture);
            }
        }
        
        public static string Format_Download_0Remains {
            get {
                return ResourceManager.GetString("Format_Download_0Remains", resourceCulture);
            }
        }
        
        public static string Format_DVITInterruptionNotSupported_0Lad_1Net_2Row_3Name {
            get {
                return ResourceManager.GetString("Format_DVITInterruptionNotSupported_0Lad_1Net_2Row_3Name", resourceCulture);
            }
        }
        
        public static string Format_DVZWordBit_0Bas {
            get {
                return ResourceManager.GetString("Format_DVZWordBit_0Bas", resourceCulture);
            }
        }
        
        public static string Format_Edge_0X {
            get {
                return ResourceManager.GetString("Format_Edge_0X", resourceCulture);
            }
        }
        
        public static string Format_ErrorHappenAt_0Name_1Error {
            get {
                return ResourceManager.GetString("Format_ErrorHappenAt_0Name_1Error", resourceCulture);
            }
        }
        
        public static string Format_ErrorLocation_0Fbd_1Net_2X_3Y {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Fbd_1Net_2X_3Y", resourceCulture);
            }
        }
        
        public static string Format_ErrorLocation_0Fbk_1Line_2Column {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Fbk_1Line_2Column", resourceCulture);
            }
        }
        
        public static string Format_ErrorLocation_0Lad_1Net {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Lad_1Net", resourceCulture);
            }
        }
        
        public static string Format_ErrorLocation_0Lad_1Net_2X_3Y {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Lad_1Net_2X_3Y", resourceCulture);
            }
        }
        
        public static string Format_ErrorLocation_0Modbus_1Line {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Modbus_1Line", resourceCulture);
            }
        }
        
        public static string Format_ErrorLocation_0Sfc_1Y_2X {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Sfc_1Y_2X", resourceCulture);
            }
        }
        
        public static string Format_ErrorLocation_0Stl_1Net_2Y {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Stl_1Net_2Y", resourceCulture);
            }
        }
        
        public static string Format_ExistName_0Name {
            get {
                return ResourceManager.GetString("Format_ExistName_0Name", resourceCulture);
            }
        }
        
        public static string Format_ExistName_0Prop_1Name {
            get {
                return ResourceManager.GetString("Format_ExistName_0Prop_1Name", resourceCulture);
            }
        }
        
        public static string Format_ExpansionWithIndex_0Index {
            get {
                return ResourceManager.GetString("Format_ExpansionWithIndex_0Index", resourceCulture);
            }
        }
        
        public static string Format_FailedToInstallPythonLib_0Lib {
            get {
                return ResourceManager.GetString("Format_FailedToInstallPythonLib_0Lib", resourceCulture);
            }
        }
        
        public static string Format_FallingEdge_0X {
            get {
                return ResourceManager.GetString("Format_FallingEdge_0X", resourceCulture);
            }
        }
        
        public static string Format_FileExistsShallWeOverride_0FileName {
            get {
                return ResourceManager.GetString("Format_FileExistsShallWeOverride_0FileName", resourceCulture);
            }
        }
        
        public static string Format_FilterTime_0X {
            get {
                return ResourceManager.GetString("Format_FilterTime_0X", resourceCulture);
            }
        }
        
        public static string Format_FindHit_0FbdUnit {
            get {
                return ResourceManager.GetString("Format_FindHit_0FbdUnit", resourceCulture);
            }
        }
        
        public static string Format_FindHit_0LadUnit {
            get {
                return ResourceManager.GetString("Format_FindHit_0LadUnit", resourceCulture);
            }
        }
        
        public static string Format_FindHit_0StlUnit {
            get {
                return ResourceManager.GetString("Format_FindHit_0StlUnit", resourceCulture);
            }
        }
        
        public static string Format_FindPlace_0Lad_1NetId_2X_3Y {
            get {
                return ResourceManager.GetString("Format_FindPlace_0Lad_1NetId_2X_3Y", resourceCulture);
            }
        }
        
        public static string Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment {
            get {
                return ResourceManager.GetString("Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment", resourceCulture);
            }
        }
        
        public static string Format_FindSuccess_0Number {
            get {
                return ResourceManager.GetString("Format_FindSuccess_0Number", resourceCulture);
            }
        }
        
        public static string Format_FuncCannotUsed_0Name {
            get {
                return ResourceManager.GetString("Format_FuncCannotUsed_0Name", resourceCulture);
            }
        }
        
        public static string Format_HandleCodeNotMatched_0Type_1ExpectedCode_2LoadedCode {
            get {
                return ResourceManager.GetString("Format_HandleCodeNotMatched_0Type_1ExpectedCode_2LoadedCode", resourceCulture);
            }
        }
        
        public static string Format_HasIllegalChar_0Char {
            get {
                return ResourceManager.GetString("Format_HasIllegalChar_0Char", resourceCulture);
            }
        }
        
        public static string Format_InsertColumnHere_0Column {
            get {
                return ResourceManager.GetString("Format_InsertColumnHere_0Column", resourceCulture);
            }
        }
        
        public static string Format_InsertColumnsHere_0Column_1Count {
            get {
                return ResourceManager.GetString("Format_InsertColumnsHere_0Column_1Count", resourceCulture);
            }
        }
        
        public static string Format_InsertNewRowHere {
            get {
                return ResourceManager.GetString("Format_InsertNewRowHere", resourceCulture);
            }
        }
        
        public static string Format_InsertRowHere_0Row {
            get {
                return ResourceManager.GetString("Format_InsertRowHere_0Row", resourceCulture);
            }
        }
        
        public static string Format_InsertRowsHere_0Row_1Count {
            get {
                return ResourceManager.GetString("Format_InsertRowsHere_0Row_1Count", resourceCulture);
            }
        }
        
        public static string Format_InstallingPythonLib_0Lib {
            get {
                return ResourceManager.GetString("Format_InstallingPythonLib_0Lib", resourceCulture);
            }
        }
        
        public static string Format_InstructionNotExist_0Inst {
            get {
                return ResourceManager.GetString("Format_InstructionNotExist_0Inst", resourceCulture);
            }
        }
        
        public static string Format_InteractionPosition_0Modbus_1Id {
            get {
                return ResourceManager.GetString("Format_InteractionPosition_0Modbus_1Id", resourceCulture);
            }
        }
        
        public static string Format_InteractionPosition_0Net_1Y {
            get {
                return ResourceManager.GetString("Format_InteractionPosition_0Net_1Y", resourceCulture);
            }
        }
        
        public static string Format_InteractionPosition_0Net_1Y_2X {
            get {
                return ResourceManager.GetString("Format_InteractionPosition_0Net_1Y_2X", resourceCulture);
            }
        }
        
        public static string Format_InvalidCallName_0Name {
            get {
                return ResourceManager.GetString("Format_InvalidCallName_0Name", resourceCulture);
            }
        }
        
        public static string Format_IsUsed_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_IsUsed_0ChannelIndex", resourceCulture);
            }
        }
        
        public static string Format_JsonError_0msg_1row_2col {
            get {
                return ResourceManager.GetString("Format_JsonError_0msg_1row_2col", resourceCulture);
            }
        }
        
        public static string Format_KeptOldAndCreateNewCopied_0FileName {
            get {
                return ResourceManager.GetString("Format_KeptOldAndCreateNewCopied_0FileName", resourceCulture);
            }
        }
        
        public static string Format_KeyPointK_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointK_0Index", resourceCulture);
            }
        }
        
        public static string Format_KeyPointLineType_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointLineType_0Index", resourceCulture);
            }
        }
        
        public static string Format_KeyPointResolution_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointResolution_0Index", resourceCulture);
            }
        }
        
        public static string Format_KeyPointX_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointX_0Index", resourceCulture);
            }
        }
        
        public static string Format_KeyPointY_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointY_0Index", resourceCulture);
            }
        }
        
        public static string Format_LabelExist_0Label {
            get {
                return ResourceManager.GetString("Format_LabelExist_0Label", resourceCulture);
            }
        }
        
        public static string Format_LabelExist_0Label_1Address {
            get {
                return ResourceManager.GetString("Format_LabelExist_0Label_1Address", resourceCulture);
            }
        }
        
        public static string Format_LocalVarBOOL_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_LocalVarBOOL_0Arg_1Dat", resourceCulture);
            }
        }
        
        public static string Format_LocalVarCannotBitWord_0Arg {
            get {
                return ResourceManager.GetString("Format_LocalVarCannotBitWord_0Arg", resourceCulture);
            }
        }
        
        public static string Format_LocalVarCannotVZ_0Arg_1VZ {
            get {
                return ResourceManager.GetString("Format_LocalVarCannotVZ_0Arg_1VZ", resourceCulture);
            }
        }
        
        public static string Format_LocalVarCannotWordBit_0Arg {
            get {
                return ResourceManager.GetString("Format_LocalVarCannotWordBit_0Arg", resourceCulture);
            }
        }
        
        public static string Format_LocalVarDWORD_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_LocalVarDWORD_0Arg_1Dat", resourceCulture);
            }
        }
        
        public static string Format_LocalVarFLOAT_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_LocalVarFLOAT_0Arg_1Dat", resourceCulture);
            }
        }
        
        public static string Format_LocalVarWORD_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_LocalVarWORD_0Arg_1Dat", resourceCulture);
            }
        }
        
        public static string Format_Location_0Line_1Column {
            get {
                return ResourceManager.GetString("Format_Location_0Line_1Column", resourceCulture);
            }
        }
        
        public static string Format_Location_0N0_1N1 {
            get {
                return ResourceManager.GetString("Format_Location_0N0_1N1", resourceCulture);
            }
        }
        
        public static string Format_Location_0Net_1Line_2Column {
            get {
                return ResourceManager.GetString("Format_Location_0Net_1Line_2Column", resourceCulture);
            }
        }
        
        public static string Format_Location_0Net_1X0_2X1_3Y0_4Y1 {
            get {
                return ResourceManager.GetString("Format_Location_0Net_1X0_2X1_3Y0_4Y1", resourceCulture);
            }
        }
        
        public static string Format_Location_MultiSelected {
            get {
                return ResourceManager.GetString("Format_Location_MultiSelected", resourceCulture);
            }
        }
        
        public static string Format_MarkPage_0PageNumber {
            get {
                return ResourceManager.GetString("Format_MarkPage_0PageNumber", resourceCulture);
            }
        }
        
        public static string Format_Maxinum_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_Maxinum_0ChannelIndex", resourceCulture);
            }
        }
        
        public static string Format_Mininum_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_Mininum_0ChannelIndex", resourceCulture);
            }
        }
        
        public static string Format_MissLeftBrace_0char {
            get {
                return ResourceManager.GetString("Format_MissLeftBrace_0char", resourceCulture);
            }
        }
        
        public static string Format_MissRightBrace_0char {
            get {
                return ResourceManager.GetString("Format_MissRightBrace_0char", resourceCulture);
            }
        }
        
        public static string Format_ModbusItem_0Row {
            get {
                return ResourceManager.GetString("Format_ModbusItem_0Row", resourceCulture);
            }
        }
        
        public static string Format_ModbusItemError_0TableName_1Line {
            get {
                return ResourceManager.GetString("Format_ModbusItemError_0TableName_1Line", resourceCulture);
            }
        }
        
        public static string Format_Mode_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_Mode_0ChannelIndex", resourceCulture);
            }
        }
        
        public static string Format_MultiCoil_0Adr {
            get {
                return ResourceManager.GetString("Format_MultiCoil_0Adr", resourceCulture);
            }
        }
        
        public static string Format_MultiCounter_0Adr {
            get {
                return ResourceManager.GetString("Format_MultiCounter_0Adr", resourceCulture);
            }
        }
        
        public static string Format_MultiTimer_0Adr {
            get {
                return ResourceManager.GetString("Format_MultiTimer_0Adr", resourceCulture);
            }
        }
        
        public static string Format_NameCannotEmpty {
            get {
                return ResourceManager.GetString("Format_NameCannotEmpty", resourceCulture);
            }
        }
        
        public static string Format_Not_Found_DxfImage_0Name {
            get {
                return ResourceManager.GetString("Format_Not_Found_DxfImage_0Name", resourceCulture);
            }
        }
        
        public static string Format_NotExist_0Instruction {
            get {
                return ResourceManager.GetString("Format_NotExist_0Instruction", resourceCulture);
            }
        }
        
        public static string Format_NotUseAttr_0Attr {
            get {
                return ResourceManager.GetString("Format_NotUseAttr_0Attr", resourceCulture);
            }
        }
        
        public static string Format_OffsetV_0Addr {
            get {
                return ResourceManager.GetString("Format_OffsetV_0Addr", resourceCulture);
            }
        }
        
        public static string Format_OffsetZ_0Addr {
            get {
                return ResourceManager.GetString("Format_OffsetZ_0Addr", resourceCulture);
            }
        }
        
        public static string Format_OnlyBitToWord_0Bas {
            get {
                return ResourceManager.GetString("Format_OnlyBitToWord_0Bas", resourceCulture);
            }
        }
        
        public static string Format_OnlyWordToBit_0Bas {
            get {
                return ResourceManager.GetString("Format_OnlyWordToBit_0Bas", resourceCulture);
            }
        }
        
        public static string Format_OutOfRange_0Start_1Count_2Base {
            get {
                return ResourceManager.GetString("Format_OutOfRange_0Start_1Count_2Base", resourceCulture);
            }
        }
        
        public static string Format_PlaneSystem_0Id {
            get {
                return ResourceManager.GetString("Format_PlaneSystem_0Id", resourceCulture);
            }
        }
        
        public static string Format_PlcAppVersionTooHigh_0Version1 {
            get {
                return ResourceManager.GetString("Format_PlcAppVersionTooHigh_0Version1", resourceCulture);
            }
        }
        
        public static string Format_PlcAppVersionTooLow_0Version1 {
            get {
                return ResourceManager.GetString("Format_PlcAppVersionTooLow_0Version1", resourceCulture);
            }
        }
        
        public static string Format_PlcIapVersionTooHigh_0Version {
            get {
                return ResourceManager.GetString("Format_PlcIapVersionTooHigh_0Version", resourceCulture);
            }
        }
        
        public static string Format_PlcIapVersionTooLow_0Version {
            get {
                return ResourceManager.GetString("Format_PlcIapVersionTooLow_0Version", resourceCulture);
            }
        }
        
        public static string Format_PluginWithIndex_0Index {
            get {
                return ResourceManager.GetString("Format_PluginWithIndex_0Index", resourceCulture);
            }
        }
        
        public static string Format_PouObjLocation_0Pou_1NetworkId {
            get {
                return ResourceManager.GetString("Format_PouObjLocation_0Pou_1NetworkId", resourceCulture);
            }
        }
        
        public static string Format_PressKeyExitFullScreen {
            get {
                return ResourceManager.GetString("Format_PressKeyExitFullScreen", resourceCulture);
            }
        }
        
        public static string Format_PrintPage_0PageNumber_1PageCount {
            get {
                return ResourceManager.GetString("Format_PrintPage_0PageNumber_1PageCount", resourceCulture);
            }
        }
        
        public static string Format_PropConnotEmpty_0Prop {
            get {
                return ResourceManager.GetString("Format_PropConnotEmpty_0Prop", resourceCulture);
            }
        }
        
        public static string Format_PulseAccelTime_0Channel {
            get {
                return ResourceManager.GetString("Format_PulseAccelTime_0Channel", resourceCulture);
            }
        }
        
        public static string Format_PulseAccelTime_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseAccelTime_0Phase", resourceCulture);
            }
        }
        
        public static string Format_PulseFinishInterrupt_0Y {
            get {
                return ResourceManager.GetString("Format_PulseFinishInterrupt_0Y", resourceCulture);
            }
        }
        
        public static string Format_PulseFreqEnd_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseFreqEnd_0Phase", resourceCulture);
            }
        }
        
        public static string Format_PulseFreqStart_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseFreqStart_0Phase", resourceCulture);
            }
        }
        
        public static string Format_PulseHighestFreq_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseHighestFreq_0Phase", resourceCulture);
            }
        }
        
        public static string Format_PulseIdNotMatched_0Type_1ExpectedPlsId_2LoadedPlsId {
            get {
                return ResourceManager.GetString("Format_PulseIdNotMatched_0Type_1ExpectedPlsId_2LoadedPlsId", resourceCulture);
            }
        }
        
        public static string Format_PulseNumber_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseNumber_0Phase", resourceCulture);
            }
        }
        
        public static string Format_PutIL_0Lad_1NetId {
            get {
                return ResourceManager.GetString("Format_PutIL_0Lad_1NetId", resourceCulture);
            }
        }
        
        public static string Format_QuestDelete_0Name {
            get {
                return ResourceManager.GetString("Format_QuestDelete_0Name", resourceCulture);
            }
        }
        
        public static string Format_QuestDelete_0Prop_1Name {
            get {
                return ResourceManager.GetString("Format_QuestDelete_0Prop_1Name", resourceCulture);
            }
        }
        
        public static string Format_QuestDeleteValPath_0Address {
            get {
                return ResourceManager.GetString("Format_QuestDeleteValPath_0Address", resourceCulture);
            }
        }
        
        public static string Format_QuestSave_0Name {
            get {
                return ResourceManager.GetString("Format_QuestSave_0Name", resourceCulture);
            }
        }
        
        public static string Format_RegisterBOOL_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_RegisterBOOL_0Adr_1Dat", resourceCulture);
            }
        }
        
        public static string Format_RegisterRangeWhilePlugin_0At_1Range {
            get {
                return ResourceManager.GetString("Format_RegisterRangeWhilePlugin_0At_1Range", resourceCulture);
            }
        }
        
        public static string Format_RegisterWORD_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_RegisterWORD_0Adr_1Dat", resourceCulture);
            }
        }
        
        public static string Format_ReplaceSuccess_0Number {
            get {
                return ResourceManager.GetString("Format_ReplaceSuccess_0Number", resourceCulture);
            }
        }
        
        public static string Format_RisingEdge_0X {
            get {
                return ResourceManager.GetString("Format_RisingEdge_0X", resourceCulture);
            }
        }
        
        public static string Format_SampleNumber_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_SampleNumber_0ChannelIndex", resourceCulture);
            }
        }
        
        public static string Format_CalnoRioII_Unsupported_0Inst {
            get {
                return ResourceManager.GetString("Format_CalnoRioII_Unsupported_0Inst", resourceCulture);
            }
        }
        
        public static string Format_SDOModbusItem_0Row {
            get {
                return ResourceManager.GetString("Format_SDOModbusItem_0Row", resourceCulture);
            }
        }
        
        public static string Format_SDOModbusItemError_0TableName_1Line {
            get {
                return ResourceManager.GetString("Format_SDOModbusItemError_0TableName_1Line", resourceCulture);
            }
        }
        
        public static string Format_SearchHit_0Name_1Hit {
            get {
                return ResourceManager.GetString("Format_SearchHit_0Name_1Hit", resourceCulture);
            }
        }
        
        public static string Format_Show_0Layer {
            get {
                return ResourceManager.GetString("Format_Show_0Layer", resourceCulture);
            }
        }
        
        public static string Format_Show_Description_0Layer {
            get {
                return ResourceManager.GetString("Format_Show_Description_0Layer", resourceCulture);
            }
        }
        
        public static string Format_Show_FullName_0Layer {
            get {
                return ResourceManager.GetString("Format_Show_FullName_0Layer", resourceCulture);
            }
        }
    }
}
