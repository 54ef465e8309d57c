/*
 * Tree node data for library resources. The Build methods clear a tree and fill it with folder
 * nodes, recursing into subfolders and adding one node per library history group. In master mode,
 * each group also gets a child for each version. The flag is stored on folder and group nodes and
 * exposed through IsMasterMode.
 */
using Draverio.Common;
using Draverio.Common.Properties;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.UI.TreeViews;
using System.Collections.Generic;
using Draverio.View.CodeSys.Mains;

namespace Draverio.View.CodeSys.Libraries
{
    public class CsLibraryTreeItem : CsManagedTreeItem
    {
        private bool ismastermode;

        public static void Build(
            MTreeCore tree,
            ICsLibraryResources resources)
        {
            // The top level passes no groups, so the root holds only folders. Groups appear inside
            // folders, taken from folder.Libs.
            Build(tree, resources.Folders, new CsLibraryHistoryVersionGroup[] { }, false);
        }
        public static void BuildMaster(
            MTreeCore tree,
            ICsLibraryResources resources)
        {
            Build(tree, resources.Folders, new CsLibraryHistoryVersionGroup[] { }, true);
        }
        public static void Build(
            MTreeCore tree,
            IEnumerable<CsLibraryResourcesFolder> folders,
            IEnumerable<CsLibraryHistoryVersionGroup> groups,
            bool ismastermode)
        {
            // The recursive call also clears each newly added node, which is still empty at that
            // point.
            tree.Clear();
            foreach (CsLibraryResourcesFolder folder in folders)
            {
                CsLibraryTreeItem data = new CsLibraryTreeItem();
                data.ismastermode = ismastermode;
                data.Data = folder;
                Build(tree.Add(data), folder.Subs, folder.Libs, ismastermode);
            }
            foreach(CsLibraryHistoryVersionGroup histories in groups)
            {
                CsLibraryTreeItem data = new CsLibraryTreeItem();
                data.ismastermode = ismastermode;
                data.Data = histories;
                MTreeCore tree_histories = tree.Add(data);
                // Example: folder F with subfolder S and group G holding v1 and v2 gives F with
                // children S and G. G gets children v1 and v2 only in master mode.
                if (ismastermode)
                {
                    foreach(CsLibraryHistoryVersion version in histories.Versions)
                    {
                        // Version nodes keep ismastermode false.
                        CsLibraryTreeItem dataEx = new CsLibraryTreeItem();
                        dataEx.Data = version;
                        tree_histories.Add(dataEx);
                    }
                }
            }
        }

        public bool IsMasterMode => ismastermode;

        public override void IvDoubleClick()
        {

        }
    }
}
