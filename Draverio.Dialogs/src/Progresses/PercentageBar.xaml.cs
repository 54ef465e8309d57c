/*
 * Shows a percentage as text over BD_1, whose clip follows Percentage in one of two ways: as a
 * filled width from the left, or, when IsScrolling is set, as a 64-unit window that sweeps across
 * the control. A change to Percentage, a change to IsScrolling and every size change all call
 * Update. Update recomputes the text, the text visibility and the clip from the current values, so
 * no state is carried between calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Progresses
{
    public partial class PercentageBar : UserControl
    {
        #region Percentage

        protected static readonly DependencyProperty PercentageProperty = DependencyProperty.Register("Percentage", typeof(double), typeof(PercentageBar), new PropertyMetadata(0.0, OnPropertyChanged_Percentage));

        public double Percentage
        {
            get { return (double)GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }

        private static void OnPropertyChanged_Percentage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PercentageBar)
            {
                ((PercentageBar)d).OnPercentageChanged(e);
            }
        }

        protected virtual void OnPercentageChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        #endregion Percentage

        #region IsScrolling

        protected static readonly DependencyProperty IsScrollingProperty = DependencyProperty.Register("IsScrolling", typeof(bool), typeof(PercentageBar), new PropertyMetadata(false, OnPropertyChanged_IsScrolling));

        public bool IsScrolling
        {
            get { return (bool)GetValue(IsScrollingProperty); }
            set { SetValue(IsScrollingProperty, value); }
        }

        private static void OnPropertyChanged_IsScrolling(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PercentageBar)
            {
                ((PercentageBar)d).OnIsScrollingChanged(e);
            }
        }

        protected virtual void OnIsScrollingChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        #endregion IsScrolling

        public PercentageBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Update can be called at any time; it reads only Percentage, IsScrolling and ActualWidth
        /// and overwrites both text blocks and the clip.
        /// </summary>
        public void Update()
        {
            // The f0 format rounds to whole numbers, so 42.6 is shown as 43%; both text blocks
            // always carry the same string.
            TB_0.Text = TB_1.Text = string.Format("{0:f0}%", Percentage);
            TB_0.Visibility = TB_1.Visibility = (IsScrolling ? Visibility.Hidden : Visibility.Visible);
            // While scrolling, the window's left edge is (ActualWidth + 64) * Percentage / 100 -
            // 64. On a 200-wide bar, 0 puts it at -64 (fully off the left), 50 at 68, and 100 at
            // 200 (just past the right edge). Otherwise the clip starts at 0 with width 200 * 25 /
            // 100 = 50 for 25%. The clip height is fixed at 100, and Percentage is not clamped.
            BD_1.Clip = new RectangleGeometry(IsScrolling ? new Rect((ActualWidth + 64) * Percentage / 100.0 - 64.0, 0.0, 64.0, 100.0) : new Rect(0.0, 0.0, ActualWidth * Percentage / 100.0, 100.0));
        }

        /// <summary>
        /// The clip is computed from ActualWidth, so it has to be rebuilt whenever the rendered
        /// size changes.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Update();
        }
    }
}
