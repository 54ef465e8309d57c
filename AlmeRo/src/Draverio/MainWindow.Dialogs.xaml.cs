/*
 * Manages the main window's dialogs, its shared message box, a pool of small notification boxes
 * and the suggestion popup for value input. DialogEnter wraps any element in a CustomDialog,
 * attaches its Yes/No handlers (plus Cancel for message boxes), records a context in
 * dialogcontexts and the window in dialogs at the same index, and shows the window modally or
 * modeless. DialogLeave removes both entries together, signals the context's waiter, detaches the
 * handlers and reactivates the next window. Message boxes are marshalled to the UI thread and read
 * their result from the context once the modal dialog returns. Notification boxes come from a list
 * guarded by a spin lock, with undercount marking how many are in use.
 */
using Draverio.Comm;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.Windows;
using Draverio.Core.Compares;
using Draverio.Core.MotionControls;
using Draverio.Core.Programs.Ladders;
using Draverio.Dialogs;
using Draverio.Dialogs.Projects;
using Draverio.UDVs;
using Draverio.View.Mains;
using Draverio.View.Mains.Windows;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.Ladders.Lines;
using Draverio.Wizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Threading;

namespace Draverio
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        /// <summary>
        /// Rebuilds the suggestion list for the value box being edited. Sources are chained in
        /// priority order: keys local to the enclosing line, then the line's argument keys, then
        /// global matches for the typed text, then, when text was typed, every global key of the
        /// value's type. With empty text only the unfiltered global list is shown. Returns early
        /// without touching the popup when no value box exists.
        /// </summary>
        public void LadValPopup_Update()
        {
            if (LadValBox == null)
            {
                return;
            }
            var ladval = LadValBox.LadVal;
            // The value's third ancestor serves as the line that supplies local and argument keys;
            // a missing link anywhere gives null, and those two sources are skipped.
            var line = ladval?.Parent?.Parent?.Parent;
            var text = LadValBox.Text;
            if (ladval == null)
            {
                // A box with no value gets an empty list, so suggestions for an earlier value do
                // not linger.
                ladvalpopup.ItemsSource = new List<object>();
                return;
            }
            IQList<IValInputKey> vinkl = null;
            if (line != null && !string.IsNullOrEmpty(text))
            {
                vinkl = line.GetLocalInputKeys(text);
            }
            if (line != null && !string.IsNullOrEmpty(text))
            {
                // Argument keys follow the local keys by concatenation; if the local lookup gave
                // null, the argument keys become the whole list.
                var list = line.GetArgInputKeys(text);
                if (list != null)
                {
                    if (vinkl == null)
                    {
                        vinkl = list;
                    }
                    else
                    {
                        vinkl = new QListConcat<IValInputKey>(vinkl, list);
                    }
                }
            }
            {
                // Global matches filtered by the typed text are always added, so vinkl is non-null
                // from here on.
                var temp = new LadValMatchList(App.VS, ladval.Type, text);
                if (vinkl == null)
                {
                    vinkl = temp;
                }
                else
                {
                    vinkl = new QListConcat<IValInputKey>(vinkl, temp);
                }
            }
            if (!string.IsNullOrEmpty(text))
            {
                // With typed text, the full list for the value's type (empty filter) follows the
                // filtered matches, so every candidate can still be browsed; typing "X" lists the
                // matches for "X" first, then all entries.
                var temp = new LadValMatchList(App.VS, ladval.Type, string.Empty);
                vinkl = new QListConcat<IValInputKey>(vinkl, temp);
            }
            {
                // QListFace wraps the chained list as the popup's items source.
                var temp = new QListFace<IValInputKey>(vinkl);
                ladvalpopup.ItemsSource = temp;
                // For an input naming a subroutine, with no other suggestion, the popup lists the names
                // of non-main ladders that start with the typed text. If there is no project, the
                // source becomes null.
                if ((temp == null || temp.Count == 0) &&
                    ladval.Type.E == Enum_ILadValType.In &&
                    ladval.Type.Ex == Enum_ILadValTypeEx.SubRoutine)
                {
                    ladvalpopup.ItemsSource = App.MC.Pro?.Lads?.Where(a => !a.IsMain && a.Name.StartsWith(text)).ToList();
                }
            }
        }

        /// <summary>
        /// Records the grid shown in the expanded view; DataGridExpand_IsOpened reports it as open
        /// for as long as DataGrid is non-null.
        /// </summary>
        public void DataGridExpand_Open(MDataGrid dg)
        {
            DataGrid = dg;
        }

        public void DataGridExpand_Close()
        {
            DataGrid = null;
        }

        public bool DataGridExpand_IsOpened()
        {
            return DataGrid != null;
        }

        /// <summary>
        /// Interface entry point. Elements that are not MDataGrid are ignored, and the current
        /// expanded state is left unchanged.
        /// </summary>
        void IMainWindow.DataGridExpand_Open(FrameworkElement fe)
        {
            if (!(fe is MDataGrid))
            {
                return;
            }
            this.DataGridExpand_Open((MDataGrid)fe);
        }

        /// <summary>
        /// Starts the animation that carries a working element toward the progress bar. Both
        /// rectangles come from GetPos(0, …) plus the elements' actual sizes, so they share one
        /// coordinate space. Tick is reset so the animation starts from its beginning, and the
        /// message is kept for BackworkAnimation_Close.
        /// </summary>
        public void BackworkAnimation_Open(FrameworkElement ui, string message)
        {
            FrameworkElement target = widget.GetProgressUnderbar();
            var source = GetPos(0, ui);
            var target_pos = GetPos(0, target);
            backanim.Source = new Rect(source.X, source.Y, ui.ActualWidth, ui.ActualHeight);
            backanim.Target = new Rect(target_pos.X, target_pos.Y, target.ActualWidth, target.ActualHeight);
            backanim.Tick = 0;
            backanim.Message = message;
            backanim.IsOpen = true;
        }

        /// <summary>
        /// Hides the animation and, if a message was set, shows it as a notification box.
        /// </summary>
        public void BackworkAnimation_Close()
        {
            backanim.IsOpen = false;
            if (!string.IsNullOrEmpty(backanim.Message))
            {
                ShowUnder(backanim.Message);
            }
        }

        /// <summary>
        /// Number of dialogs currently tracked in dialogs.
        /// </summary>
        public int DialogCount => dialogs.Count();

        /// <summary>
        /// Wraps ui in a new CustomDialog and shows it, modally when isdialog is true and modeless
        /// otherwise, and returns the context that tracks it. A modal call returns only after the
        /// window closes, so results stored on the context can be read straight away. A modeless
        /// call returns right after showing.
        /// </summary>
        public IDialogContext DialogEnter(FrameworkElement ui, bool isdialog = true)
        {
            if (ui is IDialog)
            {
                var idlg = (IDialog)ui;
                // Screen-adapted dialogs take a fraction of the maximized window size. For
                // example, RateOfWidth 0.5 with a MaximizeSize width of 1920 gives a width of 960.
                // Without MaximizeSize they keep their own size.
                if (idlg is IDialogAdaptScreen)
                {
                    var sdlg = (IDialogAdaptScreen)idlg;
                    if (this.MaximizeSize.HasValue)
                    {
                        sdlg.Width = MaximizeSize.Value.Width * sdlg.RateOfWidth;
                        sdlg.Height = MaximizeSize.Value.Height * sdlg.RateOfHeight;
                    }
                }
                // Message boxes get three handlers and other dialogs two. DialogLeave removes
                // exactly the same set, so both branches must change together.
                if (idlg is IMessageBox)
                {
                    var mlg = (IMessageBox)idlg;
                    mlg.Yes += OnMessageBoxYes;
                    mlg.No += OnMessageBoxNo;
                    mlg.Cancel += OnMessageBoxCancel;
                }
                else
                {
                    idlg.Yes += OnDialogYes;
                    idlg.No += OnDialogNo;
                }
            }
            var w = new CustomDialog();
            var focusele = Keyboard.FocusedElement;
            var ctx = new DialogContext();
            // The waiter starts unsignalled and is set by DialogLeave when the dialog is removed,
            // so another thread can block until the dialog is gone.
            ctx.Waiter = new AutoResetEvent(false);
            w.Content = ui;
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            w.SizeToContent = SizeToContent.WidthAndHeight;
            w.Closing += OnWindowClosing;
            w.Closed += OnWindowClosed;
            w.Activated += OnWindowActivated;
            if (ui is IDialog)
            {
                var idlg = (IDialog)ui;
                w.Title = idlg.Title?.ToString();
            }
            // Size rules apply in order, and later ones win: min and max limits, then a fixed
            // size, then a screen-relative size when MaximizeSize is known, then maximized state.
            // Each of the last three switches SizeToContent to Manual so the explicit size is
            // kept.
            if (ui is IDialogWithMinSize)
            {
                var idlg = (IDialogWithMinSize)ui;
                w.MinWidth = idlg.MinWidth;
                w.MinHeight = idlg.MinHeight;
            }
            if (ui is IDialogWithMaxSize)
            {
                var idlg = (IDialogWithMaxSize)ui;
                w.MaxWidth = idlg.MaxWidth;
                w.MaxHeight = idlg.MaxHeight;
            }
            if (ui is IDialogWithSize)
            {
                var idlg = (IDialogWithSize)ui;
                w.SizeToContent = SizeToContent.Manual;
                w.Width = idlg.Width;
                w.Height = idlg.Height;
            }
            if (ui is IDialogAdaptScreen)
            {
                var idlg = (IDialogAdaptScreen)ui;
                if (this.MaximizeSize.HasValue)
                {
                    w.SizeToContent = SizeToContent.Manual;
                    w.Width = MaximizeSize.Value.Width * idlg.RateOfWidth;
                    w.Height = MaximizeSize.Value.Height * idlg.RateOfHeight;
                }
            }
            if (ui is IDialogCannotResize)
            {
                w.ResizeMode = ResizeMode.NoResize;
            }
            else
            {
                w.ResizeMode = ResizeMode.CanResize;
            }
            if (ui is IDialogWithMaximumState)
            {
                w.SizeToContent = SizeToContent.Manual;
                w.WindowState = WindowState.Maximized;
            }
            // A modal dialog is owned by the topmost dialog only when that context is also modal;
            // over a modeless one, or with none open, the main window owns it. If setting Owner
            // throws InvalidOperationException, the dialog opens with no owner.
            if (isdialog)
            {
                try
                {
                    var ctxx = dialogcontexts.LastOrDefault();
                    if (ctxx == null || ctxx.IsAsync)
                    {
                        w.Owner = this;
                    }
                    else
                    {
                        w.Owner = dialogs.LastOrDefault() ?? this;
                    }
                }
                catch (InvalidOperationException)
                {
                    w.Owner = null;
                }
                // The context and window are added at matching indexes before showing, because
                // ShowDialog blocks and DialogLeave finds the context by the window's index.
                dialogcontexts.Add(ctx);
                dialogs.Add(w);
                ctx.IsAsync = false;
                ctx.BackScreen = null;
                Activate();
                // Half a second after start, a background task activates the dialog again; any
                // exception, such as the window having closed meanwhile, is ignored. It is queued
                // before ShowDialog because that call does not return until the dialog closes.
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(500);
                    try
                    {
                        w.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                w.Activate();
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                });
                w.ShowDialog();
            }
            else
            {
                // A modeless dialog is owned by the topmost dialog only when that one is also
                // modeless; otherwise the main window owns it.
                try
                {
                    var ctxx = dialogcontexts.LastOrDefault();
                    if (ctxx == null || !ctxx.IsAsync)
                    {
                        w.Owner = this;
                    }
                    else
                    {
                        w.Owner = dialogs.LastOrDefault() ?? this;
                    }
                }
                catch (InvalidOperationException)
                {
                    w.Owner = null;
                }
                dialogcontexts.Add(ctx);
                dialogs.Add(w);
                ctx.IsAsync = true;
                ctx.BackScreen = null;
                Activate();
                w.Show();
                // Modeless dialogs get the same delayed activation, started after Show because
                // Show returns at once.
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(500);
                    try
                    {
                        w.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                w.Activate();
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            return ctx;
        }

        /// <summary>
        /// Opens ui as a modeless dialog on the UI thread, so other threads can call it.
        /// Dispatcher.Invoke waits for the delegate to finish, so ctx is assigned before it is
        /// returned.
        /// </summary>
        public IDialogContext DialogEnterAsync(FrameworkElement ui)
        {
            IDialogContext ctx = null;
            this.Dispatcher.Invoke(new ThreadStart(() =>
            {
                ctx = DialogEnter(ui, false);
            }));
            return ctx;
        }

        IDialogContext IMainWindow.DialogEnter(FrameworkElement ui)
        {
            return DialogEnter(ui);
        }

        /// <summary>
        /// Closes the topmost dialog. Any exception is swallowed, including the one raised when no
        /// dialog is open and w is null.
        /// </summary>
        public void DialogClose()
        {
            var w = dialogs.LastOrDefault();
            try
            {
                w.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closes every tracked dialog in a background task, oldest first and one every 200 ms,
        /// then reactivates the main window. The list is copied first because it can change while
        /// the loop runs, and each close runs on the UI thread.
        /// </summary>
        public void DialogCloseAll()
        {
            Task.Factory.StartNew(() =>
            {
                var w2 = dialogs.ToArray();
                foreach (var w in w2)
                {
                    Thread.Sleep(200);
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                w.Close();
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                }
                Thread.Sleep(200);
                try
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            this.Activate();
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
        /// Works like DialogCloseAll but closes only dialogs whose content is a
        /// ProgressScheduleDialog or a DownloadDialog, leaving all others open.
        /// </summary>
        public void CloseDownLoadDialog()
        {
            Task.Factory.StartNew(() =>
            {
                var w2 = dialogs.ToArray();
                foreach (var w in w2)
                {
                    Thread.Sleep(200);
                    try
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                if (w.Content is Draverio.Dialogs.Progresses.ProgressScheduleDialog||w.Content is Draverio.Dialogs.Projects.DownloadDialog)
                                    w.Close();
                            }
                            catch (Exception)
                            {
                            }

                        }));
                    }
                    catch (Exception)
                    {
                    }
                }
                Thread.Sleep(200);
                try
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            this.Activate();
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
        /// Removes a closed dialog from tracking and hands focus to the next window. Windows not
        /// found in dialogs are ignored, so a repeated call for the same window does nothing.
        /// </summary>
        protected void DialogLeave(Window dialog)
        {
            var index = dialogs.IndexOf(dialog);
            if (index < 0)
            {
                return;
            }
            var ctx = dialogcontexts[index];
            // A back screen tied to the context is closed first, and the window that owned it is
            // reactivated.
            if (ctx.BackScreen != null)
            {
                var wind = (ctx.BackScreen).Owner;
                (ctx.BackScreen).Close();
                ctx.BackScreen = null;
                if (wind != null)
                {
                    wind.Activate();
                }
            }
            // Both lists are trimmed at the same index so windows and contexts stay aligned.
            dialogs.RemoveAt(index);
            dialogcontexts.RemoveAt(index);
            // Setting the waiter releases any thread blocked on this dialog before the handle is
            // disposed.
            ctx.Waiter.Set();
            ctx.Waiter.Dispose();
            // Detaches the same handlers DialogEnter attached, so the reused message box does not
            // collect a duplicate subscription each time it is shown.
            if (dialog.Content is IDialog)
            {
                var idlg = (IDialog)dialog.Content;
                if (idlg is IMessageBox)
                {
                    var mbx = (IMessageBox)idlg;
                    mbx.Yes -= OnMessageBoxYes;
                    mbx.No -= OnMessageBoxNo;
                    mbx.Cancel -= OnMessageBoxCancel;
                }
                else
                {
                    idlg.Yes -= OnDialogYes;
                    idlg.No -= OnDialogNo;
                }
            }
            try
            {
                // After 200 ms, the new topmost dialog is activated on the UI thread, or the main
                // window if none remain; all exceptions are ignored.
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(200);
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                var w = dialogs.LastOrDefault();
                                if (w != null)
                                {
                                    w.Activate();
                                }
                                else
                                {
                                    this.Activate();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Context of the topmost dialog, or null when none is open.
        /// </summary>
        public DialogContext GetDialogContext()
        {
            return dialogcontexts.LastOrDefault();
        }

        public event RoutedEventHandler DialogYes;
        public event RoutedEventHandler DialogNo;

        /// <summary>
        /// These overloads fill in defaults (empty caption, OK only, no icon) and lead to the
        /// five-argument ShowMsgBox.
        /// </summary>
        public Enum_MessageBoxResult ShowMsgBox(string message)
        {
            return ShowMsgBox(message, string.Empty, Enum_MessageBoxButton.OKOnly, Enum_MessageBoxIcon.None);
        }

        public Enum_MessageBoxResult ShowMsgBox(string message, Draverio.Common.MessageBoxs.Enum_MessageBoxButton button)
        {
            return ShowMsgBox(message, string.Empty, button, Enum_MessageBoxIcon.None);
        }

        public Enum_MessageBoxResult ShowMsgBox(string message, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon icon)
        {
            return ShowMsgBox(message, string.Empty, Enum_MessageBoxButton.OKOnly, icon);
        }

        public Enum_MessageBoxResult ShowMsgBox(string message, Draverio.Common.MessageBoxs.Enum_MessageBoxButton button, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon icon)
        {
            return ShowMsgBox(message, string.Empty, button, icon);
        }

        public Enum_MessageBoxResult ShowMsgBox(string message, string caption, Draverio.Common.MessageBoxs.Enum_MessageBoxButton button, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon icon)
        {
            return ShowMsgBox(message, string.Empty, button, icon, false);
        }
        public Enum_MessageBoxResult ShowMsgBoxAndWait(string message)
        {
            return ShowMsgBoxAndWait(message, string.Empty, Enum_MessageBoxButton.OKOnly, Enum_MessageBoxIcon.None);
        }

        public Enum_MessageBoxResult ShowMsgBoxAndWait(string message, Draverio.Common.MessageBoxs.Enum_MessageBoxButton button)
        {
            return ShowMsgBoxAndWait(message, string.Empty, button, Enum_MessageBoxIcon.None);
        }

        public Enum_MessageBoxResult ShowMsgBoxAndWait(string message, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon icon)
        {
            return ShowMsgBoxAndWait(message, string.Empty, Enum_MessageBoxButton.OKOnly, icon);
        }

        public Enum_MessageBoxResult ShowMsgBoxAndWait(string message, Draverio.Common.MessageBoxs.Enum_MessageBoxButton button, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon icon)
        {
            return ShowMsgBoxAndWait(message, string.Empty, button, icon);
        }

        public Enum_MessageBoxResult ShowMsgBoxAndWait(string message, string caption, Draverio.Common.MessageBoxs.Enum_MessageBoxButton button, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon icon)
        {
            return ShowMsgBox(message, string.Empty, button, icon, true);
        }
        /// <summary>
        /// Shows the single shared message box modally on the UI thread and returns the result
        /// stored on its dialog context. The box is created on first use and reconfigured on every
        /// call, so the same instance serves every caller. When called from a worker thread,
        /// Dispatcher.Invoke blocks that thread until the box closes.
        /// </summary>
        public Enum_MessageBoxResult ShowMsgBox(string message, string caption, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon, bool iswait)
        {
            return Dispatcher.Invoke(() =>
            {
                if (msgbox == null)
                {
                    msgbox = new MMessageBox();
                }
                msgbox.EnumButton = button;
                msgbox.EnumIcon = icon;
                msgbox.Message = message;
                msgbox.Title = caption;
                return DialogEnter(msgbox).MessageBoxResult;
            });
        }
        /// <summary>
        /// Shortcut forms for Yes/No, Yes/No/Cancel and error boxes, each returning the modal
        /// result.
        /// </summary>
        public Enum_MessageBoxResult ShowYesNo(string message)
        {
            return ShowMsgBox(message, string.Empty, Enum_MessageBoxButton.YesNo, Enum_MessageBoxIcon.None, false);
        }
        public Enum_MessageBoxResult ShowYesNoCancel(string message)
        {
            return ShowMsgBox(message, string.Empty, Enum_MessageBoxButton.YesNoCancel, Enum_MessageBoxIcon.None, false);
        }
        public Enum_MessageBoxResult ShowError(string message)
        {
            return ShowMsgBox(message, string.Empty, Enum_MessageBoxButton.OKOnly, Enum_MessageBoxIcon.Error, false);
        }

        public event RoutedEventHandler MsgBoxYes;
        public event RoutedEventHandler MsgBoxNo;
        public event RoutedEventHandler MsgBoxCancel;

        /// <summary>
        /// Fills the notification list with 16 boxes, each attached through this.Add(7, u) and
        /// given the click handler, and resets undercount to zero. Here, unders and undercount are
        /// changed only while underspinlock is held.
        /// </summary>
        private void InitializeUnder()
        {
            try
            {
                bool wl = false;
                underspinlock.Enter(ref wl);
                undercount = 0;
            }
            finally
            {
                underspinlock.Exit();
            }
            for (int i = 0; i < 16; ++i)
            {
                var u = new MUnderBox();
                u.MouseLeftButtonDown += OnUnderLeftDown;
                this.Add(7, u);
                try
                {
                    bool wl = false;
                    underspinlock.Enter(ref wl);
                    unders.Add(u);
                }
                finally
                {
                    underspinlock.Exit();
                }
            }
        }
        /// <summary>
        /// These overloads default to no buttons and no icon.
        /// </summary>
        public Enum_MessageBoxResult ShowUnder(string message)
        {
            return ShowUnder(message, Enum_MessageBoxButton.None, Enum_MessageBoxIcon.None);
        }
        public Enum_MessageBoxResult ShowUnder(string message, Enum_MessageBoxButton button)
        {
            return ShowUnder(message, button, Enum_MessageBoxIcon.None);
        }
        public Enum_MessageBoxResult ShowUnder(string message, Enum_MessageBoxIcon icon)
        {
            return ShowUnder(message, Enum_MessageBoxButton.None, icon);
        }
        /// <summary>
        /// Shows message in a notification box and returns None at once, without waiting for a
        /// click. The first undercount entries of unders are the boxes in use. When one is free,
        /// the next is taken and marked PrepareOpen while the lock is still held, so another caller
        /// cannot claim it.
        /// </summary>
        public Enum_MessageBoxResult ShowUnder(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon)
        {
            MUnderBox u = null;
            try
            {
                bool wl = false;
                underspinlock.Enter(ref wl);
                if (undercount < unders.Count())
                {
                    u = unders[undercount++];
                    u.Status = Enum_MUnderBoxStatus.PrepareOpen;
                }
                else if (unders.Count() >= UnderlineCapacity)
                {
                    // When all boxes are in use and the list has reached UnderlineCapacity, the
                    // box at the front is reused and moved to the back of the list.
                    u = unders[0];
                    u.Status = Enum_MUnderBoxStatus.PrepareOpen;
                    unders.RemoveAt(0);
                    unders.Add(u);
                    --undercount;
                }
            }
            finally
            {
                underspinlock.Exit();
            }
            // Below capacity with no free box, a new box is created, attached to the window, added
            // to the list and counted as in use.
            if (u == null)
            {
                u = new MUnderBox();
                u.MouseLeftButtonDown += OnUnderLeftDown;
                u.Status = Enum_MUnderBoxStatus.PrepareOpen;
                this.Add(7, u);
                try
                {
                    bool wl = false;
                    underspinlock.Enter(ref wl);
                    unders.Add(u);
                    ++undercount;
                }
                finally
                {
                    underspinlock.Exit();
                }
            }
            // Content is set before Status becomes Open, and Tick and AliveTime restart at zero
            // for the new message.
            u.Message = message;
            u.EnumButton = button;
            u.EnumIcon = icon;
            u.Tick = 0;
            u.AliveTime = 0;
            u.Status = Enum_MUnderBoxStatus.Open;
            return Enum_MessageBoxResult.None;
        }

        public event RoutedEventHandler UnderYes;
        public event RoutedEventHandler UnderNo;

        /// <summary>
        /// Clicking a box that has no buttons closes it; a click here leaves boxes with buttons
        /// unchanged.
        /// </summary>
        private void OnUnderLeftDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is MUnderBox))
            {
                return;
            }
            var box = (MUnderBox)sender;
            if (box.EnumButton == Enum_MessageBoxButton.None)
            {
                box.Status = Enum_MUnderBoxStatus.Close;
            }
        }
    }
}
