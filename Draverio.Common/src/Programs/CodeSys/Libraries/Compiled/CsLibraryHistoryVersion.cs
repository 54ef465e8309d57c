
/*
 * Holds one recorded version of a library: its name information and a filename, both filled in by
 * CsLibraryResourcesFolder.AddAsLibraryInfo.
 */
namespace Draverio.Common.Programs.CodeSys.Libraries.Compiled
{
    /// <summary>
    /// 库信息集
    /// </summary>
    public class CsLibraryHistoryVersion
    {
        private CsLibraryNameInfo nameinfo;
        /// <summary>
        /// Set from the dir argument of AddAsLibraryInfo, and overwritten each time the same title
        /// and version are added again.
        /// </summary>
        private string filename;

        /// <summary>
        /// 名称信息
        /// </summary>
        public CsLibraryNameInfo NameInfo { get { return nameinfo; } set { nameinfo = value; } }
        /// <summary>
        /// 文件名
        /// </summary>
        public string Filename { get { return filename; } set { filename = value; } }
    }
}
