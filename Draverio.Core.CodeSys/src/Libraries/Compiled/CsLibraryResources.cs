/*
 * Holds lookup tables for library resources: a string-to-string map from libraries to directories,
 * installed compiled libraries by string key, a list of root folders that may hold subfolders, and
 * an index of those folders by Guid. Nothing here updates the Guid index when Folders changes.
 * RebuildGuidAndFolders clears the index and refills it from the whole tree, so it has to run
 * again after the folders change.
 */
using Draverio.Common.Programs.CodeSys.Libraries;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Core.CodeSys.Visuals;
using System;
using System.Collections.Generic;

namespace Draverio.Core.CodeSys.Libraries.Compiled
{
    /// <summary>
    /// CodeSys库素材，库文件的保存，库路由地图，素材目录，已安装库等等
    /// </summary>
    public class CsLibraryResources
        : ICsLibraryResources
    {
        #region Variables

        // 库和库目录的地图
        private Dictionary<string, string> filediroflibs;

        // 已安装库
        private Dictionary<string, ICsCompiledLibrary> installeds;

        // Folders
        private List<CsLibraryResourcesFolder> folders;
        private Dictionary<Guid, CsLibraryResourcesFolder> guidandfolders;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public CsLibraryResources()
        {
            // init variables
            this.filediroflibs = new Dictionary<string, string>();
            this.installeds = new Dictionary<string, ICsCompiledLibrary>();
            this.folders = new List<CsLibraryResourcesFolder>();
            this.guidandfolders = new Dictionary<Guid, CsLibraryResourcesFolder>();
            return;
        }
        #endregion

        #region Public Objects

        /// <summary>
        /// 库和库目录映射
        /// </summary>
        public IDictionary<string, string> FileDirOfLibs
        {
            get { return filediroflibs; }
        }
        /// <summary>
        /// 库安装字典
        /// </summary>
        public IDictionary<string, ICsCompiledLibrary> Installeds
        {
            get { return installeds; }
        }
        /// <summary>
        /// 目录下所有库
        /// </summary>
        public IList<CsLibraryResourcesFolder> Folders
        {
            get { return folders; }
        }
        /// <summary>
        /// Guid和文件夹匹配的字典
        /// </summary>
        public IDictionary<Guid, CsLibraryResourcesFolder> GuidAndFolders
        {
            get { return guidandfolders; }
        }

        #endregion

        #region Objects

        #endregion

        #region Functions

        /// <summary>
        /// 重建Guid匹配
        /// </summary>
        public void RebuildGuidAndFolders()
        {
            // clear
            this.guidandfolders.Clear();
            // rebuild
            foreach (var fol in folders)
            {
                // Each root folder is walked depth first, with the folder visited before its
                // subfolders.
                RebuildGuidAndFolders(fol);
            }
            return;
        }
        protected void RebuildGuidAndFolders(CsLibraryResourcesFolder folder)
        {
            // Folders with an empty Guid are not indexed, and on a duplicate Guid the first folder
            // in walk order keeps the entry. Subfolders are still walked in both cases.
            if (!folder.Guid.Equals(Guid.Empty) &&
                !guidandfolders.ContainsKey(folder.Guid))
            {
                guidandfolders.Add(folder.Guid, folder);
            }
            foreach (var sfol in folder.Subs)
            {
                RebuildGuidAndFolders(sfol);
            }
            return;
        }

        #endregion

    }
}
