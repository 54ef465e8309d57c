/*
 * Shows a short expanding-ring flash centred on a point: Play places the 64 by 64 control and
 * starts a dispatcher timer, and each Timer_Tick scales the radial brush's gradient stops outward
 * until the run ends. The control never takes hit tests and is visible only during a run. The
 * timer field doubles as the marker that a run is active.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.View.Mains.Windows
{
    #region class MaximizeMouseBall

    public class MaximizeMouseBall : UserControl
    {
        #region private

        /// <summary>
        /// This brush must stay unfrozen, because Timer_Tick rewrites its stop offsets in place.
        /// </summary>
        private System.Windows.Media.RadialGradientBrush ballbrush;

        /// <summary>
        /// Holds the target offset for each gradient stop, matched by index, so it must have as
        /// many entries as ballbrush has stops.
        /// </summary>
        private List<double> offsetrates;

        private System.Windows.Threading.DispatcherTimer timer;

        private int tick;

        private int tickmax;

        private int tickhide;

        #endregion

        #region constructor

        public MaximizeMouseBall()
        {
            ballbrush = new RadialGradientBrush();
            offsetrates = new List<double>();

            ballbrush.Center = new Point(0.5, 0.5);
            ballbrush.GradientOrigin = new Point(0.5, 0.5);
            ballbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(128, 255, 255, 255), 0.00));
            ballbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(64, 255, 255, 255), 0.01));
            ballbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(16, 255, 255, 255), 0.015));
            ballbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(16, 255, 255, 255), 0.04));
            ballbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(64, 192, 192, 255), 0.044));
            ballbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(128, 192, 192, 255), 0.046));
            ballbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0, 192, 192, 255), 0.05));

            // These rates replace the offsets set above on the first tick, before the control
            // becomes visible, so only these rates shape the ring that is seen.
            offsetrates.Add(0);
            offsetrates.Add(0.3);
            offsetrates.Add(0.45);
            offsetrates.Add(0.5);
            offsetrates.Add(0.6);
            offsetrates.Add(0.8);
            offsetrates.Add(1);

            Width = 64.0;
            Height = 64.0;
            Background = ballbrush;
            Visibility = Visibility.Collapsed;
            IsHitTestVisible = false;
        }

        #endregion

        #region public method

        public void Play(double mousex, double mousey)
        {
            // A call made while a run is in progress is ignored, so the ball is not moved to the
            // new point until the current flash ends.
            if (this.timer != null) { return; }

            this.tick = 0;
            this.tickhide = 20;
            this.tickmax = 15;
            this.timer = Common.App.MW.CreateDispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            // Centres the control on the given point, taking effect when the parent is a Canvas;
            // for example, a mouse at (100, 50) puts the top-left at (68, 18).
            Canvas.SetLeft(this, mousex - Width / 2);
            Canvas.SetTop(this, mousey - Height / 2);
            this.timer.Interval = System.TimeSpan.FromMilliseconds(5);
            this.timer.Tick += Timer_Tick;
            this.timer.Start();
        }

        #endregion

        #region private method

        private void Timer_Tick(object sender, System.EventArgs e)
        {
            this.tick++;

            for (int i = 0; i < ballbrush.GradientStops.Count(); i++)
            {
                GradientStop item = ballbrush.GradientStops[i];
                // Each stop grows linearly toward its rate: at tick 3 of 15 the 0.5 stop sits at
                // 0.1, and at tick 15 every stop reaches its rate.
                double offset = offsetrates[i] * this.tick / this.tickmax;
                item.Offset = offset;
            }

            if (this.tick < this.tickhide)
            {
                this.Opacity = 1;
            }
            else
            {
                this.Opacity = (double)(this.tickmax - this.tick) / (this.tickmax - this.tickhide);
            }

            // On the final tick the handler detaches and hands the timer back, then clears the
            // field so a later Play can start a new run.
            if (this.tick >= this.tickmax)
            {
                this.timer.Tick -= Timer_Tick;
                Common.App.MW.DisposeDispatcherTimer(this.timer);
                this.timer = null;
                this.Visibility = Visibility.Collapsed;
                return;
            }

            if (this.tick >= 1)
            {
                this.Visibility = Visibility.Visible;
            }
        }

        #endregion
    }

    #endregion
}
