/*
 * Handles the main window's own events: a periodic timer that decides when to auto-save,
 * auto-back-up and auto-compile the open project, keyboard and mouse overrides, and the buttons
 * and closing of modal dialogs. Open dialogs are tracked in two parallel lists, `dialogs` and
 * `dialogcontexts`, and each handler looks up a window's index in the first to reach its result in
 * the second. The remaining handlers relay notifications from the main tab, the project, function
 * blocks, plugins and the active CAD editor into view-state refreshes, project-tree resets and
 * title updates.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.Collection;
using Draverio.Common.Collection.Generics;
using Draverio.Common.Dialogs;
using Draverio.Common.Files.SR3;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.GCodes;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.MotionControls;
using Draverio.Common.UI;
using Draverio.Common.UI.Windows;
using Draverio.Dialogs;
using Draverio.Extensions.Interfaces;
using Draverio.GCode.SFCs;
using Draverio.View;
using Draverio.View.CAD;
using Draverio.View.GCode;
using Draverio.View.GXWorks3;
using Draverio.View.Mains.ErrorLists;
using Draverio.View.Mains.Finds;
using Draverio.View.Mains.Finds.ResultWindows;
using Draverio.View.Mains.Helps;
using Draverio.View.Mains.HelpTrees;
using Draverio.View.Mains.Ladders;
using Draverio.View.Mains.MainTabs;
using Draverio.View.Mains.Outputs;
using Draverio.View.Mains.ProjTrees;
using Draverio.View.Mains.ProjTrees.Dialogs;
using Draverio.View.Mains.Projs;
using Draverio.View.Mains.Rls;
using Draverio.View.Mains.Shows;
using Draverio.View.Mains.SysFiles;
using Draverio.View.Mains.ValLists;
using Draverio.View.Mains.Windows;
using Draverio.View.MotionControls;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.SFCs;
using Draverio.View.UDVs;
using Draverio.View.Works;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Draverio
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        /// <summary>
        /// Each tick counts down three fields and, when one reaches zero or below, sets a flag and
        /// reloads that countdown from the settings. The flags then pick one action: a compile that
        /// also carries the save or backup bits, a plain save, or a plain compile. For example,
        /// with AutoSaveTime 5 and minrem_save at 1, the countdown drops to 0, is_save becomes true
        /// and minrem_save is set back to 5.
        /// </summary>
        private void OnMinuteTimer(object sender, EventArgs e)
        {
            // All three flags start false on each tick, so a tick where no countdown expires only
            // moves the counters.
            bool is_save = false;
            bool is_autobackup = false;
            bool is_compile = false;

            // The nested ifs short-circuit, so the save countdown only moves while auto save is
            // on, nothing is in progress, the project has a filename and the upload runner is
            // idle.
            try
            {
                /* 只要工程不是::没有保存。 */
                if (App.MC.GS.IsAutoSave)
                    if (App.MC.Pro?.Progress == null)
                        if (!string.IsNullOrEmpty(App.MC.Pro?.Filename))
                            if (App.MC.UpRunner.IsFree)                 // 等待上传线程执行结束，可能正在进行编译，如果编译时间太长，自动保存时间需要加长
                                if (--this.minrem_save <= 0)
                                {
                                    is_save = true;
                                    minrem_save = App.MC.GS.AutoSaveTime;
                                }

                // The decrement sits left of `&&`, so the backup countdown moves on every tick. If
                // it expires while the runner is busy, it keeps going negative and fires on the
                // first tick the runner is free.
                if (--this.minrem_autobackup <= 0 && App.MC.UpRunner.IsFree)   // 等待上传线程执行结束，可能正在进行编译，如果编译时间太长，自动备份时间需要加长
                {
                    is_autobackup = true;
                    minrem_autobackup = App.MC.GS.AutoBackupTime;
                }
            }
            catch (Exception _Error)
            {
                App.Log.WriteDate("判定自动保存时出错：{0}", _Error.Message);
                App.Log.WriteLine(_Error.StackTrace);
            }

            try
            {
                // Unlike saving, the compile countdown does not wait for the upload runner. It
                // only needs auto check enabled and no progress running.
                if (App.MC.GS.IsAutoCheck)
                    if (App.MC.Pro?.Progress == null)
                        if (--this.minrem_compile <= 0)
                        {
                            is_compile = true;
                            minrem_compile = App.MC.GS.AutoCheckTime;
                        }
            }
            catch (Exception _Error)
            {
                App.Log.WriteDate("判定自动编译时出错：{0}", _Error.Message);
                App.Log.WriteLine(_Error.StackTrace);
            }

            /* 配置文件文件会强制保存 */
            if (is_autobackup)
            {
                // The files XML is loaded before the backup step and written back by SaveFilesXml
                // at the end of this method, so it brackets the save or compile in between.
                AlmeRo.App _App = Application.Current as AlmeRo.App;
                if (_App != null) _App.LoadFilesXml();

                // The backup path step only runs when App.MC is a MainCore; any other
                // implementation skips it.
                var _CE = App.MC as MainCore;
                if (_CE != null) _CE.ChangeProjectBackupFilePath_KeepBackupFile();
            }

            /* 需要进行编译的时刻 */
            if ((is_save || is_autobackup) && is_compile)
            {
                // Compile and save or backup are due together, so one compile with Synchronization
                // carries both. For example, with backup and compile due but not save, the setting
                // is IsRemoteMode, Synchronization, IsRemoteModeFull, ErrorForerun,
                // IsRemoteProject and Silence.
                Enum_ProjectCompileAttribute _Setting = 0;
                _Setting |= Enum_ProjectCompileAttribute.IsRemoteMode;
                _Setting |= Enum_ProjectCompileAttribute.Synchronization;
                _Setting |= Enum_ProjectCompileAttribute.IsRemoteModeFull;
                _Setting |= Enum_ProjectCompileAttribute.ErrorForerun;
                if (is_autobackup)
                {
                    _Setting |= Enum_ProjectCompileAttribute.IsRemoteProject;            // 自动备份文件后的编译是传送工程。
                }
                if (!is_save)
                {
                    _Setting |= Enum_ProjectCompileAttribute.Silence;                    // 自动备份文件后的编译是静默存储。
                }
                // `== true` treats a null Device or Cpu as non-traditional. On a traditional CPU,
                // ErrorForerun is always cleared, and IsRemoteModeFull stays only when online
                // download is allowed in traditional mode.
                if (App.MC.Pro?.Device?.Cpu?.Tranditional == true)      // 传统模式下不需要使用进行压缩结构体的操作。
                {
                    if (App.MC.Pro?.Device?.Cpu?.OnlineDownloadInTranditional != true)
                    {
                        _Setting &= ~Enum_ProjectCompileAttribute.IsRemoteModeFull;
                    }

                    _Setting &= ~Enum_ProjectCompileAttribute.ErrorForerun;
                }
                App.MC.Pro?.CompileEx(_Setting);
            }
            else if (is_save || is_autobackup)
            {
                if (App.MC.Pro != null)
                {
                    // Starts from the project's current save attribute and clears SaveAs, so the
                    // automatic save is never run as a save-as.
                    Enum_ProjectSaveAttribute _SaveAttribute = App.MC.Pro.SaveAttribute;
                    _SaveAttribute &= ~Enum_ProjectSaveAttribute.SaveAs;
                    // Backups is set exactly when the backup countdown expired. Silence is set
                    // only when the backup fired without a save, so when both fire the save is not
                    // silent.
                    if (is_autobackup)
                    {
                        _SaveAttribute |= Enum_ProjectSaveAttribute.Backups;        // 进行备份文件的保存。
                    }
                    else
                    {
                        _SaveAttribute &= ~Enum_ProjectSaveAttribute.Backups;
                    }
                    if (!is_save)
                    {
                        _SaveAttribute |= Enum_ProjectSaveAttribute.Silence;        // 静默保存时，进行正常提示时，只能是自动备份文件。
                    }
                    else
                    {
                        _SaveAttribute &= ~Enum_ProjectSaveAttribute.Silence;       // 正常传输时是非静默操作。
                    }
                    App.MC.Pro.SaveSync(_SaveAttribute);
                }
            }
            else if (is_compile)
            {
                // Compile alone: the flags are the same as in the combined case but without
                // Synchronization, IsRemoteProject or Silence. The traditional-CPU trimming that
                // follows is identical.
                Enum_ProjectCompileAttribute _Setting = 0;
                _Setting |= Enum_ProjectCompileAttribute.IsRemoteMode;
                _Setting |= Enum_ProjectCompileAttribute.IsRemoteModeFull;
                _Setting |= Enum_ProjectCompileAttribute.ErrorForerun;

                if (App.MC.Pro?.Device?.Cpu?.Tranditional == true)
                {
                    if (App.MC.Pro?.Device?.Cpu?.OnlineDownloadInTranditional != true)
                    {
                        _Setting &= ~Enum_ProjectCompileAttribute.IsRemoteModeFull;
                    }

                    _Setting &= ~Enum_ProjectCompileAttribute.ErrorForerun;
                }
                App.MC.Pro?.CompileEx(_Setting);
            }

            // Runs after whichever action was chosen, pairing with the LoadFilesXml call at the
            // start of the backup step.
            if (is_autobackup)
            {
                AlmeRo.App _App = Application.Current as AlmeRo.App;
                if (_App != null) _App.SaveFilesXml();
            }
        }


        /// <summary>
        /// While maximized, records the new size and the screen position of the window's origin.
        /// PointToScreen throws when the window has no presentation source; the empty catch then
        /// leaves the offset at (0,0).
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            if (WindowState == System.Windows.WindowState.Maximized)
            {
                Point _SizeFixed = new Point(0, 0);
                try
                {
                    _SizeFixed = this.PointToScreen(new Point(0, 0));
                }
                catch (Exception)
                {
                }
                this.MaximizeSize = sizeInfo.NewSize;
                this.MaximizeTopLeftFixed = (Vector)_SizeFixed;
            }
        }
        /// <summary>
        /// WPF reports Alt as Key.System, with the real key in SystemKey.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (e.Key == Key.System)
            {
                Key _SystemKey = e.SystemKey;
                switch (_SystemKey)
                {
                    case Key.LeftAlt:
                    case Key.RightAlt:
                        // Alt is taken over only when no dialog is open and the standard layout is
                        // active. Marking it handled stops later handlers, and the custom menu bar
                        // then enters its Alt mode.
                        if (this.dialogcontexts.Count() <= 0 && App.MC.GS.LayoutStyle == Enum_LayoutStyle.Standard)
                        {
                            e.Handled = true;

                            this.widget.MenuBar.AltHere();
                            widget.AltModeOpen();
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Escape acts only on the topmost dialog, and only when it is an MWindow. IDialog content
        /// goes through OnDialogNo, which resolves the same window through FindAncestor from the
        /// content; any other content is closed by DialogClose.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Escape)
            {
                FrameworkElement _FrameworkElement = this.dialogs.LastOrDefault();
                if (_FrameworkElement is MWindow)
                {
                    MWindow _MWindow = (MWindow)_FrameworkElement;
                    if (_MWindow.Content is IDialog)
                    {
                        OnDialogNo(_MWindow.Content, e);
                    }
                    else
                    {
                        DialogClose();
                    }
                }
            }
        }
        /// <summary>
        /// A press outside both the file popup and the file button hides the popup. Presses on the
        /// button are left to FileButton_Click, which toggles the popup.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            if (this.filepopup?.IsVisible == true)
                if (this.filebutton?.IsVisible == true)
                    if (!this.filepopup.IsMouseOver && !this.filebutton.IsMouseOver)
                        FilePopup_Hide();
        }
        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
        }


        /// <summary>
        /// Keeps the file button positioned with the widget whenever the widget moves.
        /// </summary>
        private void Widget_LocationChanged(object sender, RoutedEventArgs e)
        {
            FileButton_Follow();
        }


        private void FileButton_Click(object sender, RoutedEventArgs e)
        {
            FilePopup_Change();
        }
        private void Filepopup_LeftClick(object sender, RoutedEventArgs e)
        {
            FilePopup_Hide();
        }
        /// <summary>
        /// Hides the popup first, then opens the chosen recent project by its file name.
        /// </summary>
        private void Filepopup_RecentOpened(object sender, RecentFileEventArgs e)
        {
            FilePopup_Hide();
            App.MC.OpenProject(e.File.Filename);
        }


        /// <summary>
        /// Finds the window hosting the pressed element and its index in `dialogs`; that index
        /// picks the matching DialogContext, since the two lists run in parallel. A DialogYes
        /// subscriber can set Handled to keep the dialog open. Otherwise the result is recorded
        /// before Close, so OnWindowClosing sees it as already set.
        /// </summary>
        private void OnDialogYes(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement))
                return;

            var _Window = ((FrameworkElement)sender).FindAncestor<Window>();
            if (_Window == null)
                return;

            int _IndexOf = this.dialogs.IndexOf(_Window);
            if (_IndexOf < 0)
                return;

            DialogContext _DialogContext = this.dialogcontexts[_IndexOf];
            this.DialogYes?.Invoke(sender, e);
            if (e.Handled)
                return;
            _DialogContext.MessageBoxResult = Enum_MessageBoxResult.OK;  // 你执行的点击过程都是OK，而不是YES/NO这样子的东西。
            _Window.Close();
        }
        /// <summary>
        /// Same path as OnDialogYes, but it raises DialogNo and records Cancel. Escape on an
        /// IDialog also ends up here.
        /// </summary>
        private void OnDialogNo(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement))
                return;

            Window _Window = ((FrameworkElement)sender).FindAncestor<Window>();
            if (_Window == null)
                return;

            int _IndexOf = this.dialogs.IndexOf(_Window);
            if (_IndexOf < 0)
                return;

            var _DialogContext = this.dialogcontexts[_IndexOf];
            this.DialogNo?.Invoke(sender, e);

            if (e.Handled)
                return;
            _DialogContext.MessageBoxResult = Enum_MessageBoxResult.Cancel;       // 你执行的点击过程都是Cancel，而不是YES/NO这样子的东西。
            _Window.Close();
        }


        /// <summary>
        /// Message box counterpart of OnDialogYes: it raises MsgBoxYes instead, and the same
        /// Handled veto applies.
        /// </summary>
        private void OnMessageBoxYes(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement))
                return;

            Window _Window = ((FrameworkElement)sender).FindAncestor<Window>();
            if (_Window == null)
                return;

            int _IndexOf = this.dialogs.IndexOf(_Window);
            if (_IndexOf < 0)
                return;

            DialogContext _DialogContext = this.dialogcontexts[_IndexOf];
            this.MsgBoxYes?.Invoke(sender, e);

            if (e.Handled)
                return;
            _DialogContext.MessageBoxResult = Enum_MessageBoxResult.OK;
            _Window.Close();
        }
        /// <summary>
        /// Raises MsgBoxNo. Unless a subscriber handles it, the box closes with Cancel recorded.
        /// </summary>
        private void OnMessageBoxNo(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement))
                return;

            Window _Window = ((FrameworkElement)sender).FindAncestor<Window>();
            if (_Window == null)
                return;

            int _IndexOf = this.dialogs.IndexOf(_Window);
            if (_IndexOf < 0)
                return;

            var _DialogContext = this.dialogcontexts[_IndexOf];
            this.MsgBoxNo?.Invoke(sender, e);

            if (e.Handled)
                return;
            _DialogContext.MessageBoxResult = Enum_MessageBoxResult.Cancel;
            _Window.Close();
        }
        /// <summary>
        /// Raises MsgBoxCancel. A subscriber that sets Handled keeps the box open.
        /// </summary>
        private void OnMessageBoxCancel(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement))
                return;

            Window _Window = ((FrameworkElement)sender).FindAncestor<Window>();
            if (_Window == null)
                return;

            int _IndexOf = this.dialogs.IndexOf(_Window);
            if (_IndexOf < 0)
                return;

            var _DialogContext = this.dialogcontexts[_IndexOf];
            this.MsgBoxCancel?.Invoke(sender, e);

            if (e.Handled)
                return;
            _DialogContext.MessageBoxResult = Enum_MessageBoxResult.Yes;
            _Window.Close();
        }


        /// <summary>
        /// Only windows in the dialog list are considered. A result of None means no button handler
        /// ran, as when the title-bar close button is used. In that case the matching cancel or no
        /// event is raised here, so subscribers still get one notification.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (!(sender is Window))
                return;
            Window _Window = (Window)sender;

            /* 不是模态对话框 */
            int _IndexOf = this.dialogs.IndexOf(_Window);
            if (_IndexOf < 0)
                return;

            DialogContext _DialogContext = this.dialogcontexts[_IndexOf];

            /* 应该一点结果都没有，是直接关闭的 */
            if (_DialogContext.MessageBoxResult == Enum_MessageBoxResult.None)
            {
                /* 点击标准关闭按钮的时候 */
                if (_Window.Content is IMessageBox)
                {
                    IMessageBox _MessageBox = (IMessageBox)_Window.Content;
                    // The click arguments are built here with the content as sender, because no
                    // real button was pressed. Setting Handled on them cancels the close.
                    RoutedEventArgs _Args = new RoutedEventArgs(ButtonBase.ClickEvent);
                    this.MsgBoxCancel?.Invoke(_MessageBox, _Args);
                    e.Cancel |= _Args.Handled;

                    if (e.Cancel) return;
                    /* 取消按钮 */
                    if ((_MessageBox.EnumButton & IMessageBoxEnumButton.NO) != 0)
                    {
                        _DialogContext.MessageBoxResult = Enum_MessageBoxResult.Yes;
                    }
                    else
                    {
                        _DialogContext.MessageBoxResult = Enum_MessageBoxResult.Cancel;
                    }
                    return;
                }
                else if (_Window.Content is IDialog)
                {
                    IDialog _Dialog = (IDialog)_Window.Content;
                    // Same veto as for message boxes: a DialogNo subscriber that sets Handled
                    // keeps the dialog open; otherwise Cancel is recorded.
                    RoutedEventArgs _Args = new RoutedEventArgs(ButtonBase.ClickEvent);
                    this.DialogNo?.Invoke(_Dialog, _Args);
                    e.Cancel |= _Args.Handled;

                    if (e.Cancel) return;
                    else
                    {
                        _DialogContext.MessageBoxResult = Enum_MessageBoxResult.Cancel;
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Once the window has actually closed, it is passed to DialogLeave.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            if (!(sender is Window))
                return;
            Window _Window = (Window)sender;

            DialogLeave(_Window);
        }
        /// <summary>
        /// When a dialog that is not the topmost one is activated, the dialog directly above it is
        /// re-activated after 200 ms on its own dispatcher, so the newer dialog comes back to the
        /// front. Exceptions are swallowed because that window may have closed in the meantime.
        /// </summary>
        private void OnWindowActivated(object sender, EventArgs e)
        {
            if (!(sender is Window))
                return;
            Window _Window = (Window)sender;

            int _IndexOf = this.dialogs.IndexOf(_Window);
            if (_IndexOf < 0)
                return;
            // The topmost dialog has no successor, so its activation needs nothing.
            if (_IndexOf + 1 >= this.dialogs.Count)
                return;

            var _DialogWindow = this.dialogs[_IndexOf + 1];
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(200);
                try
                {
                    _DialogWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            _DialogWindow.Activate();
                        }
                        catch (Exception)
                        {
                        }
                    }));
                }
                catch (Exception)
                {

                }
            });
        }
        /// <summary>
        /// Only the hidden-to-visible transition matters: the element becomes focusable and takes
        /// keyboard focus.
        /// </summary>
        private void OnWindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                ((FrameworkElement)sender).Focusable = true;
                Keyboard.Focus(((FrameworkElement)sender));
            }
        }


        /// <summary>
        /// Refreshes the view state on every tab change. If the tab being left showed a function
        /// block, its project-tree entry is reset so the tree reflects that block's state.
        /// </summary>
        private void Maintab_SelectionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.MainViewState_Update();
            /* 保存或者主动出发了保存 */
            if (e.OldValue is IFuncBlock)
            {
                var _IFuncBlock = (IFuncBlock)e.OldValue;
                this.projtree.Reset(_IFuncBlock);
            }
        }


        /// <summary>
        /// Maps the three quick-start boxes to their commands; any other box is ignored.
        /// </summary>
        private void Maintab_HomeClick(object sender, Draverio.View.Mains.Startup.StartupClickEventArgs e)
        {
            switch (e.E)
            {
                case View.Mains.Startup.Enum_StartupGroupBox.Quickstart_NewProject:
                    App.MC.Execute(Enum_MUICommand.Newprj_Q);
                    break;
                case View.Mains.Startup.Enum_StartupGroupBox.Quickstart_OpenProject:
                    App.MC.Execute(Enum_MUICommand.OpenProject_A);
                    break;
                case View.Mains.Startup.Enum_StartupGroupBox.Quickstart_NewSolution:
                    App.MC.Execute(Enum_MUICommand.NewSln_O);
                    break;
            }
        }
        /// <summary>
        /// A recent entry on the home page opens that project by its file name.
        /// </summary>
        private void MainTab_HomeOpened(object sender, Draverio.View.Mains.Startup.StartupRecentFileClickEventArgs e)
        {
            App.MC.OpenProject(e.File.Filename);
        }


        /// <summary>
        /// Showing or hiding any tab makes every view in both ladder collections re-check whether
        /// it is shown in a tab.
        /// </summary>
        private void MainTab_ItemShowing(object sender, RoutedEventArgs e)
        {
            App.LV.ForEach(_lv => _lv.CheckoutStbIsShowedInTab());
            App.GXW3LV.ForEach(_lv => _lv.CheckoutStbIsShowedInTab());
        }
        private void MainTab_ItemHiding(object sender, RoutedEventArgs e)
        {
            App.LV.ForEach(_lv => _lv.CheckoutStbIsShowedInTab());
            App.GXW3LV.ForEach(_lv => _lv.CheckoutStbIsShowedInTab());
        }


        /// <summary>
        /// Only Name changes matter here. The title update goes through Dispatcher.Invoke, so it
        /// runs on the window's thread and the caller waits until it is done.
        /// </summary>
        private void OnProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IProject.Name)))
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.UpdateTitle();
                }));
            }
        }


        /// <summary>
        /// Only title changes of a ladder reach the project tree; all other events are ignored.
        /// </summary>
        public void IvLad(ILad lad, Enum_ILadEvent e)
        {
            if (e == Enum_ILadEvent.Title)
            {
                this.projtree.Reset(lad);
            }
        }
        /// <summary>
        /// Text events only set a flag, and the tree reset and project notice wait for the next
        /// Clear or Refresh. For example, three Text events then one Refresh give one Reset and one
        /// NoticeModifyFbk, while a Refresh with no Text before it does nothing.
        /// </summary>
        public void IvFbk(IFuncBlock fbk, Enum_IFuncBlockEvent e)
        {
            if (fbk == null)
                return;

            switch (e)
            {
                case Enum_IFuncBlockEvent.Text:
                    {
                        // The project is marked modified at once, even though the tree update is
                        // deferred.
                        if (App.MC.Pro != null) App.MC.Pro.IsModified = true;
                        this._fbk_textchanged = true;
                        break;
                    }
                case Enum_IFuncBlockEvent.Cursor:       // 移动光标或者添加文字时
                case Enum_IFuncBlockEvent.Title:
                    {
                        break;
                    }
                case Enum_IFuncBlockEvent.Clear:
                case Enum_IFuncBlockEvent.Refresh:
                    {
                        // The flag is cleared before the reset, so the next Refresh does nothing
                        // unless new text arrives first.
                        if (_fbk_textchanged)       // 文字的改变是在大量并发的状态下执行的，必须使用定时器设置后延时处理。due1part: 在按下鼠标左键之后，编辑器就会给你出现各种修改的操作。唯独不会引起FuncBlock修改的就是对于Selected部分的添加或者设置，不算是修改。
                        {
                            _fbk_textchanged = false;
                            projtree.Reset(fbk);
                            App.MC.Pro?.NoticeModifyFbk(fbk);
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Passes a language change to each pane in turn. Help content is rebuilt by InitializeHelp
        /// before the help tree refreshes its own text.
        /// </summary>
        public void IvLangChanged()
        {
            this.widget.IvLang();
            this.projtree.IvLang();
            this.InitializeHelp();
            this.helptree.IvLang();
            this.maintab.IvLang();
            this.valelem.IvLang();
            this.valinit.IvLang();
            this.valmoni.IvLang();
            this.errorlist.IvLang();
            this.ladargs.IvLang();
            this.breakpoint.IvLang();
            this.find.IvLang();
            this.replace.IvLang();
            this.output.IvLang();
            this.sfcview.IvLang();
        }
        /// <summary>
        /// Each command added by a plugin gets a binding to this window's execute and can-execute
        /// handlers. Only additions are processed.
        /// </summary>
        private void OnUDVPluginCommandsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (IMCommand _IMCommand in e.NewItems)
                {
                    this.CommandBindings.Add(new CommandBinding((ICommand)_IMCommand, this.CommandBinding_Executed, this.CommandBinding_CanExecute));
                }
            }
        }
        /// <summary>
        /// Runs before the active editor changes and unsubscribes from the outgoing one. The cast
        /// throws if the active item is not a CADEditor.
        /// </summary>
        private void OnCADEditorActivableCollectionPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (App.CADEditor.ActivedItem != null)
            {
                ((CADEditor)App.CADEditor.ActivedItem).IsRouteModeChanged -= this.OnCADEditorIsRouteModeChanged;
                ((CADEditor)App.CADEditor.ActivedItem).GlobalModeChanged -= this.OnCADEditorGlobalModeChanged;
            }
        }
        /// <summary>
        /// Runs after the change and subscribes to the new active editor. Together with the
        /// Changing handler, only the current editor drives view-state updates.
        /// </summary>
        private void OnCADEditorActivableCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (App.CADEditor.ActivedItem != null)
            {
                ((CADEditor)App.CADEditor.ActivedItem).IsRouteModeChanged += this.OnCADEditorIsRouteModeChanged;
                ((CADEditor)App.CADEditor.ActivedItem).GlobalModeChanged += this.OnCADEditorGlobalModeChanged;
            }
        }
        /// <summary>
        /// A route mode change on the active editor refreshes the main view state.
        /// </summary>
        private void OnCADEditorIsRouteModeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.MainViewState_Update();
        }
        /// <summary>
        /// A global mode change is treated the same way as a route mode change.
        /// </summary>
        private void OnCADEditorGlobalModeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.MainViewState_Update();
        }
    }
}
