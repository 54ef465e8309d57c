/*
 * Keeps the project tree's folder nodes in step with saved project headers, password checks and
 * naming rules. Save and Load write and read one folder header per folder, holding its path, its
 * password data and, in newer header types, the names of its children in order. Load rebuilds each
 * folder through AddFolder and then re-sorts that folder's children by those stored names.
 * SaveFolders and RestoreFolders snapshot folder objects by path and later load their settings
 * back onto matching nodes. Password checks stamp tree items with a fresh tick and collect each
 * password-protected folder above a stamped item, and the later helpers rely on the same tick
 * stamping.
 */
namespace Draverio.View.Mains.ProjTrees
{
    using System;
    using System.Linq;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    using Draverio.Common;
    using static Draverio.Common.App;
    using Draverio.Common.Files;
    using Draverio.Common.Collection;
    using Draverio.Common.Mains.ProjTrees;
    using Draverio.Common.UI.TreeViews;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.FuncBlocks;
    using Draverio.Common.Programs.STs;
    using Draverio.Common.MotionControls.Bus;
    using Draverio.Dock;

    public partial class ProjTree : UserControl, IMDockContent
    {
        /// <summary>
        /// Snapshots every folder in the tree into lastfolders, keyed by the path of each folder's
        /// Parent, so RestoreFolders can later copy their settings back. A folder whose parent path
        /// is null or empty is skipped. When two folders share a path, only the first one found in
        /// the depth-first walk is kept, so Add never meets a duplicate key.
        /// </summary>
        public void SaveFolders()
        {
            IEnumerable<IProjTreeFolder> folders = this.GetFolders().ToList();

            // A new dictionary is made on each call, so folders saved by an earlier call but no
            // longer gathered are not restored.
            lastfolders = new Dictionary<string, IProjTreeFolder>();
            foreach (IProjTreeFolder folder in folders)
            {
                string path = folder.Parent.Path;
                if ((!string.IsNullOrEmpty(path)) && (!lastfolders.ContainsKey(path)))
                {
                    lastfolders.Add(path, folder);
                }
            }
        }

        public void RestoreFolders()
        {
            // Until SaveFolders has run, lastfolders is still null and nothing is restored.
            if (lastfolders == null) return;
            this._RestoreFolders(this.UI_Tree.Core);
        }

        /// <summary>
        /// Walks the tree in pre-order. At each node whose item wraps a folder, it looks up the
        /// node's Path in lastfolders and, on a hit, calls Load on the live folder with the saved
        /// one. Nodes whose path is empty or unknown are left as they are, and children are visited
        /// whether or not their node matched.
        /// </summary>
        protected void _RestoreFolders(MTreeCore tree)
        {
            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem item = (IProjTreeItem)tree.Data;
                if (item.Data is IProjTreeFolder)
                {
                    string path = tree.Path;
                    IProjTreeFolder prf2 = null;
                    IProjTreeFolder prf = (item.Data as IProjTreeFolder);
                    if (!string.IsNullOrEmpty(path) && lastfolders.TryGetValue(path, out prf2))
                    {
                        prf.Load(prf2);
                    }
                }
            }

            for (int i = 0; i < tree.Children.Count; i++)
            {
                this._RestoreFolders(tree[i]);
            }
        }

        /// <summary>
        /// Fills cmpsavefolders by the same rules as SaveFolders: empty parent paths are skipped
        /// and the first folder per path wins. It is a separate snapshot, so lastfolders is left
        /// untouched.
        /// </summary>
        public void Cmp_SaveFolders()
        {
            IEnumerable<IProjTreeFolder> folders = this.GetFolders().ToList();

            cmpsavefolders = new Dictionary<string, IProjTreeFolder>();
            foreach (IProjTreeFolder folder in folders)
            {
                string path = folder.Parent.Path;
                if ((!string.IsNullOrEmpty(path)) && (!cmpsavefolders.ContainsKey(path)))
                {
                    cmpsavefolders.Add(path, folder);
                }
            }
        }

        /// <summary>
        /// Writes the folder table into a project header, and writes nothing unless the header is a
        /// ProjectHeader_Version_2_2_46 or derives from it. Each folder gets one folder header:
        /// string slot 0 holds its view path and slots 1 and 2 hold the password data. When the
        /// allocated header is a 2_3_22 type or newer, it also gets one item header per child,
        /// naming the children in tree order.
        /// </summary>
        public void Save(ProjectHeader header)
        {
            if (header is ProjectHeader_Version_2_2_46)
            {
                ProjectHeader_Version_2_2_46 h = (ProjectHeader_Version_2_2_46)header;

                List<MTreeCore> foldertrees = new List<MTreeCore>();
                List<IProjTreeFolder> folders = new List<IProjTreeFolder>();
                // The tree is gathered through the Dispatcher, and the filled lists are then read
                // on the calling thread. folders[i] and foldertrees[i] always come from the same
                // node, and the loop below relies on that pairing.
                this.Dispatcher.Invoke(() =>
                {
                    this._GatherFolders(this.UI_Tree.Core, folders, foldertrees);
                });
                // One header is allocated per folder, in gathering order. Load finds them by
                // starting at lpFolder and adding each HeaderSize in turn, so it reads them back
                // in this same order.
                LocatedFileHeader[] headers = Enumerable.Select(folders, (folder) =>
                {
                    return FileFormat.AllocHeader(FileHeaderTypes.FolderHeader_Version_2_2_46, -1);
                }).ToArray();

                h.dwFolderCount = headers.Length;
                // With no folders there is no first header, so lpFolder becomes -1 alongside a
                // count of 0.
                h.lpFolder = Enumerable.FirstOrDefault(headers)?.LPHeader ?? -1;

                for (int i = 0; i < folders.Count(); i++)
                {
                    IProjTreeFolder folder = folders[i];
                    MTreeCore foldertree = foldertrees[i];

                    FolderHeader_Version_2_2_46 f = (FolderHeader_Version_2_2_46)headers[i].Header;
                    // Load reads slot 0 back as spPath, and the last dot-separated segment of that
                    // path becomes the folder name.
                    FileFormat.AllocHeaderString(f, 0, folder.Parent.View.Path);

                    if (f is FolderHeader_Version_2_3_22)
                    {
                        FolderHeader_Version_2_3_22 fh = (FolderHeader_Version_2_3_22)f;

                        // Each child of the folder node gets an item header whose slot 0 holds the
                        // child's header text. Load uses these names to restore the children's
                        // order. bType and bFlag are written as 0 for every item.
                        LocatedFileHeader[] items = Enumerable.Select(foldertree.Children, (_sub) =>
                        {
                            return FileFormat.AllocHeader(FileHeaderTypes.FolderItemHeader, -1);
                        }).ToArray();

                        fh.dwItemsCount = Enumerable.Count(items);
                        fh.lpItems = Enumerable.FirstOrDefault(items)?.LPHeader ?? -1;

                        for (int a = 0; a < items.Length; a++)
                        {
                            // Every child of a folder node is expected to hold an IProjTreeItem,
                            // and every allocated item header to be a FolderItemHeader, because
                            // both are used without a check.
                            IProjTreeItem ptitem = foldertree.Children[a].Data as IProjTreeItem;
                            FolderItemHeader fitem = items[a].Header as FolderItemHeader;

                            fitem.bType = 0;
                            fitem.bFlag = 0;

                            FileFormat.AllocHeaderString(fitem, 0, ptitem.Header.ToString());
                        }
                    }

                    // Only V3_0_3 headers carry the folder's MD5 password text in slot 2 and its
                    // real password flag, and Load parses that slot back with MD5String.Parse.
                    // Older header types get empty slots 1 and 2 and a flag of 0, so their folders
                    // load back with UsePassword off.
                    if (f is FolderHeader_V3_0_3)
                    {
                        FolderHeader_V3_0_3 ff = (FolderHeader_V3_0_3)f;
                        FileFormat.AllocHeaderString(ff, 1, string.Empty);
                        FileFormat.AllocHeaderString(ff, 2, folder.MD5Password.ToString());
                        f.dwPasswordEnable = folder.UsePassword ? 1 : 0;
                    }
                    else
                    {
                        FileFormat.AllocHeaderString(f, 1, string.Empty);
                        FileFormat.AllocHeaderString(f, 2, string.Empty);
                        f.dwPasswordEnable = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds folders from the folder table of a ProjectHeader_Version_2_2_46 or derived
        /// header; any other header only toggles IsFreeze. The tree is frozen for the whole pass
        /// and unfrozen at the end. For each folder header, AddFolder places the folder with its
        /// password settings. If the header lists item names, the folder's children are then
        /// re-added in that stored order.
        /// </summary>
        public void Load(ProjectHeader header)
        {
            this.UI_Tree.IsFreeze = true;
            if (header is ProjectHeader_Version_2_2_46)
            {
                ProjectHeader_Version_2_2_46 h = (ProjectHeader_Version_2_2_46)header;

                // Folder headers are read one after another from lpFolder, each step moving lp by
                // that header's HeaderSize. lp is advanced before the items are handled, because
                // the items are read through their own lpItems pointer.
                int lp = h.lpFolder;
                for (int i = 0; i < h.dwFolderCount; i++)
                {
                    FolderHeader_Version_2_2_46 folder = (FolderHeader_Version_2_2_46)FileFormat.GetHeader(lp, FileHeaderTypes.FolderHeader_Version_2_2_46);

                    string path = FileFormat.GetString(folder.spPath);
                    string foldername = this.PathLastName(path);

                    bool pe = folder.dwPasswordEnable > 0;
                    MD5String ps = new MD5String();
                    // V3_0_3 headers hold the password as MD5 text to be parsed. Older headers
                    // pass their spPassword string to the MD5String constructor instead.
                    if (folder is FolderHeader_V3_0_3)
                    {
                        ps = MD5String.Parse(FileFormat.GetString(((FolderHeader_V3_0_3)folder).spMd5Password));
                    }
                    else
                    {
                        ps = new MD5String(FileFormat.GetString(folder.spPassword));
                    }

                    // AddFolder returns null when it does not recognize the path's section, and
                    // the child re-ordering below is then skipped for this folder.
                    MTreeCore drv = AddFolder(foldername, path, pe, ps);

                    lp += folder.HeaderSize;

                    if ((folder is FolderHeader_Version_2_3_22) && (drv != null))
                    {
                        FolderHeader_Version_2_3_22 fh = (FolderHeader_Version_2_3_22)folder;

                        // Maps each current child's header text to its item, so that the stored
                        // names can be matched back to the children.
                        Dictionary<string, IProjTreeItem> nodes = new Dictionary<string, IProjTreeItem>();

                        int lp2 = fh.lpItems;
                        foreach (MTreeCore core in drv.Children)
                        {
                            // counter restarts at 0 for every child, so suffixes are searched from
                            // _0 each time. For three children all named A, the first keeps A, the
                            // second becomes A_0, and the third finds A_0 taken and becomes A_1.
                            int counter = 0;

                            IProjTreeItem item = core.Data as IProjTreeItem;
                            if (item != null)
                            {
                                string name = item.Header.ToString();
                                string newname = $"{name}_{counter}";
                                if (nodes.ContainsKey(name))
                                {
                                    while (nodes.ContainsKey(newname)) newname = $"{name}_{++counter}";
                                    name = newname;
                                    // The new name is written into the ladder, function block or
                                    // folder itself, or replaces Data for any other kind of item.
                                    // This keeps every key in nodes unique.
                                    if (item.Data is ILad ilad)
                                    {
                                        ilad.Name = newname;
                                    }
                                    else if (item.Data is IFuncBlock ifb)
                                    {
                                        ifb.Name = newname;
                                    }
                                    else if (item.Data is IProjTreeFolder prf)
                                    {
                                        prf.Name = newname;
                                    }
                                    else
                                    {
                                        item.Data = newname;
                                    }
                                }
                                nodes.Add(name, item);
                            }
                        }

                        // IsOrdered is set to false and the node is emptied before the children
                        // are added back one by one in the stored sequence.
                        drv.IsOrdered = false;
                        drv.Clear();

                        for (int i2 = 0; i2 < fh.dwItemsCount; i2++)
                        {
                            FolderItemHeader items = FileFormat.GetHeader(lp2, FileHeaderTypes.FolderItemHeader) as FolderItemHeader;

                            string name = FileFormat.GetString(items.spName);
                            // A stored name with no matching child is skipped. A name repeated in
                            // the file matches only once, because its entry is removed on first
                            // use.
                            if (nodes.ContainsKey(name))
                            {
                                IProjTreeItem item = nodes[name];
                                if (item.View != null)
                                {
                                    drv.Add(item.View);
                                    nodes.Remove(name);
                                }
                            }

                            lp2 += items.HeaderSize;
                        }

                        // Children not named in the file, such as renamed duplicates, are appended
                        // after the ordered ones in the dictionary's enumeration order. A child
                        // whose View is null is not added back at all.
                        foreach (IProjTreeItem item in nodes.Values)
                        {
                            if (item.View != null)
                            {
                                drv.Add(item.View);
                            }
                        }
                    }
                }
            }
            this.UI_Tree.IsFreeze = false;
        }

        /// <summary>
        /// Finds or creates the tree node for a folder from its saved path and applies the password
        /// settings to it. Three PathMove calls cut the path, and the third returned segment picks
        /// the section. Main-program names select the main entry itself. Sub-program and
        /// function-block names resolve the rest of the path below their entry, with the create
        /// functions passed to GetFromPath. Any other section, or a null path, leaves core null, so
        /// null is returned and no password is set.
        /// </summary>
        public MTreeCore AddFolder(string foldername, string path, bool usepassword, MD5String password)
        {
            IProjTreeFolder folder = null;
            MTreeCore core = null;

            string gg = PathMove(ref path, true);
            gg = PathMove(ref path, false);//跳过头一个
            gg = PathMove(ref path, false);

            // Each group of labels holds alternative spellings of one section name, and a segment
            // must match one of them exactly, case included.
            switch (gg)
            {
                case "主程序":
                case "MainRoutine":
                case "Main program":
                    {
                        // The rest of the path is not used for the main section; only the main
                        // entry's own folder can receive the settings.
                        if (this.mainentry.Data is IProjTreeFolder)
                        {
                            core = this.mainentry.View;
                            folder = (IProjTreeFolder)this.mainentry.Data;
                        }
                        break;
                    }
                case "子程序":
                case "SubRoutine":
                case "Sub program":
                    {
                        core = this.sbrentry.View.GetFromPath(path, _CreateSubProgramFolder, false);
                        // If the node comes back without data, it gets a new folder named after
                        // the path's last segment.
                        if (core.Data == null) core.Data = _CreateSubProgramFolder(foldername);
                        break;
                    }
                case "函数功能块":
                case "FuncBlock":
                case "Funcblock":
                    {
                        core = this.fbkentry.View.GetFromPath(path, _CreateFuncBlockFolder, false);
                        if (core.Data == null) core.Data = _CreateFuncBlockFolder(foldername);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // When the node's data is an item wrapping a folder, that folder is the one updated,
            // replacing any folder picked in the switch.
            if (core?.Data is IProjTreeItem pti)
            {
                if (pti.Data is IProjTreeFolder folder2)
                {
                    folder = folder2;
                }
            }

            if (folder != null)
            {
                folder.UsePassword = usepassword;
                folder.MD5Password = password;
            }

            return core;
        }

        public void LoadFile()
        {
            // Runs after each load: ProjectMC.Load has swapped in a new axis collection and EtherCAT
            // master, which the tree listens to from now on, and the file name is known, so the
            // project's G-code files (the .nc files under its folder) are listed.
            if (Project?.MC != null)
            {
                (Project.MC.LAC).CollectionChanged -= OnLadderAxisCollectionChanged;
                (Project.MC.LAC).CollectionChanged += OnLadderAxisCollectionChanged;
                (Project.MC.LBC.EtherCat).SlavesChanged -= OnEtherCatSlaveCollectionChanged;
                (Project.MC.LBC.EtherCat).SlavesChanged += OnEtherCatSlaveCollectionChanged;
                // GetFullPath first makes a relative file name absolute, so a directory is found
                // even when Filename has no folder part.
                if (!string.IsNullOrEmpty(Project.Filename) && Project.MC.GCC is global::Draverio.Core.MotionControls.GCode.GCodeCollection gcc)
                    gcc.LoadLocal(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Project.Filename)));
            }
            // Without a formatted ProjectHeader, the folders already in the tree are left as they
            // are.
            if (Project?.FormattedFileHeader is ProjectHeader ph)
            {
                this.Load(ph);
            }
        }

        /// <summary>
        /// Cuts the leading segment off path and returns it, leaving the rest in path. path becomes
        /// null once its last segment is taken, and a null path returns null. With isfirst set, it
        /// first drops the text up to the first dot when another dot follows. Then, if the rest
        /// contains either program marker, it splits just before the earlier marker instead of at a
        /// dot.
        /// </summary>
        private string PathMove(ref string path, bool isfirst)
        {
            if (path == null) return null;

            string gg = null;
            int aa = -1;

            if (isfirst)
            {
                int gt = path.IndexOf(".") + 1;

                if (gt > 0 && gt < path.Length)
                {
                    string path2 = path.Substring(gt);
                    if (path2.IndexOf(".") != -1) path = path2;
                }

                int xs1 = path.IndexOf("程序");
                int xs2 = path.IndexOf("Program");

                if (xs1 >= 0)
                {
                    if (aa < 0 || aa > xs1) aa = xs1;
                }
                if (xs2 >= 0)
                {
                    if (aa < 0 || aa > xs2) aa = xs2;
                }

                // A marker at the very start returns an empty segment and leaves path unchanged.
                if (aa == 0)
                {
                    return string.Empty;
                }
                if (aa > 0)
                {
                    // Substring(0, aa - 1) also drops the character just before the marker. Take
                    // "Proj.Tree.Program.SubRoutine.F1": the first segment is dropped, the marker
                    // sits at 5 in "Tree.Program.SubRoutine.F1", "Tree" is returned and path
                    // becomes "Program.SubRoutine.F1". The next two calls then return "Program"
                    // and "SubRoutine", leaving "F1".
                    gg = path.Substring(0, aa - 1);
                    path = path.Substring(aa);
                    return gg;
                }
            }

            // Plain split at the first dot; a path with no dot is returned whole.
            aa = path.IndexOf('.');
            if (aa == -1)
            {
                gg = path;
                path = null;
            }
            else
            {
                gg = path.Substring(0, aa);
                path = path.Substring(aa + 1);
            }

            return gg;
        }

        /// <summary>
        /// Returns the text after the last dot, or the whole path when it has none; for "A.B.F1"
        /// this is "F1".
        /// </summary>
        private string PathLastName(string path)
        {
            if (path == null) return null;

            int xs = path.LastIndexOf('.');
            if (xs >= 0)
            {
                return path.Substring(xs + 1);
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Lists every folder in the tree in pre-order, so each parent comes before the folders
        /// inside it.
        /// </summary>
        public IEnumerable<IProjTreeFolder> GetFolders()
        {
            List<IProjTreeFolder> folders = new List<IProjTreeFolder>();
            List<MTreeCore> foldertrees = new List<MTreeCore>();

            this._GatherFolders(this.UI_Tree.Core, folders, foldertrees);

            return folders;
        }

        /// <summary>
        /// Replaces the folder object held by the old folder's parent node with the new one, and
        /// the node itself stays in place.
        /// </summary>
        public void SetFolder(IProjTreeFolder oldfolder, IProjTreeFolder newfolder)
        {
            oldfolder.Parent.Data = newfolder;
        }

        public void CheckPassword(object obj, Action next)
        {
            this.CheckPassword(new object[] { obj }, next);
        }

        /// <summary>
        /// Maps each object to its tree item. A main ladder maps to the first child of the main
        /// entry. Other ladders and function blocks map to the node at their Path under the
        /// sub-program or function-block entry. Objects of other types, and nodes without an item,
        /// add nothing. If no item is found, next runs at once.
        /// </summary>
        public void CheckPassword(IEnumerable<object> objs, Action next)
        {
            HashSet<IProjTreeItem> pt = new HashSet<IProjTreeItem>();
            foreach (object obj in objs)
            {
                IProjTreeItem item = null;
                MTreeCore core = null;

                if (obj is ILad)
                {
                    ILad lad = (ILad)obj;
                    if (lad.IsMain)
                    {
                        core = this.mainentry.View.Children.FirstOrDefault();
                    }
                    else
                    {
                        core = this.sbrentry.View[lad.Path];
                    }
                }

                if (obj is IFuncBlock)
                {
                    IFuncBlock fbk = (IFuncBlock)obj;
                    core = this.fbkentry.View[fbk.Path];
                }

                if (core?.Data is IProjTreeItem)
                {
                    item = (IProjTreeItem)core?.Data;
                }

                if ((item != null) && (!pt.Contains(item)))
                {
                    pt.Add(item);
                }
            }

            if (pt.Count() > 0)
            {
                // pt.ToArray() is an IProjTreeItem[], so overload resolution picks the
                // IEnumerable<IProjTreeItem> overload rather than calling this one again.
                this.CheckPassword(pt.ToArray(), next);
            }
            else
            {
                next?.Invoke();
            }
        }

        /// <summary>
        /// Stamps the items with a fresh tick from MC.CreateTick, then collects every
        /// password-using folder that has a stamped item at or below it. With no such folder, next
        /// runs directly; otherwise the folders and next are passed to MC.AssertFolder.
        /// </summary>
        public void CheckPassword(IEnumerable<IProjTreeItem> items, Action next)
        {
            int tick = MC.CreateTick();

            foreach (IProjTreeItem item in items)
            {
                item.Tick = tick;
            }

            List<IProjTreeFolder> folders = new List<IProjTreeFolder>();

            this._GatherPasswordFolder(this.UI_Tree.Core, folders, tick);

            if (folders.Count() == 0)
            {
                next?.Invoke();
            }
            else
            {
                MC.AssertFolder(folders, next);
            }
        }

        /// <summary>
        ///  0:正常
        ///  1:重名错误
        ///  2:名称含非法字符
        /// </summary>
        /// <returns></returns>
        public int CheckFolderChange(out IProjTreeFolder errorfolder)
        {
            // Returns the first error found by a depth-first walk. errorfolder is the offending
            // folder, or null when the result is 0.
            return _GatherFolderError(this.UI_Tree.Core, out errorfolder);
        }

        /// <summary>
        /// Recomputes the Path of every ladder and function block below the sub-program and
        /// function-block entries from the current node headers. ignorepath is held true for the
        /// duration of both walks.
        /// </summary>
        public void UpdatePathAfterFolderChanged()
        {
            this.ignorepath = true;

            this._UpdatePathAfterFolderChanged(this.sbrentry.View, string.Empty);
            this._UpdatePathAfterFolderChanged(this.fbkentry.View, string.Empty);

            this.ignorepath = false;
        }

        //#######################################################

        protected void _GatherFolders(MTreeCore tree, IList<IProjTreeFolder> folders, IList<MTreeCore> foldertrees)
        {
            // Pre-order: a folder node is added before the folders inside it. folders and
            // foldertrees grow together, so equal indices always refer to the same node.
            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem pti = (IProjTreeItem)tree.Data;
                if (pti.Data is IProjTreeFolder)
                {
                    folders.Add((IProjTreeFolder)pti.Data);
                    foldertrees.Add(tree);
                }
            }

            for (int i = 0; i < tree.Children.Count; i++)
            {
                this._GatherFolders(tree[i],folders, foldertrees);
            }
        }

        /// <summary>
        /// First checks the node's own folder name for an illegal character, which gives code 2.
        /// Then it checks each child in turn: an error inside a child's subtree is returned at
        /// once, and a folder name repeated among the direct children gives code 1. For sibling
        /// folders F1 and F2 both named A, F1 passes and adds A, then F2 finds A already present
        /// and is returned with code 1.
        /// </summary>
        protected int _GatherFolderError(MTreeCore tree, out IProjTreeFolder errorfolder)
        {
            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem pti = (IProjTreeItem)tree.Data;
                if (pti.Data is IProjTreeFolder)
                {
                    IProjTreeFolder prf = (IProjTreeFolder)pti.Data;
                    if (prf.GetIllegalChar(prf.Name) != null)
                    {
                        errorfolder = prf;
                        return 2;
                    }
                }
            }

            // A fresh set is made for each node, so duplicate names are only sought among
            // siblings. The same name in different folders is allowed.
            SortedSet<string> names = new SortedSet<string>();
            for (int i = 0; i < tree.Children.Count; i++)
            {
                int res = this._GatherFolderError(tree[i], out errorfolder);

                if (res > 0)
                {
                    return res;
                }

                if (tree[i].Data is IProjTreeItem)
                {
                    IProjTreeItem pti = (IProjTreeItem)tree[i].Data;
                    if (pti.Data is IProjTreeFolder)
                    {
                        IProjTreeFolder prf = (IProjTreeFolder)pti.Data;
                        if (names.Contains(prf.Name))
                        {
                            errorfolder = prf;
                            return 1;
                        }
                        else
                        {
                            names.Add(prf.Name);
                        }
                    }
                }
            }

            errorfolder = null;
            return 0;
        }

        /// <summary>
        /// Returns how many stamped items lie in this subtree, the node itself included. Children
        /// are visited first, so an inner folder is added before the folder that contains it. With
        /// password folder A holding password folder B holding a stamped ladder, B and then A are
        /// added, each seeing a count of 1. A folder without UsePassword is not added, but its
        /// count still passes upward.
        /// </summary>
        protected int _GatherPasswordFolder(MTreeCore tree, IList<IProjTreeFolder> folders, int tick)
        {
            int res = 0;
            for (int i = 0; i < tree.Children.Count; i++)
            {
                MTreeCore drv = tree[i];
                res += _GatherPasswordFolder(drv, folders, tick);
            }

            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem pti = (IProjTreeItem)tree.Data;
                if (pti.Tick == tick)
                {
                    res += 1;
                }

                if (pti.Data is IProjTreeFolder)
                {
                    IProjTreeFolder prf = (IProjTreeFolder)pti.Data;
                    if ((prf.UsePassword) && (res > 0))
                    {
                        folders.Add(prf);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Gives each ladder and function block the dot-joined header texts from below the starting
        /// node down to and including its own node. Starting with an empty path, a ladder L inside
        /// folder F1 below the entry gets "F1.L". A ladder or block held by the starting node
        /// itself gets the empty path.
        /// </summary>
        protected void _UpdatePathAfterFolderChanged(MTreeCore tree, string path)
        {
            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem pti = (IProjTreeItem)tree.Data;
                if (pti.Data is ILad)
                {
                    ILad lad = (ILad)pti.Data;
                    lad.Path = path;
                }
                if (pti.Data is IFuncBlock)
                {
                    IFuncBlock fb = (IFuncBlock)pti.Data;
                    fb.Path = path;
                }
            }

            for (int i = 0; i < tree.Children.Count; i++)
            {
                MTreeCore drv = tree[i];
                string np = drv.Data.Header.ToString();
                if (!string.IsNullOrEmpty(path))
                {
                    np = $"{path}.{np}";
                }
                _UpdatePathAfterFolderChanged(drv, np);
            }
        }

        /// <summary>
        /// Collects ladders in pre-order, but a node stamped with tick is skipped together with its
        /// whole subtree.
        /// </summary>
        protected void _GatherLads(MTreeCore tree, IList<ILad> lads, int tick)
        {
            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem pti = (IProjTreeItem)tree.Data;
                if (pti.Tick == tick)
                {
                    return;
                }
                if (pti.Data is ILad)
                {
                    lads.Add((ILad)pti.Data);
                }
            }

            for (int i = 0; i < tree.Children.Count; i++)
            {
                _GatherLads(tree[i], lads, tick);
            }
        }

        /// <summary>
        /// The same walk as _GatherLads, collecting function blocks.
        /// </summary>
        protected void _GatherFbks(MTreeCore tree, IList<IFuncBlock> fbks, int tick)
        {
            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem pti = (IProjTreeItem)tree.Data;
                if (pti.Tick == tick)
                {
                    return;
                }
                if (pti.Data is IFuncBlock)
                {
                    fbks.Add((IFuncBlock)pti.Data);
                }
            }

            for (int i = 0; i < tree.Children.Count; i++)
            {
                _GatherFbks(tree[i], fbks, tick);
            }
        }

        /// <summary>
        /// The same walk as _GatherLads, collecting ISt values.
        /// </summary>
        protected void _GatherSts(MTreeCore tree, IList<ISt> fbks, int tick)
        {
            if (tree.Data is IProjTreeItem)
            {
                IProjTreeItem pti = (IProjTreeItem)tree.Data;
                if (pti.Tick == tick)
                {
                    return;
                }
                if (pti.Data is ISt)
                {
                    fbks.Add((ISt)pti.Data);
                }
            }

            for (int i = 0; i < tree.Children.Count; i++)
            {
                _GatherSts(tree[i], fbks, tick);
            }
        }

        /// <summary>
        /// Stamps this node and every ancestor up to the root with tick. Nodes without an item are
        /// passed through unstamped.
        /// </summary>
        protected void _TickUp(MTreeCore tree, int tick)
        {
            if (tree.Data is IProjTreeItem)
            {
                ((IProjTreeItem)tree.Data).Tick = tick;
            }

            if (tree.Parent != null)
            {
                this._TickUp(tree.Parent, tick);
            }
        }

        /// <summary>
        /// Descends from a stamped node toward the lowest node that holds all the stamped children.
        /// A node whose item is not stamped gives null, and a node without an item is not checked.
        /// With no stamped child the parent is returned, and with several the node itself. With
        /// exactly one, the walk stops here if that child's F is None and descends into it
        /// otherwise. After _TickUp from two ladders in one folder, the walk reaches that folder
        /// and returns it, provided each node above has F other than None.
        /// </summary>
        protected MTreeCore _GetCommonOfTick(MTreeCore tree, int tick)
        {
            if (tree.Data is IProjTreeItem)
            {
                if (((IProjTreeItem)tree.Data).Tick != tick)
                {
                    return null;
                }
            }

            int count = 0;
            IProjTreeItem child = null;
            for (int i = 0; i < tree.Children.Count; i++)
            {
                MTreeCore child_core = tree.Children[i];
                if (child_core.Data is IProjTreeItem)
                {
                    IProjTreeItem pti = (IProjTreeItem)(child_core.Data);
                    if (pti.Tick == tick)
                    {
                        child = pti;
                        count++;
                    }
                }
            }

            if (count == 0)
            {
                return tree.Parent;
            }
            else if (count > 1)
            {
                return tree;
            }
            else
            {
                if (child.F == Enum_ProjTreeFolder.None)
                {
                    return tree;
                }
                else
                {
                    return this._GetCommonOfTick(child.View, tick);
                }
            }
        }

        //#######################################################
    }
}
