/*
 * Hosts MScrollMaskRect visuals and, while visible, advances their SpendMS one child at a time on
 * a DispatcherTimer. cindex points at the active child, and each tick hands out IntervalMS
 * milliseconds to it. Time left over once a child reaches its MaxMS carries over to the next
 * child. Hiding the control stops and drops the timer, so progress pauses while cindex and the
 * spent times are kept, and showing it again starts a new timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.Common.UI
{
    public class MScrollMask : FrameworkElement, IEnumerable<MScrollMaskRect>
    {
        protected readonly VisualCollection children;
        /// <summary>
        /// Index of the child currently receiving time; it equals the child count once every child
        /// has finished.
        /// </summary>
        protected int cindex;

        public MScrollMask()
        {
            children = new VisualCollection(this);
        }

        int intervalms = 20;
        public int IntervalMS
        {
            get { return intervalms; }
            set
            {
                // Intervals under 5 ms are ignored; a running timer picks up a new interval at
                // once.
                if (value < 5) return;
                intervalms = value;
                if (timer != null) timer.Interval = TimeSpan.FromMilliseconds(intervalms);
            }
        }

        protected override int VisualChildrenCount { get { return children.Count; } }
        protected override Visual GetVisualChild(int index) { return children[index]; }

        public MScrollMaskRect GetActivingChild()
        {
            // Returns null once cindex has moved past the last child.
            if (cindex < 0 || cindex >= children.Count) return null;
            return children[cindex] as MScrollMaskRect;
        }

        public void Clear()
        {
            children.Clear();
            cindex = 0;
        }
        public void Add(MScrollMaskRect rect)
        {
            // Adding resets the rect's time but not cindex, so a rect added after all others
            // finished becomes the active one on the next tick.
            rect.SpendMS = 0;
            children.Add(rect);
        }

        public IEnumerator<MScrollMaskRect> GetEnumerator()
        {
            foreach (var child in children)
            {
                // Children that are not MScrollMaskRect are skipped.
                if (child is MScrollMaskRect) yield return (MScrollMaskRect)child;
            }
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        System.Windows.Threading.DispatcherTimer timer = null;
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    if (timer == null)
                    {
                        timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
                        timer.Interval = TimeSpan.FromMilliseconds(intervalms);
                        timer.Tick += Timer_Tick;
                        timer.Start();
                    }
                }
                else
                {
                    if (timer != null)
                    {
                        timer.Tick -= Timer_Tick;
                        timer.Stop();
                        timer = null;
                    }
                }
            }
        }

        protected virtual void Timer_Tick(object sender, EventArgs e)
        {
            int ms = intervalms;
            // Each tick spends a budget of one interval: with 20 ms, a child at 40 of 50 ms takes
            // 10 and the next child takes the remaining 10. When the budget runs out exactly as a
            // child finishes, cindex stays put and moves on during the next tick.
            while (ms > 0 && cindex < children.Count)
            {
                var child = children[cindex] as MScrollMaskRect;
                if (child != null)
                {
                    int nowms = child.SpendMS;
                    int maxms = child.MaxMS;
                    int addms = Math.Min(ms, maxms - nowms);
                    ms -= addms;
                    nowms += addms;
                    child.SpendMS = nowms;
                    if (ms <= 0) break;
                    cindex++;
                }
            }
        }
    }
}
