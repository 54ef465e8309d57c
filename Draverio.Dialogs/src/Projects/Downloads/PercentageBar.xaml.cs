/*
 * Draws a percentage bar by clipping the BD_1 element. In normal mode the clip is a left-aligned
 * strip proportional to Percentage, with the value shown as text. In scrolling mode the text is
 * hidden and a 64-unit-wide window slides across the bar. Update recomputes everything and runs on
 * Percentage changes, IsScrolling changes and resizes. The scroll position therefore advances only
 * when one of these triggers it, for example when Percentage is set repeatedly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio.Dialogs.Projects.Downloads {
    public partial class PercentageBar: UserControl {
        /// <summary>
        /// Position of the sliding window as a percentage of its travel, advanced by scrollspan per
        /// Update while scrolling.
        /// </summary>
        private double scrollvalue = 0.0;
        private double scrollspan = 5.0;

        public double Percentage {
            get { return (double)GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }
        protected static readonly DependencyProperty PercentageProperty = DependencyProperty.Register("Percentage",
            typeof(double), typeof(PercentageBar), new PropertyMetadata(0.0, OnPropertyChanged_Percentage));
        private static void OnPropertyChanged_Percentage(DependencyObject d, DependencyPropertyChangedEventArgs e) { if(d is PercentageBar) (d as PercentageBar).OnPercentageChanged(e); }
        protected virtual void OnPercentageChanged(DependencyPropertyChangedEventArgs e) { Update(); }

        public bool IsScrolling {
            get { return (bool)GetValue(IsScrollingProperty); }
            set { SetValue(IsScrollingProperty, value); }
        }
        protected static readonly DependencyProperty IsScrollingProperty = DependencyProperty.Register("IsScrolling",
            typeof(bool), typeof(PercentageBar), new PropertyMetadata(false, OnPropertyChanged_IsScrolling));
        private static void OnPropertyChanged_IsScrolling(DependencyObject d, DependencyPropertyChangedEventArgs e) { if(d is PercentageBar) (d as PercentageBar).OnIsScrollingChanged(e); }
        /// <summary>
        /// Resetting to 0 before Update means scrolling starts at 5, since Update adds the span
        /// first.
        /// </summary>
        protected virtual void OnIsScrollingChanged(DependencyPropertyChangedEventArgs e) { scrollvalue = 0.0; Update(); }

        //====================================

        public PercentageBar() {
            InitializeComponent();
        }

        public void Update() {
            // The wrap uses a strict comparison, so 100 itself is kept and 105 becomes 5.
            if(IsScrolling) scrollvalue += scrollspan;
            while(scrollvalue > 100.0) scrollvalue -= 100.0;

            TB_0.Text = TB_1.Text = String.Format("{0:f0}%", Percentage);
            TB_0.Visibility = TB_1.Visibility = IsScrolling ? Visibility.Hidden : Visibility.Visible;
            // Scrolling: at width 200 the window spans 264 units of travel, so scrollvalue 0 puts
            // it at x=-64, fully off the left edge, and 50 puts it at x=68. Normal: Percentage 25
            // at width 200 gives a 50-unit strip. The clip height is fixed at 100 units.
            BD_1.Clip = new RectangleGeometry(IsScrolling ? new Rect((ActualWidth + 64) * scrollvalue / 100.0 - 64.0, 0, 64, 100) : new Rect(0, 0, ActualWidth * Percentage / 100.0, 100));
        }

        /// <summary>
        /// Clip rectangles use ActualWidth, so they must be rebuilt after layout changes the size.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
            base.OnRenderSizeChanged(sizeInfo);
            Update();
        }
    }
}
