/*
 * Routes the main window's WPF commands to the application command controller App.MC, builds the
 * dock panel layout, and exposes the selections of the variable list views to other code. Every
 * command binding goes through the same CanExecute and Executed handlers. The Executed handler
 * first asks DetermineTargetCommand, using the currently focused view, whether a generic tab
 * command should become a list-specific command, and otherwise runs the command as given.
 * InitializeDock fills the dock content list and the dockstatus and ext_dockstatus layout tables
 * that UpdateDock later chooses from, so it must run first; UpdateDock returns early while
 * dockstatus is still null. The Get and Focus helpers read the valelem, valinit, valmoni, ladargs
 * and maintab views directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Threading;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Draverio.Common;
using Draverio.Common.View;
using Draverio.Common.FILE;
using Draverio.Common.MDI;
using Draverio.Common.Collection;
using Draverio.Common.Calculate;
using Draverio.Common.Controls;
using Draverio.Common.Dock;
using Draverio.Common.Extension;
using Draverio.Common.FILE.SupportFile;
using Draverio.Common.Input;
using Draverio.Common.Mains.Drawing;
using Draverio.Common.Mains.ValLists.Monitor;
using Draverio.Common.Mains.ValLists.Monitor.Select;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Mains.ValLists.ValPaths;
using Draverio.Common.Mains.Windows;
using Draverio.Common.Mains.ToolBoxs;
using Draverio.Common.Translations;
using Draverio.Common.FILE.Project;
using Draverio.Common.FILE.Project.Supports;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Inputs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.LadCommands;
using Draverio.Common.Programs.Simulates;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Sequentials;
using Draverio.Common.Programs.Sequentials.Actions.NeoNodes.Actions;
using Draverio.Common.Programs.Sequentials.Caller;
using Draverio.Common.Programs.Sequentials.Controls;
using Draverio.Common.Programs.Sequentials.Controls.NodeNavigator;
using Draverio.Common.Programs.Sequentials.Items;
using Draverio.Common.Programs.Sequentials.Panel.Base;
using Draverio.Common.Programs.Sequentials.Simulates;
using Draverio.Common.Programs.Sequentials.Steps;
using Draverio.Common.Programs.Sequentials.Transitions;
using Draverio.Common.UI;
using Draverio.Common.UI.Controls;
using Draverio.Common.UI.Windows;
using Draverio.Common.UI.MenuItems;
using Draverio.Common.UI.Focus;
using Draverio.Common.Translations.Source;

using Draverio.Dialogs;
using Draverio.Dialogs.Settings;
using Draverio.Dialogs.AutoFinds;
using Draverio.Dialogs.ValMakes;
using Draverio.Dialogs.MoveValues;
using Draverio.Dialogs.LadArgCalcs;
using Draverio.Dialogs.Simulates;
using Draverio.Dialogs.Compares;

using Draverio.View;
using Draverio.Dock;
using Draverio.View.Configs;
using Draverio.View.Main;
using Draverio.View.Mains.Windows;
using Draverio.View.Mains.Windows.Scales;
using Draverio.View.Mains.ValLists;
using Draverio.View.Communications;
using Draverio.View.CAD;
using Draverio.View.ValTexts;
using Draverio.View.ValLists.ValElems;
using Draverio.View.ValLists.ValInits;
using Draverio.View.ValLists.ValMonis;
using Draverio.View.ValLists.ValPaths;
using Draverio.View.CodeSys;
using Draverio.View.CodeSys.Device;
using Draverio.View.CodeSys.Visual;
using Draverio.View.CodeSys.Resource;
using Draverio.View.CodeSys.Toolbox;
using Draverio.View.UDVs;
using Draverio.View.MotionControls;

using Draverio.Extensions.Interfaces;
using Draverio.UDVs;
using Draverio.UDVs.Interfaces;
using Draverio.MotionControls;
using Draverio.MotionControls.Devices;
using Draverio.MotionControls.Drives;
using Draverio.MotionControls.Drives.Registers;
using Draverio.MotionControls.Drives.Variables;

using MColor = System.Windows.Media.Color;
using Resource = Draverio.Common.Properties.Resources;

namespace Draverio
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        #region Comannds

        /// <summary>
        /// Binds every IMCommand supplied by App.MC, then the standard ApplicationCommands and the
        /// two ScaleBar commands, all to the same pair of handlers. Because of this, whether any of
        /// these commands is enabled is decided only by App.MC.CanExecute, and running one always
        /// passes through the focus-based redirection in CommandBinding_Executed.
        /// </summary>
        private void InitializeCommands()
        {
            //S 基本
            foreach (IMCommand mcmd in App.MC.GetCommands())
            {
                CommandBinding binding = new CommandBinding(mcmd, CommandBinding_Executed, CommandBinding_CanExecute);
                CommandBindings.Add(binding);
            }
            CommandBindings.Add(new CommandBinding(ApplicationCommands.New, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.SaveAs, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Find, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Replace, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.PrintPreview, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.CancelPrint, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, CommandBinding_Executed, CommandBinding_CanExecute));
            //E ScaleBarView のショートカットキー。相互にコマンドは使い回されているが、実行元は別々。
            CommandBindings.Add(new CommandBinding(ScaleBar.ScaleUp, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ScaleBar.ScaleDown, CommandBinding_Executed, CommandBinding_CanExecute));
        }
        /// <summary>
        /// Binds a command that is not covered by InitializeCommands to the same handlers, so it
        /// gets the same CanExecute check and the same focus-based redirection as the built-in
        /// commands.
        /// </summary>
        public void BindingCommand(ICommand command)
        {
            CommandBinding binding = new CommandBinding(command, CommandBinding_Executed, CommandBinding_CanExecute);
            CommandBindings.Add(binding);
        }
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enablement is delegated entirely to the controller, so menu items and shortcuts stay
            // in step with whatever App.MC reports for the command.
            e.CanExecute = App.MC.CanExecute(e.Command);
        }
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // GetFocusView reports which list has focus; DetermineTargetCommand uses it to turn a
            // generic tab command into a list-specific one. For example, TabAdd while the base
            // element list has focus becomes RangeElemTabAdd.
            var target = DetermineTargetCommand(GetFocusView(), MCommand.Get(e.Command));
            // Non means no list-specific variant applies, either because no recognised list has
            // focus or because that list has no mapping for this command, so the original routed
            // command is executed instead.
            if (target != Enum_MUICommand.Non)
            {
                App.MC.Execute(target);
            }
            else
            {
                App.MC.Execute(e.Command);
            }
        }
        internal bool CanExecute(ICommand cmd)
        {
            var mcmd = MCommand.Get(cmd);
            return false;
        }
        internal void Execute(ICommand cmd)
        {
            switch (MCommand.Get(cmd)?.E)
            {
                // Inserts a new row into the selected base element tab at the selected row. A
                // missing tab does nothing, and an Undefined tab only shows a message, because new
                // items are not inserted into that list.
                case Enum_MUICommand.InsertValElem:
                    {
                        #region STLの挿入リストに挿入する
                        IValElemTabItem tvtg = GetValElemTabItem();
                        if (tvtg == null)
                        {
                            return;
                        }
                        if (tvtg.E == Enum_ValElemTabItem.Undefined)
                        {
                            ShowUnder(Resource.Message_InsertNewItemInBaseElemList);
                            return;
                        }
                        int selectedindex = valelem.GetSelectedIndex();
                        // The insert happens only for an index inside the existing list. With 3
                        // items, index 2 inserts at position 2, while index -1 (no selection)
                        // inserts nothing.
                        if (selectedindex >= 0 && selectedindex < tvtg.OldList.Count)
                        {
                            tvtg.InsertAt(selectedindex);
                        }
                        // Scrolling the selected row into view depends only on a row being
                        // selected, not on whether an insert happened.
                        if (selectedindex >= 0)
                        {
                            valelem.SelectIntoView(selectedindex);
                        }
                        #endregion
                    }
                    return;
                // Same insert-then-scroll steps as the base element list, applied to the selected
                // tab of the range list and its selected row.
                case Enum_MUICommand.InsertValInit:
                    {
                        #region IECの挿入リストに挿入する
                        IValInitTabItem vitg = GetValInitTabItem();
                        int selectedindex = valinit.GetSelectedIndex();
                        if (selectedindex >= 0 && selectedindex < vitg.OldList.Count)
                        {
                            vitg.InsertAt(selectedindex);
                        }
                        if (selectedindex >= 0)
                        {
                            valinit.SelectIntoView(selectedindex);
                        }
                        #endregion
                    }
                    return;
                // Same insert-then-scroll steps, applied to the selected tab of the monitor list
                // and its selected row.
                case Enum_MUICommand.InsertValMoni:
                    {
                        #region 監視リストに挿入する
                        IValMoniTabItem vitg = GetValMoniTabItem();
                        int selectedindex = valmoni.GetSelectedIndex();
                        if (selectedindex >= 0 && selectedindex < vitg.OldList.Count)
                        {
                            vitg.InsertAt(selectedindex);
                        }
                        if (selectedindex >= 0)
                        {
                            valmoni.SelectIntoView(selectedindex);
                        }
                        #endregion
                    }
                    return;
                // Device argument rows are added to or removed from the ladargs view directly, not
                // through a tab.
                case Enum_MUICommand.InsertLadArg:
                    ladargs.Create();
                    return;
                case Enum_MUICommand.DeleteLadArg:
                    ladargs.RemoveSelection();
                    return;
            }
        }
        /// <summary>
        /// Maps a generic tab command to a command specific to the focused list. It returns Non
        /// when focus is Undefined, when the focused target is not one of the five lists handled
        /// here, or when that list has no mapping for the command; the caller then runs the
        /// original command.
        /// </summary>
        internal Enum_MUICommand DetermineTargetCommand(Enum_GlobalFocusTarget FocusTargetWindow, IMCommand Mcommand)
        {
            if (FocusTargetWindow == Enum_GlobalFocusTarget.Undefined)
            {
                return Enum_MUICommand.Non;
            }

            switch (FocusTargetWindow)
            {
                //E もしSTLの挿入リストならば
                case Enum_GlobalFocusTarget.BaseElem:
                    {
                        switch (Mcommand.E)
                        {
                            // In this list TabCopy maps to the insert command InsertValElem rather
                            // than to a copy command, so copy in the base element list inserts a
                            // new row through Execute.
                            case Enum_MUICommand.TabCut:
                                return Enum_MUICommand.InsertValElemTabCut;
                            case Enum_MUICommand.TabCopy:
                                return Enum_MUICommand.InsertValElem;
                            case Enum_MUICommand.TabPaste:
                                return Enum_MUICommand.InsertValElemTabPaste;
                            case Enum_MUICommand.TabUp:
                                return Enum_MUICommand.InsertValElemTabUp;
                            case Enum_MUICommand.TabDown:
                                return Enum_MUICommand.InsertValElemTabDown;
                            case Enum_MUICommand.TabAdd:
                                return Enum_MUICommand.RangeElemTabAdd;
                            case Enum_MUICommand.TabRemove:
                                return Enum_MUICommand.InsertValElemTabRemove;
                            default:
                                return Enum_MUICommand.Non;
                        }
                    }
                //E もしIECの挿入リストならば
                case Enum_GlobalFocusTarget.Range:
                    {
                        // The range list has no TabPaste case, so paste falls through to Non and
                        // the generic command runs unchanged.
                        switch (Mcommand.E)
                        {
                            case Enum_MUICommand.TabCut:
                                return Enum_MUICommand.InsertValInitTabCut;
                            case Enum_MUICommand.TabCopy:
                                return Enum_MUICommand.InsertValInit;
                            case Enum_MUICommand.TabUp:
                                return Enum_MUICommand.InsertValInitTabUp;
                            case Enum_MUICommand.TabDown:
                                return Enum_MUICommand.InsertValInitTabDown;
                            case Enum_MUICommand.TabAdd:
                                return Enum_MUICommand.RangeInitTabAdd;
                            case Enum_MUICommand.TabRemove:
                                return Enum_MUICommand.InsertValInitTabRemove;
                            default:
                                return Enum_MUICommand.Non;
                        }
                    }
                //E もし監視リストならば
                case Enum_GlobalFocusTarget.Monitor:
                    {
                        // The monitor list is the only one shown here that maps all seven tab
                        // commands, with TabCopy again mapped to the insert command.
                        switch (Mcommand.E)
                        {
                            case Enum_MUICommand.TabCut:
                                return Enum_MUICommand.ValMoniTabCut;
                            case Enum_MUICommand.TabCopy:
                                return Enum_MUICommand.InsertValMoni;
                            case Enum_MUICommand.TabPaste:
                                return Enum_MUICommand.ValMoniTabPaste;
                            case Enum_MUICommand.TabUp:
                                return Enum_MUICommand.ValMoniTabUp;
                            case Enum_MUICommand.TabDown:
                                return Enum_MUICommand.ValMoniTabDown;
                            case Enum_MUICommand.TabAdd:
                                return Enum_MUICommand.ValMoniTabAdd;
                            case Enum_MUICommand.TabRemove:
                                return Enum_MUICommand.ValMoniTabRemove;
                            default:
                                return Enum_MUICommand.Non;
                        }
                    }
                //E もしラダー圧縮部品リストならば
                case Enum_GlobalFocusTarget.LadOpti:
                    {
                        // Only cut, copy, up and down are mapped here; add, remove and paste give
                        // Non.
                        switch (Mcommand.E)
                        {
                            case Enum_MUICommand.TabCut:
                                return Enum_MUICommand.LadOptiTabCut;
                            case Enum_MUICommand.TabCopy:
                                return Enum_MUICommand.LadOptiTabCopy;
                            case Enum_MUICommand.TabUp:
                                return Enum_MUICommand.LadOptiTabUp;
                            case Enum_MUICommand.TabDown:
                                return Enum_MUICommand.LadOptiTabDown;
                            default:
                                return Enum_MUICommand.Non;
                        }
                    }
                //E もしラダー圧縮パスならば
                case Enum_GlobalFocusTarget.LadPath:
                    {
                        // Only cut and up are mapped for this list; every other tab command gives
                        // Non and runs unchanged.
                        switch (Mcommand.E)
                        {
                            case Enum_MUICommand.TabCut:
                                return Enum_MUICommand.ElemWiderPathTabCut;
                            case Enum_MUICommand.TabUp:
                                return Enum_MUICommand.ElemWiderPathTabUp;
                            default:
                                return Enum_MUICommand.Non;
                        }
                    }
                default:
                    return Enum_MUICommand.Non;
            }
        }


        #endregion
        #region Dock Control

        /// <summary>
        /// Builds the table of dockable views indexed by dock ID, gives it to the dock widget, and
        /// creates one layout state per Enum_DockStatus value. It then chooses the starting layout:
        /// Home without an extension, otherwise the extension's first layout or, if it has none,
        /// the Extension default file.
        /// </summary>
        public void InitializeDock()
        {
            var ext = Extension;
            //E widget_DockManageSource
            List<object> docklist = new List<object>();
            // Pre-filling 64 null slots lets each view be stored at the index given by its
            // Enum_Dock value. A value of 64 or more would make the indexer throw. Slots left null
            // are simply unused IDs.
            while (docklist.Count() < 64)
            {
                docklist.Add(null);
            }
            docklist[(int)Enum_Dock.WindowMainManage] = maintab;
            docklist[(int)Enum_Dock.WindowTree] = projtree;
            docklist[(int)Enum_Dock.WindowBaseElem] = valelem;
            docklist[(int)Enum_Dock.WindowMonitor] = valmoni;
            docklist[(int)Enum_Dock.WindowRange] = valinit;

            docklist[(int)Enum_Dock.WindowError] = errorlist;
            docklist[(int)Enum_Dock.WindowBreakPoint] = breakpoint;
            docklist[(int)Enum_Dock.WindowDevice] = ladargs;
            docklist[(int)Enum_Dock.WindowFind] = find;
            docklist[(int)Enum_Dock.WindowReplace] = replace;
            docklist[(int)Enum_Dock.WindowOutput] = output;
            docklist[(int)Enum_Dock.WindowSFC] = sfcview;
            docklist[(int)Enum_Dock.WindowHelpTree] = helptree;
            docklist[(int)Enum_Dock.WindowCodeSys_Tree_POU] = poustree;
            docklist[(int)Enum_Dock.WindowCodeSys_Tree_Device] = csdevicetree;
            docklist[(int)Enum_Dock.WindowCodeSys_Tree_Visual] = csvisualtree;
            docklist[(int)Enum_Dock.WindowCodeSys_Tree_Resources] = csresourcestree;
            docklist[(int)Enum_Dock.WindowCodeSys_Tree_Toolbox] = cstoolboxtree;
            docklist[(int)Enum_Dock.WindowComparison] = compare;
            docklist[(int)Enum_Dock.WindowInterAccess] = iaview;
            docklist[(int)Enum_Dock.WindowUDVToolBox] = udvtoolbox;
            docklist[(int)Enum_Dock.WindowComDbg] = comdbg;
            //E 拡張更新
            if (ext != null)
            {
                // Each extension dock adaptor is wrapped and stored at its own DockID. The list
                // grows with nulls until the index exists: with 64 entries and DockID 70, seven
                // nulls are added (Count 71) and slot 70 is filled. A later adaptor with the same
                // ID replaces an earlier one.
                foreach (var adaptor in ext.GetDockAdors())
                {
                    while (docklist.Count() <= adaptor.DockID)
                    {
                        docklist.Add(null);
                    }
                    docklist[(int)adaptor.DockID] = new ExtensionDockAdaptor
                    {
                        Content = adaptor
                    };
                }
            }
            //E DockListSource に代入
            widget.DockList = docklist;
            //E Enum_DockStatus の並びに対応してDockStatus全部を生成
            dockstatus = Enum.GetValues(typeof(Enum_DockStatus)).Cast<Enum_DockStatus>().Select(e => new DockStatus(e)).ToList();
            //E 各種Xmlファイルのパスは当然作り直す
            dockstatus[(int)Enum_DockStatus.Home].DocFile = string.Format(@"{0}\Xmls\Layout_Home.xml", App.Path);
            // Each layout points to its own XML file under the Xmls folder beside App.Path, so a
            // layout can be changed by editing its file.
            dockstatus[(int)Enum_DockStatus.RungEdit].DocFile = string.Format(@"{0}\Xmls\Layout_Edit.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.SFCEdit].DocFile = string.Format(@"{0}\Xmls\Layout_Sfc.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.RungMonitor].DocFile = string.Format(@"{0}\Xmls\Layout_Monitor.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.SFCMonitor].DocFile = string.Format(@"{0}\Xmls\Layout_Sfc_Monitor.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.Compare].DocFile = string.Format(@"{0}\Xmls\Layout_Compare.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.CodeSysEdit].DocFile = string.Format(@"{0}\Xmls\Layout_CodeSys_Edit.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.CodeSysMonitor].DocFile = string.Format(@"{0}\Xmls\Layout_CodeSys_Monitor.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.CAD].DocFile = string.Format(@"{0}\Xmls\Layout_CAD.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.UDV].DocFile = string.Format(@"{0}\Xmls\Layout_UDV.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.UDVFullScreen].DocFile = string.Format(@"{0}\Xmls\Layout_UDV_FullScreen.xml", App.Path);
            dockstatus[(int)Enum_DockStatus.Extension].DocFile = string.Format(@"{0}\Xmls\Extension_Default.xml", App.Path);
            //E 拡張更新
            if (ext != null)
            {
                // The first extension layout becomes the starting layout. The dictionary keeps one
                // ExtensionDockStatus per extension layout, all built from the controller's
                // current preload info, so that layout can later be looked up by key.
                var template = ext.GetDockLayouts().FirstOrDefault();
                ext_dockstatus = ext.GetDockLayouts().ToDictionary(
                    _layout => _layout,
                    _layout => new ExtensionDockStatus(App.MC.Exts.CurrentPreloadInfo, _layout));
                //E 状態を上書きする
                if (template != null)
                {
                    // The lookup uses the same object that was used as a dictionary key, so it
                    // cannot miss. The value is cast to the DockStatus type that the widget
                    // accepts.
                    widget.DockStatus = (DockStatus)ext_dockstatus[template];
                }
                else
                {
                    widget.DockStatus = dockstatus[(int)Enum_DockStatus.Extension];
                }
            }
            else
            {
                // An empty dictionary rather than null keeps ext_dockstatus usable by other code
                // even when there is no extension.
                ext_dockstatus = new Dictionary<IExtensionDockLayout, ExtensionDockStatus>();
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.Home];
            }
        }

        /// <summary>
        /// Chooses the dock layout that matches the current view and project state. Conditions are
        /// checked in priority order, so earlier cases win: UDV full screen, UDV field, CodeSys
        /// monitoring, monitoring with or without SFC, comparison, CodeSys editing, SFC editing,
        /// CAD views, rung editing, and Home when no project is open. It does nothing before
        /// InitializeDock has run or while an extension is loaded, so an extension's layout is
        /// never overwritten here.
        /// </summary>
        public void UpdateDock()
        {
            if (dockstatus == null)
                return;
            if (widget == null)
                return;
            //E 拡張が存在する場合は変更を許可しない。
            if (Extension != null)
                return;
            //E もしUDVフルスクリーンであるならば
            if (MainViewState == Enum_MainViewState.UDVFullScreen)
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.UDVFullScreen];
                return;
            }
            //E もしUDVフィールドならば
            if (MainViewState == Enum_MainViewState.UDVField)
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.UDV];
                return;
            }
            //E もしCodeSys監視中であるならば
            if (Project?.Status == Enum_LadStatus.Monitor && Project?.CodeSys != null)
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.CodeSysMonitor];
                return;
            }
            //E もし監視中であるならば
            if (Project?.Status == Enum_LadStatus.Monitor && (Project?.IsExistSfc() ?? false))
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.SFCMonitor];
            }
            else if (Project?.Status == Enum_LadStatus.Monitor)
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.RungMonitor];
            }
            else if (Comparer != null)
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.Compare];
            }
            else if (Project?.CodeSys != null)
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.CodeSysEdit];
            }
            else if ((Project?.IsExistSfc() ?? false))
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.SFCEdit];
            }
            else if (MainViewState == Enum_MainViewState.CAD_Plan
                || MainViewState == Enum_MainViewState.CAD_ShutMould
                || MainViewState == Enum_MainViewState.CAD_SpaceElement
                || MainViewState == Enum_MainViewState.CAD_Terminal)
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.CAD];
            }
            else if (Project != null)
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.RungEdit];
            }
            else
            {
                widget.DockStatus = dockstatus[(int)Enum_DockStatus.Home];
            }
        }

        /// <summary>
        /// Clearing the widget's layout state removes the current layout; UpdateDock or
        /// InitializeDock can set one again later.
        /// </summary>
        public void CloseDock() =>
            widget.DockStatus = null;

        public void DockCreateIfNotExists(int dockid, IMDockContent content) =>
            widget.DockCreateIfNotExists(dockid, content);

        public void DockShow(int dockid) =>
            widget.DockShowAndFocus(dockid);

        /// <summary>
        /// Searches the dock content list for an entry whose runtime type is exactly the given
        /// type; subclasses do not match. Only CommDebuggerWindow has an action: its core is
        /// disabled and the search stops at the first match. Any other type is found but left
        /// untouched.
        /// </summary>
        public void DockClose_UserControl(Type type)
        {
            foreach (var adaptor in widget.DockList)
            {
                if (adaptor == null)
                    continue;
                if (adaptor.GetType() != type)
                    continue;
                //S 通信デバッガならば
                if (type == typeof(CommDebuggerWindow))
                {
                    (adaptor as CommDebuggerWindow).Core.IsEnabled = false;
                    return;
                }
            }
        }


        #endregion
        #region Title Update

        /// <summary>
        /// Shows "project name - application name" while a project is open, for example "Sample -
        /// App", and only the application name otherwise.
        /// </summary>
        protected void UpdateTitle()
        {
            if (Project != null)
            {
                this.Title = string.Format("{0} - {1}", Project.Name, App.Name);
            }
            else
            {
                this.Title = App.Name;
            }
        }

        #endregion
        #region IMainWindow Methods

        /// <summary>
        /// ToArray takes a snapshot of the tabs, so callers can enumerate the result even if the
        /// tab collection changes afterwards.
        /// </summary>
        public IEnumerable<IValElemTabItem> GetAllValElemTabItems() =>
            valelem.ItemsSource.ToArray();
        /// <summary>
        /// Returns the selected base element tab, or null when no tab is selected; callers such as
        /// Execute check for null.
        /// </summary>
        public IValElemTabItem GetValElemTabItem()
        {
            if (valelem.SelectedItem != null)
            {
                return valelem.SelectedItem;
            }
            return default(IValElemTabItem);
        }
        public IValInitTabItem GetValInitTabItem()
        {
            if (valinit.SelectedItem != null)
            {
                return valinit.SelectedItem;
            }
            return default(IValInitTabItem);
        }
        public IValMoniTabItem GetValMoniTabItem()
        {
            if (valmoni.SelectedItem != null)
            {
                return valmoni.SelectedItem;
            }
            return default(IValMoniTabItem);
        }
        /// <summary>
        /// Unlike the selected-item methods below, this one calls VphView without a null check.
        /// </summary>
        public IValPathTabItem GetValPathTabItem()
        {
            return maintab.VphView.GetTabItem();
        }

        public IEnumerable<IValElemItem> GetSelectedValElemItems()
        {
            return valelem.GetSelectedItems();
        }
        public IEnumerable<IValInitItem> GetSelectedValInitItems()
        {
            return valinit.GetSelectedItems();
        }
        public IEnumerable<IValMoniItem> GetSelectedValMoniItems()
        {
            return valmoni.GetSelectedItems();
        }
        public IEnumerable<IValPathItem> GetSelectedValPathItems()
        {
            // Returns null rather than an empty sequence when the path view does not exist.
            return maintab.VphView?.GetSelectedItems();
        }
        /// <summary>
        /// Finds the tab whose OldList is the given list object. == on interface types compares
        /// references, so an equal but separate list does not match. Returns null when no tab
        /// matches.
        /// </summary>
        public IValElemTabItem GetTabItem(IValElemList list)
        {
            return valelem.ItemsSource.FirstOrDefault(_tab => _tab.OldList == list);
        }
        public IValInitTabItem GetTabItem(IValInitList list)
        {
            return valinit.ItemsSource.FirstOrDefault(_tab => _tab.OldList == list);
        }
        public IValMoniTabItem GetTabItem(IValMoniList list)
        {
            return valmoni.ItemsSource.FirstOrDefault(_tab => _tab.OldList == list);
        }
        public IEnumerable<ILadArgVal> GetSelectedLadArgItems()
        {
            return ladargs.GetSelectedItems();
        }



        public bool IsOnlyShowElementUsed()
        {
            return valelem.ShowUsed;
        }
        public bool IsOnlyShowElementCommented()
        {
            return valelem.ShowCommented;
        }
        public void RemoveValPathItems(IEnumerable<IValPathItem> items)
        {
            maintab.VphView?.RemoveItems(items);
        }
        /// <summary>
        /// Both calls go to the path view inside the main tab: one fetches the current box core,
        /// the other asks the view for a new one.
        /// </summary>
        public MQuickTendencyBoxCore GetVPSBoxCore() => maintab.VphView.GetVPSBoxCore();
        public MQuickTendencyBoxCore NewVPSBoxCore() => maintab.VphView.NewVPSBoxCore();
        /// <summary>
        /// いずれかのフレームで一定時間内に実行される
        /// </summary>
        public void DelayReset(IValElemList list)
        {
            // Records a base element list for a later reset; the surrounding Invoke is shared with
            // other users of reseting_elemlists. Requests made while reseting_exec is set are
            // dropped, and a list already queued is not added twice, so it is reset at most once
            // per pass.
            reseting_elemlists_futex.Invoke(() =>
            {
                if (reseting_exec)
                    return;
                if (!(reseting_elemlists.Contains(list)))
                {
                    reseting_elemlists.Add(list);
                }
            });
        }
        #endregion
        #region IMainWindow Focus

        /// <summary>
        /// Moves keyboard focus to the control mapped to the target. Targets with no mapping give
        /// null, and then focus does not change.
        /// </summary>
        public void Focus(Enum_GlobalFocusTarget target)
        {
            var element = GetFocusTarget(target);
            if (element != null)
            {
                Keyboard.Focus(element);
            }
        }
        /// <summary>
        /// Only the menu bar, ladder view and the three variable lists are mapped. Every other
        /// target, including those handled in DetermineTargetCommand such as LadOpti and LadPath,
        /// returns null.
        /// </summary>
        public IInputElement GetFocusTarget(Enum_GlobalFocusTarget target)
        {
            switch (target)
            {
                case Enum_GlobalFocusTarget.Command:
                    return widget.MenuBar;
                case Enum_GlobalFocusTarget.Ladder:
                    return maintab?.LadView;
                case Enum_GlobalFocusTarget.BaseElem:
                    return valelem;
                case Enum_GlobalFocusTarget.Range:
                    return valinit;
                case Enum_GlobalFocusTarget.Monitor:
                    return valmoni;
                default:
                    return default(IInputElement);
            }
        }

        #endregion
    }
}
