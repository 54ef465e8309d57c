/*
 * Lets code that expects a main window run without one: most getters return null, zero, false, an
 * empty array or a Cancel result, and setters, events and most methods discard what they get. A
 * few members do real work. A 20 ms dispatcher timer copies the project's progress value into
 * MainCore's schedule dialog. DialogEnter and DialogEnterAsync show only the progress-schedule and
 * expansion-module report dialogs, each in a plain window. OnDialogYes and OnDialogNo close that
 * window; on Yes the report's detected devices are applied, and if a download is running either
 * handler moves it to its password stage. SyncLock ends a load or translator progress.
 */
using Draverio.Common;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Mains.MainTabs;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Mains.ValLists.ValPaths;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.Focus;
using Draverio.Dialogs.Projects.Params.ExMods;
using Draverio.Files.SR3;
using Draverio.View.Mains.ErrorLists;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Draverio.Common.CAD;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Dialogs;
using Draverio.Common.Files.SR3;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.SFCs;
using System.Windows.Threading;
using System.Threading.Tasks;
using Draverio.Dialogs.Progresses;
using Draverio.Common.Collection;

namespace Draverio
{
    /// <summary>
    /// Every IQList&lt;Canvas&gt; member reports an empty list: Count is 0 and the indexer gives
    /// null for any id.
    /// </summary>
    public class VirtualMainWindow : DependencyObject, IMainWindow, IQList<Canvas>, IDisposable
    {
        /// <summary>
        /// Created and started in the constructor and set to null by Dispose, so a second Dispose
        /// call does nothing.
        /// </summary>
        DispatcherTimer timer;

        /// <summary>
        /// Polling starts at once. A DispatcherTimer belongs to the dispatcher of the thread that
        /// creates it, so ticks only arrive while that thread pumps messages.
        /// </summary>
        public VirtualMainWindow()
        {
            this.timer = new DispatcherTimer();
            // 20 ms allows up to 50 progress updates per second.
            this.timer.Interval = TimeSpan.FromMilliseconds(20);
            this.timer.Tick += OnTimer;
            this.timer.Start();
        }

        /// <summary>
        /// Removing the Tick handler drops the timer's reference to this instance as well as
        /// stopping it.
        /// </summary>
        public void Dispose()
        {
            if (null != this.timer)
            {
                this.timer.Stop();
                this.timer.Tick -= OnTimer;
                this.timer = null;
            }
        }

        /// <summary>
        /// Each tick reads MainCore's schedule dialog, then copies the current progress value into
        /// it. With no project or no active progress the dialog is left as it was.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            var schedialog = ((MainCore)Common.App.MC).schedialog;

            // The null-conditional chain covers both a missing project and a project that has no
            // progress running.
            if (Common.App.MC?.Pro?.Progress != null)
            {
                var progress = Common.App.MC.Pro.Progress;
                schedialog.UpdatePercentage(progress.GetValue());
            }
        }

        Canvas IQList<Canvas>.this[int id] => null;

        /// <summary>
        /// Taken from the current WPF Application, so it is null when no Application exists.
        /// </summary>
        Dispatcher IMainWindow.Dispatcher => System.Windows.Application.Current?.Dispatcher;

        /// <summary>
        /// Size, maximise and view-state members report zero, false, null or the enum default, as
        /// for a window that is never laid out.
        /// </summary>
        double IMainWindow.ActualWidth => 0;

        double IMainWindow.ActualHeight => 0;

        bool IMainWindow.IsFullScreenMaximize => false;

        Size? IMainWindow.MaximizeSize => null;

        Vector? IMainWindow.MaximizeTopLeftFixed => null;

        Enum_MainViewState IMainWindow.MainViewState => default;

        /// <summary>
        /// The setter discards the value, so a read straight after an assignment still gives an
        /// empty string; the two message properties below behave the same way.
        /// </summary>
        string IMainWindow.UnderlineMessage { get => string.Empty; set { } }

        string IMainWindow.LocationMessage { get => string.Empty; set { } }

        string IMainWindow.ObjectMessage { get => string.Empty; set { } }

        /// <summary>
        /// Flags read false whatever is assigned, so code that sets IsMonitor or IsSimulating here
        /// and reads it back sees false.
        /// </summary>
        bool IMainWindow.IsMonitor { get => false; set { } }

        bool IMainWindow.IsSimulating { get => false; set { } }

        bool IMainWindow.IsSingleUsed { get => false; set { } }

        /// <summary>
        /// Reads 1 whatever is assigned, which keeps scale arithmetic in callers neutral.
        /// </summary>
        double IMainWindow.Scale { get => 1; set { } }

        bool IMainWindow.IsSlowerUpdateLadder { get => false; set { } }

        /// <summary>
        /// Each read returns a new zero-length array; arrays are fixed size, so calling Add on the
        /// returned list throws.
        /// </summary>
        IList<double> IMainWindow.NormalizeScales => new double[] { };

        IList<IMCommander> IMainWindow.Commanders => new IMCommander[] { };

        /// <summary>
        /// The view and window accessors all return null, so callers must check before using them.
        /// </summary>
        IMainTab IMainWindow.MainTab => null;

        ILadView IMainWindow.LadView => null;

        IFuncBlockView IMainWindow.FbkView => null;

        IModbusView IMainWindow.MbsView => null;

        IValElemWindow IMainWindow.ValElem => null;

        IValMoniWindow IMainWindow.ValMoni => null;

        int IMainWindow.DialogCount => 0;

        int IMainWindow.UnderDelay { get => 0; set { } }

        ICAD IMainWindow.CAD => null;

        ICommand IMainWindow.CfcCommand { get => null; set { } }

        int IQList<Canvas>.Count => 0;

        ISfcView IMainWindow.SfcView => null;

        /// <summary>
        /// The empty add and remove bodies store no handlers, so none of these events ever fires.
        /// Dialog buttons are wired straight to OnDialogYes and OnDialogNo instead.
        /// </summary>
        event RoutedEventHandler IMainWindow.DialogYes { add { } remove { } }
        event RoutedEventHandler IMainWindow.DialogNo { add { } remove { } }
        event RoutedEventHandler IMainWindow.MsgBoxYes { add { } remove { } }
        event RoutedEventHandler IMainWindow.MsgBoxNo { add { } remove { } }
        event RoutedEventHandler IMainWindow.MsgBoxCancel { add { } remove { } }
        event RoutedEventHandler IMainWindow.UnderYes { add { } remove { } }
        event RoutedEventHandler IMainWindow.UnderNo { add { } remove { } }

        /// <summary>
        /// Layered UI elements are neither stored nor tracked: Add, Remove, Raise, Move and Clear
        /// do nothing, GetEnums returns an empty array and GetLv returns -1.
        /// </summary>
        void IMainWindow.Add(int lv, FrameworkElement ui)
        {
        }

        /// <summary>
        /// The folder is not kept; GetProjTreeFolders still returns an empty array afterwards.
        /// </summary>
        void IMainWindow.AddProjTreeFolder(string foldername, string path, bool usepassword, MD5String password)
        {
        }

        /// <summary>
        /// The handler is not stored, so it is never called, and RemoveWinDeviceChangedListener has
        /// nothing to remove.
        /// </summary>
        void IMainWindow.AddWinDeviceChangedListener(EventHandler handler)
        {
        }

        void IMainWindow.ApplyErrorItems(IEnumerable items)
        {
        }

        void IMainWindow.ApplyPrinterSetting(FlowDocument doc)
        {
        }

        /// <summary>
        /// Reports -1 with a null folder for every call.
        /// </summary>
        int IMainWindow.CheckFolderChange(out IProjTreeFolder errorfolder)
        {
            errorfolder = null;
            return -1;
        }

        /// <summary>
        /// The continuation is never invoked, so work a caller defers until after the password
        /// check does not run here; the two overloads below behave the same.
        /// </summary>
        void IMainWindow.CheckPassword(object obj, Action next)
        {
            return;
        }

        void IMainWindow.CheckPassword(IEnumerable<object> objs, Action next)
        {
            return;
        }

        void IMainWindow.CheckPassword(IEnumerable<IProjTreeItem> items, Action next)
        {
            return;
        }

        void IMainWindow.Clear(int lv)
        {
        }

        void IMainWindow.Close()
        {
        }

        void IMainWindow.CloseDock()
        {
        }

        /// <summary>
        /// Both overloads return a new timer bound to the calling thread's dispatcher. The timer is
        /// not started, and DisposeDispatcherTimer does not stop it.
        /// </summary>
        DispatcherTimer IMainWindow.CreateDispatcherTimer()
        {
            return new DispatcherTimer();
        }

        DispatcherTimer IMainWindow.CreateDispatcherTimer(DispatcherPriority priority)
        {
            return new DispatcherTimer(priority);
        }

        /// <summary>
        /// Open ignores the element and IsOpened always reports false, so the expand panel never
        /// counts as open.
        /// </summary>
        void IMainWindow.DataGridExpand_Close()
        {
        }

        bool IMainWindow.DataGridExpand_IsOpened()
        {
            return false;
        }

        void IMainWindow.DataGridExpand_Open(FrameworkElement fe)
        {
        }

        /// <summary>
        /// Neither close method touches windows opened by DialogEnter. Those windows close through
        /// OnDialogYes, OnDialogNo or the window itself.
        /// </summary>
        void IMainWindow.DialogClose()
        {
        }

        void IMainWindow.DialogCloseAll()
        {
        }

        void IMainWindow.CloseDownLoadDialog()
        {
        }

        /// <summary>
        /// Shows only the two handled dialog types; any other element is not displayed and gets a
        /// context whose result is Cancel. For a handled type the Yes and No handlers are attached
        /// first. The window then runs modally inside Dispatcher.Invoke, so this call does not
        /// return until the window closes.
        /// </summary>
        IDialogContext IMainWindow.DialogEnter(FrameworkElement ui)
        {
            var context = new Draverio.Dialogs.DialogContext();
            context.MessageBoxResult = Enum_MessageBoxResult.Cancel;
            if (ui is ProgressScheduleDialog || ui is ExModDetectReportDialog)
            {
                // The handlers are static and detach themselves when they run, so each entry
                // attaches one pair and that pair is removed by whichever button is pressed.
                if (ui is IDialog dialog)
                {
                    dialog.Yes += OnDialogYes;
                    dialog.No += OnDialogNo;
                }

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate ()
                {
                    // SizeToContent makes the window fit the dialog, and the window opens centred
                    // on the screen.
                    var win = new Window() { Content = ui, WindowStartupLocation = WindowStartupLocation.CenterScreen, SizeToContent = SizeToContent.WidthAndHeight };
                    win.ShowDialog();
                }));

                // Set after the window has closed, whichever button was pressed. The real outcome
                // is carried out by the handlers, not read from this result.
                context.MessageBoxResult = Enum_MessageBoxResult.No;
            }
            return context;
        }

        /// <summary>
        /// Like DialogEnter, but BeginInvoke only queues the window and Show is modeless. The
        /// method returns, with No already set, before the window may even exist, so the caller
        /// cannot wait on it.
        /// </summary>
        IDialogContext IMainWindow.DialogEnterAsync(FrameworkElement ui)
        {
            var context = new Draverio.Dialogs.DialogContext();
            context.MessageBoxResult = Enum_MessageBoxResult.Cancel;
            if (ui is ProgressScheduleDialog || ui is ExModDetectReportDialog)
            {
                if (ui is IDialog dialog)
                {
                    dialog.Yes += OnDialogYes;
                    dialog.No += OnDialogNo;
                }

                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    var win = new Window() { Content = ui, WindowStartupLocation = WindowStartupLocation.CenterScreen, SizeToContent = SizeToContent.WidthAndHeight };
                    win.Show();
                }));

                context.MessageBoxResult = Enum_MessageBoxResult.No;
            }
            return context;
        }

        /// <summary>
        /// Steps run in this order: clear MainCore's report-open flag, detach both handlers so a
        /// later click cannot run them again, and close the hosting window. Only then is report
        /// data applied. For a progress-schedule dialog the handler stops after closing the window.
        /// </summary>
        internal static void OnDialogYes(object sender, RoutedEventArgs e)
        {
            var mc = Common.App.MC as MainCore;
            mc.exmodreportopen = false;
            if (sender is IDialog dialog)
            {
                dialog.Yes -= OnDialogYes;
                dialog.No -= OnDialogNo;
            }

            if (sender is FrameworkElement fe)
            {
                // The dialog is the Content of the Window made in DialogEnter, so its Parent is
                // that window.
                if(fe.Parent is Window wnd)
                {
                    wnd.Close();
                }
            }
            if (sender is ExModDetectReportDialog exmodDialog)
            {
                // prj stays null when no download is running, so in that case the device is
                // written only into the params.
                var prj = default(IProject);
                var para = default(IProjectParams);
                // A missing report, or one where everything matches, ends the handler here. No
                // pair is applied and this handler starts no download stage.
                if(null == exmodDialog.Report)
                {
                    return ;
                }

                if(exmodDialog.Report.IsAllSame)
                {
                    return ;
                }

                // With the download runner free, changes go into the params dialog's Core, which
                // MakeSureParamsDialog prepares first. During a download they go into the live
                // project and its Para.
                if(mc.downrunner.IsFree)
                {
                    mc.MakeSureParamsDialog();
                    para = mc.paramsdialog.Core;
                }
                else
                {
                    prj = mc.Pro;
                    para = prj.Para;
                }

                // Pairs of other kinds are skipped. Example: an ExpansionUnit pair whose
                // Result.Type is null sets IsUsed to false and leaves the unit's Type as it was.
                foreach(var p in exmodDialog.Report.Pairs)
                {
                    switch(p.E)
                    {
                        // A device pair sets the project device only during a download, but always
                        // sets NewDevice on whichever params were chosen above.
                        case Enum_ExpanisonPair.Device:
                            {
                                if(null != prj)
                                {
                                    prj.Device = p.ActualDevice;
                                }

                                if(null != para)
                                {
                                    para.NewDevice = p.ActualDevice;
                                }
                            }
                            break;
                        case Enum_ExpanisonPair.ExpansionUnit:
                            {
                                if(null != p.Unit)
                                {
                                    if(null == p.Result || null == p.Result.Type)
                                    {
                                        p.Unit.IsUsed = false;
                                    }
                                    else
                                    {
                                        p.Unit.IsUsed = true;
                                        p.Unit.Type = p.Result.Type;
                                    }
                                }

                            }
                            break;
                    }
                }

                // The SR3 setup and the next stage apply only while a download is running.
                if(!mc.downrunner.IsFree)
                {
                    // Comments are left out of the SR3 save unless the Comment flag is set in
                    // DownloadSelect. A project not saved as SR3 has its saver cleared, so nothing
                    // stale from an earlier run is reused.
                    if(mc.Pro.IsSaveAsSR3Format())
                    {
                        mc.Pro.SR3Saver = new SR3Saver(false);
                        if(Enum_DownloadSelect.Comment != (mc.com.UICore.DownloadSelect & Enum_DownloadSelect.Comment))
                        {
                            mc.Pro.SR3Saver.DontSaveComment();
                        }
                    }
                    else
                    {
                        mc.Pro.SR3Saver = null;
                    }

                    // The next stage runs on a pool thread rather than in this dispatcher handler.
                    // That way the UI thread is not held by the password stage.
                    Task.Factory.StartNew(() =>
                    {
                        // The returned task is not kept, so this handler neither waits for the
                        // stage nor sees its outcome.
                        mc.downrunner.IvNextStage(Enum_IDownloadRunner.Quest_DownloadPassword);
                    });
                }
            }
        }

        /// <summary>
        /// Runs the same cleanup as OnDialogYes, in the same order, but applies none of the
        /// report's pairs.
        /// </summary>
        internal static void OnDialogNo(object sender, RoutedEventArgs e)
        {
            var mc = Common.App.MC as MainCore;
            mc.exmodreportopen = false;
            if (sender is IDialog dialog)
            {
                dialog.Yes -= OnDialogYes;
                dialog.No -= OnDialogNo;
            }

            if (sender is FrameworkElement fe)
            {
                if (fe.Parent is Window wnd)
                {
                    wnd.Close();
                }
            }
            // Declining applies no detected devices, but an active download still resumes at the
            // same password stage as Yes, with the same SR3 setup.
            if (sender is ExModDetectReportDialog exmodDialog)
            {
                if (!mc.downrunner.IsFree)
                {
                    if (mc.Pro.IsSaveAsSR3Format())
                    {
                        mc.Pro.SR3Saver = new SR3Saver(false);
                        if (Enum_DownloadSelect.Comment != (mc.com.UICore.DownloadSelect & Enum_DownloadSelect.Comment))
                        {
                            mc.Pro.SR3Saver.DontSaveComment();
                        }
                    }
                    else
                    {
                        mc.Pro.SR3Saver = null;
                    }

                    Task.Factory.StartNew(() =>
                    {
                        mc.downrunner.IvNextStage(Enum_IDownloadRunner.Quest_DownloadPassword);
                    });
                }
            }
        }

        /// <summary>
        /// Runs the action synchronously on the application dispatcher. When there is no
        /// Application it is skipped without error.
        /// </summary>
        void IMainWindow.DispatcherInvoke(Action action)
        {
            System.Windows.Application.Current?.Dispatcher?.Invoke(action);
        }

        void IMainWindow.DisposeDispatcherTimer(DispatcherTimer timer)
        {
        }

        void IMainWindow.DockShow(int dockid)
        {
        }

        void IMainWindow.DockClose_UserControl(Type type)
        {
        }

        void IMainWindow.EnterSingleUsedMode()
        {
        }

        void IMainWindow.FindNext()
        {
        }

        void IMainWindow.FindPrevious()
        {
        }

        void IMainWindow.Focus(Enum_GlobalFocusTarget target)
        {
        }

        /// <summary>
        /// Tab and selection queries return empty arrays or null, so loops over them run zero
        /// times.
        /// </summary>
        IEnumerable<IValElemTabItem> IMainWindow.GetAllValElemTabItems()
        {
            return new IValElemTabItem[] { };
        }

        IEnumerable<UIElement> IMainWindow.GetEnums(int lv)
        {
            return new UIElement[] { };
        }

        /// <summary>
        /// Unlike most getters, this one returns a working creator, a new instance on each call;
        /// GetWarningItemCreator works the same way.
        /// </summary>
        IErrorItemCreator IMainWindow.GetErrorItemCreator()
        {
            return new Draverio.View.Mains.ErrorLists.ErrorItemCreator();
        }

        /// <summary>
        /// Always empty, because ApplyErrorItems discards the items it is given.
        /// </summary>
        IList IMainWindow.GetErrorItems()
        {
            return new IErrorItem[] { };
        }

        IInputElement IMainWindow.GetFocusTarget(Enum_GlobalFocusTarget target)
        {
            return null;
        }

        IHelpPage IMainWindow.GetHelpHomePage()
        {
            return null;
        }

        /// <summary>
        /// -1 is returned for any element, in line with Add never storing anything.
        /// </summary>
        int IMainWindow.GetLv(FrameworkElement ui)
        {
            return -1;
        }

        /// <summary>
        /// Every element reports the origin point.
        /// </summary>
        Point IMainWindow.GetPos(int lv, FrameworkElement ui)
        {
            return new Point();
        }

        IList<string> IMainWindow.GetPouFolders(IPousTreeItem treeitem)
        {
            return new string[] { };
        }

        IPousTreeItem IMainWindow.GetPousTreeItem()
        {
            return null;
        }

        object IMainWindow.GetProjTreeData(string path)
        {
            return null;
        }

        object IMainWindow.GetProjTreeData(DragEventArgs e)
        {
            return null;
        }

        IEnumerable<IProjTreeFolder> IMainWindow.GetProjTreeFolders()
        {
            return new IProjTreeFolder[] { };
        }

        IProjTreeItem IMainWindow.GetProjTreeSelectedItem()
        {
            return null;
        }

        IEnumerable<ILadArgVal> IMainWindow.GetSelectedLadArgItems()
        {
            return new ILadArgVal[] { };
        }

        IEnumerable<IValElemItem> IMainWindow.GetSelectedValElemItems()
        {
            return new IValElemItem[] { };
        }

        IEnumerable<IValInitItem> IMainWindow.GetSelectedValInitItems()
        {
            return new IValInitItem[] { };
        }

        IEnumerable<IValMoniItem> IMainWindow.GetSelectedValMoniItems()
        {
            return new IValMoniItem[] { };
        }

        IEnumerable<IValPathItem> IMainWindow.GetSelectedValPathItems()
        {
            return new IValPathItem[] { };
        }

        IValElemTabItem IMainWindow.GetTabItem(IValElemList list)
        {
            return null;
        }

        IValInitTabItem IMainWindow.GetTabItem(IValInitList list)
        {
            return null;
        }

        IValMoniTabItem IMainWindow.GetTabItem(IValMoniList list)
        {
            return null;
        }

        IValElemTabItem IMainWindow.GetValElemTabItem()
        {
            return null;
        }

        IValInitTabItem IMainWindow.GetValInitTabItem()
        {
            return null;
        }

        IValMoniTabItem IMainWindow.GetValMoniTabItem()
        {
            return null;
        }

        IValPathTabItem IMainWindow.GetValPathTabItem()
        {
            return null;
        }

        /// <summary>
        /// No quick tendency box exists here; both GetVPSBoxCore and NewVPSBoxCore return null.
        /// </summary>
        MQuickTendencyBoxCore IMainWindow.GetVPSBoxCore()
        {
            return null;
        }

        IWarningItemCreator IMainWindow.GetWarningItemCreator()
        {
            return new Draverio.View.Mains.ErrorLists.WarningItemCreator();
        }

        /// <summary>
        /// Help navigation keeps no history, and Help_CanBack and Help_CanNext always report false.
        /// </summary>
        void IMainWindow.Help_Back()
        {
        }

        bool IMainWindow.Help_CanBack()
        {
            return false;
        }

        bool IMainWindow.Help_CanNext()
        {
            return false;
        }

        void IMainWindow.Help_Enter(string url)
        {
        }

        void IMainWindow.Help_FindStart(string url, string findtext)
        {
        }

        void IMainWindow.Help_Home()
        {
        }

        void IMainWindow.Help_Next()
        {
        }

        void IMainWindow.ImeEnglish()
        {
        }

        /// <summary>
        /// Both element filters report false, so no view is narrowed to commented or used elements.
        /// </summary>
        bool IMainWindow.IsOnlyShowElementCommented()
        {
            return false;
        }

        bool IMainWindow.IsOnlyShowElementUsed()
        {
            return false;
        }

        void IMainWindow.IvFbk(IFuncBlock fbk, Enum_IFuncBlockEvent e)
        {
        }

        void IMainWindow.IvLad(ILad lad, Enum_ILadEvent e)
        {
        }

        /// <summary>
        /// The ladder value popup never opens: Open ignores the element and IsOpened always reports
        /// false.
        /// </summary>
        void IMainWindow.LadValPopup_Close()
        {
        }

        bool IMainWindow.LadValPopup_IsOpened()
        {
            return false;
        }

        void IMainWindow.LadValPopup_Open(FrameworkElement fe)
        {
        }

        /// <summary>
        /// Reports false, since there is no real window to bring forward.
        /// </summary>
        bool IMainWindow.Activate() => false;

        /// <summary>
        /// Created on the first read of Pp and reused on every later read.
        /// </summary>
        MProgressBar pp;

        /// <summary>
        /// A bar that is never shown, so the sync tasks can still reset it.
        /// </summary>
        MProgressBar IMainWindow.Pp => pp ??= new MProgressBar();

        /// <summary>
        /// Releases the load or translator lock as the window does.
        /// </summary>
        void IMainWindow.SyncLock(IProjectProgress progress)
        {
            // Ends the progress only when it is the project's current progress and is a load or
            // translator progress. Any other kind, a progress that has already been replaced, or a
            // missing project leaves the state alone.
            var pro = Common.App.MC?.Pro;
            if (pro != null && pro.Progress == progress
                && (progress is Draverio.Core.Progresses.LoadProgress || progress is Draverio.Core.Progresses.TranslatorProgress))
                pro.EndProgress();
        }

        /// <summary>
        /// Refresh hooks do nothing because there is no view to update.
        /// </summary>
        void IMainWindow.RefreshTreeView() { }

        void IMainWindow.RefreshFindResults(IProjectProgress progress) { }

        void IMainWindow.RefreshReplaceResults(IProjectProgress progress) { }

        void IMainWindow.RefreshLogicMachineEdit(ILad lad) { }

        void IMainWindow.RemoveLogicMachineEdit(ILad lad) { }

        void IMainWindow.RefreshDAInfoEdit() { }

        void IMainWindow.RefreshApplylabels() { }

        void IMainWindow.RefreshCreateUndefinedLabels() { }

        void IMainWindow.RefreshCodeSysLib() { }

        void IMainWindow.RefreshCodeSys() { }

        void IMainWindow.SetValElemTabItem(IValElemTabItem item) { }

        void IMainWindow.LadValPopup_Select(object obj)
        {
        }

        void IMainWindow.LadValPopup_Update()
        {
        }

        void IMainWindow.Move(int lv0, int lv1, FrameworkElement ui)
        {
        }

        MQuickTendencyBoxCore IMainWindow.NewVPSBoxCore()
        {
            return null;
        }

        /// <summary>
        /// The formatted text is discarded and no output pane is written.
        /// </summary>
        void IMainWindow.Output(string format, params object[] args)
        {
        }

        /// <summary>
        /// Opening, saving and wizard bracketing calls do nothing, so no begin call needs a
        /// matching end call here.
        /// </summary>
        void IMainWindow.ProjectOpeningBegin()
        {
        }

        void IMainWindow.ProjectOpeningEnd()
        {
        }

        void IMainWindow.ProjectSaveingBegin()
        {
        }

        void IMainWindow.ProjectSaveingEnd()
        {
        }

        void IMainWindow.ProjTreeLoadFile()
        {
        }

        void IMainWindow.ProjTreeSaveFile(ProjectHeader header)
        {
        }

        void IMainWindow.Raise(int lv, FrameworkElement ui)
        {
        }

        void IMainWindow.Remove(int lv, FrameworkElement ui)
        {
        }

        void IMainWindow.RemoveValPathItems(IEnumerable<IValPathItem> items)
        {
        }

        void IMainWindow.RemoveWinDeviceChangedListener(EventHandler handler)
        {
        }

        void IMainWindow.ReplaceAll()
        {
        }

        void IMainWindow.ReplaceSelection()
        {
        }

        void IMainWindow.ResetProjTree(bool reserved_folders)
        {
        }

        void IMainWindow.SetProjTreeFolder(IProjTreeFolder oldfolder, IProjTreeFolder newfolder)
        {
        }

        /// <summary>
        /// The CAD editor is never shown; the CAD accessor returns null.
        /// </summary>
        void IMainWindow.ShowCADEditor()
        {
        }

        /// <summary>
        /// Every message-box method returns Cancel without showing anything, so callers that branch
        /// on Yes or No take their cancel path.
        /// </summary>
        Enum_MessageBoxResult IMainWindow.ShowError(string message)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBox(string message)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBox(string message, Enum_MessageBoxButton button)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBox(string message, Enum_MessageBoxIcon icon)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBox(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBox(string message, string caption, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        /// <summary>
        /// Returns at once rather than waiting for the user, with the same Cancel result.
        /// </summary>
        Enum_MessageBoxResult IMainWindow.ShowMsgBoxAndWait(string message)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBoxAndWait(string message, Enum_MessageBoxButton button)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBoxAndWait(string message, Enum_MessageBoxIcon icon)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBoxAndWait(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowMsgBoxAndWait(string message, string caption, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        /// <summary>
        /// Nothing is printed, and the paginator callback is never invoked.
        /// </summary>
        void IMainWindow.ShowPrinterDialog(FlowDocument doc, Func<DocumentPaginator, DocumentPaginator> paginator_boxed)
        {
        }

        /// <summary>
        /// ShowUnder returns Cancel and shows nothing; the Under events never fire either.
        /// </summary>
        Enum_MessageBoxResult IMainWindow.ShowUnder(string message)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowUnder(string message, Enum_MessageBoxButton button)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowUnder(string message, Enum_MessageBoxIcon icon)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowUnder(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        /// <summary>
        /// Cancel matches neither Yes nor No, so a two-way check on this result sees neither
        /// answer.
        /// </summary>
        Enum_MessageBoxResult IMainWindow.ShowYesNo(string message)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        Enum_MessageBoxResult IMainWindow.ShowYesNoCancel(string message)
        {
            return Enum_MessageBoxResult.Cancel;
        }

        void IMainWindow.UpdateCodeSysTree()
        {
        }

        void IMainWindow.UpdateCompare()
        {
        }

        void IMainWindow.UpdateDock()
        {
        }

        /// <summary>
        /// Find and replace updates are ignored; FindNext, ReplaceAll and the other search calls do
        /// nothing either.
        /// </summary>
        void IMainWindow.UpdateFind(IFindTask task)
        {
        }

        void IMainWindow.UpdateFind(FuncBlockChangedEventArgs e)
        {
        }

        void IMainWindow.UpdateFind()
        {
        }

        void IMainWindow.UpdateReplace(IReplaceTask task)
        {
        }

        void IMainWindow.UpdatePathAfterFolderChanged()
        {
        }

        void IMainWindow.UpdateProjTreeInsts()
        {
        }

        void IMainWindow.UpdateSingleUsedMode()
        {
        }

        void IMainWindow.WizardBegin()
        {
        }

        void IMainWindow.WizardEnd()
        {
        }

        /// <summary>
        /// A language change triggers no relabelling here.
        /// </summary>
        void IMainWindow.IvLangChanged()
        {

        }

        /// <summary>
        /// Does nothing with the list it is given.
        /// </summary>
        public void DelayReset(IValElemList list)
        {
            
        }

        /// <summary>
        /// The task is neither read nor stored.
        /// </summary>
        public void UpdateBatchReplace(IBatchReplaceTask task)
        {
            
        }
    }
}
