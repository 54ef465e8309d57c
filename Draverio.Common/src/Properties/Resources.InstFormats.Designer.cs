namespace Draverio.Common.Properties {
    using System.CodeDom.Compiler;
    using System.Resources;
    
    
    public partial class Resources {
        
        public static string Format_ArgumentOverflow_0Arg_1Inst {
            get {
                return ResourceManager.GetString("Format_ArgumentOverflow_0Arg_1Inst", resourceCulture);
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
        
        public static string Format_FailedToInstallPythonLib_0Lib {
            get {
                return ResourceManager.GetString("Format_FailedToInstallPythonLib_0Lib", resourceCulture);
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
        
        public static string Format_PulseAccelTime_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseAccelTime_0Phase", resourceCulture);
            }
        }
        
        public static string Format_PutIL_0Lad_1NetId {
            get {
                return ResourceManager.GetString("Format_PutIL_0Lad_1NetId", resourceCulture);
            }
        }
    }
}
