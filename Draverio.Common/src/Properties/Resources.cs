/*
 * Supplies localized text as static string properties, each of which asks the class's
 * ResourceManager for the entry whose key is written as a literal in its getter, using the culture
 * held in resourceCulture. The properties keep no copy of the text, so a change to resourceCulture
 * shows up on the next read of any property. The properties don't depend on one another and can be
 * read in any order.
 */
namespace Draverio.Common.Properties {
    public partial class Resources {

        public static string EPID_ArgumentName {
            get {
                // The literal key must match the entry name exactly, case included with
                // ResourceManager's default settings; if no entry by that name exists in any
                // culture on the fallback chain, GetString returns null rather than throwing.
                return ResourceManager.GetString("EPID_ArgumentName", resourceCulture);
            }
        }
        
        public static string EPID_ArgumentType {
            // When resourceCulture is null, GetString uses the current thread's UI culture; a
            // culture that lacks this entry falls back through its parent cultures to the neutral
            // resources.
            get {
                return ResourceManager.GetString("EPID_ArgumentType", resourceCulture);
            }
        }
        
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
        
        public static string EPID_CalcRange_ToolTip {
            // Entries ending in _ToolTip are keys of their own, separate from the entry they share
            // a prefix with, so renaming one entry leaves the other untouched.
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
        
        public static string EPID_CD_Uncompleted {
            // EPID_CD_Uncompleted is looked up on its own; the prefix it shares with EPID_CD plays
            // no part in the lookup.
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
        
        public static string EPID_Csv_Header {
            get {
                return ResourceManager.GetString("EPID_Csv_Header", resourceCulture);
            }
        }
        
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
        
        public static string EPID_Finish0 {
            // EPID_Finish0 and EPID_Finish are compared as whole names, so each needs its own
            // entry in the resource set.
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
        
        public static string Error_NeedInstallPython {
            // Only the string literal decides which entry is read, not the property name, so
            // adding a text means adding an entry with exactly this key alongside a getter of the
            // same shape.
            get {
                return ResourceManager.GetString("Error_NeedInstallPython", resourceCulture);
            }
        }
        
        public static string Error_SomeReliedLibraryInstallFailed {
            // A renamed or removed entry is caught only at run time, as null from this getter,
            // because the compiler doesn't check the literal key against the resources.
            get {
                return ResourceManager.GetString("Error_SomeReliedLibraryInstallFailed", resourceCulture);
            }
        }
    }
}
