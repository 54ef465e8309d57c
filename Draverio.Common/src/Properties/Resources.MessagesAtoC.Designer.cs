namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MenuBarSelecting_Modern_Desc {
            get {
                return ResourceManager.GetString("MenuBarSelecting_Modern_Desc", resourceCulture);
            }
        }
        
        public static string MenuBarSelecting_Please {
            get {
                return ResourceManager.GetString("MenuBarSelecting_Please", resourceCulture);
            }
        }
        
        public static string MenuBarSelecting_Title {
            get {
                return ResourceManager.GetString("MenuBarSelecting_Title", resourceCulture);
            }
        }
        
        public static string Mesage_PreparingSchedule {
            get {
                return ResourceManager.GetString("Mesage_PreparingSchedule", resourceCulture);
            }
        }
        
        public static string Message_AllDetectCompleted {
            get {
                return ResourceManager.GetString("Message_AllDetectCompleted", resourceCulture);
            }
        }
        
        public static string Message_AllDownloadCompleted {
            get {
                return ResourceManager.GetString("Message_AllDownloadCompleted", resourceCulture);
            }
        }
        
        public static string Message_AlreadyArgumentInput {
            get {
                return ResourceManager.GetString("Message_AlreadyArgumentInput", resourceCulture);
            }
        }
        
        public static string Message_AlreadyArgumentOutput {
            get {
                return ResourceManager.GetString("Message_AlreadyArgumentOutput", resourceCulture);
            }
        }
        
        public static string Message_AlreadyExistAndOverride {
            get {
                return ResourceManager.GetString("Message_AlreadyExistAndOverride", resourceCulture);
            }
        }
        
        public static string Message_AnotherEditorAlreadyOpened {
            get {
                return ResourceManager.GetString("Message_AnotherEditorAlreadyOpened", resourceCulture);
            }
        }
        
        public static string Message_ApplyingLabel {
            get {
                return ResourceManager.GetString("Message_ApplyingLabel", resourceCulture);
            }
        }
        
        public static string Message_ApplyLabelComplete {
            get {
                return ResourceManager.GetString("Message_ApplyLabelComplete", resourceCulture);
            }
        }
        
        public static string Message_AppOutOfLimit {
            get {
                return ResourceManager.GetString("Message_AppOutOfLimit", resourceCulture);
            }
        }
        
        public static string Message_ArgumentsOverflow {
            get {
                return ResourceManager.GetString("Message_ArgumentsOverflow", resourceCulture);
            }
        }
        
        public static string Message_ArrayOverflow {
            get {
                return ResourceManager.GetString("Message_ArrayOverflow", resourceCulture);
            }
        }
        
        public static string Message_Authorizing {
            get {
                return ResourceManager.GetString("Message_Authorizing", resourceCulture);
            }
        }
        
        public static string Message_BackupRestoreComplete {
            get {
                return ResourceManager.GetString("Message_BackupRestoreComplete", resourceCulture);
            }
        }
        
        public static string Message_BackWorkDownload {
            get {
                return ResourceManager.GetString("Message_BackWorkDownload", resourceCulture);
            }
        }
        
        public static string Message_BackWorkUpload {
            get {
                return ResourceManager.GetString("Message_BackWorkUpload", resourceCulture);
            }
        }
        
        public static string Message_BatchReplacedFoundItems {
            get {
                return ResourceManager.GetString("Message_BatchReplacedFoundItems", resourceCulture);
            }
        }
        
        public static string Message_BusyBackwork {
            get {
                return ResourceManager.GetString("Message_BusyBackwork", resourceCulture);
            }
        }
        
        public static string Message_CallingSubRoutineOverflow {
            get {
                return ResourceManager.GetString("Message_CallingSubRoutineOverflow", resourceCulture);
            }
        }
        
        public static string Message_CANModuleNodeIdAlreadyUsed {
            get {
                return ResourceManager.GetString("Message_CANModuleNodeIdAlreadyUsed", resourceCulture);
            }
        }
        
        public static string Message_CANModuleNodeIdCannotBe0 {
            get {
                return ResourceManager.GetString("Message_CANModuleNodeIdCannotBe0", resourceCulture);
            }
        }
        
        public static string Message_CANModuleNodeIdCannotBe127 {
            get {
                return ResourceManager.GetString("Message_CANModuleNodeIdCannotBe127", resourceCulture);
            }
        }
        
        public static string Message_CannotArgumentInput {
            get {
                return ResourceManager.GetString("Message_CannotArgumentInput", resourceCulture);
            }
        }
        
        public static string Message_CannotArgumentOutput {
            get {
                return ResourceManager.GetString("Message_CannotArgumentOutput", resourceCulture);
            }
        }
        
        public static string Message_CannotArray {
            get {
                return ResourceManager.GetString("Message_CannotArray", resourceCulture);
            }
        }
        
        public static string Message_CannotAsArgument {
            get {
                return ResourceManager.GetString("Message_CannotAsArgument", resourceCulture);
            }
        }
        
        public static string Message_CannotAsEn {
            get {
                return ResourceManager.GetString("Message_CannotAsEn", resourceCulture);
            }
        }
        
        public static string Message_CannotAsEno {
            get {
                return ResourceManager.GetString("Message_CannotAsEno", resourceCulture);
            }
        }
        
        public static string Message_CannotAsIndependentStatement {
            get {
                return ResourceManager.GetString("Message_CannotAsIndependentStatement", resourceCulture);
            }
        }
        
        public static string Message_CannotAssign {
            get {
                return ResourceManager.GetString("Message_CannotAssign", resourceCulture);
            }
        }
        
        public static string Message_CannotCalled {
            get {
                return ResourceManager.GetString("Message_CannotCalled", resourceCulture);
            }
        }
        
        public static string Message_CannotConvert {
            get {
                return ResourceManager.GetString("Message_CannotConvert", resourceCulture);
            }
        }
        
        public static string Message_CannotDeleteLibraryFunction {
            get {
                return ResourceManager.GetString("Message_CannotDeleteLibraryFunction", resourceCulture);
            }
        }
        
        public static string Message_CannotDeleteMainRoutine {
            get {
                return ResourceManager.GetString("Message_CannotDeleteMainRoutine", resourceCulture);
            }
        }
        
        public static string Message_CannotDetectUsefulComm {
            get {
                return ResourceManager.GetString("Message_CannotDetectUsefulComm", resourceCulture);
            }
        }
        
        public static string Message_CannotFoundMember {
            get {
                return ResourceManager.GetString("Message_CannotFoundMember", resourceCulture);
            }
        }
        
        public static string Message_CannotFoundUndefinedLabel {
            get {
                return ResourceManager.GetString("Message_CannotFoundUndefinedLabel", resourceCulture);
            }
        }
        
        public static string Message_CannotGetMemoryAccessment {
            get {
                return ResourceManager.GetString("Message_CannotGetMemoryAccessment", resourceCulture);
            }
        }
        
        public static string Message_CannotOnlineDownload {
            get {
                return ResourceManager.GetString("Message_CannotOnlineDownload", resourceCulture);
            }
        }
        
        public static string Message_CannotPlacedFuncBlock {
            get {
                return ResourceManager.GetString("Message_CannotPlacedFuncBlock", resourceCulture);
            }
        }
        
        public static string Message_CannotPlacedModbus {
            get {
                return ResourceManager.GetString("Message_CannotPlacedModbus", resourceCulture);
            }
        }
        
        public static string Message_CannotPlacedProgram {
            get {
                return ResourceManager.GetString("Message_CannotPlacedProgram", resourceCulture);
            }
        }
        
        public static string Message_CannotPlacedProgramNetwork {
            get {
                return ResourceManager.GetString("Message_CannotPlacedProgramNetwork", resourceCulture);
            }
        }
        
        public static string Message_CannotPlacedSTBlock {
            get {
                return ResourceManager.GetString("Message_CannotPlacedSTBlock", resourceCulture);
            }
        }
        
        public static string Message_CannotSettingPropertiesToAnUnvisibleFuncBlock {
            get {
                return ResourceManager.GetString("Message_CannotSettingPropertiesToAnUnvisibleFuncBlock", resourceCulture);
            }
        }
        
        public static string Message_CannotUseLocalInInitialValue {
            get {
                return ResourceManager.GetString("Message_CannotUseLocalInInitialValue", resourceCulture);
            }
        }
        
        public static string Message_CannotUsePointer {
            get {
                return ResourceManager.GetString("Message_CannotUsePointer", resourceCulture);
            }
        }
        
        public static string Message_CatchHardfaultFailed {
            get {
                return ResourceManager.GetString("Message_CatchHardfaultFailed", resourceCulture);
            }
        }
        
        public static string Message_CatchHardfaultSuccess {
            get {
                return ResourceManager.GetString("Message_CatchHardfaultSuccess", resourceCulture);
            }
        }
        
        public static string Message_CatchInformationFailed {
            get {
                return ResourceManager.GetString("Message_CatchInformationFailed", resourceCulture);
            }
        }
        
        public static string Message_CatchInformationSuccess {
            get {
                return ResourceManager.GetString("Message_CatchInformationSuccess", resourceCulture);
            }
        }
        
        public static string Message_ChangeDevice {
            get {
                return ResourceManager.GetString("Message_ChangeDevice", resourceCulture);
            }
        }
    }
}
