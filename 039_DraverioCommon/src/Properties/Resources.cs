namespace Draverio.Common.Properties {
    public partial class Resources {

        /// <summary>
        /// Each property returns one localized text by passing its key and resourceCulture to
        /// ResourceManager.GetString. The getters cache nothing, so every read is a fresh lookup. A
        /// change of culture affects only later reads, not strings a caller already holds. A WPF
        /// element that reads one of these through x:Static takes the value once when it loads, and
        /// it keeps that text until it is rebuilt.
        /// </summary>
        public static string EPID_ArgumentName {
            get {
                // The key literal must match the resource entry exactly. The lookup is
                // case-sensitive unless IgnoreCase is turned on for the manager. If no culture
                // holds the key, GetString returns null rather than throwing, so a mismatch only
                // shows up where the caller uses the string. Renaming a property leaves its
                // literal untouched, and that literal still decides which text is returned.
                return ResourceManager.GetString("EPID_ArgumentName", resourceCulture);
            }
        }
        
        /// <summary>
        /// When resourceCulture is null, the manager uses the calling thread's CurrentUICulture. In
        /// either case a key missing from a specific culture falls back through the parent cultures
        /// to the neutral resources. A partly translated culture therefore shows mixed languages
        /// rather than blanks.
        /// </summary>
        public static string EPID_ArgumentType {
            get {
                return ResourceManager.GetString("EPID_ArgumentType", resourceCulture);
            }
        }
        
        /// <summary>
        /// ResourceManager lookups may be made from any thread, so these getters need no locking of
        /// their own.
        /// </summary>
        public static string EPID_AutoAssertStability {
            get {
                return ResourceManager.GetString("EPID_AutoAssertStability", resourceCulture);
            }
        }
        
        public static string EPID_BaseSetting {
            get {
                return ResourceManager.GetString("EPID_BaseSetting", resourceCulture);
            }
        }
        
        public static string EPID_CalcRange {
            get {
                return ResourceManager.GetString("EPID_CalcRange", resourceCulture);
            }
        }
        
        /// <summary>
        /// The tooltip has its own key, apart from EPID_CalcRange. Editing one text leaves the
        /// other as it was. A culture may translate one and fall back to the neutral text for the
        /// other.
        /// </summary>
        public static string EPID_CalcRange_ToolTip {
            get {
                return ResourceManager.GetString("EPID_CalcRange_ToolTip", resourceCulture);
            }
        }
        
        public static string EPID_CalcVolume {
            get {
                return ResourceManager.GetString("EPID_CalcVolume", resourceCulture);
            }
        }
        
        public static string EPID_CD {
            get {
                return ResourceManager.GetString("EPID_CD", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _Uncompleted suffix is simply part of the key. The manager sees no link between this
        /// entry and EPID_CD, and each is looked up on its own.
        /// </summary>
        public static string EPID_CD_Uncompleted {
            get {
                return ResourceManager.GetString("EPID_CD_Uncompleted", resourceCulture);
            }
        }
        
        public static string EPID_CI {
            get {
                return ResourceManager.GetString("EPID_CI", resourceCulture);
            }
        }
        
        public static string EPID_ControlMode {
            get {
                return ResourceManager.GetString("EPID_ControlMode", resourceCulture);
            }
        }
        
        public static string EPID_ControlMode_ToolTip {
            get {
                return ResourceManager.GetString("EPID_ControlMode_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned exactly as stored. If the entry holds a header line with
        /// separators, any splitting or joining is the caller's job, because this getter does none.
        /// Every translation must keep whatever separators the caller expects.
        /// </summary>
        public static string EPID_Csv_Header {
            get {
                return ResourceManager.GetString("EPID_Csv_Header", resourceCulture);
            }
        }
        
        /// <summary>
        /// If a caller passes this text to string.Format, each translation must use only the
        /// placeholder indices the caller supplies. An index past the argument list makes
        /// formatting throw FormatException, and only in the cultures that use it.
        /// </summary>
        public static string EPID_Csv_ItemsCount {
            get {
                return ResourceManager.GetString("EPID_Csv_ItemsCount", resourceCulture);
            }
        }
        
        public static string EPID_Derivative {
            get {
                return ResourceManager.GetString("EPID_Derivative", resourceCulture);
            }
        }
        
        public static string EPID_DirectoryPath {
            get {
                return ResourceManager.GetString("EPID_DirectoryPath", resourceCulture);
            }
        }
        
        public static string EPID_DZ {
            get {
                return ResourceManager.GetString("EPID_DZ", resourceCulture);
            }
        }
        
        public static string EPID_Enable {
            get {
                return ResourceManager.GetString("EPID_Enable", resourceCulture);
            }
        }
        
        public static string EPID_EnableSelfAdjust {
            get {
                return ResourceManager.GetString("EPID_EnableSelfAdjust", resourceCulture);
            }
        }
        
        public static string EPID_ErrorCode {
            get {
                return ResourceManager.GetString("EPID_ErrorCode", resourceCulture);
            }
        }
        
        public static string EPID_Finish {
            get {
                return ResourceManager.GetString("EPID_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing digit is part of the key, not an index into EPID_Finish. The two are
        /// separate entries that can be edited and translated independently.
        /// </summary>
        public static string EPID_Finish0 {
            get {
                return ResourceManager.GetString("EPID_Finish0", resourceCulture);
            }
        }
        
        public static string EPID_FuzzyPID {
            get {
                return ResourceManager.GetString("EPID_FuzzyPID", resourceCulture);
            }
        }
        
        public static string EPID_Hint {
            get {
                return ResourceManager.GetString("EPID_Hint", resourceCulture);
            }
        }
        
        public static string EPID_Hint_AdjustStatus {
            get {
                return ResourceManager.GetString("EPID_Hint_AdjustStatus", resourceCulture);
            }
        }
        
        public static string EPID_Hint_Helper {
            get {
                return ResourceManager.GetString("EPID_Hint_Helper", resourceCulture);
            }
        }
        
        public static string EPID_Hint_Minute {
            get {
                return ResourceManager.GetString("EPID_Hint_Minute", resourceCulture);
            }
        }
        
        public static string EPID_Hint_Ms {
            get {
                return ResourceManager.GetString("EPID_Hint_Ms", resourceCulture);
            }
        }
        
        public static string EPID_IncreasePID {
            get {
                return ResourceManager.GetString("EPID_IncreasePID", resourceCulture);
            }
        }
        
        public static string EPID_Initialize {
            get {
                return ResourceManager.GetString("EPID_Initialize", resourceCulture);
            }
        }
        
        public static string EPID_Initialize_Description {
            get {
                return ResourceManager.GetString("EPID_Initialize_Description", resourceCulture);
            }
        }
        
        public static string EPID_Integral {
            get {
                return ResourceManager.GetString("EPID_Integral", resourceCulture);
            }
        }
        
        public static string EPID_Introduction {
            get {
                return ResourceManager.GetString("EPID_Introduction", resourceCulture);
            }
        }
        
        /// <summary>
        /// EPID_Introduction, EPID_Introduction0 and EPID_Introduction1 are three unrelated
        /// lookups. Nothing here puts them in order or joins them, so any sequence in which they
        /// appear is set by the caller.
        /// </summary>
        public static string EPID_Introduction0 {
            get {
                return ResourceManager.GetString("EPID_Introduction0", resourceCulture);
            }
        }
        
        public static string EPID_Introduction1 {
            get {
                return ResourceManager.GetString("EPID_Introduction1", resourceCulture);
            }
        }
        
        public static string EPID_KP {
            get {
                return ResourceManager.GetString("EPID_KP", resourceCulture);
            }
        }
        
        public static string EPID_Loop {
            get {
                return ResourceManager.GetString("EPID_Loop", resourceCulture);
            }
        }
        
        public static string EPID_Loop0 {
            get {
                return ResourceManager.GetString("EPID_Loop0", resourceCulture);
            }
        }
        
        public static string EPID_LoopIndex {
            get {
                return ResourceManager.GetString("EPID_LoopIndex", resourceCulture);
            }
        }
        
        public static string EPID_LoopName {
            get {
                return ResourceManager.GetString("EPID_LoopName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name and the key share this exact spelling. The name can change freely only
        /// if the literal stays as it is, or if the resource entry is renamed in every culture's
        /// file at the same time.
        /// </summary>
        public static string EPID_MaxinumDutyPercentage {
            get {
                return ResourceManager.GetString("EPID_MaxinumDutyPercentage", resourceCulture);
            }
        }
        
        public static string EPID_MeasureValue {
            get {
                return ResourceManager.GetString("EPID_MeasureValue", resourceCulture);
            }
        }
        
        public static string EPID_MemoryAttribute {
            get {
                return ResourceManager.GetString("EPID_MemoryAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 0, 1 and 2 suffixes on the memory attribute keys are plain names. Adding or removing
        /// one entry does not shift the others, and no code here counts them.
        /// </summary>
        public static string EPID_MemoryAttribute0 {
            get {
                return ResourceManager.GetString("EPID_MemoryAttribute0", resourceCulture);
            }
        }
        
        public static string EPID_MemoryAttribute1 {
            get {
                return ResourceManager.GetString("EPID_MemoryAttribute1", resourceCulture);
            }
        }
        
        public static string EPID_MemoryAttribute2 {
            get {
                return ResourceManager.GetString("EPID_MemoryAttribute2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like its maximum counterpart, this key must stay spelled the same in the literal and in
        /// every resource file, or the lookup returns null.
        /// </summary>
        public static string EPID_MininumDutyPercentage {
            get {
                return ResourceManager.GetString("EPID_MininumDutyPercentage", resourceCulture);
            }
        }
        
        public static string EPID_Minute {
            get {
                return ResourceManager.GetString("EPID_Minute", resourceCulture);
            }
        }
        
        public static string EPID_Mode_Custom {
            get {
                return ResourceManager.GetString("EPID_Mode_Custom", resourceCulture);
            }
        }
        
        public static string EPID_Mode_Handle {
            get {
                return ResourceManager.GetString("EPID_Mode_Handle", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is used exactly as written. The literal and the resource entry must carry the
        /// same spelling for the mode text to appear.
        /// </summary>
        public static string EPID_Mode_Suitilize {
            get {
                return ResourceManager.GetString("EPID_Mode_Suitilize", resourceCulture);
            }
        }
        
        public static string EPID_Ms {
            get {
                return ResourceManager.GetString("EPID_Ms", resourceCulture);
            }
        }
        
        public static string EPID_NegativeDirection {
            get {
                return ResourceManager.GetString("EPID_NegativeDirection", resourceCulture);
            }
        }
        
        public static string EPID_NegativeDirection_ToolTip {
            get {
                return ResourceManager.GetString("EPID_NegativeDirection_ToolTip", resourceCulture);
            }
        }
        
        public static string EPID_NextPage {
            get {
                return ResourceManager.GetString("EPID_NextPage", resourceCulture);
            }
        }
        
        public static string EPID_NoAdaption {
            get {
                return ResourceManager.GetString("EPID_NoAdaption", resourceCulture);
            }
        }
        
        public static string EPID_OutputAddress {
            get {
                return ResourceManager.GetString("EPID_OutputAddress", resourceCulture);
            }
        }
        
        public static string EPID_OutputDirection {
            get {
                return ResourceManager.GetString("EPID_OutputDirection", resourceCulture);
            }
        }
        
        public static string EPID_OutputMode {
            get {
                return ResourceManager.GetString("EPID_OutputMode", resourceCulture);
            }
        }
        
        /// <summary>
        /// The D, M and Y output type texts are three separate entries. Changing the set of output
        /// types means adding or removing a property here and a matching entry in each resource
        /// file.
        /// </summary>
        public static string EPID_OutputType_D {
            get {
                return ResourceManager.GetString("EPID_OutputType_D", resourceCulture);
            }
        }
        
        public static string EPID_OutputType_M {
            get {
                return ResourceManager.GetString("EPID_OutputType_M", resourceCulture);
            }
        }
        
        public static string EPID_OutputType_Y {
            get {
                return ResourceManager.GetString("EPID_OutputType_Y", resourceCulture);
            }
        }
        
        public static string EPID_PIDCalcMode {
            get {
                return ResourceManager.GetString("EPID_PIDCalcMode", resourceCulture);
            }
        }
        
        public static string EPID_PIDConfig {
            get {
                return ResourceManager.GetString("EPID_PIDConfig", resourceCulture);
            }
        }
        
        public static string EPID_PIDMode {
            get {
                return ResourceManager.GetString("EPID_PIDMode", resourceCulture);
            }
        }
        
        public static string EPID_PositionPID {
            get {
                return ResourceManager.GetString("EPID_PositionPID", resourceCulture);
            }
        }
        
        public static string EPID_PositiveDirection {
            get {
                return ResourceManager.GetString("EPID_PositiveDirection", resourceCulture);
            }
        }
        
        public static string EPID_PositiveDirection_ToolTip {
            get {
                return ResourceManager.GetString("EPID_PositiveDirection_ToolTip", resourceCulture);
            }
        }
        
        public static string EPID_PreviousPage {
            get {
                return ResourceManager.GetString("EPID_PreviousPage", resourceCulture);
            }
        }
        
        public static string EPID_Proportional {
            get {
                return ResourceManager.GetString("EPID_Proportional", resourceCulture);
            }
        }
        
        public static string EPID_ReadPLC {
            get {
                return ResourceManager.GetString("EPID_ReadPLC", resourceCulture);
            }
        }
        
        public static string EPID_Reserve {
            get {
                return ResourceManager.GetString("EPID_Reserve", resourceCulture);
            }
        }
        
        public static string EPID_SelfAdaption {
            get {
                return ResourceManager.GetString("EPID_SelfAdaption", resourceCulture);
            }
        }
        
        public static string EPID_SelfAdaptionFuzzyPIDStatus {
            get {
                return ResourceManager.GetString("EPID_SelfAdaptionFuzzyPIDStatus", resourceCulture);
            }
        }
        
        public static string EPID_SelfAdjust {
            get {
                return ResourceManager.GetString("EPID_SelfAdjust", resourceCulture);
            }
        }
        
        public static string EPID_SelfAdjust0 {
            get {
                return ResourceManager.GetString("EPID_SelfAdjust0", resourceCulture);
            }
        }
        
        public static string EPID_SelfAdjustArguments {
            get {
                return ResourceManager.GetString("EPID_SelfAdjustArguments", resourceCulture);
            }
        }
        
        public static string EPID_SelfAdjustStatus {
            get {
                return ResourceManager.GetString("EPID_SelfAdjustStatus", resourceCulture);
            }
        }
        
        public static string EPID_SelfAdjustTimeout {
            get {
                return ResourceManager.GetString("EPID_SelfAdjustTimeout", resourceCulture);
            }
        }
        
        public static string EPID_SeNp {
            get {
                return ResourceManager.GetString("EPID_SeNp", resourceCulture);
            }
        }
        
        public static string EPID_SeSt {
            get {
                return ResourceManager.GetString("EPID_SeSt", resourceCulture);
            }
        }
        
        public static string EPID_StabilityAssertMode {
            get {
                return ResourceManager.GetString("EPID_StabilityAssertMode", resourceCulture);
            }
        }
        
        /// <summary>
        /// The status texts are for display only. Code that needs to know the tuning state should
        /// not compare against them, because the returned value changes with the culture. A
        /// comparison that works in one language fails in another.
        /// </summary>
        public static string EPID_Status_Complete {
            get {
                return ResourceManager.GetString("EPID_Status_Complete", resourceCulture);
            }
        }
        
        public static string EPID_Status_Failed {
            get {
                return ResourceManager.GetString("EPID_Status_Failed", resourceCulture);
            }
        }
        
        public static string EPID_Status_Running {
            get {
                return ResourceManager.GetString("EPID_Status_Running", resourceCulture);
            }
        }
        
        public static string EPID_TargetValue {
            get {
                return ResourceManager.GetString("EPID_TargetValue", resourceCulture);
            }
        }
        
        public static string EPID_TD {
            get {
                return ResourceManager.GetString("EPID_TD", resourceCulture);
            }
        }
        
        public static string EPID_TI {
            get {
                return ResourceManager.GetString("EPID_TI", resourceCulture);
            }
        }
        
        public static string EPID_Total {
            get {
                return ResourceManager.GetString("EPID_Total", resourceCulture);
            }
        }
        
        public static string EPID_TS {
            get {
                return ResourceManager.GetString("EPID_TS", resourceCulture);
            }
        }
        
        public static string EPID_UserAssertStability {
            get {
                return ResourceManager.GetString("EPID_UserAssertStability", resourceCulture);
            }
        }
        
        public static string EPID_V0 {
            get {
                return ResourceManager.GetString("EPID_V0", resourceCulture);
            }
        }
        
        public static string EPID_V1 {
            get {
                return ResourceManager.GetString("EPID_V1", resourceCulture);
            }
        }
        
        public static string EPID_WritePLC {
            get {
                return ResourceManager.GetString("EPID_WritePLC", resourceCulture);
            }
        }
        
        /// <summary>
        /// Prefixes such as EPID_, Error_ and ExModUnitDialog_ only group names for readers. The
        /// manager holds one flat set of keys, so Error and each Error_ entry are unrelated, and
        /// one can change without affecting another.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string Error_AIToolsNotInstalled {
            get {
                return ResourceManager.GetString("Error_AIToolsNotInstalled", resourceCulture);
            }
        }
        
        public static string Error_CannotLogicAnd {
            get {
                return ResourceManager.GetString("Error_CannotLogicAnd", resourceCulture);
            }
        }
        
        public static string Error_CannotLogicOr {
            get {
                return ResourceManager.GetString("Error_CannotLogicOr", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter returns message text only and checks no port number. If a translation states
        /// numeric limits, nothing ties those figures to any value in the code, so they must be
        /// kept in step by hand in every culture.
        /// </summary>
        public static string Error_MBUSPortIdOutOfRange {
            get {
                return ResourceManager.GetString("Error_MBUSPortIdOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the serial port message, this is a separate entry. Each of the two messages must be
        /// edited on its own when its wording or stated range changes.
        /// </summary>
        public static string Error_MBUSTCPPortIdOutOfRange {
            get {
                return ResourceManager.GetString("Error_MBUSTCPPortIdOutOfRange", resourceCulture);
            }
        }
        
        public static string Error_NeedInstallPython {
            get {
                return ResourceManager.GetString("Error_NeedInstallPython", resourceCulture);
            }
        }
        
        public static string Error_NoImportTarget {
            get {
                return ResourceManager.GetString("Error_NoImportTarget", resourceCulture);
            }
        }
        
        public static string Error_SomeReliedLibraryInstallFailed {
            get {
                return ResourceManager.GetString("Error_SomeReliedLibraryInstallFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Column heading texts follow the culture active when they are read. A workbook written
        /// under one culture carries headings in that language, and a different culture produces
        /// different heading strings.
        /// </summary>
        public static string ErrorListExcel_Location {
            get {
                return ResourceManager.GetString("ErrorListExcel_Location", resourceCulture);
            }
        }
        
        public static string ErrorListExcel_Message {
            get {
                return ResourceManager.GetString("ErrorListExcel_Message", resourceCulture);
            }
        }
        
        /// <summary>
        /// ETH_ and Ethernet_ are different key prefixes. Entries under one are never found by a
        /// lookup under the other, even where the subjects are close.
        /// </summary>
        public static string ETH_Init_Failed {
            get {
                return ResourceManager.GetString("ETH_Init_Failed", resourceCulture);
            }
        }
        
        public static string ETH_Params_Config_Failed {
            get {
                return ResourceManager.GetString("ETH_Params_Config_Failed", resourceCulture);
            }
        }
        
        public static string ETH_PHY_Config_Error {
            get {
                return ResourceManager.GetString("ETH_PHY_Config_Error", resourceCulture);
            }
        }
        
        public static string ETH_TCP_Server_Failed {
            get {
                return ResourceManager.GetString("ETH_TCP_Server_Failed", resourceCulture);
            }
        }
        
        public static string Ethernet_ClientReceiveTimeout {
            get {
                return ResourceManager.GetString("Ethernet_ClientReceiveTimeout", resourceCulture);
            }
        }
        
        public static string Ethernet_ClientRequestTimeout {
            get {
                return ResourceManager.GetString("Ethernet_ClientRequestTimeout", resourceCulture);
            }
        }
        
        public static string Ethernet_Gateway {
            get {
                return ResourceManager.GetString("Ethernet_Gateway", resourceCulture);
            }
        }
        
        public static string Ethernet_LocalConfig {
            get {
                return ResourceManager.GetString("Ethernet_LocalConfig", resourceCulture);
            }
        }
        
        public static string Ethernet_LocalIP {
            get {
                return ResourceManager.GetString("Ethernet_LocalIP", resourceCulture);
            }
        }
        
        public static string Ethernet_LocalMacAddress {
            get {
                return ResourceManager.GetString("Ethernet_LocalMacAddress", resourceCulture);
            }
        }
        
        public static string Ethernet_LocalPort {
            get {
                return ResourceManager.GetString("Ethernet_LocalPort", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is label text only. No unit, default or allowed range for the frame interval comes
        /// from this property. Any unit shown to the user lives inside the translated text and must
        /// match how the value is entered.
        /// </summary>
        public static string Ethernet_ModbusTcpIp_FrameInterval {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIp_FrameInterval", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is only the label for the Modbus TCP port field. The port value and any range check
        /// do not pass through these properties.
        /// </summary>
        public static string Ethernet_ModbusTcpIp_Port {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIp_Port", resourceCulture);
            }
        }
        
        public static string Ethernet_ModbusTcpIp_Retry {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIp_Retry", resourceCulture);
            }
        }
        
        public static string Ethernet_ModbusTcpIp_Timeout {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIp_Timeout", resourceCulture);
            }
        }
        
        public static string Ethernet_ModbusTcpIpConfig {
            get {
                return ResourceManager.GetString("Ethernet_ModbusTcpIpConfig", resourceCulture);
            }
        }
        
        /// <summary>
        /// The server and client timeout labels are four separate entries. Changing the wording of
        /// one timeout does not update the others.
        /// </summary>
        public static string Ethernet_ServerAutoDisconnectTimeout {
            get {
                return ResourceManager.GetString("Ethernet_ServerAutoDisconnectTimeout", resourceCulture);
            }
        }
        
        public static string Ethernet_ServerRequestTimeout {
            get {
                return ResourceManager.GetString("Ethernet_ServerRequestTimeout", resourceCulture);
            }
        }
        
        public static string Ethernet_SubNetMask {
            get {
                return ResourceManager.GetString("Ethernet_SubNetMask", resourceCulture);
            }
        }
        
        public static string Ethernet_TimeoutConfig {
            get {
                return ResourceManager.GetString("Ethernet_TimeoutConfig", resourceCulture);
            }
        }
        
        public static string EtherNetIP_Config {
            get {
                return ResourceManager.GetString("EtherNetIP_Config", resourceCulture);
            }
        }
        
        public static string EtherNetwork {
            get {
                return ResourceManager.GetString("EtherNetwork", resourceCulture);
            }
        }
        
        public static string ExampleFolder_EmptyToolTip {
            get {
                return ResourceManager.GetString("ExampleFolder_EmptyToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The data type names are localized text. Matching them against fixed type names works
        /// only in cultures that leave them untranslated. Code that needs a type should keep its
        /// own value and use these strings only for display.
        /// </summary>
        public static string Excel_BOOL {
            get {
                return ResourceManager.GetString("Excel_BOOL", resourceCulture);
            }
        }
        
        public static string Excel_DWORD {
            get {
                return ResourceManager.GetString("Excel_DWORD", resourceCulture);
            }
        }
        
        public static string Excel_FLOAT {
            get {
                return ResourceManager.GetString("Excel_FLOAT", resourceCulture);
            }
        }
        
        public static string Excel_STRING {
            get {
                return ResourceManager.GetString("Excel_STRING", resourceCulture);
            }
        }
        
        public static string Excel_UDWORD {
            get {
                return ResourceManager.GetString("Excel_UDWORD", resourceCulture);
            }
        }
        
        public static string Excel_UWORD {
            get {
                return ResourceManager.GetString("Excel_UWORD", resourceCulture);
            }
        }
        
        public static string Excel_WORD {
            get {
                return ResourceManager.GetString("Excel_WORD", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is used exactly as it stands, and nothing here converts or interprets it. The
        /// returned string is whatever the resource file holds for it.
        /// </summary>
        public static string ExModAI_KHotDog {
            get {
                return ResourceManager.GetString("ExModAI_KHotDog", resourceCulture);
            }
        }
        
        public static string ExModAI_PHotDog {
            get {
                return ResourceManager.GetString("ExModAI_PHotDog", resourceCulture);
            }
        }
        
        public static string ExModAI_PT100 {
            get {
                return ResourceManager.GetString("ExModAI_PT100", resourceCulture);
            }
        }
        
        public static string ExModAI_THotDog {
            get {
                return ResourceManager.GetString("ExModAI_THotDog", resourceCulture);
            }
        }
        
        public static string ExModDetectReportDialog_Actual {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Actual", resourceCulture);
            }
        }
        
        public static string ExModDetectReportDialog_Apply {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Apply", resourceCulture);
            }
        }
        
        public static string ExModDetectReportDialog_Cancel {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Cancel", resourceCulture);
            }
        }
        
        public static string ExModDetectReportDialog_Ensure {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Ensure", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the apply question is passed to a message box, only the wording comes from here.
        /// Which button counts as confirmation is decided by the caller, not by the text.
        /// </summary>
        public static string ExModDetectReportDialog_QuestApply {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_QuestApply", resourceCulture);
            }
        }
        
        public static string ExModDetectReportDialog_Setting {
            get {
                return ResourceManager.GetString("ExModDetectReportDialog_Setting", resourceCulture);
            }
        }
        
        public static string ExModule_MOD_VERLOW {
            get {
                return ResourceManager.GetString("ExModule_MOD_VERLOW", resourceCulture);
            }
        }
        
        public static string ExModule_PLC_VERLOW {
            get {
                return ResourceManager.GetString("ExModule_PLC_VERLOW", resourceCulture);
            }
        }
        
        public static string ExModuleCheck_ERROR {
            get {
                return ResourceManager.GetString("ExModuleCheck_ERROR", resourceCulture);
            }
        }
        
        public static string ExModuleCom_ERROR {
            get {
                return ResourceManager.GetString("ExModuleCom_ERROR", resourceCulture);
            }
        }
        
        public static string ExModulePara_ERROR {
            get {
                return ResourceManager.GetString("ExModulePara_ERROR", resourceCulture);
            }
        }
        
        public static string ExModuleReConfig_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("ExModuleReConfig_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_AverageSampleTime {
            get {
                return ResourceManager.GetString("ExModUnitDialog_AverageSampleTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _4TC variant is its own entry, separate from the plain average sample time label.
        /// Choosing between the two is left to the caller, since neither getter takes any input.
        /// </summary>
        public static string ExModUnitDialog_AverageSampleTime_4TC {
            get {
                return ResourceManager.GetString("ExModUnitDialog_AverageSampleTime_4TC", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_BarCode {
            get {
                return ResourceManager.GetString("ExModUnitDialog_BarCode", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_Baudrate {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Baudrate", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_Channel {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Channel", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_DataReg {
            get {
                return ResourceManager.GetString("ExModUnitDialog_DataReg", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_DigitalRange {
            get {
                return ResourceManager.GetString("ExModUnitDialog_DigitalRange", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_FilterMode {
            get {
                return ResourceManager.GetString("ExModUnitDialog_FilterMode", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_FilterTime {
            get {
                return ResourceManager.GetString("ExModUnitDialog_FilterTime", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_Input {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Input", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_IsUsed {
            get {
                return ResourceManager.GetString("ExModUnitDialog_IsUsed", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_Mode {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Mode", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_ModeReg {
            get {
                return ResourceManager.GetString("ExModUnitDialog_ModeReg", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_ModuleType {
            get {
                return ResourceManager.GetString("ExModUnitDialog_ModuleType", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_NodeId {
            get {
                return ResourceManager.GetString("ExModUnitDialog_NodeId", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_Output {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Output", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_RetryTime {
            get {
                return ResourceManager.GetString("ExModUnitDialog_RetryTime", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_Timeout {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Timeout", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_UsedRegister {
            get {
                return ResourceManager.GetString("ExModUnitDialog_UsedRegister", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_Version {
            get {
                return ResourceManager.GetString("ExModUnitDialog_Version", resourceCulture);
            }
        }
        
        public static string ExModUnitDialog_XChannel {
            get {
                return ResourceManager.GetString("ExModUnitDialog_XChannel", resourceCulture);
            }
        }
        
        /// <summary>
        /// Filter mode texts appear under several prefixes: ExModUnitFilterMode_, FilterMode_ and
        /// ExUnit_. Each has its own key, so rewording one leaves the similar ones unchanged.
        /// </summary>
        public static string ExModUnitFilterMode_Independence {
            get {
                return ResourceManager.GetString("ExModUnitFilterMode_Independence", resourceCulture);
            }
        }

        public static string ExModUnitFilterMode_Unity {
            get {
                return ResourceManager.GetString("ExModUnitFilterMode_Unity", resourceCulture);
            }
        }
        
        public static string ExModUnitView_Backward {
            get {
                return ResourceManager.GetString("ExModUnitView_Backward", resourceCulture);
            }
        }
        
        public static string ExModUnitView_Forward {
            get {
                return ResourceManager.GetString("ExModUnitView_Forward", resourceCulture);
            }
        }
        
        public static string ExModUnitView_Insert {
            get {
                return ResourceManager.GetString("ExModUnitView_Insert", resourceCulture);
            }
        }
        
        public static string ExModUnitView_Remove {
            get {
                return ResourceManager.GetString("ExModUnitView_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        /// This text is display only. A caller that needs to know whether any expansion was found
        /// should not test the returned string, which differs per culture.
        /// </summary>
        public static string ExpansionDetect_None {
            get {
                return ResourceManager.GetString("ExpansionDetect_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// The expansion and plugin number labels are separate entries. Neither carries a count,
        /// and any number shown beside them is supplied by the caller.
        /// </summary>
        public static string ExpansionDetectReport_ExpansionNumber {
            get {
                return ResourceManager.GetString("ExpansionDetectReport_ExpansionNumber", resourceCulture);
            }
        }
        
        public static string ExpansionDetectReport_PluginNumber {
            get {
                return ResourceManager.GetString("ExpansionDetectReport_PluginNumber", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string Export_Chart {
            get {
                return ResourceManager.GetString("Export_Chart", resourceCulture);
            }
        }
        
        public static string Export_ElemList {
            get {
                return ResourceManager.GetString("Export_ElemList", resourceCulture);
            }
        }
        
        public static string Export_Extra {
            get {
                return ResourceManager.GetString("Export_Extra", resourceCulture);
            }
        }
        
        public static string Export_FuncBlock {
            get {
                return ResourceManager.GetString("Export_FuncBlock", resourceCulture);
            }
        }
        
        public static string Export_InitList {
            get {
                return ResourceManager.GetString("Export_InitList", resourceCulture);
            }
        }
        
        public static string Export_Interaction {
            get {
                return ResourceManager.GetString("Export_Interaction", resourceCulture);
            }
        }
        
        public static string Export_MoniList {
            get {
                return ResourceManager.GetString("Export_MoniList", resourceCulture);
            }
        }
        
        public static string Export_Path {
            get {
                return ResourceManager.GetString("Export_Path", resourceCulture);
            }
        }
        
        public static string Export_Program {
            get {
                return ResourceManager.GetString("Export_Program", resourceCulture);
            }
        }
        
        /// <summary>
        /// The reset and select-all texts are only labels. What is reset or selected is not defined
        /// by these properties.
        /// </summary>
        public static string Export_Reset {
            get {
                return ResourceManager.GetString("Export_Reset", resourceCulture);
            }
        }
        
        public static string Export_SelectAll {
            get {
                return ResourceManager.GetString("Export_SelectAll", resourceCulture);
            }
        }
        
        public static string Export_Type {
            get {
                return ResourceManager.GetString("Export_Type", resourceCulture);
            }
        }
        
        public static string ExtensionModule {
            get {
                return ResourceManager.GetString("ExtensionModule", resourceCulture);
            }
        }
        
        public static string ExtensionPlugin {
            get {
                return ResourceManager.GetString("ExtensionPlugin", resourceCulture);
            }
        }
        
        public static string ExUnit {
            get {
                return ResourceManager.GetString("ExUnit", resourceCulture);
            }
        }
        
        public static string ExUnit_FilterMode {
            get {
                return ResourceManager.GetString("ExUnit_FilterMode", resourceCulture);
            }
        }
        
        public static string ExUnit_FilterTime {
            get {
                return ResourceManager.GetString("ExUnit_FilterTime", resourceCulture);
            }
        }
        
        public static string ExUnit_ModuleType {
            get {
                return ResourceManager.GetString("ExUnit_ModuleType", resourceCulture);
            }
        }
        
        public static string Fbd {
            get {
                return ResourceManager.GetString("Fbd", resourceCulture);
            }
        }
        
        public static string FilePopup_Title_RecentFile {
            get {
                return ResourceManager.GetString("FilePopup_Title_RecentFile", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        /// <summary>
        /// FilterMode_Other, FilterMode_Unable and FilterMode_Unify share a prefix but are
        /// independent lookups. Their order in any list is set by the caller.
        /// </summary>
        public static string FilterMode_Other {
            get {
                return ResourceManager.GetString("FilterMode_Other", resourceCulture);
            }
        }
        
        public static string FilterMode_Unable {
            get {
                return ResourceManager.GetString("FilterMode_Unable", resourceCulture);
            }
        }
        
        public static string FilterMode_Unify {
            get {
                return ResourceManager.GetString("FilterMode_Unify", resourceCulture);
            }
        }
        
        public static string FindRange_All {
            get {
                return ResourceManager.GetString("FindRange_All", resourceCulture);
            }
        }
        
        public static string FindRange_Current {
            get {
                return ResourceManager.GetString("FindRange_Current", resourceCulture);
            }
        }
        
        public static string FindRange_Selection {
            get {
                return ResourceManager.GetString("FindRange_Selection", resourceCulture);
            }
        }
        
        /// <summary>
        /// The search scope and find texts are display labels. The scope a search uses should not
        /// be worked out from these strings, because they change with the culture.
        /// </summary>
        public static string FindWindow_Find {
            get {
                return ResourceManager.GetString("FindWindow_Find", resourceCulture);
            }
        }
        
        public static string FinishedNetworkDetected {
            get {
                return ResourceManager.GetString("FinishedNetworkDetected", resourceCulture);
            }
        }
        
        public static string FolderDialog_Assert {
            get {
                return ResourceManager.GetString("FolderDialog_Assert", resourceCulture);
            }
        }
        
        public static string FolderDialog_FolderName {
            get {
                return ResourceManager.GetString("FolderDialog_FolderName", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns the prompt text only. No password value passes through these properties,
        /// and nothing here stores or checks one.
        /// </summary>
        public static string FolderDialog_Password {
            get {
                return ResourceManager.GetString("FolderDialog_Password", resourceCulture);
            }
        }
        
        public static string FolderDialog_PasswordAssert {
            get {
                return ResourceManager.GetString("FolderDialog_PasswordAssert", resourceCulture);
            }
        }
        
        /// <summary>
        /// The mismatch message key keeps this exact spelling. Rewording the property name without
        /// also changing the literal and every resource entry leaves the old key in use.
        /// </summary>
        public static string FolderDialog_PasswordDismatchMessage {
            get {
                return ResourceManager.GetString("FolderDialog_PasswordDismatchMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The retry prompt is separate from the mismatch message. A dialog that shows both reads
        /// two keys, and each can fall back to the neutral culture independently.
        /// </summary>
        public static string FolderDialog_PasswordRetry {
            get {
                return ResourceManager.GetString("FolderDialog_PasswordRetry", resourceCulture);
            }
        }
    }
}
