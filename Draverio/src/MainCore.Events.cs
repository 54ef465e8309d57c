/*
 * Reacts to events from ladder selection, communication, simulation, extension-module reads and
 * writes, expansion detection, the upload and download runners, several dialogs and the HMI
 * designer pipe. Many handlers wrap their work in App.MW.DispatcherInvoke, so dialog flags,
 * messages and runner stages are changed through one path. The handlers share the fields uprunner,
 * downrunner, comrunner, com, viplcloader, ladexdialog and exmodreportdialog. Extension-module
 * results are dropped once a runner reaches Finish. A finished expansion detection either lets a
 * download move on to its password stage or stops it on a report dialog. Pipe commands open, save,
 * compile, simulate, download or shut down the program.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.IO;
using System.Collections.Specialized;
using Microsoft.Win32;

using Draverio;
using Draverio.Common;
using Draverio.Common.Properties;
using Draverio.Common.Programs.Devices;
using Draverio.Core;
using Draverio.Common.Programs;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Values;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Common.Programs.Ladders;
using Draverio.Dialogs.Projects.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.Core.Programs.Syncs;
using Draverio.Common.Comm;
using Draverio.Comm;
using Draverio.Wizard;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.MessageBoxs;
using Draverio.Dialogs;
using Draverio.Dialogs.Projects;
using Draverio.Dialogs.Progresses;
using Draverio.Common.Commands;
using Draverio.Dialogs.Projects.Params.ExMods;
using Draverio.Simulate;
using Draverio.Common.Compares;
using Draverio.Core.Compares;
using Draverio.Core.Compile;
using Draverio.Dialogs.Projects.Params;
using Draverio.Extensions;
using Draverio.Extensions.Interfaces;
using Draverio.Common.Files;
using Draverio.Common.Files.SR3;
using Draverio.Files.SR3;
using Draverio.Common.Compile;
using Draverio.Common.MotionControls;
using Draverio.Core.MotionControls;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Uploads;
using Draverio.Common.AIO;
using Draverio.GCode;
using Draverio.View.GCode;
using Draverio.View.GXWorks3.Units;
using System.Windows.Forms;
using Draverio.GL;
using System.Windows.Media.Media3D;
using Draverio.Common.Mains;

namespace Draverio
{
    public partial class MainCore : IMainCore, IDisposable
    {
        /// <summary>
        /// Keeps SelectChanged subscriptions in step with the lad collection, so every lad added
        /// reports selection changes to OnLadSelectionChanged and every lad removed stops doing so.
        /// </summary>
        void OnLadCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Either list can be null when the change has no items of that kind, for example
            // OldItems on an Add.
            if (e.OldItems != null)
                foreach (ILad item in e.OldItems)
                    item.Select.SelectChanged -= OnLadSelectionChanged;
            if (e.NewItems != null)
                foreach (ILad item in e.NewItems)
                    item.Select.SelectChanged += OnLadSelectionChanged;
        }

        /// <summary>
        /// Builds the location text from the selection and stores it in LocationMessage through
        /// DispatcherInvoke. Senders that are not ILadSelect are ignored.
        /// </summary>
        void OnLadSelectionChanged(object sender, EventArgs e)
        {
            if (!(sender is ILadSelect))
                return;
            // The lambdas below capture lads, so its values are read when each dispatched action
            // runs.
            var lads = (ILadSelect)sender;
            switch (lads.E)
            {
                // The single-unit format takes the net, then the line (Y0), then the column (X0), so Y
                // comes before X.
                case Enum_ILadSelect.Single:
                    App.MW.DispatcherInvoke(new Action(
                        () => App.MW.LocationMessage = string.Format(
                            Resources.Format_Location_0Net_1Line_2Column, lads.N0, lads.Y0, lads.X0)
                    ));
                    break;
                // The area format takes the net, then the X range, then the Y range.
                case Enum_ILadSelect.Multi:
                    App.MW.DispatcherInvoke(new Action(
                        () => App.MW.LocationMessage = string.Format(
                            Resources.Format_Location_0Net_1X0_2X1_3Y0_4Y1,
                            lads.N0, lads.X0, lads.X1, lads.Y0, lads.Y1)
                    ));
                    break;
                // A table selection formats only N0 and N1, with no X or Y values.
                case Enum_ILadSelect.Table:
                    App.MW.DispatcherInvoke(new Action(
                        () => App.MW.LocationMessage = string.Format(
                            Resources.Format_Location_0N0_1N1, lads.N0, lads.N1)
                    ));
                    break;
                // Any other selection value clears the location text, so an earlier position does
                // not stay shown.
                default:
                    App.MW.DispatcherInvoke(new Action(
                        () => App.MW.LocationMessage = string.Empty
                    ));
                    break;
            }
        }

        void OnComAborted(object sender, EventArgs e)
        {

        }

        void OnSimAborted(object sender, EventArgs e)
        {

        }

        void OnSimPaused(object sender, EventArgs e)
        {
            // GotoSimulatePause goes through DispatcherInvoke like the other UI updates in these
            // handlers.
            App.MW.DispatcherInvoke(new Action(
                () => GotoSimulatePause()
            ));
        }

        /// <summary>
        /// When the upload runner is in Finish, the handler does nothing at all: no
        /// abort, no list setup, no message.
        /// </summary>
        void OnExReadCompleted(object sender, EventArgs e)
        {
            App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    if (uprunner.E == Enum_IUploadRunner.Finish)
                        return;
                    // The link is aborted only when the comm runner is not Free, so an idle link
                    // is left untouched.
                    if (comrunner.E != Enum_ICommRunner.Free)
                        com.AbortForReason("OnExReadCompleted");
                    // A pending viplcloader takes precedence: its SetupList runs and the field is
                    // cleared, so a later read reports to ladexdialog instead. The reading flag is
                    // reset and the message shown only when no loader is pending.
                    if (viplcloader != null)
                    {
                        viplcloader.SetupList();
                        viplcloader = null;
                    }
                    else
                    {
                        ladexdialog.IsReading = false;
                        App.MW.ShowMsgBox(
                            Resources.Message_LadExReadCompleted);
                    }
                }
            ));
        }

        /// <summary>
        /// Follows OnExReadCompleted step for step; only the message differs. A pending loader
        /// still gets SetupList after a failed read.
        /// </summary>
        void OnExReadFailed(object sender, EventArgs e)
        {
            App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    if (uprunner.E == Enum_IUploadRunner.Finish)
                        return;
                    if (comrunner.E != Enum_ICommRunner.Free)
                        com.AbortForReason("OnExReadFailed");
                    if (viplcloader != null)
                    {
                        viplcloader.SetupList();
                        viplcloader = null;
                    }
                    else
                    {
                        ladexdialog.IsReading = false;
                        App.MW.ShowMsgBox(
                            Resources.Message_LadExReadFailed);
                    }
                }
            ));
        }

        void OnExWriteCompleted(object sender, EventArgs e)
        {
            App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    // Finish on the download runner suppresses the whole handler.
                    // Otherwise the dialog's writing flag is cleared and the message shown before
                    // the link is aborted.
                    if (downrunner.E == Enum_IDownloadRunner.Finish)
                        return;
                    ladexdialog.IsWriting = false;
                    App.MW.ShowMsgBox(
                        Resources.Message_LadExWriteCompleted);
                    if (comrunner.E != Enum_ICommRunner.Free)
                        com.AbortForReason("OnExWriteCompleted");
                }
            ));
        }

        /// <summary>
        /// Same sequence as OnExWriteCompleted, with the failure message in place of the completion
        /// message.
        /// </summary>
        void OnExWriteFailed(object sender, EventArgs e)
        {
            App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    if (downrunner.E == Enum_IDownloadRunner.Finish)
                        return;
                    ladexdialog.IsWriting = false;
                    App.MW.ShowMsgBox(
                        Resources.Message_LadExWriteFailed);
                    if (comrunner.E != Enum_ICommRunner.Free)
                        com.AbortForReason("OnExWriteFailed");
                }
            ));
        }

        /// <summary>
        /// While a download is running, a failed detection does not stop it. The runner is moved to
        /// Quest_DownloadPassword on a worker task. Outside a download the link is aborted and a failure
        /// message is shown.
        /// </summary>
        void ExpaDector_Failed(object sender, EventArgs e)
        {
            App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    // IvNextStage is started with Task.Factory.StartNew, so the dispatched action
                    // returns without waiting for the runner's next stage.
                    if (!downrunner.IsFree)
                        Task.Factory.StartNew(new Action(
                            () => downrunner.IvNextStage(Enum_IDownloadRunner.Quest_DownloadPassword)
                        ));
                    else
                    {
                        com.AbortForReason("ExpaDector_Failed");
                        // Outside a download a failed detection ends with the link aborted and a
                        // failure message shown with the Fail icon.
                        App.MW.ShowUnder(Resources.Message_CommunicateFailed, Enum_MessageBoxIcon.Fail);
                    }
                }
            ));
        }

        /// <summary>
        /// Under the main window, the report's Apply or Ensure (Yes) and Cancel (No) run
        /// VirtualMainWindow's handlers, which apply the report to the project or the parameters
        /// dialog's copy, close the dialog and resume a download; they unhook themselves and clear
        /// exmodreportopen, so OnDialogNo runs the No only for a close by the window's button.
        /// </summary>
        void ExModDetectReportDialogHandOn()
        {
            // For any other App.MW type the dialog is neither flagged as open nor wired.
            if (!(App.MW is MainWindow)) return;
            exmodreportopen = true;
            // Removing each handler before adding it leaves exactly one subscription, so repeated
            // detections do not make the handlers run twice.
            exmodreportdialog.Yes -= VirtualMainWindow.OnDialogYes; exmodreportdialog.Yes += VirtualMainWindow.OnDialogYes;
            exmodreportdialog.No -= VirtualMainWindow.OnDialogNo; exmodreportdialog.No += VirtualMainWindow.OnDialogNo;
        }

        /// <summary>
        /// The result depends on whether a download is running. During a download, Pro is analyzed.
        /// With no differences, isallsame is set. Otherwise the report dialog opens and waits.
        /// Outside a download, the link is aborted and paramsdialog.Core is analyzed instead.
        /// </summary>
        void ExpaDector_Completed(object sender, EventArgs e)
        {
            // Set inside the dispatched action and read after DispatcherInvoke returns, so the
            // runner moves to Quest_DownloadPassword outside that action.
            var isallsame = false;
            App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    // Runs in both branches; the branch outside a download reads
                    // paramsdialog.Core.
                    MakeSureParamsDialog();
                    if (!downrunner.IsFree)
                    {
                        var r = expadector.Analyze(Pro);
                        // During a download a null report counts the same as an all-same one, so
                        // the download goes on without a dialog.
                        if (r == null || r.IsAllSame)
                        {
                            isallsame = true;
                            return;
                        }
                        // The report dialog is created on first use and then reused; each
                        // detection replaces its Report.
                        if (exmodreportdialog == null)
                            exmodreportdialog = new ExModDetectReportDialog();
                        exmodreportdialog.Report = r;
                        ExModDetectReportDialogHandOn();
                        App.MW.DialogEnter(exmodreportdialog);
                    }
                    else
                    {
                        com.AbortForReason("ExpaDector_Completed");
                        var r = expadector.Analyze(paramsdialog.Core);
                        // Here only a null report ends the handler. An all-same report is still
                        // shown, unlike in the download branch.
                        if (r == null)
                            return;
                        if (exmodreportdialog == null)
                            exmodreportdialog = new ExModDetectReportDialog();
                        exmodreportdialog.Report = r;
                        ExModDetectReportDialogHandOn();
                        App.MW.DialogEnter(exmodreportdialog);
                    }
                }
            ));
            if (isallsame)
                downrunner.IvNextStage(Enum_IDownloadRunner.Quest_DownloadPassword);
        }


        /// <summary>
        /// Acts only while IsComparePrepare is set. It either compiles the uploaded project first,
        /// when MustCompileAfterOpenned requires it, or finishes the compare preparation at once.
        /// </summary>
        void UpRunner_Succeed(object sender, EventArgs e)
        {
            App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    if (IsComparePrepare)
                    {
                        if (MustCompileAfterOpenned())
                        {
                            // The flags start with all three set: plain online, real download and
                            // build. The CPU check below may then remove some of them.
                            var c = Enum_ProjectCompileAttribute.PLAINONLINE;
                            c |= Enum_ProjectCompileAttribute.RealDownload;
                            c |= Enum_ProjectCompileAttribute.Build;
                            // A traditional CPU never gets the IAP, and gets parameters only when
                            // it allows online download. For example, with
                            // OnlineDownloadInTranditional true the flags end as PLAINONLINE |
                            // Build; otherwise only Build is left.
                            if (App.MC.Pro?.Device?.Cpu?.Tranditional == true)
                            {
                                if (App.MC.Pro?.Device?.Cpu?.OnlineDownloadInTranditional != true)
                                    c &= ~Enum_ProjectCompileAttribute.PLAINONLINE;
                                c &= ~Enum_ProjectCompileAttribute.RealDownload;
                            }
                            Pro.CompileEx(c);
                        }
                        else
                            ComparePrepareFinalize();
                    }
                }
            ));
        }

        void UpgrateDialog_DownloadCompleted(object sender, EventArgs e)
        {
            // The dialog is reset before it closes: its downloader is detached and its downloading
            // flag cleared.
            App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    var d = upgratedialog.Downloader;
                    upgratedialog.Downloader = null;
                    upgratedialog.IsDownloading = false;
                    App.MW.DialogClose();
                }
            ));
        }


        /// <summary>
        /// Joins the selector's texts with single spaces and puts ? for any null or empty entry. It
        /// then opens the active item's line box with that text and closes the dialog. For example,
        /// the texts "MOV", "", "D0" give "MOV ? D0".
        /// </summary>
        void GXW3UnitSelector_Simple(object sender, RoutedEventArgs e)
        {
            if (!(sender is GXW3UnitSelector))
                return;
            var s = (GXW3UnitSelector)sender;
            var ss = s.GetTextList();
            var sb = new StringBuilder();
            foreach (var i in ss)
            {
                if (sb.Length > 0)
                    sb.Append(" ");
                sb.Append(string.IsNullOrEmpty(i) ? "?" : i);
            }
            // With no active item the text is dropped, but the dialog still closes.
            App.GXW3LV.ActivedItem?.UI_LineBox_Open(sb.ToString());
            App.MW.DialogClose();
        }


        /// <summary>
        /// Resolves the store for the edited operand from the original store's fields and the
        /// dialog's data type, then acts on the event kind. If App.VS or the resolved store is
        /// null, nothing is sent.
        /// </summary>
        void LadUnitWriteValueDialog_RequestValue(object sender, LadUnitWriteEventArgs e)
        {
            var vs = App.VS;
            if (vs == null)
                return;
            var vp = vs.GetStore
            (
                e.OriginStore.Bas, e.OriginStore.Idx,
                e.OriginStore.Vzb, e.OriginStore.Vzi, e.DataType,
                e.OriginStore.Acc, e.OriginStore.Arg, false
            );
            if (vp == null)
                return;
            // Event values not listed below do nothing.
            switch (e.E)
            {
                // Both Write and Force write the entered text.
                case LadUnitWriteEvent.Write:
                case LadUnitWriteEvent.Force:
                    comrunner.Write(vp, e.WriteText);
                    break;
                case LadUnitWriteEvent.CancelForce:
                    comrunner.Unlock(vp);
                    break;
                // CancelAllForce does not use the resolved store, but it still runs only when that
                // store resolved.
                case LadUnitWriteEvent.CancelAllForce:
                    comrunner.UnlockAll();
                    break;
            }
        }


        /// <summary>
        /// The operands' comments go to their registers, and the edited clone takes the unit's place
        /// in its net through an undoable command.
        /// </summary>
        void LadUnitParamsDialog_Yes(object sender, RoutedEventArgs e)
        {
            if (!(sender is LadUnitParamsDialog))
                return;
            var dialog = (LadUnitParamsDialog)sender;
            dialog.ApplyCommentModified();
            // ApplyCommentModified has already run, so comments are applied even when the
            // replacement is skipped. The replacement is skipped when Core or the saved origin is
            // not a LadUnit, or when the unit has no grandparent to run the command.
            if (!(dialog.Core is LadUnit clone) || !(ladunitparaorigin is LadUnit unit) || unit.Parent?.Parent == null)
                return;
            // One LadCmdU on the unit's parent removes the original and adds the clone; CmdSync on
            // the grandparent runs it.
            var cmd = new Core.Programs.Ladders.Cmds.LadCmdU(unit.Parent);
            cmd.LadRemoves.Add(unit);
            cmd.LadAdds.Add(clone);
            unit.Parent.Parent.CmdSync(cmd);
        }

        /// <summary>
        /// Opens the help tab: reuses the first help page, or the help home page when there is
        /// none, shows the dock and goes home. It then enters the page for the current unit type
        /// when that type has a HelpUrl.
        /// </summary>
        void LadUnitParamsDialog_Help(object sender, RoutedEventArgs e)
        {
            if (!(sender is LadUnitParamsDialog))
                return;
            var ladunit = (LadUnitParamsDialog)sender;
            var u = ladunit.CurrentType?.Type?.HelpUrl;
            var page = App.MW.MainTab.Help_First();
            if (page == null)
                page = App.MW.GetHelpHomePage();
            App.MW.DockShow(13);
            App.MW.MainTab.Item_Show(page);
            App.MW.MainTab.Help_Home();
            if (!string.IsNullOrEmpty(u))
            {
                // Only Lang value 1 uses the Documents folder; every other value uses
                // Documents_Eng. For example, HelpUrl "x.htm" with Lang 0 gives App.Path +
                // "\Documents_Eng\Inst\x.htm".
                if (App.LS.Lang != 1)
                    u = string.Format("{0}\\Documents_Eng\\Inst\\{1}", App.Path, u);
                else
                    u = string.Format("{0}\\Documents\\Inst\\{1}", App.Path, u);
                App.MW.MainTab.Help_Enter(u);
            }
        }


        /// <summary>
        /// Compiles the project for the HMI designer's simulation.
        /// </summary>
        void ProCompile()
        {
            Pro?.Compile();
        }

        /// <summary>
        /// Compiles the project; when the compile ends, the download to the PLC starts.
        /// </summary>
        void ProCompile4Download()
        {
            if (Pro == null) return;
            // Set before Compile runs, so the end of this compile leads into DownloadStart rather
            // than any earlier end action.
            Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.DownloadStart;
            Pro.Compile();
        }

        /// <summary>
        /// Dispatches commands received from the HMI designer over the pipe. Most cases return
        /// early when there is no MitarixDrawStartInfo.
        /// </summary>
        void OnMitarixDrawPipeReceived(object sender, MitarixDrawPipeEventArgs e)
        {
            // Command values not listed here are ignored.
            switch (e.E)
            {
                case MitarixDrawPipeEvent.OPEN:
                    {
                        if (App.MitarixDrawStartInfo == null) return;
                        // The name comes from the first argument; a missing or empty one ignores
                        // the command. For example, name "Main" gives LadderPath + "\Main.ssr".
                        if (e.Args.Length < 1 || string.IsNullOrEmpty(e.Args[0])) return; string name = e.Args[0];
                        string path = string.Format(@"{0}\{1}.ssr", App.MitarixDrawStartInfo.LadderPath, name);
                        // The project is opened on the application dispatcher, because the pipe
                        // event handler is separate from UI code.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => OpenProject(path)));
                    }
                    break;

                case MitarixDrawPipeEvent.SAVE:
                // SAMSAVE is handled exactly like SAVE.
                case MitarixDrawPipeEvent.SAMSAVE:
                    {
                        if (App.MitarixDrawStartInfo == null || Pro == null) return;
                        // Only a SaveLadderReady code is advanced to SaveLadder; any other code is
                        // left as it is.
                        if (App.MitarixDrawStartInfo.Code == MitarixDrawCode.SaveLadderReady)
                            App.MitarixDrawStartInfo.Code = MitarixDrawCode.SaveLadder;
                        // Without a name the project keeps its current Filename. With a name,
                        // Pro.Filename takes the new path, and so does OpennedFilename when that
                        // start info exists.
                        if (e.Args.Length >= 1 && !string.IsNullOrEmpty(e.Args[0]))
                        {
                            string name = e.Args[0];
                            string path = string.Format(@"{0}\{1}.ssr", App.MitarixDrawStartInfo.LadderPath, name);
                            Pro.Filename = path;
                            if (App.CalnoRioStartInfo != null)
                                App.CalnoRioStartInfo.OpennedFilename = path;
                        }
                        // The attributes start from the project's own. They are marked as a
                        // command from the HMI designer, with backup and compile backup removed.
                        // The save is not run here; a ProgramSaveSyncTask carrying them is added
                        // to Pss.
                        var attr = Pro.SaveAttribute;
                        attr |= Enum_ProjectSaveAttribute.CommandFromMitarixDraw;
                        attr &= ~Enum_ProjectSaveAttribute.SaveToBackup;
                        attr &= ~Enum_ProjectSaveAttribute.CompileBackup;
                        var task = new ProgramSaveSyncTask(Pro);
                        task.Attribute = attr;
                        Pss.Add(task);
                    }
                    break;

                case MitarixDrawPipeEvent.AlterModule:
                    {
                        if (App.MitarixDrawStartInfo == null) return;
                        if (e.Args.Length < 1 || string.IsNullOrEmpty(e.Args[0])) return;
                        // The name is stored on the start info before UserSetPdevice is invoked on
                        // the dispatcher, which reads it from there.
                        App.MitarixDrawStartInfo.HMIDeviceName = e.Args[0];
                        System.Windows.Application.Current.Dispatcher.Invoke(
                            new Action(() => App.MC.UserSetPdevice(App.MitarixDrawStartInfo.HMIDeviceName)));
                    }
                    break;

                case MitarixDrawPipeEvent.RUN:
                    {
                        if (App.MitarixDrawStartInfo == null) return;
                        // The code becomes SimulateReady and IsCompileCommand4Hmi is set before
                        // ProCompile is invoked on the dispatcher, so the compile sees both.
                        App.MitarixDrawStartInfo.Code = MitarixDrawCode.SimulateReady;
                        Pro.IsCompileCommand4Hmi = true;
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => ProCompile()));
                    }
                    break;

                case MitarixDrawPipeEvent.TOPLC:
                    {
                        // Ignored without start info or project, while the download runner is
                        // busy, or before schedialog exists.
                        if (App.MitarixDrawStartInfo == null || Pro == null) return;
                        if (!downrunner.IsFree) return;
                        if (schedialog == null) return;
                        // With Backwork set, the progress dialog is cleared, given a message and
                        // entered if hidden; otherwise App.MW is activated instead.
                        if (Backwork)
                        {
                            schedialog.Clear();
                            schedialog.Append(Enum_ProgressStatus.Message, "正在编译...");
                            if (!schedialog.IsVisible)
                                App.MW.DialogEnterAsync(schedialog);
                        }
                        else
                            App.MW.DispatcherInvoke(new Action(() => App.MW.Activate()));
                        App.MitarixDrawStartInfo.Code = MitarixDrawCode.DownloadReady;
                        // For the SR3 format a new SR3Saver is attached. Other formats clear the
                        // saver, so none from an earlier download is left over.
                        if (Pro.IsSaveAsSR3Format())
                        {
                            Pro.SR3Saver = new SR3Saver(false);
                            // Example: a DownloadSelect without the Comment bit makes the AND
                            // zero, so the saver is told to leave comments out.
                            if ((com.UICore.DownloadSelect & Enum_DownloadSelect.Comment) == 0)
                                Pro.SR3Saver.DontSaveComment();
                        }
                        else
                            Pro.SR3Saver = null;
                        // ProCompile4Download marks DownloadStart as the compile's end action, so
                        // the download follows the compile.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => ProCompile4Download()));
                    }
                    break;

                #region System
                case MitarixDrawPipeEvent.Exit:
                    // Exit shuts the application down directly, with no check of the start info or
                    // the project.
                    App.Shutdown();
                    break;
                #endregion

            }
        }
    }
}
