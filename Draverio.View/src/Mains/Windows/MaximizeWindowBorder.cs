/*
 * Animates a screen-sized translucent overlay whose inner framed rectangle grows toward the edges
 * while fading in, and fades the overlay out again on Hide. Play and Hide share one timer and one
 * tick counter. When a run is already going they only flip the hiding flag, so a Hide during Play
 * reverses the fade from the current tick, and the same holds the other way round.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
    #region class

    public class MaximizeWindowBorder : UserControl
    {
        #region private

        private Border border;

        /// <summary>
        /// Gives the direction of the running animation: true counts tick down to 0, and false
        /// counts it up to tickmax.
        /// </summary>
        private bool hiding;

        private System.Windows.Threading.DispatcherTimer timer;

        private int tick;

        private int tickmax;

        #endregion

        #region constructor

        public MaximizeWindowBorder()
        {
            border = new Border();
            border.VerticalAlignment = VerticalAlignment.Stretch;
            border.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            // Replaced by the showing animation on its first tick.
            border.Margin = new Thickness(64);
            border.Background = new SolidColorBrush(Color.FromArgb(32, 255, 255, 255));
            border.Background.Freeze();
            border.BorderBrush = new SolidColorBrush(Color.FromArgb(128, 255, 255, 255));
            border.BorderBrush.Freeze();
            border.BorderThickness = new Thickness(1.0);
            border.SnapsToDevicePixels = true;

            Background = new SolidColorBrush(Color.FromArgb(32, 0, 0, 0));
            Background.Freeze();
            Visibility = Visibility.Collapsed;
            Content = border;
            IsHitTestVisible = false;
        }

        #endregion

        #region public method

        public void Play(double screenwidth, double screenheight)
        {
            this.Width = screenwidth;
            this.Height = screenheight;
            this.tickmax = 10;
            this.hiding = false;

            // Tick is reset only when no run is active; otherwise the current run continues upward
            // from wherever it is.
            if (this.timer == null)
            {
                this.tick = 0;
                this.timer = Common.App.MW.CreateDispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
                this.timer.Interval = TimeSpan.FromMilliseconds(5);
                this.timer.Tick += Timer_Tick;
                this.timer.Start();
            }
        }

        public void Hide()
        {
            this.tickmax = 10;
            this.hiding = true;

            if (this.timer == null)
            {
                // Starting from tickmax makes the fade-out begin at full opacity: on the first
                // step tick 10 becomes 9 and opacity becomes 0.9.
                this.tick = tickmax;
                this.timer = Common.App.MW.CreateDispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
                this.timer.Interval = TimeSpan.FromMilliseconds(5);
                this.timer.Tick += Timer_Tick;
                this.timer.Start();
            }
        }

        #endregion

        #region private method

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (this.hiding)
            {
                // This is checked before decrementing, so the tick that reaches 0 still shows
                // opacity 0, and the overlay is collapsed one tick later.
                if (this.tick <= 0)
                {
                    this.timer.Tick -= Timer_Tick;
                    Common.App.MW.DisposeDispatcherTimer(this.timer);
                    this.timer = null;
                    this.Visibility = Visibility.Collapsed;
                    return;
                }

                this.tick--;
                this.Opacity = 1.0 * this.tick / this.tickmax;
            }
            else
            {
                // A finished show run stops the timer but leaves the overlay visible, with tick at
                // tickmax.
                if (this.tick >= this.tickmax)
                {
                    this.timer.Tick -= Timer_Tick;
                    Common.App.MW.DisposeDispatcherTimer(this.timer);
                    this.timer = null;
                    return;
                }

                this.tick++;

                // The inner margin shrinks from 123.2 at tick 1 to 8 at tick 10, so the framed
                // rectangle grows toward the screen edges.
                border.Margin = new Thickness(8.0 + 128.0 * (tickmax - tick) / tickmax);
                this.Opacity = 1.0 * this.tick / this.tickmax;

                if (this.tick >= 1)
                {
                    this.Visibility = Visibility.Visible;
                }
            }
        }

        #endregion
    }

    #endregion
}
