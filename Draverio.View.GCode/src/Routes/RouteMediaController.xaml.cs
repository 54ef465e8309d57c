/*
 * Drives a playback bar for a route: a play/pause toggle, slower and quicker buttons, a play-rate
 * label, and a timeline that can be clicked or dragged, with a time readout. Five dependency
 * properties hold all the state. Each change callback goes through a static handler to an
 * overridable instance method that redraws only the part it affects, so values set from code or
 * bindings update the display. Clicks and timeline drags write IsPlaying, PlayRate and TimeNow,
 * and those writes run the same redraw path. The ButtonIcon control below draws the button glyphs
 * as filled 12 by 12 shapes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.View.GCode.Routes
{
    public partial class RouteMediaController : UserControl
    {
        /// <summary>
        /// The defaults are not playing, all times 0 and rate 1.0. With these, the timeline does
        /// nothing until TimeStart and TimeEnd differ, because UpdateTimeLine and MouseMoveTimeLine
        /// both return early on an empty range.
        /// </summary>
        public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(RouteMediaController), new PropertyMetadata(false, OnPropertyChanged_IsPlaying));
        public static readonly DependencyProperty TimeStartProperty = DependencyProperty.Register("TimeStart", typeof(double), typeof(RouteMediaController), new PropertyMetadata(0.0, OnPropertyChanged_TimeStart));
        public static readonly DependencyProperty TimeEndProperty = DependencyProperty.Register("TimeEnd", typeof(double), typeof(RouteMediaController), new PropertyMetadata(0.0, OnPropertyChanged_TimeEnd));
        public static readonly DependencyProperty TimeNowProperty = DependencyProperty.Register("TimeNow", typeof(double), typeof(RouteMediaController), new PropertyMetadata(0.0, OnPropertyChanged_TimeNow));
        public static readonly DependencyProperty PlayRateProperty = DependencyProperty.Register("PlayRate", typeof(double), typeof(RouteMediaController), new PropertyMetadata(1.0, OnPropertyChanged_PlayRate));

        public RouteMediaController()
        {
            this.InitializeComponent();
            // This must run after InitializeComponent, because it assigns content to the BN_
            // buttons that the XAML creates.
            this.InitializeButtonIcons();
            this.UpdateTimeLine();
        }

        public bool IsPlaying
        {
            get { return (bool)this.GetValue(IsPlayingProperty); }
            set { this.SetValue(IsPlayingProperty, value); }
        }
        /// <summary>
        /// The callback is static, so the type test recovers the instance before handing the change
        /// to the overridable method.
        /// </summary>
        static private void OnPropertyChanged_IsPlaying(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaController)
                ((RouteMediaController)d).OnIsPlayingChanged(e);
        }
        protected virtual void OnIsPlayingChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdatePlayButton();
        }

        public double TimeStart
        {
            get { return (double)this.GetValue(TimeStartProperty); }
            // The setter is protected, so outside code can read the range but only this class or a
            // subclass can set TimeStart and TimeEnd.
            protected set { this.SetValue(TimeStartProperty, value); }
        }
        static private void OnPropertyChanged_TimeStart(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaController)
                ((RouteMediaController)d).OnTimeStartChanged(e);
        }
        protected virtual void OnTimeStartChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateTimeLine();
        }

        public double TimeEnd
        {
            get { return (double)this.GetValue(TimeEndProperty); }
            protected set { this.SetValue(TimeEndProperty, value); }
        }
        static private void OnPropertyChanged_TimeEnd(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaController)
                ((RouteMediaController)d).OnTimeEndChanged(e);
        }
        protected virtual void OnTimeEndChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateTimeLine();
        }

        public double TimeNow
        {
            get { return (double)this.GetValue(TimeNowProperty); }
            set { this.SetValue(TimeNowProperty, value); }
        }
        static private void OnPropertyChanged_TimeNow(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaController)
                ((RouteMediaController)d).OnTimeNowChanged(e);
        }
        protected virtual void OnTimeNowChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateTimeLine();
        }

        public double PlayRate
        {
            get { return (double)this.GetValue(PlayRateProperty); }
            set { this.SetValue(PlayRateProperty, value); }
        }
        static private void OnPropertyChanged_PlayRate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaController)
                ((RouteMediaController)d).OnPlayRateChanged(e);
        }
        protected virtual void OnPlayRateChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdatePlayRateButton();
        }

        protected void InitializeButtonIcons()
        {
            this.BN_Slower.Content = new ButtonIcon(Enum_ButtonIcon.Slower);
            this.BN_Quicker.Content = new ButtonIcon(Enum_ButtonIcon.Quicker);
            this.UpdatePlayButton();
            this.UpdatePlayRateButton();
        }

        protected void UpdatePlayButton()
        {
            // Each change puts a new ButtonIcon on the button rather than altering the old one,
            // because ButtonIcon exposes no way to change its kind.
            if (this.IsPlaying)
                this.BN_Play.Content = new ButtonIcon(Enum_ButtonIcon.Pause);
            else
                this.BN_Play.Content = new ButtonIcon(Enum_ButtonIcon.Play);
        }
        protected void UpdatePlayRateButton()
        {
            // Rates reached by halving from 1.0 are exact binary fractions, so these equality
            // tests match them. Any other value, such as 4 or 0.3, falls through to the x form,
            // giving x4 or x0.3.
            if (this.PlayRate == 1.0 / 2)
                this.BN_PlayRate.Content = string.Format("1/2");
            else if (this.PlayRate == 1.0 / 4)
                this.BN_PlayRate.Content = string.Format("1/4");
            else if (this.PlayRate == 1.0 / 8)
                this.BN_PlayRate.Content = string.Format("1/8");
            else
                this.BN_PlayRate.Content = string.Format("x{0}", this.PlayRate);
        }
        protected void UpdateTimeLine()
        {
            // An empty range returns before the division below and leaves the readout text
            // unchanged.
            if (this.TimeEnd == this.TimeStart)
                return;
            {
                // TimeNow is read as milliseconds and truncated. Example: 3725000 gives 3725 s, so
                // sec 5, min 62, hour_m 2 and hour 1, displayed as 01:02:05.
                int time_total = (int)this.TimeNow;
                int sec = (time_total / 1000) % 60;
                int min = (time_total / 1000 / 60);
                int hour_m = min % 60;
                int hour = (min / 60);
                this.TL_Time.Text = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, hour_m, sec);
            }
            // The marker is centred on the fraction of the track. Example: track left margin 10,
            // track width 200, marker width 8, range 0 to 1000 and TimeNow 250 give 10 - 4 + 50 =
            // 56. Before layout both ActualWidths are 0, so the marker sits at the track's left
            // margin.
            this.UI_TimeNow.Margin = new Thickness(
                this.UI_TimeLine.Margin.Left - this.UI_TimeNow.ActualWidth / 2 + this.UI_TimeLine.ActualWidth * (this.TimeNow - this.TimeStart) / (this.TimeEnd - this.TimeStart),
                2,
                0,
                2
                );
        }

        private void BN_Play_Click(object sender, RoutedEventArgs e)
        {
            // Toggling fires OnIsPlayingChanged, which swaps the play and pause glyph.
            this.IsPlaying = !this.IsPlaying;
        }
        private void BN_Slower_Click(object sender, RoutedEventArgs e)
        {
            // From 1.0 the rate steps to 0.5, 0.25 and 0.125, then stays at 0.125.
            this.PlayRate = Math.Max(1.0 / 8, this.PlayRate / 2);
        }
        private void BN_Quicker_Click(object sender, RoutedEventArgs e)
        {
            // From 1.0 the rate doubles to 2, 4 and so on up to 32, then stays there.
            this.PlayRate = Math.Min(32, this.PlayRate * 2);
        }
        private void BN_PlayRate_Click(object sender, RoutedEventArgs e)
        {

        }

        private void GD_TimeLine_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // Capturing the mouse keeps MouseMove and MouseUp coming to the grid while the
                // pointer is dragged outside it, so the drag carries on and the release is seen.
                this.GD_TimeLine.CaptureMouse();
                // A press alone seeks at once, before any movement.
                this.MouseMoveTimeLine(e);
            }
        }
        private void GD_TimeLine_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.GD_TimeLine.IsMouseCaptured)
                this.GD_TimeLine.ReleaseMouseCapture();
        }
        private void GD_TimeLine_MouseMove(object sender, MouseEventArgs e)
        {
            // Without a capture from a left press, movement is ignored, so hovering never seeks.
            if (this.GD_TimeLine.IsMouseCaptured)
                this.MouseMoveTimeLine(e);
        }
        protected void MouseMoveTimeLine(MouseEventArgs e)
        {
            if (this.TimeStart == this.TimeEnd) return;
            // A zero width would make the ratio below divide by zero. It is zero before layout.
            if (this.UI_TimeLine.ActualWidth == 0) return;
            // The position is taken relative to UI_TimeLine rather than the grid, so the track's
            // own margin is left out of the ratio.
            Point pt = e.GetPosition(this.UI_TimeLine);
            double rt = pt.X / this.UI_TimeLine.ActualWidth;
            // The clamps keep drags past either end on the range. Example: X = 150 on a 200-wide
            // track gives 0.75, which maps range 0 to 1000 to 750, and X = -20 gives 0.
            rt = Math.Max(rt, 0);
            rt = Math.Min(rt, 1);
            this.TimeNow = this.TimeStart + (this.TimeEnd - this.TimeStart) * rt;
        }
    }

    /// <summary>
    /// 按钮图标。
    /// </summary>
    class ButtonIcon : Control
    {
        Enum_ButtonIcon e;

        public ButtonIcon(Enum_ButtonIcon _e)
        {
            this.e = _e;
            // The size matches the fixed 12 by 12 drawing in OnRender, which ignores later changes
            // to Width or Height.
            this.Width = 12;
            this.Height = 12;
        }

        public Enum_ButtonIcon E
        {
            get { return this.e; }
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            StreamGeometry geo = new StreamGeometry();
            // A new geometry is built on every render and is never cached.
            double w = 12, h = 12;
            using (StreamGeometryContext c = geo.Open())
            {
                switch (this.e)
                {
                    case Enum_ButtonIcon.Play:
                        // Each figure is filled and closed, so the last LineTo joins back to the
                        // start point. Here that makes a right-pointing triangle.
                        c.BeginFigure(new Point(0, 0), true, true);
                        c.LineTo(new Point(w, h / 2), false, false);
                        c.LineTo(new Point(0, h), false, false);
                        break;
                    case Enum_ButtonIcon.Pause:
                        // Pause draws two bars, each one third of the width, with a gap of one
                        // third between them.
                        c.BeginFigure(new Point(0, 0), true, true);
                        c.LineTo(new Point(w / 3, 0), false, false);
                        c.LineTo(new Point(w / 3, h), false, false);
                        c.LineTo(new Point(0, h), false, false);
                        c.BeginFigure(new Point(w * 2 / 3, 0), true, true);
                        c.LineTo(new Point(w, 0), false, false);
                        c.LineTo(new Point(w, h), false, false);
                        c.LineTo(new Point(w * 2 / 3, h), false, false);
                        break;

                    // Slower draws two left-pointing triangles side by side, each half the width.
                    case Enum_ButtonIcon.Slower:
                        c.BeginFigure(new Point(w / 2, 0), true, true);
                        c.LineTo(new Point(0, h / 2), false, false);
                        c.LineTo(new Point(w / 2, h), false, false);
                        c.BeginFigure(new Point(w, 0), true, true);
                        c.LineTo(new Point(w / 2, h / 2), false, false);
                        c.LineTo(new Point(w, h), false, false);
                        break;
                    case Enum_ButtonIcon.Quicker:
                        // Quicker draws the mirror image of Slower: two right-pointing triangles.
                        c.BeginFigure(new Point(0, 0), true, true);
                        c.LineTo(new Point(w / 2, h / 2), false, false);
                        c.LineTo(new Point(0, h), false, false);
                        c.BeginFigure(new Point(w / 2, 0), true, true);
                        c.LineTo(new Point(w, h / 2), false, false);
                        c.LineTo(new Point(w / 2, h), false, false);
                        break;
                }
            }
            // The shape is filled with Foreground and has no outline pen, so the glyph colour
            // follows the Foreground the control inherits.
            ctx.DrawGeometry(this.Foreground, null, geo);
        }
    }
}
