/*
 * Styles the dock panel from the font and color tables, marshals work onto the UI thread, drives
 * FlowDocument printing and keeps a registry of dispatcher timers. When the window first turns
 * visible it creates a 10 ms, a 1 s and a 1 min timer through the tracked factory. The fast tick
 * lays out the drag-expand overlay and the stacked under-boxes, compacts the under-box array under
 * a spin lock and picks one progress source for the status widget. While isclosed is false,
 * closing is cancelled and retried 200 ms later; once it goes through, every tracked timer is
 * stopped and the app shuts down.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Printers;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Themes;
using Draverio.Common.UI.Windows;
using Draverio.Dialogs;
using Draverio.Dock;
using Draverio.Printers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio
{        
    using Rect = System.Windows.Rect;
    using Point = System.Windows.Point;
    using Pen = System.Windows.Media.Pen;
    using Vector = System.Windows.Vector;
    using Brushes = System.Windows.Media.Brushes;

    using TimeSpan = System.TimeSpan;

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
	{
		/// <summary>
		/// 应用从系统库中获取的颜色值至Dock框中
		/// </summary>
		public void ApplyFontAndColorToDock()
		{
			// 修饰color图层
			var color = App.FS[Enum_FontUsage.TitleLayer_ActiveText, Enum_FontStatus.Normal];

			// The Normal status of the active title text sets the adorner font; the Selected
			// lookup below supplies only a foreground color.
			MDockPanel.GlobalVisualStyle.AdornatorFontSize = color.FontSize;
			MDockPanel.GlobalVisualStyle.AdornatorFontFamily = color.Family;
			MDockPanel.GlobalVisualStyle.AdornatorFontStyle = color.Style;
			MDockPanel.GlobalVisualStyle.AdornatorFontWeight = color.Weight;
			MDockPanel.GlobalVisualStyle.AdornatorFontStretch = color.Stretch;

			MDockPanel.GlobalVisualStyle.AdornatorForeground = color.Foreground;

			color = App.FS[Enum_FontUsage.TitleLayer_ActiveText, Enum_FontStatus.Selected];

			MDockPanel.GlobalVisualStyle.AdornatorActiveForeground = color.Foreground;

			// 修饰边框根据颜色的不同而不同
			List<ColorUnit> gradient_colorunits = new List<ColorUnit>();
			GradientStopCollection gradient_stops = new GradientStopCollection();
			
			gradient_colorunits.Add(App.RS[Enum_ColorUsage.TitleLayer_NormalToggleButtonBackground, Enum_ColorStatus.Point_0]);
			gradient_colorunits.Add(App.RS[Enum_ColorUsage.TitleLayer_NormalToggleButtonBackground, Enum_ColorStatus.Point_1]);
			gradient_colorunits.Add(App.RS[Enum_ColorUsage.TitleLayer_NormalToggleButtonBackground, Enum_ColorStatus.Point_2]);
			gradient_colorunits.Add(App.RS[Enum_ColorUsage.TitleLayer_NormalToggleButtonBackground, Enum_ColorStatus.Point_3]);
			
			// Null units and brushes that are not SolidColorBrush are skipped, so the gradient can
			// hold fewer than four stops.
			foreach (var item in gradient_colorunits)
			{
				if (item?.Brush is SolidColorBrush)
				{
					// The offset comes from how many stops were already added, not from the Point
					// index: if Point_1 is skipped, Point_2 lands at 0.4, Point_3 at 0.6, and no
					// stop sits at 1.
					var stop = new GradientStop((item.Brush as SolidColorBrush).Color, gradient_stops.Count == 0 ? 0 : gradient_stops.Count == 1 ? 0.4 : gradient_stops.Count == 2 ? 0.6 : 1);
					gradient_stops.Add(stop);
				}
			}
			
			// A vertical gradient running from top (0,0) to bottom (0,1) of the title area.
			MDockPanel.GlobalVisualStyle.AdornatorTitleBrush = new LinearGradientBrush(gradient_stops)
			{
				StartPoint = new Point(0, 0),
				EndPoint = new Point(0, 1),
			};
			
			// 有激活状态的背景颜色
			gradient_colorunits.Clear();
			// A new collection instead of Clear, because the brush built above uses the previous
			// collection as its GradientStops, and clearing it would empty that brush.
			gradient_stops = new GradientStopCollection();
			
			gradient_colorunits.Add(App.RS[Enum_ColorUsage.TitleLayer_ToggleButtonBackground, Enum_ColorStatus.Point_0]);
			gradient_colorunits.Add(App.RS[Enum_ColorUsage.TitleLayer_ToggleButtonBackground, Enum_ColorStatus.Point_1]);
			gradient_colorunits.Add(App.RS[Enum_ColorUsage.TitleLayer_ToggleButtonBackground, Enum_ColorStatus.Point_2]);
			gradient_colorunits.Add(App.RS[Enum_ColorUsage.TitleLayer_ToggleButtonBackground, Enum_ColorStatus.Point_3]);
			
			foreach (var item in gradient_colorunits)
			{
				if (item?.Brush is SolidColorBrush)
				{
					// Same offset rule as the normal title brush.
					var stop = new GradientStop((item.Brush as SolidColorBrush).Color, gradient_stops.Count == 0 ? 0 : gradient_stops.Count == 1 ? 0.4 : gradient_stops.Count == 2 ? 0.6 : 1);
					gradient_stops.Add(stop);
				}
			}
			
			MDockPanel.GlobalVisualStyle.AdornatorTitleActiveBrush = new LinearGradientBrush(gradient_stops)
			{
				StartPoint = new Point(0, 0),
				EndPoint = new Point(0, 1),
			};

			// With no current theme, IsBackgroundDark keeps whatever value it had.
			if (MUITheme.Now != null)
			{
				MDockPanel.GlobalVisualStyle.IsBackgroundDark = MUITheme.Now.IsBackgroundDark;
			}
		}

		/// <summary>
		/// 用UI线程调度此函数
		/// </summary>
		/// <param name="action"></param>
		public void DispatcherInvoke(Action action)
		{
			try
			{
				// Invoke is synchronous, so the caller waits until the action has run on the UI
				// thread. If dispatching throws InvalidOperationException, the action runs
				// directly on the calling thread. Other exceptions are logged with the thread name
				// and swallowed, and the action may then not have run.
				this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() => action?.Invoke()));
			}
			catch (ThreadAbortException abort ) 
			{
				// 无可挽救的错误
				App.Log.WriteDate("{0} : {1} {2}", Thread.CurrentThread.Name, abort.GetType(), abort);
				return;
			}
			catch (TaskCanceledException cancel) 
			{
				// 无可挽救的错误
				App.Log.WriteDate("{0} : {1} {2}", Thread.CurrentThread.Name, cancel.GetType(), cancel);
				return;
			}
			catch (InvalidOperationException) 
			{
				// 直接执行handler本身
				action?.Invoke();
				return;
			}
			catch (Exception ex)
			{
				App.Log.WriteDate("{0} : {1} {2}", Thread.CurrentThread.Name, ex.GetType(), ex);
				return;
			}
		}

		/// <summary>
		/// 打印机弹出
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="paginator_boxed">可能为null的值</param>
		public void ShowPrinterDialog(FlowDocument doc, Func<DocumentPaginator, DocumentPaginator> paginator_boxed)
		{
			PrintDialog dlg;
			IPrinterPage page;

			dlg = new PrintDialog();
			page = App.MC.PrinterPage;
			
			// Only a PrinterPaper with a non-null Media overrides the ticket's media size;
			// otherwise the dialog's default size stays.
			if (page.Paper is PrinterPaper paper)
			{
				if (paper.Media != null)
				{
					dlg.PrintTicket.PageMediaSize = paper.Media;
				}
			}
				
			// ShowDialog returns bool?, so cancelling or closing the dialog prints nothing.
			if (dlg.ShowDialog() == true)
			{
				var paginator = ((IDocumentPaginatorSource)doc).DocumentPaginator;
				// The callback may wrap the paginator; if the callback is null or returns null,
				// the document's own paginator is used.
				paginator = paginator_boxed?.Invoke(paginator) ?? paginator;

				// Page size and margins are written onto the document before PrintDocument runs.
				ApplyPrinterSetting(doc);

				// A wait indicator is held in App.Waitor for the length of the blocking
				// PrintDocument call and released right after it.
				App.Waitor = new DraverioWaitor();

				dlg.PrintDocument(paginator, "帮助文档");

				App.Waitor?.Dispose();
				App.Waitor = null;
			}
		}

		/// <summary>
		/// 打印
		/// </summary>
		public void ApplyPrinterSetting(FlowDocument doc)
		{
			IPrinterPage page = App.MC.PrinterPage;

			if (page.Paper != null)
			{
				// Rotation swaps the paper's dimensions: a 800 x 1100 paper gives PageWidth 1100
				// and PageHeight 800.
				if (page.IsRotate)
				{
					doc.PageWidth = page.Paper.Height;
					doc.PageHeight = page.Paper.Width;
				}
				else
				{
					doc.PageWidth = page.Paper.Width;
					doc.PageHeight = page.Paper.Height;
				}
			}
			
			doc.PagePadding = page.Margin;
			// The column spans the whole printable width, so the document lays out as one column;
			// with PageWidth 800 and left and right margins of 50, ColumnWidth is 700.
			doc.ColumnWidth = doc.PageWidth - doc.PagePadding.Left - doc.PagePadding.Right;
			doc.ColumnGap = 0;
		}

		public void LayoutStyleChange()
		{
			widget.LayoutStyleChange();
			
			// Hidden rather than Collapsed, so the button's layout space stays reserved in Focus
			// layout.
			filebutton.Visibility = (App.MC.GS.LayoutStyle == Enum_LayoutStyle.Focus) ? Visibility.Hidden : Visibility.Visible;
		}

		public void UpdateCodeSysTree()
		{
			csdevicetree.Reset();
		}

		public IPousTreeItem GetPousTreeItem()
		{
			return poustree.GetSelectedItem();
		}

		public IList<string> GetPouFolders(IPousTreeItem treeitem)
		{
			return poustree.GetFolders(treeitem);
		}

		#region 原生接口

		#region 用户分配的计时器资源管理

		/// <summary>
		/// 建立计时器，这个计时器应当用托管方式跟踪
		/// </summary>
		/// <returns></returns>
		public DispatcherTimer CreateDispatcherTimer()
		{
			// The list itself is the lock, which serializes creation and disposal. Every timer
			// made here is tracked so DisposeAllDispatcherTimers can stop it. The parameterless
			// DispatcherTimer binds to the calling thread's dispatcher.
			lock (TimerResources)
			{
				var dt = new DispatcherTimer();
				TimerResources.Add(dt);
				return dt;
			}
		}
		
		/// <summary>
		/// 建立计时器，这个计时器应当用托管方式跟踪
		/// </summary>
		/// <returns></returns>
		public DispatcherTimer CreateDispatcherTimer(DispatcherPriority priority)
		{
			lock (TimerResources)
			{
				// Same as the overload above, but the timer runs at the given priority.
				var dt = new DispatcherTimer(priority);
				TimerResources.Add(dt);
				return dt;
			}
		}
		
		public void DisposeDispatcherTimer(DispatcherTimer timer)
		{
			lock (TimerResources)
			{
				// Null or untracked timers are ignored entirely, not even stopped; Tick handlers
				// are never detached here.
				if (timer == null) return;
				if (!TimerResources.Contains(timer)) return;
				TimerResources.Remove(timer);
				timer.Stop();
			}
		}
		
		/// <summary>
		/// 销毁计时器资源
		/// </summary>
		protected void DisposeAllDispatcherTimers()
		{
			lock (TimerResources)
			{
				// ToArray takes a snapshot before stopping; after Clear, later
				// DisposeDispatcherTimer calls for these timers return early.
				foreach (var timer in TimerResources.ToArray())
				{
					timer.Stop();
				}
				TimerResources.Clear();
			}
		}

		#endregion

		#endregion

		#region 构造

		/// <summary>
		/// Static, so it is shared by all instances, and subscribers stay referenced until they are
		/// removed through RemoveWinDeviceChangedListener.
		/// </summary>
		public static event EventHandler? WinDeviceChanged;

		public void AddWinDeviceChangedListener(EventHandler handler)
		{
			WinDeviceChanged += handler;
		}

		public void RemoveWinDeviceChangedListener(EventHandler handler)
		{
			WinDeviceChanged -= handler;
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == UIElement.IsVisibleProperty)
			{
				// Acts only on the hidden-to-visible transition. The null checks keep a window
				// that is shown again from creating duplicate timers.
				if ((bool)e.OldValue is false && (bool)e.NewValue is true)
				{
					Activate();

					// 关闭之前加载的默认页面
					AlmeRo.App.CloseStartup();

					// 计时器
					if (this.timer == null)
					{
						this.timer = CreateDispatcherTimer(DispatcherPriority.Normal);
						// OnTimer's under-box aging adds 10 per tick, matching this 10 ms
						// interval.
						this.timer.Interval = TimeSpan.FromMilliseconds(10);
						this.timer.Tick += OnTimer;
						this.timer.Start();
					}

					// 缓存计时器
					if (this.slowtimer == null)
					{
						this.slowtimer = CreateDispatcherTimer(DispatcherPriority.Normal);
						// Drives OnSlowTimer's deferred ladder and element-list updates once per
						// second.
						this.slowtimer.Interval = TimeSpan.FromSeconds(1);
						this.slowtimer.Tick += OnSlowTimer;
						this.slowtimer.Start();
					}

					// 分钟缓存计时器
					if (minutetimer == null)
					{
						minutetimer = CreateDispatcherTimer(DispatcherPriority.Normal);
						minutetimer.Interval = TimeSpan.FromMinutes(1);
						minutetimer.Tick += OnMinuteTimer;
						minutetimer.Start();
					}
				}
			}
			
			// A change in window state or full-screen state refreshes the dock and toggle
			// commands. The file button is hidden in Focus layout, when minimized and in full
			// screen.
			if (e.Property == WindowStateProperty || e.Property == IsFullScreenMaximizeProperty)
			{
				UpdateDock();

				App.MC.InvalidateToggleCommands();
				
				filebutton.Visibility = (App.MC.GS.LayoutStyle == Enum_LayoutStyle.Focus) || WindowState == WindowState.Minimized || IsFullScreenMaximize ? Visibility.Hidden : Visibility.Visible;
			}

			// 全屏处理
			if (e.Property == IsFullScreenMaximizeProperty || e.Property == FullExecutedUDVProperty || e.Property == FullExecutedEXTProperty)
			{
				// The main tab enters full-screen mode only when maximized to full screen with
				// FullExecutedUDV or FullExecutedEXT set; any other combination leaves it.
				if (this.IsFullScreenMaximize && (this.FullExecutedUDV != null || this.FullExecutedEXT != null))
				{
					this.maintab.EnterFullScreenMode();
				}
				else
				{
					this.maintab.LeaveFullScreenMode();
				}
			}
		}

		/// <summary>
		/// Message 0x219 raises WinDeviceChanged on the UI thread. handled is never set, so every
		/// message still reaches default processing.
		/// </summary>
		private static nint WinProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
		{
			switch (msg)
			{
				case 0x219:
					App.MW.DispatcherInvoke(() =>
					{
						WinDeviceChanged?.Invoke(App.MW, new EventArgs());
					});
					break;
				default:
					break;
			}

			return 0;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			// 延时几个tick
			if (isclosed == false)
			{
				// Closing is cancelled and retried from a pool task after 200 ms. Close re-enters
				// OnClosing, so this repeats every 200 ms until isclosed is true.
				e.Cancel = true;
				Task.Factory.StartNew(() =>
				{
					Thread.Sleep(200);
					base.Dispatcher.Invoke(Close);
				});
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			// The menu tree is copied from the widget before teardown. Timers are stopped before
			// the permit-close message is posted and the app shuts down.
			MenuBar_DefaultTree = this.widget.MenuBar_DefaultTree;
			DisposeAllDispatcherTimers();
			App.IM.Post(AppInteractionMessage.Types.PermitCloseWindow);
			App.Shutdown();
		}
		
		private void OnTimer(object sender, EventArgs e)
		{
			double bottom;
			MDataGridDragExpandViewContext context;

			if (DataGridExpand_IsOpened())
			{
				context = DataGrid.GetDragExpandViewContext();
				Canvas.SetLeft(datagridexpand, 0);
				Canvas.SetTop(datagridexpand, 0);
				datagridexpand.Rect = context.Rect;
				datagridexpand.RectText = context.RectText;
				datagridexpand.Text = context.Text;
				// The dash offset advances every third tick, about every 30 ms, which animates the
				// dashed outline.
				if (++datagriddashtick >= 3)
				{
					this.datagriddashtick = 0;
					datagridexpand.DashOffset++;
				}
			}

			const double UNDER_SPACE = 32;
			// Under-boxes stack upward from 32 px above the window bottom, last index first. Each
			// box's top is bottom - height, then bottom shrinks by height * Opacity. For example,
			// with ActualHeight 600 and two 40 px boxes, the last at opacity 1 gets top 528; the
			// next at opacity 0.5 gets top 488, leaving bottom 508.
			bottom = this.ActualHeight - UNDER_SPACE;
			for (int i = undercount - 1;i >= 0; i--)
			{
				try
				{
					var msg = unders[i];
					var height = msg.ActualHeight;
					if (msg.Status == Enum_MUnderBoxStatus.Opacity)
					{
						// Opacity status fades in until Tick reaches TickMax and then becomes
						// Normal; Hidding counts Tick down to 0 and then becomes Hidden.
						msg.Tick = Math.Min(msg.Tick + 1, msg.TickMax);
						if (msg.Tick == msg.TickMax)
						{
							msg.Status = Enum_MUnderBoxStatus.Normal;
						}
					}
					if (msg.Status == Enum_MUnderBoxStatus.Hidding)
					{
						msg.Tick = Math.Max(msg.Tick - 1, 0);
						if (msg.Tick == 0)
						{
							msg.Status = Enum_MUnderBoxStatus.Hidden;
						}
					}
					if (msg.Status == Enum_MUnderBoxStatus.Normal)
					{
						// Only OK-button boxes age here, so other boxes never reach UnderDelay
						// through this loop.
						if (msg.EnumButton == Enum_MessageBoxButton.OK)
							msg.AliveTime += 10;
						if (msg.AliveTime >= UnderDelay)
						{
							msg.Status = Enum_MUnderBoxStatus.Hidding;
						}
					}
					if (msg.IsVisible)
					{
						Canvas.SetTop(msg, bottom - height);
						bottom -= height * msg.Opacity;
					}
				}
				catch (Exception ex) { }
			}

			// Stable compaction: live boxes shift to the front in order and Hidden ones are
			// appended past undercount, so their slots can be reused. For example, [A, Hidden, B]
			// becomes [A, B, Hidden] with undercount 2.
			underfrees.Clear();
			bool taken = false;
			// The taken flag ensures Exit is called only when Enter actually acquired the spin
			// lock.
			underspinlock.Enter(ref taken);

			try
			{
				int j = 0, k = 0;
				for (; j < undercount; j++)
				{
					var item = unders[j];
					if (item.Status == Enum_MUnderBoxStatus.Hidden)
					{
						underfrees.Add(item);
						continue;
					}
					unders[k++] = item;
				}
				undercount = k;
				foreach (var item in underfrees)
				{
					unders[k++] = item;
				}
			}
			catch (Exception ex) { }
			finally
			{
				if (taken)
					underspinlock.Exit();
			}

			// Progress sources are checked in a fixed order: download, upload, communication in or
			// out, project progress, then the RUN/STOP state, then the plain message. The first
			// active one wins.
			if (App.MC?.DownRunner?.Progress?.IsActive is true)
			{
				var progress = App.MC.DownRunner.Progress;

				widget.ProgressMessage = progress.Message;
				widget.ProgressMessageForeground = Brushes.White;
				widget.ProgressValue = progress.Value;
				widget.IsProgressActive = true;
				widget.IsProgressScrolling = progress.IsScrolling;

			}
			else if (App.MC?.UpRunner?.Progress?.IsActive is true)
			{
				var progress = App.MC.UpRunner.Progress;


				widget.ProgressMessage = progress.Message;
				widget.ProgressMessageForeground = Brushes.White;
				widget.ProgressValue = progress.Value;
				widget.IsProgressActive = true;
				widget.IsProgressScrolling = progress.IsScrolling;

			}
			else if (App.MC?.ComRunner?.E == Enum_ICommRunner.Incoming || App.MC?.ComRunner?.E == Enum_ICommRunner.Outgoing)
			{
				var progress = App.MC.ComRunner;
			
				widget.ProgressMessage = progress.GetProgressMessage();
				widget.ProgressMessageForeground = Brushes.White;
				widget.ProgressValue = progress.GetProgressValue();
				widget.IsProgressActive = true;
				widget.IsProgressScrolling = false;
			}
			else if (App.MC?.Pro?.Progress is IProjectProgress progress)
			{
				widget.ProgressMessage = progress.ToString();
				widget.ProgressMessageForeground = Brushes.White;
				widget.ProgressValue = progress.GetValue();
				widget.IsProgressActive = true;
				widget.IsProgressScrolling = false;
			}
			else if (Project?.Status == Enum_LadStatus.Editable)
			{
				if (Project.PlcPerformance.IsRunning)
				{
					// A running PLC shows "(RUN)" in white; a stopped one shows "(STOP)" in red.
					widget.ProgressMessage = this.UnderlineMessage + "(RUN)";
					widget.ProgressMessageForeground = Brushes.White;
				}
				else
				{
					widget.ProgressMessage = this.UnderlineMessage + "(STOP)";
					widget.ProgressMessageForeground = Brushes.Red;
				}
				widget.ProgressValue = 0;
				widget.IsProgressActive = false;
				widget.IsProgressScrolling = false;

			}
			else
			{
				widget.ProgressMessage = this.UnderlineMessage;
				widget.ProgressMessageForeground = Brushes.White;
				widget.ProgressValue = 0;
				widget.IsProgressActive = false;
				widget.IsProgressScrolling = false;
			}

			// 更新PLC
			if (Project?.Status == Enum_LadStatus.Editable)
			{
				var performance = Project.PlcPerformance;

				// Period values are formatted through the performance's PeriodUnit, next to
				// localized labels.
				widget.PeriodMessage = string.Format("{0}={1}", Draverio.Common.Properties.Resources.ScanPeriod, performance.PeriodUnit.ToString(performance.Period));
				widget.MaxPeriodMessage = string.Format("{0}={1}", Draverio.Common.Properties.Resources.ScanMaxPeriod, performance.PeriodUnit.ToString(performance.MaxPeriod));
				widget.ErrorMessage = performance.ErrorMessage;
				// Any nonzero ErrorCode flags an error in the widget.
				widget.IsErrorInPlc = performance.ErrorCode != 0;
			}

			if (widget.IsProgressScrolling)
			{
				widget.ProgressScrolling();
			}

			// 更新动画
			if (backanim.IsOpen)
			{
				// The background animation counts up once per tick and closes itself when it
				// reaches TickMax.
				backanim.Tick = Math.Min(backanim.Tick + 1, backanim.TickMax);
				if (backanim.Tick == backanim.TickMax)
				{
					BackworkAnimation_Close();
				}
			}

			// 时间流
			((Draverio.MainCore)App.MC)?.IvMainWindowTimer();
		}

		private void OnSlowTimer(object sender, EventArgs e)
		{
			try
			{
				// Ladder views are refreshed at most once per second on request. The flag is
				// cleared only after every Update succeeds, so a failure retries on the next
				// second.
				if (IsSlowerUpdateLadder)
				{
					App.LV.ForEach(_lv => _lv.Update());
					IsSlowerUpdateLadder = false;
				}
			}
			catch (Exception ex)
			{
				App.Log.WriteDate("延时更新梯形图时出错：{0}", ex.Message);
				App.Log.WriteLine(ex.StackTrace);
			}
			try
			{
				// The futex serializes access to the pending list. reseting_exec is true while
				// items reset, and the list is emptied only after all of them have reset.
				reseting_elemlists_futex.Invoke(() =>
				{
					reseting_exec = true;
					
					foreach (var item in reseting_elemlists)
					{
						item.IvReset();
					}
					reseting_elemlists.Clear();
					
					reseting_exec = false;
				});
			}
			catch (Exception ex)
			{
				App.Log.WriteDate("延时更新软元件表时出错：{0}", ex.Message);
				App.Log.WriteLine(ex.StackTrace);
			}
		}
		
		#endregion
	}
}
