namespace Draverio.Startup.Balls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// One of the splash's waiting dots. Over TickMax ticks it crosses its canvas from Start,
	/// fast at the edges and slow in the middle.
	/// </summary>
	public class WaitBall : FrameworkElement
	{
		public const double Size = 6;

		private int tick;

		public WaitBall()
		{
			this.Width = this.Height = Size;
		}

		public Point Start { get; set; }
		public int TickMax { get; set; } = 1;

		public int Tick
		{
			get => this.tick;
			set { this.tick = value; this.UpdateLocation(); }
		}

		private void UpdateLocation()
		{
			double span = ((this.Parent as FrameworkElement)?.ActualWidth ?? 0) - this.Start.X * 2;
			double p = (double)this.tick / Math.Max(1, this.TickMax);
			double f = p + 0.9 * Math.Sin(2 * Math.PI * p) / (2 * Math.PI);
			Canvas.SetLeft(this, this.Start.X + Math.Max(0, span) * f);
			Canvas.SetTop(this, this.Start.Y);
		}

		protected override void OnRender(DrawingContext dc)
		{
			dc.DrawEllipse(Brushes.White, null, new Point(Size / 2, Size / 2), Size / 2, Size / 2);
		}
	}
}
