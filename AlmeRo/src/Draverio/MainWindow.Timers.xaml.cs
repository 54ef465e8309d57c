/*
 * Extends the main window with its styling, printing and periodic work. Dock title fonts and
 * gradient brushes are built from the app's font and color tables, and print jobs pick up the
 * configured paper size and margins. DispatcherTimers are made through a locked list, so that
 * closing the window can stop every one of them. When the window first becomes visible it starts a
 * 10 ms, a 1 s and a 1 min timer. The fast tick animates the data-grid drag overlay and the
 * stacked notice boxes, compacts the notice array under a spin lock and chooses which progress
 * source drives the status widget, while the slow tick runs deferred ladder refreshes and
 * element-list resets.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Printers;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Common.UDVs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Themes;
using Draverio.Common.UI.Windows;
using Draverio.Core;
using Draverio.Dialogs;
using Draverio.Dock;
using Draverio.Extensions.Interfaces;
using Draverio.View.CodeSys.Mains;
using Draverio.View.Mains.MainTabs;
using Draverio.View.Mains.MenuBars;
using Draverio.View.Mains.Windows;
using Draverio.View.UDVs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Printing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
        : CustomWindow,
            IMainWindow,
            IQList<Canvas>
    {

        /// <summary>
        /// Copies the DockAdornatorTitle font's default size, family, style, weight, stretch and
        /// foreground into the dock visual style, and takes only the foreground from the Active
        /// status. It then builds the normal and active title gradients and copies the theme's
        /// dark-background flag.
        /// </summary>
        public void ApplyFontAndColorToDock()
        {
            var dockfe = MDockPanel.GlobalVisualStyle;
            FontUnit fontunit = App.FS[Enum_FontUsage.DockAdornatorTitle, Enum_FontStatus.Default];
            dockfe.AdornatorFontSize   = fontunit.FontSize;
            dockfe.AdornatorFontFamily = fontunit.Family;
            dockfe.AdornatorFontStyle  = fontunit.Style;
            dockfe.AdornatorFontWeight = fontunit.Weight;
            dockfe.AdornatorFontStretch= fontunit.Stretch;
            dockfe.AdornatorForeground = fontunit.Foreground;
            fontunit = App.FS[Enum_FontUsage.DockAdornatorTitle, Enum_FontStatus.Active];
            dockfe.AdornatorActiveForeground = fontunit.Foreground;

            {
                // Stops are placed by how many have already been added, at 0, 0.4, 0.6 and 1.
                // Entries that are null or not a SolidColorBrush are skipped, so later colors
                // shift down. For example, if Gradient1 is not solid, Gradient0 sits at 0,
                // Gradient2 at 0.4 and Gradient3 at 0.6, and there is no stop at 1.
                List<ColorUnit> cus = new List<ColorUnit>();
                GradientStopCollection coll = new GradientStopCollection();
                cus.Add(App.RS[Enum_ColorUsage.DockAdornatorTitle, Enum_ColorStatus.Gradient0]);
                cus.Add(App.RS[Enum_ColorUsage.DockAdornatorTitle, Enum_ColorStatus.Gradient1]);
                cus.Add(App.RS[Enum_ColorUsage.DockAdornatorTitle, Enum_ColorStatus.Gradient2]);
                cus.Add(App.RS[Enum_ColorUsage.DockAdornatorTitle, Enum_ColorStatus.Gradient3]);
                foreach (var cu in cus)
                {
                    if (cu?.Brush is SolidColorBrush)
                    {
                        GradientStop gs = new GradientStop(
                            ((SolidColorBrush)cu.Brush).Color,
                            coll.Count() == 0 ? 0 :
                            coll.Count() == 1 ? 0.4 :
                            coll.Count() == 2 ? 0.6 : 1);
                        coll.Add(gs);
                    }
                }
                LinearGradientBrush lgb = new LinearGradientBrush(coll);
                // Points (0,0) to (0,1) are relative to the painted area, so the gradient runs
                // from top to bottom of the title bar.
                lgb.StartPoint = new Point(0, 0);
                lgb.EndPoint   = new Point(0, 1);
                dockfe.AdornatorTitleBrush = lgb;
            }

            {
                // Same construction as the block above, built from the _Active color usage and
                // stored as the active title brush.
                List<ColorUnit> cus = new List<ColorUnit>();
                GradientStopCollection coll = new GradientStopCollection();
                cus.Add(App.RS[Enum_ColorUsage.DockAdornatorTitle_Active, Enum_ColorStatus.Gradient0]);
                cus.Add(App.RS[Enum_ColorUsage.DockAdornatorTitle_Active, Enum_ColorStatus.Gradient1]);
                cus.Add(App.RS[Enum_ColorUsage.DockAdornatorTitle_Active, Enum_ColorStatus.Gradient2]);
                cus.Add(App.RS[Enum_ColorUsage.DockAdornatorTitle_Active, Enum_ColorStatus.Gradient3]);
                foreach (var cu in cus)
                {
                    if (cu?.Brush is SolidColorBrush)
                    {
                        GradientStop gs = new GradientStop(
                            ((SolidColorBrush)cu.Brush).Color,
                            coll.Count() == 0 ? 0 :
                            coll.Count() == 1 ? 0.4 :
                            coll.Count() == 2 ? 0.6 : 1);
                        coll.Add(gs);
                    }
                }
                LinearGradientBrush lgb = new LinearGradientBrush(coll);
                lgb.StartPoint = new Point(0, 0);
                lgb.EndPoint   = new Point(0, 1);
                dockfe.AdornatorTitleActiveBrush = lgb;
            }

            // With no current theme, IsBackgroundDark keeps whatever value it already had.
            if (MUITheme.Now != null)
            {
                dockfe.IsBackgroundDark = MUITheme.Now.IsBackgroundDark;
            }
        }

        /// <summary>
        /// Runs the action synchronously on the window's dispatcher at Normal priority, so the
        /// caller waits until it finishes; a null action does nothing. ThreadAbortException,
        /// TaskCanceledException and other exceptions are logged with the current thread's name.
        /// </summary>
        public void DispatcherInvoke(Action action)
        {
            try
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    if (action != null) action();
                }));
            }
            catch (ThreadAbortException ex)
            {
                App.Log.WriteDate("{0} : {1} {2}", Thread.CurrentThread.Name, ex.GetType(), ex);
            }
            catch (TaskCanceledException ex)
            {
                App.Log.WriteDate("{0} : {1} {2}", Thread.CurrentThread.Name, ex.GetType(), ex);
            }
            catch (InvalidOperationException)
            {
                // On InvalidOperationException the action is run directly on the calling thread
                // instead of on the dispatcher.
                if (action != null) action();
            }
            catch (Exception ex)
            {
                App.Log.WriteDate("{0} : {1} {2}", Thread.CurrentThread.Name, ex.GetType(), ex);
            }
        }
        /// <summary>
        /// Seeds the dialog's page media size from the configured paper, but only when it is a
        /// PrinterPaper whose Media is set. After the user confirms, it takes the document's
        /// paginator and lets the caller wrap or replace it, then applies page size and margins and
        /// prints synchronously. If the dialog is cancelled, nothing is printed.
        /// </summary>
        public void ShowPrinterDialog(FlowDocument doc, Func<DocumentPaginator, DocumentPaginator> paginator_boxed)
        {
            PrintDialog printDlg = new PrintDialog();
            IPrinterPage prnpage = App.MC.PrinterPage;
            if (prnpage.Paper is Printers.PrinterPaper)
            {
                var papper = (Printers.PrinterPaper)prnpage.Paper;
                if (papper.Media != null)
                {
                    printDlg.PrintTicket.PageMediaSize = papper.Media;
                }
            }
            if (printDlg.ShowDialog() == true)
            {
                // Use DocumentPaginator to access FlowDocument
                DocumentPaginator paginator = ((IDocumentPaginatorSource)doc).DocumentPaginator;
                // Change the PageSize and margins of the document as needed.
                paginator = paginator_boxed?.Invoke(paginator)??paginator;
                ApplyPrinterSetting(doc);
                // App.Waitor is set only for the span of the blocking PrintDocument call, then
                // disposed and reset to null.
                App.Waitor = new DraverioWaitor();
                printDlg.PrintDocument(paginator, "帮助文档");
                App.Waitor?.Dispose(); App.Waitor = null;
            }
        }
        /// <summary>
        /// Sizes the page from the configured paper and swaps width and height when IsRotate is
        /// set, so a 794 x 1123 paper gives a 1123 wide, 794 high page. Without paper the page size
        /// is left as it is, but the margins are still applied.
        /// </summary>
        public void ApplyPrinterSetting(FlowDocument doc)
        {
            var ps = App.MC.PrinterPage;
            if (ps.Paper != null)
            {
                if (ps.IsRotate)
                {
                    doc.PageWidth  = ps.Paper.Height;
                    doc.PageHeight = ps.Paper.Width;
                }
                else
                {
                    doc.PageWidth  = ps.Paper.Width;
                    doc.PageHeight = ps.Paper.Height;
                }
            }
            doc.PagePadding = ps.Margin;
            // Makes one column fill the printable width with no gap; for example, a width of 794
            // with 48 left and right padding gives a column of 698.
            doc.ColumnWidth = doc.PageWidth - doc.PagePadding.Left - doc.PagePadding.Right;
            doc.ColumnGap = 0;
        }
        /// <summary>
        /// Passes the layout change to the widget, then hides the file button in the traditional
        /// layout. Hidden, unlike Collapsed, keeps the button's layout space.
        /// </summary>
        public void LayoutStyleChange()
        {
            this.widget.LayoutStyleChange();
            filebutton.Visibility = App.MC.GS.LayoutStyle == Enum_LayoutStyle.Tranditional ? Visibility.Hidden: Visibility.Visible;
        }

        public void UpdateCodeSysTree()
        {
            this.csdevicetree.Reset();
        }

        /// <summary>
        /// Delegates to the POU tree; the selection and folder lists come from poustree.
        /// </summary>
        public IPousTreeItem GetPousTreeItem()
        {
            return this.poustree.GetSelectedItem();
        }
        public IList<string> GetPouFolders(IPousTreeItem treeitem)
        {
            return this.poustree.GetFolders(treeitem);
        }

        /// <summary>
        /// Every timer made here is added to TimerResources under its lock, so that
        /// DisposeAllDispatcherTimers can stop it later. It is returned unstarted, bound to the
        /// current thread's dispatcher, with DispatcherTimer's default Background priority.
        /// </summary>
        public DispatcherTimer CreateDispatcherTimer()
        {
            lock (TimerResources)
            {
                DispatcherTimer timer = new DispatcherTimer();
                TimerResources.Add(timer);
                return timer;
            }
        }
        /// <summary>
        /// Same as the parameterless overload, but with the caller's priority.
        /// </summary>
        public DispatcherTimer CreateDispatcherTimer(DispatcherPriority priority)
        {
            lock (TimerResources)
            {
                DispatcherTimer timer = new DispatcherTimer(priority);
                TimerResources.Add(timer);
                return timer;
            }
        }
        /// <summary>
        /// Ignores null and any timer not created through the two factories above; otherwise it
        /// untracks and stops it. Tick handlers stay attached, since only Stop is called.
        /// </summary>
        public void DisposeDispatcherTimer(DispatcherTimer timer)
        {
            lock (TimerResources)
            {
                if (timer == null) return;
                if (!TimerResources.Contains(timer)) return;
                TimerResources.Remove(timer);
                timer.Stop();
            }
        }
        /// <summary>
        /// Stops each tracked timer over an array copy, then empties the list. It is called from
        /// OnClosed.
        /// </summary>
        protected void DisposeAllDispatcherTimers()
        {
            lock (TimerResources)
            {
                foreach (var d in TimerResources.ToArray())
                {
                    d.Stop();
                }
                TimerResources.Clear();
            }
        }

        /// <summary>
        /// Being static, the event keeps every handler added through these methods until it is
        /// removed, independent of any window instance. WinProc raises it on device-change
        /// messages.
        /// </summary>
        public static event EventHandler WinDeviceChanged;
        public void AddWinDeviceChangedListener(EventHandler handler)
             => WinDeviceChanged += handler;
        public void RemoveWinDeviceChangedListener(EventHandler handler)
             => WinDeviceChanged -= handler;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Acts only on the false-to-true visibility change: it activates the window, closes
            // the startup screen and creates each timer once. The null checks mean later hide/show
            // cycles reuse the timers already running.
            if (e.Property == IsVisibleProperty)
            {
                if (!(bool)e.OldValue
                 && (bool)e.NewValue)
                {
                    this.Activate();
                    AlmeRo.App.CloseStartup();
                    if (this.timer == null)
                    {
                        this.timer = CreateDispatcherTimer(DispatcherPriority.Normal);
                        // OnTimer ages OK-style notice boxes by 10 per tick to match this
                        // interval. DispatcherTimer ticks can arrive later than asked, so
                        // AliveTime counts ticks times 10 rather than measured time.
                        this.timer.Interval = TimeSpan.FromMilliseconds(10);
                        this.timer.Tick += OnTimer;
                        this.timer.Start();
                    }
                    if (this.slowtimer == null)
                    {
                        this.slowtimer = CreateDispatcherTimer(DispatcherPriority.Normal);
                        this.slowtimer.Interval = TimeSpan.FromSeconds(1);
                        this.slowtimer.Tick += OnSlowTimer;
                        this.slowtimer.Start();
                    }
                    if (this.minutetimer == null)
                    {
                        this.minutetimer = CreateDispatcherTimer(DispatcherPriority.Normal);
                        this.minutetimer.Interval = TimeSpan.FromMinutes(1);
                        this.minutetimer.Tick += OnMinuteTimer;
                        this.minutetimer.Start();
                    }
                }
            }

            // Any change of window state or full-screen mode re-lays the dock and refreshes the
            // toggle commands' state.
            if (e.Property == WindowStateProperty || e.Property == IsFullScreenMaximizeProperty)
            {
                UpdateDock();
                App.MC.InvalidateToggleCommands();
                // The file button is hidden in the traditional layout, when minimized or in
                // full-screen.
                filebutton.Visibility = App.MC.GS.LayoutStyle == Enum_LayoutStyle.Tranditional
                        || this.WindowState == WindowState.Minimized || IsFullScreenMaximize ? Visibility.Hidden : Visibility.Visible;
            }

            if (e.Property == IsFullScreenMaximizeProperty 
             || e.Property == FullExecutedUDVProperty 
             || e.Property == FullExecutedEXTProperty 
             )
            {
                // The main tab enters full-screen mode only while full-screen is on and a UDV or
                // EXT is full-executed; every other combination makes it leave.
                if (IsFullScreenMaximize && (FullExecutedUDV != null || FullExecutedEXT != null ))
                    this.maintab.EnterFullScreenMode();
                else 
                    this.maintab.LeaveFullScreenMode();
            }
        }

        /// <summary>
        /// Matches the HwndSourceHook shape. On WM_DEVICECHANGE it raises WinDeviceChanged on the
        /// UI thread through App.MW, with App.MW as sender. Since handled is never set and zero is
        /// returned, the message still gets its normal processing.
        /// </summary>
        private static IntPtr WinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_DEVICECHANGE = 0x0219;
            if (msg == WM_DEVICECHANGE)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    WinDeviceChanged?.Invoke(App.MW, new EventArgs());
                });
            }
            return IntPtr.Zero;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // While isclosed is false, the close is cancelled and Close is called again from a
            // pool task after about 200 ms. That call re-enters OnClosing, so the cycle repeats
            // until isclosed becomes true.
            if (!this.isclosed)
            {
                e.Cancel = true;
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(200);
                    this.Dispatcher.Invoke(this.Close);
                });
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // The menu tree is copied to the static MenuBar_DefaultTree so that it outlives the
            // window. Timers are stopped before CloseApp is posted and the app shuts down, so no
            // further tick runs against the closed window.
            MainWindow.MenuBar_DefaultTree = this.widget.MenuBar_DefaultTree;
            this.DisposeAllDispatcherTimers();
            App.IM.Post(AppInteractionMessage.Types.CloseApp);
            App.Shutdown();
        }
        private void OnTimer(object sender, EventArgs e)
        {
            // The drag-expand overlay is pinned to the canvas origin and mirrors the grid's
            // current drag context. Its DashOffset grows by 1 every third tick, roughly every 30
            // ms.
            if (this.DataGridExpand_IsOpened())
            {
                var ctx = this.DataGrid.GetDragExpandViewContext();
                Canvas.SetLeft(this.datagridexpand, 0);
                Canvas.SetTop(this.datagridexpand, 0);
                this.datagridexpand.Rect = ctx.Rect;
                this.datagridexpand.RectText = ctx.RectText;
                this.datagridexpand.Text = ctx.Text;
                if (++this.datagriddashtick >= 3)
                {
                    this.datagriddashtick = 0;
                    this.datagridexpand.DashOffset += 1;
                }
            }

            // Walking from the last active slot back to the first, each visible box gets its
            // bottom at top, which starts 32 px above the window's bottom. top then rises by
            // height times opacity, so fading boxes give up room gradually. For example, with
            // ActualHeight 600 a 40 px box at opacity 1 gets Canvas top 528, while a 40 px box at
            // opacity 0.5 raises top by only 20.
            double top = this.ActualHeight - 32;
            for (var i = this.undercount - 1; i >= 0; i--)
            {
                try
                {
                    MUnderBox item = this.unders[i];
                    double itemheight = item.ActualHeight;
                    if (item.Status == Enum_MUnderBoxStatus.Open)
                    {
                        // The status cycle per tick runs Open, counting Tick up to TickMax, then
                        // Show, then Close, counting Tick back down to 0, then Free,
                        // after which the box is moved into the free slots below.
                        item.Tick = Math.Min(item.Tick + 1, item.TickMax);
                        if (item.Tick == item.TickMax)
                        {
                            item.Status = Enum_MUnderBoxStatus.Show;
                        }
                    }
                    // These are separate ifs, not else-ifs. A box that reaches Show this tick has
                    // its age checked in the same tick, while one switched to Close starts
                    // counting down only on the next tick, because the Close check comes earlier.
                    if (item.Status == Enum_MUnderBoxStatus.Close)
                    {
                        item.Tick = Math.Max(item.Tick - 1, 0);
                        if (item.Tick == 0)
                        {
                            item.Status = Enum_MUnderBoxStatus.Free;
                        }
                    }
                    if (item.Status == Enum_MUnderBoxStatus.Show)
                    {
                        // Only OK-style boxes age on their own; boxes with other buttons stay at
                        // Show until something outside this loop changes their status.
                        if (item.EnumButton == Enum_MessageBoxButton.OK)
                        {
                            item.AliveTime += 10;
                        }
                        if (item.AliveTime >= UnderDelay)
                        {
                            item.Status = Enum_MUnderBoxStatus.Close;
                        }
                    }
                    if (item.IsVisible)
                    {
                        Canvas.SetTop(item, top - itemheight);
                        top -= itemheight * item.Opacity;
                    }
                }
                catch (Exception)
                {
                    // A failure on one box skips only that box; the others are still animated and
                    // placed.
                    continue;
                }
            }
            bool contained = false;
            // The notice list is compacted in place: boxes still showing keep their order at the
            // front and undercount shrinks to them, while boxes back in Free are moved after
            // undercount so their slots stay in the array for reuse instead of being dropped.
            int jungle = 0;
            // jungle reads and campus writes. For example, statuses [Show, Free, Close, Free] with
            // undercount 4 become [Show, Close, Free, Free] with undercount 2.
            int campus = 0;
            underfrees.Clear();
            // contained reports whether the lock was taken, and Exit is called only in that case.
            // Exceptions during compaction are swallowed.
            underspinlock.Enter(ref contained);
            try
            {
                for ( ; jungle < undercount; jungle++)
                {
                    MUnderBox item = this.unders[jungle];
                    if (item.Status == Enum_MUnderBoxStatus.Free)
                    {
                        underfrees.Add(item);
                        continue;
                    }
                    unders[campus++] = item;
                }
                undercount = campus;
                foreach (MUnderBox item in underfrees)
                {
                    unders[campus++] = item;
                }
            }
            catch (Exception)
            {
            }
            if (contained)
            {
                underspinlock.Exit();
            }

            // The first active source wins, in this order: download progress, upload progress, a
            // ladder extended read or write on the comm runner, then project progress. Otherwise
            // the widget shows the plain underline message.
            if (App.MC?.DownRunner?.Progress?.IsActive == true)
            {
                var dlprogress = App.MC.DownRunner.Progress;
                this.widget.ProgressMessage = dlprogress.Message;
                this.widget.ProgressMessageForeground = Brushes.White;
                this.widget.ProgressValue = dlprogress.Value;
                this.widget.IsProgressActive = true;
                this.widget.IsProgressScrolling = dlprogress.IsScrolling;
            }
            else if (App.MC?.UpRunner?.Progress?.IsActive == true)
            {
                var ulprogress = App.MC.UpRunner.Progress;
                this.widget.ProgressMessage = ulprogress.Message;
                this.widget.ProgressMessageForeground = Brushes.White;
                this.widget.ProgressValue = ulprogress.Value;
                this.widget.IsProgressActive = true;
                this.widget.IsProgressScrolling = ulprogress.IsScrolling;
            }
            else if (App.MC?.ComRunner?.E == Enum_ICommRunner.LadExRead 
                  || App.MC?.ComRunner?.E == Enum_ICommRunner.LadExWrite)
            {
                var runner = App.MC.ComRunner;
                this.widget.ProgressMessage = runner.GetProgressMessage();
                this.widget.ProgressMessageForeground = Brushes.White;
                this.widget.ProgressValue = runner.GetProgressValue();
                this.widget.IsProgressActive = true;
                this.widget.IsProgressScrolling = false;
            }
            else if (App.MC?.Pro?.Progress != null)
            {
                var prjrunner = App.MC.Pro.Progress;
                this.widget.ProgressMessage = prjrunner.ToString();
                this.widget.ProgressMessageForeground = Brushes.White;
                this.widget.ProgressValue = prjrunner.GetValue();
                this.widget.IsProgressActive = true;
                this.widget.IsProgressScrolling = false;
            }
            else
            {
                // In Edit status the message carries a RUN or STOP suffix from the PLC
                // performance, with STOP drawn in red; the progress bar is turned off.
                if (this.Project?.Status == Enum_LadStatus.Edit)
                {
                    if (this.Project.PlcPerformance.IsRunning)
                    {
                        this.widget.ProgressMessage = this.UnderlineMessage + "(RUN)";
                        this.widget.ProgressMessageForeground = Brushes.White;
                    }
                    else
                    {
                        this.widget.ProgressMessage = this.UnderlineMessage + "(STOP)";
                        this.widget.ProgressMessageForeground = Brushes.Red;
                    }
                    this.widget.ProgressValue = 0;
                    this.widget.IsProgressActive = false;
                    this.widget.IsProgressScrolling = false;
                }
                else
                {
                    this.widget.ProgressMessage = this.UnderlineMessage;
                    this.widget.ProgressMessageForeground = Brushes.White;
                    this.widget.ProgressValue = 0;
                    this.widget.IsProgressActive = false;
                    this.widget.IsProgressScrolling = false;
                }
            }

            // The scan period and maximum period are shown as resource label, '=', then the value
            // formatted by PeriodUnit. The PLC error flag is set for any non-zero ErrorCode.
            if (this.Project?.Status == Enum_LadStatus.Edit)
            {
                var perform = this.Project.PlcPerformance;
                this.widget.PeriodMessage = string.Format("{0}={1}",
                     Draverio.Common.Properties.Resources.ScanPeriod, perform.PeriodUnit.ToString(perform.Period));
                this.widget.MaxPeriodMessage = string.Format("{0}={1}",
                     Draverio.Common.Properties.Resources.ScanMaxPeriod, perform.PeriodUnit.ToString(perform.MaxPeriod));
                this.widget.ErrorMessage = perform.ErrorMessage;
                this.widget.IsErrorInPlc = perform.ErrorCode != 0;
            }

            // The progress text scroll advances one step per fast tick while scrolling is on.
            if (this.widget.IsProgressScrolling)
            {
                this.widget.ProgressScrolling();
            }

            if (this.backanim.IsOpen)
            {
                // The background-work animation counts up to TickMax and then closes itself. At
                // the 10 ms interval, a TickMax of 50 would mean about half a second.
                this.backanim.Tick = Math.Min(this.backanim.Tick + 1, this.backanim.TickMax);
                if (this.backanim.Tick == this.backanim.TickMax)
                {
                    BackworkAnimation_Close();
                }
            }

            ((MainCore)App.MC)?.IvMainWindowTimer();
        }
        /// <summary>
        /// Runs once per second. Ladder views are refreshed only when IsSlowerUpdateLadder has been
        /// flagged. If an Update throws, the flag stays set, so the refresh is tried again on the
        /// next tick.
        /// </summary>
        private void OnSlowTimer(object sender, EventArgs e)
        {
            try
            {
                if (this.IsSlowerUpdateLadder)
                {
                    App.LV.ForEach(_lv => _lv.Update()); //更新ILadView
                    this.IsSlowerUpdateLadder = false;
                }
            }
            catch (Exception ex)
            {
                App.Log.WriteDate("延时更新梯形图时出错：{0}", ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }

            try
            {
                // Queued element lists are reset in one batch inside
                // reseting_elemlists_futex.Invoke, with reseting_exec true while the loop runs.
                // The queue is then cleared, so each queued list is reset once per batch.
                this.reseting_elemlists_futex.Invoke(() => {
                    this.reseting_exec = true;
                    foreach (var evs in this.reseting_elemlists)
                    {
                        evs.IvReset();
                    }
                    this.reseting_elemlists.Clear();
                    this.reseting_exec = false;
                });
            }
            catch (Exception ex)
            {
                App.Log.WriteDate("延时更新软元件表时出错：{0}", ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
        }
    }
}
