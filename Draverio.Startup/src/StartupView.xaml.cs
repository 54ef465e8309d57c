/*
 * Animates the startup splash screen. Whenever the view becomes visible, a 10 ms DispatcherTimer
 * starts, and each tick advances the StartupCore. The tick then scrolls the core's geometry so the
 * caret stays centred and slides a white highlight gradient along with it. It also pulses the
 * title's opacity and staggers five WaitBall animations. Message and SubMessage are plain fields
 * that OnTimer copies into the text blocks, so a new value appears on the next tick rather than
 * immediately.
 */
namespace Draverio.Startup
{
	using Draverio.Common;
	using Draverio.Startup.Balls;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Threading;

	public partial class StartupView
	{
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register("Core", typeof(StartupCore), typeof(StartupView),
				new PropertyMetadata(null, OnPropertyChanged_Core));

		public StartupCore Core
		{
			get => (StartupCore)GetValue(CoreProperty);
			set => SetValue(CoreProperty, value);
		}

		/// <summary>
		/// A null or non-StartupCore value clears the path data instead of throwing.
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is StartupView view) view.UI_Fw.Data = (e.NewValue as StartupCore)?.Geometry;
		}

		private DispatcherTimer timer;

		private LinearGradientBrush brush;

		private List<WaitBall> balls;

		public StartupView()
		{
			InitializeComponent();
			InitializeBrush();
			InitializeBalls();
			// Assigning Core here fires OnPropertyChanged_Core, which loads the path geometry.
			// InitializeBrush must run first so the path already has its gradient fill.
			this.Core = new StartupCore();
			this.message = Common.Properties.Resources.Startup_Prepare;
			this.TL_Title.Text = App.Name;
		}

		private int titletick;

		private int titletickmax;

		private int balltick;

		private int balltickmax;

		private int ballspan;

		private string message;

		private string submessage;

		/// <summary>
		/// No change notification is raised; the timer picks up the new text on its next tick.
		/// </summary>
		public string Message
		{
			get => this.message;
			set => this.message = value;
		}

		public string SubMessage
		{
			get => this.submessage;
			set => this.submessage = value;
		}

		protected void InitializeBrush()
		{
			this.titletick = 0;
			this.titletickmax = 200;
			this.brush = new LinearGradientBrush();
			// The gradient is transparent at both ends and 192 alpha in the middle, so only the
			// centre of the window is highlighted.
			this.brush.GradientStops.Add(new GradientStop(Color.FromArgb(0, 255, 255, 255), 0));
			this.brush.GradientStops.Add(new GradientStop(Color.FromArgb(192, 255, 255, 255), 0.5));
			this.brush.GradientStops.Add(new GradientStop(Color.FromArgb(0, 255, 255, 255), 1));
			this.brush.StartPoint = new Point(0.0, 0.5);
			this.brush.EndPoint = new Point(1.0, 0.5);
			this.UI_Fw.Fill = this.brush;
			this.UI_Fw.Stroke = null;
			this.UI_Fw.StrokeThickness = 0;
		}

		protected void InitializeBalls()
		{
			this.balls = new List<WaitBall>();
			this.balltick = 0;
			this.balltickmax = 270;
			// With a span of 10 ticks, each ball starts 10 ticks after the previous one, and every
			// ball loops over 270 ticks.
			this.ballspan = 10;
			for (int i = 0; i < 5; i++)
			{
				WaitBall ball = new WaitBall();
				ball.Start = new Point(12, 288);
				ball.TickMax = this.balltickmax;
				this.balls.Add(ball);
				this.CV_Main.Children.Add(ball);
			}
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == IsVisibleProperty)
			{
				// A new timer is created on each hidden-to-visible transition. The matching branch
				// below unsubscribes and stops that timer when the view is hidden.
				if (!(bool)e.OldValue && (bool)e.NewValue)
				{
					this.timer = new DispatcherTimer(DispatcherPriority.Normal);
					this.timer.Interval = TimeSpan.FromMilliseconds(10);
					this.timer.Tick += new EventHandler(this.OnTimer);
					this.timer.Start();
				}
				if ((bool)e.OldValue && !(bool)e.NewValue)
				{
					this.timer.Tick -= new EventHandler(this.OnTimer);
					this.timer.Stop();
				}
			}
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			// Clipping to the render size keeps the scrolled path and the balls from drawing
			// outside the view.
			this.Clip = new RectangleGeometry(new Rect(sizeInfo.NewSize));
		}

		private void OnTimer(object sender, EventArgs e)
		{
			StartupCore core = this.Core;
			if (core == null)
			{
				return;
			}
			core.UpdateTick();
			// The path is shifted so the caret sits at the view centre, and the gradient ends are
			// expressed as fractions of the whole path width. Example: caret position 500,
			// ActualWidth 400 and total width 1000 give a left offset of -300 and a gradient
			// running from 0.3 to 0.7.
			double caretLocal = core.Caret * StartupCore.UnitWidth;
			double left = caretLocal - this.ActualWidth / 2;
			double right = caretLocal + this.ActualWidth / 2;
			Canvas.SetLeft(this.UI_Fw, -left);
			left /= core.Width * StartupCore.UnitWidth;
			right /= core.Width * StartupCore.UnitWidth;
			this.brush.StartPoint = new Point(left, 0.5);
			this.brush.EndPoint = new Point(right, 0.5);
			// The alpha follows a triangle wave with a period of titletickmax ticks. Tick 0 gives
			// 240 - 240*0.5 = 120, tick 100 gives 240, and tick 199 falls back toward 120.
			this.TL_Title.Foreground = new SolidColorBrush(Color.FromArgb(
				(byte)(240 - 240 * Math.Abs(0.5 - (double)((++this.titletick) % this.titletickmax) / this.titletickmax)),
				255, 255, 255));
			this.TL_Title.Foreground.Freeze();
			this.TL_Msg.Text = this.message;
			this.TL_SubMsg.Text = this.submessage;
			this.balltick++;
			for (int i = 0; i < balls.Count(); i++)
			{
				WaitBall ball = this.balls[i];
				// Ball i stays hidden until balltick reaches 10*i. Example: at balltick 25, ball 0
				// is at tick 25, ball 1 at 15, ball 2 at 5, and balls 3 and 4 are collapsed.
				if (this.balltick - this.ballspan * i < 0)
				{
					ball.Tick = 0;
					ball.Visibility = Visibility.Collapsed;
				}
				else
				{
					ball.Tick = (this.balltick - this.ballspan * i) % this.balltickmax;
					ball.Visibility = Visibility.Visible;
				}
			}
		}
	}
}
