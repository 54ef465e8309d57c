namespace Draverio.Startup.Balls
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// A small white dot of the splash's wait animation. Tick moves it round a circle whose
	/// bounding box starts at Start, fast at the bottom and slow at the top; it places itself with
	/// Canvas.SetLeft/SetTop, so it moves only inside a Canvas.
	/// </summary>
	public class WaitBall : Control
	{
		private const double Radius = 12;

		private const double AngleVelocity = 10;

		private const double TimeSpan = 0.01;

		public static readonly DependencyProperty StartProperty =
			DependencyProperty.Register("Start", typeof(Point), typeof(WaitBall), new PropertyMetadata(new Point(0, 0)));

		public Point Start
		{
			get => (Point)GetValue(StartProperty);
			set => SetValue(StartProperty, value);
		}

		public static readonly DependencyProperty TickProperty =
			DependencyProperty.Register("Tick", typeof(int), typeof(WaitBall), new PropertyMetadata(0, OnPropertyChanged_Tick));

		public int Tick
		{
			get => (int)GetValue(TickProperty);
			set => SetValue(TickProperty, value);
		}

		private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is WaitBall ball) ball.UpdateTick();
		}

		public static readonly DependencyProperty TickMaxProperty =
			DependencyProperty.Register("TickMax", typeof(int), typeof(WaitBall), new PropertyMetadata(200, OnPropertyChanged_TickMax));

		public int TickMax
		{
			get => (int)GetValue(TickMaxProperty);
			set => SetValue(TickMaxProperty, value);
		}

		private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is WaitBall ball) ball.InitializeTendency();
		}

		private List<double> angles;

		public WaitBall()
		{
			this.Width = 3;
			this.Height = 3;
			this.InitializeTendency();
		}

		/// <summary>
		/// One angle per tick, TickMax of them, so a tick is only a look-up. The angular speed is
		/// AngleVelocity at angle 0 and falls to about 0.29 of it at angle pi.
		/// </summary>
		protected void InitializeTendency()
		{
			double angle = 0;
			this.angles = new List<double>();
			for (int i = 0; i < this.TickMax; i++)
			{
				this.angles.Add(angle);
				angle += AngleVelocity * (1 - Math.Sqrt(0.25 * (1 - Math.Cos(angle)))) * TimeSpan;
			}
		}

		protected void UpdateTick()
		{
			double angle = this.angles[this.Tick % this.TickMax];
			// Angle 0 is the bottom of the circle; it goes round by the left side.
			double x = this.Start.X + Radius * (1 - Math.Sin(angle));
			double y = this.Start.Y + Radius * (1 + Math.Cos(angle));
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
			this.InvalidateVisual();
		}
	}
}
