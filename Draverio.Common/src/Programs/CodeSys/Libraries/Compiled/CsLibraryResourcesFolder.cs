/*
 * A folder node in a library resource view that holds subfolders and library groups.
 * AddAsLibraryInfo files a project's library info in two steps. It finds or creates the group
 * whose name equals the title, then finds or creates the version entry whose version equals the
 * project's version. It then stores the directory on that entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Programs.CodeSys.Libraries.Compiled
{
    /// <summary>
    /// 库资源视图的文件夹
    /// </summary>
    public class CsLibraryResourcesFolder
    {
        private System.Guid guid;
        private string name = "Folder";
        private List<CsLibraryResourcesFolder> subs = new List<CsLibraryResourcesFolder>();
        private List<CsLibraryHistoryVersionGroup> libs = new List<CsLibraryHistoryVersionGroup>();
        /// <summary>
        /// 文件夹名称
        /// </summary>
        public string Name { get { return name; } set { name = value; } }
        /// <summary>
        /// 此文件夹对应的GUID。普通文件夹的Guid为Guid.Empty。
        /// </summary>
        public System.Guid Guid { get { return guid; } set { guid = value; } }
        /// <summary>
        /// 子文件夹集合
        /// </summary>
        public IList<CsLibraryResourcesFolder> Subs { get { return subs; } }
        /// <summary>
        /// 库集合
        /// </summary>
        public IList<CsLibraryHistoryVersionGroup> Libs { get { return libs; } }
        /// <summary>
        /// 添加项目库信息对象到当前库资源视图
        /// </summary>
        /// <param name="info"></param>
        /// <param name="dir"></param>
        public void AddAsLibraryInfo(ICsProjectInfo info,string dir)
        {
            // The title is matched with Equals, and the first match wins. The company of a group
            // that already exists is not updated.
            var lib=libs.FirstOrDefault(_lib => _lib.Name.Equals(info.Title));
            if (lib == null)
            {
                lib = new CsLibraryHistoryVersionGroup();
                lib.Name = info.Title;
                lib.Company = info.Company;
                libs.Add(lib);
            }
            // Example: adding title "A" with the same version twice leaves one group with one
            // version entry, holding the second dir.
            var vsn = lib.Versions.FirstOrDefault(_version => _version.NameInfo.Version.Equals(info.Version));
            if (vsn == null)
            {
                // The title is used for both Name and Namespace.
                var i = new CsLibraryNameInfo() { Name = info.Title, Namespace = info.Title, Company = info.Company, Version = info.Version };
                vsn = new CsLibraryHistoryVersion();
                vsn.NameInfo = i;
                lib.Versions.Add(vsn);
            }
            // This runs on the path for a new entry and on the path for an existing one, so adding
            // again replaces the stored directory.
            vsn.Filename = dir;
        }
    }
}
