/*
 * Decides, for each Enum_MUICommand value the application raises, whether the command may run now,
 * and then carries it out. CanExecute reads the shared App.MC and App.MW state, such as the open
 * project and its Progress, the download and upload runners, the main view state and single-use
 * mode, and turns any exception into false. Execute runs that gate again and then switches on
 * cmd.E. Most cases fill a dialog held on MainCore and enter it, flip a setting and refresh views,
 * start a runner, or set mc.Pro.ProgEndToDo before calling Compile. Several cases call Execute
 * again with a command from mc.GetCommand, so the nested command passes through the same gate. UDV
 * debug saves the open screen tabs in lasteditscreens and UDVExitDebugForce reopens them, while
 * SaveAsSSRCommand carries a target file through the ProjectSave branch.
 */
namespace Draverio
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Microsoft.Win32;
    using Draverio.Common;
    using Draverio.Common.Collection;
    using Draverio.Common.Comm;
    using Draverio.Common.Comm.Downloads;
    using Draverio.Common.Comm.Uploads;
    using Draverio.Common.Dialogs.Exports;
    using Draverio.Common.Dialogs.Imports;
    using Draverio.Common.Files;
    using Draverio.Common.Files.SR3;
    using Draverio.Common.Mains.HelpTrees;
    using Draverio.Common.Mains.ProjTrees;
    using Draverio.Common.Mains.ValLists.ValElems;
    using Draverio.Common.Mains.ValLists.ValInits;
    using Draverio.Common.Mains.ValLists.ValMonis;
    using Draverio.Common.MessageBoxs;
    using Draverio.Common.MotionControls.Bus;
    using Draverio.Common.MotionControls.LadderAxis;
    using Draverio.Common.Printers;
    using Draverio.Common.Programs.FBDs;
    using Draverio.Common.Programs.FuncBlocks;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.Modbuses;
    using Draverio.Common.Programs.STLs;
    using Draverio.Common.Programs.STs;
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Simulate;
    using Draverio.Common.UDVs;
    using Draverio.Common.UI;
    using Draverio.Common.UI.Focus;
    using Draverio.Common.Wizard;
    using Draverio.Core;
    using Draverio.Core.Params;
    using Draverio.Core.Programs.Ladders;
    using Draverio.Core.Programs.STs;
    using Draverio.Core.Programs.Values;
    using Draverio.Dialogs.Projects;
    using Draverio.Dialogs.Projects.Detects;
    using Draverio.Dialogs.Projects.STs;
    using Draverio.Dialogs.Toplines;
    using Draverio.Dock;
    using Draverio.Extensions;
    using Draverio.MarkDown.ImageRedraws;
    using Draverio.Test.AIs;
    using Draverio.Test.DisasmBinaries;
    using Draverio.Test.ElfCycleFills;
    using Draverio.Test.InitAuxs;
    using Draverio.UDVs;
    using Draverio.UDVs.Alerts;
    using Draverio.UDVs.Histories;
    using Draverio.UDVs.Plugins;
    using Draverio.View.Mains.Compares;
    using Draverio.View.Programs.STs;
    using Draverio.View.UDVs.Alerts.Dialogs;
    using Draverio.Wizard.Core;

    /// <summary>
    /// Implements IMCommander over the application-wide App.MC and App.MW objects. The only state
    /// the instance keeps itself is lasteditscreens, which links entering and leaving UDV debug
    /// mode.
    /// </summary>
    public class MainCommander : IMCommander
    {
        /// <summary>
        /// Returns whether cmd may run now. Checks that hold for several commands at once come
        /// first: a pending MitarixDraw start and busy runners. Then every value in the skeleton
        /// range is allowed, and then a per-command switch applies that command's own conditions. A
        /// command with no case falls to default and is disabled. Because the switch sits inside a
        /// catch-all, a null member reached on the way, such as mw.compare or a tab object,
        /// disables the command instead of throwing into the caller.
        /// </summary>
        public bool CanExecute(IMCommand cmd)
        {
            MainCore mc = (MainCore)App.MC;
            MainWindow mw = (MainWindow)App.MW;
            // A null command is refused before any other check. Execute starts with this gate, so
            // Execute(null) also returns without doing anything.
            if (cmd == null)
            {
                return false;
            }
            // Every check from here to the end of the switch runs inside this try. An exception
            // from any of them ends in the catch below and yields false.
            try
            {
            // Only ProjectNew and ProjectRecent are affected here; ProjectOpen is not blocked by a
            // pending MitarixDraw start and goes on to its own checks.
            if (cmd.E == Enum_MUICommand.ProjectNew
             || cmd.E == Enum_MUICommand.ProjectRecent)
            {
                // A new project or the recent list is blocked while a MitarixDraw start is pending,
                // except when the screen view is shown.
                if (App.MW.MainViewState != Enum_MainViewState.UDV
                 && App.MitarixDrawStartInfo != null)
                {
                    return false;
                }
            }
            // While either runner reports it is not free, the commands listed next are refused
            // whatever their own case would say, because this return comes before the switch.
            // Other commands, such as edit or view commands, still reach their normal checks
            // below.
            if (!App.MC.DownRunner.IsFree || !App.MC.UpRunner.IsFree)
            {
                if (cmd.E == Enum_MUICommand.ProjectNew
                 || cmd.E == Enum_MUICommand.ProjectOpen
                 || cmd.E == Enum_MUICommand.ProjectClose
                 || cmd.E == Enum_MUICommand.Compile_Compile
                 || cmd.E == Enum_MUICommand.Compile_QuestLibrary
                 || cmd.E == Enum_MUICommand.Communication_UploadDialog
                 || cmd.E == Enum_MUICommand.Compile_Download
                 || cmd.E == Enum_MUICommand.Communication_Preview
                 || cmd.E == Enum_MUICommand.Communication_PreviewWithoutProc)
                {
                    return false;
                }
            }

            //Always can command

            if (cmd.E >= Enum_MUICommand.SkeletonFirst
             && cmd.E <= Enum_MUICommand.SkeletonLast)
            {
                return true;
            }

            switch (cmd.E)
            {
                //file

                case Enum_MUICommand.ProjectNew:
                case Enum_MUICommand.ProjectOpen:
                case Enum_MUICommand.ProjectRecent:
                    // With no project open, mc.Pro?.Progress is null, so new, open and recent stay
                    // available. They are refused while an open project has a running Progress, or
                    // while mw.FullExecutedEXT is set.
                    if (mc.Pro?.Progress != null)
                    {
                        return false;
                    }
                    if (mw.FullExecutedEXT != null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ProjectSave:
                case Enum_MUICommand.ProjectSaveAS:
                case Enum_MUICommand.ProjectSaveASCopy:
                    // Saving needs an open project and is refused in single-use mode and while
                    // mw.FullExecutedEXT is set. Unlike the import, export and print groups, it
                    // does not look at Progress.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mw.IsSingleUsed)
                    {
                        return false;
                    }
                    if (mw.FullExecutedEXT != null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ProjectClose:
                    // In the UDV view, closing depends only on mc.CAD being non-null; the project,
                    // its Progress and FullExecutedEXT are not consulted there. In every other
                    // view the usual project, Progress and FullExecutedEXT checks apply.
                    if (mw.MainViewState == Enum_MainViewState.UDV)
                    {
                        if (mc.CAD == null)
                        {
                            return false;
                        }
                        return true;
                    }
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.Progress != null)
                    {
                        return false;
                    }
                    if (mw.FullExecutedEXT != null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Edit_Undo:
                case Enum_MUICommand.Edit_Redo:
                case Enum_MUICommand.Edit_Cut:
                case Enum_MUICommand.Edit_Copy:
                case Enum_MUICommand.Edit_Paste:
                case Enum_MUICommand.Edit_Delete:
                case Enum_MUICommand.Edit_SelectAll:
                    // Undo, redo and the clipboard commands only need some view to hold focus, as
                    // reported by mw.GetFocusView. Which view then handles the command is not
                    // decided in this method.
                    if (mw.GetFocusView() == Enum_GlobalFocusTarget.None)
                    {
                        return false;
                    }
                    return true;
                //file import and export

                case Enum_MUICommand.Import_Normal:
                case Enum_MUICommand.Import_Default:
                case Enum_MUICommand.Import_EasyBuild:
                case Enum_MUICommand.Import_CalnoRio3:
                case Enum_MUICommand.Import_Smart7:
                case Enum_MUICommand.Import_GXWorks3:
                case Enum_MUICommand.Import_PLCopenXml:
                case Enum_MUICommand.Import_CodeSysProject:
                case Enum_MUICommand.Import_Library:
                case Enum_MUICommand.Import_Config:
                    // Import, export (at 223) and print (at 242) share four conditions: an open
                    // project, no running Progress, not single-use, and no FullExecutedEXT. Any
                    // one of them failing disables the whole group.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.Progress != null)
                    {
                        return false;
                    }
                    if (mw.IsSingleUsed)
                    {
                        return false;
                    }
                    if (mw.FullExecutedEXT != null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Export_Normal:
                case Enum_MUICommand.Export_CalnoRio3:
                case Enum_MUICommand.Export_PlcProgram:
                case Enum_MUICommand.Export_Text:
                case Enum_MUICommand.Export_SupremeV:
                case Enum_MUICommand.Export_Clipboard:
                case Enum_MUICommand.Export_MitarixExcel:
                case Enum_MUICommand.Export_SR3:
                case Enum_MUICommand.Export_Config:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.Progress != null)
                    {
                        return false;
                    }
                    if (mw.IsSingleUsed)
                    {
                        return false;
                    }
                    if (mw.FullExecutedEXT != null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ProjectPrint:
                case Enum_MUICommand.ProjectPreview:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.Progress != null)
                    {
                        return false;
                    }
                    if (mw.IsSingleUsed)
                    {
                        return false;
                    }
                    if (mw.FullExecutedEXT != null)
                    {
                        return false;
                    }
                    return true;
                // Page setup is allowed even with no project open. Execute only hands
                // mc.PrinterPage to the page dialog and never touches mc.Pro.
                case Enum_MUICommand.ProjectPageConfig:
                    return true;
                case Enum_MUICommand.ProjectParam:
                case Enum_MUICommand.ProjectModifyProjTreeFolder:
                case Enum_MUICommand.ProjectAuthorization:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mw.IsSingleUsed)
                    {
                        return false;
                    }
                    // These three test IsLoading instead of Progress. They stay available while a
                    // compile runs, but not while the project is still loading.
                    if (mc.Pro.IsLoading)
                    {
                        return false;
                    }
                    if (mw.FullExecutedEXT != null)
                    {
                        return false;
                    }
                    return true;
                //compile

                case Enum_MUICommand.Compile_Download:
                case Enum_MUICommand.Communication_Preview:
                    // Download and preview-upload need an open project with no Progress and both
                    // runners free. In single-use mode preview is refused outright. Download is
                    // then allowed only when the license attributes contain DownloadAuthorized and
                    // DownloadRemains parses to a positive integer.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.Progress != null)
                    {
                        return false;
                    }
                    if (!mc.DownRunner.IsFree)
                    {
                        return false;
                    }
                    if (!mc.UpRunner.IsFree)
                    {
                        return false;
                    }
                    if (mw.IsSingleUsed)
                    {
                        if (cmd.E == Enum_MUICommand.Communication_Preview)
                        {
                            return false;
                        }
                        // Only the presence of the DownloadAuthorized key is tested; its value is
                        // never read.
                        if (!mc.Pro.LicenseAttributes.ContainsKey("DownloadAuthorized"))
                        {
                            return false;
                        }
                        string value = null;
                        int valueint = 0;
                        // Example: DownloadRemains "2" passes. The values "0", "-1" and "abc", or
                        // a missing key, each refuse the download. The refusal comes from the
                        // TryGetValue, TryParse and positive-value tests joined by ||.
                        if (!mc.Pro.LicenseAttributes.TryGetValue("DownloadRemains", out value) || !int.TryParse(value, out valueint) || valueint <= 0)
                        {
                            return false;
                        }
                    }
                    return true;
                case Enum_MUICommand.Communication_PreviewWithoutProc:
                    // At this point this variant checks only the project and its Progress, not the
                    // runners or single-use mode. The runner block at the top of the method still
                    // refuses it while either runner is busy.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.Progress != null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Communication_UploadDialog:
                    // The upload dialog needs no open project, because mc.Pro?.Progress is null
                    // when none is loaded. It is refused while App.MC.ComRunner.E is anything
                    // other than Enum_ICommRunner.None, or while either runner is busy.
                    if (mc.Pro?.Progress != null)
                    {
                        return false;
                    }
                    if (App.MC.ComRunner.E != Enum_ICommRunner.None)
                    {
                        return false;
                    }
                    if (!mc.DownRunner.IsFree)
                    {
                        return false;
                    }
                    if (!mc.UpRunner.IsFree)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Compile_Compile:
                case Enum_MUICommand.Compile_QuestLibrary:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.Progress != null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.CompileMonitorOrStop:
                    // Starting or stopping monitoring is refused in Simulate status, while a
                    // runner is busy, and while the download or upload dialog is visible. A dialog
                    // that has never been created is null, so `?.IsVisible == true` is false and
                    // it does not block.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.Progress != null)
                    {
                        return false;
                    }
                    if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Simulate)
                    {
                        return false;
                    }
                    if (!mc.DownRunner.IsFree)
                    {
                        return false;
                    }
                    if (!mc.UpRunner.IsFree)
                    {
                        return false;
                    }
                    if (mc.downloaddialog?.IsVisible == true)
                    {
                        return false;
                    }
                    if (mc.uploaddialog?.IsVisible == true)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Communication_ControlConfig:
                    // Control configuration is enabled for every project status except Edit.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Edit)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Communication_Download:
                case Enum_MUICommand.Communication_DownStartFile:
                case Enum_MUICommand.Communication_Detect:
                case Enum_MUICommand.Communication_DetectNetwork:
                case Enum_MUICommand.Communication_DetectNetworkResult:
                case Enum_MUICommand.Communication_DownStart:
                case Enum_MUICommand.Communication_Upload:
                case Enum_MUICommand.Communication_UploadUpStartFile:
                case Enum_MUICommand.Communication_SwitchHmi:
                case Enum_MUICommand.Communication_SwitchPlc:
                    // The direct communication commands need the thread behind mc.Com to be not
                    // alive and both runners free. Of them, only DownStart also needs an open
                    // project.
                    if (((Common.Threads.IMThread)mc.Com).IsAlive)
                    {
                        return false;
                    }
                    if (!mc.DownRunner.IsFree)
                    {
                        return false;
                    }
                    if (!mc.UpRunner.IsFree)
                    {
                        return false;
                    }
                    if (cmd.E == Enum_MUICommand.Communication_DownStart && mc.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Communication_ShowDebug:
                    // The communication debug dock is offered only while a project is open and
                    // mw.IsMonitor is set.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (!mw.IsMonitor)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Param_IOAlloc:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Param_IOInfo:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Param_Struct:
                    // The structure dialog is offered only while mc.Com reports no connection,
                    // whether or not a project is open.
                    return !mc.Com.IsConnected;
                case Enum_MUICommand.Config_Settings:
                    return true;
                case Enum_MUICommand.Config_DownloadProtect:
                    // IsLoading is checked but not Progress. This matches ProjectParam, because
                    // Execute fills the same params dialog for both.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    if (mc.Pro.IsLoading)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ToggleLanguageEnglish:
                case Enum_MUICommand.ToggleLanguageChn:
                case Enum_MUICommand.ToggleLanguageRuss:
                case Enum_MUICommand.ToggleLanguageTurkey:
                    // Language commands are always allowed. Execute maps the four of them to the
                    // language numbers 0 to 3.
                    return true;
                case Enum_MUICommand.SwitchCompanyStyleNorrotor:
                case Enum_MUICommand.SwitchCompanyStyleSiemens:
                case Enum_MUICommand.SwitchCompanyStyleMitsubishi:
                case Enum_MUICommand.SwitchCompanyStyleCodesys:
                    // A style command is disabled when mc.GS.CompanyStyle already holds the style
                    // it selects, so the active style can't be chosen again. For example, while
                    // CompanyStyle holds the style of the second command, only the other three
                    // remain enabled, as long as no Progress is running.
                    if (mc.GS.CompanyStyle == Enum_CompanyStyle.Norrotor && cmd.E == Enum_MUICommand.SwitchCompanyStyleNorrotor)
                    {
                        return false;
                    }
                    if (mc.GS.CompanyStyle == Enum_CompanyStyle.Siemens && cmd.E == Enum_MUICommand.SwitchCompanyStyleSiemens)
                    {
                        return false;
                    }
                    if (mc.GS.CompanyStyle == Enum_CompanyStyle.Mitsubishi && cmd.E == Enum_MUICommand.SwitchCompanyStyleMitsubishi)
                    {
                        return false;
                    }
                    if (mc.GS.CompanyStyle == Enum_CompanyStyle.Codesys && cmd.E == Enum_MUICommand.SwitchCompanyStyleCodesys)
                    {
                        return false;
                    }
                    // With no project open the style can still be switched; only a running
                    // Progress of an open project blocks it.
                    if (mc.Pro?.Progress != null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.SwitchLayoutStyleSiemens:
                case Enum_MUICommand.SwitchLayoutStyleTranditional:
                    // Layout style switching has no preconditions.
                    return true;
                case Enum_MUICommand.Help_Instruction:
                    return true;
                case Enum_MUICommand.Help_GoWebsite:
                    return true;
                case Enum_MUICommand.Help_About:
                    return true;
                case Enum_MUICommand.ToggleZoomMenu:
                case Enum_MUICommand.Topline_Hide:
                case Enum_MUICommand.Topline_Reset:
                case Enum_MUICommand.Config_ToplineSetting:
                case Enum_MUICommand.Topline_Lock:
                    return true;
                //window help

                case Enum_MUICommand.Window_Help_Home:
                    // Help navigation only applies in the Help view. Previous and next also ask
                    // the main tab whether its history allows a move in that direction.
                    return mw.MainViewState == Enum_MainViewState.Help;
                case Enum_MUICommand.Window_Help_Previous:
                    if (mw.MainViewState != Enum_MainViewState.Help)
                    {
                        return false;
                    }
                    return mw.MainTab.Help_CanBack();
                case Enum_MUICommand.Window_Help_Next:
                    if (mw.MainViewState != Enum_MainViewState.Help)
                    {
                        return false;
                    }
                    return mw.MainTab.Help_CanNext();
                case Enum_MUICommand.Help_PrintDocument:
                    return mw.MainViewState == Enum_MainViewState.Help;
                //view

                case Enum_MUICommand.ZoomIn:
                case Enum_MUICommand.ZoomOut:
                    // Zoom is allowed only in the five view states tested here. Any other state,
                    // such as Help or UDV, reaches the final return false.
                    if (mw.MainViewState == Enum_MainViewState.Program)
                    {
                        return true;
                    }
                    if (mw.MainViewState == Enum_MainViewState.Function)
                    {
                        return true;
                    }
                    if (mw.MainViewState == Enum_MainViewState.ST)
                    {
                        return true;
                    }
                    if (mw.MainViewState == Enum_MainViewState.FBD)
                    {
                        return true;
                    }
                    if (mw.MainViewState == Enum_MainViewState.GXWorks3)
                    {
                        return true;
                    }
                    return false;
                case Enum_MUICommand.ToggleFullScreen:
                    return true;
                case Enum_MUICommand.ToggleShowValueMode:
                case Enum_MUICommand.ShowWord:
                case Enum_MUICommand.ShowNumber:
                case Enum_MUICommand.ShowComment:
                    // The value display commands only need an open project. Execute writes the
                    // chosen mode into mc.Pro and then updates each view in App.LV.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ApplyAllLabel:
                case Enum_MUICommand.CreateUndefinedLabel:
                case Enum_MUICommand.ToggleExpandComment:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Edit_FindNext:
                case Enum_MUICommand.Edit_FindPrevious:
                case Enum_MUICommand.ProjTreeExpand:
                case Enum_MUICommand.ProjTreeCollapse:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    return true;
                //project tree

                case Enum_MUICommand.ProjAddLad:
                case Enum_MUICommand.ProjAddFbk:
                case Enum_MUICommand.ProjAddSt:
                case Enum_MUICommand.ProjAddModbus:
                case Enum_MUICommand.ProjAddSDOModbus:
                case Enum_MUICommand.ProjAddElemTable:
                case Enum_MUICommand.ProjAddInitTable:
                case Enum_MUICommand.ProjAddMoniTable:
                case Enum_MUICommand.ProjAddValPath:
                    // Adding project tree items needs only an open project. Removal commands, at
                    // 601, use the same single condition.
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ProjRemoveLad:
                case Enum_MUICommand.ProjRemoveFbk:
                case Enum_MUICommand.ProjRemoveModbus:
                case Enum_MUICommand.ProjRemoveSDOModbus:
                case Enum_MUICommand.Edit_ValMaintTableDel:
                case Enum_MUICommand.Edit_ValMaintTableInitDel:
                case Enum_MUICommand.Edit_ValMaintTableMoniDel:
                case Enum_MUICommand.Edit_ValMaintQuickDel:
                    if (mc.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.WindowLast:
                    // Tab navigation only needs mw.maintab to exist. Whether a previous or next
                    // tab exists is checked later, in Execute.
                    if (mw.maintab == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.WindowNext:
                    if (mw.maintab == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Lad_InsertNetBefore:
                case Enum_MUICommand.Lad_InsertNetAfter:
                case Enum_MUICommand.Lad_RemoveNet:
                case Enum_MUICommand.Lad_CopyNet:
                case Enum_MUICommand.Lad_PasteNet:
                case Enum_MUICommand.Lad_InsertRow:
                case Enum_MUICommand.Lad_RemoveRow:
                case Enum_MUICommand.Lad_InsertColumn:
                case Enum_MUICommand.Lad_RemoveColumn:
                case Enum_MUICommand.Lad_HLine:
                case Enum_MUICommand.Lad_VLine:
                case Enum_MUICommand.Lad_RemoveHLine:
                case Enum_MUICommand.Lad_RemoveVLine:
                case Enum_MUICommand.Lad_MoveNetUp:
                case Enum_MUICommand.Lad_MoveNetDown:
                case Enum_MUICommand.Lad_MergeNet:
                case Enum_MUICommand.Lad_SplitNet:
                case Enum_MUICommand.Lad_ShieldNet:
                case Enum_MUICommand.Lad_GotoNetBegin:
                case Enum_MUICommand.Lad_GotoNetEnd:
                    return false;
                case Enum_MUICommand.ProjAddLadNet:
                    return true;
                //modbus device

                case Enum_MUICommand.Modbus_Add:
                case Enum_MUICommand.Modbus_Insert:
                case Enum_MUICommand.Modbus_Remove:
                case Enum_MUICommand.Modbus_MoveUp:
                case Enum_MUICommand.Modbus_MoveDown:
                case Enum_MUICommand.Modbus_Copy:
                case Enum_MUICommand.Modbus_Paste:
                    {
                        // The modbus editing commands are enabled if either the active modbus view
                        // or the active SDO modbus view accepts the command. Execute later runs
                        // the command on each view that accepts it.
                        if (App.MC.Pro == null)
                        {
                            return false;
                        }
                        ActivableCollection<IModbusView> acmbusviews = App.MV;
                        if (acmbusviews?.ActivedItem?.IvCanExecute(cmd) == true)
                        {
                            return true;
                        }
                        ActivableCollection<ISDOModbusView> acsdoviews = App.SDO_MV;
                        if (acsdoviews?.ActivedItem?.IvCanExecute(cmd) == true)
                        {
                            return true;
                        }
                    }
                    return false;
                //window

                case Enum_MUICommand.Window_MainTab:
                case Enum_MUICommand.Window_ProjTree:
                case Enum_MUICommand.Window_Router:
                case Enum_MUICommand.Window_RouterInitial:
                case Enum_MUICommand.Window_ErrorList:
                case Enum_MUICommand.Window_RouterMonitor:
                case Enum_MUICommand.Window_Output:
                case Enum_MUICommand.Window_RouterADvance:
                case Enum_MUICommand.Window_CompareResult:
                case Enum_MUICommand.Window_InstTree:
                case Enum_MUICommand.Window_FindResult:
                case Enum_MUICommand.Window_Usage:
                    // Showing these tool windows needs only an open project. The dock to show is
                    // chosen in Execute.
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.Edit_Find:
                case Enum_MUICommand.Edit_Replace:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ToggleNetComment:
                case Enum_MUICommand.ToggleNetHeader:
                case Enum_MUICommand.ToggleValueComment:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    // These three toggles also require the Program view. Execute flips a ShowMode
                    // flag and then updates the views in App.LV and App.SV.
                    return App.MW.MainViewState == Enum_MainViewState.Program;
                //value lists

                case Enum_MUICommand.ModElemCreate:
                case Enum_MUICommand.ModElemWizardCreate:
                case Enum_MUICommand.ModElemFind:
                case Enum_MUICommand.ModElemShowUsed:
                case Enum_MUICommand.ModElemShowCommented:
                    // Creating, finding and filtering element tables need only an open project.
                    return App.MC.Pro != null;
                case Enum_MUICommand.ModElemRemove:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    // An element table can be removed only when the current element tab item is
                    // Custom. With no tab item, the null-conditional gives null, which does not
                    // equal Custom, so the command is disabled.
                    IValElemTabItem ivetiremovable = App.MW.GetValElemTabItem();
                    if (ivetiremovable?.E == Enum_ValElemTabItem.Custom)
                    {
                        return true;
                    }
                    return false;
                case Enum_MUICommand.ModElemClear:
                case Enum_MUICommand.ModElemMultiAdd:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    IValElemTabItem ivetisystem = App.MW.GetValElemTabItem();
                    // Clear and multi-add are refused only on the System tab. With no current tab
                    // item, ivetisystem?.E is null, which differs from System, so they stay
                    // enabled.
                    if (ivetisystem?.E == Enum_ValElemTabItem.System)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ModElemRemoveSelective:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    IValElemTabItem ivetiselective = App.MW.GetValElemTabItem();
                    if (ivetiselective?.E != Enum_ValElemTabItem.Custom)
                    {
                        return false;
                    }
                    // Selective element removal needs a Custom tab and at least one selected
                    // element. Enumerable.Count walks the whole selection only to compare the
                    // total with zero.
                    if (Enumerable.Count(App.MW.GetSelectedValElemItems()) == 0)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ModInitCreate:
                case Enum_MUICommand.ModInitClear:
                case Enum_MUICommand.ModInitWizardCreate:
                case Enum_MUICommand.ModInitWizardMulti:
                case Enum_MUICommand.ModInitFind:
                    return App.MC.Pro != null;
                case Enum_MUICommand.ModInitRemoveSelective:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    // Unlike element removal, selective init removal does not test the tab kind.
                    // It needs only an open project and a non-empty selection.
                    if (Enumerable.Count(App.MW.GetSelectedValInitItems()) == 0)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ModInitRemove:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    // Removing an init table follows the same Custom-tab rule as removing an
                    // element table, applied to the current init tab item.
                    IValInitTabItem ivitiinitable = App.MW.GetValInitTabItem();
                    if (ivitiinitable?.E == Enum_ValInitTabItem.Custom)
                    {
                        return true;
                    }
                    return false;
                case Enum_MUICommand.ModMoniCreate:
                case Enum_MUICommand.ModMoniRefresh:
                case Enum_MUICommand.ModMoniWizardCreateMulti:
                case Enum_MUICommand.ModMoniWizardCreateSingle:
                case Enum_MUICommand.ModMoniWizardCreate:
                case Enum_MUICommand.ModMoniFind:
                case Enum_MUICommand.ModMoniClear:
                case Enum_MUICommand.ModMoniClearAllTable:
                    return App.MC.Pro != null;
                case Enum_MUICommand.ModMoniRemoveSelective:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    if (Enumerable.Count(App.MW.GetSelectedValMoniItems()) == 0)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ModMoniRemove:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    IValMoniTabItem ivmtimoniable = App.MW.GetValMoniTabItem();
                    if (ivmtimoniable?.E == Enum_ValMoniTabItem.Custom)
                    {
                        return true;
                    }
                    return false;
                case Enum_MUICommand.ModMoniWriteBits:
                case Enum_MUICommand.ModMoniUnlockBits:
                    // Writing or unlocking selected values needs the project's Status to be
                    // Monitor and at least one selected monitor item. This test reads Status, not
                    // ProjectStatus. The whole-table variants at 810 drop the selection
                    // requirement.
                    return (App.MC.Pro != null) && (App.MC.Pro.Status == Enum_LadStatus.Monitor)
                        && (Enumerable.Count(App.MW.GetSelectedValMoniItems()) > 0);
                case Enum_MUICommand.ModMoniWriteTable:
                case Enum_MUICommand.ModMoniUnlockAll:
                    return (App.MC.Pro != null) && (App.MC.Pro.Status == Enum_LadStatus.Monitor);
                case Enum_MUICommand.ModMoniSetBits:
                case Enum_MUICommand.ModMoniResetBits:
                    // Set and reset need at least one selected item whose base type is Bit or
                    // Coil, and no selected item with IsBitWord. Example: selecting two Bit items
                    // gives true. Adding one IsBitWord item to that selection makes the second
                    // count 1, which gives false.
                    return (App.MC.Pro != null) && (App.MC.Pro.Status == Enum_LadStatus.Monitor)
                        && (Enumerable.Count(App.MW.GetSelectedValMoniItems(), _item => _item.Store?.Bas?.E == Enum_IValBaseType.Bit || _item.Store?.Bas?.E == Enum_IValBaseType.Coil) > 0)
                        && (Enumerable.Count(App.MW.GetSelectedValMoniItems(), _item => _item.Store.IsBitWord) < 1);
                case Enum_MUICommand.LadArgEdit:
                case Enum_MUICommand.LadArgRemove:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    // Argument editing is limited to a ladder shown in the Program view that is
                    // active in App.LV and is not the main routine.
                    if (App.MW.MainViewState != Enum_MainViewState.Program)
                    {
                        return false;
                    }
                    if (App.LV.ActivedItem == null)
                    {
                        return false;
                    }
                    if (App.LV.ActivedItem.Lad == null)
                    {
                        return false;
                    }
                    if (App.LV.ActivedItem.Lad.IsMain)
                    {
                        return false;
                    }
                    // Removing arguments additionally needs at least one selected argument row.
                    // Editing does not.
                    if (cmd.E == Enum_MUICommand.LadArgRemove)
                    {
                        if (Enumerable.Count(App.MW.GetSelectedLadArgItems()) == 0)
                        {
                            return false;
                        }
                    }
                    return true;
                //compare

                case Enum_MUICommand.Window_Ladder_Comparer:
                case Enum_MUICommand.Compare_OpenFile:
                case Enum_MUICommand.Compare_Upload:
                    // Opening a comparison from a file or from an upload needs only an open
                    // project.
                    return App.MC.Pro != null;
                case Enum_MUICommand.Compare_Close:
                case Enum_MUICommand.Compare_Dispose:
                    // Closing or disposing a comparison depends only on mw.Comparer being set.
                    return mw.Comparer != null;
                case Enum_MUICommand.Compare_Forward:
                    // Forward is enabled when the compare view has a selected program difference
                    // or a selected function-block difference. If mw.compare itself is null, the
                    // member access throws and the catch yields false.
                    if (mw.compare.Core == null)
                    {
                        return false;
                    }
                    if (mw.compare.SelectedProgramDifference != null)
                    {
                        return true;
                    }
                    if (mw.compare.SelectedFuncBlockDifference != null)
                    {
                        return true;
                    }
                    return false;
                case Enum_MUICommand.Compare_Previous:
                    if (mw.compare.Core == null)
                    {
                        return false;
                    }
                    // Previous is enabled unless the item being looked at is already first in its
                    // list; program differences are checked before function blocks. If the
                    // looked-at item is not in the list, or the list is empty, FirstOrDefault
                    // differs from it and the command stays enabled.
                    CompareProgramDifferenceItem cmppdf = mw.compare.ProgramLooking;
                    if (cmppdf != null)
                    {
                        return cmppdf != mw.compare.ProgramDifferenceList.FirstOrDefault();
                    }
                    CompareFuncBlockDifferenceItem cmpfbki = mw.compare.FuncBlockLooking;
                    if (cmpfbki != null)
                    {
                        return cmpfbki != mw.compare.FuncBlockDifferenceList.FirstOrDefault();
                    }
                    return false;
                case Enum_MUICommand.Compare_Next:
                    if (mw.compare.Core == null)
                    {
                        return false;
                    }
                    // Next mirrors Previous, using LastOrDefault. Example: with three program
                    // differences and the third one being looked at, Next is disabled.
                    cmppdf = mw.compare.ProgramLooking;
                    if (cmppdf != null)
                    {
                        return cmppdf != mw.compare.ProgramDifferenceList.LastOrDefault();
                    }
                    cmpfbki = mw.compare.FuncBlockLooking;
                    if (cmpfbki != null)
                    {
                        return cmpfbki != mw.compare.FuncBlockDifferenceList.LastOrDefault();
                    }
                    return false;
                //tool docks and tabs

                case Enum_MUICommand.Tool_DockFloat:
                case Enum_MUICommand.Tool_DockAttach:
                case Enum_MUICommand.Tool_DockHide:
                case Enum_MUICommand.Tool_DockClose:
                    // Dock commands are decided by the root dock panel. With no root panel,
                    // `?.CanExecute(cmd)` is null, which is not equal to true, so they are
                    // disabled.
                    return MDockPanel.RootPanel?.CanExecute(cmd) == true;
                case Enum_MUICommand.Tab_Float:
                case Enum_MUICommand.Tab_Dock:
                case Enum_MUICommand.Tab_Close:
                case Enum_MUICommand.Tab_CloseOthers:
                    // Tab commands act on MainTab.ExecutedItem, so they need it to be non-null.
                    if (App.MW.MainTab.ExecutedItem == null)
                    {
                        return false;
                    }
                    return true;
                //simulate

                case Enum_MUICommand.SimuStart:
                    // Simulation status gates these commands. Start is enabled whenever the
                    // simulator is not Running, so it also covers Paused, which Execute resumes.
                    // Step needs Running, Stop needs any status except Stopped, and the stepping
                    // commands at 929 need Paused.
                    return (App.MC.Pro != null) && (App.MC.Sim.Status != Enum_SimulateStatus.Running);
                case Enum_MUICommand.SimuStep:
                    return (App.MC.Pro != null) && (App.MC.Sim.Status == Enum_SimulateStatus.Running);
                case Enum_MUICommand.SimuStop:
                    return (App.MC.Pro != null) && (App.MC.Sim.Status != Enum_SimulateStatus.Stopped);
                case Enum_MUICommand.SimuGotoPause:
                case Enum_MUICommand.SimuStepOver:
                case Enum_MUICommand.SimuStepEnter:
                case Enum_MUICommand.SimuJumpOut:
                    return (App.MC.Pro != null) && (App.MC.Sim.Status == Enum_SimulateStatus.Paused);
                //codesys libraries

                case Enum_MUICommand.CSLibraryLoad:
                case Enum_MUICommand.CSLibraryClose:
                case Enum_MUICommand.CSLibraryInfo:
                    // Library commands need an open project, a non-null mc.Pro member tested at
                    // 939, and the ProxalLib view. The view commands at 948 additionally need the
                    // active item of App.CsLMV to hold a Library.
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    if (App.MC.Pro.CodeSys == null)
                    {
                        return false;
                    }
                    if (App.MW.MainViewState != Enum_MainViewState.ProxalLib)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.ProxalViewTarget:
                case Enum_MUICommand.ProxalViewMissing:
                case Enum_MUICommand.ProxalViewMatched:
                    if (App.MC.Pro == null)
                    {
                        return false;
                    }
                    if (App.MC.Pro.CodeSys == null)
                    {
                        return false;
                    }
                    if (App.MW.MainViewState != Enum_MainViewState.ProxalLib)
                    {
                        return false;
                    }
                    if (App.CsLMV.ActivedItem?.Library == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.GotoDialog:
                    // The goto dialog is offered only while mc.GXW3Pro is set.
                    return mc.GXW3Pro != null;
                //screens

                case Enum_MUICommand.UDVProjCreate:
                    // Creating a UDV project is always allowed, even with no ladder project open.
                    // Execute then asks whether the new UDV project is independent.
                    return true;
                case Enum_MUICommand.UDVProjRemove:
                    return mc.UDV != null;
                case Enum_MUICommand.UDVScreenNew:
                case Enum_MUICommand.UDVWindowNew:
                case Enum_MUICommand.UDVHistoryNew:
                case Enum_MUICommand.UDVBitAlertNew:
                case Enum_MUICommand.UDVCmpAlertNew:
                case Enum_MUICommand.UDVDisAlertNew:
                    // New screens, windows, histories and alerts need a UDV project that is not in
                    // Debug status.
                    return (mc.UDV != null)
                        && (mc.UDV.Status != Enum_UDVProjectStatus.Debug);
                case Enum_MUICommand.UDVPluginImport:
                    return true;
                case Enum_MUICommand.UDVPluginExecute:
                    return true;
                case Enum_MUICommand.UDVProjShowDebug:
                    return mc.UDV != null
                        && mc.UDV.Status != Enum_UDVProjectStatus.Debug;
                case Enum_MUICommand.UDVProjExitDebug:
                    return mc.UDV != null
                        && mc.UDV.Status == Enum_UDVProjectStatus.Debug;
                case Enum_MUICommand.UDVProjShowDebugSimulate:
                    // Debugging with simulation needs a UDV project that is neither debugging nor
                    // Independent, plus an open project whose Status is not Monitor. The monitor
                    // variant at 1001 drops the Independent requirement.
                    return mc.UDV != null
                        && mc.UDV.Status != Enum_UDVProjectStatus.Debug
                        && !mc.UDV.Independent
                        && mc.Pro != null
                        && mc.Pro.Status != Enum_LadStatus.Monitor;
                case Enum_MUICommand.UDVProjShowDebugMonitor:
                    return mc.UDV != null
                        && mc.UDV.Status != Enum_UDVProjectStatus.Debug
                        && mc.Pro != null
                        && mc.Pro.Status != Enum_LadStatus.Monitor;
                case Enum_MUICommand.UDVProjSetting:
                    return mc.UDV != null;
                //motion control

                case Enum_MUICommand.MC_AxisCreate:
                case Enum_MUICommand.MC_EtherCATToggle:
                case Enum_MUICommand.MC_EtherCATAddDevice:
                case Enum_MUICommand.MC_EtherCATRemoveDevice:
                    {
                        // Motion commands need the open project's Device to report IsMC true. A
                        // null anywhere in the chain makes the value differ from true, which
                        // refuses them.
                        if (mc.Pro?.Device?.IsMC != true)
                        {
                            return false;
                        }
                    }
                    return true;
                //structured text

                case Enum_MUICommand.STBCodeBack:
                    // Code-back needs only an open project. Execute acts on each ladder view and
                    // STB view there is.
                    return mc.Pro != null;
                case Enum_MUICommand.STBFindInput:
                    {
                        // Walks up the visual tree from the element with keyboard focus to find
                        // the enclosing StEditor. The command is enabled only when the editor
                        // found has a Core implementing ISTB. Execute repeats the same walk.
                        DependencyObject fecurri = Keyboard.FocusedElement as DependencyObject;
                        StEditor festeritor = null;
                        while (fecurri != null)
                        {
                            if (fecurri is StEditor)
                            {
                                festeritor = fecurri as StEditor;
                                break;
                            }
                            // A WPF ContextMenu lives in its own popup tree, so walking parents
                            // from inside it never reaches the editor. The walk therefore takes
                            // the menu's PlacementTarget when that is an StEditor.
                            if (fecurri is ContextMenu)
                            {
                                ContextMenu ctnmenu = (ContextMenu)fecurri;
                                if (ctnmenu.PlacementTarget is StEditor)
                                {
                                    festeritor = ctnmenu.PlacementTarget as StEditor;
                                    break;
                                }
                            }
                            fecurri = VisualTreeHelper.GetParent(fecurri);
                        }
                        // With no editor found, festeritor is null and the null-conditional test
                        // gives false.
                        return festeritor?.Core is ISTB;
                    }
                //test

                case Enum_MUICommand.Test_Entry:
                    return true;
                case Enum_MUICommand.Test_InitAux:
                    return App.MC.Pro != null;
                case Enum_MUICommand.Test_ElfCycleFills:
                    return true;
                case Enum_MUICommand.Test_ImageRedraw:
                    return true;
                case Enum_MUICommand.Test_DisasmBinary:
                    return App.MC.Pro != null;
                case Enum_MUICommand.Test_TrainingSetGen:
                    return true;
                // Any command without a case here, including enum values added later, is disabled.
                default:
                    return false;
            }
            }
            catch (Exception)
            {
                // Any exception raised while checking disables the command instead of reaching the
                // caller.
                return false;
            }
        }
        /// <summary>
        /// Runs cmd after checking CanExecute again, so each path into a case first passes the same
        /// preconditions. Cases enter a dialog through mw.DialogEnter, change settings and refresh
        /// views, start a runner, or set mc.Pro.ProgEndToDo and call Compile. Some cases run
        /// another command by calling Execute with mc.GetCommand, and each such nested call goes
        /// through the gate again.
        /// </summary>
        public void Execute(IMCommand cmd)
        {
            MainCore mc = (MainCore)App.MC;
            MainWindow mw = (MainWindow)App.MW;
            if (!CanExecute(cmd))
            {
                return;
            }
            switch (cmd.E)
            {
                //file

                case Enum_MUICommand.ProjectNew:
                    #region
                    {
                        // The creator dialog is opened from a callback passed to CloseProject. The
                        // dialog is created once and kept on mc.projcreator, then reused on later
                        // calls.
                        mc.CloseProject(() =>
                        {
                            if (mc.projcreator == null)
                            {
                                mc.projcreator = new Dialogs.Creators.ProjectCreator();
                            }
                            mw.DialogEnter(mc.projcreator);
                        });
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjectOpen:
                    {
                        bool ok = false;
                        // ok reports whether the user confirmed the dialog. filename is used only
                        // when ok is true.
                        var filename = mc.ShowOpenProjectDialog(out ok);
                        if (ok)
                        {
                            // Extension packages are tried before the built-in opener. Each
                            // preload info is preloaded and its assembly loaded as the loop
                            // reaches it. Every creator's project extensions are then compared
                            // with the end of filename, ignoring case.
                            foreach (var preinfo in mc.Exts.PreloadInfos)
                            {
                                preinfo.Preload();
                                preinfo.LoadAssembly();
                                foreach (var creator in preinfo.Creators)
                                {
                                    foreach (string ext in creator.GetProjectFileExtensions())
                                    {
                                        if (filename.EndsWith(ext, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            // The first creator whose OpenFile returns non-null
                                            // becomes the current extension, together with its
                                            // preload info, and ends the command. A matching
                                            // extension whose OpenFile returns null lets the
                                            // search continue.
                                            var ext2 = creator.OpenFile(filename);
                                            if (ext2 != null)
                                            {
                                                ((ExtensionManager)mc.Exts).CurrentPreloadInfo = preinfo;
                                                ((ExtensionManager)mc.Exts).Current = ext2;
                                                mw.Extension = ext2;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                            // With a project already open, opening the new file is registered
                            // through SetCloseToDo, and ProjectClose is then executed through its
                            // own gate. With no project, the file is opened directly.
                            if (mc.Pro != null)
                            {
                                mc.SetCloseToDo(() =>
                                {
                                    mc.OpenProject(filename);
                                });
                                Execute(mc.GetCommand(Enum_MUICommand.ProjectClose));
                            }
                            else
                            {
                                mc.OpenProject(filename);
                            }
                        }
                        else
                        {
                            // A cancelled open also clears the comparison setup: CmpPro and
                            // IsComparePrepare.
                            mc.CmpPro = null;
                            mc.IsComparePrepare = false;
                        }
                    }
                    break;
                case Enum_MUICommand.ProjectSave:
                    #region
                    {
                        // A normal save with no file name, or with a name AssertProjectFileName
                        // rejects, becomes Save As. SaveAsSSRCommand skips this test because it
                        // carries its own target file.
                        if (!(cmd is SaveAsSSRCommand))
                        {
                            if (string.IsNullOrEmpty(mc.Pro.Filename) || !mc.AssertProjectFileName(mc.Pro.Filename))
                            {
                                Execute(mc.GetCommand(Enum_MUICommand.ProjectSaveAS));
                                return;
                            }
                        }
                        // Chooses the SR3Saver before SaveSync runs. The SSR save uses none, a
                        // project in SR3 format gets a new SR3Saver(false), and every other
                        // project uses none.
                        if (cmd is SaveAsSSRCommand)
                        {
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
                        // Starts from the project's SaveAttribute and clears ByteCode,
                        // AliasRedundant and RemoveFolderPassword in attr. These flags are set
                        // only if a branch below adds them back.
                        var attr = mc.Pro.SaveAttribute;
                        attr &= ~Enum_ProjectSaveAttribute.ByteCode;
                        attr &= ~Enum_ProjectSaveAttribute.AliasRedundant;
                        attr &= ~Enum_ProjectSaveAttribute.RemoveFolderPassword;
                        // The SSR save adds SaveForSystem and RemoveFolderPassword to attr and
                        // records its target in SSIIFilename before SaveSync runs.
                        if (cmd is SaveAsSSRCommand)
                        {
                            SaveAsSSRCommand sacmd = (SaveAsSSRCommand)cmd;
                            attr |= Enum_ProjectSaveAttribute.SaveForSystem;
                            attr |= Enum_ProjectSaveAttribute.RemoveFolderPassword;
                            mc.Pro.SSIIFilename = sacmd.FileName;
                        }
                        mc.Pro.SaveSync(attr);
                        // The SSR save ends before SetRecent, so only normal saves update the
                        // recent list.
                        if (cmd is SaveAsSSRCommand)
                        {
                            return;
                        }
                        mc.SetRecent();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjectSaveAS:
                case Enum_MUICommand.ProjectSaveASCopy:
                    #region
                    {
                        bool ok = false;
                        // The dialog receives cmd.E, which is the only difference between Save As
                        // and Save As Copy within this case.
                        var filename = mc.ShowSaveProjectDialog(out ok, cmd.E);
                        if (!ok)
                        {
                            return;
                        }
                        // The project's current file name is removed from mc.Recents, using a
                        // case-insensitive match, before the new name is applied.
                        if (!string.IsNullOrEmpty(mc.Pro.Filename))
                        {
                            DatedFile tarntogetter = mc.Recents.FirstOrDefault(_recent => _recent.Filename.Equals(mc.Pro.Filename, StringComparison.CurrentCultureIgnoreCase));
                            if (tarntogetter != null)
                            {
                                mc.Recents.Remove(tarntogetter);
                            }
                        }
                        // A chosen name ending in "ssr", such as "line1.ssr", is saved through
                        // SaveAsSSRCommand, and mc.Pro.Filename is left unchanged on this path.
                        // Because the test is a plain EndsWith on those three letters, a name
                        // ending in "xssr" matches too.
                        if (filename.EndsWith("ssr", StringComparison.CurrentCultureIgnoreCase))
                        {
                            string error = null;
                            // The SSR save is refused when CanOpenInCalnoRioII fails, and the
                            // error text it returns is shown as a warning.
                            if (!mc.Pro.CanOpenInCalnoRioII(ref error))
                            {
                                mw.ShowUnder(error, Enum_MessageBoxIcon.Warning);
                                return;
                            }
                            Action action = () =>
                            {
                                SaveAsSSRCommand ss = new SaveAsSSRCommand(filename);
                                Execute(ss);
                            };
                            // When any project tree folder uses a password, the user must confirm,
                            // and AssertFolder then receives those folders together with the save
                            // action. With no such folders the save action runs at once.
                            var folders = mw.GetProjTreeFolders().Where(_folder => _folder.UsePassword).ToList();
                            if (folders.Count > 0)
                            {
                                if (mw.ShowYesNo(Draverio.Common.Properties.Resources.Message_WhyErasePasswordsInCalnoRioIIFile) != Enum_MessageBoxResult.OK)
                                {
                                    return;
                                }
                                mc.AssertFolder(folders, action);
                                return;
                            }
                            action.Invoke();
                            return;
                        }
                        else
                        {
                            // Any other name becomes the project's file name, and the save is
                            // passed on to ProjectSave, which now finds a non-empty name.
                            mc.Pro.Filename = filename;
                        }
                        Execute(mc.GetCommand(Enum_MUICommand.ProjectSave));
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjectClose:
                    #region
                    {
                        // Disposes any comparison first. When mw.Comparer is null, the nested
                        // command's gate refuses it and nothing happens.
                        Execute(mc.GetCommand(Enum_MUICommand.Compare_Dispose));
                        // In Monitor status the project is not closed here. ProgEndToDo is set to
                        // CloseProject and MonitorFinalize is called instead of CloseProject.
                        if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Monitor)
                        {
                            mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.CloseProject;
                            mc.Pro.MonitorFinalize();
                        }
                        else
                        {
                            mc.CloseProject();
                        }
                        // In single-use mode, closing also shuts the application down, right after
                        // the close request above.
                        if (mw.IsSingleUsed)
                        {
                            App.Shutdown();
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjectParam:
                    #region
                    {
                        if (mc.Pro == null)
                        {
                            return;
                        }
                        // The params dialog edits the object returned by mc.Pro.Para.Clone(), not
                        // mc.Pro.Para itself. That same object is stored in
                        // ExModUnitType.ProParams, so both refer to it.
                        mc.MakeSureParamsDialog();
                        var paracloned = mc.Pro.Para.Clone();
                        ExModUnitType.ProParams = paracloned;
                        mc.paramsdialog.Core = paracloned;
                        // The dialog opens on its password tab. The download-protect command at
                        // 1764 fills the same dialog without this call.
                        mc.paramsdialog.TabToPassword();
                        mc.paramsdialog.IsDownload = false;
                        mw.DialogEnter(mc.paramsdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjectModifyProjTreeFolder:
                    #region
                    {
                        if (mc.Pro == null)
                        {
                            return;
                        }
                        mc.ModifyFolder(null);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjectAuthorization:
                    #region
                    {
                        if (mc.Pro == null)
                        {
                            return;
                        }
                        mw.DialogEnter(mc.authdialog);
                    }
                    #endregion
                    break;
                //file import and export

                case Enum_MUICommand.Export_Normal:
                    // Export_Normal opens the dialog without setting SelectedTypePreview, so the
                    // dialog keeps whatever type an earlier export command chose.
                    mw.DialogEnter(mc.exportdialog);
                    break;
                case Enum_MUICommand.Export_CalnoRio3:
                case Enum_MUICommand.Export_PlcProgram:
                case Enum_MUICommand.Export_Text:
                case Enum_MUICommand.Export_SupremeV:
                case Enum_MUICommand.Export_Clipboard:
                case Enum_MUICommand.Export_MitarixExcel:
                case Enum_MUICommand.Export_SR3:
                    #region
                    {
                        // Each specific export command preselects one export type and then opens
                        // the shared export dialog. For example, Export_MitarixExcel maps to
                        // MITARIX, Export_CalnoRio3 to MITARIX3, Export_PlcProgram to TXT and
                        // Export_Text to Text.
                        if (cmd.E == Enum_MUICommand.Export_MitarixExcel)
                        {
                            mc.exportdialog.SelectedTypePreview = Enum_ExportType.MITARIX;
                        }
                        if (cmd.E == Enum_MUICommand.Export_CalnoRio3)
                        {
                            mc.exportdialog.SelectedTypePreview = Enum_ExportType.MITARIX3;
                        }
                        if (cmd.E == Enum_MUICommand.Export_Text)
                        {
                            mc.exportdialog.SelectedTypePreview = Enum_ExportType.Text;
                        }
                        if (cmd.E == Enum_MUICommand.Export_SupremeV)
                        {
                            mc.exportdialog.SelectedTypePreview = Enum_ExportType.SUP;
                        }
                        if (cmd.E == Enum_MUICommand.Export_Clipboard)
                        {
                            mc.exportdialog.SelectedTypePreview = Enum_ExportType.CPY;
                        }
                        if (cmd.E == Enum_MUICommand.Export_PlcProgram)
                        {
                            mc.exportdialog.SelectedTypePreview = Enum_ExportType.TXT;
                        }
                        if (cmd.E == Enum_MUICommand.Export_SR3)
                        {
                            mc.exportdialog.SelectedTypePreview = Enum_ExportType.SR3;
                        }
                        mw.DialogEnter(mc.exportdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Export_Config:
                    #region
                    {
                        // The config export and import dialogs are created as new instances on
                        // every use, unlike most dialogs here, which are kept on mc.
                        mc.configexportdialog = new Dialogs.Configs.Views.ConfigExportDialog();
                        mw.DialogEnter(mc.configexportdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Import_Normal:
                    mw.DialogEnter(mc.importdialog);
                    break;
                // Import_Default assigns no preselection, so, like Import_Normal, it keeps the
                // type chosen last.
                case Enum_MUICommand.Import_Default:
                case Enum_MUICommand.Import_EasyBuild:
                case Enum_MUICommand.Import_CalnoRio3:
                case Enum_MUICommand.Import_Smart7:
                case Enum_MUICommand.Import_GXWorks3:
                case Enum_MUICommand.Import_PLCopenXml:
                case Enum_MUICommand.Import_CodeSysProject:
                    #region
                    {
                        // Each specific import command preselects one import type before the
                        // shared import dialog opens.
                        if( cmd.E == Enum_MUICommand.Import_EasyBuild )
                        {
                            mc.importdialog.SelectedTypePreview = Enum_ImportType.EasyBuld;
                        }
                        if (cmd.E == Enum_MUICommand.Import_CalnoRio3)
                        {
                            mc.importdialog.SelectedTypePreview = Enum_ImportType.CalnoRioIII;
                        }
                        if (cmd.E == Enum_MUICommand.Import_Smart7)
                        {
                            mc.importdialog.SelectedTypePreview = Enum_ImportType.Smart7;
                        }
                        if (cmd.E == Enum_MUICommand.Import_GXWorks3)
                        {
                            mc.importdialog.SelectedTypePreview = Enum_ImportType.GXWorks3;
                        }
                        if (cmd.E == Enum_MUICommand.Import_PLCopenXml)
                        {
                            mc.importdialog.SelectedTypePreview = Enum_ImportType.PLCopenXml;
                        }
                        if (cmd.E == Enum_MUICommand.Import_CodeSysProject)
                        {
                            mc.importdialog.SelectedTypePreview = Enum_ImportType.CodeSysProject;
                        }
                        mw.DialogEnter(mc.importdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Import_Library:
                    #region
                    {
                        // Lets the user pick one library file with the ssl extension. A cancelled
                        // dialog ends the command without touching the project.
                        OpenFileDialog opFtgetter = new OpenFileDialog();
                        opFtgetter.Filter = string.Format("{0}|*.{1}", Draverio.Common.Properties.Resources.OpenDialog_LibraryFile, "ssl");
                        var ok = opFtgetter.ShowDialog();
                        if (ok != true)
                        {
                            break;
                        }
                        mc.Pro.ImportLibrary(opFtgetter.FileName);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Import_Config:
                    #region
                    {
                        mc.configimportdialog = new Dialogs.Configs.Views.ConfigImportDialog();
                        mw.DialogEnter(mc.configimportdialog);
                    }
                    #endregion
                    break;
                //program

                case Enum_MUICommand.ProjectRecent:
                    #region
                    {
                        // The recent dialog shows mc.Recents directly and starts with no item
                        // selected.
                        mc.recentdialog.ItemsSource = mc.Recents;
                        mc.recentdialog.SelectedItem = null;
                        mw.DialogEnter(mc.recentdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjectPrint:
                    #region
                    {
                        // Inside the printer preview view, printing goes straight to that
                        // preview's Preview_Print instead of the printer selection dialog.
                        if (App.MW.MainViewState == Enum_MainViewState.Printer)
                        {
                            App.MW.MainTab.Preview_Print();
                            return;
                        }
                        mw.DialogEnter(mc.printerselectdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjectPreview:
                    {
                        // A null document ends the command. Otherwise the first existing preview
                        // tab receives the new document; only when no preview tab exists is a new
                        // PrinterPreviewTabItem created and shown.
                        FlowDocument getprinting = mc.GetPrintingDocument();
                        if (getprinting == null)
                        {
                            return;
                        }
                        IPrinterPreviewTabItem ppvtitem = mw.MainTab.Preview_First();
                        if (ppvtitem == null)
                        {
                            ppvtitem = new Draverio.View.Mains.Printers.PrinterPreviewTabItem(getprinting);
                            App.MW.MainTab.Item_Show(ppvtitem);
                            return;
                        }
                        ppvtitem.Document = getprinting;
                    }
                    break;
                case Enum_MUICommand.ProjectPageConfig:
                    mc.printerpagedialog.Core = mc.PrinterPage;
                    App.MW.DialogEnter(mc.printerpagedialog);
                    break;
                //compile and communication

                case Enum_MUICommand.Compile_Download:
                    #region
                    {
                        // Downloading while in Monitor status ends monitoring first. ProgEndToDo
                        // becomes MonitorToDownload, MonitorFinalize runs, and the command returns
                        // without compiling here.
                        if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Monitor)
                        {
                            mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.MonitorToDownload;
                            mc.Pro.MonitorFinalize();
                            return;
                        }
                        // When the download dialog is already visible, the command stops without
                        // compiling.
                        if (mc.downloaddialog != null && mc.downloaddialog.IsVisible)
                        {
                            break;
                        }
                        // A pending MitarixDraw start is marked Communicate before the compile.
                        // The compile and upload-dialog cases do the same.
                        if (App.MitarixDrawStartInfo != null)
                        {
                            App.MitarixDrawStartInfo.Code = MitarixDrawCode.Communicate;
                        }
                        if (mc.Pro == null || mc.Pro.Progress != null)
                        {
                            break;
                        }
                        // For a project in SR3 format, a saver is created. If
                        // mc.com.UICore.DownloadSelect lacks the Comment flag, the saver is also
                        // told not to save comments.
                        if (mc.Pro.IsSaveAsSR3Format())
                        {
                            mc.Pro.SR3Saver = new SR3Saver(false);
                            if (!mc.com.UICore.DownloadSelect.HasFlag(Enum_ProjDownloadSelect.Comment))
                            {
                                mc.Pro.SR3Saver.DontSaveComment();
                            }
                        }
                        else
                        {
                            mc.Pro.SR3Saver = null;
                        }
                        // Sets the end action to Download before Compile. Compile_Compile uses
                        // None, Communication_Preview uses Upload, PreviewWithoutProc uses
                        // UploadProcedure and SimuStart uses Simulate, so this field is what tells
                        // these compiles apart.
                        mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.Download;
                        mc.Pro.Compile();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Communication_UploadDialog:
                    #region
                    {
                        if (App.MitarixDrawStartInfo != null)
                        {
                            App.MitarixDrawStartInfo.Code = MitarixDrawCode.Communicate;
                        }
                        // Stops while App.MC.ComRunner.E is not None, or when the upload dialog
                        // was never created.
                        if (App.MC.ComRunner.E != Enum_ICommRunner.None || mc.uploaddialog == null)
                        {
                            break;
                        }
                        // IsComparing is refreshed from mc.IsCompareUpload on every call, even
                        // when the dialog is already visible and the next check stops the command.
                        mc.uploaddialog.IsComparing = mc.IsCompareUpload;
                        if (mc.uploaddialog.IsVisible)
                        {
                            break;
                        }
                        mw.DialogEnter(mc.uploaddialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Compile_Compile:
                    #region
                    {
                        if (App.MitarixDrawStartInfo != null)
                        {
                            App.MitarixDrawStartInfo.Code = MitarixDrawCode.Communicate;
                        }
                        if (mc.Pro == null || mc.Pro.Progress != null)
                        {
                            break;
                        }
                        if (mc.Pro.IsSaveAsSR3Format())
                        {
                            mc.Pro.SR3Saver = new SR3Saver(false);
                        }
                        else
                        {
                            mc.Pro.SR3Saver = null;
                        }
                        // A plain compile uses end action None, with the same SR3Saver choice as
                        // the download.
                        mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None;
                        mc.Pro.Compile();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Compile_QuestLibrary:
                    #region
                    {
                        if (mc.Pro == null || mc.Pro.Progress != null)
                        {
                            break;
                        }
                        // The library pack dialog edits mc.Pro.PresavedLibrary directly.
                        mc.libpackdialog.Core = mc.Pro.PresavedLibrary;
                        mw.DialogEnter(mc.libpackdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.CompileMonitorOrStop:
                    if (mc.Pro == null || mc.Pro.Progress != null)
                    {
                        break;
                    }
                    // A single command toggles monitoring: MonitorFinalize runs in Monitor status,
                    // and MonitorPrepare runs otherwise.
                    if (mc.Pro.ProjectStatus == Enum_ProjectStatus.Monitor)
                    {
                        mc.Pro.MonitorFinalize();
                        break;
                    }
                    mc.Pro.MonitorPrepare();
                    break;
                case Enum_MUICommand.Communication_ControlConfig:
                    // Both edit-while-monitor settings switch together. They become false only
                    // when both are true; any other combination sets both to true. Example: (true,
                    // false) becomes (true, true), not (false, true).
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
                    // InvalidateToggleCommands runs after either branch, so it follows every
                    // change made here.
                    mc.InvalidateToggleCommands();
                    break;
                case Enum_MUICommand.Communication_Download:
                    #region
                    {
                        // The shared DownRunner is reconfigured on each start. EnumTarget and
                        // AutoDetectWhileCommFailed are both assigned from this command and mc.GS
                        // before Start, so neither keeps a value set by an earlier command.
                        DownloadRunner ngetter1 = (DownloadRunner)mc.DownRunner;
                        ngetter1.EnumTarget = Enum_DownloadTarget.Procedure;
                        ngetter1.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                        ngetter1.Start();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Communication_DownStartFile:
                    #region
                    {
                        DownloadRunner ngetter2 = (DownloadRunner)mc.DownRunner;
                        ngetter2.EnumTarget = Enum_DownloadTarget.Config;
                        ngetter2.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                        ngetter2.Start();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Communication_DownStart:
                    #region
                    {
                        // DownStart first asks Quest_ResetFactory. Any answer other than OK
                        // cancels before the runner is touched.
                        if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Quest_ResetFactory) != Enum_MessageBoxResult.OK)
                        {
                            break;
                        }
                        DownloadRunner ngetter2 = (DownloadRunner)mc.DownRunner;
                        ngetter2.EnumTarget = Enum_DownloadTarget.CommandStart;
                        ngetter2.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                        ngetter2.Start();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Communication_Upload:
                    #region
                    {
                        // Uploads use the same pattern on the shared UpRunner, with target All
                        // here and Config for the start-file upload below.
                        UploadRunner nputter = (UploadRunner)mc.UpRunner;
                        nputter.EnumTarget = Enum_UploadTarget.All;
                        nputter.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                        nputter.Start();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Communication_UploadUpStartFile:
                    #region
                    {
                        UploadRunner nputter = (UploadRunner)mc.UpRunner;
                        nputter.EnumTarget = Enum_UploadTarget.Config;
                        nputter.AutoDetectWhileCommFailed = mc.GS.IsAutoDetectWhileCommunicationFailed;
                        nputter.Start();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Communication_Preview:
                    #region
                    {
                        if (mc.Pro == null || mc.Pro.Progress != null)
                        {
                            break;
                        }
                        if (mc.Pro.IsSaveAsSR3Format())
                        {
                            mc.Pro.SR3Saver = new SR3Saver(false);
                        }
                        else
                        {
                            mc.Pro.SR3Saver = null;
                        }
                        // Preview compiles with end action Upload. The variant below uses
                        // UploadProcedure and otherwise repeats this setup.
                        mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.Upload;
                        mc.Pro.Compile();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Communication_PreviewWithoutProc:
                    #region
                    {
                        if (mc.Pro == null || mc.Pro.Progress != null)
                        {
                            break;
                        }
                        if (mc.Pro.IsSaveAsSR3Format())
                        {
                            mc.Pro.SR3Saver = new SR3Saver(false);
                        }
                        else
                        {
                            mc.Pro.SR3Saver = null;
                        }
                        mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.UploadProcedure;
                        mc.Pro.Compile();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Communication_Detect:
                    {
                        // The connection test runs first, and its result chooses between the
                        // success message box and the error box.
                        if (((CommTestor)mc.ComTestor).Test())
                        {
                            App.MW.ShowMsgBox(Draverio.Common.Properties.Resources.Message_CommunicateSuccess);
                        }
                        else
                        {
                            App.MW.ShowError(Draverio.Common.Properties.Resources.Message_CommunicateFailed);
                        }
                    }
                    break;
                case Enum_MUICommand.Communication_DetectNetwork:
                    {
                        DownloadSuperiorSystem dss = (DownloadSuperiorSystem)mc.DownSuper;
                        dss.DetectConnect();
                        // DetectConnect runs before the dialog opens. Core is set to null and then
                        // to dss, so the dialog goes through a null Core even when it already held
                        // dss.
                        mc.commdetectdialog.Core = null;
                        mc.commdetectdialog.Core = dss;
                        App.MW.DialogEnter(mc.commdetectdialog);
                    }
                    break;
                case Enum_MUICommand.Communication_DetectNetworkResult:
                    {
                        if (mc.netdevresdialog == null)
                        {
                            mc.netdevresdialog = new DetectNetworkResultDialog();
                        }
                        // The result dialog is created once and reused. Each time it gets the
                        // current download runner and a Clone of that runner's network parameters,
                        // and FindAddressFamily runs before it is shown.
                        mc.netdevresdialog.Runner = mc.downrunner;
                        mc.netdevresdialog.Params = mc.downrunner.Com.NetParams.Clone();
                        mc.netdevresdialog.FindAddressFamily();
                        App.MW.DialogEnter(mc.netdevresdialog);
                    }
                    break;
                case Enum_MUICommand.Communication_SwitchHmi:
                    mc.UsbSwitcher.SwitchHmi();
                    break;
                case Enum_MUICommand.Communication_SwitchPlc:
                    mc.UsbSwitcher.SwitchPlc();
                    break;
                case Enum_MUICommand.Communication_ShowDebug:
                    // Creates dock 17 from mw.comdbg only if it doesn't exist yet, then shows it.
                    mw.DockCreateIfNotExists(17, mw.comdbg);
                    mw.DockShow(17);
                    break;
                case Enum_MUICommand.Param_IOAlloc:
                    #region
                    {
                        // The IO allocation dialog receives a list of Clone() results, one for
                        // each plane in mc.Pro.Planes, not the planes themselves.
                        mc.planedialog.Items = mc.Pro.Planes.Select(_plane => _plane.Clone()).ToList();
                        mw.DialogEnter(mc.planedialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Param_IOInfo:
                    #region
                    {
                        mc.plsblkdialog.Project = mc.Pro;
                        // EditingImage is cleared on each opening, so a value from an earlier
                        // opening is not kept.
                        mc.plsblkdialog.EditingImage = null;
                        mw.DialogEnter(mc.plsblkdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Param_Struct:
                    mw.DialogEnter(mc.commtestdialog);
                    break;
                case Enum_MUICommand.Config_Settings:
                    #region
                    {
                        // The settings dialog is created once. Each opening loads mc.GS.Clone(), a
                        // demo menu tree, reset fonts and colors, and the language set by
                        // App.LS.Lang.
                        if (mc.configdialog == null)
                        {
                            mc.configdialog = new Dialogs.Configs.AppConfigDialog();
                        }
                        mc.configdialog.Core = mc.GS.Clone();
                        mc.configdialog.MenuBarTree = ((AlmeRo.App)Application.Current).CreateDemoMenuBarTree();
                        mc.configdialog.ResetFontAndColor();
                        // Lang values 0, 1 and 2 call SetEnglish, SetSimplifyChinese and
                        // SetRussian. Any other value, such as 3 from ToggleLanguageTurkey, calls
                        // none of them, and the dialog keeps its earlier language.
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
                        mw.DialogEnter(mc.configdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Config_DownloadProtect:
                    #region
                    {
                        mc.MakeSureParamsDialog();
                        var paracloned = mc.Pro.Para.Clone();
                        ExModUnitType.ProParams = paracloned;
                        mc.paramsdialog.Core = paracloned;
                        mc.paramsdialog.IsDownload = false;
                        mw.DialogEnter(mc.paramsdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ToggleLanguageEnglish:
                case Enum_MUICommand.ToggleLanguageChn:
                case Enum_MUICommand.ToggleLanguageRuss:
                case Enum_MUICommand.ToggleLanguageTurkey:
                    #region
                    {
                        // Maps the command to a language number: Chinese 1, Russian 2 and Turkish
                        // 3. The starting value 0 covers English.
                        int wantitem = 0;
                        if (cmd.E == Enum_MUICommand.ToggleLanguageChn)
                        {
                            wantitem = 1;
                        }
                        if (cmd.E == Enum_MUICommand.ToggleLanguageRuss)
                        {
                            wantitem = 2;
                        }
                        if (cmd.E == Enum_MUICommand.ToggleLanguageTurkey)
                        {
                            wantitem = 3;
                        }
                        App.LS.Lang = wantitem;
                        // After the language changes, each command's text is refreshed. MUICommand
                        // and MCommand objects get IvLang, and other IMCommand types are skipped.
                        // The system register comments are refreshed next.
                        foreach (IMCommand icmditem in mc.GetCommands())
                        {
                            if (icmditem is MUICommand)
                            {
                                ((MUICommand)icmditem).IvLang();
                            }
                            else if (icmditem is MCommand)
                            {
                                ((MCommand)icmditem).IvLang();
                            }
                        }
                        ((ValSystem)App.VS).SystemRegistersCommentIvLang(null);
                        // A confirmation line is shown under the main view for each of the four
                        // language numbers.
                        if (wantitem == 0)
                        {
                            mw.ShowUnder("Switch language to English.");
                        }
                        if (wantitem == 1)
                        {
                            mw.ShowUnder("切换语言为 中文");
                        }
                        if (wantitem == 2)
                        {
                            mw.ShowUnder("Switch language to Russian.");
                        }
                        if (wantitem == 3)
                        {
                            mw.ShowUnder("Switch language to Turkey.");
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.SwitchCompanyStyleNorrotor:
                case Enum_MUICommand.SwitchCompanyStyleSiemens:
                case Enum_MUICommand.SwitchCompanyStyleMitsubishi:
                case Enum_MUICommand.SwitchCompanyStyleCodesys:
                    {
                        // The action only writes mc.GS.CompanyStyle and shows messages. It runs at
                        // once when no project is open, or from the compile callback below when
                        // one is. Three cases warn when the mc.Pro member tested there is set; the
                        // last case warns when it is null.
                        Action<Enum_MUICommand> action = _cmd =>
                        {
                            switch (_cmd)
                            {
                                case Enum_MUICommand.SwitchCompanyStyleNorrotor:
                                    mc.GS.CompanyStyle = Enum_CompanyStyle.Norrotor;
                                    mw.ShowUnder(Draverio.Common.Properties.Resources.Message_SwitchCompanyStyleToNorrotor);
                                    if (mc.Pro != null && mc.Pro.CodeSys != null)
                                    {
                                        mw.ShowUnder(Draverio.Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);
                                    }
                                    break;
                                case Enum_MUICommand.SwitchCompanyStyleSiemens:
                                    mc.GS.CompanyStyle = Enum_CompanyStyle.Siemens;
                                    mw.ShowUnder(Draverio.Common.Properties.Resources.Message_SwitchCompanyStyleToSiemens);
                                    if (mc.Pro != null && mc.Pro.CodeSys != null)
                                    {
                                        mw.ShowUnder(Draverio.Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);
                                    }
                                    break;
                                case Enum_MUICommand.SwitchCompanyStyleMitsubishi:
                                    mc.GS.CompanyStyle = Enum_CompanyStyle.Mitsubishi;
                                    mw.ShowUnder(Draverio.Common.Properties.Resources.Message_SwitchCompanyStyleToMITSUBISHI);
                                    if (mc.Pro != null && mc.Pro.CodeSys != null)
                                    {
                                        mw.ShowUnder(Draverio.Common.Properties.Resources.Message_OpeningProjectIsCoDeSys);
                                    }
                                    break;
                                case Enum_MUICommand.SwitchCompanyStyleCodesys:
                                    mc.GS.CompanyStyle = Enum_CompanyStyle.Codesys;
                                    mw.ShowUnder(Draverio.Common.Properties.Resources.Message_SwitchCompanyStyleToCoDeSys);
                                    if (mc.Pro != null && mc.Pro.CodeSys == null)
                                    {
                                        mw.ShowUnder(Draverio.Common.Properties.Resources.Message_OpeningProjectIsNotCoDeSys);
                                    }
                                    break;
                            }
                        };
                        if (mc.Pro != null)
                        {
                            // With a project open, the user must confirm the change first.
                            // Declining ends the command with nothing changed.
                            if (mw.ShowYesNo(Draverio.Common.Properties.Resources.Message_ChangeProjectCauseCompanyStyle) != Enum_MessageBoxResult.OK)
                            {
                                break;
                            }
                            // This style needs every ladder network marked used. If any net has
                            // IsUsed false, the user is asked; on agreement every net is marked
                            // used before compiling, and declining ends the command.
                            if (cmd.E == Enum_MUICommand.SwitchCompanyStyleMitsubishi)
                            {
                                bool unused = false;
                                mc.Pro.ForEachLadUnit(_unit => { }, _net => { if (!_net.IsUsed) unused = true; });
                                if (unused)
                                {
                                    if (mw.ShowYesNo(Draverio.Common.Properties.Resources.Message_UsedAllNetworkInMITSUBISHI) != Enum_MessageBoxResult.OK)
                                    {
                                        return;
                                    }
                                    mc.Pro.ForEachLadUnit(_unit => { }, _net => { _net.IsUsed = true; });
                                }
                            }
                            // ProgEndNext is assigned before the compile starts. When it is
                            // called, a failed compile shows
                            // Message_CompileFailedToSwitchCompanyStyle and keeps the old style. A
                            // successful compile applies the style and then runs
                            // ProjectOtherCorpoFinalize, ProjectOtherCorpoStylelizePreview and
                            // ProjectOtherCorpoStylelize, in that order.
                            mc.Pro.ProgEndNext = () =>
                            {
                                if (!mc.Pro.IsCompileSuccessed)
                                {
                                    mw.ShowUnder(Draverio.Common.Properties.Resources.Message_CompileFailedToSwitchCompanyStyle);
                                    return;
                                }
                                action.Invoke(cmd.E);
                                mc.ProjectOtherCorpoFinalize();
                                mc.ProjectOtherCorpoStylelizePreview();
                                mc.ProjectOtherCorpoStylelize();
                            };
                            // InvalidateCompile comes before the compile, and
                            // CompileWithoutAutoSave is used here instead of Compile.
                            mc.Pro.InvalidateCompile();
                            mc.Pro.CompileWithoutAutoSave();
                        }
                        else
                        {
                            action.Invoke(cmd.E);
                        }
                    }
                    break;
                case Enum_MUICommand.SwitchLayoutStyleSiemens:
                case Enum_MUICommand.SwitchLayoutStyleTranditional:
                    {
                        // Starts from the first layout style and its message. Both are swapped
                        // when the command is SwitchLayoutStyleTranditional, and LayoutStyleChange
                        // then applies the stored style to the window.
                        Enum_LayoutStyle ls = Enum_LayoutStyle.Siemens;
                        string message = Draverio.Common.Properties.Resources.Message_SwitchLayoutStyleToSiemens;
                        if (cmd.E == Enum_MUICommand.SwitchLayoutStyleTranditional)
                        {
                            ls = Enum_LayoutStyle.Tranditional;
                            message = Draverio.Common.Properties.Resources.Message_SwitchLayoutStyleToTranditional;
                        }
                        mc.GS.LayoutStyle = ls;
                        mw.LayoutStyleChange();
                        mw.ShowUnder(message);
                    }
                    break;
                //view

                case Enum_MUICommand.ZoomIn:
                    // Zoom steps by 0.05 and stays within 0.5 to 2.0. Example: zooming in from
                    // 1.98 gives min(2.03, 2.0) = 2.0, and zooming out from 0.52 gives max(0.47,
                    // 0.5) = 0.5.
                    App.MW.Scale = Math.Min(App.MW.Scale + 0.05, 2.0);
                    break;
                case Enum_MUICommand.ZoomOut:
                    App.MW.Scale = Math.Max(App.MW.Scale - 0.05, 0.5);
                    break;
                case Enum_MUICommand.ToggleFullScreen:
                    mw.IsFullScreenMaximize = !mw.IsFullScreenMaximize;
                    break;
                case Enum_MUICommand.ToggleShowValueMode:
                    // Cycles Number to Word, Word to Comment and Comment to Number; any other
                    // value is left as it is. The result is then written to mc.gs, and each view
                    // in App.LV is updated.
                    if (mc.Pro.ShowValueMode == Enum_ShowValueMode.Number)
                    {
                        mc.Pro.ShowValueMode = Enum_ShowValueMode.Word;
                    }
                    else if (mc.Pro.ShowValueMode == Enum_ShowValueMode.Word)
                    {
                        mc.Pro.ShowValueMode = Enum_ShowValueMode.Comment;
                    }
                    else if (mc.Pro.ShowValueMode == Enum_ShowValueMode.Comment)
                    {
                        mc.Pro.ShowValueMode = Enum_ShowValueMode.Number;
                    }
                    mc.gs.ShowValueMode = mc.Pro.ShowValueMode;
                    App.LV.ForEach(_lv => { _lv.Update(); });
                    break;
                case Enum_MUICommand.ShowWord:
                    // The chained assignment gives mc.Pro.ShowValueMode and mc.gs.ShowValueMode
                    // the same value in one statement.
                    mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.Word;
                    App.LV.ForEach(_lv => { _lv.Update(); });
                    break;
                case Enum_MUICommand.ShowNumber:
                    mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.Number;
                    App.LV.ForEach(_lv => { _lv.Update(); });
                    break;
                case Enum_MUICommand.ShowComment:
                    mc.gs.ShowValueMode = mc.Pro.ShowValueMode = Enum_ShowValueMode.Comment;
                    App.LV.ForEach(_lv => { _lv.Update(); });
                    break;
                case Enum_MUICommand.ApplyAllLabel:
                    mc.Pro.ApplyAllLabel();
                    break;
                case Enum_MUICommand.CreateUndefinedLabel:
                    mc.Pro.CreateUndefinedLabelList();
                    break;
                case Enum_MUICommand.ToggleExpandComment:
                    // XOR flips only the ExpandComment flag and leaves the other ShowMode flags as
                    // they are. The result is written back to mc.GS.ShowMode before the App.LV
                    // views and App.SV are updated.
                    mc.Pro.ShowMode ^= Enum_ShowMode.ExpandComment;
                    mc.GS.ShowMode = mc.Pro.ShowMode;
                    App.LV.ForEach(_lv => { _lv.Update(); });
                    App.SV.Update();
                    break;
                case Enum_MUICommand.ToggleNetComment:
                case Enum_MUICommand.ToggleNetHeader:
                case Enum_MUICommand.ToggleValueComment:
                    // Each command flips its own ShowMode flag with XOR, so running the same
                    // command twice restores the earlier display.
                    if (cmd.E == Enum_MUICommand.ToggleNetComment)
                    {
                        mc.Pro.ShowMode ^= Enum_ShowMode.NetComment;
                    }
                    if (cmd.E == Enum_MUICommand.ToggleNetHeader)
                    {
                        mc.Pro.ShowMode ^= Enum_ShowMode.NetHeader;
                    }
                    if (cmd.E == Enum_MUICommand.ToggleValueComment)
                    {
                        mc.Pro.ShowMode ^= Enum_ShowMode.ValueComment;
                    }
                    mc.GS.ShowMode = mc.Pro.ShowMode;
                    App.LV.ForEach(_lv => { _lv.Update(); });
                    App.SV.Update();
                    break;
                //window docks

                case Enum_MUICommand.Window_ProjTree:
                    mw.DockShow(1);
                    break;
                case Enum_MUICommand.Window_Router:
                    mw.DockShow(2);
                    break;
                case Enum_MUICommand.Window_RouterInitial:
                    mw.DockShow(3);
                    break;
                case Enum_MUICommand.Window_RouterMonitor:
                    mw.DockShow(4);
                    break;
                case Enum_MUICommand.Window_ErrorList:
                    mw.DockShow(5);
                    break;
                case Enum_MUICommand.Window_Output:
                    mw.DockShow(6);
                    break;
                case Enum_MUICommand.Window_RouterADvance:
                    // The advanced window is not a dock: it shows mc.Pro.VPS as an item of the
                    // main tab.
                    mw.MainTab.Item_Show(mc.Pro.VPS);
                    break;
                case Enum_MUICommand.Window_CompareResult:
                    // Window_CompareResult and Window_Ladder_Comparer, at 2926, both show dock 14.
                    App.MW.DockShow(14);
                    break;
                case Enum_MUICommand.Window_InstTree:
                    mw.DockShow(7);
                    break;
                case Enum_MUICommand.Window_Usage:
                    mw.DockShow(15);
                    break;
                case Enum_MUICommand.Window_FindResult:
                    mw.DockShow(12);
                    break;
                case Enum_MUICommand.Edit_Find:
                    // Find and replace first seed their search text from the current selection
                    // through GatherSelectedWordlizeItem, then show their docks.
                    GatherFindItem();
                    mw.DockShow(8);
                    break;
                case Enum_MUICommand.Edit_Replace:
                    GatherReplaceItem();
                    mw.DockShow(9);
                    break;
                //project tree

                case Enum_MUICommand.ProjAddLad:
                    #region
                    {
                        // Builds the new routine's name from the project tree selection. If the
                        // selection is an item in the Ladder folder, its headers up to the ladder
                        // root are joined with dots, outermost first. Otherwise curitem becomes
                        // the root, the loop never runs, and AddLad receives the empty string.
                        var curitem = mw.GetProjTreeSelectedItem();
                        var rootitem = mw.GetProjTreeSbrEntry();
                        List<IProjTreeItem> alltargets = new List<IProjTreeItem>();
                        StringBuilder sb = new StringBuilder();
                        if (curitem != null && curitem.E == Enum_ProjTreeItem.Item && curitem.F == Enum_ProjTreeFolder.Ladder)
                        {
                            ;
                        }
                        else
                        {
                            curitem = rootitem;
                        }
                        // The walk stops at the root, at null, or when a parent's Data is not an
                        // IProjTreeItem. Example: selecting B under A under the root collects [B,
                        // A], and the reverse loop below yields "A.B".
                        while (curitem != null && curitem != rootitem)
                        {
                            alltargets.Add(curitem);
                            if (curitem.View?.Parent?.Data is IProjTreeItem)
                            {
                                curitem = (IProjTreeItem)curitem.View?.Parent?.Data;
                            }
                            else
                            {
                                break;
                            }
                        }
                        for (int i = alltargets.Count() - 1; i >= 0; i--)
                        {
                            sb.Append(((object)alltargets[i].Header).ToString());
                            if (i > 0)
                            {
                                sb.Append(".");
                            }
                        }
                        string ladname = sb.ToString();
                        // After AddLad, the new item is looked up in the tree by the ladder's
                        // Path, then selected, scrolled into view and put into rename mode.
                        ILad ladgetter = mc.Pro.AddLad(ladname);
                        var ladtiem = rootitem.View[ladgetter.Path];
                        ladtiem.Root.SelectedItem = ladtiem.Data;
                        ladtiem.Root.ScrollIntoView(ladtiem);
                        ladtiem.Root.Rename();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjAddFbk:
                    #region
                    {
                        // Uses the same naming rule as ProjAddLad, applied to the FuncBlock folder
                        // and the function block root.
                        var curitem = mw.GetProjTreeSelectedItem();
                        var rootitem = mw.GetProjTreeFbkEntry();
                        List<IProjTreeItem> alltargets = new List<IProjTreeItem>();
                        StringBuilder sb = new StringBuilder();
                        if (curitem != null && curitem.E == Enum_ProjTreeItem.Item && curitem.F == Enum_ProjTreeFolder.FuncBlock)
                        {
                            ;
                        }
                        else
                        {
                            curitem = rootitem;
                        }
                        while (curitem != null && curitem != rootitem)
                        {
                            alltargets.Add(curitem);
                            if (curitem.View?.Parent?.Data is IProjTreeItem)
                            {
                                curitem = (IProjTreeItem)curitem.View?.Parent?.Data;
                            }
                            else
                            {
                                break;
                            }
                        }
                        for (int i = alltargets.Count() - 1; i >= 0; i--)
                        {
                            sb.Append(((object)alltargets[i].Header).ToString());
                            if (i > 0)
                            {
                                sb.Append(".");
                            }
                        }
                        string fbkname = sb.ToString();
                        IFuncBlock fbkgetter = mc.Pro.AddFbk(fbkname);
                        var fbkitem = rootitem.View[fbkgetter.Path];
                        fbkitem.Root.SelectedItem = fbkitem.Data;
                        fbkitem.Root.ScrollIntoView(fbkitem);
                        fbkitem.Root.Rename();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjAddSt:
                    #region
                    {
                        StBlockAttrDialog attrdialog = mc.stattrsdialog;
                        Project prj = mc.Pro as Project;
                        // The new St wraps a new Lad of the project. Name and FunctionName are
                        // each made unique among prj.Sts before the attribute dialog opens in new
                        // mode.
                        St nst = new St(new Lad(prj, false));
                        nst.Name = prj.Sts.GetUniqueName(nst.Name, _st => _st.Name, nst);
                        nst.FunctionName = prj.Sts.GetUniqueName(nst.FunctionName, _st => _st.FunctionName, nst);
                        attrdialog.IsNew = true;
                        attrdialog.Core = nst;
                        mw.DialogEnter(attrdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjAddModbus:
                    #region
                    {
                        // The modbus dialog is entered with a null Core, and the SDO modbus case
                        // below does the same.
                        mc.modbusdialog.Core = null;
                        App.MW.DialogEnter(mc.modbusdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjAddSDOModbus:
                    #region
                    {
                        mc.sdomodbusdialog.Core = null;
                        App.MW.DialogEnter(mc.sdomodbusdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjAddElemTable:
                    {
                        // Adding a table first shows the matching window and then creates the
                        // table through App.MC.Execute.
                        App.MC.Execute(Enum_MUICommand.Window_Router);
                        App.MC.Execute(Enum_MUICommand.ModElemCreate);
                    }
                    break;
                case Enum_MUICommand.ProjAddInitTable:
                    {
                        App.MC.Execute(Enum_MUICommand.Window_RouterInitial);
                        App.MC.Execute(Enum_MUICommand.ModInitCreate);
                    }
                    break;
                case Enum_MUICommand.ProjAddMoniTable:
                    {
                        App.MC.Execute(Enum_MUICommand.Window_RouterMonitor);
                        App.MC.Execute(Enum_MUICommand.ModMoniCreate);
                    }
                    break;
                case Enum_MUICommand.ProjAddValPath:
                    {
                        App.MC.Execute(Enum_MUICommand.Window_RouterADvance);
                        App.MC.WS.Start(Enum_IWizardSystem.ValPath);
                    }
                    break;
                case Enum_MUICommand.ProjRemoveLad:
                    #region
                    {
                        // Removal needs the Program view and an active ladder. The main routine
                        // can't be removed, and any other routine is removed only after the user
                        // confirms.
                        if (App.MW.MainViewState != Enum_MainViewState.Program || App.LV.ActivedItem?.Lad == null)
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_OpenSubRoutineToDelete);
                        }
                        else
                        {
                            if (App.LV.ActivedItem.Lad.IsMain)
                            {
                                App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_CannotDeleteMainRoutine, Enum_MessageBoxIcon.Warning);
                                return;
                            }
                            if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.OK)
                            {
                                return;
                            }
                            App.MC.Pro.RemoveLad(App.LV.ActivedItem.Lad);
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjRemoveFbk:
                    #region
                    {
                        // Function blocks marked IsLib are refused; others are removed only after
                        // the user confirms.
                        if (App.MW.MainViewState != Enum_MainViewState.Function || App.FV.ActivedItem?.Fbk == null)
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_OpenFuncBlockToDelete);
                        }
                        else
                        {
                            if (App.FV.ActivedItem.Fbk.IsLib)
                            {
                                App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_CannotDeleteLibraryFunction, Enum_MessageBoxIcon.Warning);
                                return;
                            }
                            if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.OK)
                            {
                                return;
                            }
                            App.MC.Pro.RemoveFbk(App.FV.ActivedItem.Fbk);
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjRemoveModbus:
                    #region
                    {
                        // Modbus removal takes the item selected in MbsView. SDO modbus removal
                        // below uses SDOMbsView in the same way.
                        if (App.MW.MainViewState != Enum_MainViewState.Modbus || App.MW.MainTab.MbsView?.SelectedItem == null)
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_OpenModbusToDelete);
                        }
                        else
                        {
                            if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.OK)
                            {
                                return;
                            }
                            App.MC.Pro.Modbus.Remove(App.MW.MainTab.MbsView.SelectedItem);
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ProjRemoveSDOModbus:
                    #region
                    {
                        if (App.MW.MainViewState != Enum_MainViewState.SDOModbus || App.MW.MainTab.SDOMbsView?.SelectedItem == null)
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_OpenModbusToDelete);
                        }
                        else
                        {
                            if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Message_DeleteNeverRecovery) != Enum_MessageBoxResult.OK)
                            {
                                return;
                            }
                            App.MC.Pro.SDOModbus.Remove(App.MW.MainTab.SDOMbsView.SelectedItem);
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Edit_ValMaintTableDel:
                    #region
                    {
                        // The Base and System element tables are recognised by comparing the tab
                        // item's ToString with resource texts. Every other table goes on to
                        // ModElemRemove, which has its own Custom-tab gate.
                        IValElemTabItem currentelemval = App.MW.GetValElemTabItem();
                        if (currentelemval == null)
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_OpenElemListToDelete);
                            return;
                        }
                        // The router window is shown before the check, so it appears even when
                        // deletion is refused.
                        App.MC.Execute(Enum_MUICommand.Window_Router);
                        if (currentelemval.ToString().Equals(Draverio.Common.Properties.Resources.ValElemTab_Base)
                         || currentelemval.ToString().Equals(Draverio.Common.Properties.Resources.ValElemTab_System))
                        {
                            App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_CannotDeleteTable_0Name, ((object)currentelemval).ToString()), Enum_MessageBoxIcon.Warning);
                        }
                        else
                        {
                            App.MC.Execute(Enum_MUICommand.ModElemRemove);
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Edit_ValMaintTableInitDel:
                    #region
                    {
                        IValInitTabItem currentinitpro = App.MW.GetValInitTabItem();
                        if (currentinitpro == null)
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_OpenInitListToDelete);
                            return;
                        }
                        App.MC.Execute(Enum_MUICommand.Window_RouterInitial);
                        // Only the table whose ToString equals ValInitTab_Default is protected
                        // here; the monitor case below protects ValMoniTab_Default.
                        if (currentinitpro.ToString().Equals(Draverio.Common.Properties.Resources.ValInitTab_Default))
                        {
                            App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_CannotDeleteTable_0Name, ((object)currentinitpro).ToString()), Enum_MessageBoxIcon.Warning);
                        }
                        else
                        {
                            App.MC.Execute(Enum_MUICommand.ModInitRemove);
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Edit_ValMaintTableMoniDel:
                    #region
                    {
                        IValMoniTabItem currentmonipro = App.MW.GetValMoniTabItem();
                        if (currentmonipro == null)
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_OpenMoniListToDelete);
                            return;
                        }
                        App.MC.Execute(Enum_MUICommand.Window_RouterMonitor);
                        if (currentmonipro.ToString().Equals(Draverio.Common.Properties.Resources.ValMoniTab_Default))
                        {
                            App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_CannotDeleteTable_0Name, ((object)currentmonipro).ToString()), Enum_MessageBoxIcon.Warning);
                        }
                        else
                        {
                            App.MC.Execute(Enum_MUICommand.ModMoniRemove);
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Edit_ValMaintQuickDel:
                    #region
                    {
                        // The selection is read before the advanced window is shown. A null or
                        // empty selection shows a hint instead of removing anything.
                        IEnumerable<IValPathItem> selectedgetter = App.MW.GetSelectedValPathItems();
                        App.MC.Execute(Enum_MUICommand.Window_RouterADvance);
                        if (selectedgetter == null || Enumerable.Count(selectedgetter) == 0)
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_SelectValuePathAndDelete);
                            return;
                        }
                        App.MW.RemoveValPathItems(selectedgetter);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.WindowLast:
                    #region
                    {
                        // Moves one tab left. IndexOf gives -1 when nothing is selected and 0 on
                        // the first tab; both values stop the command.
                        int lsti = mw.maintab.Items.IndexOf(mw.maintab.SelectedItem);
                        if (lsti <= 0)
                        {
                            break;
                        }
                        mw.MainTab.Item_Show(mw.maintab.Items[lsti - 1]);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.WindowNext:
                    #region
                    {
                        // Moves one tab right. Example: with three tabs and index 2 selected, 2 +
                        // 1 >= 3 stops the command, and -1 stops it too.
                        int nexti = mw.maintab.Items.IndexOf(mw.maintab.SelectedItem);
                        if (nexti < 0 || nexti + 1 >= mw.maintab.Items.Count())
                        {
                            break;
                        }
                        mw.MainTab.Item_Show(mw.maintab.Items[nexti + 1]);
                    }
                    #endregion
                    break;
                //ladder edit

                case Enum_MUICommand.Lad_InsertNetBefore:
                case Enum_MUICommand.Lad_InsertNetAfter:
                case Enum_MUICommand.Lad_RemoveNet:
                case Enum_MUICommand.Lad_CopyNet:
                case Enum_MUICommand.Lad_PasteNet:
                case Enum_MUICommand.Lad_InsertRow:
                case Enum_MUICommand.Lad_RemoveRow:
                case Enum_MUICommand.Lad_InsertColumn:
                case Enum_MUICommand.Lad_RemoveColumn:
                case Enum_MUICommand.Lad_HLine:
                case Enum_MUICommand.Lad_VLine:
                case Enum_MUICommand.Lad_RemoveHLine:
                case Enum_MUICommand.Lad_RemoveVLine:
                case Enum_MUICommand.Lad_MoveNetUp:
                case Enum_MUICommand.Lad_MoveNetDown:
                case Enum_MUICommand.Lad_MergeNet:
                case Enum_MUICommand.Lad_SplitNet:
                case Enum_MUICommand.Lad_ShieldNet:
                case Enum_MUICommand.Lad_GotoNetBegin:
                case Enum_MUICommand.Lad_GotoNetEnd:
                    {
                        // Forwards the command to the ILad of the active view through its
                        // IMCommander interface. With no active view or ladder, the command does
                        // nothing.
                        ILadView lvgetter = App.LV.ActivedItem;
                        if (lvgetter == null)
                        {
                            break;
                        }
                        ILad lgetter = lvgetter.Lad;
                        if (lgetter == null)
                        {
                            break;
                        }
                        ((IMCommander)lgetter).Execute(cmd);
                    }
                    break;
                case Enum_MUICommand.ProjAddLadNet:
                    {
                        // Appends a new network at position proggetter.Count, after the last one,
                        // in the ILad held by the selected tree item.
                        IProjTreeItem proguser = App.MW.GetProjTreeSelectedItem();
                        if (proguser == null || proguser.Data as ILad == null)
                        {
                            break;
                        }
                        ILad proggetter = proguser.Data as ILad;
                        if (proggetter == null)
                        {
                            break;
                        }
                        proggetter.CmdAddN(proggetter.Count);
                    }
                    break;
                case Enum_MUICommand.Modbus_Add:
                case Enum_MUICommand.Modbus_Insert:
                case Enum_MUICommand.Modbus_Remove:
                case Enum_MUICommand.Modbus_MoveUp:
                case Enum_MUICommand.Modbus_MoveDown:
                case Enum_MUICommand.Modbus_Copy:
                case Enum_MUICommand.Modbus_Paste:
                    {
                        // The modbus view and the SDO modbus view are asked separately, so one
                        // command can act on both when each accepts it.
                        if (App.MV?.ActivedItem?.IvCanExecute(cmd) == true)
                        {
                            App.MV?.ActivedItem?.IvExecute(cmd);
                        }
                        if (App.SDO_MV?.ActivedItem?.IvCanExecute(cmd) == true)
                        {
                            App.SDO_MV?.ActivedItem?.IvExecute(cmd);
                        }
                        break;
                    }
                //value lists

                case Enum_MUICommand.ModElemCreate:
                    #region
                    {
                        mc.Pro.VES.Create();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModElemRemove:
                    #region
                    {
                        // CanExecute has already required a Custom tab item. The question names
                        // the table by OldList.Name, and only an OK answer removes that list from
                        // mc.Pro.VES.
                        IValElemTabItem ttgetter = mw.GetValElemTabItem();
                        if (mw.ShowYesNo(string.Format(Draverio.Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Draverio.Common.Properties.Resources.Table, ttgetter.OldList.Name)) != Enum_MessageBoxResult.OK)
                        {
                            return;
                        }
                        mc.Pro.VES.Remove(ttgetter.OldList);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModElemClear:
                    {
                        // Clearing is passed to the main window's own Execute.
                        mw.Execute(cmd);
                    }
                    break;
                case Enum_MUICommand.ModElemMultiAdd:
                    #region
                    {
                        // Multi-add uses ValBaseType.ListVar as the base list and ValDataType.List
                        // as the source of data types.
                        mc.valmultiadddialog.BaseList = ValBaseType.ListVar;
                        mc.valmultiadddialog.DataTypeSource = ValDataType.List;
                        mw.DialogEnter(mc.valmultiadddialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModElemRemoveSelective:
                    #region
                    {
                        IValElemTabItem ttgetter = mw.GetValElemTabItem();
                        IEnumerable<IValElemItem> selecteds = mw.GetSelectedValElemItems();
                        // The current tab item removes the selected elements itself.
                        ttgetter.Remove(selecteds);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModElemWizardCreate:
                    {
                        mc.WS.Start(Enum_IWizardSystem.Element);
                    }
                    break;
                case Enum_MUICommand.ModElemFind:
                    {
                        mc.searchdialog.E = Enum_SearchDialog.ElemFind;
                        mw.DialogEnter(mc.searchdialog);
                    }
                    break;
                case Enum_MUICommand.ModElemShowUsed:
                    {
                        mw.valelem.SwitchShowUsedElementOnly();
                    }
                    break;
                case Enum_MUICommand.ModElemShowCommented:
                    {
                        mw.valelem.SwitchShowCommentElementOnly();
                    }
                    break;
                case Enum_MUICommand.ModInitCreate:
                    #region
                    {
                        mc.Pro.VIS.Create();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModInitRemove:
                    #region
                    {
                        IValInitTabItem cptcgetter = mw.GetValInitTabItem();
                        if (mw.ShowYesNo(string.Format(Draverio.Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Draverio.Common.Properties.Resources.Table, cptcgetter.OldList.Name)) != Enum_MessageBoxResult.OK)
                        {
                            return;
                        }
                        mc.Pro.VIS.Remove(cptcgetter.OldList);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModInitClear:
                    {
                        mw.Execute(cmd);
                    }
                    break;
                case Enum_MUICommand.ModInitRemoveSelective:
                    #region
                    {
                        IValInitTabItem cptcgetter = mw.GetValInitTabItem();
                        IEnumerable<IValInitItem> selecteds = mw.GetSelectedValInitItems();
                        cptcgetter.Remove(selecteds);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModInitWizardCreate:
                    {
                        mc.WS.Start(Enum_IWizardSystem.PLCList);
                    }
                    break;
                case Enum_MUICommand.ModInitWizardMulti:
                    {
                        // The multi-load dialog edits mc.Pro.VIS directly.
                        mc.viplcloaddialog.Core = mc.Pro.VIS;
                        mw.DialogEnter(mc.viplcloaddialog);
                    }
                    break;
                case Enum_MUICommand.ModInitFind:
                    {
                        mc.searchdialog.E = Enum_SearchDialog.PlcFind;
                        mw.DialogEnter(mc.searchdialog);
                    }
                    break;
                case Enum_MUICommand.ModMoniCreate:
                    #region
                    {
                        mc.Pro.VMS.Create();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModMoniRemove:
                    #region
                    {
                        IValMoniTabItem cptcgetter = mw.GetValMoniTabItem();
                        // With no monitor tab item, the command returns before asking anything.
                        if (cptcgetter == null || mw.ShowYesNo(string.Format(Draverio.Common.Properties.Resources.Format_QuestDelete_0Prop_1Name, Draverio.Common.Properties.Resources.Table, cptcgetter.OldList.Name)) != Enum_MessageBoxResult.OK)
                        {
                            return;
                        }
                        mc.Pro.VMS.Remove(cptcgetter.OldList);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModMoniClearAllTable:
                    #region
                    {
                        // After confirmation, the first monitor list is emptied and every other
                        // list is removed. The lists are copied to an array first, so removing
                        // lists from sysmgetter doesn't change the sequence being walked.
                        if (mw.ShowYesNo(Draverio.Common.Properties.Resources.Message_QuestDeleteAllTables) != Enum_MessageBoxResult.OK)
                        {
                            return;
                        }
                        IValMoniSystem sysmgetter = mc.Pro.VMS;
                        IValMoniList[] moniliststoo = new QListFace<IValMoniList>(sysmgetter).ToArray();
                        foreach (IValMoniList lgetter in moniliststoo.ToArray())
                        {
                            // With no lists at all, the loop body never runs and moniliststoo[0]
                            // is never read.
                            if (lgetter == moniliststoo[0])
                            {
                                lgetter.Clear();
                            }
                            else
                            {
                                sysmgetter.Remove(lgetter);
                            }
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModMoniClear:
                    #region
                    {
                        // Clears the current monitor table's OldList after confirmation. A missing
                        // tab item or a null list ends the command without a message.
                        IValMoniTabItem mpgetter = mw.GetValMoniTabItem();
                        if (mpgetter == null)
                        {
                            return;
                        }
                        if (mw.ShowYesNo(Draverio.Common.Properties.Resources.Message_QuestClearTable) != Enum_MessageBoxResult.OK)
                        {
                            return;
                        }
                        IValMoniList glist = mpgetter.OldList;
                        if (glist == null)
                        {
                            return;
                        }
                        glist.Clear();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModMoniRefresh:
                    {
                        mw.Execute(cmd);
                    }
                    break;
                case Enum_MUICommand.ModMoniRemoveSelective:
                    #region
                    {
                        IValMoniTabItem mpgetter = mw.GetValMoniTabItem();
                        IEnumerable<IValMoniItem> selecteds = mw.GetSelectedValMoniItems();
                        mpgetter.Remove(selecteds);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.ModMoniWizardCreate:
                    {
                        mc.WS.Start(Enum_IWizardSystem.MonitList);
                    }
                    break;
                case Enum_MUICommand.ModMoniWizardCreateSingle:
                    {
                        // The wizard gets a "Mode" entry holding the first mode whose E equals
                        // Enum_ValMoniMode.Configuration, or null when no mode matches.
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        dict.Add("Mode", ValMoniMode.List.FirstOrDefault(_mode => _mode.E == Enum_ValMoniMode.Configuration));
                        mc.WS.Start(Enum_IWizardSystem.MonitList, dict);
                    }
                    break;
                case Enum_MUICommand.ModMoniWizardCreateMulti:
                    {
                        // Works like the single-table wizard, but with the Monitor mode and an
                        // "IsMulti" entry set to true.
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        dict.Add("Mode", ValMoniMode.List.FirstOrDefault(_mode => _mode.E == Enum_ValMoniMode.Monitor));
                        dict.Add("IsMulti", true);
                        mc.WS.Start(Enum_IWizardSystem.MonitList, dict);
                    }
                    break;
                case Enum_MUICommand.ModMoniFind:
                    {
                        mc.searchdialog.E = Enum_SearchDialog.MoniFind;
                        mw.DialogEnter(mc.searchdialog);
                    }
                    break;
                case Enum_MUICommand.ModMoniWriteBits:
                    {
                        // Writes each selected monitor item in turn. The table variant below
                        // writes every item of the current list, taken from a QListFace array.
                        foreach (IValMoniItem item in mw.GetSelectedValMoniItems())
                        {
                            item.Write();
                        }
                    }
                    break;
                case Enum_MUICommand.ModMoniWriteTable:
                    {
                        IValMoniTabItem mpgetter = mw.GetValMoniTabItem();
                        if (mpgetter?.OldList == null)
                        {
                            return;
                        }
                        foreach (IValMoniItem item in new QListFace<IValMoniItem>(mpgetter.OldList).ToArray())
                        {
                            item.Write();
                        }
                    }
                    break;
                case Enum_MUICommand.ModMoniSetBits:
                    {
                        // Only selected items whose base type is Bit or Coil are written; all
                        // others are skipped. Set writes true, reset writes false, and unlock
                        // releases the same kind of items.
                        foreach (IValMoniItem item in mw.GetSelectedValMoniItems())
                        {
                            IValStore vs = item.Store;
                            if (vs?.Bas != null)
                            {
                                if (vs.Bas.E == Enum_IValBaseType.Bit || vs.Bas.E == Enum_IValBaseType.Coil)
                                {
                                    mc.ComRunner.Write(vs, true);
                                }
                            }
                        }
                    }
                    break;
                case Enum_MUICommand.ModMoniResetBits:
                    {
                        foreach (IValMoniItem item in mw.GetSelectedValMoniItems())
                        {
                            IValStore vs = item.Store;
                            if (vs?.Bas != null)
                            {
                                if (vs.Bas.E == Enum_IValBaseType.Bit || vs.Bas.E == Enum_IValBaseType.Coil)
                                {
                                    mc.ComRunner.Write(vs, false);
                                }
                            }
                        }
                    }
                    break;
                case Enum_MUICommand.ModMoniUnlockBits:
                    {
                        foreach (IValMoniItem item in mw.GetSelectedValMoniItems())
                        {
                            IValStore vs = item.Store;
                            if (vs?.Bas != null)
                            {
                                if (vs.Bas.E == Enum_IValBaseType.Bit || vs.Bas.E == Enum_IValBaseType.Coil)
                                {
                                    mc.ComRunner.Unlock(vs);
                                }
                            }
                        }
                    }
                    break;
                case Enum_MUICommand.ModMoniUnlockAll:
                    {
                        // UnlockAll ignores the selection.
                        mc.ComRunner.UnlockAll();
                    }
                    break;
                case Enum_MUICommand.LadArgEdit:
                case Enum_MUICommand.LadArgRemove:
                    {
                        mw.Execute(cmd);
                    }
                    break;
                //tool docks and tabs

                case Enum_MUICommand.Tool_DockFloat:
                case Enum_MUICommand.Tool_DockAttach:
                case Enum_MUICommand.Tool_DockHide:
                case Enum_MUICommand.Tool_DockClose:
                    {
                        // Dock commands are passed to the root dock panel when one exists.
                        MDockPanel panel = MDockPanel.RootPanel;
                        if (panel == null)
                        {
                            break;
                        }
                        panel.Execute(cmd);
                    }
                    break;
                case Enum_MUICommand.Tab_Float:
                    {
                        // Floating a tab removes it from the tab strip, marks it floating and
                        // shows it again. Docking closes the floating state and then shows the
                        // item through Item_Show.
                        object floating = App.MW.MainTab.ExecutedItem;
                        if (floating == null)
                        {
                            break;
                        }
                        App.MW.MainTab.Item_Remove(floating);
                        App.MW.MainTab.Floating_Set(floating);
                        App.MW.MainTab.Item_Show(floating);
                    }
                    break;
                case Enum_MUICommand.Tab_Dock:
                    {
                        object floating = App.MW.MainTab.ExecutedItem;
                        if (floating == null)
                        {
                            break;
                        }
                        App.MW.MainTab.Floating_Close(floating);
                        App.MW.MainTab.Item_Show(floating);
                    }
                    break;
                //simulate

                case Enum_MUICommand.SimuStart:
                    #region
                    {
                        // Open spots on each ladder view are closed first. If the simulator thread
                        // isn't alive, the project is compiled with end action Simulate. If it is
                        // alive and Paused, it is resumed, and a running simulation is left alone.
                        App.LV?.ForEach(new Action<ILadView>(_lv => _lv.CloseSpot()));
                        if (!mc.Sim.IsAlive)
                        {
                            if (mc.Pro == null || mc.Pro.Progress != null)
                            {
                                break;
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
                            mc.Pro.Compile();
                        }
                        else if (mc.Sim.Status == Enum_SimulateStatus.Paused)
                        {
                            mc.Sim.Resume();
                        }
                    }
                    #endregion
                    break;
                case Enum_MUICommand.SimuStep:
                    #region
                    {
                        // Stepping acts only while the simulation is Running; any other status
                        // ends the command quietly.
                        if (mc.Sim.Status != Enum_SimulateStatus.Running)
                        {
                            break;
                        }
                        mc.Sim.StepEnter();
                    }
                    #endregion
                    break;
                case Enum_MUICommand.SimuStop:
                    // Stopping also closes the spots. With no live simulator nothing else happens;
                    // otherwise the end action is reset to None before SimulateFinalize.
                    App.LV?.ForEach(new Action<ILadView>(_lv => _lv.CloseSpot()));
                    if (!mc.Sim.IsAlive)
                    {
                        break;
                    }
                    mc.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None;
                    mc.Pro.SimulateFinalize();
                    break;
                case Enum_MUICommand.SimuStepEnter:
                    mc.Sim.StepEnter();
                    break;
                case Enum_MUICommand.SimuStepOver:
                    mc.Sim.StepFace();
                    break;
                case Enum_MUICommand.SimuJumpOut:
                    mc.Sim.JumpOut();
                    break;
                case Enum_MUICommand.SimuGotoPause:
                    mc.GotoSimulatePause();
                    break;
                //help

                case Enum_MUICommand.Help_Instruction:
                    #region
                    {
                        // The page shown comes from the Type.HelpUrl of the ladder unit selected
                        // in the active view.
                        ILad lader = App.LV?.ActivedItem?.Lad;
                        ILadUnit lunitgetter = lader?.Select?.Selected;
                        if (App.MC.GXW3Pro != null)
                        {
                            // This mode takes the selected unit from its own ladder record.
                            // With no matching record, no unit is selected.
                            lunitgetter = App.MC.GXW3Pro.Lads.FirstOrDefault(_gxwlad => _gxwlad.Lad == lader)?.SelectedUnit;
                        }
                        string instructionurl = lunitgetter?.Type?.HelpUrl;
                        // Reuses the first help tab, or else the help home page. Dock 13 and the
                        // page are shown and the page goes home before entering the instruction
                        // page. With no help URL, the page stays on home.
                        IHelpPage htgetter = App.MW.MainTab.Help_First();
                        if (htgetter == null)
                        {
                            htgetter = App.MW.GetHelpHomePage();
                        }
                        App.MW.DockShow(13);
                        App.MW.MainTab.Item_Show(htgetter);
                        App.MW.MainTab.Help_Home();
                        if (string.IsNullOrEmpty(instructionurl))
                        {
                            return;
                        }
                        // Language 1 reads instruction pages from Documents, and every other
                        // language from Documents_Eng. Example: HelpUrl "AND.html" with Lang 0
                        // gives App.Path + "\Documents_Eng\Inst\AND.html".
                        if (App.LS.Lang == 1)
                        {
                            instructionurl = $"{App.Path}\\Documents\\Inst\\{instructionurl}";
                        }
                        else
                        {
                            instructionurl = $"{App.Path}\\Documents_Eng\\Inst\\{instructionurl}";
                        }
                        App.MW.MainTab.Help_Enter(instructionurl);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Help_GoWebsite:
                    #region
                    {
                        // Starts a hidden command shell and writes two lines to its standard
                        // input: a start command for the website, then exit. The Process object is
                        // not kept after this case.
                        Process proces = null;
                        proces = new Process();
                        proces.StartInfo.FileName = $"cmd.exe";
                        proces.StartInfo.UseShellExecute = false;
                        proces.StartInfo.RedirectStandardInput = true;
                        proces.StartInfo.CreateNoWindow = true;
                        proces.Start();
                        proces.StandardInput.WriteLine($"start www.plc-vendor.example/index.html");
                        proces.StandardInput.WriteLine($"exit");
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Window_Help_Previous:
                    App.MW.MainTab.Help_Back();
                    break;
                case Enum_MUICommand.Window_Help_Next:
                    App.MW.MainTab.Help_Next();
                    break;
                case Enum_MUICommand.Window_Help_Home:
                    App.MW.MainTab.Help_Home();
                    break;
                case Enum_MUICommand.Help_PrintDocument:
                    #region
                    {
                        // The help tree is cloned only on first use and kept. The layout and
                        // catalog params are refreshed from mc.HDParams on every opening.
                        if (mc.hdprintdialog.Tree == null)
                        {
                            mc.hdprintdialog.Tree = mw.helptree.Tree.Clone();
                        }
                        mc.hdprintdialog.LayoutParams = mc.HDParams.Layout;
                        mc.hdprintdialog.CatalogParams = mc.HDParams.Catalog;
                        mw.DialogEnter(mc.hdprintdialog);
                    }
                    #endregion
                    break;
                case Enum_MUICommand.Help_About:
                    mw.DialogEnter(mc.aboutdialog);
                    break;
                case Enum_MUICommand.ToggleZoomMenu:
                    mw.widget.ShowToplineContextMenu();
                    break;
                case Enum_MUICommand.Config_ToplineSetting:
                    #region
                    {
                        // The left list holds each used command that isn't a group, wrapped in a
                        // ToplineCommand. The right list holds the commands now on the topline,
                        // resolved through MCommand.Get.
                        mc.topsetdialog.LeftList = new ObservableCollection<ToplineCommand>(mc.GetCommands().
                                                                                            Where(_cmd => _cmd.IsUsed && !_cmd.IsGroup).
                                                                                            Select(_cmd => new ToplineCommand(_cmd)));
                        mc.topsetdialog.RightList = new ObservableCollection<ToplineCommand>(mw.widget.GetToplineCommands().
                                                                                            Select(_cmd => new ToplineCommand(MCommand.Get(_cmd))));
                        mw.DialogEnter(mc.topsetdialog);
                    }
                    #endregion
                    break;
                //compare

                case Enum_MUICommand.Window_Ladder_Comparer:
                    mw.DockShow(14);
                    break;
                case Enum_MUICommand.Compare_OpenFile:
                    // The current project is kept in CmpPro, and IsComparePrepare is set before
                    // QuestSave runs. In the callback the current project is marked unmodified. A
                    // confirmed dialog saves the tree folders through Cmp_SaveFolders and opens
                    // the chosen file; a cancel clears both settings.
                    mc.CmpPro = mc.Pro;
                    mc.IsComparePrepare = true;
                    App.MC.QuestSave(() =>
                    {
                        bool ok = false;
                        var filename = mc.ShowOpenProjectDialog(out ok);
                        if (mc.Pro != null)
                        {
                            mc.Pro.IsModified = false;
                        }
                        if (ok)
                        {
                            mw.projtree.Cmp_SaveFolders();
                            mc.OpenProject(filename);
                        }
                        else
                        {
                            mc.CmpPro = null;
                            mc.IsComparePrepare = false;
                        }
                    });
                    break;
                case Enum_MUICommand.Compare_Upload:
                    // Upload comparison keeps the current project in CmpPro and sets
                    // IsCompareUpload. The upload dialog command then copies that flag into
                    // IsComparing.
                    mc.CmpPro = mc.Pro;
                    mc.IsCompareUpload = true;
                    Execute(mc.GetCommand(Enum_MUICommand.Communication_UploadDialog));
                    break;
                case Enum_MUICommand.Compare_Close:
                    // Clears what is being looked at in all three series and leaves mw.Comparer
                    // and CmpPro in place.
                    mw.compare.ProgramLooking = null;
                    mw.compare.FuncBlockLooking = null;
                    mw.compare.ModbusLooking = null;
                    break;
                case Enum_MUICommand.Compare_Forward:
                    // The selected difference becomes the one looked at only when its series is
                    // the series currently selected.
                    if (mw.compare.SelectedSeries?.E == Enum_CompareSeries.Program && mw.compare.SelectedProgramDifference != null)
                    {
                        mw.compare.ProgramLooking = mw.compare.SelectedProgramDifference;
                    }
                    if (mw.compare.SelectedSeries?.E == Enum_CompareSeries.FuncBlock && mw.compare.SelectedFuncBlockDifference != null)
                    {
                        mw.compare.FuncBlockLooking = mw.compare.SelectedFuncBlockDifference;
                    }
                    break;
                case Enum_MUICommand.Compare_Previous:
                    {
                        // Each series steps back when an earlier entry exists. Index 0 stays put,
                        // and an item missing from the list gives IndexOf -1, so -2 stays put too.
                        if (mw.compare.ProgramLooking != null)
                        {
                            var indexname = mw.compare.ProgramDifferenceList.IndexOf(mw.compare.ProgramLooking);
                            if (indexname - 1 >= 0)
                            {
                                mw.compare.ProgramLooking = mw.compare.ProgramDifferenceList[indexname - 1];
                            }
                        }
                        if (mw.compare.FuncBlockLooking != null)
                        {
                            var fblocki = mw.compare.FuncBlockDifferenceList.IndexOf(mw.compare.FuncBlockLooking);
                            if (fblocki - 1 >= 0)
                            {
                                mw.compare.FuncBlockLooking = mw.compare.FuncBlockDifferenceList[fblocki - 1];
                            }
                        }
                    }
                    break;
                case Enum_MUICommand.Compare_Next:
                    {
                        // Each series steps forward when a later entry exists. An item missing
                        // from the list gives IndexOf -1, and because 0 < Count the first entry is
                        // then chosen.
                        if (mw.compare.ProgramLooking != null)
                        {
                            var indexname = mw.compare.ProgramDifferenceList.IndexOf(mw.compare.ProgramLooking);
                            if (indexname + 1 < mw.compare.ProgramDifferenceList.Count)
                            {
                                mw.compare.ProgramLooking = mw.compare.ProgramDifferenceList[indexname + 1];
                            }
                        }
                        if (mw.compare.FuncBlockLooking != null)
                        {
                            var fblocki = mw.compare.FuncBlockDifferenceList.IndexOf(mw.compare.FuncBlockLooking);
                            if (fblocki + 1 < mw.compare.FuncBlockDifferenceList.Count)
                            {
                                mw.compare.FuncBlockLooking = mw.compare.FuncBlockDifferenceList[fblocki + 1];
                            }
                        }
                    }
                    break;
                case Enum_MUICommand.Compare_Dispose:
                    // Clears both comparer references, disposes CmpPro when present, and drops it.
                    mw.Comparer = null;
                    mc.ProComparer = null;
                    mc.CmpPro?.Dispose();
                    mc.CmpPro = null;
                    break;
                //codesys libraries

                case Enum_MUICommand.CSLibraryLoad:
                    mw.DialogEnter(mc.cslibdialog0);
                    break;
                case Enum_MUICommand.CSLibraryInfo:
                    mw.DialogEnter(mc.cslibdialog2);
                    break;
                //structured text

                case Enum_MUICommand.STBCodeBack:
                    // Both the ladder views and the STB views are first told to code back. Then
                    // the first ladder view whose StbMouseHitError returns an error with at least
                    // one fixing scheme opens the fixing dialog, which is created once and kept.
                    App.LV.ForEach(new Action<ILadView>(_lv => _lv.StbCodeBack()));
                    App.STBV.ForEach(new Action<ISTBIndepView>(_stbv => _stbv.CodeBack()));
                    foreach (ILadView lvgetter in (App.LV))
                    {
                        ISTB stbgetter = null;
                        IStError stegetter = lvgetter.StbMouseHitError(out stbgetter);
                        if (stbgetter == null || stegetter == null)
                        {
                            continue;
                        }
                        List<IStFixingScheme> schemes = stbgetter.GetFixingSchemes(stegetter).ToList();
                        if (schemes.Count == 0)
                        {
                            continue;
                        }
                        if (mc.stfixdialog == null)
                        {
                            mc.stfixdialog = new StErrorFixingDialog();
                        }
                        mc.stfixdialog.Schemes = schemes;
                        mw.DialogEnter(mc.stfixdialog);
                        // This break leaves the foreach, so at most one fixing dialog opens; the
                        // break after the loop leaves the switch.
                        break;
                    }
                    break;
                case Enum_MUICommand.STBFindInput:
                    {
                        // Repeats the upward visual-tree search from CanExecute. The editor's ISTB
                        // core is shown as a main tab item, and the editor is flagged
                        // IsShowedInTab.
                        DependencyObject currCurrent = Keyboard.FocusedElement as DependencyObject;
                        StEditor stEditor = null;
                        while (currCurrent != null)
                        {
                            if (currCurrent is StEditor)
                            {
                                stEditor = currCurrent as StEditor;
                                break;
                            }
                            if (currCurrent is ContextMenu)
                            {
                                ContextMenu ctnmenu = (ContextMenu)currCurrent;
                                if (ctnmenu.PlacementTarget is StEditor)
                                {
                                    stEditor = ctnmenu.PlacementTarget as StEditor;
                                    break;
                                }
                            }
                            currCurrent = VisualTreeHelper.GetParent(currCurrent);
                        }
                        if (stEditor?.Core is ISTB)
                        {
                            ISTB st = stEditor.Core as ISTB;
                            mw.MainTab.Item_Show(st);
                            stEditor.IsShowedInTab = true;
                        }
                    }
                    break;
                //test

                case Enum_MUICommand.Test_InitAux:
                    // Test commands open a new window each time. The disassembly window also gets
                    // the open project's device name, or null without a project.
                    mw.DialogEnter(new InitAuxWindow());
                    break;
                case Enum_MUICommand.Test_ElfCycleFills:
                    mw.DialogEnter(new ElfCycleFillsWindow());
                    break;
                case Enum_MUICommand.Test_ImageRedraw:
                    mw.DialogEnter(new Draverio.MarkDown.ImageRedraws.MMDRedrawViewer());
                    break;
                case Enum_MUICommand.Test_DisasmBinary:
                    DisasmBinaryWindow disammockwin = new DisasmBinaryWindow();
                    disammockwin.DeviceName = App.MC.Pro?.Device?.Name;
                    mw.DialogEnter(disammockwin);
                    break;
                case Enum_MUICommand.Test_TrainingSetGen:
                    mw.DialogEnter(new TrainingSetGenDialog());
                    break;
                case Enum_MUICommand.GotoDialog:
                    mw.DialogEnter(mc.gotodialog);
                    break;
                //screens

                case Enum_MUICommand.UDVProjCreate:
                    {
                        // Asks whether to import an existing UDV file. Cancel ends the command, OK
                        // opens a file picker, and any other answer continues with no file. A
                        // cancelled file picker also continues, with udvfilename still null.
                        string udvfilename = null;
                        bool independent = false;
                        bool canceled = false;
                        Enum_MessageBoxResult importresult = mw.ShowMsgBox(Draverio.Common.Properties.Resources.Quest_ImportExistedUDV, Enum_MessageBoxButton.YesNoCancel);
                        if (importresult == Enum_MessageBoxResult.Cancel)
                        {
                            canceled = true;
                        }
                        else if (importresult == Enum_MessageBoxResult.OK)
                        {
                            OpenFileDialog udvopener = new OpenFileDialog();
                            udvopener.Filter = string.Format("{0}|*.{1}", Draverio.Common.Properties.Resources.OpenDialog_UDVProject, "udv");
                            if (udvopener.ShowDialog() == true)
                            {
                                udvfilename = udvopener.FileName;
                            }
                        }
                        if (canceled)
                        {
                            break;
                        }
                        // With no project open, the UDV project is always independent. With one
                        // open, answering No to Quest_IndependentUDV sets independent, and any
                        // other answer leaves it false.
                        if (mc.Pro == null)
                        {
                            independent = true;
                        }
                        else if (mw.ShowMsgBox(Draverio.Common.Properties.Resources.Quest_IndependentUDV, Enum_MessageBoxButton.YesNo) == Enum_MessageBoxResult.No)
                        {
                            independent = true;
                        }
                        mc.UDVProjectCreate(udvfilename, independent);
                    }
                    break;
                case Enum_MUICommand.UDVProjRemove:
                    {
                        if (mc.UDV == null)
                        {
                            break;
                        }
                        // An independent UDV project is removed by closing the project; a
                        // dependent one is removed by UDVProjectRemove.
                        if (mc.UDV.Independent)
                        {
                            mc.CloseProject();
                            break;
                        }
                        mc.UDVProjectRemove();
                    }
                    break;
                case Enum_MUICommand.UDVScreenNew:
                    {
                        if (mc.UDV == null)
                        {
                            break;
                        }
                        // Screens and windows share udvscreendialog. Each gets a new core of the
                        // matching kind, new mode, AllocUniqueId(0), an empty NewName and then
                        // AllocUniqueName.
                        mc.udvscreendialog.Core = new UDVScreen(mc.UDV as UDVProject);
                        mc.udvscreendialog.IsNew = true;
                        mc.udvscreendialog.AllocUniqueId(0);
                        mc.udvscreendialog.NewName = string.Empty;
                        mc.udvscreendialog.AllocUniqueName();
                        mw.DialogEnter(mc.udvscreendialog);
                    }
                    break;
                case Enum_MUICommand.UDVWindowNew:
                    {
                        if (mc.UDV == null)
                        {
                            break;
                        }
                        mc.udvscreendialog.Core = new UDVWindow(mc.UDV as UDVProject);
                        mc.udvscreendialog.IsNew = true;
                        mc.udvscreendialog.AllocUniqueId(0);
                        mc.udvscreendialog.NewName = string.Empty;
                        mc.udvscreendialog.AllocUniqueName();
                        mw.DialogEnter(mc.udvscreendialog);
                    }
                    break;
                case Enum_MUICommand.UDVHistoryNew:
                    {
                        if (mc.UDV == null)
                        {
                            break;
                        }
                        // The history and alert dialogs get a null OldCore and a fresh core. The
                        // alert dialogs below are created on first use and kept.
                        mc.udvhistorydialog.OldCore = null;
                        mc.udvhistorydialog.Core = new UDVHistory();
                        mw.DialogEnter(mc.udvhistorydialog);
                    }
                    break;
                case Enum_MUICommand.UDVBitAlertNew:
                    {
                        if (mc.UDV == null)
                        {
                            break;
                        }
                        if (mc.udvbitalertdialog == null)
                        {
                            mc.udvbitalertdialog = new UDVBitAlertDialog();
                        }
                        mc.udvbitalertdialog.OldCore = null;
                        mc.udvbitalertdialog.Core = new UDVBitAlert();
                        mc.udvbitalertdialog.IsNew = true;
                        mw.DialogEnter(mc.udvbitalertdialog);
                    }
                    break;
                case Enum_MUICommand.UDVCmpAlertNew:
                    {
                        if (mc.UDV == null)
                        {
                            break;
                        }
                        if (mc.udvcmpalertdialog == null)
                        {
                            mc.udvcmpalertdialog = new UDVCmpAlertDialog();
                        }
                        mc.udvcmpalertdialog.OldCore = null;
                        mc.udvcmpalertdialog.Core = new UDVCmpAlert();
                        mc.udvcmpalertdialog.IsNew = true;
                        mw.DialogEnter(mc.udvcmpalertdialog);
                    }
                    break;
                case Enum_MUICommand.UDVDisAlertNew:
                    {
                        if (mc.UDV == null)
                        {
                            break;
                        }
                        if (mc.udvdisalertdialog == null)
                        {
                            mc.udvdisalertdialog = new UDVDisAlertDialog();
                        }
                        mc.udvdisalertdialog.OldCore = null;
                        mc.udvdisalertdialog.Core = new UDVDisAlert();
                        mc.udvdisalertdialog.IsNew = true;
                        mw.DialogEnter(mc.udvdisalertdialog);
                    }
                    break;
                case Enum_MUICommand.UDVPluginImport:
                    {
                        OpenFileDialog pluginopener = new OpenFileDialog();
                        pluginopener.Filter = string.Format("{0}|*.{1}|{2}|*.{3}", Draverio.Common.Properties.Resources.OpenDialog_UDVFile, "udv", Draverio.Common.Properties.Resources.OpenDialog_SR3File, "sr3");
                        if (pluginopener.ShowDialog() != true)
                        {
                            break;
                        }
                        mc.UDVImportAsPlugin(pluginopener.FileName);
                    }
                    break;
                case Enum_MUICommand.UDVPluginExecute:
                    {
                        if (!(cmd is UDVPluginCommand))
                        {
                            break;
                        }
                        mc.UDVExecutePlugin(((UDVPluginCommand)cmd).Plugin);
                    }
                    break;
                case Enum_MUICommand.UDVProjShowDebug:
                    {
                        if (mc.UDV == null || mc.UDV.Status == Enum_UDVProjectStatus.Debug)
                        {
                            break;
                        }
                        // Before debugging starts, the visible UDV screen tabs are saved in
                        // lasteditscreens. The status then becomes Debug, those tabs are closed
                        // and the execution view is shown.
                        lasteditscreens = ((IEnumerable<object>)App.MW.MainTab.VisibleItems).Where(_item => _item is IUDVScreen).Cast<IUDVScreen>().ToList();
                        mc.UDV.Status = Enum_UDVProjectStatus.Debug;
                        App.MW.MainTab.Item_Remove(new Func<object, bool>(_item => _item is IUDVScreen));
                        App.MW.MainTab.Item_Show(mc.UDV.Execution);
                        // Only a FullScreen ShowStatus also sets FullExecutedUDV and maximises the
                        // window; other statuses stop here.
                        if (mc.UDV.ShowStatus != Enum_UDVShowStatus.FullScreen)
                        {
                            break;
                        }
                        mw.FullExecutedUDV = mc.UDV;
                        mw.IsFullScreenMaximize = true;
                    }
                    break;
                case Enum_MUICommand.UDVProjExitDebug:
                    {
                        if (mc.UDV == null || mc.UDV.Status != Enum_UDVProjectStatus.Debug)
                        {
                            break;
                        }
                        // Simulating takes precedence over monitoring, so at most one of the two
                        // flags is true. Example: Monitor status with a simulator that isn't
                        // Stopped gives simulating true and monitoring false. If either flag is
                        // set, the stop dialog asks first; otherwise debugging ends at once.
                        bool simulating = mc.Pro != null && mc.Sim.Status != Enum_SimulateStatus.Stopped;
                        bool monitoring = mc.Pro != null && mc.Pro.ProjectStatus == Enum_ProjectStatus.Monitor && !simulating;
                        if (simulating | monitoring)
                        {
                            mc.udvstopdialog.IsSimulating = simulating;
                            mc.udvstopdialog.IsMonitoring = monitoring;
                            mc.udvstopdialog.IsStopSimulating = simulating;
                            mc.udvstopdialog.IsStopMonitoring = monitoring;
                            mw.DialogEnter(mc.udvstopdialog);
                            break;
                        }
                        UDVExitDebugForce();
                    }
                    break;
                case Enum_MUICommand.UDVProjShowDebugSimulate:
                    // The combined commands run two commands in order, each through Execute and so
                    // each through its own gate. If the second one is refused, only the debug view
                    // opens.
                    Execute(mc.GetCommand(Enum_MUICommand.UDVProjShowDebug));
                    Execute(mc.GetCommand(Enum_MUICommand.SimuStart));
                    break;
                case Enum_MUICommand.UDVProjShowDebugMonitor:
                    Execute(mc.GetCommand(Enum_MUICommand.UDVProjShowDebug));
                    Execute(mc.GetCommand(Enum_MUICommand.CompileMonitorOrStop));
                    break;
                case Enum_MUICommand.UDVProjSetting:
                    App.MC.UDVProjectSetting(App.MC.UDV);
                    break;
                //motion control

                case Enum_MUICommand.MC_AxisCreate:
                    {
                        // A new axis from LAC.Create is opened as a main tab item.
                        ILadderAxis axisgetter = App.MC.Pro.MC.LAC.Create();
                        App.MW.MainTab.Item_Show(axisgetter);
                    }
                    break;
                case Enum_MUICommand.MC_EtherCATAddDevice:
                    App.MC.ShowEtherCATAddDeviceDialog();
                    break;
                case Enum_MUICommand.MC_EtherCATToggle:
                    {
                        // Flips IsEnable on the EtherCat config when it exists, then calls
                        // InvalidateToggleCommands.
                        if (mc.Pro?.MC?.LBC?.EtherCat == null)
                        {
                            break;
                        }
                        IConfigBase ethercat = (IConfigBase)mc.Pro.MC.LBC.EtherCat;
                        ethercat.IsEnable = !ethercat.IsEnable;
                        mc.InvalidateToggleCommands();
                    }
                    break;
            }
        }
        /// <summary>
        /// Leaves UDV debug without asking. It ends full-screen execution if that was on, closes
        /// the execution tab, reopens the screens saved in lasteditscreens in their saved order,
        /// and sets the status to None. mc.UDV must be non-null. lasteditscreens is not cleared
        /// here, so it keeps the screens from the last entry into debug.
        /// </summary>
        public void UDVExitDebugForce()
        {
            MainCore mc = (MainCore)App.MC;
            MainWindow mw = (MainWindow)App.MW;
            if (mw.FullExecutedUDV != null)
            {
                mw.FullExecutedUDV = null;
                mw.IsFullScreenMaximize = false;
            }
            mw.MainTab.Item_Remove(mc.UDV.Execution);
            foreach (IUDVScreen item in lasteditscreens)
            {
                mw.MainTab.Item_Show(item);
            }
            mc.UDV.Status = Enum_UDVProjectStatus.None;
        }
        /// <summary>
        /// Puts the word for the current selection into the find box and selects it. An empty
        /// result leaves the find box as it was.
        /// </summary>
        public void GatherFindItem()
        {
            MainWindow mw = (MainWindow)App.MW;
            string itemname = GatherSelectedWordlizeItem();
            if (string.IsNullOrEmpty(itemname))
            {
                return;
            }
            mw.find.FindTextSet(itemname);
            mw.find.FindTextSelectAll();
        }
        /// <summary>
        /// Does the same as GatherFindItem, but for the replace box.
        /// </summary>
        public void GatherReplaceItem()
        {
            MainWindow mw = (MainWindow)App.MW;
            string itemname = GatherSelectedWordlizeItem();
            if (string.IsNullOrEmpty(itemname))
            {
                return;
            }
            mw.replace.FindTextSet(itemname);
            mw.replace.FindTextSelectAll();
        }
        /// <summary>
        /// Returns a word that describes the current selection, or the empty string. An active
        /// GXW3LV item with a Core takes precedence. Otherwise the active ladder view is asked
        /// first for input in progress, then for the selected ladder unit, STL unit or FBD unit, in
        /// that order.
        /// </summary>
        public string GatherSelectedWordlizeItem()
        {
            if (App.GXW3LV.ActivedItem?.Core != null)
            {
                return App.GXW3LV.ActivedItem.Core.GetSelectedText();
            }
            else if (App.LV.ActivedItem?.Lad != null)
            {
                ILad lgetter = App.LV.ActivedItem.Lad;
                string input = string.Empty;
                // When GetAndCloseInputing returns true, its out text is returned as it is, even
                // when it is empty.
                if (App.LV.ActivedItem.GetAndCloseInputing(out input))
                {
                    return input;
                }
                if (lgetter.Select.Selected != null)
                {
                    ILadUnit target = lgetter.Select.Selected;
                    // A unit with one operand returns that operand's ShowName. With zero or
                    // several operands the unit's type name is returned, except for horizontal
                    // lines, vertical lines and New units, which give the empty string. Example: a
                    // unit with two operands returns Type.Name, not either operand.
                    if (target.Count == 1)
                    {
                        return target[0].ShowName;
                    }
                    else
                    {
                        if (target.IsHLine)
                        {
                            return string.Empty;
                        }
                        if (target.IsVLine)
                        {
                            return string.Empty;
                        }
                        if (target.Type?.E == Enum_LadUnitType.New)
                        {
                            return string.Empty;
                        }
                        return target.Type.Name;
                    }
                }
                else if (lgetter.Select.SelectedStl != null)
                {
                    IStlUnit cur = lgetter.Select.SelectedStl;
                    // STL units follow the same one-operand rule, without the exclusions used for
                    // ladder units.
                    if (cur.Count == 1)
                    {
                        return cur[0].ShowName;
                    }
                    else
                    {
                        return cur.Type.Name;
                    }
                }
                else if (lgetter.Select.SelectedFbd != null)
                {
                    IFbdUnit cur = lgetter.Select.SelectedFbd;
                    // Connect lines, identifiers and New units give the empty string. Otherwise
                    // the first operand with a non-empty ShowName is returned, or the empty string
                    // if no operand has one.
                    if (cur.Type?.E == Enum_IFbdUnitType.ConnectLine)
                    {
                        return string.Empty;
                    }
                    if (cur.Type?.E == Enum_IFbdUnitType.Identifier)
                    {
                        return string.Empty;
                    }
                    if (cur.Type?.E == Enum_IFbdUnitType.New)
                    {
                        return string.Empty;
                    }
                    for (int i = 0; i < cur.Count; i++)
                    {
                        IFbdVal val = cur[i];
                        if (!string.IsNullOrEmpty(val.ShowName))
                        {
                            return val.ShowName;
                        }
                    }
                    return string.Empty;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Holds the screen tabs that were open when UDV debug started. UDVProjShowDebug writes it
        /// and UDVExitDebugForce reads it.
        /// </summary>
        List<IUDVScreen> lasteditscreens = new List<IUDVScreen>();
        /// <summary>
        /// A minimal IMCommand whose E is ProjectSave, so MainCommander.CanExecute applies the save
        /// rules and Execute's ProjectSave branch handles it. That branch recognises it by type,
        /// skips the file-name test, saves in SSR mode to FileName and stops before SetRecent. Its
        /// menu and icon members return fixed empty values.
        /// </summary>
        public class SaveAsSSRCommand : IMCommand
        {
            /// <summary>
            /// Keeps the target path that FileName returns to the ProjectSave branch.
            /// </summary>
            public SaveAsSSRCommand(string _filename)
            {
                filename = _filename;
            }
            private string filename;
            /// <summary>
            /// Always returns ProjectSave, which routes this command to the save branch instead of
            /// a case of its own.
            /// </summary>
            public Enum_MUICommand E
            {
                get => Enum_MUICommand.ProjectSave;
            }
            public System.Windows.Media.ImageSource Icon { get => null; set { } }
            public System.Windows.Media.ImageSource Icon_Dark { get => null; set { } }
            public string MenuKey { get => string.Empty; set { } }
            public Common.Langs.LangText LangText { get => null; set { } }
            public Common.Langs.LangText ToolTip { get => null; set { } }
            public Common.Langs.LangText FullName { get => null; set { } }
            public bool IsUsed { get => true; }
            public bool IsGroup { get => false; }
            public bool IsSystem { get => false; }
            public bool CanHotKey { get => false; }
            public bool CanPlacedInMenuBar { get => false; }
            public System.Windows.Input.InputGestureCollection InputGestures { get => new System.Windows.Input.InputGestureCollection(); }
            public event EventHandler CanExecuteChanged;
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Always returns true. The gate that applies is MainCommander.CanExecute, which checks
            /// the ProjectSave rules.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                return true;
            }
            public void Execute(object parameter)
            {

            }
            public System.Windows.Media.ImageSource GetIcon()
            {
                return null;
            }
            public string FileName
            {
                get => filename;
            }
        }
    }
}
