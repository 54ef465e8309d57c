namespace Draverio.Startup.Balls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// One of the waiting dots of the splash and of the progress dialog (009): over TickMax ticks
    /// it runs round a circle of Radius from Start, slowing as it climbs.
    /// </summary>
    public class WaitBall : Control
    {
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof(double), typeof(WaitBall),
                new PropertyMetadata(12d, new PropertyChangedCallback(OnPropertyChanged_Radius)));
        public double Radius
        {
            get
            {
                return (double)GetValue(RadiusProperty);
            }
            set
            {
                SetValue(RadiusProperty, value);
            }
        }
        private static void OnPropertyChanged_Radius(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnRadiusChanged(e);
            }
        }
        protected virtual void OnRadiusChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeTendency();
        }
        public static readonly DependencyProperty StartProperty =
            DependencyProperty.Register("Start", typeof(Point), typeof(WaitBall),
                new PropertyMetadata(new Point(0, 0), new PropertyChangedCallback(OnPropertyChanged_Start)));
        public Point Start
        {
            get
            {
                return (Point)GetValue(StartProperty);
            }
            set
            {
                SetValue(StartProperty, value);
            }
        }
        private static void OnPropertyChanged_Start(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        public static readonly DependencyProperty AngleVelocityProperty =
            DependencyProperty.Register("AngleVelocity", typeof(double), typeof(WaitBall),
                new PropertyMetadata(10d, new PropertyChangedCallback(OnPropertyChanged_AngleVelocity)));
        public double AngleVelocity
        {
            get
            {
                return (double)GetValue(AngleVelocityProperty);
            }
            set
            {
                SetValue(AngleVelocityProperty, value);
            }
        }
        private static void OnPropertyChanged_AngleVelocity(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnAngleVelocityChanged(e);
            }
        }
        protected virtual void OnAngleVelocityChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeTendency();
        }
        public static readonly DependencyProperty TimeSpanProperty =
            DependencyProperty.Register("TimeSpan", typeof(double), typeof(WaitBall),
                new PropertyMetadata(0.01d, new PropertyChangedCallback(OnPropertyChanged_TimeSpan)));
        public double TimeSpan
        {
            get
            {
                return (double)GetValue(TimeSpanProperty);
            }
            set
            {
                SetValue(TimeSpanProperty, value);
            }
        }
        private static void OnPropertyChanged_TimeSpan(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnTimeSpanChanged(e);
            }
        }
        protected virtual void OnTimeSpanChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeTendency();
        }
        public static readonly DependencyProperty TickProperty =
            DependencyProperty.Register("Tick", typeof(int), typeof(WaitBall),
                new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_Tick)));
        public int Tick
        {
            get
            {
                return (int)GetValue(TickProperty);
            }
            set
            {
                SetValue(TickProperty, value);
            }
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnTickChanged(e);
            }
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateTick();
        }
        public static readonly DependencyProperty TickMaxProperty =
            DependencyProperty.Register("TickMax", typeof(int), typeof(WaitBall),
                new PropertyMetadata(200, new PropertyChangedCallback(OnPropertyChanged_TickMax)));
        public int TickMax
        {
            get
            {
                return (int)GetValue(TickMaxProperty);
            }
            set
            {
                SetValue(TickMaxProperty, value);
            }
        }
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WaitBall)
            {
                ((WaitBall)d).OnTickMaxChanged(e);
            }
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InitializeTendency();
        }
        List<double> angles;
        public WaitBall()
        {
            this.angles = new List<double>();
            // A 3 by 3 control, drawn by OnRender as a white dot filling its bounds.
            this.Width = 3;
            this.Height = 3;
            this.InitializeTendency();
        }
        /// <summary>
        /// Precomputes one angle per tick, TickMax entries, so UpdateTick only looks them up. It
        /// reruns whenever a value it depends on changes.
        /// </summary>
        protected void InitializeTendency()
        {
            double angle = 0;
            this.angles = new List<double>();
            for (int i = 0; i < this.TickMax; i++)
            {
                double w = this.GetW(angle);
                this.angles.Add(angle);
                angle += w * this.TimeSpan;
            }
        }
        protected double GetW(double a)
        {
            // The angular speed falls as the ball moves from angle 0 toward pi, because sqrt((1 -
            // cos a) / 4) grows from 0 to 0.5^0.5. With AngleVelocity 10 and TimeSpan 0.01, a step
            // is 0.1 rad at a = 0 and about 0.029 rad at a = pi.
            return this.AngleVelocity * (1 - Math.Sqrt(1d / 4 * (1 - Math.Cos(a))));
        }
        protected void UpdateTick()
        {
            // The modulo keeps the index inside the TickMax-long table. A TickMax of 0 would
            // divide by zero.
            int tick = this.Tick % this.TickMax;
            double angle = this.angles[tick];
            // Angle 0 is the bottom of a circle centred on Start plus Radius, and pi is the top,
            // reached via the left side. With Start (32,32) and Radius 24 the centre is (56,56),
            // the middle of the 112 by 112 canvas.
            double x = this.Start.X + this.Radius * (1 - Math.Sin(angle));
            double y = this.Start.Y + this.Radius * (1 + Math.Cos(angle));
            // Offsets by half the size so the dot's centre, not its corner, lies on the path.
            Canvas.SetLeft(this, x - this.ActualWidth / 2);
            Canvas.SetTop(this, y - this.ActualHeight / 2);
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            double width = this.ActualWidth;
            double height = this.ActualHeight;
            ctx.DrawEllipse(Brushes.White, null, new Point(width / 2, height / 2), width / 2, height / 2);
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Redraws so the ellipse follows the new size, since OnRender is not otherwise called
            // again on resize.
            this.InvalidateVisual();
        }
    }
}
