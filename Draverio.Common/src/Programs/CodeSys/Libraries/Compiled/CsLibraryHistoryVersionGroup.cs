/*
 * Groups the versions of one library under a name and a company. The list is created once and
 * exposed only as IList, so callers can add to it but cannot replace it.
 */
using System.Collections.Generic;

namespace Draverio.Common.Programs.CodeSys.Libraries.Compiled
{
    /// <summary>
    /// 库资源视图的同一个库的历史版本集合
    /// </summary>
    public class CsLibraryHistoryVersionGroup
    {
        /// <summary>
        /// These defaults stay only when a group is built without setting them, because
        /// AddAsLibraryInfo sets both.
        /// </summary>
        private string name = "Library";
        private string company = "Company";
        private List<CsLibraryHistoryVersion> versions = new List<CsLibraryHistoryVersion>();
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get { return name; } set { name = value; } }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string Company { get { return company; } set { company = value; } }
        /// <summary>
        /// 版本集合
        /// </summary>
        public IList<CsLibraryHistoryVersion> Versions { get { return versions; } }
    }
}
