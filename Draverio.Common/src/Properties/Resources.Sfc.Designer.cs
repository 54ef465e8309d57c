namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string SelectHere {
            get {
                return ResourceManager.GetString("SelectHere", resourceCulture);
            }
        }
        
        public static string SelectNetworkToGenAIProgram {
            get {
                return ResourceManager.GetString("SelectNetworkToGenAIProgram", resourceCulture);
            }
        }
        
        public static string SelectProgramPlaceToPutIL {
            get {
                return ResourceManager.GetString("SelectProgramPlaceToPutIL", resourceCulture);
            }
        }
        
        public static string SerialPortPage_CountFreePort {
            get {
                return ResourceManager.GetString("SerialPortPage_CountFreePort", resourceCulture);
            }
        }
        
        public static string SerialPortPage_CountMitarixFGs {
            get {
                return ResourceManager.GetString("SerialPortPage_CountMitarixFGs", resourceCulture);
            }
        }
        
        public static string SettingPasswordDialog_Password {
            get {
                return ResourceManager.GetString("SettingPasswordDialog_Password", resourceCulture);
            }
        }
        
        public static string SettingPasswordDialog_PasswordRetry {
            get {
                return ResourceManager.GetString("SettingPasswordDialog_PasswordRetry", resourceCulture);
            }
        }
        
        public static string SettingPasswordDialog_UsePassword {
            get {
                return ResourceManager.GetString("SettingPasswordDialog_UsePassword", resourceCulture);
            }
        }
        
        public static string SfcButton_End {
            get {
                return ResourceManager.GetString("SfcButton_End", resourceCulture);
            }
        }
        
        public static string SfcButton_HLine1 {
            get {
                return ResourceManager.GetString("SfcButton_HLine1", resourceCulture);
            }
        }
        
        public static string SfcButton_HLine2 {
            get {
                return ResourceManager.GetString("SfcButton_HLine2", resourceCulture);
            }
        }
        
        public static string SfcButton_Jump {
            get {
                return ResourceManager.GetString("SfcButton_Jump", resourceCulture);
            }
        }
        
        public static string SfcButton_Start {
            get {
                return ResourceManager.GetString("SfcButton_Start", resourceCulture);
            }
        }
        
        public static string SfcButton_Step {
            get {
                return ResourceManager.GetString("SfcButton_Step", resourceCulture);
            }
        }
        
        public static string SfcButton_Tran {
            get {
                return ResourceManager.GetString("SfcButton_Tran", resourceCulture);
            }
        }
        
        public static string SfcButton_VLine {
            get {
                return ResourceManager.GetString("SfcButton_VLine", resourceCulture);
            }
        }
        
        public static string SfcError_ConnectionInvalid {
            get {
                return ResourceManager.GetString("SfcError_ConnectionInvalid", resourceCulture);
            }
        }
        
        public static string SfcError_ConnectionMissed {
            get {
                return ResourceManager.GetString("SfcError_ConnectionMissed", resourceCulture);
            }
        }
        
        public static string SfcError_OccupiedInvalid {
            get {
                return ResourceManager.GetString("SfcError_OccupiedInvalid", resourceCulture);
            }
        }
        
        public static string SfcError_Unknown {
            get {
                return ResourceManager.GetString("SfcError_Unknown", resourceCulture);
            }
        }
        
        public static string SHolding {
            get {
                return ResourceManager.GetString("SHolding", resourceCulture);
            }
        }
    }
}
