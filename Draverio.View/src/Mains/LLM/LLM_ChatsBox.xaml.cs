/*
 * Shows the question/answer items of an LLM_ChatsCore as a vertical stack of LLM_ChatsQAWidgets,
 * placed by hand on the canvas CV_Main inside the scroll viewer SV_Main. Collection changes from
 * the core are passed to the UI thread and turned into a reset, removal or insertion of child
 * widgets, each followed by re-stacking from the changed index. Child widgets report stream and
 * agent start and end, and their size changes. These reports set LoadingItem, mark the item whose
 * next resize should scroll to the bottom, or request a full re-layout. A 100 ms DispatcherTimer,
 * present only while the control is visible, carries out the deferred scroll and re-layout
 * requests. Mouse wheel input is routed through the nested scrollable elements under the cursor,
 * and that list is rebuilt after every pointer move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Draverio.Common.LLM.Gens;
using Draverio.Common.UI;
using Draverio.LLM.Gens;
using Draverio.MarkDown.View.Booster;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// LLM_ChatsBox.xaml 的交互逻辑
    /// </summary>
    public partial class LLM_ChatsBox : UserControl, ILLM_ChatsBox
    {
        /// <summary>
        /// Setting Core moves the CollectionChanged subscription from the old core to the new one
        /// and rebuilds every child widget.
        /// </summary>
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register("Core", typeof(LLM_ChatsCore), typeof(LLM_ChatsBox),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// The QA that is currently streaming or running an agent; resizes of its widget never
        /// request a full re-layout.
        /// </summary>
        public static readonly DependencyProperty LoadingItemProperty
            = DependencyProperty.Register("LoadingItem", typeof(LLM_ChatsQA), typeof(LLM_ChatsBox),
            new PropertyMetadata(null, OnPropertyChanged_LoadingItem));

        /// <summary>
        /// Smallest change in canvas width that triggers a re-layout. For example, if the last
        /// arrange used width 600, a new width of 605 differs by 5 and is ignored, while 610
        /// differs by 10 and schedules one.
        /// </summary>
        double QA_Arrange_Span = 8;
        /// <summary>
        /// Exists only while the control is visible; it is created and destroyed in
        /// OnPropertyChanged.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer? timer = null;
        /// <summary>
        /// Set by a child's ScrollToEnd event and consumed on the next timer tick.
        /// </summary>
        bool timer_scrollToEnd = false;
        /// <summary>
        /// Number of upcoming ticks that still run ArrangeAll, one per tick. A child resize sets it
        /// to 1 and a canvas width change sets it to 2.
        /// </summary>
        int timer_arrangeAll = 0;
        /// <summary>
        /// The QA whose next SizeChanged should scroll to the bottom instead of scheduling a
        /// re-layout; it is cleared once used.
        /// </summary>
        LLM_ChatsQA? qa_sizeChangedToScrollEnd = null;
        /// <summary>
        /// Canvas width applied by the last QA_Arrange, which CV_Main_SizeChanged compares against
        /// the new width.
        /// </summary>
        double QA_Arrange_ActualWidth = 0;


        public LLM_ChatsBox()
        {
            InitializeComponent();
        }


        public LLM_ChatsCore? Core
        {
            get => (LLM_ChatsCore?)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }

        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsBox m)
            {
                m.OnCoreChanged(e);
            }
        }

        /// <summary>
        /// The old core is unsubscribed before the new one is subscribed, so its changes stop
        /// reaching this control. QA_Reset then reads Core, which already holds the new value.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is LLM_ChatsCore oc)
            {
                oc.CollectionChanged -= Core_CollectionChanged;
            }
            if (e.NewValue is LLM_ChatsCore nc)
            {
                nc.CollectionChanged += Core_CollectionChanged;
            }
            QA_Reset();
        }


        /// <summary>
        /// Can be raised on any thread, so every branch blocks on Dispatcher.Invoke until the UI
        /// has been updated. Branches are tried in the order reset, removal, insertion, and the
        /// first one that matches returns.
        /// </summary>
        private void Core_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                Dispatcher.Invoke(() =>
                {
                    QA_Reset();
                });
                return;
            }
            if (e.OldItems != null)
            {
                Dispatcher.Invoke(() => 
                {
                    QA_Remove(e.OldStartingIndex, e.OldItems.Count);
                });
                return;
            }
            if (e.NewItems != null)
            {
                Dispatcher.Invoke(() =>
                {
                    QA_Insert(e.NewStartingIndex, e.NewItems.Cast<LLM_ChatsQA>().ToList());
                });
                return;
            }
        }

        public LLM_ChatsQA? LoadingItem
        {
            get => (LLM_ChatsQA?)GetValue(LoadingItemProperty);
            set => SetValue(LoadingItemProperty, value);
        }

        static void OnPropertyChanged_LoadingItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsBox m)
            {
                m.OnLoadingItemChanged(e);
            }
        }

        protected virtual void OnLoadingItemChanged(DependencyPropertyChangedEventArgs e)
        {

        }


        /// <summary>
        /// Children are disposed before the canvas is cleared so each widget drops its handlers and
        /// its QA. A null core leaves the canvas empty.
        /// </summary>
        protected void QA_Reset()
        {
            LLM_ChatsCore? cs = Core;
            QA_Dispose(0, CV_Main.Children.Count);
            CV_Main.Children.Clear();
            if (cs == null) return;
            QA_Insert(0, cs.QAs);
        }

        /// <summary>
        /// Indices outside the children are skipped. Afterwards, items from start onward are
        /// re-stacked to close the gap.
        /// </summary>
        protected void QA_Remove(int start, int count)
        {
            QA_Dispose(start, count);
            // Removes from the highest index down so each removal does not shift indices still to
            // be removed. For example, start 2 and count 3 remove 4, then 3, then 2.
            for (int i = start + count - 1; i >= start; i--)
            {
                if (i < 0) break;
                if (i < CV_Main.Children.Count)
                {
                    CV_Main.Children.RemoveAt(i);
                }
            }
            QA_Arrange(start);
        }

        /// <summary>
        /// Each QA gets a new widget whose events are wired to this control, and the widgets are
        /// inserted at consecutive indices from start. A QA that already has an AnswerStream or
        /// Agent becomes LoadingItem; if several do, the last one wins.
        /// </summary>
        protected void QA_Insert(int start, IList<LLM_ChatsQA> qas)
        {
            int start1 = start;
            foreach (var qa in qas)
            {
                LLM_ChatsQAWidgets fw = new LLM_ChatsQAWidgets();
                fw.Core = qa;
                fw.ScrollToEnd += InnerItem_ScrollToEnd;
                fw.StreamBegin += InnerItem_StreamBegin;
                fw.StreamEnd += InnerItem_StreamEnd;
                fw.AgentBegin += InnerItem_AgentBegin;
                fw.AgentEnd += InnerItem_AgentEnd;
                fw.SizeChanged += InnerItem_SizeChanged;
                CV_Main.Children.Insert(start++, fw);
                if (qa.AnswerStream != null || qa.Agent != null)
                {
                    LoadingItem = qa;
                }
            }
            // Re-stacks from the first inserted index, since every later child moved down.
            QA_Arrange(start1);
            // Only an append marks the last new QA for scroll-on-resize. For example, with 5
            // children, inserting 2 at index 5 leaves start at 7, which equals Count, so the item
            // is marked; inserting at index 1 leaves start at 3, so nothing is marked.
            if (start >= CV_Main.Children.Count)
            {
                qa_sizeChangedToScrollEnd = qas.LastOrDefault();
            }
        }

        /// <summary>
        /// Detaches and disposes the widgets in the range but leaves them on the canvas; callers
        /// remove or clear them afterwards. Indices outside the children are skipped.
        /// </summary>
        protected void QA_Dispose(int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                if (i < 0) break;
                if (i < CV_Main.Children.Count)
                {
                    UIElement uie = CV_Main.Children[i];
                    if (uie is LLM_ChatsQAWidgets fw)
                    {
                        fw.Core = null;
                        fw.ScrollToEnd -= InnerItem_ScrollToEnd;
                        fw.StreamBegin -= InnerItem_StreamBegin;
                        fw.StreamEnd -= InnerItem_StreamEnd;
                        fw.AgentBegin -= InnerItem_AgentBegin;
                        fw.AgentEnd -= InnerItem_AgentEnd;
                        fw.SizeChanged -= InnerItem_SizeChanged;
                        fw.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Lays children out top to bottom from index start. The first top is the bottom edge of
        /// the previous child, measured relative to the canvas, or 0 when there is none. Each
        /// height is the ActualHeight from the last layout pass, so a widget that has not been
        /// measured yet counts as 0 until its SizeChanged triggers a later re-layout. Example:
        /// previous child at 100 with height 50, then children of height 30 and 40, gives tops 150
        /// and 180 and a canvas height of 220.
        /// </summary>
        protected void QA_Arrange(int start)
        {
            double y = 0;
            double w = CV_Main.ActualWidth;
            QA_Arrange_ActualWidth = w;
            if (start > 0 && start - 1 < CV_Main.Children.Count)
            {
                FrameworkElement lastelement = (FrameworkElement)CV_Main.Children[start - 1];
                y = lastelement.TranslatePoint(new Point(0, 0), CV_Main).Y;
                y += lastelement.ActualHeight;
            }
            for (int i = start; i < CV_Main.Children.Count; i++)
            {
                FrameworkElement fw = (FrameworkElement)CV_Main.Children[i];
                Canvas.SetLeft(fw, 0);
                Canvas.SetTop(fw, y);
                fw.Width = w;
                y += fw.ActualHeight;
            }
            // The canvas has no natural height, so setting it explicitly is what gives SV_Main its
            // scroll range.
            CV_Main.Height = y;
        }

        /// <summary>
        /// Starting at Count lays out no child but recomputes the canvas height from the bottom of
        /// the last child.
        /// </summary>
        protected void QA_TotalHeight()
        {
            QA_Arrange(CV_Main.Children.Count);
        }

        /// <summary>
        /// Clears the pending request and refreshes the canvas height. It scrolls only when the
        /// view is already within 2 units of the bottom, so a reader who has scrolled up is left in
        /// place.
        /// </summary>
        protected void ScrollToEnd()
        {
            this.timer_scrollToEnd = false;
            QA_TotalHeight();
            if (Math.Abs(SV_Main.VerticalOffset - SV_Main.ScrollableHeight) <= 2)
            {
                SV_Main.ScrollToBottom();
            }
        }

        protected void ArrangeAll()
        {
            QA_Arrange(0);
        }


        System.Windows.Media.Geometry ILLM_ChatsBox.DrawIcon_DeepThinking()
        {
            return LLM_ChatsInput.DrawIcon_DeepThinking();
        }

        System.Windows.Media.Geometry ILLM_ChatsBox.DrawIcon_Agent()
        {
            return LLM_ChatsInput.DrawIcon_Agent();
        }


        /// <summary>
        /// Scans backwards for the last QA widget and returns quietly if none exists or it has no
        /// high-performance reader.
        /// </summary>
        void ILLM_ChatsBox.MDVReaderSpeedMax()
        {
            LLM_ChatsQAWidgets? fw = null;
            for (int i = CV_Main.Children.Count - 1; i >= 0; i--)
            {
                fw = CV_Main.Children[i] as LLM_ChatsQAWidgets;
                if (fw != null) break;
            }
            if (fw == null) return;
            MDVFlowDocumentReader? mdv = fw.UI_Ans.UI_MD.GetHighPerformanceReader();
            if (mdv == null) return;
            mdv.ScrollVelo = 1000000;
        }


        /// <summary>
        /// A timer is started when the control becomes visible and is stopped and released when it
        /// is hidden, so hidden controls get no ticks. The null check stops a second timer from
        /// being created.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                if ((bool)e.NewValue)
                {
                    if (timer == null)
                    {
                        timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
                        timer.Interval = TimeSpan.FromMilliseconds(100);
                        timer.Tick += Timer_Tick;
                        timer.Start();
                    }
                } 
                else
                {
                    if (timer != null)
                    {
                        this.timer.Stop();
                        this.timer.Tick -= this.Timer_Tick;
                        this.timer = null;
                    }
                }
            }
        }

        /// <summary>
        /// Both kinds of pending work can run in the same tick, with the scroll handled before the
        /// re-layout.
        /// </summary>
        private void Timer_Tick(object? sender, EventArgs e)
        {
            if (timer_scrollToEnd)
            {
                ScrollToEnd();
            }
            if (timer_arrangeAll > 0)
            {
                ArrangeAll();
                timer_arrangeAll --;
            }
        }

        private void InnerItem_ScrollToEnd(object? sender, EventArgs e)
        {
            timer_scrollToEnd = true;
        }

        private void InnerItem_StreamBegin(object? sender, EventArgs e)
        {
            if (sender is LLM_ChatsQAWidgets cw)
            {
                LLM_ChatsQA? qa = cw.Core;
                if (qa != null)
                {
                    LoadingItem = qa;
                }
            }
        }

        /// <summary>
        /// Besides scrolling now, marks the QA so the resize that follows the end of the stream
        /// scrolls again once its final height is known.
        /// </summary>
        private void InnerItem_StreamEnd(object? sender, EventArgs e)
        {
            if (sender is LLM_ChatsQAWidgets cw)
            {
                LLM_ChatsQA? qa = cw.Core;
                if (qa != null)
                {
                    LoadingItem = null;
                    qa_sizeChangedToScrollEnd = qa;
                    ScrollToEnd();
                }
            }
        }

        private void InnerItem_AgentBegin(object? sender, EventArgs e)
        {
            if (sender is LLM_ChatsQAWidgets cw)
            {
                LLM_ChatsQA? qa = cw.Core;
                if (qa != null)
                {
                    LoadingItem = qa;
                }
            }
        }

        private void InnerItem_AgentEnd(object? sender, EventArgs e)
        {
            if (sender is LLM_ChatsQAWidgets cw)
            {
                LLM_ChatsQA? qa = cw.Core;
                if (qa != null)
                {
                    LoadingItem = null;
                    qa_sizeChangedToScrollEnd = qa;
                    ScrollToEnd();
                }
            }
        }

        /// <summary>
        /// The marked QA consumes its mark and scrolls to the end. Resizes of LoadingItem are
        /// ignored, and any other resize schedules one full re-layout. A widget with a null Core
        /// matches a cleared mark, because both are null.
        /// </summary>
        private void InnerItem_SizeChanged(object? sender, SizeChangedEventArgs e)
        {
            if (sender is LLM_ChatsQAWidgets cw)
            {
                LLM_ChatsQA? qa = cw.Core;
                if (qa == qa_sizeChangedToScrollEnd)
                {
                    qa_sizeChangedToScrollEnd = null;
                    ScrollToEnd();
                    return;
                }
                if (qa == LoadingItem) return;
                this.timer_arrangeAll = 1;
            }
        }

        /// <summary>
        /// Width changes smaller than QA_Arrange_Span are ignored; larger ones schedule ArrangeAll
        /// on the next two ticks.
        /// </summary>
        private void CV_Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double w0 = QA_Arrange_ActualWidth;
            double w1 = e.NewSize.Width;
            if (Math.Abs(w0 - w1) >= QA_Arrange_Span)
            {
                this.timer_arrangeAll = 2;
            }
        }



        /// <summary>
        /// Recognizes the three element kinds that ScrollUp and ScrollDown know how to move.
        /// </summary>
        private bool IsScrollable(FrameworkElement fe)
        {
            if (fe is MVirStack)
            {
                return true;
            }
            else if (fe is ScrollViewer)
            {
                return true;
            }
            else if (fe is System.Windows.Controls.FlowDocumentScrollViewer fsv)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True when the top edge of fe_in lies at or below the top of fe_out.
        /// </summary>
        private bool IsTopsideVisible(FrameworkElement fe_in, FrameworkElement fe_out)
        {
            return fe_in.TranslatePoint(new Point(0, 0), fe_out).Y >= 0;
        }
        /// <summary>
        /// True when the bottom edge of fe_in lies at or above the bottom of fe_out.
        /// </summary>
        private bool IsBottomsideVisible(FrameworkElement fe_in, FrameworkElement fe_out)
        {
            return fe_in.TranslatePoint(new Point(0, fe_in.ActualHeight), fe_out).Y <= fe_out.ActualHeight;
        }
        /// <summary>
        /// Scrolls one step and returns whether anything moved. An MVirStack moves up 2 in Y,
        /// stopping at 0, and has VY reset. A FlowDocumentScrollViewer is scrolled through the
        /// ScrollViewer in its PART_ContentHost template part.
        /// </summary>
        private bool ScrollUp(FrameworkElement fe)
        {
            if (fe is MVirStack mVirStack)
            {
                if (mVirStack.Y == 0 && mVirStack.VY <= 0.01) return false;
                int nY = mVirStack.Y - 2;
                nY = Math.Max(nY, 0);
                mVirStack.Y = nY;
                mVirStack.VY = 0;
                return true;
            }
            else if (fe is FlowDocumentScrollViewer fdsv)
            {
                ScrollViewer? sv = fdsv.Template.FindName("PART_ContentHost", fdsv) as ScrollViewer;
                if (sv != null)
                {
                    if (sv.VerticalOffset <= 0) return false;
                    sv.LineUp();
                    return true;
                }
            }
            else if (fe is ScrollViewer sv)
            {
                if (sv.VerticalOffset <= 0) return false;
                sv.LineUp();
                return true;
            }
            return false;
        }
        /// <summary>
        /// An MVirStack moves down 2 in Y, limited to YCount - VH. For example, with YCount 100, VH
        /// 20 and Y 79, nY becomes 81 and is clamped to 80.
        /// </summary>
        private bool ScrollDown(FrameworkElement fe)
        {
            if (fe is MVirStack mVirStack)
            {
                if (mVirStack.Y + mVirStack.VH >= mVirStack.ItemProvider.YCount) return false;
                int nY = mVirStack.Y + 2;
                nY = Math.Min(nY, mVirStack.ItemProvider.YCount - mVirStack.VH);
                mVirStack.Y = nY;
                mVirStack.VY = 0;
                return true;
            }
            else if (fe is FlowDocumentScrollViewer fdsv)
            {
                ScrollViewer? sv = fdsv.Template.FindName("PART_ContentHost", fdsv) as ScrollViewer;
                if (sv != null)
                {
                    if (sv.VerticalOffset >= sv.ScrollableHeight) return false;
                    sv.LineDown();
                    return true;
                }
            }
            else if (fe is ScrollViewer sv)
            {
                if (sv.VerticalOffset >= sv.ScrollableHeight) return false;
                sv.LineDown();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Scrollable ancestors of the element under the cursor, innermost first, because the list
        /// is built while walking up from the hit element. Null means it must be rebuilt.
        /// </summary>
        private List<FrameworkElement>? sv_main_scrollables = null;

        /// <summary>
        /// Content elements such as flow document parts are not Visuals, so they are stepped past
        /// through their logical Parent, and VisualTreeHelper.GetParent is used only on visual
        /// nodes.
        /// </summary>
        private void SV_Main_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sv_main_scrollables == null)
            {
                try
                {
                    DependencyObject? dpo = SV_Main.InputHitTest(e.GetPosition(SV_Main)) as DependencyObject;
                    sv_main_scrollables = new List<FrameworkElement>();
                    while (dpo != null)
                    {
                        if (dpo is FrameworkContentElement fce)
                        {
                            dpo = fce.Parent;
                            continue;
                        }
                        FrameworkElement? fword = dpo as FrameworkElement;
                        if (IsScrollable(fword))
                        {
                            this.sv_main_scrollables.Add(fword);
                        }
                        dpo = System.Windows.Media.VisualTreeHelper.GetParent(dpo);
                    }
                }
                catch (Exception ex)
                {

                }
            }
            if (sv_main_scrollables == null) return;
            // The first loop checks each inner/outer pair, starting with the outermost pair. If
            // the inner element's top is hidden inside its container, the container scrolls first,
            // so an inner document is fully revealed before it scrolls itself. Otherwise the
            // innermost element that can still scroll takes the wheel. Handled stops SV_Main's own
            // wheel handling; if nothing moved, the default scrolling proceeds.
            if (e.Delta > 0)
            {
                try
                {
                    for (int i = sv_main_scrollables.Count - 2; i >= 0; i--)
                    {
                        var fwo = sv_main_scrollables[i];
                        var fwi = sv_main_scrollables[i + 1];
                        if (!IsTopsideVisible(fwo, fwi))
                        {
                            if (ScrollUp(fwi))
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                    for (int i = 0; i < sv_main_scrollables.Count; i++)
                    {
                        var fwx = sv_main_scrollables[i];
                        if (ScrollUp(fwx))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
            else if (e.Delta < 0)
            {
                try
                {
                    for (int i = sv_main_scrollables.Count - 2; i >= 0; i--)
                    {
                        var fwo = sv_main_scrollables[i];
                        var fwi = sv_main_scrollables[i + 1];
                        if (!IsBottomsideVisible(fwo, fwi))
                        {
                            if (ScrollDown(fwi))
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                    for (int i = 0; i < sv_main_scrollables.Count; i++)
                    {
                        var fwx = sv_main_scrollables[i];
                        if (ScrollDown(fwx))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Any pointer move drops the cache so the next wheel event hit-tests at the new position.
        /// </summary>
        private void SV_Main_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            sv_main_scrollables = null;
        }
    }
}
