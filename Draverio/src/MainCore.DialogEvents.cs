using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Properties;
using Draverio.Common.Comm.Downloads;
using Draverio.Core.Progresses;
using Draverio.Dialogs.Projects;
using Draverio.View.CodeSys.Libraries;
using System;
using System.Linq;
using System.Windows;

namespace Draverio
{
    //窗体对话框事件
    public partial class MainCore : IMainCore, IDisposable
    {
        /// <summary>
        /// 通讯设置
        /// </summary>
        void CommTestDialog_CommSetting(object sender, RoutedEventArgs e)
        {
            // The dialog matches the current communication way. It receives a clone, so edits
            // reach the live parameters only on Yes.
            if (com.UICore.Way == Draverio.Common.Comm.Enum_CommWay.Net)
            {
                netdialog.Params = com.NetParams.Clone();
                if (Common.App.MW.DialogEnter(netdialog)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.Yes) com.NetParams.Load(netdialog.Params);
            }
            else
            {
                portdialog.Params = com.PortParams.Clone();
                if (Common.App.MW.DialogEnter(portdialog)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.Yes) com.PortParams.Load(portdialog.Params);
            }
        }

        /// <summary>
        /// 工程设置
        /// </summary>
        void DownloadDialog_ProjSetting(object sender, RoutedEventArgs e)
        {
            MakeSureParamsDialog();
            // The dialog edits a clone of the project parameters. IsDownload marks that it was
            // opened from the download flow.
            paramsdialog.Core = pro.Para.Clone();
            paramsdialog.IsDownload = true;
            Common.App.MW.DialogEnter(paramsdialog);
        }

        /// <summary>
        /// 内存评估
        /// </summary>
        void DownloadDialog_MemoryAccessment(object sender, RoutedEventArgs e)
        {
            // A new builder is created on each open, so no earlier assessment state carries over.
            memaccdialog.Builder = new MemoryAccessmentBuilder();
            App.MW.DialogEnter(memaccdialog);
        }
        
        /// <summary>
        /// 测试
        /// </summary>
        void DownloadDialog_Test(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommTest);
        }

        /// <summary>
        /// 侦测
        /// </summary>
        void DownloadDialog_Detect(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommDetect);
        }

        void DownloadDialog_DetectDevicesInNetworks(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommDetectDevicesInNetwork);
        }

        /// <summary>
        /// 下载：对话框的是。The dialog's choices (DownloadSelect, DownloadConfig) are com.UICore,
        /// which the runner reads; the target is the PLC, as for the DownloadStart end action.
        /// </summary>
        void DownloadDialog_Yes(object sender, RoutedEventArgs e)
        {
            downrunner.EnumTarget = Enum_DownloadTarget.PLC;
            downrunner.AutoDetectWhileCommFailed = GS.IsAutoDetectWhileCommunicationFailed;
            downrunner.Start();
        }

        void UploadDialog_Test(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommTest);
        }

        void UploadDialog_Detect(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommDetect);
        }

        void UploadDialog_DetectDevicesInNetworks(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommDetectDevicesInNetwork);
        }

        /// <summary>
        /// 上传：对话框的是。The runner reads the project from the PLC and opens it as an upload
        /// (UploadRunner.IvSetupProject); a compare from upload compares it with the open project.
        /// </summary>
        void UploadDialog_Yes(object sender, RoutedEventArgs e)
        {
            uprunner.EnumTarget = Common.Comm.Uploads.Enum_UploadTarget.PLC;
            uprunner.AutoDetectWhileCommFailed = GS.IsAutoDetectWhileCommunicationFailed;
            uprunner.Start();
        }

        /// <summary>
        /// 测试
        /// </summary>
        void CommTestDialog_Test(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommTest);
        }

        /// <summary>
        /// 侦测
        /// </summary>
        void CommTestDialog_Detect(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommDetect);
        }

        void CommTestDialog_DetectDevicesInNetworks(object sender, RoutedEventArgs e)
        {
            Execute(Enum_MUICommand.CommDetectDevicesInNetwork);
        }

        /// <summary>
        /// 其他端口设置
        /// </summary>
        void PortDialog_More(object sender, RoutedEventArgs e)
        {
            // Both port parameter sets are cloned for the same reason as the main settings.
            iapdialog.Params = com.IapPortParams.Clone();
            iapdialog.Others = com.PortDownloadParams.Clone();
            if (App.MW.DialogEnter(iapdialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            com.IapPortParams.Load(iapdialog.Params);
            com.PortDownloadParams.Load(iapdialog.Others);
        }

        /// <summary>
        /// 模块扩展改变
        /// </summary>
        void ParamsDialog_ExModChecked(object sender, RoutedEventArgs e)
        {
            // When the PLC is being monitored, detection is not run directly. If the user agrees,
            // ProgEndToDo is set to ExtensionDetect before MonitorFinalize starts, so detection
            // follows from the ExtensionDetect case in OnProjectProgressEnd. Answering No does nothing.
            if (pro != null && pro.ProjectStatus == Enum_ProjectStatus.MonitorPlc)
            {
                if (App.MW.ShowYesNo(Resources.Message_MonitorStop2DetectExpansion) == Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                {
                    pro.ProgEndToDo = Enum_ProjectProgressEndToDo.ExtensionDetect;
                    pro.MonitorFinalize();
                }
                return;
            }
            else ExtensionDetect();
        }

        void OpeningNoticeDialog_LaterMore(object sender, RoutedEventArgs e)
        {
            // Events from any other sender type are ignored.
            if (!(sender is OpeningNoticeDialog)) return;
            OpeningNoticeDialog notice = (OpeningNoticeDialog)sender;
            versionmessagedialog.Core = notice.Core;
            // IsLowerVersion is the only difference from the LowerMore handler.
            versionmessagedialog.IsLowerVersion = false;
            App.MW.DialogEnter(versionmessagedialog);
        }

        void OpeningNoticeDialog_LowerMore(object sender, RoutedEventArgs e)
        {
            if (!(sender is OpeningNoticeDialog)) return;
            OpeningNoticeDialog notice = (OpeningNoticeDialog)sender;
            versionmessagedialog.Core = notice.Core;
            versionmessagedialog.IsLowerVersion = true;
            App.MW.DialogEnter(versionmessagedialog);
        }

        /// <summary>
        /// The notice raises Yes only once its checks pass (licence, PC key, project password), so
        /// the project it held back loads now. No leaves it unloaded, so it is closed (in a compare,
        /// the open project is set back).
        /// </summary>
        void OpeningNoticeDialog_Yes(object sender, RoutedEventArgs e)
        {
            OpeningNoticeDialog notice = sender as OpeningNoticeDialog;
            if (notice?.Core != null && notice.Core.Project == Pro) Pro.LoadSync();
        }

        void OpeningNoticeDialog_No(object sender, RoutedEventArgs e)
        {
            OpeningNoticeDialog notice = sender as OpeningNoticeDialog;
            if (notice?.Core != null && notice.Core.Project == Pro) { if (IsComparePrepare) ComparePrepareCancel(); else CloseProjectForce(); }
        }

        /// <summary>
        /// Every folder is unlocked: the action that waited on AssertFolder runs, once.
        /// </summary>
        void FolderPasswordDialog_Yes(object sender, RoutedEventArgs e)
        {
            Action next = folderpassworddialog.NextAction;
            folderpassworddialog.NextAction = null;
            next?.Invoke();
        }

        void LadExDialog_CreateSub(object sender, RoutedEventArgs e)
        {
            if (!(sender is LadExDialog)) return;
            LadExDialog dialog = (LadExDialog)sender;
            // Nothing happens unless the new extension can create sub items.
            if (!(dialog.NewEx is Common.Programs.Ladders.ILadExSubCreator)) return;
            Common.Programs.Ladders.ILadExSubCreator child = (Common.Programs.Ladders.ILadExSubCreator)dialog.NewEx;
            subcreatedialog.SubCreates = child.GetCreates();
            // Yes creates (or, once confirmed, resets) the subroutines under the names edited.
            if (App.MW.DialogEnter(subcreatedialog)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                Pro.CreateSubRoutines(subcreatedialog.SubCreates.ToList());
        }

        void LadExDialog_Write(object sender, RoutedEventArgs e)
        {
            if (!(sender is LadExDialog)) return;
            LadExDialog dialog = (LadExDialog)sender;
            if (!(dialog.NewEx is Common.Programs.Ladders.ILadExWritable)) return;
            Common.Programs.Ladders.ILadExWritable exw = (Common.Programs.Ladders.ILadExWritable)dialog.NewEx;
            // The busy flag is raised before any communication. If the link is not alive, a
            // connection test runs first and the write only follows a successful test.
            dialog.IsWriting = true;
            if (com.IsAlive) comrunner.Write(exw);
            else ComTestor.Test((bool issuccess) =>
            {
                if (!issuccess)
                {
                    // On a failed test the message and the flag reset are marshalled through
                    // DispatcherInvoke, because the test callback is not assumed to run on the UI
                    // thread. On success the flag is not cleared here.
                    Common.App.MW.DispatcherInvoke(() =>
                    {
                        Common.App.MW.ShowUnder(Resources.Message_CommunicateFailed, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                        dialog.IsWriting = false;
                    });
                    return;
                }
                comrunner.Write(exw);
            });
        }

        void LadExDialog_Read(object sender, RoutedEventArgs e)
        {
            if (!(sender is LadExDialog)) return;
            LadExDialog dialog = (LadExDialog)sender;
            if (!(dialog.NewEx is Common.Programs.Ladders.ILadExReadable)) return;
            Common.Programs.Ladders.ILadExReadable exr = (Common.Programs.Ladders.ILadExReadable)dialog.NewEx;
            // Mirrors the write path: the flag is raised first, the link is tested when not alive,
            // and on failure the flag is cleared on the UI thread.
            dialog.IsReading = true;
            if (com.IsAlive) comrunner.Read(exr);
            else ComTestor.Test((bool issuccess) =>
            {
                if (!issuccess)
                {
                    Common.App.MW.DispatcherInvoke(() =>
                    {
                        Common.App.MW.ShowUnder(Resources.Message_CommunicateFailed, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                        dialog.IsReading = false;
                    });
                    return;
                }
                comrunner.Read(exr);
            });
        }

        /// <summary>
        /// The initial-value table picked in ValInitPlcLoadDialog takes the values that the
        /// project's PLC loads read from the controller (OnExReadCompleted hands them on through
        /// viplcloader); the link is tested first when it is not alive, as the LadEx read does.
        /// </summary>
        internal void ValInitPlcLoadDialogYes()
        {
            var loader = viplcloader = new Core.Programs.Values.ValInitPlcLoader(Pro.VS, (Core.Programs.Values.ValInitList)viplcloaddialog.Target);
            foreach (var load in Pro.VIS.PlcLoads) loader.Loads.Add(load);
            if (com.IsAlive) comrunner.Read(loader);
            else ComTestor.Test((bool issuccess) =>
            {
                if (issuccess) { comrunner.Read(loader); return; }
                Common.App.MW.DispatcherInvoke(() =>
                {
                    viplcloader = null;
                    Common.App.MW.ShowUnder(Resources.Message_CommunicateFailed, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                });
            });
        }

        void LadExDialog_Yes(object sender, RoutedEventArgs e)
        {
            if (!(sender is LadExDialog)) return;
            LadExDialog dialog = (LadExDialog)sender;
            // The edited clone replaces the unit's extension through an undoable command.
            if (!(dialog.Core is Core.Programs.Ladders.LadUnit) || dialog.NewEx == null) return;
            Core.Programs.Ladders.LadUnit unit = (Core.Programs.Ladders.LadUnit)dialog.Core;
            unit.Parent?.Parent?.CmdSync(new Core.Programs.Ladders.Cmds.LadCmdEx(unit, unit.Ex, dialog.NewEx));
        }

        void LadExDialog_Help(object sender, RoutedEventArgs e)
        {
            if (!(sender is LadExDialog)) return;
            // Every step of the chain may be null. A null or empty name leaves the help tab on its
            // home page.
            string htmlname = ((LadExDialog)sender)?.NewEx?.Parent?.Type?.HelpUrl;
            // Falls back to the home page when there is no first help page. The dock and tab are
            // shown, and home is entered, before any specific page is opened.
            Draverio.Common.Mains.HelpTrees.IHelpPage item = App.MW.MainTab.Help_First();
            if (item == null) item = App.MW.GetHelpHomePage();
            App.MW.DockShow(13);
            App.MW.MainTab.Item_Show(item);
            App.MW.MainTab.Help_Home();
            if (!string.IsNullOrEmpty(htmlname))
            {
                // Simplified Chinese reads from Documents; every other language reads from
                // Documents_Eng.
                if (App.LS.Lang == 1)
                    htmlname = string.Format("{0}\\Documents\\Inst\\{1}", App.Path, htmlname);
                else htmlname = string.Format("{0}\\Documents_Eng\\Inst\\{1}", App.Path, htmlname);
                App.MW.MainTab.Help_Enter(htmlname);
            }
        }

        void LadExDialog_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is LadExDialog)) return;
            LadExDialog dialog = (LadExDialog)sender;
            if (!dialog.IsVisible) return;
            // Runs only when the dialog becomes visible. The select dialog opens about 1000 ms
            // later, through the dispatcher, from a background task so that the UI thread is not
            // blocked during the wait.
            if (dialog.Core?.Ex is Core.Programs.Ladders.LadExs.TECAMs.TECAMDataSetEmpty)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(1000);
                    Common.App.MW.DispatcherInvoke(() =>
                    {
                        // Yes gives the edited extension the data set of the mode the button names.
                        tecamselectdialog.Core = dialog.Core;
                        if (Common.App.MW.DialogEnter(tecamselectdialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
                        var text = tecamselectdialog.SelectedText;
                        dialog.NewEx = Core.Programs.Ladders.LadExs.TECAMs.TECAMDataSet.Create(text == Resources.TECAM_FlyKnife ? Core.Programs.Ladders.LadExs.TECAMs.Enum_TECAMDataSet.Fly
                            : text == Resources.TECAM_FollowKnife ? Core.Programs.Ladders.LadExs.TECAMs.Enum_TECAMDataSet.Follow
                            : text == Resources.TECAM_Custom ? Core.Programs.Ladders.LadExs.TECAMs.Enum_TECAMDataSet.Free : Core.Programs.Ladders.LadExs.TECAMs.Enum_TECAMDataSet.Middle);
                    });
                });
            }
            else if (dialog.Core?.Ex is Core.Programs.Ladders.LadExs.ECAMs.ECAM)
            {
                Core.Programs.Ladders.LadExs.ECAMs.ECAM ecamex = (Core.Programs.Ladders.LadExs.ECAMs.ECAM)dialog.Core.Ex;
                if (ecamex.CAMType.E == Core.Programs.Ladders.LadExs.ECAMs.Enum_ECAMType.Custom)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        System.Threading.Thread.Sleep(1000);
                        Common.App.MW.DispatcherInvoke(() =>
                        {
                            // Yes sets the cam type the button names.
                            ecamselectdialog.Core = dialog.Core;
                            if (Common.App.MW.DialogEnter(ecamselectdialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
                            var etype = ecamselectdialog.SelectedText == Resources.TECAM_FlyKnife ? Core.Programs.Ladders.LadExs.ECAMs.Enum_ECAMType.Fly
                                : ecamselectdialog.SelectedText == Resources.TECAM_FollowKnife ? Core.Programs.Ladders.LadExs.ECAMs.Enum_ECAMType.Follow : Core.Programs.Ladders.LadExs.ECAMs.Enum_ECAMType.Custom;
                            if (dialog.NewEx is Core.Programs.Ladders.LadExs.ECAMs.ECAM _newex) _newex.CAMType = _newex.CAMTypes.FirstOrDefault(_type => _type.E == etype);
                        });
                    });
                }
            }
        }

        void ValMultiAddDialog_Help(object sender, RoutedEventArgs e)
        {
            Draverio.Common.Mains.HelpTrees.IHelpPage item = App.MW.MainTab.Help_First();
            if (item == null) item = App.MW.GetHelpHomePage();
            App.MW.DockShow(13);
            App.MW.MainTab.Item_Show(item);
            App.MW.MainTab.Help_Home();
            string htmlname = string.Format("{0}\\Documents\\ProgramKnowledge\\SoftElementNameAndUse\\SoftElementManager\\MultiAdd.md", App.Path);
            if (App.LS.Lang != 1)
                htmlname = string.Format("{0}\\Documents_Eng\\ProgramKnowledge\\SoftElementNameAndUse\\SoftElementManager\\MultiAdd.md", App.Path);
            App.MW.MainTab.Help_Enter(htmlname);
            // All open dialogs are closed after navigating, so that the help tab is not hidden
            // behind them.
            App.MW.DialogCloseAll();
        }

        void PlaneDialog_Help(object sender, RoutedEventArgs e)
        {
            Draverio.Common.Mains.HelpTrees.IHelpPage item = App.MW.MainTab.Help_First();
            if (item == null) item = App.MW.GetHelpHomePage();
            App.MW.DockShow(13);
            App.MW.MainTab.Item_Show(item);
            App.MW.MainTab.Help_Home();
            string htmlname = string.Format("{0}\\Documents\\Inst\\Pulse\\PlaneSystem.md", App.Path);
            if (App.LS.Lang != 1)
                htmlname = string.Format("{0}\\Documents_Eng\\Inst\\Pulse\\PlaneSystem.md", App.Path);
            App.MW.MainTab.Help_Enter(htmlname);
            App.MW.DialogCloseAll();
        }

        /// <summary>
        /// 按键点击系统下载确定按键时执行
        /// </summary>
        void DownSuperDialog_Executed(object sender, RoutedEventArgs e)
        {
            if (!(sender is DownloadSuperiorDialog)) return;
            DownloadSuperiorDialog downsuperdialog = (DownloadSuperiorDialog)sender;
            // Targets are rebuilt on every confirmation and entries marked None are
            // dropped. The download starts only if at least one target remains and at least one
            // runner has SuperiorEnabled; otherwise an error is shown.
            downsuper.Targets.Clear();
            foreach (var item in downsuperdialog.Targets)
            {
                if (item.Target.E == Common.Comm.Downloads.Enum_DownloadTarget.None) continue;
                downsuper.Targets.Add(item);
            }
            if (downsuper.Targets.Count() == 0)
            {
                Common.App.MW.ShowError(Resources.Message_DownloadOpeationsEmpty);
                return;
            }
            if (downsuper.Runners.FirstOrDefault(_runner => _runner.SuperiorEnabled) == null)
            {
                Common.App.MW.ShowError(Resources.Message_CommunicationRouteEmpty);
                return;
            }
            downsuper.Start();
        }

        /// <summary>
        /// 当执行到某对象上时执行
        /// </summary>
        void DownSuperDialog_TargetExecuted(object sender, Dialogs.Projects.Downloads.DownloadTargetEventArgs e)
        {
            // Runs a single target. A null target or one marked None counts as an empty
            // operation list.
            if (e.Target == null || e.Target.Target.E == Common.Comm.Downloads.Enum_DownloadTarget.None)
            {
                Common.App.MW.ShowError(Resources.Message_DownloadOpeationsEmpty);
                return;
            }
            // The shared target list is cleared so that only this one target is downloaded.
            downsuper.Targets.Clear();
            downsuper.Targets.Add(e.Target);
            downsuper.Start();
        }

        /// <summary>
        /// 预览
        /// </summary>
        void PrinterSelectDialog_Preview(object sender, RoutedEventArgs e)
        {
            // The current dialog is closed before the preview is generated.
            Common.App.MW.DialogClose();
            Execute(Enum_MUICommand.PrintPreview);
        }
    }

    //CODESYS库文件
    public partial class MainCore : IMainCore, IDisposable
    {
        void OnCodeSysLibraryInstall(object sender, CsLibraryInstallEventArgs e)
        {
            // The translator is given the file from the event before the project loads the
            // library.
            // CODESYS_V3_READER: the compiled-library translator is built only with its reader of
            // the other maker's library file, which the code does not hold.
#if CODESYS_V3_READER
            Common.Translators.IOtherCorpoTranslator tran = new Draverio.Translators.CoDeSys.CsV3CompiledLibraryTranslator()
            {
                Filename = e.Filename
            };
            Pro.LoadCodeSysLibrary(tran);
#endif
        }
    }

    //工程事件
    public partial class MainCore : IMainCore, IDisposable
    {
        /// <summary>
        /// 工程进度结束时
        /// </summary>
        void OnProjectProgressEnd(object sender, Common.ProjectProgressEventArgs e)
        {
            ProgressEnd?.Invoke(this, e);
            // Maps each known progress type to its follow-up callback and end action. Any other
            // progress type leaves both empty, so nothing further happens.
            System.Action endNext = null;
            Common.Enum_ProjectProgressEndToDo todo = Common.Enum_ProjectProgressEndToDo.None;
            if (e.Progress is CompileProgress)
            {
                CompileProgress pro = (CompileProgress)e.Progress;
                endNext = pro.EndNext;
                // The AI error fix follows the compile whether it succeeded or not, since it
                // works on the errors the compile left.
                if (pro.IsSuccess || pro.EndToDo == Common.Enum_ProjectProgressEndToDo.AIFixError) todo = pro.EndToDo;
            }
            else if (e.Progress is Draverio.View.Mains.ErrorLists.LLM_ErrorFixProgress)
            {
                // The fix run has had every answer: the error list reports what is left.
                (App.MW as MainWindow)?.errorlist.FixAllErrors_Checkout();
            }
            else if (e.Progress is MonitorPrepareProgress)
            {
                MonitorPrepareProgress pro = (MonitorPrepareProgress)e.Progress;
                // The link test leaves the link running; the 10 s fallback ends the progress
                // without an error after the auto-detect branch has cut it.
                if (pro.IsSuccess && com.IsAlive)
                {
                    MonitorStart(Enum_ProjectStatus.MonitorPlc);
                }
                else
                {
                    com.AbortForReason(pro.Error);
                    if (!pro.IsSuccess) App.MW.ShowUnder(pro.Error, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                }
            }
            else if (e.Progress is SimulatePrepareProgress)
            {
                SimulatePrepareProgress pro = (SimulatePrepareProgress)e.Progress;
                if (pro.IsSuccess) SimulateStart();
                else App.MW.ShowUnder(pro.Error, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
            }
            else if (e.Progress is MonitorFinalizeProgress)
            {
                MonitorFinalizeProgress pro = (MonitorFinalizeProgress)e.Progress;
                MonitorStop();
                endNext = pro.EndNext;
                todo = pro.EndToDo;
            }
            else if (e.Progress is SimulateFinalizeProgress)
            {
                SimulateFinalizeProgress pro = (SimulateFinalizeProgress)e.Progress;
                MonitorStop();
                // The link goes back to the way the user set.
                com.UIApply();
                endNext = pro.EndNext;
                todo = pro.EndToDo;
            }
            else if (e.Progress is SaveProgress)
            {
                SaveProgress pro = (SaveProgress)e.Progress;
                endNext = pro.EndNext;
                todo = pro.EndToDo;
            }
            // The callback runs before the switch, so any work it does is finished before the end
            // action starts.
            if (endNext != null) endNext();
            switch (todo)
            {
                case Enum_ProjectProgressEndToDo.Simulate:
                    Pro.SimulatePrepare();
                    break;
                case Enum_ProjectProgressEndToDo.Download:
                    // The download dialog is created once and its handlers are attached only at
                    // creation. This keeps repeated downloads from subscribing the same handler
                    // twice.
                    if (downloaddialog == null)
                    {
                        downloaddialog = new DownloadDialog();
                        downloaddialog.Core = com.UICore;
                        downloaddialog.CommSetting += DownloadDialog_CommSetting;
                        downloaddialog.InitSetting += DownloadDialog_InitSetting;
                        downloaddialog.ProjSetting += DownloadDialog_ProjSetting;
                        downloaddialog.MemoryAccessment += DownloadDialog_MemoryAccessment;
                        downloaddialog.Test += DownloadDialog_Test;
                        downloaddialog.Detect += DownloadDialog_Detect;
                        downloaddialog.DetectDevicesInNetworks += DownloadDialog_DetectDevicesInNetworks;
                        downloaddialog.Yes += DownloadDialog_Yes;
                    }
                    Common.App.MW.DialogEnterAsync(downloaddialog);
                    break;
                case Enum_ProjectProgressEndToDo.DownloadStart:
                    downrunner.EnumTarget = Enum_DownloadTarget.PLC;
                    downrunner.AutoDetectWhileCommFailed = GS.IsAutoDetectWhileCommunicationFailed;
                    downrunner.Start();
                    break;
                case Enum_ProjectProgressEndToDo.DownloadSuperior:
                    Common.App.MW.DialogEnterAsync(downsuperdialog);
                    break;
                case Enum_ProjectProgressEndToDo.GenerateUsbFile:
                    // HasAppBinary is preset to true and NotClearHolding is seeded from the
                    // current config. After DialogEnter returns, both flags are written back. For
                    // example, HasAppBinary = false clears Program from the download selection, and
                    // NotClearHolding = true sets NotClearHolding.
                    genusbdialog.HasAppBinary = true;//有应用二进制
                    //是否不擦除
                    genusbdialog.NotClearHolding = (com.UICore.DownloadConfig & Common.Comm.Downloads.Enum_DownloadConfig.NotClearHolding) != 0;
                    var usbctx = Common.App.MW.DialogEnter(genusbdialog);
                    if (genusbdialog.HasAppBinary) com.UICore.DownloadSelect |= Common.Comm.Downloads.Enum_DownloadSelect.Program;
                    else com.UICore.DownloadSelect &= ~Common.Comm.Downloads.Enum_DownloadSelect.Program; //下载时候，下载的数据
                    if (genusbdialog.NotClearHolding) com.UICore.DownloadConfig |= Common.Comm.Downloads.Enum_DownloadConfig.NotClearHolding;
                    else com.UICore.DownloadConfig &= ~Common.Comm.Downloads.Enum_DownloadConfig.NotClearHolding; //下载配置下载之前，是否不清除保持型存储器
                    // Yes writes the download file under the name and folder the dialog holds, once
                    // the link and objcopy tasks GenerateBin queued have left the compile system,
                    // behind the waiting dialog; a failed task leaves the compile unsuccessful and
                    // no file. As the download prepares inside OnCplEvent, the end is found by this
                    // handler of the last task's event, which runs after OnCplEvent (added later)
                    // has patched the user binary or cleared the success.
                    if (usbctx?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                    {
                        string usbfile = System.IO.Path.Combine(genusbdialog.SavedDirectory ?? string.Empty, genusbdialog.FileNameWithoutDirectory);
                        var usbprog = new Draverio.Dialogs.Projects.Downloads.GenerateUsbFileProgress { Message = usbfile };
                        var usbwait = new System.Threading.AutoResetEvent(false);
                        Common.Compile.GccTaskEventHandler usbev = (_s, _e) => { if (_e.Action != Common.Compile.Enum_GccTaskAction.Start && cpl.Count == 0 && !cpl.IsWorking && !Pro.IsGccWorking) usbwait.Set(); };
                        bool usbok = false;
                        cpl.Event += usbev;
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            try
                            {
                                if (cpl.Count > 0 || cpl.IsWorking || Pro.IsGccWorking) usbwait.WaitOne();
                                usbok = Pro.IsCompileSuccessed && downrunner.CreateFile(usbfile);
                            }
                            finally { cpl.Event -= usbev; usbprog.Progress = 100; usbprog.Done = true; }
                        });
                        new Draverio.Dialogs.Projects.Downloads.GenerateUsbFileWaitingDialog(usbprog).ShowDialog();
                        if (usbok) App.MW.ShowUnder(usbfile, Common.MessageBoxs.Enum_MessageBoxIcon.Successful);
                        else App.MW.ShowError(Resources.MC_Generated_Failed);
                    }
                    break;
                case Enum_ProjectProgressEndToDo.Monitor:
                    Pro.MonitorPrepare();
                    break;
                case Enum_ProjectProgressEndToDo.Export:
                    // ProgEndToDo is reset before the export starts, so that a later progress end
                    // does not repeat this action.
                    Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None; //改变为正常
                    Pro.ExportStart();
                    break;
                case Enum_ProjectProgressEndToDo.ExtensionDetect:
                    ExtensionDetect();
                    break;
                case Enum_ProjectProgressEndToDo.Close:
                    // ProgEndToDo is reset before the project closes, for the same reason.
                    Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.None; //改变为正常
                    CloseProject();
                    break;
                case Enum_ProjectProgressEndToDo.AIFixError:
                    // Set by the AI fix commands before they compile (MainCommander).
                    (App.MW as MainWindow)?.errorlist.FixAllErrors();
                    break;
                case Enum_ProjectProgressEndToDo.CloseApp:
                    App.MW.Close();
                    break;
            }
        }
        /// <summary>
        /// Runs the built simulation library and monitors it over its own link (the Simulate way,
        /// whose core is the simulation); a link still monitoring the PLC is cut first.
        /// </summary>
        void SimulateStart()
        {
            try
            {
                sim.Start();
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                return;
            }
            if (com.IsAlive)
            {
                com.AbortForReason("仿真开始前，关闭监视。");
                for (int i = 0; i < 50 && com.IsAlive; i++) System.Threading.Thread.Sleep(100);
            }
            // A link still running keeps its way, so the simulation is stopped and the switch reported as failed.
            if (com.IsAlive)
            {
                sim.Abort();
                App.MW.ShowUnder(Resources.Message_SimulatePrepareFailed, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                return;
            }
            com.Clear();
            com.Way = com.Ways.FirstOrDefault(_way => _way.E == Common.Comm.Enum_CommWay.Simulate);
            com.StartForReason("仿真开始。");
            App.MW.IsSimulating = true;
            MonitorStart(Enum_ProjectStatus.Simulating);
        }

        /// <summary>
        /// Monitoring begins on the running link: the project and its views go to monitor mode,
        /// the runner reads the values the open views show and the viewer shows them.
        /// </summary>
        void MonitorStart(Enum_ProjectStatus status)
        {
            Pro.ProjectStatus = status;
            Pro.Status = Common.Programs.Ladders.Enum_LadStatus.Monitor;
            App.MW.IsMonitor = true;
            // The runner reads them each time the line's queue runs empty (its Paused).
            comrunner.E = Common.Comm.Enum_ICommRunner.Monitor;
            comviewer.Start();
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The link has stopped: the project and its views go back to editing.
        /// </summary>
        void MonitorStop()
        {
            comviewer.Stop();
            if (comrunner.E == Common.Comm.Enum_ICommRunner.Monitor) comrunner.E = Common.Comm.Enum_ICommRunner.Free;
            App.MW.IsMonitor = false;
            App.MW.IsSimulating = false;
            if (Pro == null) return;
            Pro.Status = Common.Programs.Ladders.Enum_LadStatus.Editable;
            Pro.ProjectStatus = Enum_ProjectStatus.None;
        }

        /// <summary>
        /// A finished wizard runs on the sync thread (the Wizard task through a WizardRunner), as
        /// the project's progress, and makes its table or entry.
        /// </summary>
        void OnWizardFinished(object sender, Draverio.Wizard.WizardCore core)
        {
            if (Pro == null) return;
            // A running progress refuses the wizard's run; the user is told so.
            if (Pro.Progress != null) { App.MW.ShowUnder(Resources.Message_BusyBackwork); return; }
            var runner = new WizardRunner(core);
            Pro.StartProgress(runner.Progress);
            var task = Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.Wizard);
            task.Lad = Pro.Main;
            task.Progress = runner.Progress;
            Pss.Add(task);
        }

        /// <summary>
        /// 工程进度开始时
        /// </summary>
        void OnProjectProgressStart(object sender, Common.ProjectProgressEventArgs e)
        {
            // Makes WPF re-query CanExecute, so command states update as soon as a progress
            // starts.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            ProgressStart?.Invoke(this, e);
        }
    }
}
