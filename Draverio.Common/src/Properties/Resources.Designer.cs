namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    public partial class Resources {
        
        public static string CommDebugger_Package_ICMP_ID {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ICMP_ID", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_ICMP_SeqNum {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ICMP_SeqNum", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_ICMP_Type {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ICMP_Type", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_ID {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ID", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_IHL {
            get {
                return ResourceManager.GetString("CommDebugger_Package_IHL", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_IP_DPA {
            get {
                return ResourceManager.GetString("CommDebugger_Package_IP_DPA", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_IP_SPA {
            get {
                return ResourceManager.GetString("CommDebugger_Package_IP_SPA", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_ModbusTCP_Length {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ModbusTCP_Length", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_ModbusTCP_PID {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ModbusTCP_PID", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_ModbusTCP_TID {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ModbusTCP_TID", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_ModbusTCP_UID {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ModbusTCP_UID", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_Opcode {
            get {
                return ResourceManager.GetString("CommDebugger_Package_Opcode", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_PLEN {
            get {
                return ResourceManager.GetString("CommDebugger_Package_PLEN", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_Protocol {
            get {
                return ResourceManager.GetString("CommDebugger_Package_Protocol", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_RegisterValue {
            get {
                return ResourceManager.GetString("CommDebugger_Package_RegisterValue", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_SHA {
            get {
                return ResourceManager.GetString("CommDebugger_Package_SHA", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_SMAC {
            get {
                return ResourceManager.GetString("CommDebugger_Package_SMAC", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_StationAddress {
            get {
                return ResourceManager.GetString("CommDebugger_Package_StationAddress", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_THA {
            get {
                return ResourceManager.GetString("CommDebugger_Package_THA", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_ToS {
            get {
                return ResourceManager.GetString("CommDebugger_Package_ToS", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TotLen {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TotLen", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_ACK {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_ACK", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_ACKNum {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_ACKNum", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_Checksum {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_Checksum", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_CWR {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_CWR", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_DstPort {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_DstPort", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_ECE {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_ECE", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_FIN {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_FIN", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_Flags {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_Flags", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_HdrLen {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_HdrLen", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_PSH {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_PSH", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_RST {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_RST", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_SeqNum {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_SeqNum", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_SrcPort {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_SrcPort", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_SYN {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_SYN", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_URG {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_URG", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_URGPtr {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_URGPtr", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TPC_WndSize {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TPC_WndSize", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_TTL {
            get {
                return ResourceManager.GetString("CommDebugger_Package_TTL", resourceCulture);
            }
        }
        
        public static string CommDebugger_Package_Ver {
            get {
                return ResourceManager.GetString("CommDebugger_Package_Ver", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageData {
            get {
                return ResourceManager.GetString("CommDebugger_PackageData", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageLength {
            get {
                return ResourceManager.GetString("CommDebugger_PackageLength", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageStat {
            get {
                return ResourceManager.GetString("CommDebugger_PackageStat", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageStatus_Aborted {
            get {
                return ResourceManager.GetString("CommDebugger_PackageStatus_Aborted", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageStatus_Ready {
            get {
                return ResourceManager.GetString("CommDebugger_PackageStatus_Ready", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageStatus_ReceivedOk {
            get {
                return ResourceManager.GetString("CommDebugger_PackageStatus_ReceivedOk", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageStatus_Receiving {
            get {
                return ResourceManager.GetString("CommDebugger_PackageStatus_Receiving", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageStatus_Sending {
            get {
                return ResourceManager.GetString("CommDebugger_PackageStatus_Sending", resourceCulture);
            }
        }
        
        public static string CommDebugger_PackageStatus_SendOk {
            get {
                return ResourceManager.GetString("CommDebugger_PackageStatus_SendOk", resourceCulture);
            }
        }
        
        public static string CommDebugger_Protocol_FreePort {
            get {
                return ResourceManager.GetString("CommDebugger_Protocol_FreePort", resourceCulture);
            }
        }
        
        public static string CommDebugger_Protocol_Modbus {
            get {
                return ResourceManager.GetString("CommDebugger_Protocol_Modbus", resourceCulture);
            }
        }
        
        public static string CommDebugger_Protocol_ModbusMaste {
            get {
                return ResourceManager.GetString("CommDebugger_Protocol_ModbusMaste", resourceCulture);
            }
        }
        
        public static string CommDebugger_Protocol_ModbusSlave {
            get {
                return ResourceManager.GetString("CommDebugger_Protocol_ModbusSlave", resourceCulture);
            }
        }
        
        public static string CommDebugger_Protocol_None {
            get {
                return ResourceManager.GetString("CommDebugger_Protocol_None", resourceCulture);
            }
        }
        
        public static string CommDebugger_Protocol_MitarixFGs {
            get {
                return ResourceManager.GetString("CommDebugger_Protocol_MitarixFGs", resourceCulture);
            }
        }
        
        public static string CommDebugger_ProtocolFilter {
            get {
                return ResourceManager.GetString("CommDebugger_ProtocolFilter", resourceCulture);
            }
        }
        
        public static string CommDebugger_ProtocolType {
            get {
                return ResourceManager.GetString("CommDebugger_ProtocolType", resourceCulture);
            }
        }
        
        public static string CommDebugger_Quantity {
            get {
                return ResourceManager.GetString("CommDebugger_Quantity", resourceCulture);
            }
        }
        
        public static string CommDebugger_ReceiveLength {
            get {
                return ResourceManager.GetString("CommDebugger_ReceiveLength", resourceCulture);
            }
        }
        
        public static string CommDebugger_ReceivePackage {
            get {
                return ResourceManager.GetString("CommDebugger_ReceivePackage", resourceCulture);
            }
        }
        
        public static string CommDebugger_ReceivingInterval {
            get {
                return ResourceManager.GetString("CommDebugger_ReceivingInterval", resourceCulture);
            }
        }
        
        public static string CommDebugger_RegisterCount {
            get {
                return ResourceManager.GetString("CommDebugger_RegisterCount", resourceCulture);
            }
        }
        
        public static string CommDebugger_ResetNetPort {
            get {
                return ResourceManager.GetString("CommDebugger_ResetNetPort", resourceCulture);
            }
        }
        
        public static string CommDebugger_SendLength {
            get {
                return ResourceManager.GetString("CommDebugger_SendLength", resourceCulture);
            }
        }
        
        public static string CommDebugger_SendPackage {
            get {
                return ResourceManager.GetString("CommDebugger_SendPackage", resourceCulture);
            }
        }
        
        public static string CommDebugger_SerialDataParsing_CRC {
            get {
                return ResourceManager.GetString("CommDebugger_SerialDataParsing_CRC", resourceCulture);
            }
        }
        
        public static string CommDebugger_SerialPort {
            get {
                return ResourceManager.GetString("CommDebugger_SerialPort", resourceCulture);
            }
        }
        
        public static string CommDebugger_Settings_Panel {
            get {
                return ResourceManager.GetString("CommDebugger_Settings_Panel", resourceCulture);
            }
        }
        
        public static string CommDebugger_SocketNumber {
            get {
                return ResourceManager.GetString("CommDebugger_SocketNumber", resourceCulture);
            }
        }
        
        public static string CommDebugger_Start {
            get {
                return ResourceManager.GetString("CommDebugger_Start", resourceCulture);
            }
        }
        
        public static string CommDebugger_StartAddress {
            get {
                return ResourceManager.GetString("CommDebugger_StartAddress", resourceCulture);
            }
        }
        
        public static string CommDebugger_StartAddress_Register {
            get {
                return ResourceManager.GetString("CommDebugger_StartAddress_Register", resourceCulture);
            }
        }
        
        public static string CommDebugger_Station {
            get {
                return ResourceManager.GetString("CommDebugger_Station", resourceCulture);
            }
        }
        
        public static string CommDebugger_Statistics_Panel {
            get {
                return ResourceManager.GetString("CommDebugger_Statistics_Panel", resourceCulture);
            }
        }
        
        public static string CommDebugger_Stop {
            get {
                return ResourceManager.GetString("CommDebugger_Stop", resourceCulture);
            }
        }
        
        public static string CommDebugger_TCP_Handshake_Package {
            get {
                return ResourceManager.GetString("CommDebugger_TCP_Handshake_Package", resourceCulture);
            }
        }
        
        public static string CommDebugger_TCP_Package {
            get {
                return ResourceManager.GetString("CommDebugger_TCP_Package", resourceCulture);
            }
        }
        
        public static string CommDebugger_TCP_Retransmission_Package {
            get {
                return ResourceManager.GetString("CommDebugger_TCP_Retransmission_Package", resourceCulture);
            }
        }
        
        public static string CommDebugger_TCP_Termination_Package {
            get {
                return ResourceManager.GetString("CommDebugger_TCP_Termination_Package", resourceCulture);
            }
        }
        
        public static string CommDebugger_TotalLength {
            get {
                return ResourceManager.GetString("CommDebugger_TotalLength", resourceCulture);
            }
        }
        
        public static string CommDebugger_TransactionID {
            get {
                return ResourceManager.GetString("CommDebugger_TransactionID", resourceCulture);
            }
        }
        
        public static string CommDebugger_TriggerMode {
            get {
                return ResourceManager.GetString("CommDebugger_TriggerMode", resourceCulture);
            }
        }
        
        public static string CommDebugger_TriggerMode_Normal {
            get {
                return ResourceManager.GetString("CommDebugger_TriggerMode_Normal", resourceCulture);
            }
        }
        
        public static string CommDebugger_TriggerMode_Single {
            get {
                return ResourceManager.GetString("CommDebugger_TriggerMode_Single", resourceCulture);
            }
        }
        
        public static string CommDebugger_TxRxInterval {
            get {
                return ResourceManager.GetString("CommDebugger_TxRxInterval", resourceCulture);
            }
        }
        
        public static string CommDebugger_UDP_Package {
            get {
                return ResourceManager.GetString("CommDebugger_UDP_Package", resourceCulture);
            }
        }
        
        public static string CommDebuggerNetPortPackage_ICMP_Data {
            get {
                return ResourceManager.GetString("CommDebuggerNetPortPackage_ICMP_Data", resourceCulture);
            }
        }
        
        public static string CommRunner_Free {
            get {
                return ResourceManager.GetString("CommRunner_Free", resourceCulture);
            }
        }
        
        public static string CommRunner_ReadEx {
            get {
                return ResourceManager.GetString("CommRunner_ReadEx", resourceCulture);
            }
        }
        
        public static string CommRunner_WriteEx {
            get {
                return ResourceManager.GetString("CommRunner_WriteEx", resourceCulture);
            }
        }
        
        public static string CommSettingView_AutoDetect {
            get {
                return ResourceManager.GetString("CommSettingView_AutoDetect", resourceCulture);
            }
        }
        
        public static string CommSettingView_CatchNetDevices {
            get {
                return ResourceManager.GetString("CommSettingView_CatchNetDevices", resourceCulture);
            }
        }
        
        public static string CommSettingView_CommParams {
            get {
                return ResourceManager.GetString("CommSettingView_CommParams", resourceCulture);
            }
        }
        
        public static string CommSettingView_ConnectMode {
            get {
                return ResourceManager.GetString("CommSettingView_ConnectMode", resourceCulture);
            }
        }
        
        public static string CommSettingView_Handle {
            get {
                return ResourceManager.GetString("CommSettingView_Handle", resourceCulture);
            }
        }
        
        public static string CommSettingView_Network {
            get {
                return ResourceManager.GetString("CommSettingView_Network", resourceCulture);
            }
        }
        
        public static string CommSettingView_SerialPort {
            get {
                return ResourceManager.GetString("CommSettingView_SerialPort", resourceCulture);
            }
        }
        
        public static string CommSettingView_Usb {
            get {
                return ResourceManager.GetString("CommSettingView_Usb", resourceCulture);
            }
        }
        
        public static string CommunicationDetection {
            get {
                return ResourceManager.GetString("CommunicationDetection", resourceCulture);
            }
        }
        
        public static string CommunicationTest {
            get {
                return ResourceManager.GetString("CommunicationTest", resourceCulture);
            }
        }
        
        public static string CompanyStyle_CoDeSys {
            get {
                return ResourceManager.GetString("CompanyStyle_CoDeSys", resourceCulture);
            }
        }
        
        public static string CompanyStyle_MITSUBISHI {
            get {
                return ResourceManager.GetString("CompanyStyle_MITSUBISHI", resourceCulture);
            }
        }
        
        public static string CompanyStyle_Norrotor {
            get {
                return ResourceManager.GetString("CompanyStyle_Norrotor", resourceCulture);
            }
        }
        
        public static string CompanyStyle_Siemens {
            get {
                return ResourceManager.GetString("CompanyStyle_Siemens", resourceCulture);
            }
        }
        
        public static string CompareTargetAll {
            get {
                return ResourceManager.GetString("CompareTargetAll", resourceCulture);
            }
        }
        
        public static string CompareWindow_Message {
            get {
                return ResourceManager.GetString("CompareWindow_Message", resourceCulture);
            }
        }
        
        public static string CompilerCheck_DirectoryIsMissing {
            get {
                return ResourceManager.GetString("CompilerCheck_DirectoryIsMissing", resourceCulture);
            }
        }
        
        public static string CompilerCheck_IntegrityCheckFailed {
            get {
                return ResourceManager.GetString("CompilerCheck_IntegrityCheckFailed", resourceCulture);
            }
        }
        
        public static string CompilerCheck_UnableToAccessTheCompilerDirectory {
            get {
                return ResourceManager.GetString("CompilerCheck_UnableToAccessTheCompilerDirectory", resourceCulture);
            }
        }
        
        public static string Config_Buffer_Error {
            get {
                return ResourceManager.GetString("Config_Buffer_Error", resourceCulture);
            }
        }
        
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        public static string ContactPlane {
            get {
                return ResourceManager.GetString("ContactPlane", resourceCulture);
            }
        }
        
        public static string ContinueInputComment {
            get {
                return ResourceManager.GetString("ContinueInputComment", resourceCulture);
            }
        }
        
        public static string ContinueInputUnit {
            get {
                return ResourceManager.GetString("ContinueInputUnit", resourceCulture);
            }
        }
        
        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        public static string CounterDword {
            get {
                return ResourceManager.GetString("CounterDword", resourceCulture);
            }
        }
        
        public static string CounterHigh {
            get {
                return ResourceManager.GetString("CounterHigh", resourceCulture);
            }
        }
        
        public static string CounterMode_BothEdge {
            get {
                return ResourceManager.GetString("CounterMode_BothEdge", resourceCulture);
            }
        }
        
        public static string CounterMode_FallingEdge {
            get {
                return ResourceManager.GetString("CounterMode_FallingEdge", resourceCulture);
            }
        }
        
        public static string CounterMode_RisingEdge {
            get {
                return ResourceManager.GetString("CounterMode_RisingEdge", resourceCulture);
            }
        }
        
        public static string CounterWord {
            get {
                return ResourceManager.GetString("CounterWord", resourceCulture);
            }
        }
        
        public static string CsLibraryManagerView_LibraryName {
            get {
                return ResourceManager.GetString("CsLibraryManagerView_LibraryName", resourceCulture);
            }
        }
        
        public static string CsLibraryManagerView_LibraryNamespace {
            get {
                return ResourceManager.GetString("CsLibraryManagerView_LibraryNamespace", resourceCulture);
            }
        }
        
        public static string CsLibraryManagerView_LibraryVersion {
            get {
                return ResourceManager.GetString("CsLibraryManagerView_LibraryVersion", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Close {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Close", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Company {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Company", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_EditLocation {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_EditLocation", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Find {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Find", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Information {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Information", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Install {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Install", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_InstalledLibraries {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_InstalledLibraries", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_LibraryConfiguration {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_LibraryConfiguration", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Location {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Location", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Output {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Output", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Relation {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Relation", resourceCulture);
            }
        }
        
        public static string CsLibraryResourcesDialog_Uninstall {
            get {
                return ResourceManager.GetString("CsLibraryResourcesDialog_Uninstall", resourceCulture);
            }
        }
        
        public static string CsMonitorTable_Address {
            get {
                return ResourceManager.GetString("CsMonitorTable_Address", resourceCulture);
            }
        }
        
        public static string CsMonitorTable_Comment {
            get {
                return ResourceManager.GetString("CsMonitorTable_Comment", resourceCulture);
            }
        }
        
        public static string CsMonitorTable_DataType {
            get {
                return ResourceManager.GetString("CsMonitorTable_DataType", resourceCulture);
            }
        }
        
        public static string CsMonitorTable_Expression {
            get {
                return ResourceManager.GetString("CsMonitorTable_Expression", resourceCulture);
            }
        }
        
        public static string CsMonitorTable_PrepareValue {
            get {
                return ResourceManager.GetString("CsMonitorTable_PrepareValue", resourceCulture);
            }
        }
        
        public static string CsMonitorTable_ShowValue {
            get {
                return ResourceManager.GetString("CsMonitorTable_ShowValue", resourceCulture);
            }
        }
        
        public static string CsvFile {
            get {
                return ResourceManager.GetString("CsvFile", resourceCulture);
            }
        }
        
        public static string CurveShape {
            get {
                return ResourceManager.GetString("CurveShape", resourceCulture);
            }
        }
        
        public static string CurveShape_Polygen2 {
            get {
                return ResourceManager.GetString("CurveShape_Polygen2", resourceCulture);
            }
        }
        
        public static string CurveShape_Polygen3 {
            get {
                return ResourceManager.GetString("CurveShape_Polygen3", resourceCulture);
            }
        }
        
        public static string CurveShape_Sin {
            get {
                return ResourceManager.GetString("CurveShape_Sin", resourceCulture);
            }
        }
        
        public static string Debugger {
            get {
                return ResourceManager.GetString("Debugger", resourceCulture);
            }
        }
        
        public static string DeclearVariable_Address {
            get {
                return ResourceManager.GetString("DeclearVariable_Address", resourceCulture);
            }
        }
        
        public static string DeclearVariable_Class {
            get {
                return ResourceManager.GetString("DeclearVariable_Class", resourceCulture);
            }
        }
        
        public static string DeclearVariable_Comment {
            get {
                return ResourceManager.GetString("DeclearVariable_Comment", resourceCulture);
            }
        }
        
        public static string DeclearVariable_Constant {
            get {
                return ResourceManager.GetString("DeclearVariable_Constant", resourceCulture);
            }
        }
        
        public static string DeclearVariable_InitialValue {
            get {
                return ResourceManager.GetString("DeclearVariable_InitialValue", resourceCulture);
            }
        }
        
        public static string DeclearVariable_MenuItem_ArrayWizard {
            get {
                return ResourceManager.GetString("DeclearVariable_MenuItem_ArrayWizard", resourceCulture);
            }
        }
        
        public static string DeclearVariable_MenuItem_InputHelper {
            get {
                return ResourceManager.GetString("DeclearVariable_MenuItem_InputHelper", resourceCulture);
            }
        }
        
        public static string DeclearVariable_Name {
            get {
                return ResourceManager.GetString("DeclearVariable_Name", resourceCulture);
            }
        }
        
        public static string DeclearVariable_Retain {
            get {
                return ResourceManager.GetString("DeclearVariable_Retain", resourceCulture);
            }
        }
        
        public static string DeclearVariable_SymbolList {
            get {
                return ResourceManager.GetString("DeclearVariable_SymbolList", resourceCulture);
            }
        }
        
        public static string DeclearVariable_Type {
            get {
                return ResourceManager.GetString("DeclearVariable_Type", resourceCulture);
            }
        }
        
        public static string DefaultTable {
            get {
                return ResourceManager.GetString("DefaultTable", resourceCulture);
            }
        }
        
        public static string DetectNetwork_Abort {
            get {
                return ResourceManager.GetString("DetectNetwork_Abort", resourceCulture);
            }
        }
        
        public static string DetectNetwork_ApplyIP {
            get {
                return ResourceManager.GetString("DetectNetwork_ApplyIP", resourceCulture);
            }
        }
        
        public static string DetectNetwork_AppVersion {
            get {
                return ResourceManager.GetString("DetectNetwork_AppVersion", resourceCulture);
            }
        }
        
        public static string DetectNetwork_DetectedDevices {
            get {
                return ResourceManager.GetString("DetectNetwork_DetectedDevices", resourceCulture);
            }
        }
        
        public static string DetectNetwork_DeviceName {
            get {
                return ResourceManager.GetString("DetectNetwork_DeviceName", resourceCulture);
            }
        }
        
        public static string DetectNetwork_FailedToApplyIP {
            get {
                return ResourceManager.GetString("DetectNetwork_FailedToApplyIP", resourceCulture);
            }
        }
        
        public static string DetectNetwork_Gateway {
            get {
                return ResourceManager.GetString("DetectNetwork_Gateway", resourceCulture);
            }
        }
        
        public static string DetectNetwork_IapVersion {
            get {
                return ResourceManager.GetString("DetectNetwork_IapVersion", resourceCulture);
            }
        }
        
        public static string DetectNetwork_IP {
            get {
                return ResourceManager.GetString("DetectNetwork_IP", resourceCulture);
            }
        }
        
        public static string DetectNetwork_MacAddress {
            get {
                return ResourceManager.GetString("DetectNetwork_MacAddress", resourceCulture);
            }
        }

        public static string DetectNetwork_Pause {
            get {
                return ResourceManager.GetString("DetectNetwork_Pause", resourceCulture);
            }
        }
        
        public static string DetectNetwork_RangeIP {
            get {
                return ResourceManager.GetString("DetectNetwork_RangeIP", resourceCulture);
            }
        }
        
        public static string DetectNetwork_Refresh {
            get {
                return ResourceManager.GetString("DetectNetwork_Refresh", resourceCulture);
            }
        }
        
        public static string DetectNetwork_SelectNetworkSegment {
            get {
                return ResourceManager.GetString("DetectNetwork_SelectNetworkSegment", resourceCulture);
            }
        }
        
        public static string DetectNetwork_Start {
            get {
                return ResourceManager.GetString("DetectNetwork_Start", resourceCulture);
            }
        }
        
        public static string DetectNetwork_StartIP {
            get {
                return ResourceManager.GetString("DetectNetwork_StartIP", resourceCulture);
            }
        }
        
        public static string DetectNetwork_SubMask {
            get {
                return ResourceManager.GetString("DetectNetwork_SubMask", resourceCulture);
            }
        }
        
        public static string DetectNetwork_SuccessfullyAppiledIP {
            get {
                return ResourceManager.GetString("DetectNetwork_SuccessfullyAppiledIP", resourceCulture);
            }
        }
        
        public static string DeviceChangeEnsureDialog_Message0 {
            get {
                return ResourceManager.GetString("DeviceChangeEnsureDialog_Message0", resourceCulture);
            }
        }
        
        public static string DeviceChangeEnsureDialog_Message1 {
            get {
                return ResourceManager.GetString("DeviceChangeEnsureDialog_Message1", resourceCulture);
            }
        }
        
        public static string DeviceChangeEnsureDialog_NewDevice {
            get {
                return ResourceManager.GetString("DeviceChangeEnsureDialog_NewDevice", resourceCulture);
            }
        }
        
        public static string DeviceChangeEnsureDialog_OldDevice {
            get {
                return ResourceManager.GetString("DeviceChangeEnsureDialog_OldDevice", resourceCulture);
            }
        }
        
        public static string DeviceSeries_AIO {
            get {
                return ResourceManager.GetString("DeviceSeries_AIO", resourceCulture);
            }
        }
        
        public static string DeviceSeries_AIO_GT {
            get {
                return ResourceManager.GetString("DeviceSeries_AIO_GT", resourceCulture);
            }
        }
    }
}
