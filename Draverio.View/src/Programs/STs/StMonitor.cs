/*
 * Places one StMonitorLine beside each visible line of the ST code editor, showing the monitored
 * values found on that line. Update flattens the core's objects into a list with one entry per
 * visual line, using VisualLines2StObjects and MergeStObjects. It then stores that list in
 * objectlist, a ring buffer whose starting slot is objectindex, and hands each slot to a child.
 * MeasureOverride and ArrangeOverride read the same objectindex to pick the child for each visual
 * line, and lineys to set its vertical position. Update does nothing until OnLoaded has found the
 * editor's TextView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Draverio.Common;
using Draverio.Common.Programs.STs;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common.Collection;
using Draverio.Common.UI.Fonts;

namespace Draverio.View.Programs.STs {
    public class StMonitor : Panel {
        /// <summary>
        /// The change callback does nothing, so assigning Core does not refresh the lines; Update
        /// must be called afterwards.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IStCore), typeof(StMonitor), new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// Internal so that StMonitorLine can read the editor's Scale when it sizes its font.
        /// </summary>
        internal StEditor steditor;
        private TextEditor texteditor;
        private TextView textview;

        /// <summary>
        /// Slot of objectlist that belongs to the first visual line; slots after it, wrapping past
        /// the end, belong to the following lines.
        /// </summary>
        private int objectindex = 0;
        /// <summary>
        /// One entry per visual line; unused slots hold null. The list grows but is never
        /// shortened.
        /// </summary>
        private List<IStObject> objectlist = new List<IStObject>();
        /// <summary>
        /// Top y of each visual line relative to the viewport, filled by MeasureOverride and read
        /// by ArrangeOverride.
        /// </summary>
        private List<double> lineys = new List<double>();

        public StMonitor() {
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }
        
        public IStCore Core { get { return (IStCore)this.GetValue(CoreProperty); } set { this.SetValue(CoreProperty, value); } }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is StMonitor) { ((StMonitor)d).OnCoreChanged(e); } }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            /* Nothing */
        }

        /// <summary>
        /// Rebuilds the per-line objects. Where the new layout lines up with the old one and is
        /// shorter, the existing slots are rotated and patched in place; otherwise the list is
        /// rewritten from slot 0.
        /// </summary>
        public void Update() {
            IStCore core = this.Core;
            List<IStObject> oldstobjects = new List<IStObject>();
            List<IStObject> newstobjects = new List<IStObject>();
            bool usenew = true;

            // Without a core or a TextView, nothing changes and the children keep their current
            // objects.
            if (core == null) { return; }
            if (this.textview == null) { return; }

            // 更新到 oldstobjects
            for (int i = this.objectindex; i < this.objectlist.Count(); i++) {
                if (this.objectlist[i] == null) { break; }
                oldstobjects.Add(this.objectlist[i]);
            }
            for (int i = 0; i < this.objectindex; i++) {
                if (this.objectlist[i] == null) { break; }
                oldstobjects.Add(this.objectlist[i]);
            }

            // 更新到 newstobject
            try {
                // Each top-level object is appended in document order. The position of an entry in
                // newstobjects equals its visual-line index, because empty placeholders fill any
                // lines that have no object.
                foreach (IStObject obj in core.Objects) {
                    this.VisualLines2StObjects(this.textview.VisualLines, newstobjects, obj);
                }

                // 比较 oldstobjects 和 newstobjects
                if (oldstobjects.Count != 0 && newstobjects.Count != 0 && oldstobjects[0] != null && newstobjects[0] != null) {
                    // Despite the names, newi steps through oldstobjects and oldi steps through
                    // newstobjects.
                    int newi = 0, newj;
                    int oldi = 0, oldj;
                    int oldpos = oldstobjects[0].TextIndex;
                    int newpos = newstobjects[0].TextIndex;
                    // Advances whichever list is behind until both reach the same TextIndex. For
                    // example, old [0,10,20] and new [10,20]: the first loop moves to old position
                    // 1 (10), the second loop does not run, and the two positions match.
                    while (oldpos < newpos && newi + 1 < oldstobjects.Count()) { oldpos = oldstobjects[++newi].TextIndex; }
                    while (oldpos > newpos && oldi + 1 < newstobjects.Count()) { newpos = newstobjects[++oldi].TextIndex; }
                    // Slots are patched in place only when the old buffer is longer than the new
                    // list.
                    if (oldpos == newpos && this.objectlist.Count > newstobjects.Count()) {
                        //如果文字缩短 多余的行不刷新
                        usenew = false;
                        
                        // Moves objectindex one slot forward for each position oldi is ahead of
                        // newi, or one slot back for each position newi is ahead, wrapping at
                        // either end of objectlist.
                        while (newi < oldi) {
                            newi++;
                            this.objectindex++;
                            if (this.objectindex >= this.objectlist.Count()) { this.objectindex = 0; }
                        }
                        while (newi > oldi) {
                            newi--;
                            this.objectindex--;
                            if (this.objectindex < 0) { this.objectindex = this.objectlist.Count() - 1; }
                        }
                        // Walks every slot once, starting at objectindex and wrapping. Slots past
                        // the end of the new list are cleared. An entry with the same TextIndex is
                        // left untouched, so that child's Core is not reassigned and its values
                        // are not searched again.
                        newi = 0;
                        newj = this.objectindex;
                        while (newi < this.objectlist.Count()) {
                            if (newj >= this.objectlist.Count()) { newj = 0; }
                            if (newi >= newstobjects.Count()) {
                                this.objectlist[newj] = null;
                            } else if (this.objectlist[newj] == null) {
                                this.objectlist[newj] = newstobjects[newi];
                            } else if (newstobjects[newi] == null) {
                                this.objectlist[newj] = null;
                            } else if (this.objectlist[newj].TextIndex != newstobjects[newi].TextIndex) {
                                this.objectlist[newj] = newstobjects[newi];
                            } else {
                                /* Nothing */
                            }
                            newi++;
                            newj++;
                        }
                    }
                } else {
                    /* Nothing */
                }
            } catch (Exception) {
                /* Nothing */
            } finally {
                // Also runs after a swallowed exception. usenew is still true unless the patch
                // path was taken, so any partly built newstobjects is copied from slot 0.
                if (usenew) {
                    this.objectindex = 0;
                    // Grows the buffer when the text now covers more lines.
                    while (this.objectlist.Count() < newstobjects.Count()) {                // 如果文字变长 添加新的行
                        this.objectlist.Add(null);
                    }
                    for (int i = 0; i < newstobjects.Count(); i++) {                        // 刷新文字
                        this.objectlist[i] = newstobjects[i];
                    }
                    for (int i = newstobjects.Count(); i < this.objectlist.Count(); i++) {  // 如果文字变短 清空多余的行
                        this.objectlist[i] = null;
                    }
                } else {
                    /* Nothing */
                }
            }

            // Children are only ever added, so there are at least as many children as buffer
            // slots.
            while (this.Children.Count < this.objectlist.Count) {
                StMonitorLine line = new StMonitorLine(this);
                this.Children.Add(line);
            }

            // Child i always gets slot i. The rotation by objectindex is applied only at layout
            // time.
            for (int i = 0; i < this.Children.Count; i++) {
                (this.Children[i] as StMonitorLine).Core = i < this.objectlist.Count() ? this.objectlist[i] : null;
            }
        }

        public void VisualLines2StObjects(IList<VisualLine> visuallines, IList<IStObject> resultlist, IStObject hitobject) {
            VisualLine vlast = null;
            VisualLine vnow = null;
            IStObject stlast = resultlist.LastOrDefault();

            while (true) {
                // vlast is the line of the last entry, and vnow is the next line that does not yet
                // have an entry; either is null when it falls outside visuallines.
                if (resultlist.Count - 1 >= 0 && resultlist.Count - 1 < visuallines.Count) { vlast = visuallines[resultlist.Count - 1]; } else { vlast = null; }
                if (resultlist.Count >= 0 && resultlist.Count < visuallines.Count) { vnow = visuallines[resultlist.Count]; } else { vnow = null; }
                // 为空白行添加占位对象
                if (vnow == null || hitobject.TextIndex < vnow.StartOffset + vnow.TextLength) { break; }
                // The object starts at or after the end of vnow, so that line gets an empty
                // placeholder and the loop moves on.
                StMonitorObjectEmpty stonull = new StMonitorObjectEmpty(this.Core);
                stonull.TextIndex = vnow.StartOffset;
                stonull.TextLength = vnow.TextLength;
                resultlist.Add(stonull);
            }
            // The whole object lies on the line that already has an entry.
            if (vlast != null && vlast.StartOffset <= hitobject.TextIndex && hitobject.TextIndex + hitobject.TextLength <= vlast.StartOffset + vlast.TextLength) {
                // 如果当前 visualline 能包含 stobject 则添加到结果里
                if (stlast == null) {
                    resultlist.Add(hitobject);
                    return;
                } else {
                    // Combines the object with the earlier entry on that line into a group.
                    resultlist[resultlist.Count - 1] = this.MergeStObjects(stlast, hitobject);
                    return;
                }
            } else if (vnow != null && vnow.StartOffset <= hitobject.TextIndex && hitobject.TextIndex + hitobject.TextLength <= vnow.StartOffset + vnow.TextLength) {
                // 如果当前 visualline 头开始包含 stobject 直接添加到结果里
                resultlist.Add(hitobject);
                return;
            } else if (vlast == null && vnow != null && hitobject.TextIndex + hitobject.TextLength <= vnow.StartOffset) {
                // 如果已经没有可以访问的行了 通知文本还比当前访问到的位置短
                // 防止死循环
                return;
            } else if (vlast != null && vnow == null && hitobject.TextIndex >= vlast.StartOffset + vlast.TextLength) {
                // 如果已经没有可以访问的行了 通知文本还比当前访问到的位置长
                // 防止死循环
                return;
            } else {
                // 头行 当前行
                hitobject.ForEach(delegate (IStObject subobject) {
                    // The object crosses line boundaries, so its sub-objects are placed one by
                    // one. An object with no sub-objects adds nothing here.
                    this.VisualLines2StObjects(visuallines, resultlist, subobject);
                });
            }
        }

        /// <summary>
        /// A null or placeholder first object is replaced by the second. Otherwise both end up in a
        /// group; an existing group is extended in place rather than copied.
        /// </summary>
        protected IStObject MergeStObjects(IStObject obj0, IStObject obj1) {
            if (obj0 == null || obj0 is StMonitorObjectEmpty) { return obj1; }
            StMonitorObjectGroup obj0r = obj0 as StMonitorObjectGroup;
            if (obj0r == null) {
                obj0r = new StMonitorObjectGroup(this.Core);
                obj0r.Items.Add(obj0);
            }
            obj0r.Items.Add(obj1);
            return obj0r;
        }
        
        /// <summary>
        /// Child i (after rotation) is sized for visual line i. Children beyond the visible lines
        /// are measured but add nothing to the size. Any exception leaves the sizes gathered so
        /// far.
        /// </summary>
        protected override Size MeasureOverride(Size sz) {
            if (this.textview == null) { return base.MeasureOverride(sz); }
            double maxw = 16;                                                   // 最终的面版宽
            double maxy = 16;                                                   // 最终的面版高
            try {
                for (int i = 0; i < this.Children.Count; i++) {
                    // The modulo maps line i to its slot in the ring; an empty Children list skips
                    // the loop, so no division by zero occurs.
                    UIElement ue = this.Children[(i + this.objectindex) % this.Children.Count];
                    ue.Measure(sz);
                    if (i < this.textview.VisualLines.Count) {
                        VisualLine view = this.textview.VisualLines[i];
                        double ipos = view.GetTextLineVisualYPosition(view.GetTextLine(0), VisualYPosition.TextTop);
                        // Subtracting VerticalOffset turns the document position into a position
                        // within the visible area.
                        ipos -= this.textview.VerticalOffset;

                        while (i >= this.lineys.Count()) {
                            this.lineys.Add(0);
                        }
                        this.lineys[i] = ipos;

                        maxw = Math.Max(maxw, ue.DesiredSize.Width);
                        maxy = Math.Max(maxy, ue.DesiredSize.Height + ipos);
                    }
                }
            } catch (Exception) {
            }
            // The result is at least 16 by 16 unless the available size is smaller.
            return new Size(Math.Min(sz.Width, maxw), Math.Min(sz.Height, maxy));
        }

        protected override Size ArrangeOverride(Size sz) {
            try {
                for (int i = 0; i < this.Children.Count; i++) {
                    // Uses the same rotation as MeasureOverride. Children with no recorded line y
                    // are not arranged.
                    UIElement ue = this.Children[(i + this.objectindex) % this.Children.Count];
                    if (i < this.lineys.Count()) {
                        ue.Arrange(new Rect(0, this.lineys[i], ue.DesiredSize.Width, ue.DesiredSize.Height));
                    }
                }
            } catch (Exception) {
            }
            return base.ArrangeOverride(sz);
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            // The monitor must sit inside an StEditor; otherwise textview stays null and Update
            // returns early.
            this.steditor = this.FindAncestor<StEditor>();
            this.texteditor = this.steditor?.CodeTextBox;
            this.textview = this.texteditor?.TextArea?.TextView;
            this.Update();
        }

        /// <summary>
        /// Dropping the references makes later Update calls do nothing until the control is loaded
        /// again.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e) {
            this.steditor = null;
            this.texteditor = null;
            this.textview = null;
        }
    }
}
