/*
 * Connects the main window to its panels and shared services: it routes find and replace results,
 * wraps project-tree operations, builds the help tree from a Markdown catalog, reports project
 * load and save status, switches to single-used mode, manages error lists, and reapplies fonts and
 * colors. Several methods wrap their work in Dispatcher.Invoke, which runs it on the UI thread and
 * blocks the caller until it finishes, so worker threads can call them. ProjectOpeningBegin and
 * ProjectOpeningEnd form a pair around a load. GetHelpHomePage reads the tree that InitializeHelp
 * assigns to helptree, so InitializeHelp has to run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace Draverio
{
    public partial class MainWindow
    {
        /// <summary>
        /// Checks run in a fixed order and the first match wins. The two tab checks need keyboard
        /// focus inside maintab and look at the type of its selected item; an item that implements
        /// both interfaces yields MS. The else belongs only to the last if, so every unmatched case
        /// reaches None.
        /// </summary>
        public Common.UI.Focus.Enum_GlobalFocusTarget GetFocusView()
        {
            if(valelem.IsKeyboardFocusWithin)
                return Common.UI.Focus.Enum_GlobalFocusTarget.VarElem;

            if(valinit.IsKeyboardFocusWithin)
                return Common.UI.Focus.Enum_GlobalFocusTarget.VarInit;

            if(valmoni.IsKeyboardFocusWithin)
                return Common.UI.Focus.Enum_GlobalFocusTarget.VarMoni;

            if(maintab.IsKeyboardFocusWithin && maintab.SelectedItem is Common.Programs.Modbuses.IModbusSystem)
                return Common.UI.Focus.Enum_GlobalFocusTarget.MS;

            if(maintab.IsKeyboardFocusWithin && maintab.SelectedItem is Common.Programs.Modbuses.ISDOModbusSystem)
                return Common.UI.Focus.Enum_GlobalFocusTarget.SS;

            else
                return Common.UI.Focus.Enum_GlobalFocusTarget.None;
        }

        /// <summary>
        /// The task is cast to the concrete FindTask, so any other IFindTask implementation throws
        /// InvalidCastException. Sorting happens first so that every consumer below gets ordered
        /// results.
        /// </summary>
        public void UpdateFind(Common.Mains.Finds.IFindTask _task)
        {
            View.Mains.Finds.FindTask task = (View.Mains.Finds.FindTask)_task;
            task.Sort();

            if(task.IsUpdateFind || task.IsUpdateReplace || task.BatchTask != null)
            {
                // Results whose Data is a unit-type text segment are dropped. This one filtered
                // list instance is then shared by the find panel, the replace panel and the batch
                // task, while the project tree at the end still gets the unfiltered task.Results.
                var notList = task.Results.Where(
                    _result => !(_result.Data is Common.Mains.Finds.IUnitTypeTextSegment)
                ).ToList();

                if(task.IsUpdateFind)
                    find.Items = notList;

                if(task.IsUpdateReplace)
                    replace.Items = notList;

                if(task.BatchTask != null)
                {
                    // Clearing before AddRange makes the batch task hold only this search's items,
                    // not items left from an earlier run. The replace runs right after the list is
                    // filled, and the status message follows it.
                    task.BatchTask.ReplaceItems.Clear();
                    task.BatchTask.ReplaceItems.AddRange(notList);
                    replace.Replace(task.BatchTask);
                    Common.App.MW.ShowUnder(Common.Properties.Resources.Message_BatchReplacedFoundItems);
                }
            }

            if(task.IsUpdateProTree)
                projtree.SetFindResults(task.Results);
        }

        /// <summary>
        /// Forwards the same function-block change to both result panels so they stay in step.
        /// </summary>
        public void UpdateFind(Common.Programs.FuncBlocks.FuncBlockChangedEventArgs e)
        {
            find.Update(e);
            replace.Update(e);
        }

        public void UpdateFind()
        {
            find.UpdateAndCastRemoved();
            replace.UpdateAndCastRemoved();
        }

        /// <summary>
        /// Copies the task's entries by index, casting each to FindResult; a different entry type
        /// throws. The replace panel gets the list only when IsUpdateReplace is set.
        /// </summary>
        public void UpdateReplace(Common.Mains.Finds.IReplaceTask task)
        {
            List<View.Mains.Finds.FindResult> collection = new List<View.Mains.Finds.FindResult>();

            for(int i = 0; i < task.Count; i++)
                collection.Add((View.Mains.Finds.FindResult)task[i]);

            if(task.IsUpdateReplace)
                replace.Items = collection;
        }

        /// <summary>
        /// Dispatches on which spot board core is active. With a null SpotBoardCore the switch
        /// value is null, no case matches and nothing happens.
        /// </summary>
        public void FindPrevious()
        {
            switch(maintab.LadView.SpotBoardCore?.E)
            {
                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.Find:
                    // The selection moves back only while a previous row exists: at SelectedIndex
                    // 0 the test is -1 >= 0, which is false, so it stays on 0.
                    if(find.SelectedItem != null && find.SelectedIndex - 1 >= 0)
                        find.SelectedIndex--;
                    break;

                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.Replace:
                    if(replace.SelectedItem != null && replace.SelectedIndex - 1 >= 0)
                        replace.SelectedIndex--;
                    break;

                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.ProjTree:
                    projtree.FindPrevious();
                    break;

                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.IA:
                    iaview.FindPrevious();
                    break;
            }
        }

        public void FindNext()
        {
            switch(maintab.LadView.SpotBoardCore?.E)
            {
                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.Find:
                    // With 5 items and SelectedIndex 4 the test is 5 < 5, which is false, so the
                    // selection stays on the last row.
                    if(find.SelectedItem != null && find.SelectedIndex + 1 < find.Items.Count)
                        find.SelectedIndex++;
                    break;

                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.Replace:
                    if(replace.SelectedItem != null && replace.SelectedIndex + 1 < replace.Items.Count)
                        replace.SelectedIndex++;
                    break;

                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.ProjTree:
                    projtree.FindNext();
                    break;

                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.IA:
                    iaview.FindNext();
                    break;
            }
        }

        public void ReplaceSelection()
        {
            replace.ReplaceSelection();
        }

        public void ReplaceAll()
        {
            replace.ReplaceAll();
        }

        /// <summary>
        /// Applies the same text-segment filter as UpdateFind, but only fills the replace panel; no
        /// replacement is performed here.
        /// </summary>
        public void UpdateBatchReplace(Common.Mains.Finds.IBatchReplaceTask _task)
        {
            View.Mains.Finds.BatchReplaceTask task = (View.Mains.Finds.BatchReplaceTask)_task;
            task.Sort();

            var notList = task.BatchReplaceResults.Where(
                _result => !(_result.Data is Common.Mains.Finds.IUnitTypeTextSegment)
            ).ToList();

            replace.Items = notList;
        }

        public void UpdateCompare()
        {
            compare.Update();
        }

        #region OutputおよびProjTreeの関連メソッド群

        public void Output(string format, params object[] args)
        {
            output.Append(format, args);
        }

        public Common.Mains.ProjTrees.IProjTreeItem GetProjTreeSelectedItem() // 現在選択されているアイテムを取得する.
        {
            return projtree.GetSelectedItem();
        }

        public Common.Mains.ProjTrees.IProjTreeItem GetProjTreeSbrEntry()
        {
            return projtree.GetSbrEntry();
        }

        public Common.Mains.ProjTrees.IProjTreeItem GetProjTreeFbkEntry()
        {
            return projtree.GetFbkEntry();
        }

        public object GetProjTreeData(string path)
        {
            return projtree.GetData(path);
        }

        /// <summary>
        /// The drag payload is read as a string. A missing or empty one returns null. GetOldPath
        /// turns it into a tree path, the depth it reports is ignored, and the lookup goes through
        /// the path overload.
        /// </summary>
        public object GetProjTreeData(DragEventArgs e)
        {
            string format = (string)e.Data.GetData(typeof(string));

            if(string.IsNullOrEmpty(format))
                return null;

            int depth = 0;
            string oldPath = Common.UI.TreeViews.MTreeCore.GetOldPath( format, out depth );
            return GetProjTreeData( oldPath );
        }

        /// <summary>
        /// When reserved_folders is true, folders are saved before InitializeStructure and Reset
        /// rebuild the tree and restored afterward; when false, the rebuild runs without that
        /// capture.
        /// </summary>
        public void ResetProjTree(bool reserved_folders)
        {
            if(reserved_folders)
                projtree.SaveFolders();
            projtree.InitializeStructure();
            projtree.Reset();
            if(reserved_folders)
                projtree.RestoreFolders();
        }

        public void UpdateProjTreeInsts()
        {
            projtree.InitializeInstructions();
        }

        /// <summary>
        /// Dispatcher.Invoke runs the read on the UI thread and hands its result back to a caller
        /// on any thread.
        /// </summary>
        public IEnumerable<Common.Mains.ProjTrees.IProjTreeFolder> GetProjTreeFolders()
        {
            return Dispatcher.Invoke(() => 
            {
                return projtree.GetFolders();
            });
        }

        /// <summary>
        /// Dispatcher.Invoke marshals the add to the UI thread and waits for it to complete.
        /// </summary>
        public void AddProjTreeFolder(string foldername, string path, bool usepassword, Common.Collection.MD5String password )
        {
            Dispatcher.Invoke(() =>
            {
                projtree.AddFolder(foldername, path, usepassword, password);
            });
        }

        /// <summary>
        /// The swap runs synchronously on the UI thread through Dispatcher.Invoke.
        /// </summary>
        public void SetProjTreeFolder(Common.Mains.ProjTrees.IProjTreeFolder oldfolder, Common.Mains.ProjTrees.IProjTreeFolder newfolder)
        {
            Dispatcher.Invoke(() =>
            {
                projtree.SetFolder(oldfolder, newfolder);
            });
        }

        /// <summary>
        /// Passes the project tree's int result and its out error folder straight through.
        /// </summary>
        public int CheckFolderChange(out Common.Mains.ProjTrees.IProjTreeFolder errorfolder)
        {
            return projtree.CheckFolderChange(out errorfolder);
        }

        public void UpdatePathAfterFolderChanged()
        {
            projtree.UpdatePathAfterFolderChanged();
        }

        public void ProjTreeSaveFile(Common.Files.ProjectHeader header)
        {
            projtree.Save(header);
        }

        public void ProjTreeLoadFile()
        {
            projtree.LoadFile();
        }

        public void CheckPassword(object obj, Action next)
        {
            projtree.CheckPassword(obj, next);
        }

        public void CheckPassword(IEnumerable<object> objs, Action next)
        {
            projtree.CheckPassword(objs, next);
        }

        public void CheckPassword(IEnumerable<Common.Mains.ProjTrees.IProjTreeItem> items, Action next)
        {
            projtree.CheckPassword(items, next);
        }

        #endregion

        #region HelpTree

        /// <summary>
        /// Language 1 reads from Documents; every other value reads from Documents_Eng. The CSV
        /// fills the macro map first, and the catalog is then translated into the help tree.
        /// </summary>
        public void InitializeHelp()
        {
            string csvpath = string.Format( "{0}/Documents/MacroMap.csv", Common.App.Path );
            string mdpath = string.Format( "{0}/Documents/Catalog.md", Common.App.Path );

            if(Common.App.LS.Lang != 1)
            {
                csvpath = string.Format( "{0}/Documents_Eng/MacroMap.csv", Common.App.Path );
                mdpath = string.Format( "{0}/Documents_Eng/Catalog.md", Common.App.Path );
            }

            using( Common.IO.CsvReader csv = new Common.IO.CsvReader( csvpath ) )
            {
                // Each pass reads two fields as a key and value pair. Empty keys are skipped and
                // keys already in the map are kept, so the first value loaded wins, including
                // values left by an earlier call.
                while(!csv.EndOfStream)
                {
                    string key = csv.Read();
                    string value = csv.Read();

                    if(!string.IsNullOrEmpty( key ) && !MarkDown.Core.MMDMacro.Map.ContainsKey( key ))
                        MarkDown.Core.MMDMacro.Map.Add( key, value );
                }
            }

            using( MarkDown.Core.MMDTranslator tr = new MarkDown.Core.MMDTranslator( mdpath, null ) )
            {
                MarkDown.Core.MMDParagraph final = tr.Translate();
                // The root has no parent and is marked HasChildren from the start. The map looks
                // up items by their Path when a later paragraph names its parent.
                View.Mains.HelpTrees.HelpTreeItem root = new View.Mains.HelpTrees.HelpTreeItem((View.Mains.HelpTrees.HelpTreeItem)null);
                View.Mains.HelpTrees.HelpTreeItem parent = root;
                Dictionary<string, View.Mains.HelpTrees.HelpTreeItem> map = new Dictionary<string, View.Mains.HelpTrees.HelpTreeItem>();

                root.E = Common.Mains.HelpTrees.Enum_HelpTreeItem.HasChildren;
                root.Name = "Root";

                // Top-level text lines become children of the current parent. That parent begins
                // as root and changes whenever a nested paragraph names one, and it stays changed
                // for the items that follow.
                foreach(MarkDown.Core.MMDInline inline in final.Items)
                {
                    if(inline is MarkDown.Core.MMDTextLine)
                    {
                        MarkDown.Core.MMDTextLine textline = (MarkDown.Core.MMDTextLine)inline;
                        View.Mains.HelpTrees.HelpTreeItem child = CreateHelpTreeItem(textline, parent);

                        if(child != null && !string.IsNullOrEmpty( child.Path ) && !map.ContainsKey( child.Path ))
                            map.Add( child.Path, child );
                    }

                    else if(inline is MarkDown.Core.MMDParagraph)
                    {
                        MarkDown.Core.MMDParagraph para = (MarkDown.Core.MMDParagraph)inline;
                        MarkDown.Core.MMDInline last = para.Items.LastOrDefault();

                        // A paragraph whose last item is itself a paragraph counts as a titled
                        // section: its first item is the title line and the last item holds the
                        // entries.
                        if(last is MarkDown.Core.MMDParagraph)
                        {
                            // The direct cast throws if the first item is not a text line.
                            MarkDown.Core.MMDTextLine titleline = (MarkDown.Core.MMDTextLine)para.Items.FirstOrDefault();
                            MarkDown.Core.MMDParagraph lastpara = (MarkDown.Core.MMDParagraph)last;

                            // A section titled "end" stops the whole scan; items after it are
                            // never read.
                            if(titleline.GetFullText().Equals( "end" ))
                                break;

                            // The title text is matched against item paths. When no item matches,
                            // TryGetValue sets parent to null, so later entries are built but not
                            // attached until a later section sets a parent again.
                            map.TryGetValue( titleline.GetFullText(), out parent );
                            para = lastpara;
                        }

                        foreach(MarkDown.Core.MMDInline item in para.Items)
                        {
                            if(item is MarkDown.Core.MMDTextLine)
                            {
                                MarkDown.Core.MMDTextLine textline = (MarkDown.Core.MMDTextLine)item;

                                // Only lines whose Capital is zero or less become entries; the
                                // rest are skipped.
                                if(textline.Capital <= 0)
                                {
                                    View.Mains.HelpTrees.HelpTreeItem child = CreateHelpTreeItem(textline, parent);

                                    if(child != null && !string.IsNullOrEmpty( child.Path ) && !map.ContainsKey( child.Path ))
                                        map.Add( child.Path, child );
                                }

                            }
                        }
                    }
                }

                helptree.Tree = root;
            }
        }

        /// <summary>
        /// Walks down the chain of first runs and keeps the deepest hyperlink it meets. A line with
        /// no hyperlink yields null and nothing is added.
        /// </summary>
        protected View.Mains.HelpTrees.HelpTreeItem CreateHelpTreeItem(MarkDown.Core.MMDTextLine textline, View.Mains.HelpTrees.HelpTreeItem parent)
        {
            MarkDown.Core.MMDHyperlink link = null;

            while( textline != null )
            {
                if(textline is MarkDown.Core.MMDHyperlink)
                    link = (MarkDown.Core.MMDHyperlink)textline;
                // The direct cast throws if a first run is not a text line; a line without runs
                // ends the walk.
                textline = (MarkDown.Core.MMDTextLine)textline.Runs.FirstOrDefault();
            }

            if(link == null)
                return null;

            View.Mains.HelpTrees.HelpTreeItem child = new View.Mains.HelpTrees.HelpTreeItem(parent);
            child.E = Common.Mains.HelpTrees.Enum_HelpTreeItem.NoChildren;
            child.Name = link.GetFullText();
            // The Url is resolved under the same language-dependent folder that InitializeHelp
            // uses.
            child.Filename = string.Format("{0}/Documents/{1}", Common.App.Path, link.Url);

            if(Common.App.LS.Lang != 1)
                child.Filename = string.Format("{0}/Documents_Eng/{1}", Common.App.Path, link.Url);

            // A null parent leaves the child detached. Otherwise the parent is marked HasChildren,
            // since it may have been created as NoChildren.
            if(parent != null)
            {
                parent.E = Common.Mains.HelpTrees.Enum_HelpTreeItem.HasChildren;
                parent.Children.Add( child );
            }

            return child;
        }

        public Common.Mains.HelpTrees.IHelpPage GetHelpHomePage()
        {
            // Builds the home page from the first entry of the tree assigned by InitializeHelp.
            return new View.Mains.HelpTrees.HelpPage( (View.Mains.HelpTrees.HelpTreeItem)helptree.Tree[0] );
        }

        /// <summary>
        /// A help page is opened first if none exists, and shown, so the navigation that follows
        /// always has a page to act on.
        /// </summary>
        public void Help_Enter(string url)
        {
            Common.Mains.HelpTrees.IHelpPage page = MainTab.Help_First();

            if(page == null) // 添付文書の未オープンの場合は表示する.
                page = GetHelpHomePage();
            MainTab.Item_Show( page );

            MainTab.Help_Enter( url );
        }

        public void Help_Back()
        {
            MainTab.Help_Back();
        }

        public void Help_Next()
        {
            MainTab.Help_Next();
        }

        public bool Help_CanBack()
        {
            return MainTab.Help_CanBack();
        }

        public bool Help_CanNext()
        {
            return MainTab.Help_CanNext();
        }

        public void Help_Home()
        {
            MainTab.Help_Home();
        }

        /// <summary>
        /// Uses the same open-then-show step as Help_Enter before starting the search.
        /// </summary>
        public void Help_FindStart(string url, string findtext)
        {
            Common.Mains.HelpTrees.IHelpPage page = MainTab.Help_First();

            if(page == null) // 添付文書の未オープンの場合は表示する.
                page = GetHelpHomePage();
            MainTab.Item_Show( page );

            MainTab.Help_FindStart(url, findtext);
        }

        #endregion

        #region ProjectLoadAndSave or WizardCreate

        /// <summary>
        /// Freezes the project tree and the variable element view during a load. ProjectOpeningEnd
        /// clears both flags, so each Begin needs a matching End.
        /// </summary>
        public void ProjectOpeningBegin()
        {
            Dispatcher.Invoke(() =>
            {
                projtree.IsFreeze = true;
                valelem.IsFreeze = true;
            });
        }

        public void ProjectOpeningEnd()
        {
            Dispatcher.Invoke(() => 
            {
                projtree.IsFreeze = false;
                valelem.IsFreeze = false;
                UnderlineMessage = Common.Properties.Resources.Message_ProjectLoadDone;
            });
        }

        public void ProjectSaveingBegin()
        {
        }

        /// <summary>
        /// Once the window is closed, the status update is skipped and nothing is dispatched.
        /// </summary>
        public void ProjectSaveingEnd()
        {
            if(isclosed)
                return;
            Dispatcher.Invoke(() =>
            {
                UnderlineMessage = Common.Properties.Resources.Message_ProjectSaveDone;
            });
        }

        public void WizardBegin()
        {

        }

        public void WizardEnd()
        {
            Dispatcher.Invoke(() =>
            {
                UnderlineMessage = Common.Properties.Resources.Message_WizardDone;
            });
        }

        #endregion

        #region SingleUsedMode

        /// <summary>
        /// Removes the standard parts and puts suwidget in the slot index widget used. It restores
        /// the window to Normal, and when the project's password settings exist it sets
        /// CannotUpload.
        /// </summary>
        public void EnterSingleUsedMode()
        {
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
                WindowState = WindowState.Normal;

                if(Common.App.MC.Pro?.Para?.Password != null)
                    Common.App.MC.Pro.Para.Password.CannotUpload = true;
            });
        }

        public void UpdateSingleUsedMode()
        {
            suwidget.Update();
        }

        #endregion

        #region Others

        /// <summary>
        /// After CreateCAD the editor is checked again, and the tab opens only if creation left
        /// one.
        /// </summary>
        public void ShowCADEditor()
        {
            if(CAD == null)
                Common.App.MC.CreateCAD();
            if(CAD != null)
                maintab.Item_Show(CAD);
        }

        public Common.Mains.ErrorLists.IErrorItemCreator GetErrorItemCreator()
        {
            return new View.Mains.ErrorLists.ErrorItemCreator();
        }

        public Common.Mains.ErrorLists.IWarningItemCreator GetWarningItemCreator()
        {
            return new View.Mains.ErrorLists.WarningItemCreator();
        }

        /// <summary>
        /// The list is read on the UI thread, and the caller gets the same list reference, not a
        /// copy.
        /// </summary>
        public IList GetErrorItems()
        {
            return Dispatcher.Invoke(() =>
            {
                return errorlist.List;
            });
        }

        /// <summary>
        /// The sequence is copied into a new List&lt;object&gt; on the UI thread, so later changes
        /// to the source do not reach the panel.
        /// </summary>
        public void ApplyErrorItems(IEnumerable items)
        {
            Dispatcher.Invoke(() =>
            {
                errorlist.List = items.Cast<object>().ToList();
            });
        }

        /// <summary>
        /// Returns at once unless the current thread's keyboard layout has an IME; otherwise it
        /// sends the hot key to this window's handle.
        /// </summary>
        public void ImeEnglish()
        {
            if(!Common.Win32Helper.ImmIsIME(Common.Win32Helper.GetKeyboardLayout(0)))
                return;
            Common.Win32Helper.ImmSimulateHotKey(new WindowInteropHelper(this).Handle, 112u);
        }

        #endregion

        /// <summary>
        /// Static styles are refreshed first, then open editors and the shared UI resource, then
        /// the panels inside the window, and the dock last.
        /// </summary>
        public void ApplyFontAndColor()
        {
            try
            {
                // Any exception while reading the brushes is swallowed, and whatever brushes were
                // set before stay in place.
                View.Programs.Ladders.LadViewItem.Brush_NetworkTitle = Common.App.RS[Common.UI.Colors.Enum_ColorUsage.NetworkName, Common.UI.Colors.Enum_ColorStatus.Normal].Brush;
                View.Programs.Ladders.LadViewItem.Brush_Multi = Common.App.RS[Common.UI.Colors.Enum_ColorUsage.MultiDefine, Common.UI.Colors.Enum_ColorStatus.Normal].Brush;
                View.Programs.Ladders.LadViewItem.Brush_Line_Multi = Common.App.RS[Common.UI.Colors.Enum_ColorUsage.MultiDefine, Common.UI.Colors.Enum_ColorStatus.Activate].Brush;
            }

            catch(Exception)
            {

            }

            // Each ApplyConfig comes before InvalidateWidthAndHeight, so the size invalidation
            // happens only after the new settings are in place.
            View.Programs.Ladders.LadViewItem.ApplyConfig();
            View.Programs.Ladders.LadViewItem.InvalidateWidthAndHeight();

            View.Programs.SFCs.SfcItemView.ApplyConfig();
            View.Programs.SFCs.SfcItemView.InvalidateWidthAndHeight();

            View.Programs.Ladders.Rulers.LadRulerItem.VisualStyle.ApplyConfig();
            View.GXWorks3.GXW3LadItemView.ApplyConfig();
            View.GXWorks3.GXW3LadItemView.InvalidateWidthAndHeight();
            View.GXWorks3.GXW3LadRuler.VisualStyle.ApplyConfig();

            // FuncBlockView.
            Common.App.FV.ForEach(_fv => _fv.ApplyFontAndColor());

            // GCodeEditor.
            Common.App.GCV.ForEach(_gcv => _gcv.ApplyFontAndColor());

            // POUEditor.
            Common.App.PV.ForEach(_pv => _pv.ApplyFontAndColor());

            // UIResource.
            Common.UI.MUIGlobal.Now.ApplyFontAndColor();

            // NarrowMenuBars.

            View.Mains.MenuBars.MenuBarGroup.ApplyColor();
            View.Mains.MenuBars.MenuBarButton.ApplyColor();

            // In MainWindow.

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

            filebutton.ApplyConfig();

            compare.ApplyConfig();

            udvtoolbox.ApplyConfig();

            poustree.ApplyConfig();
            csdevicetree.ApplyConfig();
            cstoolboxtree.ApplyConfig();

            // In Dock.

            ApplyFontAndColorToDock();
        }
    }
}
