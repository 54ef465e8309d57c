/*
 * Tree items for library resources, built by recursion over folders. Each folder becomes a node
 * whose children are its subfolders followed by its library groups. In master mode every group
 * also gets one child per version. The top-level calls pass no groups, so the root level holds
 * only folders.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.UI.TreeViews;
using Draverio.Core;
using Draverio.View.CodeSys.Mains;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;

namespace Draverio.View.CodeSys.Libraries
{
    public class CsLibraryTreeItem : CsManagedTreeItem
    {
        /// <summary>
        /// Set only by Build; the version leaves created in master mode keep the default false.
        /// </summary>
        private bool ismastermode = false;

        public static void Build(MTreeCore tree, ICsLibraryResources resources)
        {
            Build(tree, resources.Folders, new CsLibraryHistoryVersionGroup[0], false);
        }

        public static void BuildMaster(MTreeCore tree, ICsLibraryResources resources)
        {
            Build(tree, resources.Folders, new CsLibraryHistoryVersionGroup[0], true);
        }

        public static void Build(
            MTreeCore tree,
            IEnumerable<CsLibraryResourcesFolder> folders,
            IEnumerable<CsLibraryHistoryVersionGroup> groups,
            bool ismastermode)
        {
            // Clearing first makes Build replace the contents rather than append to them. In
            // recursive calls the node has just been added, so the clear has nothing to remove.
            tree.Clear();
            foreach (var item in folders)
            {
                var examine = new CsLibraryTreeItem();
                examine.ismastermode = ismastermode;
                examine.Data = item;
                Build(tree.Add(examine), item.Subs, item.Libs, ismastermode);
            }
            foreach (var item in groups)
            {
                var info = new CsLibraryTreeItem();
                info.ismastermode = ismastermode;
                info.Data = item;
                var t = tree.Add(info);
                // Outside master mode, a group stays a single node with no version children.
                if (ismastermode)
                {
                    foreach (var t_lib in item.Versions)
                    {
                        var t_info = new CsLibraryTreeItem();
                        t_info.Data = t_lib;
                        t.Add(t_info);
                    }
                }
            }
        }

        public bool IsMasterMode { get { return ismastermode; } }

        /// <summary>
        /// Overridden with an empty body, so double-clicking one of these items runs no action from
        /// this class.
        /// </summary>
        public override void IvDoubleClick()
        {
        }
    }
}
