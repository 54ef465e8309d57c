/*
 * Renders an MDVElement tree as a vertical stack of MDVFlowDocumentPage children on CV_Main,
 * starting a new page every MaxLinesOfPage lines. Reset rebuilds the stack from scratch. Update
 * extends it from pt_end, and when a TPOCombined event is pending it first drops trailing pages
 * that touch the combined elements. Page heights feed a restack that runs on a 50 ms timer while
 * the control is visible. The same timer scrolls an enclosing ScrollViewer during mouse selection.
 * Copy and SelectAll read the shared selection, and controls created for MDVTPObject items sit on
 * a second canvas, CV_Ctrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Input;

using System.Windows.Markup;

using System.Windows.Controls;


using System.Windows.Threading;

namespace Draverio.MarkDown.View.Booster
{
    public partial class MDVFlowDocumentReader : UserControl, IComponentConnector
    {
        /// <summary>
        /// Setting Core rewires the reader to the new element tree and rebuilds all pages through
        /// OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(MDVElement), typeof(MDVFlowDocumentReader), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Defaults to 64 lines per page; any change triggers a full Reset.
        /// </summary>
        public static readonly DependencyProperty MaxLinesOfPageProperty = DependencyProperty.Register("MaxLinesOfPage", typeof(int), typeof(MDVFlowDocumentReader), new PropertyMetadata(64, OnPropertyChanged_MaxLinesOfPage));

        public MDVFlowDocumentReader()
        {
            // InitializeComponent runs first so that the named canvases CV_Main and CV_Ctrl exist
            // before anything else touches the control.
            InitializeComponent();
            InitializeCommands();
            InitializeContextMenu();
        }

        public MDVElement Core
        {
            get { return (MDVElement)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// The static callback only forwards to the virtual instance handler, so subclasses can
        /// override the reaction.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDVFlowDocumentReader)
                ((MDVFlowDocumentReader)d).OnCoreChanged(e);
        }

        /// <summary>
        /// Old and new values are handled independently, so either may be null: the old tree is
        /// detached and unsubscribed, the new one is attached and subscribed, and Reset then
        /// rebuilds every page.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MDVElement)
            {
                var mdv = (MDVElement)e.OldValue;
                mdv.Reader = null;
                mdv.TPOCombined -= new TPOCombinedEventHandler(Core_TPOCombined);
            }
            if (e.NewValue is MDVElement)
            {
                var mdv = (MDVElement)e.NewValue;
                mdv.Reader = this;
                mdv.TPOCombined += new TPOCombinedEventHandler(Core_TPOCombined);
            }

            Reset();
        }

        /// <summary>
        /// Holds only the most recent combine event; if several fire before Update runs, the
        /// earlier ones are overwritten, and Update clears this field once it consumes the event.
        /// </summary>
        TPOCombinedEventArgs tpo_combined_event = null;
        private void Core_TPOCombined(object sender, TPOCombinedEventArgs e)
        {
            this.tpo_combined_event = e;
        }

        public int MaxLinesOfPage
        {
            get { return (int)GetValue(MaxLinesOfPageProperty); }
            set { SetValue(MaxLinesOfPageProperty, value); }
        }

        private static void OnPropertyChanged_MaxLinesOfPage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDVFlowDocumentReader) ((MDVFlowDocumentReader)d).OnMaxLinesOfPageChanged(e);
        }

        protected virtual void OnMaxLinesOfPageChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Reset();
        }

        public MDVTextSelection Selection
        {
            get { return this.selection; }
        }

        /// <summary>
        /// The setter does nothing when the value is unchanged; otherwise it invalidates every page
        /// between the old and new index so both positions are redrawn.
        /// </summary>
        public double ScrollIndex
        {
            get { return this.scrollindex; }
            set {
                if (this.scrollindex == value) return;
                double oldscrollindex = this.scrollindex;
                this.scrollindex = value;
                RedrawPagesBetweenScrollIndics(oldscrollindex, value);
            }
        }

        /// <summary>
        /// The raw-text length of the last scanned line, set in Update, and the upper cap for
        /// ScrollIndex.
        /// </summary>
        public int ScrollMax
        {
            get { return this.scrollmax; }
        }

        /// <summary>
        /// Units of ScrollIndex per second, consumed by UpdateScrollIndex; the default is 100.
        /// </summary>
        public double ScrollVelo
        {
            get { return this.scrollvelo; }
            set { this.scrollvelo = value; }
        }

        protected void InitializeCommands()
        {
            // Copy and SelectAll share one executed handler and one can-execute handler, which
            // branch on e.Command.
            this.CommandBindings.Add(new CommandBinding(
                ApplicationCommands.Copy,
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(
                ApplicationCommands.SelectAll,
                CommandBinding_Executed,
                CommandBinding_CanExecute));
        }

        protected void InitializeContextMenu()
        {
            // The menu items carry only commands, so they are labelled and routed through the
            // command bindings added above.
            var ctxmenu = new ContextMenu();
            ctxmenu.Items.Add(new MenuItem { Command = ApplicationCommands.Copy });
            ctxmenu.Items.Add(new MenuItem { Command = ApplicationCommands.SelectAll });
            this.ContextMenu = ctxmenu;
        }

        /// <summary>
        /// Entry i is the start pointer of page i in CV_Main.Children; Update creates pages until
        /// the two counts match, and the trim step in Update removes entries in step with pages.
        /// </summary>
        readonly List<MDVElementPointer> pt_splits = new List<MDVElementPointer>();
        MDVElementPointer pt_start;
        
        /// <summary>
        /// The pointer to the last line reached so far; Update resumes its line scan from here.
        /// </summary>
        MDVElementPointer pt_end;
        /// <summary>
        /// Counts scanned lines, starting at 1 for the first line, and decides where page splits
        /// fall.
        /// </summary>
        int linecount = 0;

        MDVTextSelection selection = new MDVTextSelection();

        /// <summary>
        /// Exists only while the control is visible; see OnPropertyChanged.
        /// </summary>
        DispatcherTimer timer = null;
        /// <summary>
        /// Tells the next timer tick to restack every page, because a page other than the last
        /// changed height.
        /// </summary>
        bool page_sizechanged = false;

        /// <summary>
        /// Pages are unhooked and disposed before clearing, so no stale page can still call
        /// Page_SizeChanged. With a Core, the first split is set to its first leaf at offset 0 and
        /// Update builds the pages; without one, all pointers return to their defaults. The scroll
        /// index is written to the field directly, skipping the redraw, and time_last is cleared so
        /// the next UpdateScrollIndex only records a baseline.
        /// </summary>
        public void Reset()
        {
            foreach (MDVFlowDocumentPage page in this.CV_Main.Children)
            {
                page.SizeChanged -= new SizeChangedEventHandler(Page_SizeChanged);
                page.Dispose();
            }
            this.CV_Main.Children.Clear();

            MDVElement start = this.Core;
            if (start != null)
            {
                MDVElement start1 = start.FirstLeaf();
                this.pt_start = new MDVElementPointer(start1, 0);
                this.pt_end = this.pt_start;
                this.pt_splits.Clear();
                this.pt_splits.Add(this.pt_start);
                this.linecount = 1;

                Update();
            }
            else
            {
                this.pt_start = default(MDVElementPointer);
                this.pt_end = this.pt_start;
                this.pt_splits.Clear();
                this.linecount = 0;
            }

            this.scrollindex = 0;
            this.time_last = null;
        }

        public void Update()
        {
            // A pending combine event means the content near the end changed, so the scan restarts
            // at the last leaf and the affected trailing pages are discarded below.
            if (this.tpo_combined_event != null)
            {
                var e = this.tpo_combined_event;
                this.tpo_combined_event = null;

                var start = this.Core;
                if (start != null)
                {
                    MDVElement end = start.LastLeaf();
                    if (end != null)
                        this.pt_end = new MDVElementPointer(end, 0);
                }

                // Walks pages from the last one backward, counting consecutive pages whose start
                // or end element is among the combined elements. The walk stops at the first page
                // that touches none of them.
                int ___start_i = 0;
                for (int i = 0; i < this.CV_Main.Children.Count; i++)
                {
                    int i1 = this.CV_Main.Children.Count - i - 1;
                    var ___page = this.CV_Main.Children[i1] as MDVFlowDocumentPage;
                    var elem0 = ___page.StartPointer.Element;
                    var elem1 = ___page.EndPointer.Element;
                    if (elem0 != null && e.CombinedElements.Contains(elem0))
                    {
                        ___start_i++;
                        continue;
                    }
                    if (elem1 != null && e.CombinedElements.Contains(elem1))
                    {
                        ___start_i++;
                        continue;
                    }
                    break;
                }

                // j0 is the first affected page. If that page's start element was also combined
                // and an earlier page exists, one more page is taken in so the surviving page
                // starts before the change. Example: with 5 pages and 2 affected, j0 is 3; if page
                // 3 starts in a combined element, j0 becomes 2.
                if (___start_i > 0)
                {
                    int j0 = this.CV_Main.Children.Count - ___start_i;
                    int j1 = this.CV_Main.Children.Count - 1;
                    var l = this.CV_Main.Children[j0] as MDVFlowDocumentPage;
                    var last = this.CV_Main.Children[j1] as MDVFlowDocumentPage;
                    var elem0 = l.StartPointer.Element;
                    int removecount = ___start_i;
                    if (elem0 != null && e.CombinedElements.Contains(elem0) && removecount < this.CV_Main.Children.Count)
                    {
                        removecount++;

                        j0 = this.CV_Main.Children.Count - removecount;
                        l = this.CV_Main.Children[j0] as MDVFlowDocumentPage;
                    }

                    // The kept page j0 becomes open-ended, and every page after it is removed
                    // together with its split entry. With 5 pages and j0 = 2, pages 4 and 3 go,
                    // leaving 3 pages and 3 splits.
                    l.EndPointer = default(MDVElementPointer);
                    while (j0 + 1 < this.CV_Main.Children.Count)
                    {
                        this.CV_Main.Children.RemoveAt(this.CV_Main.Children.Count - 1);
                        this.pt_splits.RemoveAt(this.pt_splits.Count - 1);
                    }
                }
            }

            MDVElementPointer pt = this.pt_end;
            int maxlineofpage = this.MaxLinesOfPage;

            while (pt.NextLine() && pt.Element != null)
            {
                if (++this.linecount % maxlineofpage == 0)
                {
                    this.pt_splits.Add(this.pt_end);
                }
                this.pt_end = pt;
            }

            // scrollmax keeps its old value when the last line has no raw text.
            if (this.pt_end.Element?.Inline?.RawText != null)
            {
                this.scrollmax = this.pt_end.Element.Inline.RawText.Text.Length;
            }

            // Builds one page per unmatched split. The previous last page gets the split as its
            // EndPointer, and the new page starts one line after it. The first page is the
            // exception: it starts at the split itself, which is pt_start. Each new page is placed
            // at the previous page's bottom and as wide as the control.
            while (this.pt_splits.Count > this.CV_Main.Children.Count)
            {
                var pt_splitted = this.pt_splits[this.CV_Main.Children.Count];
                MDVFlowDocumentPage last_page = null;
                double last_bottom = 0;
                if (this.CV_Main.Children.Count > 0)
                {
                    last_page = this.CV_Main.Children[this.CV_Main.Children.Count - 1] as MDVFlowDocumentPage;
                    last_page.EndPointer = pt_splitted;
                    // Uses the previous page's current ActualHeight; if it has not been laid out
                    // yet, the later ArrangeAll corrects the position.
                    last_bottom = Canvas.GetTop(last_page) + last_page.ActualHeight;
                }
                if (this.CV_Main.Children.Count > 0)
                {
                    pt_splitted.NextLine();
                }
            
                last_page = new MDVFlowDocumentPage();
                last_page.index = this.CV_Main.Children.Count;
                last_page.Width = this.ActualWidth;
                last_page.StartPointer = pt_splitted;
                last_page.SizeChanged += new SizeChangedEventHandler(Page_SizeChanged);
                Canvas.SetLeft(last_page, 0);
                Canvas.SetTop(last_page, last_bottom);
                this.CV_Main.Children.Add(last_page);
            }

            // If content was inserted before the old first leaf, the first leaf of pt_start's
            // element is now a different element, so the head page is re-pointed to it.
            if (this.CV_Main.Children.Count > 0)
            {
                MDVElement start0 = this.pt_start.Element;
                MDVElement start1 = start0.FirstLeaf();
                if (start0 != start1)
                {
                    var head = this.CV_Main.Children[0] as MDVFlowDocumentPage;
                    this.pt_start = new MDVElementPointer(start1, 0);
                    head.StartPointer = this.pt_start;
                }
            }

            // The last page is the one that received new lines, so only it is re-measured,
            // re-arranged and redrawn.
            if (this.CV_Main.Children.Count > 0)
            {
                var last_page = this.CV_Main.Children[this.CV_Main.Children.Count - 1] as MDVFlowDocumentPage;
                last_page.InvalidateMeasure();
                last_page.InvalidateArrange();
                last_page.InvalidateVisual();
            }
        }

        /// <summary>
        /// Timestamp of the previous UpdateScrollIndex call; null means no baseline yet.
        /// </summary>
        DateTime? time_last = null;

        /// <summary>
        /// Advances the index by velocity × elapsed seconds × 1.1, capped above at scrollmax. With
        /// velocity 100 and 0.05 s elapsed, the step is 5.5. The first call after Reset only
        /// records the time.
        /// </summary>
        public void UpdateScrollIndex()
        {
            var now = DateTime.Now;
            if (time_last != null)
            {
                double time_portion = (now - time_last.Value).TotalSeconds;
                double scrollindex = this.scrollindex;
                scrollindex += this.scrollvelo * time_portion * 1.1;
                scrollindex = Math.Min(scrollindex, scrollmax);
                this.ScrollIndex = scrollindex;
            }
            time_last = now;
        }

        public void SetScrollIndexToEnd()
        {
            this.ScrollIndex = scrollmax;
        }

        /// <summary>
        /// Used when only the last page resized: pages above it keep their positions, so only the
        /// control's height needs to follow the last page's bottom.
        /// </summary>
        protected void ArrangeLast()
        {
            if (this.CV_Main.Children.Count == 0) return;
            var last_page = this.CV_Main.Children[this.CV_Main.Children.Count - 1] as MDVFlowDocumentPage;
            double top = Canvas.GetTop(last_page) + last_page.ActualHeight;
            this.Height = top;
        }

        /// <summary>
        /// Restacks all pages from the top with no gaps. For example, heights 300 and 250 give tops
        /// 0 and 300 and a total height of 550.
        /// </summary>
        protected void ArrangeAll()
        {
            double top = 0;
            foreach (MDVFlowDocumentPage child in this.CV_Main.Children)
            {
                Canvas.SetTop(child, top);
                top += child.ActualHeight;
            }
            this.Height = top;
        }

        /// <summary>
        /// Invalidates every page from the one holding the old index to the one holding the new
        /// index, inclusive, whichever way the index moved.
        /// </summary>
        protected void RedrawPagesBetweenScrollIndics(double si0, double si1)
        {
            if (this.CV_Main.Children.Count == 0) return;
            int pageindex0 = this.GetPageIndexOfScrollIndex(si0);
            int pageindex1 = this.GetPageIndexOfScrollIndex(si1);
            if (pageindex0 < 0) return;
            if (pageindex1 < 0) return;
            int pageindex_min = Math.Min(pageindex0, pageindex1);
            int pageindex_max = Math.Max(pageindex0, pageindex1);
            for (int pageindex = pageindex_min; pageindex <= pageindex_max; pageindex++)
            {
                var page = this.CV_Main.Children[pageindex] as MDVFlowDocumentPage;
                page.InvalidateVisual();
            }
        }

        /// <summary>
        /// Binary search for the last page whose StartRTI is at most si, which relies on StartRTI
        /// rising with page order. The upper midpoint keeps i0 = i2 from looping forever. With
        /// starts 0, 100 and 250 and si = 120: i2 = 1 sets i0 to 1, then i2 = 2 sets i1 to 1, and
        /// the result is 1. A value below page 0's start yields 0.
        /// </summary>
        protected int GetPageIndexOfScrollIndex(double si)
        {
            int i0 = 0;
            int i1 = this.CV_Main.Children.Count - 1;
            while (i0 < i1)
            {
                int i2 = (i0 + i1 + 1) / 2;
                var result = this.CV_Main.Children[i2] as MDVFlowDocumentPage;
                if (si < result.StartRTI)
                {
                    i1 = i2 - 1;
                }
                else
                {
                    i0 = i2;
                }
            }
            return i0;
        }

        /// <summary>
        /// Binary search over page vertical spans; it returns -1 when the bounds cross. If the
        /// range simply narrows to one page, that page is returned without checking its span. With
        /// tops 0, 300 and 550 and heights 300, 250 and 200, y = 400 gives page 1, while y = 900
        /// still gives page 2, so callers re-check bounds.
        /// </summary>
        protected int GetPageIndexOfVisualY(double vy)
        {
            int i0 = 0;
            int i1 = this.CV_Main.Children.Count - 1;
            while (i0 < i1)
            {
                int i2 = (i0 + i1) / 2;
                var v = this.CV_Main.Children[i2] as MDVFlowDocumentPage;
                double v0 = Canvas.GetTop(v), v1 = v.ActualHeight;
                if (vy < v0)
                    i1 = i2 - 1;
                else if (vy > v0 + v1)
                    i0 = i2 + 1;
                else
                {
                    i0 = i1 = i2;
                    break;
                }
            }
            if (i0 != i1) return -1;
            return i0;
        }

        /// <summary>
        /// Two-way map between TP objects and the controls created for them on CV_Ctrl.
        /// OnRenderSizeChanged uses the reverse map to re-apply margins.
        /// </summary>
        Dictionary<MDVTPObject, FrameworkElement> tpo_controls = new Dictionary<MDVTPObject, FrameworkElement>();
        Dictionary<FrameworkElement, MDVTPObject> control_tpos = new Dictionary<FrameworkElement, MDVTPObject>();

        /// <summary>
        /// Creates a control for a TP object once and caches it; a null from CreateControl is not
        /// cached, so it is retried on the next call. Every call re-applies the left margin, the
        /// top if one is given, and a width of ActualWidth minus both margins, at least 1. With
        /// width 800 and margins 20 and 30, the width is 750.
        /// </summary>
        internal FrameworkElement ControlAbove(MDVTPObject tpo, double? top)
        {
            FrameworkElement control;
            if (!tpo_controls.TryGetValue(tpo, out control))
            {
                control = tpo.CreateControl();
                if (control == null) return null;
                tpo_controls[tpo] = control;
                control_tpos[control] = tpo;
                tpo.Control = control;
                this.CV_Ctrl.Children.Add(control);
            }

            var thick0 = tpo.MarginLine();
            Canvas.SetLeft(control, thick0.Left);
            if (top != null)
                Canvas.SetTop(control, top.Value);
            control.Width = Math.Max(1, ActualWidth - thick0.Left - thick0.Right);
            return control;
        }

        /// <summary>
        /// Enumerates lazily, so the sequence reflects CV_Ctrl's children at the time it is
        /// iterated.
        /// </summary>
        public IEnumerable<FrameworkElement> GetControlAboves()
        {
            foreach (FrameworkElement control in this.CV_Ctrl.Children)
            {
                yield return control;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The timer is created only if none exists, so repeated visibility changes never stack
            // timers. page_sizechanged is set so the first tick restacks all pages. When the
            // control is hidden, the timer is stopped, unhooked and dropped.
            if (e.Property == IsVisibleProperty)
            {
                if (this.IsVisible)
                {
                    if (timer == null)
                    {
                        timer = new DispatcherTimer(DispatcherPriority.Normal);
                        timer.Interval = TimeSpan.FromMilliseconds(50);
                        timer.Tick += new EventHandler(Timer_Tick);
                        timer.Start();
                        this.page_sizechanged = true;
                    }
                }
                else
                {
                    if (timer != null)
                    {
                        timer.Stop();
                        timer.Tick -= new EventHandler(Timer_Tick);
                        timer = null;
                    }
                }
            }
        }

        /// <summary>
        /// Pages take the new width directly. Mapped controls re-apply their TP object's margins,
        /// and any other child of CV_Ctrl spans the full width from the left edge.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            foreach (MDVFlowDocumentPage page in this.CV_Main.Children)
            {
                page.Width = sizeInfo.NewSize.Width;
            }

            foreach (FrameworkElement control in this.CV_Ctrl.Children)
            {
                MDVTPObject tpo;
                if (control_tpos.TryGetValue(control, out tpo))
                {
                    var thick0 = tpo.MarginLine();
                    Canvas.SetLeft(control, thick0.Left);
                    control.Width = Math.Max(1, sizeInfo.NewSize.Width - thick0.Left - thick0.Right);
                }
                else
                {
                    Canvas.SetLeft(control, 0);
                    control.Width = sizeInfo.NewSize.Width;
                }
            }
        }

        private void Page_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A height change in the last page only moves the bottom, so ArrangeLast runs right
            // away; any other page shifts everything below it, so the full restack waits for the
            // next tick.
            if (sender as MDVFlowDocumentPage == this.CV_Main.Children[this.CV_Main.Children.Count - 1])
            {
                ArrangeLast();
            }
            else
            {
                this.page_sizechanged = true;
            }
        }

        /// <summary>
        /// Timer ticks to skip before auto-scroll acts; it is reset to 2 whenever the direction
        /// changes, which gives about 100 ms at the 50 ms interval.
        /// </summary>
        int scrolldelay = 2;

        public enum ScrollingDirection
        {
            None,
            Up,
            Down,
        }

        /// <summary>
        /// Restacks pages first if flagged, then handles auto-scroll, which needs the ScrollViewer
        /// found at mouse down. The delay counts down on every tick, even when no direction is set.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (this.page_sizechanged)
            {
                this.page_sizechanged = false;
                this.ArrangeAll();
            }

            if (this.scrollviewer != null)
            {
                if (scrolldelay > 0)
                {
                    scrolldelay--;
                    return;
                }

                Vector vec = new Vector(0, 0);
                if (this.scrollviewer.Content is UIElement)
                {
                    // The reader's offset inside the scroll content. Subtracting it turns a
                    // viewport offset into reader coordinates: with the reader 40 px down and
                    // VerticalOffset 500, point_y is 460.
                    vec = (Vector)this.TranslatePoint(new Point(0, 0), this.scrollviewer.Content as UIElement);
                }

                switch (this.scrolldir)
                {
                    case ScrollingDirection.Up:
                        {
                            // The top edge of the viewport. The selection is extended to the start
                            // of the line there, then the view scrolls up 24 px per tick, about
                            // 480 px/s, stopping at 0.
                            double point_y = this.scrollviewer.VerticalOffset - vec.Y;
                            int index = this.GetPageIndexOfVisualY(point_y);
                            if (index >= 0 && index < this.CV_Main.Children.Count)
                            {
                                MDVElementPointer pt;
                                var page = this.CV_Main.Children[index] as MDVFlowDocumentPage;
                                point_y -= Canvas.GetTop(page);
                                if (page.text_hittestor != null && page.text_hittestor.HeadFromY(point_y, out pt))
                                    this.selection.UpdateSelecting(page, pt);
                            }
                            if (this.scrollviewer.VerticalOffset > 0)
                            {
                                double vo = this.scrollviewer.VerticalOffset;
                                vo -= 24;
                                vo = Math.Max(vo, 0);
                                this.scrollviewer.ScrollToVerticalOffset(vo);
                            }
                        }
                        break;
                    case ScrollingDirection.Down:
                        {
                            // The bottom edge of the viewport. The selection is extended to the
                            // end of the line there, then the view scrolls down 24 px per tick,
                            // clamped at ExtentHeight.
                            double point_y = this.scrollviewer.VerticalOffset + this.scrollviewer.ViewportHeight - vec.Y;
                            int index = this.GetPageIndexOfVisualY(point_y);
                            if (index >= 0 && index < this.CV_Main.Children.Count)
                            {
                                MDVElementPointer pt;
                                var page = this.CV_Main.Children[index] as MDVFlowDocumentPage;
                                point_y -= Canvas.GetTop(page);
                                if (page.text_hittestor != null &&page.text_hittestor.TailFromY(point_y, out pt))
                                    this.selection.UpdateSelecting(page, pt);
                            }
                            if (this.scrollviewer.VerticalOffset < this.scrollviewer.ExtentHeight)
                            {
                                double vo = this.scrollviewer.VerticalOffset;
                                vo += 24;
                                vo = Math.Min(vo, this.scrollviewer.ExtentHeight);
                                this.scrollviewer.ScrollToVerticalOffset(vo);
                            }
                        }
                        break;
                }
            }
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Both commands are always enabled, even with an empty selection; Executed returns
            // early when there is nothing to act on.
            if (e.Command == ApplicationCommands.SelectAll)
                e.CanExecute = true;
            if (e.Command == ApplicationCommands.Copy)
                e.CanExecute = true;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.SelectAll)
            {
                // Needs at least one page and both document pointers. If the last element is a
                // text line, the end moves to the end of its text so the whole final line is
                // included. The selection is then run start-to-finish from the first page to the
                // last.
                if (this.CV_Main.Children.Count == 0)
                    return;
                var spt = this.pt_start;
                var ept = this.pt_end;
                if (spt.Element == null) return;
                if (ept.Element == null) return;
                if (ept.Element is MDVTextLine)
                {
                    var line = (MDVTextLine)ept.Element;
                    if (line.Text != null)
                        ept = new MDVElementPointer(line, line.Text.Text.Length);
                }
                var first = this.CV_Main.Children[0] as MDVFlowDocumentPage;
                var last = this.CV_Main.Children[this.CV_Main.Children.Count - 1] as MDVFlowDocumentPage;
                this.selection.StartSelecting(first, spt);
                this.selection.UpdateSelecting(last, ept);
                this.selection.EndSelecting();
            }
            if (e.Command == ApplicationCommands.Copy)
            {
                var spt = this.selection.StartPointer;
                var ept = this.selection.EndPointer;
                if (spt.Element == null) return;
                if (ept.Element == null) return;
                // When start and end share an element, only a text line yields text, as the
                // substring between the two indices; a reversed pair copies nothing. Clipboard
                // failures are ignored here and below.
                if (spt.Element == ept.Element)
                {
                    if (spt.Index > ept.Index) return;
                    if (spt.Element is MDVTextLine)
                    {
                        var line = (MDVTextLine)spt.Element;
                        if (line.Text != null)
                        {
                            try
                            {
                                Clipboard.SetText(line.Text.Text.SafeSubE(spt.Index, ept.Index));
                            }
                            catch { }
                        }
                    }
                    return;
                }

                // The ancestor lists are indexed from the outermost level, with entry c+1 treated
                // as the child of entry c. Levels where both chains share the child are skipped.
                // At the first split under a common parent, the siblings strictly between the two
                // branches go to texts2. Below that, siblings after the start branch go to texts0
                // in reverse order, and siblings before the end branch go to texts1.
                var ancestors_start = spt.Ancestors();
                var ancestors_end = ept.Ancestors();
                var texts0 = new List<string>();
                var texts1 = new List<string>();
                var texts2 = new List<string>();
                {
                    int ctn = Math.Max(ancestors_start.Count, ancestors_end.Count);
                    for (int c = 0; c + 1 < ctn; c++)
                    {
                        MDVElementPointer start_parent = new MDVElementPointer();
                        MDVElementPointer start_child = new MDVElementPointer();
                        if (c < ancestors_start.Count)
                        {
                            start_parent = ancestors_start[c];
                            if (c + 1 < ancestors_start.Count)
                                start_child = ancestors_start[c + 1];
                        }
                        MDVElementPointer end_parent = new MDVElementPointer();
                        MDVElementPointer end_child = new MDVElementPointer();
                        if (c < ancestors_end.Count)
                        {
                            end_parent = ancestors_end[c];
                            if (c + 1 < ancestors_end.Count)
                                end_child = ancestors_end[c + 1];
                        }
                        if (start_child.Element == null || start_child.Element != end_child.Element)
                        {
                            if (start_parent.Element != null && start_parent.Element == end_parent.Element && start_child.Element != null && end_child.Element != null)
                            {
                                var children = start_parent.Element.GetListOfChildren();
                                int index0 = start_child.Element.IndexOfParent + 1;
                                int index1 = end_child.Element.IndexOfParent - 1;
                                for (int index2 = index0; index2 <= index1; index2++)
                                {
                                    if (index2 < 0) index2 = 0;
                                    if (index2 >= children.Count) break;
                                    string t = this.GetClipText(children[index2]);
                                    string sep = this.GetClipSeperator(children[index2]);
                                    texts2.Add(t + sep);
                                }
                            }
                            else
                            {
                                if (start_parent.Element != null && start_child.Element != null)
                                {
                                    var children = start_parent.Element.GetListOfChildren();
                                    int index0 = start_child.Element.IndexOfParent + 1;
                                    for (int index2 = children.Count - 1; index2 >= index0; index2--)
                                    {
                                        if (index2 < 0) break;
                                        string t = this.GetClipText(children[index2]);
                                        string sep = this.GetClipSeperator(children[index2]);
                                        texts0.Add(t + sep);
                                    }
                                }
                                if (end_parent.Element != null && end_child.Element != null)
                                {
                                    var children = end_parent.Element.GetListOfChildren();
                                    int index0 = 0;
                                    int index1 = end_child.Element.IndexOfParent - 1;
                                    for (int index2 = index0; index2 <= index1; index2++)
                                    {
                                        if (index2 >= children.Count) break;
                                        string t = this.GetClipText(children[index2]);
                                        string sep = this.GetClipSeperator(children[index2]);
                                        texts1.Add(t + sep);
                                    }
                                }
                            }
                        }
                    }
                }
                // The partial start line, from spt.Index onward, is added last to texts0, so after
                // the reversal below it comes first.
                if (spt.Element is MDVTextLine)
                {
                    var line = (MDVTextLine)spt.Element;
                    if (line.Text != null && line.Text.Text.Length > spt.Index)
                    {
                        string t = line.Text.Text.SafeSub(spt.Index);
                        string sep = this.GetClipSeperator(spt.Element);
                        texts0.Add(t + sep);
                    }
                }
                if (ept.Element is MDVTextLine)
                {
                    var line = (MDVTextLine)ept.Element;
                    if (line.Text != null && line.Text.Text.Length > 0 && ept.Index > 0)
                    {
                        string t = line.Text.Text.SafeSub(0, ept.Index);
                        texts1.Add(t);
                    }
                }

                var strb = new StringBuilder();
                // texts0 was filled from the outer level inward, so reversing it puts the start
                // fragment first and the rest in document order.
                foreach (string text in texts0.Reverse<string>())
                    strb.Append(text);
                foreach (string text in texts2)
                    strb.Append(text);
                foreach (string text in texts1)
                    strb.Append(text);

                {
                    try
                    {
                        Clipboard.SetText(strb.ToString());
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Elements without an inline contribute an empty string but still get a separator from the
        /// caller.
        /// </summary>
        private string GetClipText(MDVElement mdv)
        {
            if (mdv.Inline != null)
            {
                return mdv.Inline.ToPlainText();
            }
            return string.Empty;
        }

        /// <summary>
        /// Table cells are joined with spaces, with a newline after the last cell of each row,
        /// based on the cell's index modulo the column count. With 3 columns, index 2 gives a
        /// newline and index 1 gives a space. A table with no columns always gives a space; outside
        /// tables every element ends with a newline.
        /// </summary>
        private string GetClipSeperator(MDVElement mdv)
        {
            if (mdv.Parent is MDVTable)
            {
                var tb = (MDVTable)mdv.Parent;
                if (tb.Columns.Count == 0) return " ";
                if ((mdv.IndexOfParent + 1) % tb.Columns.Count == 0)
                    return "\n";
                return " ";
            }
            else
                return "\n";
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // The menu items have no CommandTarget, so their commands route from the keyboard
            // focus; focusing here makes them reach this control's bindings.
            Keyboard.Focus(this);
            base.OnContextMenuOpening(e);
        }

        /// <summary>
        /// The nearest ancestor ScrollViewer, found at mouse down. It stays null if there is none,
        /// and then auto-scroll is disabled.
        /// </summary>
        ScrollViewer scrollviewer = null;

        ScrollingDirection scrolldir = ScrollingDirection.None;

        double scrollindex = 0;
        int scrollmax = 0;
        double scrollvelo = 100.0;

        /// <summary>
        /// Starts a selection only when the press lands directly on a page that has a hit tester
        /// and the hit test succeeds. Capturing the mouse keeps move events coming once the pointer
        /// leaves the viewport, which is what triggers auto-scroll.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            var hit_page = e.OriginalSource as MDVFlowDocumentPage;
            if (hit_page == null) return;
            if (hit_page.text_hittestor == null) return;

            MDVElementPointer point;
            if (!hit_page.text_hittestor.HitTest(e.GetPosition(hit_page), out point))
                return;

            this.scrollviewer = this.FindAncestor<ScrollViewer>();
            this.scrolldir = ScrollingDirection.None;
            this.scrolldelay = 2;

            this.selection.StartSelecting(hit_page, point);
            Keyboard.Focus(this);
            this.CaptureMouse();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Stops any auto-scroll and re-arms its delay for the next drag.
            if (scrolldir != ScrollingDirection.None)
            {
                scrolldir = ScrollingDirection.None;
                scrolldelay = 2;
            }

            if (this.selection.IsSelecting)
            {
                this.selection.EndSelecting();
                this.ReleaseMouseCapture();
                Keyboard.Focus(this);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!this.selection.IsSelecting)
                return;

            // A pointer above or below the ScrollViewer sets the scroll direction and leaves
            // extending the selection to Timer_Tick. Back inside the viewer, the direction is
            // cleared and normal hit testing resumes.
            if (this.scrollviewer != null)
            {
                Point pt = e.GetPosition(this.scrollviewer);
                if (pt.Y <= 0)
                {
                    if (scrolldir != ScrollingDirection.Up)
                    {
                        scrolldir = ScrollingDirection.Up;
                        scrolldelay = 2;
                    }
                    return;
                }
                if (pt.Y >= this.scrollviewer.ActualHeight)
                {
                    if (scrolldir != ScrollingDirection.Down)
                    {
                        scrolldir = ScrollingDirection.Down;
                        scrolldelay = 2;
                    }
                    return;
                }

                if (scrolldir != ScrollingDirection.None)
                {
                    scrolldir = ScrollingDirection.None;
                    scrolldelay = 2;
                }
            }

            {
                // The page is re-checked against its own span because GetPageIndexOfVisualY can
                // return a page that does not contain the point. The point is then converted to
                // page coordinates for the hit test.
                var pt = e.GetPosition(this);
                int index = this.GetPageIndexOfVisualY(pt.Y);
                if (index < 0) return;
                if (index >= this.CV_Main.Children.Count) return;
                var page = this.CV_Main.Children[index] as MDVFlowDocumentPage;
                double top = Canvas.GetTop(page);
                double height = page.ActualHeight;
                if (pt.Y < top) return;
                if (pt.Y > top + height) return;
                pt.Y -= top;

                if (page.text_hittestor == null) return;

                MDVElementPointer ptr;
                if (!page.text_hittestor.HitTest(pt, out ptr, this.selection))
                    return;
                this.selection.UpdateSelecting(page, ptr);
            }
        }
    }
}
