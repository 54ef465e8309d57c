/*
 * Draws a small grey dot that travels a circle, placed by an integer Tick. InitializeTendency
 * precomputes one angle per tick by stepping a variable angular speed, and changes to Radius,
 * AngleVelocity, TimeSpan or TickMax rebuild that table. A Tick change looks up its angle and
 * moves the dot on its parent Canvas. Changing Start does not move the dot until the next Tick.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace Draverio.View.Mains.LLM
{
    public class WaitBall : Control
    {
        public WaitBall()
        {
            angles = new List<double>();
            // Default size only; the dot is drawn to fill whatever size the control ends up with.
            Width = 3;
            Height = 3;
            InitializeTendency();
        }

        public double Radius
        {
            get => (double)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof(double), typeof(WaitBall), new PropertyMetadata(12.0, OnPropertyChanged_Radius));
        static void OnPropertyChanged_Radius(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall control)
                control.OnRadiusChanged(e);
        }
        protected virtual void OnRadiusChanged(DependencyPropertyChangedEventArgs e)
        {
            InitializeTendency();
        }

        public Point Start
        {
            get => (Point)GetValue(StartProperty);
            set => SetValue(StartProperty, value);
        }
        public static readonly DependencyProperty StartProperty =
            DependencyProperty.Register("Start", typeof(Point), typeof(WaitBall), new PropertyMetadata(new Point(0, 0), OnPropertyChanged_Start));
        /// <summary>
        /// Empty on purpose: UpdateTick reads Start on each tick, so a new Start shows from the
        /// next tick.
        /// </summary>
        static void OnPropertyChanged_Start(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public double AngleVelocity
        {
            get => (double)GetValue(AngleVelocityProperty);
            set => SetValue(AngleVelocityProperty, value);
        }
        public static readonly DependencyProperty AngleVelocityProperty =
            DependencyProperty.Register("AngleVelocity", typeof(double), typeof(WaitBall), new PropertyMetadata(10.0, OnPropertyChanged_AngleVelocity));
        static void OnPropertyChanged_AngleVelocity(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall control)
                control.OnAngleVelocityChanged(e);
        }
        protected virtual void OnAngleVelocityChanged(DependencyPropertyChangedEventArgs e)
        {
            InitializeTendency();
        }

        public double TimeSpan
        {
            get => (double)GetValue(TimeSpanProperty);
            set => SetValue(TimeSpanProperty, value);
        }
        public static readonly DependencyProperty TimeSpanProperty =
            DependencyProperty.Register("TimeSpan", typeof(double), typeof(WaitBall), new PropertyMetadata(0.01, OnPropertyChanged_TimeSpan));
        static void OnPropertyChanged_TimeSpan(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall control)
                control.OnTimeSpanChanged(e);
        }
        protected virtual void OnTimeSpanChanged(DependencyPropertyChangedEventArgs e)
        {
            InitializeTendency();
        }

        public int Tick
        {
            get => (int)GetValue(TickProperty);
            set => SetValue(TickProperty, value);
        }
        public static readonly DependencyProperty TickProperty =
            DependencyProperty.Register("Tick", typeof(int), typeof(WaitBall), new PropertyMetadata(0, OnPropertyChanged_Tick));
        static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall control)
                control.OnTickChanged(e);
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }

        public int TickMax
        {
            get => (int)GetValue(TickMaxProperty);
            set => SetValue(TickMaxProperty, value);
        }
        public static readonly DependencyProperty TickMaxProperty =
            DependencyProperty.Register("TickMax", typeof(int), typeof(WaitBall), new PropertyMetadata(200, OnPropertyChanged_TickMax));
        static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall control)
                control.OnTickMaxChanged(e);
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            InitializeTendency();
        }

        /// <summary>
        /// Cumulative angle in radians for each tick index 0..TickMax-1. It is not wrapped to 2π,
        /// since sin and cos take any angle.
        /// </summary>
        List<double> angles;
        /// <summary>
        /// Euler stepping: each entry is the previous angle plus GetW of that angle times TimeSpan.
        /// With defaults 10 and 0.01, entry 0 is 0 and entry 1 is 0.1.
        /// </summary>
        protected void InitializeTendency()
        {
            double a = 0;
            angles = new List<double>();
            for (int i = 0; i < TickMax; i++)
            {
                var w = GetW(a);// 角速度
                angles.Add(a);
                a += w * TimeSpan;
            }
        }
        /// <summary>
        /// 1 - cos a equals 2sin²(a/2), so the root is |sin(a/2)|/√2. The speed therefore runs from
        /// AngleVelocity at a = 0 down to about 0.293 × AngleVelocity at a = π, which is 2.93 with
        /// the default of 10.
        /// </summary>
        protected double GetW(double a)
        {
            return AngleVelocity * (1 - Math.Sqrt(0.25 * (1 - Math.Cos(a))));
        }

        protected void UpdateTick()
        {
            // Tick must be non-negative and TickMax positive, because a negative remainder or a
            // zero divisor cannot index the table.
            var tick_int = Tick % TickMax;
            var radian = angles[tick_int];
            // This circle has centre Start + (Radius, Radius), so Start is the top-left of its
            // bounding square. With Start (0,0) and Radius 12, angle 0 gives (12, 24), the bottom,
            // and π/2 gives (0, 12). The dot moves bottom, left, top, right and is slowest at the
            // top.
            var x = Start.X + Radius * (1 - Math.Sin(radian));
            var y = Start.Y + Radius * (1 + Math.Cos(radian));
            // Subtracting half the size centres the dot on the point. The attached properties only
            // take effect inside a Canvas.
            Canvas.SetLeft(this, x - this.ActualWidth / 2.0);
            Canvas.SetTop(this, y - this.ActualHeight / 2.0);
        }
        protected override void OnRender(System.Windows.Media.DrawingContext ctx)
        {
            base.OnRender(ctx);
            var w = this.ActualWidth;
            var h = this.ActualHeight;
            ctx.DrawEllipse(System.Windows.Media.Brushes.Gray, null, new Point(w / 2.0, h / 2.0), w / 2.0, h / 2.0);
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // OnRender sizes the ellipse from ActualWidth and ActualHeight, so a resize needs a
            // redraw.
            InvalidateVisual();
        }
    }
}
