/*
 * Routes requests from other parts of the program to this window's panels: the find and replace
 * lists, the project tree, the help tree, the error list and the output pane. It also builds the
 * help tree from a CSV macro map and a Markdown catalog, and shows status messages when a project
 * is opened or saved or a wizard finishes. It swaps the layout for single-user mode and reapplies
 * fonts and colours to every view. Methods that other threads may call wrap their work in
 * Dispatcher.Invoke. That call runs the work on the UI thread and blocks the caller until it is
 * done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Focus;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.UI.Windows;
using Draverio.MarkDown.Core;
using Draverio.View.Mains.ErrorLists;
using Draverio.View.Mains.Finds;
using Draverio.View.Mains.HelpTrees;
using Draverio.View.Mains.MenuBars;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.Ladders.Rulers;
using Draverio.View.Programs.SFCs;

namespace Draverio
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow
    {
        /// <summary>
        /// 检查当前聚焦显示了什么。
        /// </summary>
        public Enum_GlobalFocusTarget GetFocusView()
        {
            // The checks run in a fixed order, and the first panel holding keyboard focus decides
            // the result, so an earlier panel wins over a later one.
            if (valelem.IsKeyboardFocusWithin)
            {
                return Enum_GlobalFocusTarget.ValElem;
            }
            else if (valinit.IsKeyboardFocusWithin)
            {
                return Enum_GlobalFocusTarget.ValInit;
            }
            else if (valmoni.IsKeyboardFocusWithin)
            {
                return Enum_GlobalFocusTarget.ValMoni;
            }
            else if (maintab.IsKeyboardFocusWithin && maintab.SelectedItem is IModbusSystem)
            {
                // The main tab only counts when its selected item is a Modbus or SDO Modbus
                // system. With focus in the tab but some other item selected, the chain falls
                // through to the project tree check and then to None.
                return Enum_GlobalFocusTarget.Modbus;
            }
            else if (maintab.IsKeyboardFocusWithin && maintab.SelectedItem is ISDOModbusSystem)
            {
                return Enum_GlobalFocusTarget.SDOModbus;
            }
            else if (projtree.IsKeyboardFocusWithin)
            {
                return Enum_GlobalFocusTarget.ProjTree;
            }
            else
            {
                return Enum_GlobalFocusTarget.None;
            }
        }

        /// <summary>
        /// 更新查找信息。
        /// </summary>
        /// <param name="_task">要更新的查找任务。</param>
        public void UpdateFind(IFindTask _task)
        {
            // The task is cast to the concrete FindTask and sorted first, so every consumer below
            // sees the results in the same order.
            FindTask task = (FindTask)_task;
            task.Sort();
            if (task.IsUpdateFind || task.IsUpdateReplace || task.BatchTask != null)
            {
                // Results whose Data is an IUnitTypeTextSegment are left out of the find, replace
                // and batch lists. The project tree further down still receives the unfiltered
                // task.Results. The same list instance is given to both panels.
                List<FindResult> list = task.Results.Where(_result => !(_result.Data is IUnitTypeTextSegment)).ToList();
                if (task.IsUpdateFind)
                {
                    find.Items = list;
                }
                if (task.IsUpdateReplace)
                {
                    replace.Items = list;
                }
                if (task.BatchTask != null)
                {
                    // The batch item list is cleared before refilling, so it holds only this
                    // search's results. The replacement then runs at once and the status message
                    // follows.
                    task.BatchTask.ReplaceItems.Clear();
                    task.BatchTask.ReplaceItems.AddRange(list);
                    replace.Replace(task.BatchTask);
                    App.MW.ShowUnder(Common.Properties.Resources.Message_BatchReplacedFoundItems);
                }
            }
            // This check is independent of the branch above, so a task can update the project tree
            // with or without updating the panels.
            if (task.IsUpdateProTree)
            {
                projtree.SetFindResults(task.Results);
            }
        }

        /// <summary>
        /// 更新查找信息。
        /// </summary>
        /// <param name="e">要更新的查找任务。</param>
        public void UpdateFind(FuncBlockChangedEventArgs e)
        {
            // Both panels receive the same function-block change so their lists stay consistent
            // with each other.
            find.Update(e);
            replace.Update(e);
        }

        /// <summary>
        /// 更新查找信息。
        /// </summary>
        public void UpdateFind()
        {
            find.UpdateAndCastRemoved();
            replace.UpdateAndCastRemoved();
        }

        /// <summary>
        /// 更新查找替换任务的替换结果。
        /// </summary>
        /// <param name="task">要更新的替换任务。</param>
        public void UpdateReplace(IReplaceTask task)
        {
            // Every element of the task is copied through its indexer and cast to FindResult, even
            // when IsUpdateReplace is false and the list goes unused.
            List<FindResult> list = new List<FindResult>();
            for (int i = 0; i < task.Count; i++)
            {
                list.Add((FindResult)task[i]);
            }
            if (task.IsUpdateReplace)
            {
                replace.Items = list;
            }
        }

        /// <summary>
        /// 查找查找栏目中的上一处结果。
        /// </summary>
        public void FindPrevious()
        {
            // The null-conditional yields null when there is no SpotBoardCore. Null matches no
            // case, so nothing happens.
            switch (maintab.LadView.SpotBoardCore?.E)
            {
                case Enum_LadSpotBoardCore.Find:
                    // Selection moves back one step only when an item is selected, and it never
                    // wraps. For example, at index 0 the test 0 - 1 >= 0 fails and the selection
                    // stays on the first result.
                    if (find.SelectedItem != null)
                    {
                        if (find.SelectedIndex - 1 >= 0)
                        {
                            find.SelectedIndex--;
                        }
                    }
                    break;

                case Enum_LadSpotBoardCore.Replace:
                    if (replace.SelectedItem != null)
                    {
                        if (replace.SelectedIndex - 1 >= 0)
                        {
                            replace.SelectedIndex--;
                        }
                    }
                    break;

                // The project manager and interaction views keep their own result positions, so
                // navigation is delegated to them.
                case Enum_LadSpotBoardCore.ProjectManager:
                    projtree.FindPrevious();
                    break;

                case Enum_LadSpotBoardCore.Interaction:
                    iaview.FindPrevious();
                    break;
            }
        }

        /// <summary>
        /// 查找查找栏目中的下一处结果。
        /// </summary>
        public void FindNext()
        {
            // Same routing as FindPrevious, but moving forward.
            switch (maintab.LadView.SpotBoardCore?.E)
            {
                case Enum_LadSpotBoardCore.Find:
                    if (find.SelectedItem != null)
                    {
                        // Selection stops at the last result. For example, with 5 items at index 4
                        // the test 4 + 1 < 5 fails, so the selection stays put.
                        if (find.SelectedIndex + 1 < find.Items.Count)
                        {
                            find.SelectedIndex++;
                        }
                    }
                    break;

                case Enum_LadSpotBoardCore.Replace:
                    if (replace.SelectedItem != null)
                    {
                        if (replace.SelectedIndex + 1 < replace.Items.Count)
                        {
                            replace.SelectedIndex++;
                        }
                    }
                    break;

                case Enum_LadSpotBoardCore.ProjectManager:
                    projtree.FindNext();
                    break;

                case Enum_LadSpotBoardCore.Interaction:
                    iaview.FindNext();
                    break;
            }
        }

        /// <summary>
        /// 替换查找和替换栏的选中项。
        /// </summary>
        public void ReplaceSelection()
        {
            replace.ReplaceSelection();
        }

        /// <summary>
        /// 替换查找和替换栏的所有项。
        /// </summary>
        public void ReplaceAll()
        {
            replace.ReplaceAll();
        }

        /// <summary>
        ///  更新批量替换任务的查找结果。
        /// </summary>
        /// <param name="_task">要更新的批量替换任务。</param>
        public void UpdateBatchReplace(IBatchReplaceTask _task)
        {
            // Unlike UpdateFind, this always overwrites the replace panel's items. It uses
            // BatchReplaceResults, sorted and with the same IUnitTypeTextSegment filter.
            BatchReplaceTask task = (BatchReplaceTask)_task;
            task.Sort();
            List<FindResult> list = task.BatchReplaceResults
                .Where(_result => !(_result.Data is IUnitTypeTextSegment)).ToList();
            replace.Items = list;
        }

        /// <summary>
        /// 更新比较工具。
        /// </summary>
        public void UpdateCompare()
        {
            compare.Update();
        }

        /// <summary>
        /// 流式输出文本。
        /// </summary>
        /// <param name="format">格式化文本。</param>
        /// <param name="args">格式化参数。</param>
        public void Output(string format, params object[] args)
        {
            // The format string and arguments are passed to the output pane unchanged.
            output.Append(format, args);
        }

        #region ProjectTree

        /// <summary>
        /// 项目树当前选中对象。
        /// </summary>
        /// <returns>当前选中对象。</returns>
        public IProjTreeItem GetProjTreeSelectedItem()
        {
            return projtree.GetSelectedItem();
        }

        /// <summary>
        /// 项目树中的SBR条目。
        /// </summary>
        /// <returns>SBR条目。</returns>
        public IProjTreeItem GetProjTreeSbrEntry()
        {
            return projtree.GetSbrEntry();
        }

        /// <summary>
        /// 项目树中的FBK条目。
        /// </summary>
        /// <returns>FBK条目。</returns>
        public IProjTreeItem GetProjTreeFbkEntry()
        {
            return projtree.GetFbkEntry();
        }

        /// <summary>
        /// 在项目树中获取某一路径的数据。
        /// </summary>
        /// <param name="path">路径。</param>
        /// <returns>该路径被映射的对象。</returns>
        public object GetProjTreeData(string path)
        {
            return projtree.GetData(path);
        }

        /// <summary>
        /// 获取来自项目树的拖动数据。
        /// </summary>
        /// <param name="e">可接受的拖动数据。</param>
        /// <returns>该拖动数据对应的数据。</returns>
        public object GetProjTreeData(System.Windows.DragEventArgs e)
        {
            // The drag payload is read as a string. A null or empty payload returns null without
            // looking anything up in the tree.
            string s = (string)e.Data.GetData(typeof(string));
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            else
            {
                int type;
                // GetOldPath turns the dragged string into the path form that GetData takes. The
                // type it also reports is not used here.
                s = MTreeCore.GetOldPath(s, out type);
                return GetProjTreeData(s);
            }
        }


        /// <summary>
        /// 重置项目树。
        /// </summary>
        /// <param name="reserved_folders">保留文件夹不进行重置。</param>
        public void ResetProjTree(bool reserved_folders)
        {
            // The order matters. Folders are saved before InitializeStructure and Reset rebuild
            // the tree, and they are restored afterwards; skipping the save would lose them in the
            // reset.
            if (reserved_folders)
            {
                projtree.SaveFolders();
            }
            projtree.InitializeStructure();
            projtree.Reset();
            if (reserved_folders)
            {
                projtree.RestoreFolders();
            }
        }

        /// <summary>
        /// 更新项目树的指令集合。
        /// </summary>
        public void UpdateProjTreeInsts()
        {
            projtree.InitializeInstructions();
        }

        /// <summary>
        /// 获取目前所有项目树文件夹。
        /// </summary>
        /// <returns>项目树文件夹枚举。</returns>
        public IEnumerable<IProjTreeFolder> GetProjTreeFolders()
        {
            // The folders are read on the UI thread, and the result goes back to a caller that may
            // be on another thread once the read completes.
            return Dispatcher.Invoke(() => projtree.GetFolders());
        }

        /// <summary>
        /// 增加项目树文件夹。
        /// </summary>
        /// <param name="foldername">文件夹名称。</param>
        /// <param name="path">文件夹路径。</param>
        /// <param name="usepassword">使用密码。</param>
        /// <param name="password">密码。</param>
        public void AddProjTreeFolder(string foldername, string path, bool usepassword, MD5String password)
        {
            // Runs on the UI thread and blocks the caller until the folder has been added.
            Dispatcher.Invoke(() => projtree.AddFolder(foldername, path, usepassword, password));
        }

        /// <summary>
        /// 设置项目树文件夹。
        /// </summary>
        /// <param name="oldfolder">要设置的项目树文件夹。</param>
        /// <param name="newfolder">使用设置的项目树文件夹。</param>
        public void SetProjTreeFolder(IProjTreeFolder oldfolder, IProjTreeFolder newfolder)
        {
            // Runs on the UI thread, like AddProjTreeFolder.
            Dispatcher.Invoke(() => projtree.SetFolder(oldfolder, newfolder));
        }

        /// <summary>
        /// 检查文件夹更改。
        /// </summary>
        /// <param name="errorfolder">错误的文件夹。</param>
        /// <returns>检查状态。</returns>
        public int CheckFolderChange(out IProjTreeFolder errorfolder)
        {
            // The status code and the folder reported as faulty come straight from the project
            // tree.
            return projtree.CheckFolderChange(out errorfolder);
        }

        /// <summary>
        /// 在文件夹发生更改后更新路径。
        /// </summary>
        public void UpdatePathAfterFolderChanged()
        {
            projtree.UpdatePathAfterFolderChanged();
        }

        /// <summary>
        /// 项目树保存文件并附加文件头。
        /// </summary>
        /// <param name="header">文件头。</param>
        public void ProjTreeSaveFile(ProjectHeader header)
        {
            projtree.Save(header);
        }

        /// <summary>
        /// 读取项目。
        /// </summary>
        public void ProjTreeLoadFile()
        {
            projtree.LoadFile();
        }

        /// <summary>
        /// 根据所要求的对象检查所有引用这些对象的项目树条目密码。
        /// </summary>
        /// <param name="obj">要求的对象。</param>
        /// <param name="next">后续操作。</param>
        public void CheckPassword(object obj, Action next)
        {
            // The follow-up action is handed to the project tree, which decides whether and when
            // it runs.
            projtree.CheckPassword(obj, next);
        }

        /// <summary>
        /// 根据所要求的对象集合检查所有引用这些对象的项目树条目密码。
        /// </summary>
        /// <param name="objs">要求的对象集合。</param>
        /// <param name="next">后续操作。</param>
        public void CheckPassword(IEnumerable<object> objs, Action next)
        {
            projtree.CheckPassword(objs, next);
        }

        /// <summary>
        /// 检查所有项目树条目密码。
        /// </summary>
        /// <param name="next">后续操作。</param>
        public void CheckPassword(IEnumerable<IProjTreeItem> items, Action next)
        {
            projtree.CheckPassword(items, next);
        }

        #endregion ProjectTree

        #region Help

        /// <summary>
        /// 初始化帮助树。
        /// </summary>
        public void InitializeHelp()
        {
            // The Chinese documentation folder is the default. Any other interface language
            // switches both paths to Documents_Eng.
            string path_macro = $"{Common.App.Path}/Documents/MacroMap.csv";
            string path_catalog = $"{Common.App.Path}/Documents/Catalog.md";

            if (Common.App.LS.Lang != Common.Langs.LangSystem.CHINESE)
            {
                path_macro = $"{Common.App.Path}/Documents_Eng/MacroMap.csv";
                path_catalog = $"{Common.App.Path}/Documents_Eng/Catalog.md";
            }

            // Each loop reads two cells, a key and then a value. Empty keys are skipped. A key
            // already present in MMDMacro.Map keeps its earlier value, so later duplicates are
            // ignored.
            using (CsvReader reader = new CsvReader(path_macro))
            {
                while (!reader.EndOfStream)
                {
                    var key = reader.Read();
                    var value = reader.Read();
                    if (!string.IsNullOrEmpty(key))
                    {
                        if (!MMDMacro.Map.ContainsKey(key))
                        {
                            MMDMacro.Map.Add(key, value);
                        }
                    }
                }
            }

            // The catalog is parsed into a paragraph tree, and the translator is disposed once the
            // help tree has been built.
            using (MMDTranslator translator = new MMDTranslator(path_catalog, null))
            {
                MMDParagraph doc = translator.Translate();
                // The root is a parentless folder named Root. The parent variable tracks where new
                // pages attach. The dict maps each page's Path to its item so that later section
                // headers can find their parent.
                HelpTreeItem root = new HelpTreeItem(null);
                HelpTreeItem parent = root;
                Dictionary<string, HelpTreeItem> dict = new Dictionary<string, HelpTreeItem>();

                root.E = Common.Mains.HelpTrees.Enum_HelpTreeItem.Folder;
                root.Name = "Root";
                foreach (var item in doc.Items)
                {
                    // A top-level text line becomes a page under whatever parent is current, which
                    // starts as the root.
                    if (item is MMDTextLine)
                    {
                        MMDTextLine textline = (MMDTextLine)item;
                        var current = CreateHelpTreeItem(textline, parent);
                        if (current != null && !string.IsNullOrEmpty(current.Path) && !dict.ContainsKey(current.Path))
                        {
                            dict.Add(current.Path, current);
                        }
                    }
                    else if (item is MMDParagraph)
                    {
                        MMDParagraph par = (MMDParagraph)item;
                        // A paragraph whose last item is a paragraph is read as a section: its
                        // first item is the header and its last item holds the entries. A header
                        // of "end" stops the whole loop, so the rest of the catalog is ignored.
                        // Any other header sets parent by looking up its text in the dict.
                        if (par.Items.LastOrDefault() is MMDParagraph)
                        {
                            MMDTextLine first = (MMDTextLine)par.Items.FirstOrDefault();
                            MMDParagraph last = (MMDParagraph)par.Items.LastOrDefault();
                            if (first.GetFullText().Equals("end"))
                            {
                                break;
                            }
                            // If no Path matches the header, TryGetValue sets parent to null.
                            // Pages created then are not attached to the tree. The new parent also
                            // stays in effect for any items that follow.
                            dict.TryGetValue(first.GetFullText(), out parent);
                            par = last;
                        }

                        foreach (var pitem in par.Items)
                        {
                            if (pitem is MMDTextLine)
                            {
                                MMDTextLine textline = (MMDTextLine)pitem;
                                // Only lines whose Capital is zero or less become pages; every
                                // other line in the section is skipped.
                                if (textline.Capital <= 0)
                                {
                                    var current = CreateHelpTreeItem(textline, parent);
                                    if (current != null && !string.IsNullOrEmpty(current.Path) && !dict.ContainsKey(current.Path))
                                    {
                                        dict.Add(current.Path, current);
                                    }
                                }
                            }
                        }
                    }
                }

                // The tree is published after the loop, including when the loop stopped at an
                // "end" header.
                helptree.Tree = root;
            }
        }

        /// <summary>
        /// Follows the chain of first runs down from the line and keeps the deepest hyperlink it
        /// meets. Without a hyperlink it returns null and adds nothing. The page takes the link
        /// text as its name and the link URL under the language's documentation folder as its file.
        /// A parent becomes a Folder as soon as it receives a child.
        /// </summary>
        protected HelpTreeItem CreateHelpTreeItem(MMDTextLine textline, HelpTreeItem parent)
        {
            MMDHyperlink link = null;
            for (; textline != null; textline = (MMDTextLine)textline.Runs.FirstOrDefault())
            {
                if (textline is MMDHyperlink)
                {
                    link = (MMDHyperlink)textline;
                }
            }

            if (link == null)
            {
                return null;
            }

            HelpTreeItem hti = new HelpTreeItem(parent);
            hti.E = Common.Mains.HelpTrees.Enum_HelpTreeItem.Page;
            hti.Name = link.GetFullText();
            hti.Filename = $"{Common.App.Path}/Documents/{link.Url}";
            if (Common.App.LS.Lang != Common.Langs.LangSystem.CHINESE)
            {
                hti.Filename = $"{Common.App.Path}/Documents_Eng/{link.Url}";
            }
            // With a null parent the page is still returned, and InitializeHelp may still register
            // it in the dict, but it does not appear in the tree.
            if (parent != null)
            {
                parent.E = Common.Mains.HelpTrees.Enum_HelpTreeItem.Folder;
                parent.Children.Add(hti);
            }
            return hti;
        }

        /// <summary>
        /// 获取帮助主页。
        /// </summary>
        /// <returns>帮助主页。</returns>
        public IHelpPage GetHelpHomePage()
        {
            // The home page wraps the item at index 0 of the help tree.
            return new HelpPage((HelpTreeItem)helptree.Tree[0]);
        }

        /// <summary>
        /// 输入一个文献链接。
        /// </summary>
        /// <param name="url">文件路径。</param>
        public void Help_Enter(string url)
        {
            // The first open help page is reused; otherwise the home page is opened. It is shown
            // before navigating so the link opens in a visible page.
            IHelpPage hpage = MainTab.Help_First();
            if (hpage == null)
            {
                hpage = GetHelpHomePage();
            }
            MainTab.Item_Show(hpage);
            MainTab.Help_Enter(url);
        }

        /// <summary>
        /// 在帮助界面浏览历史中后退。
        /// </summary>
        public void Help_Back()
        {
            // History navigation is kept by the main tab's help page.
            MainTab.Help_Back();
        }

        /// <summary>
        /// 在帮助界面浏览历史中前进。
        /// </summary>
        public void Help_Next()
        {
            MainTab.Help_Next();
        }

        /// <summary>
        /// 是否能在帮助界面浏览历史中后退。
        /// </summary>
        /// <returns>能否后退。</returns>
        public bool Help_CanBack()
        {
            return MainTab.Help_CanBack();
        }

        /// <summary>
        /// 是否能在帮助界面浏览历史中前进。
        /// </summary>
        /// <returns>能否前进。</returns>
        public bool Help_CanNext()
        {
            return MainTab.Help_CanNext();
        }

        /// <summary>
        /// 在帮助协面浏览历史中前往起点。
        /// </summary>
        public void Help_Home()
        {
            MainTab.Help_Home();
        }

        /// <summary>
        /// 在帮助界面查找文本，初始化。
        /// </summary>
        /// <param name="url">文档路径。</param>
        /// <param name="findtext">查找文本。</param>
        public void Help_FindStart(string url, string findtext)
        {
            // Same page selection as Help_Enter, after which the search starts in that page.
            IHelpPage hpage = MainTab.Help_First();
            if (hpage == null)
            {
                hpage = GetHelpHomePage();
            }
            MainTab.Item_Show(hpage);
            MainTab.Help_FindStart(url, findtext);
        }

        #endregion Help

        #region Project

        /// <summary>
        /// 开始开启项目。
        /// </summary>
        public void ProjectOpeningBegin()
        {
            // Both panels stay frozen until ProjectOpeningEnd runs, so the two calls must be
            // paired.
            Dispatcher.Invoke(() =>
            {
                projtree.IsFreeze = true;
                valelem.IsFreeze = true;
            });
        }

        /// <summary>
        /// 结束开启项目。
        /// </summary>
        public void ProjectOpeningEnd()
        {
            Dispatcher.Invoke(() =>
            {
                // Unfreezing and the load-done message happen together on the UI thread.
                projtree.IsFreeze = false;
                valelem.IsFreeze = false;
                UnderlineMessage = Common.Properties.Resources.Message_ProjectLoadDone;
            });
        }

        /// <summary>
        /// 开始保存项目。
        /// </summary>
        public void ProjectSaveingBegin()
        {
        }

        /// <summary>
        /// 结束保存项目。
        /// </summary>
        public void ProjectSaveingEnd()
        {
            // Once the window is closed, no message is set and no Dispatcher call is made.
            if (isclosed)
            {
                return;
            }
            Dispatcher.Invoke(() =>
            {
                UnderlineMessage = Common.Properties.Resources.Message_ProjectSaveDone;
            });
        }

        /// <summary>
        /// 开始执行向导。
        /// </summary>
        public void WizardBegin()
        {
        }

        /// <summary>
        /// 结束执行向导。
        /// </summary>
        public void WizardEnd()
        {
            // The wizard-done message is set on the UI thread, so this can be called from any
            // thread.
            Dispatcher.Invoke(() =>
            {
                UnderlineMessage = Common.Properties.Resources.Message_WizardDone;
            });
        }
        #endregion Project

        #region SingleUsed

        /// <summary>
        /// 进入单用户模式。
        /// </summary>
        public void EnterSingleUsedMode()
        {
            // The layout is swapped: several elements are removed from their numbered slots, and
            // suwidget takes slot 9, which widget leaves. The window is then set to Normal state.
            Dispatcher.Invoke(() =>
            {
                Remove(9, widget);
                Remove(2, filebutton);
                Remove(2, topleftmask);
                Remove(3, filepopup);
                Remove(0, datagridexpand);
                Remove(0, backanim);
                Add(9, suwidget);
                IsSingleUsed = true;
                WindowState = System.Windows.WindowState.Normal;
                // Uploading is blocked only when a project, its parameters and a password object
                // all exist.
                if (App.MC.Pro?.Para?.Password != null)
                {
                    App.MC.Pro.Para.Password.CannotUpload = true;
                }
            });
        }

        /// <summary>
        /// 更新单用户模式。
        /// </summary>
        public void UpdateSingleUsedMode()
        {
            // Refreshes the single-user widget that EnterSingleUsedMode put in place.
            suwidget.Update();
        }
        #endregion SingleUsed

        #region CAD

        /// <summary>
        /// 展出绘图编辑器界面。
        /// </summary>
        public void ShowCADEditor()
        {
            // The CAD editor is created on first use. The second check means nothing is shown if
            // CAD is still null after creation.
            if (CAD == null)
            {
                App.MC.CreateCAD();
            }
            if (CAD != null)
            {
                maintab.Item_Show(CAD);
            }
        }
        #endregion CAD

        #region MiscPrivate

        /// <summary>
        /// 获取错误项创建器。
        /// </summary>
        public Common.Mains.ErrorLists.IErrorItemCreator GetErrorItemCreator()
        {
            // A new creator is returned on every call.
            return new ErrorItemCreator();
        }

        /// <summary>
        /// 获取警告项创建器。
        /// </summary>
        public Common.Mains.ErrorLists.IWarningItemCreator GetWarningItemCreator()
        {
            return new WarningItemCreator();
        }

        /// <summary>
        /// 获取当前错误项集合。
        /// </summary>
        public IList GetErrorItems()
        {
            // The error list is read on the UI thread, and the list reference itself is returned.
            return Dispatcher.Invoke(() =>
            {
                return errorlist.List;
            });
        }

        /// <summary>
        /// 应用错误句。
        /// </summary>
        public void ApplyErrorItems(IEnumerable items)
        {
            Dispatcher.Invoke(() =>
            {
                // The items are copied into a new List<object> on the UI thread before being
                // assigned.
                errorlist.List = items.Cast<object>().ToList();
            });
        }

        /// <summary>
        /// 将输出法转化为英文半角。
        /// </summary>
        public void ImeEnglish()
        {
            // The hotkey is sent only when the current thread's keyboard layout is an IME;
            // otherwise nothing happens.
            if (!Win32Helper.ImmIsIME(Win32Helper.GetKeyboardLayout(0)))
            {
                return;
            }
            Win32Helper.ImmSimulateHotKey(new System.Windows.Interop.WindowInteropHelper(this).Handle, 0x70);
        }

        #endregion MiscPrivate

        /// <summary>
        /// 图源、颜色相关内容应用图形配置。
        /// </summary>
        public void ApplyFontAndColor()
        {
            // Any exception from the brush lookups is caught and ignored, so the remaining steps
            // still run and the brushes keep their previous values.
            try
            {
                LadViewItem.Brush_NetworkTitle = App.RS[Enum_ColorUsage.LadView_Title, Enum_ColorStatus.Background].Brush;
                LadViewItem.Brush_Multi = App.RS[Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Background].Brush;
                LadViewItem.Brush_Line_Multi = App.RS[Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Border].Brush;
            }
            catch (Exception)
            {
            }
            // Shared static styles are refreshed and their cached sizes invalidated before the
            // view instances and panels below reapply their settings.
            LadViewItem.ApplyConfig();
            LadViewItem.InvalidateWidthAndHeight();
            SfcItemView.ApplyConfig();
            SfcItemView.InvalidateWidthAndHeight();
            LadRulerItem.VisualStyle.ApplyConfig();
            Draverio.View.GXWorks3.GXW3LadItemView.ApplyConfig();
            Draverio.View.GXWorks3.GXW3LadItemView.InvalidateWidthAndHeight();
            Draverio.View.GXWorks3.GXW3LadRuler.VisualStyle.ApplyConfig();
            Draverio.View.GXWorks3.GXW3LadLineComment.VisualStyle.ApplyConfig();
            // Each registered view in these three collections reapplies its own fonts and colours.
            App.FV.ForEach(_fv => _fv.ApplyFontAndColor());
            App.GCV.ForEach(_gcv => _gcv.ApplyFontAndColor());
            App.PV.ForEach(_pv => _pv.ApplyFontAndColor());
            MUIGlobal.Now.ApplyFontAndColor();
            MenuBarGroup.ApplyColor();
            MenuBarButton.ApplyColor();
            maintab.ApplyConfig();
            widget.ApplyConfig();
            projtree.ApplyConfig();
            helptree.ApplyConfig();
            valelem.ApplyConfig();
            valinit.ApplyConfig();
            valmoni.ApplyConfig();
            iaview.ApplyConfig();
            errorlist.ApplyConfig();
            ladargs.ApplyConfig();
            breakpoint.ApplyConfig();
            filebutton.ApplyConfig(); //Draw Icon
            compare.ApplyConfig();
            udvtoolbox.ApplyConfig();
            poustree.ApplyConfig();
            csdevicetree.ApplyConfig();
            cstoolboxtree.ApplyConfig();

            // The dock is updated last, after every panel has its new configuration.
            ApplyFontAndColorToDock();
        }
    }
}
