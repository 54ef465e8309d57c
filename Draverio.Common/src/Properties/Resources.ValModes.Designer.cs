namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 千分 的本地化字符串。
        /// </summary>
        public static string TECAM_Micrometer {
            get {
                return ResourceManager.GetString("TECAM_Micrometer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无 的本地化字符串。
        /// </summary>
        public static string TECAM_None {
            get {
                return ResourceManager.GetString("TECAM_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 非周期运转到指定位置时保持值， 周期运转到最后一个位置时保持值 的本地化字符串。
        /// </summary>
        public static string TECAM_NotHolding {
            get {
                return ResourceManager.GetString("TECAM_NotHolding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 禁止 的本地化字符串。
        /// </summary>
        public static string TECAM_NotProhibit {
            get {
                return ResourceManager.GetString("TECAM_NotProhibit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 周期停止 的本地化字符串。
        /// </summary>
        public static string TECAM_PeriodStop {
            get {
                return ResourceManager.GetString("TECAM_PeriodStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择你最喜欢的外观风格 的本地化字符串。
        /// </summary>
        public static string ThemeSelecting_Please {
            get {
                return ResourceManager.GetString("ThemeSelecting_Please", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴位置 的本地化字符串。
        /// </summary>
        public static string ValElemMode_TECAM {
            get {
                return ResourceManager.GetString("ValElemMode_TECAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加数量 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_AddNumber {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_AddNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释格式： 的本地化字符串。
        /// </summary>
        public static string ValElemMultiAddDialog_Comment {
            get {
                return ResourceManager.GetString("ValElemMultiAddDialog_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴位置 的本地化字符串。
        /// </summary>
        public static string ValInitMode_TECAM {
            get {
                return ResourceManager.GetString("ValInitMode_TECAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴位置 的本地化字符串。
        /// </summary>
        public static string ValMoniMode_TECAM {
            get {
                return ResourceManager.GetString("ValMoniMode_TECAM", resourceCulture);
            }
        }
    }
}
