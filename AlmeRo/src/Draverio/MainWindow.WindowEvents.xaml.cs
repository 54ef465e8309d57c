/*
 * Handles the main window's timed, input, layout, dialog, tab and notification events. A minute
 * timer counts down three counters: save, backup and check. From them it picks one action per
 * tick: a compile that also saves, a plain save, or a compile only. A backup tick is bracketed by
 * reloading and storing the files XML. Dialog and message box handlers share two parallel lists,
 * dialogs and dialogcontexts, where a window's index in the first picks its context in the second.
 * A button records a result and closes the window unless a subscriber marks the event handled; a
 * close with no result gets a fallback, and the closed window then goes to DialogLeave.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.Collection;
using Draverio.Common.Compares;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Simulate;
using Draverio.Common.UI;
using Draverio.Common.UI.Windows;
using Draverio.View.Mains.ErrorLists;
using Draverio.View.Mains.Finds;
using Draverio.View.Mains.HelpTrees;
using Draverio.View.Mains.ValLists;
using Draverio.View.Mains.Ladders;
using Draverio.View.Mains.MainTabs;
using Draverio.View.Mains.Outputs;
using Draverio.View.Mains.ProjTrees;
using Draverio.View.Mains.Windows;
using Draverio.View.Programs.FuncBlocks;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.SFCs;
using Microsoft.Win32;
using Draverio.View.Programs;
using Draverio.Core.Programs.SFCs;
using Draverio.Dialogs;

namespace Draverio
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        #region 定时器
        /// <summary>
        /// 当分钟计时器到时
        /// </summary>
        private void OnMinuteTimer(object sender, EventArgs e)
        {
            #region 判定自动保存 和自动备份
            // The three flags are decided only in the two counting regions below and then read by
            // the execution regions, so each tick makes at most one CompileEx or one SaveSync
            // call.
            var isSave = false;             // 是否可以保存
            var isBackup = false;           // 是否可以备份
            bool isCheck = false;

            try
            {
                // The save counter counts down only while auto save is on, Progress is null, the
                // project has a filename and the runner is free. When it reaches zero or below it
                // is reset to AutoSaveTime. Example: with AutoSaveTime 5 and the counter at 1,
                // this tick makes it 0, sets isSave and restarts it at 5.
                if (App.MC.GS.IsAutoSave == true)
                {
                    // 如果编译中, 归零
                    if (App.MC.Pro?.Progress == null)
                    {
                        if (!string.IsNullOrEmpty(App.MC.Pro?.Filename) && App.MC.UpRunner.IsFree)
                        {
                            if ((--this.minrem_save) <= 0)
                            {
                                isSave = true;
                                this.minrem_save = App.MC.GS.AutoSaveTime;
                            }
                        }
                    }
                }

                // The decrement runs before the free check, so the backup counter counts down on
                // every tick, whatever the auto save setting. If the runner is busy the counter
                // stays at or below zero, and the backup fires on the first tick where the runner
                // is free.
                if ((--this.minrem_autobackup) <= 0 && App.MC.UpRunner.IsFree)
                {
                    isBackup = true;
                    this.minrem_autobackup = App.MC.GS.AutoBackupTime;
                }
            }
            catch (Exception ex)
            {
                // An exception while deciding is only logged with its message and stack trace. A
                // flag already set before the throw keeps its value and still acts below.
                App.Log.WriteDate(
                    "判定自动保存时出错：{0}", ex.Message);
                App.Log.WriteLine(
                    ex.StackTrace);
            }
            #endregion

            #region 判定自动检查
            try
            {
                // The check counter works like the save counter, but it needs neither a filename
                // nor a free runner.
                if (App.MC.GS.IsAutoCheck == true)
                {
                    // 如果编译中, 归零
                    if (App.MC.Pro?.Progress == null)
                    {
                        if ((--this.minrem_compile) <= 0)
                        {
                            isCheck = true;
                            this.minrem_compile = App.MC.GS.AutoCheckTime;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.Log.WriteDate(
                    "判定自动编译时出错：{0}", ex.Message);
                App.Log.WriteLine(
                    ex.StackTrace);
            }
            #endregion

            #region 执行: 保存 与 备份
            // For a backup, the app reloads its files XML and the project's backup file path is
            // changed through MainCore. Both happen before the save or compile that writes the
            // project.
            if (isBackup == true)
            {
                // Both casts use as, so if the current application is not an AlmeRo.App, or App.MC
                // is not a MainCore, that step is skipped without an error.
                var app = Application.Current as AlmeRo.App;
                if (app != null)
                {
                    app.LoadFilesXml();     // 再存储之前，在次读取
                }
                
                var backup = App.MC as MainCore;
                if (backup != null)
                {
                    backup.ChangeProjectBackupFilePath_KeepBackupFile();
                }
            }
            #endregion

            #region 执行: 编译
            // Non-short-circuit | and & give the same result as || and && on these bools. Example:
            // isSave false, isBackup true and isCheck true lead here, and SaveBefore and
            // SaveToBackup are both added below.
            if ((isSave | isBackup) & isCheck) // 同时需要保存并编译
            {
                // The combined compile adds IfErrorThenDeleteHex, which the check-only branch does
                // not.
                var attribute = Enum_ProjectCompileAttribute.None;
                attribute |= Enum_ProjectCompileAttribute.ForceCompileIfError;
                attribute |= Enum_ProjectCompileAttribute.IfErrorThenDeleteHex;
                attribute |= Enum_ProjectCompileAttribute.PLAINONLINE;
                attribute |= Enum_ProjectCompileAttribute.PreCompile;

                // A backup must write the file even if the project is unchanged, so SaveBefore is
                // added only when a backup is due.
                if (isBackup == true) 
                    attribute |= Enum_ProjectCompileAttribute.SaveBefore;
                // Only a backup is due, so the compile is marked as one that saves to the backup.
                if (isSave == false)
                    attribute |= Enum_ProjectCompileAttribute.SaveToBackup;
                // On traditional CPUs the auto-check never calculates the host program. It also
                // drops the precompile unless that CPU supports online download.
                if (App.MC.Pro?.Device?.Cpu?.Tranditional == true)
                {
                    // 老式设备
                    if (App.MC.Pro?.Device?.Cpu?.OnlineDownloadInTranditional != true)
                        attribute &= ~Enum_ProjectCompileAttribute.PreCompile;// 清理完全编译

                    attribute &= ~Enum_ProjectCompileAttribute.PLAINONLINE; // 自动编译不计算主机程序！
                }

                // The ?. operator skips the compile when no project is open, even though the
                // counters were already reset.
                App.MC.Pro?.CompileEx(attribute);
            }
            else if (isSave | isBackup)         // 只需要保存
            {
                // With no project nothing is saved, even if a backup counter has just been reset.
                if (App.MC.Pro != null)
                {
                    // This works on a copy of the project's save attribute. NoBackup is always
                    // cleared, and SaveToBackup and SaveToMain are set from this tick's flags,
                    // so a backup-only tick writes straight to the backup path.
                    var attribute = App.MC.Pro.SaveAttribute;
                    attribute &= ~Enum_ProjectSaveAttribute.NoBackup;
                    if (isBackup) attribute |= Enum_ProjectSaveAttribute.SaveToBackup;
                    else attribute &= ~Enum_ProjectSaveAttribute.SaveToBackup;

                    if (!isSave) attribute |= Enum_ProjectSaveAttribute.SaveToMain;
                    else attribute &= ~Enum_ProjectSaveAttribute.SaveToMain;

                    App.MC.Pro.SaveSync(attribute);
                }
            }
            else if (isCheck)    // 只需要编译
            {
                // The check-only compile starts from ForceCompileIfError, PLAINONLINE and
                // PreCompile, with no save flags.
                var attribute = Enum_ProjectCompileAttribute.None;
                attribute |= Enum_ProjectCompileAttribute.ForceCompileIfError;
                attribute |= Enum_ProjectCompileAttribute.PLAINONLINE;
                attribute |= Enum_ProjectCompileAttribute.PreCompile;

                // Example: on a traditional CPU without online download, the flags end as
                // ForceCompileIfError alone. If that CPU supports online download, they end as
                // ForceCompileIfError and PreCompile.
                if (App.MC.Pro?.Device?.Cpu?.Tranditional == true)
                {
                    // 老式设备
                    if (App.MC.Pro?.Device?.Cpu?.OnlineDownloadInTranditional != true)
                        attribute &= ~Enum_ProjectCompileAttribute.PreCompile;// 清理完全编译

                    attribute &= ~Enum_ProjectCompileAttribute.PLAINONLINE; // 自动编译不计算主机程序！
                }

                App.MC.Pro?.CompileEx(attribute);
            }
            #endregion

            // The files XML is stored after the save or compile call on every backup tick, even
            // when no project was open and nothing was written.
            if (isBackup)
            {
                var app = Application.Current as AlmeRo.App;
                if (app != null)
                {
                    app.SaveFilesXml();
                }
            }
        }

        #endregion

        #region 窗口形状的不确定自动移动优化
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // While maximized, the render size and the screen position of the window's top left
            // corner are kept in MaximizeSize and MaximizeTopLeftFixed.
            if (this.WindowState == WindowState.Maximized)
            {
                var pnt = new Point(0, 0);
                // PointToScreen throws when the window has no presentation source. The exception
                // is swallowed and the origin (0,0) is stored instead.
                try
                {
                    pnt = this.PointToScreen(new Point(0, 0));
                }
                catch (Exception)
                {

                }

                MaximizeSize = sizeInfo.NewSize;
                MaximizeTopLeftFixed = (Vector)pnt;
            }
        }
        #endregion

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // A lone Alt press arrives as Key.System, with the real key in SystemKey. The key is
            // swallowed and the menu bar enters Alt mode only when no dialog context is open and
            // the layout style is Siemens.
            if (e.Key == Key.System)
            {
                if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
                {
                    if (dialogcontexts.Count() <= 0 && 
                        App.MC.GS.LayoutStyle == Enum_LayoutStyle.Siemens)
                    {
                        e.Handled = true;
                        this.widget.MenuBar.AltHere();
                        this.widget.AltModeOpen();
                    }
                }
            }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Escape acts only on the last window in dialogs. IDialog content is answered with No,
            // passing the content as sender so OnDialogNo can find its window as an ancestor. Any
            // other content is closed through DialogClose.
            if (e.Key == Key.Escape)
            {
                if (this.dialogs.LastOrDefault() is Window m)
                {
                    if (m.Content is IDialog)
                    {
                        this.OnDialogNo(m.Content, e);
                    }
                    else
                    {
                        this.DialogClose();
                    }
                }
            }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // A click outside both the visible file popup and its button hides the popup. Clicks
            // on the button are left to FileButton_Click, which toggles it.
            if (this.filepopup?.IsVisible == true)
            {
                if (this.filebutton?.IsVisible == true &&
                    this.filepopup.IsMouseOver == false &&
                    this.filebutton.IsMouseOver == false)
                {
                    this.FilePopup_Hide();
                }
            }
        }

        #region 一些事件触发
        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
        }
        #endregion

        #region 左上按钮相关, 实际上是放大项目树栏目的实现
        private void Widget_LocationChanged(object sender, RoutedEventArgs e)
        {
            this.FileButton_Follow();
        }
        private void FileButton_Click(object sender, RoutedEventArgs e)
        {
            this.FilePopup_Change();
        }
        private void Filepopup_LeftClick(object sender, RoutedEventArgs e)
        {
            this.FilePopup_Hide();
        }
        private void Filepopup_RecentOpened(object sender, RecentFileEventArgs e)
        {
            // The popup is hidden before the project opens. The direct cast throws if App.MC is
            // not a MainCore.
            this.FilePopup_Hide();
            ((MainCore)App.MC).OpenProjectAfterClose(e.File.Filename);
        }
        #endregion

        #region dialog 风格二的简化dialog类
        // 这个 第一个参数是代表是上下文传递对象
        // sender 是IDialog

        // 应用层接口
        // 点击了Yes
        private void OnDialogYes(object sender, RoutedEventArgs e)
        {
            // All button handlers share this lookup. The sender must be a FrameworkElement inside
            // a Window listed in dialogs, and that index selects the context in dialogcontexts, so
            // both lists must keep the same length and order. Subscribers run first and can set
            // Handled to keep the window open with no result recorded.
            if ((sender is FrameworkElement) == false) return;
            var element = (FrameworkElement)sender;
            Window win = element.FindAncestor<Window>();
            if (win == null) return;
            var index = this.dialogs.IndexOf(win);
            if (index < 0) return;
            var cxt = this.dialogcontexts[index];

            this.DialogYes?.Invoke(sender, e);
            if (e.Handled) return;
            // The result is set before Close so that OnWindowClosing sees a non-Default result and
            // skips its fallback.
            cxt.MessageBoxResult = Enum_MessageBoxResult.Yes;
            win.Close();
        }
        // 否
        private void OnDialogNo(object sender, RoutedEventArgs e)
        {
            // Same lookup as OnDialogYes. This handler is also reached from Escape in OnKeyDown.
            if ((sender is FrameworkElement) == false) return;
            var element = (FrameworkElement)sender;
            Window win = element.FindAncestor<Window>();
            if (win == null) return;
            var index = this.dialogs.IndexOf(win);
            if (index < 0) return;
            var cxt = this.dialogcontexts[index];

            this.DialogNo?.Invoke(sender, e);
            if (e.Handled) return;
            cxt.MessageBoxResult = Enum_MessageBoxResult.No;
            win.Close();
        }
        #endregion

        #region dialog 风格一的MessageBox类
        // 这个 第一个参数是代表是上下文传递对象 MessageBoxContext
        // sender 是IMessageBox
        
        // 应用层接口
        // 点击了Yes
        private void OnMessageBoxYes(object sender, RoutedEventArgs e)
        {
            // Same flow as the dialog handlers, but it raises the MsgBox events for message box
            // content.
            if ((sender is FrameworkElement) == false) return;
            var element = (FrameworkElement)sender;
            Window win = element.FindAncestor<Window>();
            if (win == null) return;
            var index = this.dialogs.IndexOf(win);
            if (index < 0) return;
            var cxt = this.dialogcontexts[index];

            this.MsgBoxYes?.Invoke(sender, e);
            if (e.Handled) return;
            cxt.MessageBoxResult = Enum_MessageBoxResult.Yes;
            win.Close();
        }
        // 否
        private void OnMessageBoxNo(object sender, RoutedEventArgs e)
        {
            if ((sender is FrameworkElement) == false) return;
            var element = (FrameworkElement)sender;
            Window win = element.FindAncestor<Window>();
            if (win == null) return;
            var index = this.dialogs.IndexOf(win);
            if (index < 0) return;
            var cxt = this.dialogcontexts[index];

            this.MsgBoxNo?.Invoke(sender, e);
            if (e.Handled) return;
            cxt.MessageBoxResult = Enum_MessageBoxResult.No;
            win.Close();
        }
        // 取消
        private void OnMessageBoxCancel(object sender, RoutedEventArgs e)
        {
            // Cancel is recorded only when no MsgBoxCancel subscriber handles the click.
            if ((sender is FrameworkElement) == false) return;
            var element = (FrameworkElement)sender;
            Window win = element.FindAncestor<Window>();
            if (win == null) return;
            var index = this.dialogs.IndexOf(win);
            if (index < 0) return;
            var cxt = this.dialogcontexts[index];

            this.MsgBoxCancel?.Invoke(sender, e);
            if (e.Handled) return;
            cxt.MessageBoxResult = Enum_MessageBoxResult.Cancel;
            win.Close();
        }
        // 关闭窗口/
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // The closing handler also runs after a button has recorded a result. It acts only
            // when the result is still Default, which means the window is closing without a button
            // choice.
            if ((sender is Window)==false) return;
            Window win = (Window)sender;
            var index = this.dialogs.IndexOf(win);
            if (index < 0) return;
            var cxt = this.dialogcontexts[index];

            if (cxt.MessageBoxResult == Enum_MessageBoxResult.Default)
            {
                if (win.Content is IMessageBox)
                {
                    var imsgbox = (IMessageBox)win.Content;
                    var args = new RoutedEventArgs(Button.ClickEvent);

                    // Subscribers get the message box as sender with fresh Click-routed args.
                    // Setting Handled cancels the close and leaves the result at Default.
                    this.MsgBoxCancel?.Invoke(imsgbox, args);
                    e.Cancel |= args.Handled;
                    // Example: a message box whose EnumButton includes Cancel ends with Cancel,
                    // and a Yes/No box ends with No.
                    if (e.Cancel) return;

                    // 默认，指有默认项时默认执行的方法
                    if ((imsgbox.EnumButton & Enum_MessageBoxButton.Cancel) != 0) cxt.MessageBoxResult = Enum_MessageBoxResult.Cancel;
                    else cxt.MessageBoxResult = Enum_MessageBoxResult.No;
                }
                else if (win.Content is IDialog)
                {
                    var imsgbox = (IDialog)win.Content;
                    var args = new RoutedEventArgs(Button.ClickEvent);

                    // The IDialog fallback is always No, unless a DialogNo subscriber handles the
                    // args. Other content keeps the Default result.
                    this.DialogNo?.Invoke(imsgbox, args);
                    e.Cancel |= args.Handled;
                    if (e.Cancel) return;

                    cxt.MessageBoxResult = Enum_MessageBoxResult.No;
                }
            }
        }
        // 已关闭事件
        private void OnWindowClosed(object sender, EventArgs e)
        {
            if ((sender is Window)==false) return;
            Window win = (Window)sender;
            // DialogLeave gets each closed window that raises this event, whatever result it
            // recorded.
            this.DialogLeave(win);
        }
        #endregion

        #region 窗口的牵引事件
        // 已激活窗口
        private void OnWindowActivated(object sender, EventArgs e)
        {
            // When a dialog that has a later dialog after it in the list is activated, a
            // background task waits 200 ms and activates that next one. Activate runs through its
            // Dispatcher, and errors are swallowed. Example: with three dialogs, activating the
            // first activates the second, whose activation then activates the third.
            if ((sender is Window) == false) return;
            Window win = (Window)sender;

            var index = this.dialogs.IndexOf(win);
            if (index < 0) return;
            // The last dialog has no successor, which ends the chain.
            if (index + 1 >= this.dialogs.Count) return;
            Window sub = this.dialogs[index + 1];

            Task.Factory.StartNew(() => 
            {
                Thread.Sleep(200);
                try
                {
                    sub.Dispatcher.Invoke(() =>
                    {
                        try { sub.Activate(); } catch (Exception) { }
                    });
                }
                catch (Exception) { }
            });
        }
        // 改变窗口可视
        private void OnWindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change from hidden to visible makes the sender focusable and gives it
            // keyboard focus. The cast assumes a FrameworkElement.
            if (((bool)e.OldValue) == false && ((bool)e.NewValue) == true)
            {
                ((FrameworkElement)sender).Focusable = true;
                Keyboard.Focus((FrameworkElement)sender);
            }
        }
        #endregion

        #region 菜单指令的判定
        /// <summary>
        /// Home 按钮点击了子组框开始内容
        /// </summary>
        private void Maintab_HomeClick(object sender, Draverio.View.Mains.Startup.StartupClickEventArgs e)
        {
            // Only New, Open and Upload map to commands; any other group box is ignored.
            switch (e.E)
            {
                case View.Mains.Startup.Enum_StartupGroupBox.New:
                    App.MC.Execute(Enum_MUICommand.New);
                    break;
                case View.Mains.Startup.Enum_StartupGroupBox.Open:
                    App.MC.Execute(Enum_MUICommand.Open);
                    break;
                case View.Mains.Startup.Enum_StartupGroupBox.Upload:
                    App.MC.Execute(Enum_MUICommand.Upload);
                    break;
                default:
                    break;
            }
        }
        private void MainTab_HomeOpened(object sender, Draverio.View.Mains.Startup.StartupRecentFileClickEventArgs e)
        {
            ((MainCore)App.MC).OpenProjectAfterClose(e.File.Filename);
        }
        #endregion

        #region 标签(界面切换)
        /// <summary>
        /// 主页面切换 之后 使状态栏同步显示 (阶梯状态栏)
        /// </summary>
        private void Maintab_SelectionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The status bar is refreshed first. If the tab left behind held a function block,
            // that block's project tree entry is reset.
            this.MainViewState_Update();

            if (e.OldValue is IFuncBlock)
            {
                var fbk = (IFuncBlock)e.OldValue;

                // 更新导航栏
                this.projtree.Reset(fbk);
            }
        }
        /// <summary>
        /// 标签页中被添加了条目
        /// </summary>
        private void MainTab_ItemShowing(object sender, RoutedEventArgs e)
        {
            // Showing and hiding both recheck every ladder view in App.LV and App.GXW3LV.
            App.LV.ForEach(_lv =>
            {
                _lv.CheckoutStbIsShowedInTab();    // 检查切换后是否会显示
            });
            App.GXW3LV.ForEach(_lv =>
            {
                _lv.CheckoutStbIsShowedInTab();    // 检查切换后是否会显示
            });
        }
        /// <summary>
        /// 标签页中被取出了条目
        /// </summary>
        private void MainTab_ItemHiding(object sender, RoutedEventArgs e)
        {
            App.LV.ForEach(_lv =>
            {
                _lv.CheckoutStbIsShowedInTab();    // 检查切换后是否会显示
            });
            App.GXW3LV.ForEach(_lv =>
            {
                _lv.CheckoutStbIsShowedInTab();    // 检查切换后是否会显示
            });
        }
        #endregion

        #region IMainWindow 接口的业务实现
        private void OnProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name changes update the title. Dispatcher.Invoke runs the update synchronously
            // on this window's thread, so the project may raise the event from another thread.
            if (e.PropertyName.Equals("Name"))
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.UpdateTitle();
                });
            }
        }

        /// <summary>
        /// <see cref="IMainWindow"/>
        /// 阶梯对象变化
        /// </summary>
        public void IvLad(ILad lad, Enum_ILadEvent e)
        {
            // Ladder events other than IndexOrNameChanged are ignored.
            if (e == Enum_ILadEvent.IndexOrNameChanged)
            {
                this.projtree.Reset(lad);
            }
        }
        public void IvFbk(IFuncBlock fbk, Enum_IFuncBlockEvent e)
        {
            // Null blocks are ignored, and so is IndexOrNameChanged.
            if (fbk == null) return;

            switch (e)
            {
                case Enum_IFuncBlockEvent.IndexOrNameChanged:
                    break;
                case Enum_IFuncBlockEvent.TextChanged:

                    if (App.MC.Pro != null)
                        App.MC.Pro.IsModified = true;
                    // A text change only marks the project as modified. The tree refresh and
                    // modify notice are deferred until the block's next editing end or
                    // keyboard focus, and then happen once.
                    this._fbk_textchanged = true;

                    break;
                case Enum_IFuncBlockEvent.EditingEnd:
                case Enum_IFuncBlockEvent.GotKeyboardFocus:
                    // Example: three TextChanged events then EditingEnd give one tree reset and
                    // one NoticeModifyFbk, and a later GotKeyboardFocus does nothing. The flag is
                    // one field shared by all blocks, so the reset goes to whichever block ends
                    // editing or gains focus first.
                    if (this._fbk_textchanged)
                    {
                        this._fbk_textchanged = false;
                        this.projtree.Reset(fbk);
                        App.MC.Pro?.NoticeModifyFbk(fbk);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// <see cref="IMainWindow"/>
        /// 应用语言发生了改变
        /// </summary>
        public void IvLangChanged()
        {
            #region 对窗口内部的广播 : IvLang
            // The language change goes out to each panel of the window. InitializeHelp runs before
            // helptree gets its IvLang call.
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
            #endregion
        }
        #endregion

        #region UDV插件命令发生变化
        private void OnUDVPluginCommandsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each added plugin command is bound to the shared CommandBinding_Executed and
            // CommandBinding_CanExecute handlers. The widget's plugin command list is rebuilt on
            // every collection change.
            if (e.NewItems != null)
            {
                foreach (IMCommand _cmd in e.NewItems)
                {
                    this.CommandBindings.Add(new CommandBinding(_cmd,
                        CommandBinding_Executed, CommandBinding_CanExecute));
                }
            }
            this.widget.ListPluginCommands();
        }
        #endregion

        private void OnCADEditorActivableCollectionPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Changing detaches the mode handlers from the current active editor, and changed
            // attaches them to the new one, so the handlers follow the active item. Both casts
            // throw if the active item is not a CADEditor.
            if (App.CADEditor.ActivedItem != null)
            {
                ((Draverio.View.CAD.CADEditor)App.CADEditor.ActivedItem).IsRouteModeChanged -= this.OnCADEditorIsRouteModeChanged;
                ((Draverio.View.CAD.CADEditor)App.CADEditor.ActivedItem).GlobalModeChanged -= this.OnCADEditorGlobalModeChanged;
            }
        }
        private void OnCADEditorActivableCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (App.CADEditor.ActivedItem != null)
            {
                ((Draverio.View.CAD.CADEditor)App.CADEditor.ActivedItem).IsRouteModeChanged += this.OnCADEditorIsRouteModeChanged;
                ((Draverio.View.CAD.CADEditor)App.CADEditor.ActivedItem).GlobalModeChanged += this.OnCADEditorGlobalModeChanged;
            }
        }
        /// <summary>
        /// Route mode and global mode changes refresh the same main view state that a tab switch
        /// does.
        /// </summary>
        private void OnCADEditorIsRouteModeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.MainViewState_Update();
        }
        private void OnCADEditorGlobalModeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.MainViewState_Update();
        }
    }
}
