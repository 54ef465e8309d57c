/*
 * Shows a percentage as text plus a clipped fill, or, while IsScrolling is true, a fixed-width
 * band that slides across in place of the fill. Update recomputes both from Percentage,
 * IsScrolling and ActualWidth, and runs on either property change and on every resize.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
    /// <summary>
    /// PercentageBar.xaml 的交互逻辑
    /// </summary>
    public partial class PercentageBar : UserControl
    {
        #region private

        /// <summary>
        /// Holds the band position on a 0 to 100 scale; it advances only when Update runs while
        /// scrolling.
        /// </summary>
        private double scrollvalue;

        /// <summary>
        /// This amount is added to scrollvalue on each Update call while scrolling, so 200 calls
        /// move the band across the bar once.
        /// </summary>
        private double scrollspan = 0.5;

        #endregion

        #region constructor

        public PercentageBar()
        {
            InitializeComponent();
        }

        #endregion

        #region property

        protected static readonly DependencyProperty PercentageProperty = DependencyProperty.Register("Percentage", typeof(double), typeof(PercentageBar), new PropertyMetadata(0.0, OnPropertyChanged_Percentage));
        public double Percentage
        {
            get { return (double)GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }
        private static void OnPropertyChanged_Percentage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PercentageBar obj) obj.OnPercentageChanged(e);
        }
        protected virtual void OnPercentageChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        protected static readonly DependencyProperty IsScrollingProperty = DependencyProperty.Register("IsScrolling", typeof(bool), typeof(PercentageBar), new PropertyMetadata(false, OnPropertyChanged_IsScrolling));
        public bool IsScrolling
        {
            get { return (bool)GetValue(IsScrollingProperty); }
            set { SetValue(IsScrollingProperty, value); }
        }
        private static void OnPropertyChanged_IsScrolling(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PercentageBar obj) obj.OnIsScrollingChanged(e);
        }
        protected virtual void OnIsScrollingChanged(DependencyPropertyChangedEventArgs e)
        {
            // Reset so each scroll run starts with the band just off the left edge.
            this.scrollvalue = 0;
            this.Update();
        }

        #endregion

        #region public method

        public void Update()
        {
            if (this.IsScrolling)
            {
                scrollvalue += scrollspan;
            }

            // Wraps the position, so for example 100.5 becomes 0.5.
            while (scrollvalue > 100)
            {
                scrollvalue -= 100;
            }

            // Percentage is read on a 0 to 100 scale and rounded to a whole number, so 42.6 shows
            // as 43%.
            this.TB_0.Text = this.TB_1.Text = string.Format("{0:f0}%", this.Percentage);
            this.TB_0.Visibility = this.TB_1.Visibility = this.IsScrolling ? Visibility.Hidden : Visibility.Visible;
            // While scrolling, a 64-wide window moves from x = -64 to ActualWidth; at width 200
            // and scrollvalue 50 it starts at 68. Otherwise the clip is ActualWidth * Percentage /
            // 100 wide, which is 50 for 25% of 200, and negative values are floored at 0.
            this.BD_1.Clip = new RectangleGeometry(this.IsScrolling ? new Rect((ActualWidth + 64) * scrollvalue / 100 - 64, 0, 64, 100) : new Rect(0, 0, Math.Max(0, ActualWidth * Percentage) / 100, 100));
        }

        #endregion

        #region protected method

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.Update();
        }

        #endregion
    }
}
