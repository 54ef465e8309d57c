/*
 * Decides whether each main user-interface command is enabled, and runs it. CanExecute checks the
 * open project, the download and upload runners, the simulator, the monitoring state and the main
 * view. Execute first re-runs that check. It then lets a focused view claim the command and
 * redirects delete-like commands; otherwise one if-branch per command value does the work. Many
 * branches open dialogs kept on MainCore and act only on Yes, and compile-driven commands set
 * ProgEndToDo so that their real work runs when the compile ends. The only state kept here is the
 * list of screens saved by UDV_Debug and restored by UDVExitDebugForce.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Uploads;
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Files;
using Draverio.Common.Langs;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.Params;
using Draverio.Common.Printers;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Simulate;
using Draverio.Common.UDVs;
using Draverio.Common.UI;
using Draverio.Common.UI.Focus;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.Wizard;
using Draverio.Core;
using Draverio.Core.Params;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Values;
using Draverio.Dialogs.Configs;
using Draverio.Dialogs.Creators;
using Draverio.Dialogs.Projects;
using Draverio.Dialogs.Projects.PlsBlocks;
using Draverio.Dialogs.Projects.STs;
using Draverio.Dialogs.Toplines;
using Draverio.Dock;
using Draverio.Extensions;
using Draverio.Extensions.Interfaces;
using Draverio.Files.SR3;
using Draverio.UDVs;
using Draverio.UDVs.Alerts;
using Draverio.UDVs.Histories;
using Draverio.UDVs.Plugins;
using Draverio.View.Mains.Compares;
using Draverio.View.Programs.STs;
using Draverio.View.Mains.Windows;
using Draverio.Wizard.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio
{
    /// <summary>
    /// Central command dispatcher. CanExecute decides enablement from project, communication,
    /// simulation and view state. Execute runs a command by testing cmd.E in a fixed sequence of
    /// branches, each of which returns. A value with no branch does nothing.
    /// </summary>
    public class MainCommander : IMCommander
    {
        /// <summary>
        /// Returns false for a null command, for any value the switch does not handle, and whenever
        /// a check throws. A failing lookup disables the command instead of raising out of the
        /// command system.
        /// </summary>
        public bool CanExecute(IMCommand cmd)
        {
            // mc and mw are casts of the application singletons. A failed cast shows up later as a
            // null access inside the try block, and the catch turns that into a disabled command.
            MainCore mc = App.MC as MainCore;
            MainWindow mw = App.MW as MainWindow;
            if (cmd == null)
            {
                return false;
            }
            try
            {
                // The command value is read once into e. Cases below that test cmd.E again see the
                // same value, because the same command object is read.
                Enum_MUICommand e = cmd.E;

                // 内存镜像跨屏启动时不允许新建工程和打开最近工程
                if (e == Enum_MUICommand.New || e == Enum_MUICommand.Recent)
                {
                    // Both conditions must hold. In the CAD main view, or when no start info is
                    // present, New and Recent go on to the remaining checks as usual.
                    if (App.MW.MainViewState != Enum_MainViewState.CAD && App.MitarixDrawStartInfo != null)
                    {
                        return false;
                    }
                }

                // This runs before the group shortcut and the switch. While either runner is busy,
                // the listed project-changing and compile-driven commands stay disabled whatever
                // their own case below would return.
                if (!App.MC.DownRunner.IsFree || !App.MC.UpRunner.IsFree)
                {
                    // Upload, Download, DownloadSuperior and Monitor repeat the runner test in
                    // their own cases. New, Open, Close, Compile, PackLibrary and GenerateUsbFile
                    // rely on this early return, because their cases below never look at the
                    // runners.
                    if (e == Enum_MUICommand.New || e == Enum_MUICommand.Open || e == Enum_MUICommand.Close
                        || e == Enum_MUICommand.Compile || e == Enum_MUICommand.PackLibrary || e == Enum_MUICommand.Upload
                        || e == Enum_MUICommand.Download || e == Enum_MUICommand.DownloadSuperior || e == Enum_MUICommand.GenerateUsbFile)
                    {
                        return false;
                    }
                }

                // This shortcut depends on enum order. Every value declared from grp_file through
                // grp_help is treated as a menu group and is always enabled. Inserting or moving
                // enum members changes which commands take this path.
                if (e >= Enum_MUICommand.G_File && e <= Enum_MUICommand.G_Help)
                {
                    return true;
                }

                // The focused project tree and the UDV editor being edited run the commands their
                // CommandBindings name (MainWindow.GetCommandView), e.g. the tree's context menu.
                if (mw.GetCommandView(cmd)?.CanExecute(cmd) == true)
                {
                    return true;
                }

                // Each case returns directly or breaks to the final return false. Any value
                // without a case reaches the same false.
                switch (e)
                {
                    case Enum_MUICommand.New:
                    case Enum_MUICommand.Open:
                    case Enum_MUICommand.Recent:
                        // New and open are allowed without a project. They are blocked only while
                        // a project operation is in progress or an extension fills the view.
                        if (mc.Pro?.Progress != null) { return false; }
                        if (mw.FullExecutedEXT != null) { return false; }
                        return true;

                    case Enum_MUICommand.Save:
                    case Enum_MUICommand.SaveAs:
                    case Enum_MUICommand.SaveAsCalnoRioII:
                        // Save does not look at Progress. It needs only a project, normal (not
                        // single-use) mode and no extension filling the view.
                        if (mc.Pro == null) { return false; }
                        if (mw.IsSingleUsed) { return false; }
                        if (mw.FullExecutedEXT != null) { return false; }
                        return true;

                    case Enum_MUICommand.Close:
                        // In this main view state, closing depends only on mc.CAD, not on a
                        // project.
                        if (mw.MainViewState == Enum_MainViewState.CAD)
                        {
                            if (mc.CAD == null) { return false; }
                            return true;
                        }
                        // Outside the CAD state, Close needs a project that is not in a project
                        // operation and no extension filling the view.
                        if (mc.Pro == null) { return false; }
                        if (mc.Pro.Progress != null) { return false; }
                        if (mw.FullExecutedEXT != null) { return false; }
                        return true;

                    case Enum_MUICommand.Undo:
                    case Enum_MUICommand.Redo:
                    case Enum_MUICommand.SelectAll:
                        // A screen shown in the main view claims these too, as the ladder opened
                        // before stays LV.ActivedItem behind it; its editor takes its own above.
                        return mw.MainViewState == Enum_MainViewState.UDV;

                    case Enum_MUICommand.Cut:
                    case Enum_MUICommand.Copy:
                    case Enum_MUICommand.Paste:
                    case Enum_MUICommand.CtxMenu_Rename:
                    case Enum_MUICommand.Delete:
                    case Enum_MUICommand.CtxMenu_Delete:
                    case Enum_MUICommand.Remove:
                    case Enum_MUICommand.Expand:
                        // A focused side view, or a screen shown in the main view, claims the edit
                        // commands, so none reaches the ladder's commanders. Remove/Delete run the
                        // view's variant (the tree's delete, a grid's or Modbus table's ItemRemove:
                        // MainWindow.DetermineTargetCommand) when it can execute; the tree and the
                        // screen's editor take their own above; the rest do nothing.
                        if (mw.GetFocusView() == Enum_GlobalFocusTarget.None && mw.MainViewState != Enum_MainViewState.UDV) { return false; }
                        return true;

                    case Enum_MUICommand.GI_Import:
                    case Enum_MUICommand.ImportProject:
                    case Enum_MUICommand.ImportProgram:
                    case Enum_MUICommand.ImportFuncBlock:
                    case Enum_MUICommand.ImportElemList:
                    case Enum_MUICommand.ImportInitList:
                    case Enum_MUICommand.ImportMoniList:
                    case Enum_MUICommand.ImportChart:
                    case Enum_MUICommand.ImportLibrary:
                    case Enum_MUICommand.GI_Export:
                    case Enum_MUICommand.ExportProgram:
                    case Enum_MUICommand.ExportFuncBlock:
                    case Enum_MUICommand.ExportElemList:
                    case Enum_MUICommand.ExportInitList:
                    case Enum_MUICommand.ExportMoniList:
                    case Enum_MUICommand.ExportChart:
                    case Enum_MUICommand.ExportInteraction:
                    case Enum_MUICommand.Print:
                    case Enum_MUICommand.PrintPreview:
                        // Every import, export and print command shares this gate: a project, no
                        // running operation, normal mode and no full-view extension. GI_Import and
                        // GI_Export, the group-style entries, are tested here and not by the
                        // enum-range shortcut above.
                        if (mc.Pro == null) { return false; }
                        if (mc.Pro.Progress != null) { return false; }
                        if (mw.IsSingleUsed) { return false; }
                        if (mw.FullExecutedEXT != null) { return false; }
                        return true;

                    case Enum_MUICommand.PageSetting:
                        // Page setup edits mc.PrinterPage, which does not depend on a project, so
                        // it stays enabled whatever the project state.
                        return true;

                    case Enum_MUICommand.ProtectProject:
                    case Enum_MUICommand.ProtectFolder:
                    case Enum_MUICommand.Authorize:
                        // These three protection commands test IsLoading rather than Progress. A
                        // project that is being loaded disables them, but a running compile does
                        // not.
                        if (mc.Pro == null) { return false; }
                        if (mw.IsSingleUsed) { return false; }
                        if (mc.Pro.IsLoading) { return false; }
                        if (mw.FullExecutedEXT != null) { return false; }
                        return true;

                    case Enum_MUICommand.Download:
                    case Enum_MUICommand.DownloadSuperior:
                        // Download and center download need an idle project and both runners free.
                        // The runner tests repeat the early check before the switch, so this case
                        // still holds if that check is ever moved.
                        if (mc.Pro == null) { return false; }
                        if (mc.Pro.Progress != null) { return false; }
                        if (!mc.DownRunner.IsFree) { return false; }
                        if (!mc.UpRunner.IsFree) { return false; }
                        // In single-use mode center download is never enabled. A normal download
                        // also needs a DownloadAuthorized key and a DownloadRemains value that
                        // parses to a positive Int32. For example "3" enables it, while "0", "-1",
                        // "x" or a missing key disables it.
                        if (mw.IsSingleUsed)
                        {
                            if (cmd.E == Enum_MUICommand.DownloadSuperior) { return false; }

                            if (!mc.Pro.LicenseAttributes.ContainsKey("DownloadAuthorized"))
                            {
                                return false;
                            }

                            String remainsTimes = null;
                            Int32 nTimes = 0;
                            if (!mc.Pro.LicenseAttributes.TryGetValue("DownloadRemains", out remainsTimes)
                                || !Int32.TryParse(remainsTimes, out nTimes)
                                || nTimes <= 0
                                )
                            {
                                return false;
                            }
                        }
                        return true;

                    case Enum_MUICommand.GenerateUsbFile:
                        // A USB file is produced by a compile with its own end action. So the
                        // command needs only a project that is not already in a project operation;
                        // the runners are checked before the switch.
                        if (mc.Pro == null) { return false; }
                        if (mc.Pro.Progress != null) { return false; }
                        return true;

                    case Enum_MUICommand.Upload:
                        if (mc.Pro?.Progress != null) { return false; }
                        // Upload does not need an open project, but the communication runner must
                        // be idle.
                        if (App.MC.ComRunner.E != Enum_ICommRunner.Free) { return false; }
                        if (!mc.DownRunner.IsFree) { return false; }
                        if (!mc.UpRunner.IsFree) { return false; }
                        return true;

                    case Enum_MUICommand.Compile:
                    case Enum_MUICommand.PackLibrary:
                        // Compiling and packing a library have the same gate. A project operation
                        // in progress blocks them, and the early runner check blocks them during a
                        // transfer.
                        if (mc.Pro == null) { return false; }
                        if (mc.Pro.Progress != null) { return false; }
                        return true;

                    case Enum_MUICommand.Monitor:
                        // Monitoring needs a project, no running operation, no simulation, free
                        // runners, and neither transfer dialog on screen.
                        if (mc.Pro == null) { return false; }
                        if (mc.Pro.Progress != null) { return false; }
                        // A simulation monitors its own values; the PLC is not monitored beside it.
                        if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Simulating) { return false; }
                        if (!mc.DownRunner.IsFree) { return false; }
                        if (!mc.UpRunner.IsFree) { return false; }
                        // A dialog that does not exist counts as not visible.
                        if ((mc.downloaddialog?.IsVisible).GetValueOrDefault()) { return false; }
                        if ((mc.uploaddialog?.IsVisible).GetValueOrDefault()) { return false; }
                        return true;

                    case Enum_MUICommand.EditProgram:
                        if (mc.Pro == null) { return false; }
                        // EditProgram stays disabled while ProjectStatus is None. Any other status
                        // enables the edit-while-monitoring toggle that Execute flips.
                        if (mc.Pro.ProjectStatus == Enum_ProjectStatus.None) { return false; }
                        return true;

                    case Enum_MUICommand.PLCRun:
                    case Enum_MUICommand.PLCStop:
                    case Enum_MUICommand.CommTest:
                    case Enum_MUICommand.CommDetect:
                    case Enum_MUICommand.CommDetectDevicesInNetwork:
                    case Enum_MUICommand.ResetFactory:
                    case Enum_MUICommand.GetPLCVersion:
                    case Enum_MUICommand.GetHardFault:
                    case Enum_MUICommand.SwitchUsb2Hmi:
                    case Enum_MUICommand.SwitchUsb2Plc:
                        // Device communication commands are disabled while the link is alive. Of
                        // them, only dwlSet also needs a project.
                        if (mc.Com.IsAlive) { return false; }
                        if (!mc.DownRunner.IsFree) { return false; }
                        if (!mc.UpRunner.IsFree) { return false; }
                        if (cmd.E == Enum_MUICommand.ResetFactory && mc.Pro == null) { return false; }
                        return true;

                    case Enum_MUICommand.CommDebugger:
                        if (mc.Pro == null) { return false; }
                        // The communication debugger pane is offered only while the main window
                        // reports monitoring, and only with a project.
                        if (!mw.IsMonitor) { return false; }
                        return true;

                    case Enum_MUICommand.PlaneSystem:
                    case Enum_MUICommand.PlsVirtualAxisSetting:
                    case Enum_MUICommand.PlsBlockSetting:
                        if (mc.Pro == null) { return false; }
                        return true;

                    case Enum_MUICommand.CommSetting:
                        // Communication settings can be changed only while no connection is open.
                        // This case tests IsConnected, while the device commands above test
                        // IsAlive.
                        return !mc.Com.IsConnected;

                    case Enum_MUICommand.ImportAppConfig:
                    case Enum_MUICommand.ExportAppConfig:
                    case Enum_MUICommand.AppSetting:
                        return true;

                    case Enum_MUICommand.PlcSetting:
                        // The PLC parameter dialog needs a project that has finished loading. The
                        // PlcSetting branch in Execute reads mc.Pro.Para with no null check and
                        // relies on this.
                        if (mc.Pro == null) { return false; }
                        if (mc.Pro.IsLoading) { return false; }
                        return true;

                    case Enum_MUICommand.LangEng:
                    case Enum_MUICommand.LangCns:
                    case Enum_MUICommand.LangRus:
                    case Enum_MUICommand.LangTur:
                        return true;

                    case Enum_MUICommand.CompanyStyle_Norrotor:
                    case Enum_MUICommand.CompanyStyle_Siemens:
                    case Enum_MUICommand.CompanyStyle_MITSUBISHI:
                    case Enum_MUICommand.CompanyStyle_CoDeSys:
                        // The command for the style already in use is disabled. All four are
                        // disabled during a project operation.
                        if (mc.GS.CompanyStyle == Enum_CompanyStyle.Norrotor && cmd.E == Enum_MUICommand.CompanyStyle_Norrotor) { return false; }
                        if (mc.GS.CompanyStyle == Enum_CompanyStyle.Siemens && cmd.E == Enum_MUICommand.CompanyStyle_Siemens) { return false; }
                        if (mc.GS.CompanyStyle == Enum_CompanyStyle.MITSUBISHI && cmd.E == Enum_MUICommand.CompanyStyle_MITSUBISHI) { return false; }
                        if (mc.GS.CompanyStyle == Enum_CompanyStyle.CoDeSys && cmd.E == Enum_MUICommand.CompanyStyle_CoDeSys) { return false; }
                        if (mc.Pro != null && mc.Pro.Progress != null) { return false; }
                        return true;

                    case Enum_MUICommand.LayoutStyle_Siemens:
                    case Enum_MUICommand.LayoutStyle_Tranditional:
                        return true;

                    case Enum_MUICommand.Help:
                    case Enum_MUICommand.Webside:
                    case Enum_MUICommand.About:
                        return true;

                    case Enum_MUICommand.ToplineBar_ShowContextMenu:
                    case Enum_MUICommand.ToplineBar_Reset:
                    case Enum_MUICommand.ToplineBar_Lock:
                    case Enum_MUICommand.ToplineBar_Setting:
                    case Enum_MUICommand.ToplineBar_AutoHideToolBar:
                        return true;

                    case Enum_MUICommand.HelpWeb_Home:
                        // The help toolbar commands act on the help tab, so they are offered only
                        // while help is the main view.
                        return mw.MainViewState == Enum_MainViewState.Help;

                    case Enum_MUICommand.HelpWeb_Back:
                        if (mw.MainViewState != Enum_MainViewState.Help) { return false; }
                        // Back and forward follow the help tab's own history through Help_CanBack
                        // and Help_CanNext. They are checked only once the help view is shown.
                        return mw.MainTab.Help_CanBack();

                    case Enum_MUICommand.HelpWeb_Next:
                        if (mw.MainViewState != Enum_MainViewState.Help) { return false; }
                        return mw.MainTab.Help_CanNext();

                    case Enum_MUICommand.HelpWeb_Print:
                        return mw.MainViewState == Enum_MainViewState.Help;

                    case Enum_MUICommand.ScaleUp:
                    case Enum_MUICommand.ScaleDown:
                        // Zoom is offered in the ladder, function block, ST and chart views.
                        // Execute then clamps the new scale to its range.
                        if (mw.MainViewState == Enum_MainViewState.Ladder) { return true; }
                        if (mw.MainViewState == Enum_MainViewState.Funcblock) { return true; }
                        if (mw.MainViewState == Enum_MainViewState.St) { return true; }
                        if (mw.MainViewState == Enum_MainViewState.Chart) { return true; }
                        if (mw.MainViewState == Enum_MainViewState.Ladder) { return true; }
                        // Any other view state falls through to the final return false.
                        break;

                    case Enum_MUICommand.FullScreen:
                        return true;

                    case Enum_MUICommand.SwitchShowLabelAndAddress:
                    case Enum_MUICommand.ShowLabel:
                    case Enum_MUICommand.ShowAddress:
                    case Enum_MUICommand.ShowLabelAndAddress:
                    case Enum_MUICommand.ApplyLabel:
                    case Enum_MUICommand.CreateUndefinedLabelList:
                    case Enum_MUICommand.ShowDiagramComment:
                        // The display-mode and label commands change project settings and redraw
                        // the ladder views, so a project is the only requirement.
                        if (mc.Pro == null) { return false; }
                        return true;

                    case Enum_MUICommand.ProjTree_GroupAdd:
                    case Enum_MUICommand.ProjTree_GroupRemove:
                    case Enum_MUICommand.ProjTree_NetInsert:
                    case Enum_MUICommand.ProjTree_NetDelete:
                    case Enum_MUICommand.InsertSub:
                    case Enum_MUICommand.InsertFuncBlock:
                    case Enum_MUICommand.InsertSTBlock:
                    case Enum_MUICommand.InsertModbus:
                    case Enum_MUICommand.InsertSDOModbus:
                    case Enum_MUICommand.InsertElemList:
                    case Enum_MUICommand.InsertInitList:
                    case Enum_MUICommand.InsertMoniList:
                    case Enum_MUICommand.InsertChart:
                    case Enum_MUICommand.RemoveSub:
                    case Enum_MUICommand.RemoveFuncBlock:
                    case Enum_MUICommand.RemoveModbus:
                    case Enum_MUICommand.RemoveSDOModbus:
                    case Enum_MUICommand.RemoveElemList:
                    case Enum_MUICommand.RemoveInitList:
                    case Enum_MUICommand.RemoveMoniList:
                    case Enum_MUICommand.RemoveChart:
                        // Tree inserts and removes need only a project. The Remove* branches in
                        // Execute check the view state themselves and show a hint when the
                        // matching editor or table is not open.
                        if (mc.Pro == null) { return false; }
                        return true;

                    case Enum_MUICommand.MainTab_Previous:
                    case Enum_MUICommand.MainTab_Next:
                        // Tab stepping needs the tab control to exist. Execute itself handles the
                        // edge cases of no selection and of the first or last tab.
                        if (mw.maintab == null) { return false; }
                        return true;

                    case Enum_MUICommand.ProjTree_NetAppend:
                        // Always enabled here. Execute acts only when the selected tree item holds
                        // a lad, and otherwise does nothing.
                        return true;

                    case Enum_MUICommand.ModbusItemCreate:
                    case Enum_MUICommand.ModbusItemInsert:
                    case Enum_MUICommand.ModbusItemRemove:
                    case Enum_MUICommand.ModbusItemUp:
                    case Enum_MUICommand.ModbusItemDown:
                    case Enum_MUICommand.ModbusItemFirst:
                    case Enum_MUICommand.ModbusItemLast:
                        {
                            // The Modbus item commands are handed entirely to the active Modbus or
                            // SDO Modbus view. Apart from those views, an open project is the only
                            // check.
                            if (App.MC.Pro == null) { return false; }
                            ActivableCollection<IModbusView> nthModV = App.MV;
                            // Enabled if the active item of either modbus view collection accepts
                            // the command. Execute asks both the same way, so when both accept,
                            // both run it.
                            if ((nthModV != null) && nthModV.ActivedItem?.IvCanExecute(cmd) == true)
                            {
                                return true;
                            }
                            ActivableCollection<ISDOModbusView> nthModV_sdo = App.SDO_MV;
                            if ((nthModV_sdo != null) && nthModV_sdo.ActivedItem?.IvCanExecute(cmd) == true)
                            {
                                return true;
                            }
                            return false;
                        }

                    case Enum_MUICommand.GI_ViewComponent:
                    case Enum_MUICommand.ShowProjTree:
                    case Enum_MUICommand.ShowElemList:
                    case Enum_MUICommand.ShowInitList:
                    case Enum_MUICommand.ShowInteraction:
                    case Enum_MUICommand.ShowMoniList:
                    case Enum_MUICommand.ShowVarList:
                    case Enum_MUICommand.ShowChart:
                    case Enum_MUICommand.ShowCompare:
                    case Enum_MUICommand.ShowErrorList:
                    case Enum_MUICommand.ShowBreakpoint:
                    case Enum_MUICommand.ShowSfcEditor:
                    case Enum_MUICommand.Find:
                    case Enum_MUICommand.Replace:
                        // Showing panes, the chart, find and replace all need a project, because
                        // the panes show project content.
                        if (App.MC.Pro == null) { return false; }
                        return true;

                    case Enum_MUICommand.ShowNetworkComment:
                    case Enum_MUICommand.ShowElementComment:
                    case Enum_MUICommand.ShowTable:
                        if (App.MC.Pro == null) { return false; }
                        // The network comment, element comment and table toggles change how the
                        // ladder is drawn, so they are offered only while the ladder is the main
                        // view.
                        return App.MW.MainViewState == Enum_MainViewState.Ladder;

                    case Enum_MUICommand.ValElemListAdd:
                    case Enum_MUICommand.ValElemWizard:
                    case Enum_MUICommand.ValElemSearch:
                    case Enum_MUICommand.ValElemUsedVisibleOnly:
                    case Enum_MUICommand.ValElemCommentVisibleOnly:
                        // The element list commands that create tables, start the wizard, search
                        // or filter need only a project.
                        return App.MC.Pro != null;

                    case Enum_MUICommand.ValElemListRemove:
                        {
                            if (App.MC.Pro == null) { return false; }
                            IValElemTabItem item = App.MW.GetValElemTabItem();
                            // Only user tables can be removed. A missing tab, or a base or system
                            // tab, disables the command.
                            return item != null && item.E == Enum_ValElemTabItem.User;
                        }

                    case Enum_MUICommand.ValElemItemAdd:
                    case Enum_MUICommand.ValElemItemMultiAdd:
                        {
                            if (App.MC.Pro == null) { return false; }
                            IValElemTabItem item = App.MW.GetValElemTabItem();
                            // Adding is refused only on the system table. With no tab resolved the
                            // command stays enabled, and Execute passes it to the main window.
                            if (item != null && item.E == Enum_ValElemTabItem.System) { return false; }
                            return true;
                        }

                    case Enum_MUICommand.ValElemItemRemove:
                        {
                            if (App.MC.Pro == null) { return false; }
                            IValElemTabItem item = App.MW.GetValElemTabItem();
                            // Item removal needs a user table and at least one selected row. Base
                            // and system tables are left alone.
                            if (item == null || item.E != Enum_ValElemTabItem.User) { return false; }
                            if (App.MW.GetSelectedValElemItems().Count() == 0) { return false; }
                            return true;
                        }

                    case Enum_MUICommand.ValInitListAdd:
                    case Enum_MUICommand.ValInitItemAdd:
                    case Enum_MUICommand.ValInitWizard:
                    case Enum_MUICommand.ValInitLoadPlc:
                    case Enum_MUICommand.ValInitSearch:
                        return App.MC.Pro != null;

                    case Enum_MUICommand.ValInitItemRemove:
                        if (App.MC.Pro == null) { return false; }
                        // Removing init items needs a selection. Unlike elements, the table type
                        // is not checked.
                        if (App.MW.GetSelectedValInitItems().Count() == 0) { return false; }
                        return true;

                    case Enum_MUICommand.ValInitListRemove:
                        {
                            if (App.MC.Pro == null) { return false; }
                            IValInitTabItem item = App.MW.GetValInitTabItem();
                            // As for element lists, only a user init table can be removed.
                            return item != null && item.E == Enum_ValInitTabItem.User;
                        }

                    case Enum_MUICommand.ValMoniListAdd:
                    case Enum_MUICommand.ValMoniItemAdd:
                    case Enum_MUICommand.ValMoniMultiAdd:
                    case Enum_MUICommand.ValMoniQuickAdd:
                    case Enum_MUICommand.ValMoniWizard:
                    case Enum_MUICommand.ValMoniSearch:
                    case Enum_MUICommand.ValMoniClearTable:
                    case Enum_MUICommand.ValMoniListRemoveAll:
                        return App.MC.Pro != null;

                    case Enum_MUICommand.ValMoniItemRemove:
                        if (App.MC.Pro == null) { return false; }
                        // Removing monitor rows needs at least one selected row in the current
                        // table.
                        if (App.MW.GetSelectedValMoniItems().Count() == 0) { return false; }
                        return true;

                    case Enum_MUICommand.ValMoniListRemove:
                        {
                            if (App.MC.Pro == null) { return false; }
                            IValMoniTabItem item = App.MW.GetValMoniTabItem();
                            // Only a user monitor table can be removed. ValMoniListRemoveAll has a
                            // separate gate that needs only a project.
                            return item != null && item.E == Enum_ValMoniTabItem.User;
                        }

                    case Enum_MUICommand.ValMoniSetValue:
                    case Enum_MUICommand.ValMoniUnlock:
                        // Writing values needs the project in Monitor status and at least one
                        // selected row. The All variants below skip the selection check and act on
                        // the whole table or on every locked value.
                        return App.MC.Pro != null && App.MC.Pro.Status == Enum_LadStatus.Monitor
                            && App.MW.GetSelectedValMoniItems().Count() > 0;

                    case Enum_MUICommand.ValMoniSetAllValue:
                    case Enum_MUICommand.ValMoniUnlockAll:
                        return App.MC.Pro != null && App.MC.Pro.Status == Enum_LadStatus.Monitor;

                    case Enum_MUICommand.ValMoniLockOn:
                    case Enum_MUICommand.ValMoniLockOff:
                        if (App.MC.Pro == null || App.MC.Pro.Status != Enum_LadStatus.Monitor)
                        {
                            return false;
                        }
                        // Set and reset need at least one selected item whose base type is X or Y.
                        // The next line then refuses the command if any selected item is a
                        // bit-word store.
                        if (App.MW.GetSelectedValMoniItems().Count(_item => _item.Store?.Bas?.E == Enum_IValBaseType.X
                            || _item.Store?.Bas?.E == Enum_IValBaseType.Y) <= 0)
                        {
                            return false;
                        }
                        return App.MW.GetSelectedValMoniItems().Count(_item => _item.Store.IsBitWord) < 1;

                    case Enum_MUICommand.LadArgAdd:
                    case Enum_MUICommand.LadArgRemove:
                        if (App.MC.Pro == null) { return false; }
                        if (App.MW.MainViewState != Enum_MainViewState.Ladder) { return false; }
                        // Arguments can be added or removed only on a non-main ladder in the
                        // ladder view. Removal also needs a selection.
                        if (App.LV.ActivedItem == null) { return false; }
                        if (App.LV.ActivedItem.Lad == null) { return false; }
                        if (App.LV.ActivedItem.Lad.IsMain) { return false; }
                        if (cmd.E == Enum_MUICommand.LadArgRemove && App.MW.GetSelectedLadArgItems().Count() == 0) { return false; }
                        return true;

                    case Enum_MUICommand.ProjectCompareShowWindow:
                        return App.MC.Pro != null;

                    case Enum_MUICommand.ProjectCompareFromLocalFile:
                    case Enum_MUICommand.ProjectCompareFromUpload:
                        if (App.MC.Pro == null) { return false; }
                        // Comparison from a file or an upload also needs an idle project, because
                        // both replace or load a project while comparing.
                        if (mc.Pro.Progress != null) { return false; }
                        // Comparison cannot start while mc.pss holds any entries.
                        if (mc.pss.Count != 0) { return false; }
                        return true;

                    case Enum_MUICommand.ProjectCompareHome:
                    case Enum_MUICommand.ProjectCompareClose:
                        // Going home or closing a comparison needs only a comparer on the window.
                        // Close is also reached from the Close command, which depends on this to
                        // skip the dispose when nothing is compared.
                        return mw.Comparer != null;

                    case Enum_MUICommand.ProjectCompareLooking:
                        // Viewing a difference needs a compare core and a selected program or
                        // function block difference.
                        if (mw.compare.Core == null) { return false; }
                        if (mw.compare.SelectedProgramDifference != null) { return true; }
                        if (mw.compare.SelectedFuncBlockDifference != null) { return true; }
                        return false;

                    case Enum_MUICommand.ProjectCompareLookingPrevious:
                        if (mw.compare.Core == null) { return false; }
                        // A viewed program difference takes priority, and the function block list
                        // is then not consulted. Previous is disabled when the viewed item is the
                        // first entry.
                        if (mw.compare.ProgramLooking != null)
                        {
                            return mw.compare.ProgramLooking != mw.compare.ProgramDifferenceList.FirstOrDefault();
                        }
                        if (mw.compare.FuncBlockLooking != null)
                        {
                            return mw.compare.FuncBlockLooking != mw.compare.FuncBlockDifferenceList.FirstOrDefault();
                        }
                        return false;

                    case Enum_MUICommand.ProjectCompareLookingNext:
                        if (mw.compare.Core == null) { return false; }
                        if (mw.compare.ProgramLooking != null)
                        {
                            // Next mirrors Previous. It is disabled when the viewed item is the
                            // last entry of its difference list.
                            return mw.compare.ProgramLooking != mw.compare.ProgramDifferenceList.LastOrDefault();
                        }
                        if (mw.compare.FuncBlockLooking != null)
                        {
                            return mw.compare.FuncBlockLooking != mw.compare.FuncBlockDifferenceList.LastOrDefault();
                        }
                        return false;

                    case Enum_MUICommand.Dock_Float:
                    case Enum_MUICommand.Dock_Pinned:
                    case Enum_MUICommand.Dock_AutoHide:
                    case Enum_MUICommand.Dock_Hide:
                        // Without a root dock panel, the dock commands are disabled.
                        return MDockPanel.RootPanel?.CanExecute(cmd) ?? false;

                    case Enum_MUICommand.MainTab_Float:
                    case Enum_MUICommand.MainTab_Pinned:
                    case Enum_MUICommand.MainTab_Close:
                    case Enum_MUICommand.MainTab_CloseAll:
                        // Floating, pinning and closing a main tab act on the tab the menu was
                        // opened for, which MainTab.ExecutedItem holds.
                        if (App.MW.MainTab.ExecutedItem == null) { return false; }
                        return true;

                    case Enum_MUICommand.SimulateStart:
                        // sim is offered whenever simulation is not running, which covers both
                        // starting and resuming from pause. Step is offered only while running,
                        // and stop whenever not stopped.
                        return App.MC.Pro != null && App.MC.Sim.Status != Enum_SimulateStatus.Run;

                    case Enum_MUICommand.GotoCurrent:
                        // GotoCurrent is the one simulation command here that needs the simulator
                        // running.
                        return App.MC.Pro != null && App.MC.Sim.Status == Enum_SimulateStatus.Run;

                    case Enum_MUICommand.SimulateStop:
                        // Stop is offered in any simulator state except Stop, so it can end a
                        // running or a paused simulation.
                        return App.MC.Pro != null && App.MC.Sim.Status != Enum_SimulateStatus.Stop;

                    case Enum_MUICommand.SimulatePause:
                    case Enum_MUICommand.StepFace:
                    case Enum_MUICommand.StepEnter:
                    case Enum_MUICommand.JumpOut:
                        // Pause, step over, step into and jump out are offered only while the
                        // simulator status is Pause.
                        return App.MC.Pro != null && App.MC.Sim.Status == Enum_SimulateStatus.Pause;

                    case Enum_MUICommand.CodeSysV3_AddLibrary:
                    case Enum_MUICommand.CodeSysV3_LibraryResources:
                        if (App.MC.Pro == null) { return false; }
                        // The library manager commands need a project with a CodeSys part and the
                        // library manager as the main view.
                        if (App.MC.Pro.CodeSys == null) { return false; }
                        if (App.MW.MainViewState != Enum_MainViewState.CodeSys_LibraryManager) { return false; }
                        return true;

                    case Enum_MUICommand.CodeSysV3_LibraryInformation:
                    case Enum_MUICommand.CodeSysV3_RemoveLibrary:
                    case Enum_MUICommand.CodeSysV3_LibraryAttributes:
                        if (App.MC.Pro == null) { return false; }
                        if (App.MC.Pro.CodeSys == null) { return false; }
                        if (App.MW.MainViewState != Enum_MainViewState.CodeSys_LibraryManager) { return false; }
                        // Information, removal and attributes also need a library selected in the
                        // active library manager view.
                        if (App.CsLMV.ActivedItem?.Library == null) { return false; }
                        return true;

                    case Enum_MUICommand.GXW3_GotoStep:
                        // GotoStep acts on the GXW3 project model, so it is offered only while one
                        // is loaded.
                        return mc.GXW3Pro != null;

                    case Enum_MUICommand.UDV_CreateProject:
                        return true;

                    case Enum_MUICommand.UDV_RemoveProject:
                        // Screen project commands that change its content are blocked while the
                        // screen project is running.
                        return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Running;

                    case Enum_MUICommand.UDV_InsertScreen:
                    case Enum_MUICommand.UDV_InsertWindow:
                    case Enum_MUICommand.UDV_InsertHistory:
                    case Enum_MUICommand.UDV_InsertBitAlert:
                    case Enum_MUICommand.UDV_InsertCmpAlert:
                    case Enum_MUICommand.UDV_InsertDisAlert:
                        return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Running;

                    // Importing a plugin and running a plugin need no project. The ExecutePlugin
                    // branch ignores any command that is not a UDVPluginCommand.
                    case Enum_MUICommand.UDV_ImportAsPlugin:
                    case Enum_MUICommand.UDV_ExecutePlugin:
                        return true;

                    case Enum_MUICommand.UDV_Debug:
                        return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Running;

                    case Enum_MUICommand.UDV_ExitDebug:
                        // Leaving execution is the mirror of UDV_Debug: it needs a screen project
                        // whose status is Running.
                        return mc.UDV != null && mc.UDV.Status == Enum_UDVProjectStatus.Running;

                    case Enum_MUICommand.UDV_DebugWithSimulation:
                        // Simulating a screen needs a screen project that is not independent and a
                        // project that is not monitoring.
                        return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Running && !mc.UDV.Independent
                            && mc.Pro != null && mc.Pro.Status != Enum_LadStatus.Monitor;

                    case Enum_MUICommand.UDV_DebugWithMonitor:
                        // Unlike debugging with simulation, monitoring is allowed for an
                        // independent screen project. It still needs a project that is not already
                        // monitoring.
                        return mc.UDV != null && mc.UDV.Status != Enum_UDVProjectStatus.Running
                            && mc.Pro != null && mc.Pro.Status != Enum_LadStatus.Monitor;

                    case Enum_MUICommand.UDV_ProjectProperties:
                        // Screen project properties need only a screen project, in any status.
                        return mc.UDV != null;

                    case Enum_MUICommand.MC_CreatePlcAxis:
                    case Enum_MUICommand.MC_EnableEtherCat:
                    case Enum_MUICommand.MC_CreateEtherCatSlave:
                    case Enum_MUICommand.MC_RemoveAllEtherCatSlave:
                        // Motion commands need a device that reports IsMC.
                        return mc.Pro?.Device?.IsMC ?? false;

                    case Enum_MUICommand.StFixingError:
                        return mc.Pro != null;

                    case Enum_MUICommand.StbShowInTab:
                        {
                            DependencyObject focused = Keyboard.FocusedElement as DependencyObject;
                            StEditor editor = null;
                            // The walk goes up the visual tree from the keyboard focus. A context
                            // menu is not in the editor's visual tree, so its PlacementTarget is
                            // used to reach the editor it was opened on. Execute repeats this same
                            // walk.
                            for (; focused != null; focused = VisualTreeHelper.GetParent(focused))
                            {
                                if (focused is StEditor)
                                {
                                    editor = focused as StEditor;
                                    break;
                                }
                                if (focused is ContextMenu)
                                {
                                    ContextMenu menu = (ContextMenu)focused;
                                    if (menu.PlacementTarget is StEditor)
                                    {
                                        editor = menu.PlacementTarget as StEditor;
                                        break;
                                    }
                                }
                            }
                            // The command is offered only when the editor found holds an ISTB. An
                            // editor over other code, or no editor at all, disables it.
                            return editor?.Core is ISTB;
                        }

                    case Enum_MUICommand.ModifyFuncDoxygen:
                        // Editing the documentation comment needs a function block in the active
                        // function block view.
                        return App.FV?.ActivedItem?.Fbk != null;

                    case Enum_MUICommand.AI_FixError:
                    case Enum_MUICommand.AI_FixError_DeepThinking:
                        // The error-fixing commands compile first, so like Compile they need a
                        // project with no running operation.
                        if (mc.Pro == null) { return false; }
                        if (mc.Pro.Progress != null) { return false; }
                        return true;

                    case Enum_MUICommand.CodeStatics:
                        // The tool windows below are enabled without a project, except the two
                        // that read the project or its device.
                        return true;
                    case Enum_MUICommand.InitializeAuxiliaries:
                        return App.MC.Pro != null;
                    case Enum_MUICommand.RecoveryThumb2:
                        return true;
                    case Enum_MUICommand.DocumentImageRedraw:
                        return true;
                    case Enum_MUICommand.DisasmFullBinaryCode:
                        return App.MC.Pro != null;
                    case Enum_MUICommand.TrainerSetGenerate:
                        return true;
                    case Enum_MUICommand.OpenAIConfig:
                        return true;
                }
                // Values with no case, and the zoom commands in any other view, end here.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs one command. After the gate, a view that claims the command runs it, and
        /// delete-like commands are retargeted. Otherwise the first matching if-branch runs and
        /// returns. Several branches call Execute again with another command, so that inner command
        /// passes its own CanExecute and is silently skipped when disabled.
        /// </summary>
        public void Execute(IMCommand cmd)
        {
            MainCore mc = App.MC as MainCore;
            MainWindow mw = App.MW as MainWindow;
            // Execute repeats the CanExecute gate. That covers internal calls such as
            // Execute(mc.GetCommand(...)) too: a disabled target is skipped with no message. Each
            // branch below may rely on the preconditions its CanExecute case checked, for example
            // a non-null mc.Pro.
            if (!CanExecute(cmd))
            {
                return;
            }

            // This is the same view lookup as in CanExecute. When the focused tree or screen
            // editor accepts the command, it runs there and none of the branches below does.
            IMCommander view = mw.GetCommandView(cmd);
            if (view?.CanExecute(cmd) == true)
            {
                view.Execute(cmd);
                return;
            }

            if (cmd.E == Enum_MUICommand.Delete || cmd.E == Enum_MUICommand.CtxMenu_Delete || cmd.E == Enum_MUICommand.Remove)
            {
                // DetermineTargetCommand maps the focused view and the command to that view's own
                // removal command. The recursive call runs the mapped command through the full
                // gate, so a disabled target does nothing.
                Execute(mc.GetCommand(mw.DetermineTargetCommand(mw.GetFocusView(), cmd)));
                return;
            }

            #region 工程文件

            if (cmd.E == Enum_MUICommand.New)
            {
                // The creator dialog opens from the close callback. It is created on first use and
                // reused after that.
                App.MC.CloseProject(delegate
                {
                    // The Yes handler is attached once, when the dialog is first built, so
                    // reopening the dialog does not stack handlers that would start the creator
                    // steps twice.
                    if (mc.projcreator == null)
                    {
                        mc.projcreator = new ProjectCreator();
                        mc.projcreator.Yes += (_sender, _e) => mc._NewCreator_Step0();
                    }
                    mw.DialogEnter(mc.projcreator, true);
                });
                return;
            }

            if (cmd.E == Enum_MUICommand.Open)
            {
                Boolean r = false;
                // r is true only when the user confirmed a file. filename is used only then.
                String filename = mc.ShowOpenProjectDialog(out r);
                if (r)
                {
                    // Extensions get the file first. Every preload info is preloaded and has its
                    // assembly loaded before its creators are asked. The first creator whose
                    // extension list matches the file name's ending, compared case-insensitively,
                    // and that returns a non-null extension takes the file. Built-in opening is
                    // then skipped. A null result moves on to the next candidate.
                    foreach (ExtensionPreloadInfo info in mc.Exts.PreloadInfos)
                    {
                        info.Preload();
                        info.LoadAssembly();
                        foreach (IExtensionCreator creator in info.Creators)
                        {
                            foreach (String extName in creator.GetProjectFileExtensions())
                            {
                                if (filename.EndsWith(extName, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    IExtension extension = creator.OpenFile(filename);
                                    if (extension != null)
                                    {
                                        ((ExtensionManager)mc.Exts).CurrentPreloadInfo = info;
                                        ((ExtensionManager)mc.Exts).Current = extension;
                                        mw.Extension = extension;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    // A file the program refuses leaves the open project; else an open project is
                    // closed first, as for a recent file (a refused Close leaves no pending open).
                    mc.OpenProjectAfterClose(filename);
                    return;
                }
                // A cancelled open dialog clears the compare-preparation state, the same way
                // cmpDwn does when its own dialog is cancelled.
                mc.CmpPro = null;
                mc.IsComparePrepare = false;
                return;
            }

            if (cmd.E == Enum_MUICommand.Save)
            {
                // A SaveAsSSRCommand also reports E as svr, so both reach this branch, and only
                // the runtime type tells them apart. The plain save checks the file name and may
                // fall back to Save As. The SSR save skips that check, never uses the SR3 saver
                // and does not touch the recent list.
                SaveAsSSRCommand ssrCommand = cmd as SaveAsSSRCommand;
                if (ssrCommand == null)
                {
                    // An empty name, or one that AssertProjectFileName rejects, turns the plain
                    // save into Save As. That branch sets a new name and comes back here with it.
                    if (String.IsNullOrEmpty(mc.Pro.Filename) || !mc.AssertProjectFileName(mc.Pro.Filename))
                    {
                        Execute(mc.GetCommand(Enum_MUICommand.SaveAs));
                        return;
                    }
                }

                if (ssrCommand != null)
                {
                    // The SSR save runs without an SR3 saver. The plain save builds one only when
                    // the project is saved in the SR3 format.
                    mc.Pro.SR3Saver = null;
                }
                else if (mc.Pro.IsSaveAsSR3Format())
                {
                    mc.Pro.SR3Saver = new SR3Saver(false);
                }
                else
                {
                    mc.Pro.SR3Saver = null;
                }

                // The project's stored attribute is reused, but the AutoSave, BackUp and SaveAs
                // bits are cleared so a manual save is not tagged as one of those. All other bits
                // pass through unchanged. The SSR path then adds SSR and SaveAs (FinishGracefully:
                // only the .ssr copy is written).
                Enum_ProjectSaveAttribute attribute = mc.Pro.SaveAttribute;
                attribute &= ~Enum_ProjectSaveAttribute.CompileBackup;
                attribute &= ~Enum_ProjectSaveAttribute.SaveToBackup;
                attribute &= ~Enum_ProjectSaveAttribute.FinishGracefully;
                if (ssrCommand != null)
                {
                    attribute |= Enum_ProjectSaveAttribute.SaveToCalnoRioIIFile;
                    attribute |= Enum_ProjectSaveAttribute.FinishGracefully;
                    // The SSR target name is stored on the project before SaveSync runs. The
                    // project's own Filename is left as it was.
                    mc.Pro.SSIIFilename = ssrCommand.FileName;
                }
                mc.Pro.SaveSync(attribute);
                if (ssrCommand != null)
                {
                    return;
                }
                // SetRecent records the project's current file in the recent list. The SSR save
                // has already returned, so an SSR copy never enters the list.
                mc.SetRecent();
                return;
            }

            if (cmd.E == Enum_MUICommand.SaveAs || cmd.E == Enum_MUICommand.SaveAsCalnoRioII)
            {
                Boolean r = false;
                // The command value is passed, so the dialog can tell a plain Save As from the SSR
                // save.
                String filename = mc.ShowSaveProjectDialog(out r, cmd.E);
                if (!r)
                {
                    return;
                }
                // The old file name's recent entry is removed before saving under the new name.
                // The save branch then records the new recent entry.
                if (!String.IsNullOrEmpty(mc.Pro.Filename))
                {
                    DatedFile recent = mc.Recents.FirstOrDefault(_recent => _recent.Filename.Equals(mc.Pro.Filename, StringComparison.CurrentCultureIgnoreCase));
                    if (recent != null)
                    {
                        mc.Recents.Remove(recent);
                    }
                }
                // The suffix is matched without a dot, case-insensitively. A file name ending in
                // "ssr" takes the other-format path.
                if (filename.EndsWith("ssr", StringComparison.CurrentCultureIgnoreCase))
                {
                    String reason = null;
                    // CanOpenInCalnoRioII explains in reason why the project cannot be written in
                    // that format. The warning shows it and nothing is saved.
                    if (!mc.Pro.CanOpenInCalnoRioII(out reason))
                    {
                        mw.ShowUnder(reason, Enum_MessageBoxIcon.Warning);
                        return;
                    }
                    // Password-protected folders require confirmation, because the other format
                    // drops their passwords. AssertFolder then decides whether the save delegate
                    // runs.
                    Action saveAsSSR = delegate
                    {
                        // A new SaveAsSSRCommand carries the chosen file into the Save branch. The
                        // project's Filename is not changed on this path, unlike the ordinary Save
                        // As below.
                        Execute(new SaveAsSSRCommand(filename));
                    };
                    List<IProjTreeFolder> folders = mw.GetProjTreeFolders().Where(_folder => _folder.UsePassword).ToList();
                    if (folders.Count > 0)
                    {
                        if (mw.ShowYesNo(Common.Properties.Resources.Message_WhyErasePasswordsInCalnoRioIIFile) != Enum_MessageBoxResult.Yes)
                        {
                            return;
                        }
                        mc.AssertFolder(folders, saveAsSSR);
                        return;
                    }
                    saveAsSSR.Invoke();
                    return;
                }
                // The ordinary Save As sets the new name and reuses the save branch, which checks
                // the name again.
                mc.Pro.Filename = filename;
                Execute(mc.GetCommand(Enum_MUICommand.Save));
                return;
            }

            if (cmd.E == Enum_MUICommand.Close)
            {
                // A running comparison is ended before the close. The endCmp call only acts when a
                // comparer exists, because its CanExecute checks mw.Comparer. While monitoring,
                // the close is deferred: ProgEndToDo is set to ProjCls and monitoring is finalized
                // first.
                Execute(mc.GetCommand(Enum_MUICommand.ProjectCompareClose));
                if (mc.Pro.ProjectStatus == Enum_ProjectStatus.MonitorPlc)
                {
                    mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.Close;
                    mc.Pro.MonitorFinalize();
                }
                else
                {
                    // With no monitoring to finish, the project is closed at once.
                    mc.CloseProject();
                }
                // In single-use mode the application shuts down right after the close request,
                // even when that close was only deferred behind monitor finalization.
                if (mw.IsSingleUsed)
                {
                    App.Shutdown();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ProtectProject)
            {
                if (mc.Pro == null)
                {
                    return;
                }

                // MakeSureParamsDialog runs before mc.paramsdialog is used, so the properties set
                // below have a dialog to go to.
                mc.MakeSureParamsDialog();

                // 传给弹窗的参数中不会有无法序列化的字段
                IProjectParams param = mc.Pro.Para.Clone();
                // The clone goes both to the unit-type static and to the dialog, so edits in the
                // dialog never reach mc.Pro.Para directly. prm uses the same setup without the
                // password tab.
                ExModUnitType.ProParams = param;
                mc.paramsdialog.Core = param;
                // The password page is selected, and IsDownload is cleared, in the same way as for
                // the PLC settings command.
                mc.paramsdialog.TabToPassword();
                mc.paramsdialog.IsDownload = false;

                mw.DialogEnter(mc.paramsdialog, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.ProtectFolder)
            {
                if (mc.Pro == null)
                {
                    return;
                }

                // A null argument is passed, so ModifyFolder is not given a particular folder by
                // this command.
                mc.ModifyFolder(null);
                return;
            }

            if (cmd.E == Enum_MUICommand.Authorize)
            {
                if (mc.Pro == null)
                {
                    return;
                }

                mw.DialogEnter(mc.authdialog, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.GI_Export)
            {
                // GI_Export opens the dialog on whatever type it last previewed. The specific
                // export commands below preset the type first.
                if (mw.DialogEnter(mc.exportdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    mc.ExportDialogYes();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ExportProgram || cmd.E == Enum_MUICommand.ExportInitList ||
                cmd.E == Enum_MUICommand.ExportMoniList || cmd.E == Enum_MUICommand.ExportElemList ||
                cmd.E == Enum_MUICommand.ExportFuncBlock || cmd.E == Enum_MUICommand.ExportInteraction ||
                cmd.E == Enum_MUICommand.ExportChart)
            {
                // Each specific export sets one preview type. The other assignments do not apply,
                // so SelectedTypePreview ends with the type of this command.
                if (cmd.E == Enum_MUICommand.ExportChart) { mc.exportdialog.SelectedTypePreview = Enum_ExportType.Chart; }
                if (cmd.E == Enum_MUICommand.ExportProgram) { mc.exportdialog.SelectedTypePreview = Enum_ExportType.Program; }
                if (cmd.E == Enum_MUICommand.ExportElemList) { mc.exportdialog.SelectedTypePreview = Enum_ExportType.ElemList; }
                if (cmd.E == Enum_MUICommand.ExportInitList) { mc.exportdialog.SelectedTypePreview = Enum_ExportType.InitList; }
                if (cmd.E == Enum_MUICommand.ExportMoniList) { mc.exportdialog.SelectedTypePreview = Enum_ExportType.MoniList; }
                if (cmd.E == Enum_MUICommand.ExportFuncBlock) { mc.exportdialog.SelectedTypePreview = Enum_ExportType.FuncBlock; }
                if (cmd.E == Enum_MUICommand.ExportInteraction) { mc.exportdialog.SelectedTypePreview = Enum_ExportType.Interaction; }

                if (mw.DialogEnter(mc.exportdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    mc.ExportDialogYes();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ExportAppConfig)
            {
                // The config export dialog is built anew on every call and stored on mc before
                // ConfigExportDialogYes runs on Yes.
                mc.configexportdialog = new Dialogs.Configs.Views.ConfigExportDialog();
                if (mw.DialogEnter(mc.configexportdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    mc.ConfigExportDialogYes();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.GI_Import)
            {
                if (mw.DialogEnter(mc.importdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    mc.ImportDialogYes();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ImportProject || cmd.E == Enum_MUICommand.ImportProgram || cmd.E == Enum_MUICommand.ImportFuncBlock
                || cmd.E == Enum_MUICommand.ImportElemList || cmd.E == Enum_MUICommand.ImportInitList || cmd.E == Enum_MUICommand.ImportMoniList
                || cmd.E == Enum_MUICommand.ImportChart)
            {
                // ImportProject sets no preview type, so the dialog keeps the type chosen last
                // time.
                if (cmd.E == Enum_MUICommand.ImportProgram) { mc.importdialog.SelectedTypePreview = Enum_ImportType.Program; }
                if (cmd.E == Enum_MUICommand.ImportFuncBlock) { mc.importdialog.SelectedTypePreview = Enum_ImportType.FuncBlock; }
                if (cmd.E == Enum_MUICommand.ImportElemList) { mc.importdialog.SelectedTypePreview = Enum_ImportType.ElemList; }
                if (cmd.E == Enum_MUICommand.ImportInitList) { mc.importdialog.SelectedTypePreview = Enum_ImportType.InitList; }
                if (cmd.E == Enum_MUICommand.ImportMoniList) { mc.importdialog.SelectedTypePreview = Enum_ImportType.MoniList; }
                if (cmd.E == Enum_MUICommand.ImportChart) { mc.importdialog.SelectedTypePreview = Enum_ImportType.Chart; }

                if (mw.DialogEnter(mc.importdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    mc.ImportDialogYes();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ImportLibrary)
            {
                //解析文件
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = string.Format("{0}|*.{1}", Common.Properties.Resources.OpenDialog_LibraryFile, "ssl");
                // ShowDialog returns true only when a file was confirmed. Null and false both end
                // the command here.
                bool? bResult = dialog.ShowDialog();
                if (bResult != true)
                {
                    //用户取消了选择
                    return;
                }
                // The file dialog offers only ssl library files; cancelling it imports nothing.
                mc.Pro.ImportLibrary(dialog.FileName);
                return;
            }

            if (cmd.E == Enum_MUICommand.ImportAppConfig)
            {
                // As with config export, the import dialog is rebuilt on each call and kept on mc
                // for ConfigImportDialogYes.
                mc.configimportdialog = new Dialogs.Configs.Views.ConfigImportDialog();
                if (mw.DialogEnter(mc.configimportdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    mc.ConfigImportDialogYes();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.Recent)
            {
                // The recent dialog is pointed at the current recent list, and its old selection
                // is cleared, before every open.
                mc.recentdialog.ItemsSource = mc.Recents;
                mc.recentdialog.SelectedItem = null;
                // Opening needs both Yes and a selected DatedFile. OpenProjectAfterClose then
                // closes any open project before opening the chosen file.
                if (mw.DialogEnter(mc.recentdialog, true).MessageBoxResult == Enum_MessageBoxResult.Yes
                    && mc.recentdialog.SelectedItem is DatedFile recentfile)
                {
                    mc.OpenProjectAfterClose(recentfile.Filename);
                }
                return;
            }

            #endregion

            #region 打印

            if (cmd.E == Enum_MUICommand.Print)
            {
                // In the preview view, printing goes straight to the preview. Elsewhere the
                // printer selection dialog opens.
                if (App.MW.MainViewState == Enum_MainViewState.PrinterPreview)
                {
                    App.MW.MainTab.Preview_Print();
                    return;
                }
                // Yes prints the chosen pages through the printer dialog.
                if (mw.DialogEnter(mc.printerselectdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    // GetPrintingDocument can return null. The printer dialog then does not open,
                    // although the selection dialog was confirmed.
                    FlowDocument document = mc.GetPrintingDocument();
                    if (document != null) mw.ShowPrinterDialog(document, null);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.PrintPreview)
            {
                FlowDocument document = mc.GetPrintingDocument();
                // Without a printable document nothing happens. Otherwise the first preview tab is
                // reused or a new one is created.
                if (document == null)
                {
                    return;
                }

                // The first preview tab is reused and given the new document. Only when no preview
                // tab exists is one created and shown.
                IPrinterPreviewTabItem preview = mw.MainTab.Preview_First();
                if (preview == null)
                {
                    preview = new Draverio.View.Mains.Printers.PrinterPreviewTabItem(document);
                    App.MW.MainTab.Item_Show(preview);
                }
                else
                {
                    preview.Document = document;
                }

                return;
            }

            if (cmd.E == Enum_MUICommand.PageSetting)
            {
                // Core is set to the shared printer page settings before each open of the page
                // dialog.
                mc.printerpagedialog.Core = mc.PrinterPage;
                App.MW.DialogEnter(mc.printerpagedialog);

                return;
            }

            #endregion

            #region 通信

            if (cmd.E == Enum_MUICommand.Download)
            {
                // While monitoring is on, this command ends monitoring and stops there; no
                // download starts. A second invocation is needed to download.
                if (mc.Pro.ProjectStatus == Enum_ProjectStatus.MonitorPlc)
                {
                    mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None;
                    mc.Pro.MonitorFinalize();
                    return;
                }

                // A visible download dialog ends the command here. CanExecute also disables
                // Monitor while that dialog is visible.
                if (mc.downloaddialog != null && mc.downloaddialog.IsVisible)
                {
                    return;
                }

                if (App.MitarixDrawStartInfo != null)
                {
                    // For a cross-screen start, the start info code is set to LoadRemote before
                    // the project checks, so it is set even when the command then stops.
                    App.MitarixDrawStartInfo.Code = MitarixDrawCode.LoadRemote;
                }

                if (mc.Pro == null || mc.Pro.Progress != null)
                {
                    return;
                }

                // The SR3 saver is rebuilt for every download. Comments are left out when the
                // communication settings do not select Comment in DownloadSelect.
                if (mc.Pro.IsSaveAsSR3Format())
                {
                    mc.Pro.SR3Saver = new SR3Saver(false);
                    if ((mc.com.UICore.DownloadSelect & Enum_DownloadSelect.Comment) == 0)
                    {
                        mc.Pro.SR3Saver.DontSaveComment();
                    }
                }
                else
                {
                    mc.Pro.SR3Saver = null;
                }

                // The download is not started here. It runs after the compile finishes, chosen by
                // ProgEndToDo. cmp, cnrDwn, circTest, sim and the launch checks follow the same
                // pattern with their own end actions.
                mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.Download;
                mc.Pro.Compile();
                return;
            }

            if (cmd.E == Enum_MUICommand.Upload)
            {
                if (App.MitarixDrawStartInfo != null)
                {
                    App.MitarixDrawStartInfo.Code = MitarixDrawCode.LoadRemote;
                }
                // No dialog opens while any communication runner is active, or before the upload
                // dialog exists.
                if (App.MC.ComRunner.E != Enum_ICommRunner.Free || mc.uploaddialog == null)
                {
                    return;
                }

                // IsComparing is copied before the visibility check, so it follows IsCompareUpload
                // even when the dialog does not reopen.
                mc.uploaddialog.IsComparing = mc.IsCompareUpload;
                if (mc.uploaddialog.IsVisible)
                {
                    return;
                }

                mw.DialogEnter(mc.uploaddialog, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.Compile)
            {
                if (App.MitarixDrawStartInfo != null)
                {
                    App.MitarixDrawStartInfo.Code = MitarixDrawCode.LoadRemote;
                }
                if (mc.Pro == null || mc.Pro.Progress != null)
                {
                    return;
                }

                if (mc.Pro.IsSaveAsSR3Format())
                {
                    mc.Pro.SR3Saver = new SR3Saver(false);
                }
                else
                {
                    mc.Pro.SR3Saver = null;
                }
                // None means the compile is done for itself. No download, simulation or other end
                // action follows it.
                mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None;
                mc.Pro.Compile();
                return;
            }

            if (cmd.E == Enum_MUICommand.PackLibrary)
            {
                if (mc.Pro == null || mc.Pro.Progress != null)
                {
                    return;
                }

                // The pack dialog starts from the project's PresavedLibrary. On Yes the library
                // compile uses whatever the dialog's Core holds when it closes.
                mc.libpackdialog.Core = mc.Pro.PresavedLibrary;
                if (mw.DialogEnter(mc.libpackdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    mc.Pro.CompileForLibrary(mc.libpackdialog.Core);
                }

                return;
            }

            if (cmd.E == Enum_MUICommand.Monitor)
            {
                if (mc.Pro == null || mc.Pro.Progress != null)
                {
                    return;
                }
                // Monitor acts as a toggle. While the PLC is monitored it finishes monitoring;
                // otherwise MonitorPrepare is called to begin it.
                if (mc.Pro.ProjectStatus == Enum_ProjectStatus.MonitorPlc)
                {
                    mc.Pro.MonitorFinalize();
                    return;
                }

                mc.Pro.MonitorPrepare();

                return;
            }

            if (cmd.E == Enum_MUICommand.EditProgram)
            {
                // Both edit-while-monitoring flags are toggled together. If only one of them was
                // set, both become set.
                if (mc.GS.CanEditWhileMonitor && mc.GS.MouseLeftEditWhileMonitor)
                {
                    mc.GS.CanEditWhileMonitor = false;
                    mc.GS.MouseLeftEditWhileMonitor = false;
                }
                else
                {
                    mc.GS.CanEditWhileMonitor = true;
                    mc.GS.MouseLeftEditWhileMonitor = true;
                }
                // The toggle commands are invalidated, so menu and toolbar check states follow the
                // new flag values.
                mc.InvalidateToggleCommands();
                return;
            }

            if (cmd.E == Enum_MUICommand.PLCRun)
            {
                // One runner instance is shared, so the target and the auto-detect option are set
                // again before every Start.
                DownloadRunner runner = (DownloadRunner)mc.DownRunner;
                runner.EnumTarget = Enum_DownloadTarget.Run;
                runner.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                runner.Start();
                return;
            }

            if (cmd.E == Enum_MUICommand.PLCStop)
            {
                DownloadRunner runner = (DownloadRunner)mc.DownRunner;
                // Stop uses the same shared runner as Run, with only the target changed.
                runner.EnumTarget = Enum_DownloadTarget.Stop;
                runner.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                runner.Start();
                return;
            }

            if (cmd.E == Enum_MUICommand.ResetFactory)
            {
                // Factory-reset download asks first; any answer other than Yes cancels it.
                if (App.MW.ShowYesNo(Common.Properties.Resources.Quest_ResetFactory) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }
                // After the Yes, this is the same runner setup as PLCRun, with the ResetFactory
                // target.
                DownloadRunner runner = (DownloadRunner)mc.DownRunner;
                runner.EnumTarget = Enum_DownloadTarget.ResetFactory;
                runner.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                runner.Start();
                return;
            }

            if (cmd.E == Enum_MUICommand.GetPLCVersion)
            {
                // Reading the version and the hard fault share the upload runner in the same way
                // the download commands share the download runner: target and auto-detect are set
                // before each Start.
                UploadRunner runner = (UploadRunner)mc.UpRunner;
                runner.EnumTarget = Enum_UploadTarget.Information;
                runner.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                runner.Start();
                return;
            }

            if (cmd.E == Enum_MUICommand.GetHardFault)
            {
                UploadRunner runner = (UploadRunner)mc.UpRunner;
                runner.EnumTarget = Enum_UploadTarget.Hardfault;
                runner.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                runner.Start();
                return;
            }

            if (cmd.E == Enum_MUICommand.DownloadSuperior)
            {
                if (mc.Pro == null || mc.Pro.Progress != null)
                {
                    return;
                }
                if (mc.Pro.IsSaveAsSR3Format())
                {
                    mc.Pro.SR3Saver = new SR3Saver(false);
                }
                else
                {
                    mc.Pro.SR3Saver = null;
                }
                // Center download compiles first and downloads as the end action, like Download.
                // It has no monitoring check of its own.
                mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.DownloadSuperior;
                mc.Pro.Compile();
                return;
            }

            if (cmd.E == Enum_MUICommand.GenerateUsbFile)
            {
                if (mc.Pro == null || mc.Pro.Progress != null)
                {
                    return;
                }
                if (mc.Pro.IsSaveAsSR3Format())
                {
                    mc.Pro.SR3Saver = new SR3Saver(false);
                }
                else
                {
                    mc.Pro.SR3Saver = null;
                }
                // The USB file is written after the compile, chosen by this end action.
                mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.GenerateUsbFile;
                mc.Pro.Compile();
                return;
            }

            if (cmd.E == Enum_MUICommand.CommTest)
            {
                // mc.ComTestor is cast to CommTestor to run Test. Its boolean result picks either
                // the success message or the error message.
                if (((CommTestor)mc.ComTestor).Test())
                {
                    mw.ShowMsgBox(Common.Properties.Resources.Message_CommunicateSuccess);
                    return;
                }
                mw.ShowError(Common.Properties.Resources.Message_CommunicateFailed);

                return;
            }

            if (cmd.E == Enum_MUICommand.CommDetect)
            {
                DownloadSuperiorSystem superiorSystem = (DownloadSuperiorSystem)mc.DownSuper;
                // DetectConnect runs before the dialog opens. Core is set to null and then to the
                // system, so the dialog receives a fresh assignment even when the same object was
                // set before.
                superiorSystem.DetectConnect();
                {
                    mc.commdetectdialog.Core = null;
                    mc.commdetectdialog.Core = superiorSystem;
                    App.MW.DialogEnter(mc.commdetectdialog);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.CommDetectDevicesInNetwork)
            {
                {
                    if (mc.netdevresdialog == null)
                    {
                        mc.netdevresdialog = new Draverio.Dialogs.Projects.Detects.DetectNetworkResultDialog();
                    }

                    // The network result dialog is created once and reused. Each open gives it the
                    // current download runner and a fresh parameter clone.
                    mc.netdevresdialog.Runner = mc.downrunner;
                    // The dialog gets a clone of the network parameters, so its edits do not
                    // change the runner's communication settings directly.
                    mc.netdevresdialog.Params = mc.downrunner.Com.NetParams.Clone();

                    // FindAddressFamily runs after the parameters are set, because it works on the
                    // parameters just given to the dialog.
                    mc.netdevresdialog.FindAddressFamily();

                    App.MW.DialogEnter(mc.netdevresdialog);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.SwitchUsb2Plc)
            {
                mc.UsbSwitcher.SwitchPlc();
                return;
            }

            if (cmd.E == Enum_MUICommand.SwitchUsb2Hmi)
            {
                mc.UsbSwitcher.SwitchHmi();
                return;
            }

            if (cmd.E == Enum_MUICommand.CommDebugger)
            {
                // The debugger pane is created if it does not exist yet, then shown by its defined
                // id.
                mw.DockCreateIfNotExists(17, mw.comdbg);
                mw.DockShow(DockDefines.ID_COM_DEBUGGER);
                return;
            }

            if (cmd.E == Enum_MUICommand.PlaneSystem)
            {
                // The dialog edits clones, so the project's planes stay unchanged while it is
                // open; Yes copies each edited clone back into its plane.
                mc.planedialog.Items = mc.Pro.Planes.Select(_plane => _plane.Clone()).ToList();
                // Zip pairs each plane with the clone at the same index. If the dialog changed the
                // list's length, the unpaired entries of the longer side are not loaded.
                if (mw.DialogEnter(mc.planedialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                    foreach (var (_plane, _edit) in mc.Pro.Planes.Zip(mc.planedialog.Items)) _plane.Load(_edit);
                return;
            }

            if (cmd.E == Enum_MUICommand.PlsVirtualAxisSetting)
            {
                mc.plsvirtualaxsdialog = new PlsVirtualAxisDialog();
                // The dialog is recreated every time and gets cloned axes, so no state is left
                // over from a previous session.
                mc.plsvirtualaxsdialog.Items = mc.Pro.Pvas.Select(_pvas => _pvas.Clone()).ToList();
                if (mw.DialogEnter(mc.plsvirtualaxsdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                    foreach (var (_pvas, _edit) in mc.Pro.Pvas.Zip(mc.plsvirtualaxsdialog.Items)) _pvas.Load(_edit);
                return;
            }

            if (cmd.E == Enum_MUICommand.PlsBlockSetting)
            {
                // The block dialog is given the project, and its editing image is cleared before
                // each open.
                mc.plsblkdialog.Project = mc.Pro;
                mc.plsblkdialog.EditingImage = null;
                mw.DialogEnter(mc.plsblkdialog, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.CommSetting)
            {
                // The communication settings dialog is kept on mc and reused. CanExecute allows it
                // only while no connection is open.
                mw.DialogEnter(mc.commtestdialog, true);
                return;
            }

            #endregion

            #region 设置
            if (cmd.E == Enum_MUICommand.AppSetting)
            {
                if (mc.configdialog == null)
                {
                    mc.configdialog = new AppConfigDialog();
                }

                // The dialog edits a clone of the global settings. The demo menu tree, fonts,
                // colours, language and themes are reloaded on every open.
                mc.configdialog.Core = mc.GS.Clone();
                mc.configdialog.MenuBarTree = (Application.Current as AlmeRo.App).CreateDemoMenuBarTree();
                // Fonts and colours are reset from the clone just given to the dialog, before the
                // language texts are chosen.
                mc.configdialog.ResetFontAndColor();
                // Only codes 0 to 2 have a setter here. With code 3 the dialog keeps its default
                // language texts.
                if (App.LS.Lang == 0)
                {
                    mc.configdialog.SetEnglish();
                }
                if (App.LS.Lang == 1)
                {
                    mc.configdialog.SetSimplifyChinese();
                }
                if (App.LS.Lang == 2)
                {
                    mc.configdialog.SetRussian();
                }
                mc.configdialog.LoadThemes();

                // Only Yes calls AppConfigDialogYes. Any other result leaves the edited clone
                // unused.
                if (mw.DialogEnter(mc.configdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    mc.AppConfigDialogYes();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.PlcSetting)
            {
                mc.MakeSureParamsDialog();

                // 传给弹窗的参数中不会有无法序列化的字段
                IProjectParams param = mc.Pro.Para.Clone();
                ExModUnitType.ProParams = param;
                mc.paramsdialog.Core = param;
                // PLC settings use the same clone-and-open sequence as ProtectProject, without
                // selecting the password page.
                mc.paramsdialog.IsDownload = false;

                mw.DialogEnter(mc.paramsdialog, true);

                return;
            }

            if (cmd.E == Enum_MUICommand.LangCns || cmd.E == Enum_MUICommand.LangEng || cmd.E == Enum_MUICommand.LangRus || cmd.E == Enum_MUICommand.LangTur)
            {
                // Language codes are ENG 0, CHS 1, Rus 2 and Tu 3. The config dialog and the help
                // path rely on the same numbers.
                int lang = 0;
                if (cmd.E == Enum_MUICommand.LangCns)
                {
                    lang = 1;
                }
                if (cmd.E == Enum_MUICommand.LangRus)
                {
                    lang = 2;
                }
                if (cmd.E == Enum_MUICommand.LangTur)
                {
                    lang = 3;
                }

                // The language is stored before the texts are refreshed, so every IvLang call
                // reads the new code.
                App.LS.Lang = lang;
                // Every registered command refreshes its texts for the new language, and so do the
                // system register comments.
                foreach (IMCommand item in mc.GetCommands())
                {
                    // Only MUICommand and MCommand instances are refreshed. Any other IMCommand in
                    // the list is skipped.
                    if (item is MUICommand)
                    {
                        (item as MUICommand).IvLang();
                    }
                    else if (item is MCommand)
                    {
                        (item as MCommand).IvLang();
                    }
                }
                (App.VS as ValSystem).SystemRegistersCommentIvLang(null);

                // The status message is chosen by the same code just stored. Each text is fixed
                // here and not taken from the resources.
                if (lang == 0)
                {
                    mw.ShowUnder("Switch language to English.");
                }
                if (lang == 1)
                {
                    mw.ShowUnder("切换语言为 中文");
                }
                if (lang == 2)
                {
                    mw.ShowUnder("Switch language to Russian.");
                }
                if (lang == 3)
                {
                    mw.ShowUnder("Switch language to Turkey.");
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.CompanyStyle_Norrotor
                || cmd.E == Enum_MUICommand.CompanyStyle_Siemens
                || cmd.E == Enum_MUICommand.CompanyStyle_MITSUBISHI
                || cmd.E == Enum_MUICommand.CompanyStyle_CoDeSys)
            {
                // The action does the switch itself: it stores the style in mc.GS and shows a
                // message. It adds a warning when the open project does not suit the chosen style:
                // the project's CodeSys part is set for the first three styles, or missing for the
                // last.
                Action<Enum_MUICommand> action = delegate (Enum_MUICommand e)
                {
                    switch (e)
                    {
                        // Any other value leaves the global style unchanged.
                        default:
                            return;
                        case Enum_MUICommand.CompanyStyle_Norrotor:
                            mc.GS.CompanyStyle = Enum_CompanyStyle.Norrotor;
                            mw.ShowUnder(Common.Properties.Resources.Message_SwitchCompanyStyleToNorrotor);
                            if (mc.Pro != null && mc.Pro.CodeSys != null)
                            {
                                mw.ShowUnder(Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);
                            }
                            break;
                        case Enum_MUICommand.CompanyStyle_Siemens:
                            mc.GS.CompanyStyle = Enum_CompanyStyle.Siemens;
                            mw.ShowUnder(Common.Properties.Resources.Message_SwitchCompanyStyleToSiemens);
                            if (mc.Pro != null && mc.Pro.CodeSys != null)
                            {
                                mw.ShowUnder(Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);
                            }
                            break;
                        case Enum_MUICommand.CompanyStyle_MITSUBISHI:
                            mc.GS.CompanyStyle = Enum_CompanyStyle.MITSUBISHI;
                            mw.ShowUnder(Common.Properties.Resources.Message_SwitchCompanyStyleToMITSUBISHI);
                            if (mc.Pro != null && mc.Pro.CodeSys != null)
                            {
                                mw.ShowUnder(Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);
                            }
                            break;
                        case Enum_MUICommand.CompanyStyle_CoDeSys:
                            mc.GS.CompanyStyle = Enum_CompanyStyle.CoDeSys;
                            mw.ShowUnder(Common.Properties.Resources.Message_SwitchCompanyStyleToCoDeSys);
                            if (mc.Pro != null && mc.Pro.CodeSys == null)
                            {
                                mw.ShowUnder(Common.Properties.Resources.Message_OpeningProjectIsNotCoDeSys);
                            }
                            break;
                    }
                };
                // With a project open, the style changes only after a successful compile. The
                // switch and the three stylize steps run from ProgEndNext, so a failed compile
                // leaves the style unchanged and shows a message. InvalidateCompile comes first so
                // that a compile is actually performed.
                if (mc.Pro != null)
                {
                    // Answering anything but Yes stops the switch before any project state
                    // changes.
                    if (mw.ShowYesNo(Common.Properties.Resources.Message_ChangeProjectCauseCompanyStyle) != Enum_MessageBoxResult.Yes)
                    {
                        return;
                    }

                    // The chgPlate_mit style is applied only after every ladder network is marked
                    // used. If any network is unused, the user must agree to that, and refusing
                    // cancels the whole switch.
                    if (cmd.E == Enum_MUICommand.CompanyStyle_MITSUBISHI)
                    {
                        bool unused = false;
                        // Only the network callback does work here. The unit callback is left
                        // empty on purpose.
                        mc.Pro.ForEachLadUnit(delegate (ILadUnit _unit)
                        {

                        }, delegate (ILadNet _net)
                        {
                            // unused becomes true once any network is not marked used. The walk
                            // still visits every remaining network.
                            if (!_net.IsUsed) unused = true;
                        });
                        if (unused)
                        {
                            if (mw.ShowYesNo(Common.Properties.Resources.Message_UsedAllNetworkInMITSUBISHI) != Enum_MessageBoxResult.Yes)
                            {
                                return;
                            }
                            else
                            {
                                mc.Pro.ForEachLadUnit(delegate (ILadUnit _unit)
                                {

                                }, delegate (ILadNet _net)
                                {
                                    // This second walk marks every network used. It runs only
                                    // after the user agreed, and before the compile starts.
                                    _net.IsUsed = true;
                                });
                            }
                        }
                    }

                    // cmd is captured by the continuation, so the style chosen now is the one
                    // applied when the compile ends.
                    mc.Pro.ProgEndNext = delegate
                    {
                        if (!mc.Pro.IsCompileSuccessed)
                        {
                            mw.ShowUnder(Common.Properties.Resources.Message_CompileFailedToSwitchCompanyStyle);
                            return;
                        }

                        action.Invoke(cmd.E);
                        // This order is kept: the style is set first, then Finalize,
                        // StylelizePreview and Stylelize run in that sequence.
                        mc.ProjectOtherCorpoFinalize();
                        mc.ProjectOtherCorpoStylelizePreview();
                        mc.ProjectOtherCorpoStylelize();
                    };
                    mc.Pro.InvalidateCompile();
                    // Unlike the download and simulate paths, no SR3 saver is prepared and no
                    // ProgEndToDo is set here. The ProgEndNext continuation does all the work.
                    mc.Pro.CompileWithoutAutoSave();
                }
                else
                {
                    // Without a project the style changes at once, with no compile and no stylize
                    // steps.
                    action.Invoke(cmd.E);
                }

                return;
            }

            if (cmd.E == Enum_MUICommand.LayoutStyle_Siemens || cmd.E == Enum_MUICommand.LayoutStyle_Tranditional)
            {
                Enum_LayoutStyle laoutstyle = Enum_LayoutStyle.Siemens;
                string p = Common.Properties.Resources.Message_SwitchLayoutStyleToSiemens;

                if (cmd.E == Enum_MUICommand.LayoutStyle_Tranditional)
                {
                    laoutstyle = Enum_LayoutStyle.Tranditional;
                    p = Common.Properties.Resources.Message_SwitchLayoutStyleToTranditional;
                }
                // The layout style is stored in the global settings before the window lays itself
                // out again and shows the matching message.
                mc.GS.LayoutStyle = laoutstyle;
                mw.LayoutStyleChange();
                mw.ShowUnder(p);

                return;
            }

            if (cmd.E == Enum_MUICommand.ScaleUp)
            {
                // Zoom moves in steps of 0.05 and is clamped to [0.5, 2]. For example, 1.98
                // becomes 2.0 instead of 2.03.
                App.MW.Scale = Math.Min(App.MW.Scale + 0.05, 2);

                return;
            }

            if (cmd.E == Enum_MUICommand.ScaleDown)
            {
                // Zoom out stops at 0.5. For example 0.52 becomes 0.5 rather than 0.47.
                App.MW.Scale = Math.Max(App.MW.Scale - 0.05, 0.5);

                return;
            }

            if (cmd.E == Enum_MUICommand.FullScreen)
            {
                // Full screen is a plain toggle of the window's maximize flag. UDV execution sets
                // the same flag.
                mw.IsFullScreenMaximize = !mw.IsFullScreenMaximize;
                return;
            }
            #endregion

            if (cmd.E == Enum_MUICommand.SwitchShowLabelAndAddress)
            {
                // The mode cycles Decimal, NO, Object, Decimal. Any other value stays as it is but
                // is still copied to the global settings.
                if (mc.Pro.ShowValueMode == Enum_ShowValueMode.Address)
                {
                    mc.Pro.ShowValueMode = Enum_ShowValueMode.Label;
                }
                else if (mc.Pro.ShowValueMode == Enum_ShowValueMode.Label)
                {
                    mc.Pro.ShowValueMode = Enum_ShowValueMode.AddrAndLabel;
                }
                else if (mc.Pro.ShowValueMode == Enum_ShowValueMode.AddrAndLabel)
                {
                    mc.Pro.ShowValueMode = Enum_ShowValueMode.Address;
                }
                // The resulting mode is copied to the global settings too, then every ladder view
                // redraws.
                mc.gs.ShowValueMode = mc.Pro.ShowValueMode;
                App.LV.ForEach(delegate (ILadView _lv)
                {
                    _lv.Update();
                });
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowAddress)
            {
                // The assignment chains right to left: the project takes Address first and the
                // same value is copied to the global settings. Label and label-with-address below
                // work the same way.
                mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.Address;
                App.LV.ForEach(delegate (ILadView _lv)
                {
                    _lv.Update();
                });
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowLabel)
            {
                mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.Label;
                App.LV.ForEach(delegate (ILadView _lv)
                {
                    _lv.Update();
                });
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowLabelAndAddress)
            {
                mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.AddrAndLabel;
                App.LV.ForEach(delegate (ILadView _lv)
                {
                    _lv.Update();
                });
                return;
            }
            if (cmd.E == Enum_MUICommand.ApplyLabel)
            {
                // ApplyLabel and CreateUndefinedLabelList hand the work to the project. CanExecute
                // has already required one.
                mc.Pro.ApplyAllLabel();
                return;
            }
            if (cmd.E == Enum_MUICommand.CreateUndefinedLabelList)
            {
                mc.Pro.CreateUndefinedLabelList();
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowDiagramComment)
            {
                // XOR flips only this flag and keeps the other show-mode flags. The result is
                // copied to the global settings, and all ladder views and the SV view are
                // refreshed.
                mc.Pro.ShowMode ^= Enum_ShowMode.Comment;
                mc.GS.ShowMode = mc.Pro.ShowMode;
                App.LV.ForEach(delegate (ILadView _lv)
                {
                    _lv.Update();
                });
                App.SV.Update();
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowNetworkComment || cmd.E == Enum_MUICommand.ShowElementComment || cmd.E == Enum_MUICommand.ShowTable)
            {
                if (cmd.E == Enum_MUICommand.ShowNetworkComment)
                {
                    // Each toggle flips a single ShowMode flag. The same copy to the settings and
                    // refresh of every view follows, as for ShowDiagramComment.
                    mc.Pro.ShowMode ^= Enum_ShowMode.NetworkTitle;
                }
                if (cmd.E == Enum_MUICommand.ShowElementComment)
                {
                    mc.Pro.ShowMode ^= Enum_ShowMode.ProgramTitle;
                }
                if (cmd.E == Enum_MUICommand.ShowTable)
                {
                    mc.Pro.ShowMode ^= Enum_ShowMode.Table;
                }
                mc.GS.ShowMode = mc.Pro.ShowMode;
                App.LV.ForEach(delegate (ILadView _lv)
                {
                    _lv.Update();
                });
                App.SV.Update();
                return;
            }

            #region 改变视野
            if (cmd.E == Enum_MUICommand.ShowProjTree)
            {
                // Each of these panes is brought forward by its dock id.
                mw.DockShow(DockDefines.ID_PROJTREE);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowElemList)
            {
                mw.DockShow(DockDefines.ID_ELEMLIST);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowInitList)
            {
                mw.DockShow(DockDefines.ID_INITLIST);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowMoniList)
            {
                mw.DockShow(DockDefines.ID_MONILIST);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowInteraction)
            {
                mw.DockShow(DockDefines.ID_INTERACTION);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowVarList)
            {
                mw.DockShow(DockDefines.ID_ARGUMENTS);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowChart)
            {
                // The chart is not a dock pane. The project's VPS object is shown as a tab in the
                // main tab control.
                mw.MainTab.Item_Show(mc.Pro.VPS);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowCompare)
            {
                App.MW.DockShow(DockDefines.ID_COMPARE);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowErrorList)
            {
                mw.DockShow(DockDefines.ID_ERRORLIST);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowSfcEditor)
            {
                mw.DockShow(DockDefines.ID_SFC);
                return;
            }
            if (cmd.E == Enum_MUICommand.ShowBreakpoint)
            {
                mw.DockShow(DockDefines.ID_BREAKPOINT);
                return;
            }

            if (cmd.E == Enum_MUICommand.Find)
            {
                // GatherFindItem fills the find pane from the current selection before the pane is
                // shown. With nothing selected, the pane keeps its previous text.
                GatherFindItem();
                mw.DockShow(DockDefines.ID_FIND);
                return;
            }
            if (cmd.E == Enum_MUICommand.Replace)
            {
                GatherReplaceItem();
                mw.DockShow(DockDefines.ID_REPLACE);
                return;
            }
            #endregion

            #region 组态

            if (cmd.E == Enum_MUICommand.InsertSub)
            {
                IProjTreeItem nthItem = mw.GetProjTreeSelectedItem();
                // The entry is the node that holds every subroutine. The walk below stops when it
                // reaches it, so the entry's own header is never part of the name.
                IProjTreeItem entry = mw.GetProjTreeSbrEntry();

                var fallback = new List<IProjTreeItem>();
                var name = new StringBuilder();
                // When the selection is not a subroutine folder, the walk starts at the entry
                // itself, so the name prefix is empty. Otherwise folder headers are gathered
                // upward until the entry, or until a parent is not a tree item. They are then
                // joined root-first with ".": folder B inside folder A gives "A.B".
                if (!(nthItem != null && nthItem.E == Enum_ProjTreeItem.Folder && nthItem.F == Enum_ProjTreeFolder.Sub))
                {
                    nthItem = entry;
                }
                while (nthItem != null && nthItem != entry)
                {
                    fallback.Add(nthItem);
                    if (!(nthItem.View?.Parent?.Data is IProjTreeItem))
                    {
                        break;
                    }
                    nthItem = nthItem.View?.Parent?.Data as IProjTreeItem;
                }
                for (Int32 i = fallback.Count() - 1; i >= 0; i--)
                {
                    name.Append(fallback[i].Header.ToString());
                    if (i > 0)
                    {
                        name.Append(".");
                    }
                }

                {
                    var nameStr = name.ToString();
                    // AddLad receives the dotted folder path, or an empty string when no
                    // subroutine folder is selected.
                    var nthLad = mc.Pro.AddLad(nameStr);

                    // The new routine's tree node is found by its path under the entry, selected,
                    // scrolled into view and put into rename mode.
                    MTreeCore nthProjTreeItem = entry.View[nthLad.Path];
                    nthProjTreeItem.Root.SelectedItem = nthProjTreeItem;
                    nthProjTreeItem.Root.ScrollIntoView(nthProjTreeItem);
                    nthProjTreeItem.Root.Rename();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.InsertFuncBlock)
            {
                IProjTreeItem nthItem = mw.GetProjTreeSelectedItem();
                IProjTreeItem entry = mw.GetProjTreeFbkEntry();

                var fallback = new List<IProjTreeItem>();
                var name = new StringBuilder();
                // Same naming walk as ldrAdd, limited to function block folders.
                if (!(nthItem != null && nthItem.E == Enum_ProjTreeItem.Folder && nthItem.F == Enum_ProjTreeFolder.FuncBlock))
                {
                    nthItem = entry;
                }
                while (nthItem != null && nthItem != entry)
                {
                    fallback.Add(nthItem);
                    if (!(nthItem.View?.Parent?.Data is IProjTreeItem))
                    {
                        break;
                    }
                    nthItem = nthItem.View?.Parent?.Data as IProjTreeItem;
                }

                for (Int32 i = fallback.Count() - 1; i >= 0; i--)
                {
                    name.Append(fallback[i].Header.ToString());
                    if (i > 0)
                    {
                        name.Append(".");
                    }
                }

                {
                    var nameStr = name.ToString();
                    // As for subroutines, the new function block's Path finds its tree node, which
                    // is selected, scrolled into view and put into rename mode.
                    var nthFbk = mc.Pro.AddFbk(nameStr);

                    MTreeCore nthProjTreeItem = entry.View[nthFbk.Path];
                    nthProjTreeItem.Root.SelectedItem = nthProjTreeItem;
                    nthProjTreeItem.Root.ScrollIntoView(nthProjTreeItem);
                    nthProjTreeItem.Root.Rename();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.InsertSTBlock)
            {
                StBlockAttrDialog dialog = mc.stattrsdialog;
                Project pro = mc.Pro as Project;
                // The new ST block wraps a fresh Lad built on the project. It exists only in the
                // dialog until Yes adds it.
                St item = new St(new Lad(pro, false));
                // Both the block name and its function name are made unique among existing blocks
                // before the dialog opens.
                item.Name = pro.Sts.GetUniqueName(item.Name, _st => _st.Name, item);
                item.FunctionName = pro.Sts.GetUniqueName(item.FunctionName, _st => _st.FunctionName, item);
                // IsNew tells the dialog it edits a block that is not yet in the project. Closing
                // without Yes leaves the block unadded.
                dialog.IsNew = true;
                dialog.Core = item;
                // Yes adds the block at the root of the ST blocks, as Project.AddSt(path) does.
                if (mw.DialogEnter(dialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes) { item.Path = item.Name; pro.AddSt(item); }

                return;
            }

            if (cmd.E == Enum_MUICommand.InsertModbus)
            {
                // Creating a Modbus or SDO Modbus table is handed to MainCore in full.
                mc.ModbusCreate();
                return;
            }

            if (cmd.E == Enum_MUICommand.InsertSDOModbus)
            {
                mc.SDOModbusCreate();
                return;
            }

            if (cmd.E == Enum_MUICommand.InsertElemList)
            {
                // These composite commands show the matching list first, then run the table
                // command through the core.
                App.MC.Execute(Enum_MUICommand.ShowElemList);
                App.MC.Execute(Enum_MUICommand.ValElemListAdd);
                return;
            }

            if (cmd.E == Enum_MUICommand.InsertInitList)
            {
                App.MC.Execute(Enum_MUICommand.ShowInitList);
                App.MC.Execute(Enum_MUICommand.ValInitListAdd);
                return;
            }

            if (cmd.E == Enum_MUICommand.InsertMoniList)
            {
                App.MC.Execute(Enum_MUICommand.ShowMoniList);
                App.MC.Execute(Enum_MUICommand.ValMoniListAdd);
                return;
            }

            if (cmd.E == Enum_MUICommand.InsertChart)
            {
                App.MC.Execute(Enum_MUICommand.ShowChart);
                // After the chart tab is shown, the ValPath wizard starts to add the new chart
                // entry.
                App.MC.WS.Start(Enum_IWizardSystem.ValPath);
                return;
            }

            if (cmd.E == Enum_MUICommand.RemoveSub)
            {
                // Removal acts on the lad open in the active ladder view, not on the tree
                // selection. Without one only a hint is shown.
                if (App.MW.MainViewState != Enum_MainViewState.Ladder || App.LV.ActivedItem?.Lad == null)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_OpenSubRoutineToDelete);
                    return;
                }

                if (App.LV.ActivedItem.Lad.IsMain)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_CannotDeleteMainRoutine, Enum_MessageBoxIcon.Warning);
                    return;
                }

                // The question warns that deletion cannot be undone. Only Yes removes the routine.
                if (App.MW.ShowYesNo(Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }

                App.MC.Pro.RemoveLad(App.LV.ActivedItem.Lad);
                return;
            }

            if (cmd.E == Enum_MUICommand.RemoveFuncBlock)
            {
                if (App.MW.MainViewState != Enum_MainViewState.Funcblock || App.FV.ActivedItem?.Fbk == null)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_OpenFuncBlockToDelete);
                    return;
                }

                // Library function blocks cannot be deleted. A warning is shown and nothing else
                // happens.
                if (App.FV.ActivedItem.Fbk.IsLib)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_CannotDeleteLibraryFunction, Enum_MessageBoxIcon.Warning);
                    return;
                }

                if (App.MW.ShowYesNo(Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }

                App.MC.Pro.RemoveFbk(App.FV.ActivedItem.Fbk);
                return;
            }

            if (cmd.E == Enum_MUICommand.RemoveModbus)
            {
                // Modbus removal uses the table selected in the Modbus view of the main tab, and
                // needs that view as the main view.
                if (App.MW.MainViewState != Enum_MainViewState.Modbus || App.MW.MainTab.MbsView?.SelectedItem == null)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_OpenModbusToDelete);
                    return;
                }

                if (App.MW.ShowYesNo(Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }

                App.MC.Pro.Modbus.Remove(App.MW.MainTab.MbsView.SelectedItem);
                return;
            }

            if (cmd.E == Enum_MUICommand.RemoveSDOModbus)
            {
                if (App.MW.MainViewState != Enum_MainViewState.SDOModbus || App.MW.MainTab.SDOMbsView?.SelectedItem == null)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_OpenModbusToDelete);
                    return;
                }

                if (App.MW.ShowYesNo(Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }

                App.MC.Pro.SDOModbus.Remove(App.MW.MainTab.SDOMbsView.SelectedItem);
                return;
            }

            if (cmd.E == Enum_MUICommand.RemoveElemList)
            {
                // Each list remove resolves the current tab, shows the list pane, refuses the
                // built-in tables, then runs the table remove command, which asks once more before
                // deleting.
                IValElemTabItem item = App.MW.GetValElemTabItem();
                if (item == null)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_OpenElemListToDelete);
                    return;
                }

                App.MC.Execute(Enum_MUICommand.ShowElemList);

                // Built-in tables are recognised by their display text from the resources and
                // cannot be deleted. The list view is shown before this check runs.
                if (item.ToString().Equals(Common.Properties.Resources.ValElemTab_Base) || item.ToString().Equals(Common.Properties.Resources.ValElemTab_System))
                {
                    App.MW.ShowUnder(string.Format(Common.Properties.Resources.Format_CannotDeleteTable_0Name, (item.ToString())),
                        Enum_MessageBoxIcon.Warning);
                    return;
                }

                App.MC.Execute(Enum_MUICommand.ValElemListRemove);

                return;
            }

            if (cmd.E == Enum_MUICommand.RemoveInitList)
            {
                IValInitTabItem item = App.MW.GetValInitTabItem();
                if (item == null)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_OpenInitListToDelete);
                    return;
                }

                App.MC.Execute(Enum_MUICommand.ShowInitList);

                // For init lists only the default table is protected.
                if (item.ToString().Equals(Common.Properties.Resources.ValInitTab_Default))
                {
                    App.MW.ShowUnder(string.Format(Common.Properties.Resources.Format_CannotDeleteTable_0Name, (item.ToString())),
                        Enum_MessageBoxIcon.Warning);
                    return;
                }

                App.MC.Execute(Enum_MUICommand.ValInitListRemove);

                return;
            }

            if (cmd.E == Enum_MUICommand.RemoveMoniList)
            {
                IValMoniTabItem item = App.MW.GetValMoniTabItem();
                if (item == null)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_OpenMoniListToDelete);
                    return;
                }

                App.MC.Execute(Enum_MUICommand.ShowMoniList);

                // For monitor lists, too, only the default table is protected.
                if (item.ToString().Equals(Common.Properties.Resources.ValMoniTab_Default))
                {
                    App.MW.ShowUnder(string.Format(Common.Properties.Resources.Format_CannotDeleteTable_0Name, (item.ToString())),
                        Enum_MessageBoxIcon.Warning);
                    return;
                }

                App.MC.Execute(Enum_MUICommand.ValMoniListRemove);

                return;
            }

            if (cmd.E == Enum_MUICommand.RemoveChart)
            {
                // The selected value paths are read first. The chart is then shown even when
                // nothing is selected and only the hint follows.
                IEnumerable<IValPathItem> items = App.MW.GetSelectedValPathItems();
                App.MC.Execute(Enum_MUICommand.ShowChart);
                if (items == null || items.Count() == 0)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_SelectValuePathAndDelete);
                    return;
                }

                App.MW.RemoveValPathItems(items);

                return;
            }

            #endregion

            if (cmd.E == Enum_MUICommand.MainTab_Previous)
            {
                // Index 0 or -1 (no selection) has no tab to the left.
                int idx = mw.maintab.Items.IndexOf(mw.maintab.SelectedItem);
                if (idx <= 0)
                {
                    return;
                }

                // Item_Show with the tab to the left makes it the selected tab.
                mw.MainTab.Item_Show(mw.maintab.Items[idx - 1]);
                return;
            }
            if (cmd.E == Enum_MUICommand.MainTab_Next)
            {
                int idx = mw.maintab.Items.IndexOf(mw.maintab.SelectedItem);
                // Moving right needs a selected tab that is not the last one.
                if (idx < 0 ||
                    idx + 1 >= mw.maintab.Items.Count())
                {
                    return;
                }

                mw.MainTab.Item_Show(mw.maintab.Items[idx + 1]);
                return;
            }

            if (cmd.E == Enum_MUICommand.ProjTree_NetAppend)
            {
                IProjTreeItem nthItem_gxwCad = App.MW.GetProjTreeSelectedItem();
                if ((nthItem_gxwCad != null) && (nthItem_gxwCad.Data is ILad))
                {
                    ILad nthLad_gxwCad = nthItem_gxwCad.Data as ILad;
                    if (nthLad_gxwCad != null)
                    {
                        // Passing the lad's Count as the position places the new network after the
                        // last one.
                        nthLad_gxwCad.CmdAddN(nthLad_gxwCad.Count);
                    }
                }
                return;
            }
            if (cmd.E == Enum_MUICommand.ModbusItemCreate ||
                cmd.E == Enum_MUICommand.ModbusItemInsert || cmd.E == Enum_MUICommand.ModbusItemRemove || cmd.E == Enum_MUICommand.ModbusItemUp ||
                cmd.E == Enum_MUICommand.ModbusItemDown || cmd.E == Enum_MUICommand.ModbusItemFirst || cmd.E == Enum_MUICommand.ModbusItemLast
                )
            {
                ActivableCollection<IModbusView> nthModV = App.MV;
                if ((nthModV != null) && nthModV.ActivedItem?.IvCanExecute(cmd) == true)
                {
                    // Every active view that accepts the command runs it. When both accept, the
                    // Modbus view runs before the SDO Modbus view.
                    App.MV?.ActivedItem?.IvExecute(cmd);
                }
                ActivableCollection<ISDOModbusView> nthModV_sdo = App.SDO_MV;
                if ((nthModV_sdo != null) && nthModV_sdo.ActivedItem?.IvCanExecute(cmd) == true)
                {
                    App.SDO_MV?.ActivedItem?.IvExecute(cmd);
                }

                return;
            }

            #region 监控

            if (cmd.E == Enum_MUICommand.ValElemListAdd)
            {
                // A new element table is created in the project's element system.
                mc.Pro.VES.Create();
                return;
            }

            if (cmd.E == Enum_MUICommand.ValElemListRemove)
            {
                IValElemTabItem item = mw.GetValElemTabItem();
                // item is used without a null check. CanExecute has already required a user tab
                // before this branch can run.
                if (mw.ShowYesNo(string.Format(Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Common.Properties.Resources.Table,
                    item.OldList.Name)) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }
                mc.Pro.VES.Remove(item.OldList);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValElemItemAdd)
            {
                // Adding single rows is left to the main window, which knows the current tab and
                // selection.
                mw.Execute(cmd);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValElemItemMultiAdd)
            {
                // The multi-add dialog is given the variable base types and the full data type
                // list before it opens.
                mc.valmultiadddialog.BaseList = ValBaseType.ListVar;
                mc.valmultiadddialog.DataTypeSource = ValDataType.List;
                // Yes adds AddNumber rows to the open tab, from Base at Offset, AddSpan apart, each
                // labelled with the alias (and its index) and commented from the dialog's template.
                var mdlg = mc.valmultiadddialog;
                // A confirmed dialog with no base chosen adds nothing.
                if (mw.DialogEnter(mdlg, true)?.MessageBoxResult != Enum_MessageBoxResult.Yes || mdlg.Base == null) return;
                // With Offset 10, AddSpan 2 and AddNumber 3, stores are requested at offsets 10,
                // 12 and 14. Any offset GetStore cannot resolve is dropped, so fewer rows than
                // asked may be created.
                var mstores = Enumerable.Range(0, mdlg.AddNumber).Select(i => mc.Pro.VS.GetStore(mdlg.Base, mdlg.Offset + i * mdlg.AddSpan, ValBaseType.NULL, 0, mdlg.DataType, ValAccessType.Normal, 0, false)).Where(_store => _store != null).ToList();
                var mitems = mw.GetValElemTabItem().Create(mstores).OfType<IValElemItem>().ToList();
                for (int i = 0; i < mitems.Count; i++)
                {
                    mitems[i].DataTypeFromUser = mdlg.DataType;
                    // With IsAliasAppendIndex and alias M, three created rows are labelled M0, M1
                    // and M2. The index counts created rows, so dropped stores leave no gaps in
                    // the numbering.
                    mitems[i].Label = mdlg.IsAliasAppendIndex ? mdlg.Alias + i : mdlg.Alias;
                    mitems[i].Comment = mdlg.GetComment(i);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ValElemItemRemove)
            {
                IValElemTabItem item = mw.GetValElemTabItem();
                IEnumerable<IValElemItem> items = mw.GetSelectedValElemItems();
                // The selected rows are removed from the current table. CanExecute required a user
                // table and a non-empty selection.
                item.Remove(items);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValElemWizard)
            {
                mc.WS.Start(Enum_IWizardSystem.ValElem);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValElemSearch)
            {
                // The shared search dialog is told which list it searches before it opens. The
                // init and monitor searches set their own value.
                mc.searchdialog.E = Enum_SearchDialog.ValElemList;
                // Yes shows the first row shown that holds the text typed.
                if (mw.DialogEnter(mc.searchdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes && mw.GetValElemTabItem() is Draverio.View.Mains.ValLists.ValElems.ValElemTabItem elemtab)
                {
                    var rows = elemtab.List;
                    // SearchDialogYes gets the row count, the current selection index and a
                    // function that gives each row's searchable texts. A negative result means no
                    // match, and the selection is left as it was.
                    var index = mc.SearchDialogYes(rows.Count, mw.valelem.GetSelectedIndex(), i => new[] { rows[i].Address, rows[i].Label, rows[i].Comment });
                    if (index >= 0) mw.valelem.SelectIntoView(index);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ValElemUsedVisibleOnly)
            {
                // Both filters toggle a display switch on the element list view only; the tables
                // are not changed.
                mw.valelem.SwitchShowUsedElementOnly();
                return;
            }

            if (cmd.E == Enum_MUICommand.ValElemCommentVisibleOnly)
            {
                mw.valelem.SwitchShowCommentElementOnly();
                return;
            }

            if (cmd.E == Enum_MUICommand.ValInitListAdd)
            {
                // Init and monitor tables are created the same way, in their own systems.
                mc.Pro.VIS.Create();
                return;
            }

            if (cmd.E == Enum_MUICommand.ValInitListRemove)
            {
                IValInitTabItem item = mw.GetValInitTabItem();
                // As for element tables, the table name goes into the confirmation, and only Yes
                // removes it.
                if (mw.ShowYesNo(string.Format(Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Common.Properties.Resources.Table,
                    item.OldList.Name)) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }
                mc.Pro.VIS.Remove(item.OldList);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValInitItemAdd)
            {
                mw.Execute(cmd);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValInitItemRemove)
            {
                IValInitTabItem item = mw.GetValInitTabItem();
                IEnumerable<IValInitItem> items = mw.GetSelectedValInitItems();
                item.Remove(items);

                return;
            }

            if (cmd.E == Enum_MUICommand.ValInitWizard)
            {
                mc.WS.Start(Enum_IWizardSystem.ValInit);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValInitLoadPlc)
            {
                // The PLC load dialog works on the project's init system, and
                // ValInitPlcLoadDialogYes runs only on Yes.
                mc.viplcloaddialog.Core = mc.Pro.VIS;
                if (mw.DialogEnter(mc.viplcloaddialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes) mc.ValInitPlcLoadDialogYes();
                return;
            }

            if (cmd.E == Enum_MUICommand.ValInitSearch)
            {
                mc.searchdialog.E = Enum_SearchDialog.ValInitList;
                if (mw.DialogEnter(mc.searchdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes && mw.GetValInitTabItem() is Draverio.View.Mains.ValLists.ValInits.ValInitTabItem inittab)
                {
                    var rows = inittab.List;
                    // Init rows are searched by name and set value.
                    var index = mc.SearchDialogYes(rows.Count, mw.valinit.GetSelectedIndex(), i => new[] { rows[i].Name, rows[i].SetValue });
                    if (index >= 0) mw.valinit.SelectIntoView(index);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniListAdd)
            {
                mc.Pro.VMS.Create();
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniListRemove)
            {
                IValMoniTabItem item = mw.GetValMoniTabItem();
                // Unlike the element and init removes, this one checks for a missing tab itself
                // and then ends quietly.
                if (item == null || mw.ShowYesNo(string.Format(Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Common.Properties.Resources.Table,
                    item.OldList.Name)) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }
                mc.Pro.VMS.Remove(item.OldList);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniListRemoveAll)
            {
                if (mw.ShowYesNo(Common.Properties.Resources.Message_QuestDeleteAllTables) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }
                IValMoniSystem vms = mc.Pro.VMS;
                // The lists are copied to an array first, because the collection is changed while
                // it is walked. The first list is kept and emptied; every other list is removed.
                // With no lists the loop body never runs.
                IValMoniList[] lists = new QListFace<IValMoniList>(vms).ToArray();
                foreach (IValMoniList list in lists)
                {
                    if (list == lists[0])
                    {
                        list.Clear();
                    }
                    else
                    {
                        vms.Remove(list);
                    }
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniClearTable)
            {
                IValMoniTabItem item = mw.GetValMoniTabItem();
                if (item == null || mw.ShowYesNo(Common.Properties.Resources.Message_QuestClearTable) != Enum_MessageBoxResult.Yes)
                {
                    return;
                }
                // The current table is emptied but kept. OldList can be null, which makes this
                // step do nothing.
                item.OldList?.Clear();
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniItemAdd)
            {
                mw.Execute(cmd);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniItemRemove)
            {
                IValMoniTabItem item = mw.GetValMoniTabItem();
                IEnumerable<IValMoniItem> items = mw.GetSelectedValMoniItems();
                item.Remove(items);

                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniWizard)
            {
                mc.WS.Start(Enum_IWizardSystem.ValMoni);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniQuickAdd)
            {
                Dictionary<string, object> args = new Dictionary<string, object>();
                // The wizard's Mode argument is the Quick entry of ValMoniMode.List.
                // FirstOrDefault yields null if the list has no such entry.
                args.Add("Mode", ValMoniMode.List.FirstOrDefault(_mode => _mode.E == Enum_ValMoniMode.Quick));
                mc.WS.Start(Enum_IWizardSystem.ValMoni, args);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniMultiAdd)
            {
                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("Mode", ValMoniMode.List.FirstOrDefault(_mode => _mode.E == Enum_ValMoniMode.NewItem));
                // IsMulti asks the wizard for several new items in one pass, with the NewItem
                // mode.
                args.Add("IsMulti", true);
                mc.WS.Start(Enum_IWizardSystem.ValMoni, args);
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniSearch)
            {
                mc.searchdialog.E = Enum_SearchDialog.ValMoniList;
                if (mw.DialogEnter(mc.searchdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes && mw.GetValMoniTabItem() is Draverio.View.Mains.ValLists.ValMonis.ValMoniTabItem monitab)
                {
                    var rows = monitab.List;
                    // Monitor rows are searched by name and set value, as for init rows.
                    var index = mc.SearchDialogYes(rows.Count, mw.valmoni.GetSelectedIndex(), i => new[] { rows[i].Name, rows[i].SetValue });
                    if (index >= 0) mw.valmoni.SelectIntoView(index);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniSetValue)
            {
                // Each selected row writes its own set value. CanExecute required monitoring and
                // at least one selected row.
                foreach (IValMoniItem item in mw.GetSelectedValMoniItems())
                {
                    item.Write();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniSetAllValue)
            {
                IValMoniTabItem item_writeAll = mw.GetValMoniTabItem();
                if (item_writeAll?.OldList == null)
                {
                    return;
                }
                // The items are copied to an array before writing, so the writes do not walk a
                // live collection.
                foreach (IValMoniItem item in new QListFace<IValMoniItem>(item_writeAll.OldList).ToArray())
                {
                    item.Write();
                }

                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniLockOn)
            {
                foreach (IValMoniItem item in mw.GetSelectedValMoniItems())
                {
                    if (item.Store?.Bas == null)
                    {
                        continue;
                    }
                    if (item.Store.Bas.E == Enum_IValBaseType.X || item.Store.Bas.E == Enum_IValBaseType.Y)
                    {
                        // Only X and Y items are written. Other selected items, and items without
                        // a store or base, are skipped without notice. Reset and unlock use the
                        // same filter.
                        mc.ComRunner.Write(item.Store, true);
                    }
                }

                return;
            }
            if (cmd.E == Enum_MUICommand.ValMoniLockOff)
            {
                foreach (IValMoniItem item in mw.GetSelectedValMoniItems())
                {
                    if (item.Store?.Bas == null)
                    {
                        continue;
                    }
                    if (item.Store.Bas.E == Enum_IValBaseType.X || item.Store.Bas.E == Enum_IValBaseType.Y)
                    {
                        // Reset writes false with the same X and Y filter as Set.
                        mc.ComRunner.Write(item.Store, false);
                    }
                }

                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniUnlock)
            {
                foreach (IValMoniItem item in mw.GetSelectedValMoniItems())
                {
                    if (item.Store?.Bas == null)
                    {
                        continue;
                    }
                    if (item.Store.Bas.E == Enum_IValBaseType.X || item.Store.Bas.E == Enum_IValBaseType.Y)
                    {
                        // Unlock releases each selected X or Y store in the communication runner.
                        mc.ComRunner.Unlock(item.Store);
                    }
                }

                return;
            }

            if (cmd.E == Enum_MUICommand.ValMoniUnlockAll)
            {
                // UnlockAll is handed to the communication runner and does not look at the
                // selection.
                mc.ComRunner.UnlockAll();
                return;
            }

            if (cmd.E == Enum_MUICommand.LadArgAdd || cmd.E == Enum_MUICommand.LadArgRemove)
            {
                // Argument add and remove are done by the main window. CanExecute has already
                // required a non-main ladder in the ladder view.
                mw.Execute(cmd);
                return;
            }

            #endregion

            #region 停靠、浮动

            if (cmd.E == Enum_MUICommand.Dock_Float || cmd.E == Enum_MUICommand.Dock_Pinned
                || cmd.E == Enum_MUICommand.Dock_AutoHide || cmd.E == Enum_MUICommand.Dock_Hide)
            {
                // Pane docking is handed to the root dock panel. CanExecute disabled these
                // commands when no root panel exists.
                MDockPanel.RootPanel?.Execute(cmd);
                return;
            }

            if (cmd.E == Enum_MUICommand.MainTab_Float)
            {
                object item = App.MW.MainTab.ExecutedItem;
                if (item == null)
                {
                    return;
                }
                // The item is removed from the tab control before it is set floating. Uniting
                // closes the float before showing the item as a tab again.
                App.MW.MainTab.Item_Remove(item);
                App.MW.MainTab.Floating_Set(item);
                return;
            }

            if (cmd.E == Enum_MUICommand.MainTab_Pinned)
            {
                object item = App.MW.MainTab.ExecutedItem;
                if (item == null)
                {
                    return;
                }
                // Pinning closes the floating window before the item returns as a tab.
                App.MW.MainTab.Floating_Close(item);
                App.MW.MainTab.Item_Show(item);
                return;
            }

            #endregion

            #region 仿真

            if (cmd.E == Enum_MUICommand.SimulateStart)
            {
                // Open spots in the ladder views are closed before simulation starts or stops.
                App.LV?.ForEach(delegate (ILadView _lv)
                {
                    _lv.CloseSpot();
                });
                // With no simulator alive, simulation starts through a compile with SimFin as the
                // end action. A paused simulator resumes. A running one is left alone.
                if (!mc.Sim.IsAlive)
                {
                    if (mc.Pro == null || mc.Pro.Progress != null)
                    {
                        return;
                    }

                    if (mc.Pro.IsSaveAsSR3Format())
                    {
                        mc.Pro.SR3Saver = new SR3Saver(false);
                    }
                    else
                    {
                        mc.Pro.SR3Saver = null;
                    }
                    mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.Simulate;
                    // Simulation begins as the end action of this compile. CanExecute left Start
                    // enabled in every status except Run.
                    mc.Pro.Compile();
                    return;
                }
                if (mc.Sim.Status == Enum_SimulateStatus.Pause)
                {
                    // A paused simulator resumes. In any other alive state this branch does
                    // nothing.
                    mc.Sim.Resume();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.GotoCurrent)
            {
                if (mc.Sim.Status == Enum_SimulateStatus.Run)
                {
                    // GotoCurrent reuses StepEnter while the simulator runs. In other states
                    // nothing happens.
                    mc.Sim.StepEnter();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.SimulateStop)
            {
                App.LV?.ForEach(delegate (ILadView _lv)
                {
                    _lv.CloseSpot();
                });
                if (!mc.Sim.IsAlive)
                {
                    return;
                }
                // ProgEndToDo is reset before finalizing, so no earlier end action runs when
                // simulation stops.
                mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None;
                // SimulateFinalize ends the simulation, and with None set no compile end action
                // follows.
                mc.Pro.SimulateFinalize();
                return;
            }

            if (cmd.E == Enum_MUICommand.StepEnter)
            {
                mc.Sim.StepEnter();
                return;
            }

            if (cmd.E == Enum_MUICommand.StepFace)
            {
                mc.Sim.StepFace();
                return;
            }

            if (cmd.E == Enum_MUICommand.JumpOut)
            {
                mc.Sim.JumpOut();
                return;
            }

            if (cmd.E == Enum_MUICommand.SimulatePause)
            {
                // Pausing goes through MainCore's GotoSimulatePause instead of calling the
                // simulator directly.
                mc.GotoSimulatePause();
                return;
            }

            #endregion

            #region 帮助

            if (cmd.E == Enum_MUICommand.Help)
            {
                // lad and unit are null when no ladder view is active or nothing is selected. The
                // help tab then only goes to its home page.
                ILad lad = App.LV?.ActivedItem?.Lad;
                ILadUnit unit = lad?.Select?.Selected;
                // When the other project model is loaded, the selected unit comes from its ladder
                // entry that matches the active lad.
                if (App.MC.GXW3Pro != null)
                {
                    // When the GXW3 model is loaded, unit is always replaced, even by null when no
                    // entry matches the active lad.
                    unit = App.MC.GXW3Pro.Lads.FirstOrDefault(_gxwlad => _gxwlad.Lad == lad)?.SelectedUnit;
                }
                String url = unit != null ? unit.Type?.HelpUrl : null;
                // The first help tab is reused. When none is open, the home page is fetched from
                // the window.
                var hp = App.MW.MainTab.Help_First();
                if (hp == null)
                {
                    hp = App.MW.GetHelpHomePage();
                }
                App.MW.DockShow(DockDefines.ID_HELPTREE);
                App.MW.MainTab.Item_Show(hp);
                // The help tab goes to its home page first. It only moves on to the instruction
                // page when the selected unit has a help URL.
                App.MW.MainTab.Help_Home();
                if (String.IsNullOrEmpty(url))
                {
                    return;
                }
                // Chinese instruction pages are used only for language 1. Every other language
                // uses the English documents folder.
                if (App.LS.Lang == 1)
                {
                    // For language 1 and a help url a.htm, the path becomes
                    // App.Path\Documents\Inst\a.htm. Other languages use the Documents_Eng folder
                    // instead.
                    url = string.Format("{0}\\Documents\\Inst\\{1}", App.Path, url);
                }
                else
                {
                    url = string.Format("{0}\\Documents_Eng\\Inst\\{1}", App.Path, url);
                }
                App.MW.MainTab.Help_Enter(url);
                return;
            }

            if (cmd.E == Enum_MUICommand.Webside)
            {
                Process proc = null;
                proc = new Process();
                // A hidden cmd.exe with redirected input runs "start", which hands the address to
                // the system's default handler. The "exit" line then closes the shell.
                proc.StartInfo.FileName = string.Format("cmd.exe", Array.Empty<object>());
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardInput = true;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();

                proc.StandardInput.WriteLine(string.Format("start {0}", "www.vendor.example/index.html"));
                proc.StandardInput.WriteLine(string.Format("exit", Array.Empty<object>()));
                return;
            }

            if (cmd.E == Enum_MUICommand.HelpWeb_Back)
            {
                // Back, next and home go straight to the help tab. CanExecute already checked the
                // view state and the history.
                App.MW.MainTab.Help_Back();
                return;
            }

            if (cmd.E == Enum_MUICommand.HelpWeb_Next)
            {
                App.MW.MainTab.Help_Next();
                return;
            }

            if (cmd.E == Enum_MUICommand.HelpWeb_Home)
            {
                App.MW.MainTab.Help_Home();
                return;
            }

            if (cmd.E == Enum_MUICommand.HelpWeb_Print)
            {
                // The help tree is cloned only once and then reused. Layout and catalog parameters
                // are refreshed on every open.
                if (mc.hdprintdialog.Tree == null)
                {
                    mc.hdprintdialog.Tree = mw.helptree.Tree.Clone();
                }
                // Layout and catalog parameters come from mc.HDParams on every open, so changes to
                // them appear the next time the dialog opens.
                mc.hdprintdialog.LayoutParams = mc.HDParams.Layout;
                mc.hdprintdialog.CatalogParams = mc.HDParams.Catalog;
                // Yes prints the ticked pages, each page marked by the help document's paginator.
                if (mw.DialogEnter(mc.hdprintdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    FlowDocument document = mc.GetHelpDocPrintingDocument(out Draverio.Printers.HelpDocs.HDPrinter printer);
                    // The paginator factory wraps the printer dialog's paginator with the help
                    // paginator, using the printer and parameters returned alongside the document.
                    mw.ShowPrinterDialog(document, _paginator => new Draverio.Printers.HelpDocs.HDDocumentPaginator(_paginator, printer, printer.Para));
                }

                return;
            }

            if (cmd.E == Enum_MUICommand.About)
            {
                // The about dialog is kept on mc and reused.
                mw.DialogEnter(mc.aboutdialog, true);
                return;
            }

            #endregion

            #region 默认工具条、设置
            if (cmd.E == Enum_MUICommand.ToplineBar_ShowContextMenu)
            {
                // The context menu for the title-line toolbar is shown by the window's widget.
                mw.widget.ShowToplineContextMenu();
                return;
            }

            if (cmd.E == Enum_MUICommand.ToplineBar_Setting)
            {
                // The left list holds every used non-group command. The right list holds the
                // commands currently on the toolbar.
                mc.topsetdialog.LeftList = new ObservableCollection<ToplineCommand>(mc.GetCommands().Where(_cmd => _cmd.IsUsed && !_cmd.IsGroup).Select(_cmd => new ToplineCommand(_cmd)));
                mc.topsetdialog.RightList = new ObservableCollection<ToplineCommand>(mw.widget.GetToplineCommands().Select(_cmd => new ToplineCommand(MCommand.Get(_cmd))));

                // Yes puts the right list's commands on the title line, in its order (saved at close).
                if (mw.DialogEnter(mc.topsetdialog, true)?.MessageBoxResult != Enum_MessageBoxResult.Yes) return;
                // The toolbar list is cleared and refilled in place, so its order follows the
                // right list of the dialog.
                var toplines = mw.widget.GetToplineCommands();
                toplines.Clear();
                foreach (var topline in mc.topsetdialog.RightList) toplines.Add(topline.Command);
                return;
            }

            #endregion

            #region 比较

            if (cmd.E == Enum_MUICommand.ProjectCompareShowWindow)
            {
                mw.DockShow(DockDefines.ID_COMPARE);
                return;
            }

            if (cmd.E == Enum_MUICommand.ProjectCompareFromLocalFile)
            {
                // The current project is kept as the comparison base before another one is opened.
                // IsModified is cleared after the save question, then the chosen file is opened.
                // The comparison state is set only once the save question has gone on (a cancel,
                // or a save that wrote nothing, leaves none), and cancelling the file dialog drops it.
                App.MC.QuestSave(delegate ()
                {
                    mc.CmpPro = mc.Pro;
                    mc.IsComparePrepare = true;
                    Boolean r = false;
                    String fn = mc.ShowOpenProjectDialog(out r);
                    if (mc.Pro != null)
                    {
                        mc.Pro.IsModified = false;
                    }
                    if (r)
                    {
                        // The tree's folder state is saved for the comparison before the chosen
                        // file opens.
                        mw.projtree.Cmp_SaveFolders();
                        mc.OpenProject(fn);
                    }
                    else
                    {
                        mc.CmpPro = null;
                        mc.IsComparePrepare = false;
                    }
                });
                return;
            }

            if (cmd.E == Enum_MUICommand.ProjectCompareFromUpload)
            {
                mc.CmpPro = mc.Pro;
                // The flag is set before upl runs, because the upload branch copies
                // IsCompareUpload into the dialog.
                mc.IsCompareUpload = true;
                // The upload command passes its own gate. If it is disabled then, CmpPro and
                // IsCompareUpload stay set.
                Execute(mc.GetCommand(Enum_MUICommand.Upload));
                return;
            }

            if (cmd.E == Enum_MUICommand.ProjectCompareHome)
            {
                // Home clears every viewed item, including the Modbus one, so no single difference
                // is open any more.
                mw.compare.ProgramLooking = null;
                mw.compare.FuncBlockLooking = null;
                mw.compare.ModbusLooking = null;
                return;
            }

            if (cmd.E == Enum_MUICommand.ProjectCompareLooking)
            {
                var item = mw.compare.SelectedSeries;
                // The selected series decides which viewed item changes. The other one keeps its
                // value.
                if (item?.E == Enum_CompareSeries.Programs &&
                    mw.compare.SelectedProgramDifference != null)
                {
                    mw.compare.ProgramLooking = mw.compare.SelectedProgramDifference;
                }
                item = mw.compare.SelectedSeries;
                if (item?.E == Enum_CompareSeries.FuncBlocks && mw.compare.SelectedFuncBlockDifference != null)
                {
                    mw.compare.FuncBlockLooking = mw.compare.SelectedFuncBlockDifference;
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ProjectCompareLookingPrevious)
            {
                if (mw.compare.ProgramLooking != null)
                {
                    int index = mw.compare.ProgramDifferenceList.IndexOf(mw.compare.ProgramLooking);
                    // At index 0 nothing moves. An item that is not in the list gives -1, so the
                    // step to -2 is skipped as well.
                    if ((index - 1) >= 0)
                    {
                        mw.compare.ProgramLooking = mw.compare.ProgramDifferenceList[index - 1];
                    }
                }
                if (mw.compare.FuncBlockLooking != null)
                {
                    int index = mw.compare.FuncBlockDifferenceList.IndexOf(mw.compare.FuncBlockLooking);
                    if ((index - 1) >= 0)
                    {
                        mw.compare.FuncBlockLooking = mw.compare.FuncBlockDifferenceList[index - 1];
                    }
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ProjectCompareLookingNext)
            {
                if (mw.compare.ProgramLooking != null)
                {
                    int index = mw.compare.ProgramDifferenceList.IndexOf(mw.compare.ProgramLooking);
                    // At the last index nothing moves. An item not found gives -1, which moves the
                    // view to the first entry.
                    if ((index + 1) < mw.compare.ProgramDifferenceList.Count)
                    {
                        mw.compare.ProgramLooking = mw.compare.ProgramDifferenceList[index + 1];
                    }
                }
                if (mw.compare.FuncBlockLooking != null)
                {
                    int index = mw.compare.FuncBlockDifferenceList.IndexOf(mw.compare.FuncBlockLooking);
                    if ((index + 1) < mw.compare.FuncBlockDifferenceList.Count)
                    {
                        mw.compare.FuncBlockLooking = mw.compare.FuncBlockDifferenceList[index + 1];
                    }
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.ProjectCompareClose)
            {
                // The comparison project is disposed here. Since cls_projs routes through this
                // command, it is only disposed when a comparer exists.
                mw.Comparer = null;
                mc.ProComparer = null;
                mc.CmpPro?.Dispose();
                mc.CmpPro = null;
                return;
            }

            if (cmd.E == Enum_MUICommand.CodeSysV3_AddLibrary)
            {
                // Adding a library and showing library resources each open a fixed dialog kept on
                // mc.
                mw.DialogEnter(mc.cslibdialog0, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.CodeSysV3_LibraryResources)
            {
                mw.DialogEnter(mc.cslibdialog2, true);
                return;
            }
            #endregion

            #region 撤回
            if (cmd.E == Enum_MUICommand.StFixingError)
            {
                // Every ladder view and independent ST view steps its code back first. After that,
                // the first ladder view with an ST error under the mouse that has fixing schemes
                // opens the fix dialog. Later views are not checked.
                App.LV.ForEach(delegate (ILadView _lv)
                {
                    _lv.StbCodeBack();
                });
                App.STBV.ForEach(delegate (ISTBIndepView _stbv)
                {
                    _stbv.CodeBack();
                });

                {
                    ISTB stb = null;
                    IStError error = null;

                    foreach (ILadView lv in App.LV)
                    {
                        stb = null;
                        // StbMouseHitError returns the error under the mouse and reports its ST
                        // block through stb. Both must be non-null for a fix to be offered.
                        error = lv.StbMouseHitError(out stb);

                        if (stb != null && error != null)
                        {
                            List<IStFixingScheme> schemes = stb.GetFixingSchemes(error).ToList();
                            if (schemes.Count != 0)
                            {
                                if (mc.stfixdialog == null)
                                {
                                    mc.stfixdialog = new StErrorFixingDialog();
                                }
                                mc.stfixdialog.Schemes = schemes;
                                // Yes applies the scheme chosen to the code in error.
                                if (mw.DialogEnter(mc.stfixdialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes && mc.stfixdialog.CurrentScheme != null)
                                    stb.ApplyFixingScheme(mc.stfixdialog.CurrentScheme);
                                return;
                            }
                        }
                    }
                }

                return;
            }
            #endregion

            if (cmd.E == Enum_MUICommand.StbShowInTab)
            {
                // The focus walk from CanExecute is repeated here to find the editor again when
                // the command runs.
                DependencyObject focused = Keyboard.FocusedElement as DependencyObject;
                StEditor editor = null;
                for (; focused != null; focused = VisualTreeHelper.GetParent(focused))
                {
                    if (focused is StEditor)
                    {
                        editor = focused as StEditor;
                        break;
                    }
                    if (focused is ContextMenu)
                    {
                        ContextMenu menu = (ContextMenu)focused;
                        if (menu.PlacementTarget is StEditor)
                        {
                            editor = menu.PlacementTarget as StEditor;
                            break;
                        }
                    }
                }
                if (!(editor?.Core is ISTB))
                {
                    return;
                }
                ISTB stb = editor.Core as ISTB;
                mw.MainTab.Item_Show(stb);
                // The editor is flagged as shown in a tab after the tab appears.
                editor.IsShowedInTab = true;
                return;
            }

            #region 特殊功能

            if (cmd.E == Enum_MUICommand.CodeStatics)
            {
                // Each tool window is created anew on every call and opened as a dialog.
                mw.DialogEnter(new Test.CodeStatics.CodeStaticsWindow(), true);
                return;
            }

            if (cmd.E == Enum_MUICommand.InitializeAuxiliaries)
            {
                mw.DialogEnter(new Test.InitAuxs.InitAuxWindow(), true);
                return;
            }

            if (cmd.E == Enum_MUICommand.RecoveryThumb2)
            {
                mw.DialogEnter(new Test.ElfCycleFills.ElfCycleFillsWindow(), true);
                return;
            }

            if (cmd.E == Enum_MUICommand.DocumentImageRedraw)
            {
                mw.DialogEnter(new Draverio.MarkDown.ImageRedraws.MMDRedrawViewer(), true);
                return;
            }

            if (cmd.E == Enum_MUICommand.DisasmFullBinaryCode)
            {
                // The test windows are created fresh on every call. This one takes the current
                // device name, which may be null.
                mw.DialogEnter(new Test.DisasmBinaries.DisasmBinaryWindow() { DeviceName = App.MC.Pro?.Device?.Name }, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.TrainerSetGenerate)
            {
                mw.DialogEnter(new Test.AIs.TrainingSetGenDialog(), true);
                return;
            }

            if (cmd.E == Enum_MUICommand.OpenAIConfig)
            {
                mw.DialogEnter(new Draverio.LLM.Pythons.LLM_OpenAI_ConfigDialog(), true);
                return;
            }

            if (cmd.E == Enum_MUICommand.GXW3_GotoStep)
            {
                // Yes selects the step typed in the active grid ladder view.
                if (mw.DialogEnter(mc.gotodialog, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                    App.GXW3LV.ActivedItem?.SelectStep(mc.gotodialog.StepNumber);
                return;
            }

            #endregion

            #region 用户界面

            if (cmd.E == Enum_MUICommand.UDV_CreateProject)
            {
                bool free = false;
                string filename = null;
                // Cancel stops the command. Yes offers a file dialog, and cancelling that dialog
                // still continues with no file. Without a project the screen project is always
                // created with free set to true. With a project, free is true only when the user
                // answers No.
                Enum_MessageBoxResult result = mw.ShowMsgBox(Common.Properties.Resources.Quest_ImportExistedUDV, Enum_MessageBoxButton.YesNoCancel);//询问是否加载需要导入旧版本界面的udv file
                if (result == Enum_MessageBoxResult.Cancel)
                {
                    return;
                }
                if (result == Enum_MessageBoxResult.Yes)
                {
                    //解析文件
                    OpenFileDialog dialog = new OpenFileDialog();
                    dialog.Filter = string.Format("{0}|*.{1}", Common.Properties.Resources.OpenDialog_UDVProject, "udv");
                    bool? bResult_UDV = dialog.ShowDialog();
                    if (bResult_UDV == true)
                    {
                        filename = dialog.FileName;
                    }
                }

                if (mc.Pro == null)
                {
                    free = true;
                }
                else if (mw.ShowMsgBox(Common.Properties.Resources.Quest_IndependentUDV, Enum_MessageBoxButton.YesNo) == Enum_MessageBoxResult.No)
                {
                    free = true;
                }

                // UDVProjectCreate gets a null file name when no udv file was chosen or the file
                // dialog was cancelled.
                mc.UDVProjectCreate(filename, free);
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_RemoveProject)
            {
                if (mc.UDV == null)
                {
                    return;
                }

                // An independent screen project is closed like a project. A dependent one is
                // removed, and the program editing views remain.
                if (mc.UDV.Independent)
                {
                    //独立界面 相当于关闭程序
                    mc.CloseProject();
                }
                else
                {
                    //非独立界面 返回到普通的编程界面
                    mc.UDVProjectRemove();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_InsertScreen)
            {
                if (mc.UDV == null)
                {
                    return;
                }

                {
                    // Screens and windows share one dialog. Each open gives it a new core, clears
                    // the name and then allocates a unique id and name.
                    mc.udvscreendialog.Core = new UDVScreen(mc.UDV as UDVProject);
                    mc.udvscreendialog.IsNew = true;
                    mc.udvscreendialog.AllocUniqueId(0);
                    mc.udvscreendialog.NewName = string.Empty;
                    mc.udvscreendialog.AllocUniqueName();
                    mw.DialogEnter(mc.udvscreendialog, true);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_InsertWindow)
            {
                if (mc.UDV == null)
                {
                    return;
                }

                {
                    mc.udvscreendialog.Core = new UDVWindow(mc.UDV as UDVProject);
                    mc.udvscreendialog.IsNew = true;
                    mc.udvscreendialog.AllocUniqueId(0);
                    mc.udvscreendialog.NewName = string.Empty;
                    mc.udvscreendialog.AllocUniqueName();

                    mw.DialogEnter(mc.udvscreendialog, true);
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_InsertHistory)
            {
                if (mc.UDV == null)
                {
                    return;
                }

                // OldCore is cleared and a new history is set as Core, so the dialog starts from
                // an empty history.
                mc.udvhistorydialog.OldCore = null;

                mc.udvhistorydialog.Core = new UDVHistory();
                mw.DialogEnter(mc.udvhistorydialog, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_InsertBitAlert)
            {
                if (mc.UDV == null)
                {
                    return;
                }

                if (mc.udvbitalertdialog == null)
                {
                    mc.udvbitalertdialog = new View.UDVs.Alerts.Dialogs.UDVBitAlertDialog();
                    // The Yes handler marks the event handled exactly when Apply returns false.
                    // The same handler is attached, once, to each of the three alert dialogs.
                    mc.udvbitalertdialog.Yes += (_sender, _e) => _e.Handled = !mc.udvbitalertdialog.Apply();
                }

                mc.udvbitalertdialog.OldCore = null;
                mc.udvbitalertdialog.Core = new UDVBitAlert();
                mc.udvbitalertdialog.IsNew = true;
                mw.DialogEnter(mc.udvbitalertdialog, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_InsertCmpAlert)
            {
                if (mc.UDV == null)
                {
                    return;
                }

                if (mc.udvcmpalertdialog == null)
                {
                    mc.udvcmpalertdialog = new View.UDVs.Alerts.Dialogs.UDVCmpAlertDialog();
                    mc.udvcmpalertdialog.Yes += (_sender, _e) => _e.Handled = !mc.udvcmpalertdialog.Apply();
                }

                mc.udvcmpalertdialog.OldCore = null;
                mc.udvcmpalertdialog.Core = new UDVCmpAlert();
                mc.udvcmpalertdialog.IsNew = true;
                mw.DialogEnter(mc.udvcmpalertdialog, true);
                return;
            }
            if (cmd.E == Enum_MUICommand.UDV_InsertDisAlert)
            {
                if (mc.UDV == null)
                {
                    return;
                }

                if (mc.udvdisalertdialog == null)
                {
                    mc.udvdisalertdialog = new View.UDVs.Alerts.Dialogs.UDVDisAlertDialog();
                    mc.udvdisalertdialog.Yes += (_sender, _e) => _e.Handled = !mc.udvdisalertdialog.Apply();
                }

                mc.udvdisalertdialog.OldCore = null;
                mc.udvdisalertdialog.Core = new UDVDisAlert();
                mc.udvdisalertdialog.IsNew = true;
                mw.DialogEnter(mc.udvdisalertdialog, true);
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_ImportAsPlugin)
            {
                //解析文件
                OpenFileDialog dialog = new OpenFileDialog();
                // The filter has two entries, one for udv files and one for sr3 files.
                dialog.Filter = string.Format("{0}|*.{1}|{2}|*.{3}", Common.Properties.Resources.OpenDialog_UDVFile, "udv", Common.Properties.Resources.OpenDialog_SR3File, "sr3");
                bool? bResult = dialog.ShowDialog();
                if (bResult != true)
                {
                    //用户取消了选择
                    return;
                }
                // The chosen udv or sr3 file goes to UDVImportAsPlugin, which decides how to load
                // it.
                mc.UDVImportAsPlugin(dialog.FileName);
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_ExecutePlugin)
            {
                if (!(cmd is UDVPluginCommand))
                {
                    // Only plugin commands carry a plugin, so any other command with this value is
                    // ignored.
                    return;
                }

                // The plugin comes from the command itself, so menu entries built as
                // UDVPluginCommand each run their own plugin.
                mc.UDVExecutePlugin((cmd as UDVPluginCommand).Plugin);
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_Debug)
            {
                if (mc.UDV == null || mc.UDV.Status == Enum_UDVProjectStatus.Running)
                {
                    return;
                }

                // The screens open in the tab control are remembered before switching to Show.
                // UDVExitDebugForce reopens them when execution ends.
                lasteditscreens = mw.MainTab.VisibleItems.Where(delegate (object item)
                {
                    return item is IUDVScreen;
                }).Cast<IUDVScreen>().ToList();
                // Status switches to Running before the tabs change, which also disables the
                // screen project's editing commands in CanExecute.
                mc.UDV.Status = Enum_UDVProjectStatus.Running;

                mw.MainTab.Item_Remove(delegate (object item)
                {
                    return item is IUDVScreen;
                });
                // The execution view is shown as a tab in place of the removed edit screens.
                mw.MainTab.Item_Show(mc.UDV.Execution);

                if (mc.UDV.ShowStatus == Enum_UDVShowStatus.FullScreen)
                {
                    // Full-screen execution remembers the screen project, so ending execution can
                    // leave full screen again.
                    mw.FullExecutedUDV = mc.UDV;
                    mw.IsFullScreenMaximize = true;
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_ExitDebug)
            {
                if (mc.UDV == null || mc.UDV.Status != Enum_UDVProjectStatus.Running)
                {
                    return;
                }

                // Simulation takes precedence: the project counts as monitoring only when it is
                // not simulating. The stop dialog therefore never offers both.
                bool simulating = mc.Pro != null && mc.Sim.Status != Enum_SimulateStatus.Stop;
                bool monitoring = mc.Pro != null && mc.Pro.ProjectStatus == Enum_ProjectStatus.MonitorPlc && !simulating;

                if (simulating || monitoring)
                {
                    mc.udvstopdialog.IsSimulating = simulating;
                    mc.udvstopdialog.IsMonitoring = monitoring;
                    mc.udvstopdialog.IsStopSimulating = simulating;
                    mc.udvstopdialog.IsStopMonitoring = monitoring;

                    mw.DialogEnter(mc.udvstopdialog, true);
                }
                else
                {
                    // With neither simulation nor monitoring running, execution ends at once
                    // without the stop dialog.
                    UDVExitDebugForce();
                }
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_DebugWithSimulation)
            {
                // Both calls pass through CanExecute separately. If sim is disabled at that
                // moment, the screen is still shown without simulation. udv_exc_mon behaves the
                // same way for monitoring.
                Execute(mc.GetCommand(Enum_MUICommand.UDV_Debug));
                Execute(mc.GetCommand(Enum_MUICommand.SimulateStart));
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_DebugWithMonitor)
            {
                Execute(mc.GetCommand(Enum_MUICommand.UDV_Debug));
                Execute(mc.GetCommand(Enum_MUICommand.Monitor));
                return;
            }

            if (cmd.E == Enum_MUICommand.UDV_ProjectProperties)
            {
                // The properties dialog is opened through MainCore with the current screen
                // project.
                App.MC.UDVProjectSetting(App.MC.UDV);
                return;
            }

            #endregion

            #region 运动控制

            if (cmd.E == Enum_MUICommand.MC_CreatePlcAxis)
            {
                // A new axis is created in the project's ladder-axis collection and opened in a
                // tab.
                ILadderAxis lac = App.MC.Pro.MC.LAC.Create();
                App.MW.MainTab.Item_Show(lac);
                return;
            }
            if (cmd.E == Enum_MUICommand.MC_CreateEtherCatSlave)
            {
                App.MC.ShowEtherCATAddDeviceDialog();
                return;
            }
            // The device has to report IsMC, which CanExecute checked, but the master object below
            // may still be missing.
            if (cmd.E == Enum_MUICommand.MC_EnableEtherCat)
            {
                if (mc.Pro?.MC?.LBC?.EtherCat == null)
                {
                    //如果还没选择EtherCAT主站
                    return;
                }
                // The flag is flipped, and the toggle commands are invalidated so menu check
                // states follow.
                mc.Pro.MC.LBC.EtherCat.IsEnable = !mc.Pro.MC.LBC.EtherCat.IsEnable;
                mc.InvalidateToggleCommands();
                return;
            }
            if (cmd.E == Enum_MUICommand.MC_RemoveAllEtherCatSlave)
            {
                // Each null-conditional step makes this do nothing when any part of the chain is
                // missing.
                mc.Pro?.MC?.LBC?.EtherCat?.Clear();
                return;
            }

            #endregion

            if (cmd.E == Enum_MUICommand.ModifyFuncDoxygen)
            {
                // The editor is opened for the active function block view. CanExecute required
                // that view's Fbk.
                App.FV?.ActivedItem?.ShowDoxygenEditor();
                return;
            }
            if (cmd.E == Enum_MUICommand.AI_FixError || cmd.E == Enum_MUICommand.AI_FixError_DeepThinking)
            {
                mw.errorlist.SetDeepThinking(cmd.E == Enum_MUICommand.AI_FixError_DeepThinking);
                // The check runs after compilation as its end action. The error list mode is set
                // first.
                mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.AIFixError;
                mc.Pro.Compile();
                return;
            }
        }

        /// <summary>
        /// Screens that were open for editing when execution started. UDV_Debug replaces the list,
        /// and UDVExitDebugForce reopens its entries.
        /// </summary>
        private List<IUDVScreen> lasteditscreens = new List<IUDVScreen>();
        /// <summary>
        /// Leaves full screen if it was entered for execution, removes the execution tab and
        /// reopens the remembered edit screens. It then sets the status back to Simulate. The
        /// remembered list is not cleared here; it is replaced on the next execution.
        /// </summary>
        public void UDVExitDebugForce()
        {
            MainCore mc = App.MC as MainCore;
            MainWindow mw = App.MW as MainWindow;
            // A non-null FullExecutedUDV means execution entered full screen itself, so only then
            // is full screen left here.
            if (mw.FullExecutedUDV != null)
            {
                mw.FullExecutedUDV = null;
                mw.IsFullScreenMaximize = false;
            }
            // The execution tab is removed before the saved screens are shown again.
            mw.MainTab.Item_Remove(mc.UDV.Execution);
            foreach (IUDVScreen scn in lasteditscreens)
            {//恢复之前的打开视图
                mw.MainTab.Item_Show(scn);
            }
            // Status returns to Editing, which enables UDV_Debug and the insert commands again.
            mc.UDV.Status = Enum_UDVProjectStatus.Editing;
        }

        /// <summary>
        /// Puts the selected word into the find pane and selects it in full. An empty result leaves
        /// the pane untouched.
        /// </summary>
        public void GatherFindItem()
        {

            MainWindow mw = App.MW as MainWindow;


            String findStr_ = GatherSelectedWordlizeItem();
            if (String.IsNullOrEmpty(findStr_) == true)
            {
                return;
            }
            mw.find.FindTextSet(findStr_);
            mw.find.FindTextSelectAll();


        }

        /// <summary>
        /// Does the same for the replace pane, with the same gathered word.
        /// </summary>
        public void GatherReplaceItem()
        {

            MainWindow mw = App.MW as MainWindow;


            String replStr = GatherSelectedWordlizeItem();
            if (String.IsNullOrEmpty(replStr) == true)
            {
                return;
            }
            mw.replace.FindTextSet(replStr);
            mw.replace.FindTextSelectAll();


        }

        /// <summary>
        /// The sources are tried in a fixed priority. The active alternate ladder view's selection
        /// comes first. Next is an operand being typed, and reading it also closes the input. Then
        /// come the selected ladder unit, STL unit and FBD unit. Lines, NopNop units, and variable
        /// or string FBD units give an empty string. A single-operand unit gives its operand's
        /// display name; otherwise the instruction type name is returned.
        /// </summary>
        public String GatherSelectedWordlizeItem()
        {


            ILadView lv = null;

            // An active GXW3 view with a core supplies the text directly. The normal ladder view
            // is then not consulted.
            if (App.GXW3LV.ActivedItem?.Core != null)
            {
                return App.GXW3LV.ActivedItem.Core.GetSelectedText();
            }

            lv = App.LV.ActivedItem;
            if ((lv == null) || (lv.Lad == null))
            {
                return String.Empty;
            }

            ILad lad = lv.Lad;

            // is editing:
            String operand = String.Empty;
            // An operand being typed wins over any selection, and reading it ends the input.
            if (lv.GetAndCloseInputing(out operand))
            {
                return operand;
            }

            if (lad.Select.Selected != null)
            {
                ILadUnit selected = lad.Select.Selected;
                // A unit with exactly one operand returns that operand's display name before any
                // line or type check runs.
                if (selected.Count == 1)
                {
                    return selected[0].ShowName;
                }

                if (selected.IsHLine)
                {
                    return String.Empty;
                }
                if (selected.IsVLine)
                {
                    return String.Empty;
                }
                // A unit whose type is NULL gives an empty string.
                if (selected.Type?.E == Enum_ILadUnitType.NULL)
                {
                    return String.Empty;
                }

                // A multi-operand unit yields its instruction type name instead of an operand.
                return selected.Type.Name;
            }


            // An STL unit has no line or empty-type checks. One operand gives its name; otherwise
            // the type name is returned.
            if (lad.Select.SelectedStl != null)
            {
                IStlUnit selected = lad.Select.SelectedStl;
                if (selected.Count == 1)
                {
                    return selected[0].ShowName;
                }

                return selected.Type.Name;
            }

            if (lad.Select.SelectedFbd != null)
            {
                IFbdUnit selected = lad.Select.SelectedFbd;
                {
                    // Input, NULL and Special FBD units give an empty string before their values
                    // are looked at.
                    if (selected.Type?.E == Enum_IFbdUnitType.Input)
                    {
                        return String.Empty;
                    }

                    if (selected.Type?.E == Enum_IFbdUnitType.NULL)
                    {
                        return String.Empty;
                    }

                    if (selected.Type?.E == Enum_IFbdUnitType.Special)
                    {
                        return String.Empty;
                    }

                    // The first FBD value with a non-empty display name is returned. If all names
                    // are empty, the result is an empty string.
                    for (int i = 0; i < selected.Count; i++)
                    {
                        IFbdVal item = selected[i];
                        if (String.IsNullOrEmpty(item.ShowName) == false)
                        {
                            return item.ShowName;
                        }
                    }

                    return String.Empty;
                }
            }

            // No editing, no selection of any kind: the result is an empty string, and Find and
            // Replace then leave their panes as they were.
            return String.Empty;
        }

        /// <summary>
        /// Carries the target file name for a save into the other format. E returns svr so Execute
        /// routes it into the save branch, where the type check selects the SSR behaviour. The
        /// display and gesture members are empty because this command is never shown in a menu or
        /// toolbar.
        /// </summary>
        public class SaveAsSSRCommand : IMCommand
        {
            /// <summary>
            /// The target file for the SSR save. It is set once in the constructor and read through
            /// FileName.
            /// </summary>
            private String filename;

            public SaveAsSSRCommand(String _filename)
            {
                this.filename = _filename;
            }

            /// <summary>
            /// Routing into the Save branch of MainCommander.Execute depends on this value being
            /// Save.
            /// </summary>
            public Enum_MUICommand E => Enum_MUICommand.Save;
            public ImageSource Icon { get => null; set { } }
            public ImageSource Icon_Dark { get => null; set { } }
            public String MenuKey { get => String.Empty; set { } }
            public LangText LangText { get => null; set { } }
            public LangText ToolTip { get => null; set { } }
            public LangText FullName { get => null; set { } }
            public Boolean IsUsed => true;
            public Boolean IsGroup => false;
            public Boolean IsSystem => false;
            public Boolean CanHotKey => false;
            public Boolean CanPlacedInMenuBar => false;
            /// <summary>
            /// Each read returns a new, empty gesture collection.
            /// </summary>
            public InputGestureCollection InputGestures => new InputGestureCollection();

            public event EventHandler CanExecuteChanged;
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Always true for the command itself. The gate that applies is
            /// MainCommander.CanExecute for the Save value, which needs a project.
            /// </summary>
            public Boolean CanExecute(Object parameter)
            {
                return true;
            }

            /// <summary>
            /// The command's own Execute is empty. The work is done by the Save branch of
            /// MainCommander.Execute.
            /// </summary>
            public void Execute(Object parameter)
            {
            }

            public ImageSource GetIcon()
            {
                return null;
            }

            /// <summary>
            /// Read by the Save branch and stored on the project as the SSR file name.
            /// </summary>
            public String FileName => this.filename;
        }
    }
}
