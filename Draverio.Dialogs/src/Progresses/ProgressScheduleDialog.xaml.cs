/*
 * Shows a dialog's list of progress entries, which a worker thread fills through Append,
 * AppendWait and the Update methods, each run on the UI dispatcher. Yes, YesNo, Finish and
 * password entries block the calling thread on an AutoResetEvent. InvokeYes, InvokeNo, an accepted
 * SubmitPassword, closing the host window or Dispose releases it. The newest entry is held in
 * lastitem: adding an entry first closes a still-running Scrolling or Percentage entry. While
 * visible, a 20 ms timer animates five WaitBall dots when the list is empty, advances the
 * scrolling entry, copies transfer progress into the newest entry and refreshes the registered
 * item views. Each WaitBall precomputes one angle per tick and places itself on a circle on a
 * Canvas.
 */
using static Draverio.Common.App;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Uploads;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio.Dialogs.Progresses
{
    /// <summary>
    /// ProgressSchedule.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressScheduleDialog : UserControl, IDialog, IDialogWithMaxSize, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true so that the first time the control becomes visible it hooks the host
        /// window's Closed event. OnDialogClosed sets it back to true, so the next showing hooks
        /// the new window.
        /// </summary>
        bool dialogclosed = true;
        Window dialog;
        ObservableCollection<ProgressItem> items;
        List<ProgressItemView> itemviews;
        /// <summary>
        /// The message entry added above a password prompt. SubmitPassword rewrites its text with
        /// the error text or the accept text.
        /// </summary>
        ProgressItem textitem;
        /// <summary>
        /// The newest entry. The update, invoke and query methods all act on it.
        /// </summary>
        ProgressItem lastitem;
        /// <summary>
        /// Signalled by InvokeYes, InvokeNo, an accepted password, the window closing or Dispose.
        /// Being auto-reset, each Set lets one waiting call return and the event then resets.
        /// </summary>
        AutoResetEvent thevent;
        string errortext;
        string accepttext;
        /// <summary>
        /// Checks a submitted password. A true result accepts it and releases the waiting
        /// AppendPassword.
        /// </summary>
        Func<string, bool> access;
        bool isaccepted = false;
        // Wait Screen時に処理するタイマー
        DispatcherTimer timer;
        int titletick = 0;
        int titletickmax;
        // 待ち時間アニメーション
        List<WaitBall> balls = new List<WaitBall>();
        /// <summary>
        /// balltick counts timer ticks while the list is empty. ballspan delays each ball's start
        /// by that many ticks, and balltickmax is the length of one lap in ticks.
        /// </summary>
        int balltick = 0;
        int balltickmax = 0;
        int ballspan = 0;
        /// <summary>
        /// Set to the default answer before a question is shown. If the window closes instead of an
        /// answer being given, the waiting method returns this default: Yes for Yes and Finish, No
        /// for YesNo.
        /// </summary>
        Enum_MessageBoxResult selectresult;

        /// <summary>
        /// Filled with the preparing-schedule text when the control becomes visible and still
        /// empty, and cleared again when it is hidden.
        /// </summary>
        public static readonly DependencyProperty WaitingMessageProperty =
            DependencyProperty.Register("WaitingMessage", typeof(string), typeof(ProgressScheduleDialog),
                new PropertyMetadata(String.Empty));
        public string WaitingMessage
        {
            get { return (string)GetValue(WaitingMessageProperty); }
            set { SetValue(WaitingMessageProperty, value); }
        }

        public Enum_MessageBoxResult SelectResult
        {
            get { return this.selectresult; }
        }
        Enum_Schedule schedule;
        public Enum_Schedule Schedule
        {
            get { return this.schedule; }
            // Also raises a change for Title, because IDialog.Title is computed from the schedule.
            set
            {
                this.schedule = value;
                this.IvProp("Schedule");
                this.IvProp("Title");
            }
        }
        bool isalive;
        public bool IsAlive
        {
            get { return this.isalive; }
            set { this.isalive = value; }
        }
        bool isbackup;
        public bool IsBackup
        {
            get { return this.isbackup; }
            set { this.isbackup = value; }
        }
        public ProgressScheduleDialog()
        {
            // The handler is attached before the list is bound so the placeholder visibility
            // follows every change. The event starts unsignalled, so the first question really
            // waits.
            InitializeComponent();
            this.items = new ObservableCollection<ProgressItem>();
            this.itemviews = new List<ProgressItemView>();
            this.lastitem = null;
            this.thevent = new AutoResetEvent(false);
            this.isalive = true;
            this.items.CollectionChanged += Items_CollectionChanged;
            this.LB_Main.ItemsSource = this.items;
            this.InitializeBalls();
        }
        public void Dispose()
        {
            // Sets the event before disposing it so a thread still blocked in a question method is
            // released first.
            this.thevent.Set();
            this.thevent.Dispose();
            this.lastitem = null;
            this.items.CollectionChanged -= Items_CollectionChanged;
            this.items.Clear();
            this.itemviews.Clear();
            this.LB_Main.ItemsSource = null;
        }
        //---[ ProgressBallAnimationMethods ]-------------------
        protected void InitializeBalls()
        {
            // Builds five balls that share one start point, radius and 270-tick lap. They differ
            // only in the phase that OnTimer gives them through ballspan.
            this.balls = new List<WaitBall>();
            this.balltick = 0;
            this.balltickmax = 270;
            this.ballspan = 10;
            for (int i = 0; i < 5; i++)
            {
                WaitBall ball = new WaitBall();
                ball.Start = new Point(32, 32);
                ball.Radius = 24;
                ball.TickMax = this.balltickmax;
                this.balls.Add(ball);
                this.CV_Balls.Children.Add(ball);
            }
        }
        //---[ ProgressControlMethods ]-------------------------
        public void Clear()
        {
            // Clears the list on the UI thread. CollectionChanged then shows the waiting
            // placeholder again.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                this.items.Clear();
            }));
        }
        public void Append(Enum_ProgressStatus status, string text)
        {
            // 特殊な場合
            if (status == Enum_ProgressStatus.Yes)
            {
                this.AppendYes(text);
                return;
            }
            if (status == Enum_ProgressStatus.YesNo)
            {
                this.AppendYesNo(text);
                return;
            }
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                // Closes off a still-running previous entry. An Error entry marks it Error and any
                // other status marks it Done: a Scrolling entry followed by Append(Error, …)
                // becomes Error, and one followed by Append(Message, …) becomes Done.
                if (this.lastitem?.Status == Enum_ProgressStatus.Scrolling ||
                    this.lastitem?.Status == Enum_ProgressStatus.Percentage)
                {
                    this.lastitem.Status =
                        status == Enum_ProgressStatus.Error ? Enum_ProgressStatus.Error : Enum_ProgressStatus.Done;
                }
                // Stops the previous entry's countdown so it no longer drives that entry's
                // percentage.
                this.lastitem?.WaitTimer?.Stop();
                this.lastitem = new ProgressItem(this);
                this.lastitem.Status = status;
                this.lastitem.Text = text;
                this.lastitem.Percentage = 0;
                this.items.Add(this.lastitem);
                this.LB_Main.ScrollIntoView(this.lastitem);
            }));
        }
        /// <summary>
        /// Adds a message entry, remembered as textitem, and an empty Password entry below it. It
        /// then blocks until SubmitPassword accepts a password, the window closes or Dispose runs.
        /// Only acceptance returns true, because isaccepted is reset here first.
        /// </summary>
        public bool AppendPassword(string text, string _errortext, string _accepttext, Func<string, bool> _access)
        {
            this.errortext = _errortext;
            this.accepttext = _accepttext;
            this.access = _access;
            this.isaccepted = false;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (this.lastitem?.Status == Enum_ProgressStatus.Scrolling ||
                    this.lastitem?.Status == Enum_ProgressStatus.Percentage)
                {
                    this.lastitem.Status = Enum_ProgressStatus.Done;
                }
                this.lastitem?.WaitTimer?.Stop();
                this.lastitem = new ProgressItem(this);
                this.lastitem.Status = Enum_ProgressStatus.Message;
                this.lastitem.Text = text;
                this.textitem = this.lastitem;
                this.items.Add(this.lastitem);
                this.lastitem = new ProgressItem(this);
                this.lastitem.Status = Enum_ProgressStatus.Password;
                this.lastitem.Text = string.Empty;
                this.items.Add(this.lastitem);
                this.LB_Main.ScrollIntoView(this.lastitem);
            }));
            // Blocks the calling thread. The UI thread must stay free to take the password.
            this.thevent.WaitOne();
            return this.isaccepted;
        }
        public void AppendWait(string text, int maxtime = -1)
        {
            // A negative maxtime, which is the default, gives a plain scrolling entry through
            // Append.
            if (maxtime < 0)
            {
                this.Append(Enum_ProgressStatus.Scrolling, text);
                return;
            }
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                // The status is fixed to Percentage, so the conditional below always marks the
                // previous running entry Done.
                var status = Enum_ProgressStatus.Percentage;
                if (this.lastitem?.Status == Enum_ProgressStatus.Scrolling ||
                    this.lastitem?.Status == Enum_ProgressStatus.Percentage)
                {
                    this.lastitem.Status =
                        status == Enum_ProgressStatus.Error ? Enum_ProgressStatus.Error : Enum_ProgressStatus.Done;
                }
                this.lastitem?.WaitTimer?.Stop();
                this.lastitem = new ProgressItem(this);
                this.lastitem.Status = status;
                this.lastitem.Text = text;
                this.lastitem.Percentage = 0;
                this.items.Add(this.lastitem);
                this.LB_Main.ScrollIntoView(this.lastitem);
                // While an entry has a wait timer, UpdatePercentage and OnTimer leave its
                // Percentage alone, so only the timer moves it.
                this.lastitem.WaitTimer = new ProgressItemWaitTimer(this.lastitem, maxtime);
                this.lastitem.WaitTimer.Start();
            }));
        }
        public Enum_MessageBoxResult AppendYes(string text)
        {
            // Visibility is read on the UI thread. A hidden dialog answers Yes at once without
            // adding an entry or blocking.
            if (!this.Dispatcher.Invoke(new Func<bool>(() =>
            {
                return this.IsVisible;
            })))
            {
                return Enum_MessageBoxResult.Yes;
            }
            // Preset before the entry appears so that a window closing while waiting yields Yes.
            this.selectresult = Enum_MessageBoxResult.Yes;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (this.lastitem?.Status == Enum_ProgressStatus.Scrolling ||
                    this.lastitem?.Status == Enum_ProgressStatus.Percentage)
                {
                    this.lastitem.Status = Enum_ProgressStatus.Done;
                }
                this.lastitem?.WaitTimer?.Stop();
                this.lastitem = new ProgressItem(this);
                this.lastitem.Status = Enum_ProgressStatus.Yes;
                this.lastitem.Text = text;
                this.items.Add(this.lastitem);
                this.LB_Main.ScrollIntoView(this.lastitem);
            }));
            this.thevent.WaitOne();
            return this.selectresult;
        }
        public Enum_MessageBoxResult AppendFinish(string text)
        {
            // Same flow as AppendYes, but the entry gets Finish status. When it is confirmed,
            // InvokeYes also raises IDialogYes.
            if (!this.Dispatcher.Invoke(new Func<bool>(() =>
            {
                return this.IsVisible;
            })))
            {
                return Enum_MessageBoxResult.Yes;
            }
            this.selectresult = Enum_MessageBoxResult.Yes;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (this.lastitem?.Status == Enum_ProgressStatus.Scrolling ||
                    this.lastitem?.Status == Enum_ProgressStatus.Percentage)
                {
                    this.lastitem.Status = Enum_ProgressStatus.Done;
                }
                this.lastitem?.WaitTimer?.Stop();
                this.lastitem = new ProgressItem(this);
                this.lastitem.Status = Enum_ProgressStatus.Finish;
                this.lastitem.Text = text;
                this.items.Add(this.lastitem);
                this.LB_Main.ScrollIntoView(this.lastitem);
            }));
            this.thevent.WaitOne();
            return this.selectresult;
        }
        public Enum_MessageBoxResult AppendYesNo(string text)
        {
            // A hidden dialog answers No at once. The No preset below is also what a closed window
            // returns.
            if (!this.Dispatcher.Invoke(new Func<bool>(() =>
            {
                return this.IsVisible;
            })))
            {
                return Enum_MessageBoxResult.No;
            }
            this.selectresult = Enum_MessageBoxResult.No;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (this.lastitem?.Status == Enum_ProgressStatus.Scrolling ||
                    this.lastitem?.Status == Enum_ProgressStatus.Percentage)
                {
                    this.lastitem.Status = Enum_ProgressStatus.Done;
                }
                this.lastitem?.WaitTimer?.Stop();
                this.lastitem = new ProgressItem(this);
                this.lastitem.Status = Enum_ProgressStatus.YesNo;
                this.lastitem.Text = text;
                this.items.Add(this.lastitem);
                this.LB_Main.ScrollIntoView(this.lastitem);
            }));
            this.thevent.WaitOne();
            return this.selectresult;
        }
        public void UpdateText(string text)
        {
            // Does nothing when no entry exists yet.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (this.lastitem != null)
                {
                    this.lastitem.Text = text;
                }
            }));
        }
        public void UpdateStatus(Enum_ProgressStatus status)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (this.lastitem != null)
                {
                    this.lastitem.Status = status;
                }
            }));
        }
        public void UpdatePercentage(double percentage)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                // Applies only to a Percentage entry without a wait timer, and any other call is
                // ignored. OnTimer may still overwrite the value with transfer progress while a
                // runner is active.
                if (this.lastitem != null &&
                    this.lastitem.Status == Enum_ProgressStatus.Percentage && this.lastitem.WaitTimer == null)
                {
                    this.lastitem.Percentage = percentage;
                }
            }));
        }
        public void Finish()
        {
            // Ends a running entry as Done without adding a new one.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (this.lastitem?.Status == Enum_ProgressStatus.Scrolling ||
                    this.lastitem?.Status == Enum_ProgressStatus.Percentage)
                {
                    this.lastitem.Status = Enum_ProgressStatus.Done;
                }
            }));
        }
        public void InvokeYes()
        {
            // The status is read before it is replaced with DoneYes, so the check below can tell
            // whether the answered entry was a Finish entry.
            var status = this.lastitem?.Status;
            if (this.lastitem != null)
            {
                this.lastitem.Status = Enum_ProgressStatus.DoneYes;
            }
            this.selectresult = Enum_MessageBoxResult.Yes;
            // Releases the worker waiting in AppendYes, AppendFinish or AppendYesNo, which then
            // returns the Yes just stored.
            this.thevent.Set();
            if (this.Parent is Window)
            {
                ((Window)this.Parent).Activate();
            }
            // Only confirming a Finish entry raises the dialog-level Yes event. Answers to
            // ordinary Yes or YesNo entries only release the worker.
            if (status == Enum_ProgressStatus.Finish)
            {
                this.IDialogYes?.Invoke(this, new RoutedEventArgs());
            }
        }
        public void InvokeNo()
        {
            if (this.lastitem != null)
            {
                this.lastitem.Status = Enum_ProgressStatus.DoneNo;
            }
            this.selectresult = Enum_MessageBoxResult.No;
            // Releases the waiting worker with a No result and marks the answered entry DoneNo.
            this.thevent.Set();
            if (this.Parent is Window)
            {
                ((Window)this.Parent).Activate();
            }
        }
        public void SubmitPassword(string pswd)
        {
            // On acceptance the password entry is removed and the message entry becomes the newest
            // again, showing the accept text. On rejection the prompt stays, the message shows the
            // error text and the worker keeps waiting for another attempt.
            if (this.access(pswd))
            {
                this.items.Remove(this.lastitem);
                this.lastitem = this.textitem;
                this.textitem.Text = this.accepttext;
                this.isaccepted = true;
                this.thevent.Set();
            }
            else
            {
                this.textitem.Text = this.errortext;
                this.isaccepted = false;
            }
        }
        public bool IsQuesting()
        {
            if (this.lastitem == null)
            {
                return false;
            }
            // Only YesNo and Password entries count as open questions. Yes and Finish entries do
            // not.
            switch (this.lastitem.Status)
            {
                case Enum_ProgressStatus.YesNo:
                case Enum_ProgressStatus.Password:
                    return true;
            }
            return false;
        }
        public bool CanInvokeYes()
        {
            if (this.lastitem == null)
            {
                return false;
            }
            // Yes can be invoked on Yes, Finish, YesNo and Password entries.
            switch (this.lastitem.Status)
            {
                case Enum_ProgressStatus.Yes:
                case Enum_ProgressStatus.Finish:
                case Enum_ProgressStatus.YesNo:
                case Enum_ProgressStatus.Password:
                    return true;
            }
            return false;
        }
        public bool CanInvokeNo()
        {
            if (this.lastitem == null)
            {
                return false;
            }
            // Only a YesNo entry accepts a No.
            if (this.lastitem.Status == Enum_ProgressStatus.YesNo)
            {
                return true;
            }
            return false;
        }
        public bool HasError()
        {
            // Scans the current list on the UI thread, so entries removed by Clear or
            // SubmitPassword no longer count.
            return this.Dispatcher.Invoke(new Func<bool>(() => this.items.Any(_item => _item.Status == Enum_ProgressStatus.Error)));
        }
        internal void ItemView_Add(ProgressItemView itemview)
        {
            // Item views register themselves here so OnTimer can call Update on every registered
            // view each tick.
            this.itemviews.Add(itemview);
        }
        internal void ItemView_Remove(ProgressItemView itemview)
        {
            this.itemviews.Remove(itemview);
        }
        //---[ InterfaceMethods ]-------------------------------
        // Yes
        public event RoutedEventHandler IDialogYes;
        /// <summary>
        /// The explicit interface events forward to the public events, so handlers added through
        /// IDialog are the ones InvokeYes raises.
        /// </summary>
        event RoutedEventHandler IDialog.Yes
        {
            add { this.IDialogYes += value; }
            remove { this.IDialogYes -= value; }
        }
        // No
        public event RoutedEventHandler IDialogNo;
        event RoutedEventHandler IDialog.No
        {
            add { this.IDialogNo += value; }
            remove { this.IDialogNo -= value; }
        }
        // Title
        object IDialog.Title
        {
            get
            {
                // The title follows the schedule: FirstStartup, Monitor and Upload each have their
                // own text, and any other schedule shows the downloading text.
                if (this.schedule == Enum_Schedule.FirstStartup)
                {
                    return Draverio.Common.Properties.Resources.Title_FirstStartup;
                }
                if (this.schedule == Enum_Schedule.Monitor)
                {
                    return Draverio.Common.Properties.Resources.Message_Monitoring;
                }
                if (this.schedule == Enum_Schedule.Upload)
                {
                    return Draverio.Common.Properties.Resources.Message_Uploading;
                }
                return Draverio.Common.Properties.Resources.Message_Downloading;
            }
        }
        // Dialog
        double IDialogWithMaxSize.MaxWidth
        {
            // Fixed size limits for the host dialog: 600 by 450.
            get { return 600; }
        }
        double IDialogWithMaxSize.MaxHeight
        {
            get { return 450; }
        }
        //---[ INotifyPropertyChanged ]-------------------------
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // Raises PropertyChanged for the given name.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UserControl.IsVisibleProperty)
            {
                // On becoming visible: hook Escape on the parent, start the 20 ms timer and set a
                // default waiting message. Once per showing cycle it also hooks the window's
                // Closed event.
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    if (this.Parent is FrameworkElement)
                    {
                        ((FrameworkElement)this.Parent).KeyDown += (Parent_KeyDown);
                    }
                    this.timer = MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    this.timer.Interval = TimeSpan.FromMilliseconds(20);
                    this.timer.Tick += OnTimer;
                    this.timer.Start();
                    if (string.IsNullOrEmpty(this.WaitingMessage))
                    {
                        this.WaitingMessage = Draverio.Common.Properties.Resources.Mesage_PreparingSchedule;
                    }
                    if (this.dialogclosed)
                    {
                        this.dialog = Window.GetWindow(this);
                        this.dialogclosed = false;
                        if (this.dialog != null)
                        {
                            this.dialog.Closed += new EventHandler(OnDialogClosed);
                        }
                        // Clears a signal left from before, such as a window close with no waiter,
                        // so the next question does not return at once.
                        this.thevent.Reset();
                    }
                }
                // On becoming hidden, undoes the key hook and disposes the timer, so no animation
                // runs while the control is hidden.
                if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    if (this.Parent is FrameworkElement)
                    {
                        ((FrameworkElement)this.Parent).KeyDown -= (Parent_KeyDown);
                    }
                    this.timer.Tick -= OnTimer;
                    MW.DisposeDispatcherTimer(this.timer);
                    this.timer = null;
                    this.WaitingMessage = string.Empty;
                }
            }
        }
        //---[ ProgressControlEvents ]--------------------------
        private void Parent_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the parent window. OnDialogClosed then releases any thread waiting on
            // a question.
            if (e.Key == Key.Escape)
            {
                if (this.Parent is Window)
                {
                    ((Window)this.Parent).Close();
                }
            }
        }
        /// <summary>
        ///  ダイアログが閉じられた時に命令を中断する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDialogClosed(object sender, EventArgs e)
        {
            // Only a Window sender is handled.
            Window window = sender as Window;
            if (window == null)
            {
                return;
            }
            // Removing a new delegate with the same target and method detaches the handler added
            // when the control became visible.
            window.Closed -= new EventHandler(OnDialogClosed);
            window = null;
            // Marks the window closed so the next showing re-hooks Closed and resets the event.
            this.dialogclosed = true;
            Log.WriteLine("Dialog closed set event");
            // Releases a blocked question method, which then returns its preset default, or false
            // for a password.
            this.thevent.Set();
        }
        //---[ ProgressTimerEvence ]----------------------------
        private void OnTimer(object sender, EventArgs e)
        {
            // At 20 ms per tick a 270-tick lap lasts 5.4 s. Ball i stays hidden until balltick
            // reaches 10·i. For example at balltick 25 the balls get ticks 25, 15, 5 and the last
            // two are hidden.
            if (this.items.Count() == 0)
            {
                this.balltick++;
                for (int i = 0; i < this.balls.Count(); i++)
                {
                    WaitBall ball = this.balls[i];
                    if (this.balltick - this.ballspan * i < 0)
                    {
                        ball.Tick = 0;
                        ball.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        ball.Tick = (this.balltick - this.ballspan * i) % this.balltickmax;
                        ball.Visibility = Visibility.Visible;
                    }
                }
            }
            // Works on the last entry in the list, which may differ from lastitem.
            var item = this.items.LastOrDefault();
            if (item?.Status == Enum_ProgressStatus.Scrolling)
            {
                // Sweeps a Scrolling entry by 1 per tick and wraps above 100: 100 becomes 101 and
                // then 1, so one sweep takes 100 ticks, or 2 s.
                double end = item.Percentage + 1;
                while (end > 100)
                {
                    end = end - 100;
                }
                item.Percentage = end;
            }
            else
            {
                // Otherwise copies the active download progress, or failing that the active upload
                // progress, into the last entry whatever its status. Entries driven by a wait
                // timer are skipped.
                if (item != null && MC.DownRunner?.Progress?.IsActive == true)
                {
                    var progress = MC.DownRunner.Progress;
                    if (item.WaitTimer == null)
                    {
                        item.Percentage = progress.Value;
                    }
                }
                else if (item != null && MC.UpRunner?.Progress?.IsActive == true)
                {
                    var progress = MC.UpRunner.Progress;
                    if (item.WaitTimer == null)
                    {
                        item.Percentage = progress.Value;
                    }
                }
            }
            // Lets every registered item view refresh once per tick.
            for (int i = 0; i < this.itemviews.Count(); i++)
            {
                this.itemviews[i].Update();
            }
        }
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The placeholder is shown only while the list is empty, the same condition under
            // which the balls are animated.
            this.DP_WaitBefore.Visibility = (this.items.Count() > 0) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
    //--------------------------------------------------------------------------------
    public class WaitBall : Control
    {
        /// <summary>
        /// WaitBall is a small white dot. Its Tick picks a precomputed angle, and UpdateTick turns
        /// that angle into a position on a circle of this radius. Changing the radius rebuilds the
        /// angle table.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof(double), typeof(WaitBall),
                new PropertyMetadata(12d, new PropertyChangedCallback(OnPropertyChanged_Radius)));
        public double Radius
        {
            get
            {
                return (double)GetValue(RadiusProperty);
            }
            set
            {
                SetValue(RadiusProperty, value);
            }
        }
        private static void OnPropertyChanged_Radius(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnRadiusChanged(e);
            }
        }
        protected virtual void OnRadiusChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeTendency();
        }
        /// <summary>
        /// Top-left corner of the square that holds the circle. Its change callback does nothing,
        /// so a new value takes effect at the next Tick change.
        /// </summary>
        public static readonly DependencyProperty StartProperty =
            DependencyProperty.Register("Start", typeof(Point), typeof(WaitBall),
                new PropertyMetadata(new Point(0, 0), new PropertyChangedCallback(OnPropertyChanged_Start)));
        public Point Start
        {
            get
            {
                return (Point)GetValue(StartProperty);
            }
            set
            {
                SetValue(StartProperty, value);
            }
        }
        private static void OnPropertyChanged_Start(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// AngleVelocity is the peak angular speed in radians per unit time. It sets the step size
        /// of the angle table together with TimeSpan.
        /// </summary>
        public static readonly DependencyProperty AngleVelocityProperty =
            DependencyProperty.Register("AngleVelocity", typeof(double), typeof(WaitBall),
                new PropertyMetadata(10d, new PropertyChangedCallback(OnPropertyChanged_AngleVelocity)));
        public double AngleVelocity
        {
            get
            {
                return (double)GetValue(AngleVelocityProperty);
            }
            set
            {
                SetValue(AngleVelocityProperty, value);
            }
        }
        private static void OnPropertyChanged_AngleVelocity(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnAngleVelocityChanged(e);
            }
        }
        protected virtual void OnAngleVelocityChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeTendency();
        }
        /// <summary>
        /// Time step used in the table: with the defaults the first step is 10 × 0.01 = 0.1
        /// radians.
        /// </summary>
        public static readonly DependencyProperty TimeSpanProperty =
            DependencyProperty.Register("TimeSpan", typeof(double), typeof(WaitBall),
                new PropertyMetadata(0.01d, new PropertyChangedCallback(OnPropertyChanged_TimeSpan)));
        public double TimeSpan
        {
            get
            {
                return (double)GetValue(TimeSpanProperty);
            }
            set
            {
                SetValue(TimeSpanProperty, value);
            }
        }
        private static void OnPropertyChanged_TimeSpan(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnTimeSpanChanged(e);
            }
        }
        protected virtual void OnTimeSpanChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeTendency();
        }
        /// <summary>
        /// Every change repositions the dot at once through UpdateTick.
        /// </summary>
        public static readonly DependencyProperty TickProperty =
            DependencyProperty.Register("Tick", typeof(int), typeof(WaitBall),
                new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_Tick)));
        public int Tick
        {
            get
            {
                return (int)GetValue(TickProperty);
            }
            set
            {
                SetValue(TickProperty, value);
            }
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnTickChanged(e);
            }
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateTick();
        }
        /// <summary>
        /// The number of entries in the angle table. UpdateTick wraps Tick by this value.
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty =
            DependencyProperty.Register("TickMax", typeof(int), typeof(WaitBall),
                new PropertyMetadata(200, new PropertyChangedCallback(OnPropertyChanged_TickMax)));
        public int TickMax
        {
            get
            {
                return (int)GetValue(TickMaxProperty);
            }
            set
            {
                SetValue(TickMaxProperty, value);
            }
        }
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnTickMaxChanged(e);
            }
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeTendency();
        }
        List<double> angles;
        public WaitBall()
        {
            // The 3×3 size is what OnRender fills and what UpdateTick centres on the path. The
            // table built here uses the default TickMax of 200, and setting TickMax later rebuilds
            // it.
            this.angles = new List<double>();
            this.Width = 3;
            this.Height = 3;
            this.InitializeTendency();
        }
        protected void InitializeTendency()
        {
            // Steps the angle forward one tick at a time by speed × time step, recording the angle
            // before each step. Entry i is therefore the angle after i steps, starting at 0.
            double angle = 0;
            this.angles = new List<double>();
            for (int i = 0; i < this.TickMax; i++)
            {
                double w = this.GetW(angle);
                this.angles.Add(angle);
                angle += w * this.TimeSpan;
            }
        }
        protected double GetW(double a)
        {
            // (1 − cos a)/4 equals sin²(a/2)/2, so the speed is AngleVelocity·(1 − |sin(a/2)|/√2).
            // With the default velocity 10 it is 10 at a = 0 and about 2.93 at a = π, so the dot
            // slows near the half-turn.
            return this.AngleVelocity * (1 - Math.Sqrt(1d / 4 * (1 - Math.Cos(a))));
        }
        protected void UpdateTick()
        {
            // Wrapping by TickMax keeps the index inside the table.
            int tick = this.Tick % this.TickMax;
            double angle = this.angles[tick];
            // The circle's centre is Start + (Radius, Radius). With Start (32,32) and Radius 24,
            // angle 0 gives (56,80), the bottom, and angle π/2 gives (32,56), the left.
            double x = this.Start.X + this.Radius * (1 - Math.Sin(angle));
            double y = this.Start.Y + this.Radius * (1 + Math.Cos(angle));
            // Subtracting half the rendered size puts the dot's centre, not its corner, on the
            // path.
            Canvas.SetLeft(this, x - this.ActualWidth / 2);
            Canvas.SetTop(this, y - this.ActualHeight / 2);
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            double width = this.ActualWidth;
            double height = this.ActualHeight;
            // Fills the control's whole bounds with a white ellipse.
            ctx.DrawEllipse(Brushes.White, null, new Point(width / 2, height / 2), width / 2, height / 2);
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Forces a redraw so the ellipse matches the new size.
            this.InvalidateVisual();
        }
    }
}
