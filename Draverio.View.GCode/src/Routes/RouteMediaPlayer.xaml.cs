/*
 * Plays back a G-code execution media as a timed animation, drawing the current tool position, the
 * replayed path, the knife and the material in a 3D panel or a 2D panel. Play stores the media,
 * derives TimeStart and TimeEnd, fits the view and starts a dispatcher timer. Each timer tick adds
 * real elapsed stopwatch milliseconds, scaled by PlayRate, to TimeNow. Every TimeNow change
 * re-finds the active motion, moves the markers and the material, and raises TimeNowChanged. A
 * popup controller is bound two-way to the timing properties, while knife rebuilds and material
 * cuts are queued through AddTask onto a background thread that runs while the control is visible.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas._3D;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using Draverio.GL.Spirits._3D;
using Draverio.Common.UI;
using Draverio.GCode.Executes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace Draverio.View.GCode.Routes
{
    /// <summary>
    /// RouteMediaPlayer.xaml 的交互逻辑
    /// </summary>
    public partial class RouteMediaPlayer
        : UserControl, IGExecutionMediaPlayer
    {
        /// <summary>
        /// Two-way bound to the controller popup; OnTimerTick advances TimeNow only while this is
        /// true and clears it itself when playback reaches TimeEnd without cycling.
        /// </summary>
        static readonly public DependencyProperty IsPlayingProperty
            = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(RouteMediaPlayer)
                , new PropertyMetadata(false, OnPropertyChanged_IsPlaying));
        public bool IsPlaying
        {
            set { SetValue(IsPlayingProperty, value); }
            get { return (bool)GetValue(IsPlayingProperty); }
        }
        static private void OnPropertyChanged_IsPlaying(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnIsPlayingChanged(e);
        }
        /// <summary>
        /// Pressing play when TimeNow is already at or past the end rewinds first, so playback
        /// restarts instead of ending on the next tick; e.g. TimeStart 0, TimeEnd 5000, TimeNow
        /// 5000 sets TimeNow back to 0.
        /// </summary>
        protected virtual void OnIsPlayingChanged(DependencyPropertyChangedEventArgs e)
        {
            if (TimeNow >= TimeEnd && IsPlaying)
                TimeNow = TimeStart;
        }
        /// <summary>
        /// TimeStart and TimeEnd have protected setters and are filled by Play from the media, so
        /// outside code only reads them or edits them through the two-way controller bindings.
        /// </summary>
        static readonly public DependencyProperty TimeStartProperty
            = DependencyProperty.Register("TimeStart", typeof(double), typeof(RouteMediaPlayer)
                , new PropertyMetadata(0.0, OnPropertyChanged_TimeStart));
        public double TimeStart
        {
            protected set { SetValue(TimeStartProperty, value); }
            get { return (double)GetValue(TimeStartProperty); }
        }
        static private void OnPropertyChanged_TimeStart(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnTimeStartChanged(e);
        }
        protected virtual void OnTimeStartChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        static readonly public DependencyProperty TimeEndProperty
            = DependencyProperty.Register("TimeEnd", typeof(double), typeof(RouteMediaPlayer)
                , new PropertyMetadata(0.0, OnPropertyChanged_TimeEnd));
        public double TimeEnd
        {
            protected set { SetValue(TimeEndProperty, value); }
            get { return (double)GetValue(TimeEndProperty); }
        }
        static private void OnPropertyChanged_TimeEnd(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnTimeEndChanged(e);
        }
        protected virtual void OnTimeEndChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Playback position; OnTimerTick adds elapsed milliseconds to it, so it shares the unit of
        /// TimeStart, TimeEnd and each motion's Time0/Time1.
        /// </summary>
        static readonly public DependencyProperty TimeNowProperty
            = DependencyProperty.Register("TimeNow", typeof(double), typeof(RouteMediaPlayer)
                , new PropertyMetadata(0.0, OnPropertyChanged_TimeNow));
        public double TimeNow
        {
            set { SetValue(TimeNowProperty, value); }
            get { return (double)GetValue(TimeNowProperty); }
        }
        static private void OnPropertyChanged_TimeNow(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnTimeNowChanged(e);
        }
        /// <summary>
        /// The motion search starts from the previous MotionIndex and walks step by step, so normal
        /// playback costs zero or one step per change. With motions [0-10],[10-20],[20-30] at index
        /// 0 and TimeNow 25, the forward loop moves to 1 and then 2. A time in a gap, e.g. 12
        /// between [0-10] and [15-20], lands on the later motion. Times before the first motion
        /// give 0, and times after the last give the last index.
        /// </summary>
        protected virtual void OnTimeNowChanged(DependencyPropertyChangedEventArgs e)
        {
            if (media == null)
                return;
            if (media.IsUseMotions && media.Motions.Count() > 0)
            {
                // The stored index is clamped first because it may exceed the count after a
                // different media with fewer motions was loaded.
                int I = MotionIndex;
                if (I < 0)
                    I = 0;
                if (I >= media.Motions.Count())
                    I = media.Motions.Count() - 1;
                while (I > 0 && TimeNow < media.Motions[I].Time0)
                    I--;
                while (I + 1 < media.Motions.Count() && TimeNow > media.Motions[I].Time1)
                    I++;
                MotionIndex = I;
            }
            // Markers and material are moved before TimeNowChanged fires, so handlers of that
            // event already see the new positions.
            UpdateRouteNow();
            UpdateMaterialPosition();
            TimeNowChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Raised on every TimeNow change once a media is loaded, including the changes made by
        /// Play and by the controller's two-way binding.
        /// </summary>
        public event DependencyPropertyChangedEventHandler TimeNowChanged;
        /// <summary>
        /// Index into media.Motions of the motion containing TimeNow; it is only recomputed in
        /// motion mode, so it keeps its last value for channel-sampled media.
        /// </summary>
        static readonly public DependencyProperty MotionIndexProperty
            = DependencyProperty.Register("MotionIndex", typeof(int), typeof(RouteMediaPlayer)
                , new PropertyMetadata(0, OnPropertyChanged_MotionIndex));
        public int MotionIndex
        {
            protected set { SetValue(MotionIndexProperty, value); }
            get { return (int)GetValue(MotionIndexProperty); }
        }
        static private void OnPropertyChanged_MotionIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnMotionIndexChanged(e);
        }
        /// <summary>
        /// Both replay layers receive MotionIndex + 1, so index 0 passes 1; CurrentMotionChanged
        /// then lets listeners call GetCurrentMotion for the new motion.
        /// </summary>
        protected virtual void OnMotionIndexChanged(DependencyPropertyChangedEventArgs e)
        {
            ui_2gl?.PlayTo(MotionIndex + 1);
            ui_2gl2d?.PlayTo(MotionIndex + 1);
            CurrentMotionChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Multiplier on real elapsed time per tick; 2.0 makes TimeNow advance twice as fast, and 0
        /// freezes it while IsPlaying stays true.
        /// </summary>
        static readonly public DependencyProperty PlayRateProperty
            = DependencyProperty.Register("PlayRate", typeof(double), typeof(RouteMediaPlayer)
                , new PropertyMetadata(1.0, OnPropertyChanged_PlayRate));
        public double PlayRate
        {
            set { SetValue(PlayRateProperty, value); }
            get { return (double)GetValue(PlayRateProperty); }
        }
        static private void OnPropertyChanged_PlayRate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnPlayRateChanged(e);
        }
        protected virtual void OnPlayRateChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Timer ticks per second; the interval is 1000 / PlayFreq ms, so the default 100 gives 10
        /// ms. A value of 0 divides to infinity, which TimeSpan.FromMilliseconds rejects with an
        /// OverflowException.
        /// </summary>
        static readonly public DependencyProperty PlayFreqProperty
            = DependencyProperty.Register("PlayFreq", typeof(double), typeof(RouteMediaPlayer)
                , new PropertyMetadata(100.0, OnPropertyChanged_PlayFreq));
        public double PlayFreq
        {
            set { SetValue(PlayFreqProperty, value); }
            get { return (double)GetValue(PlayFreqProperty); }
        }
        static private void OnPropertyChanged_PlayFreq(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnPlayFreqChanged(e);
        }
        /// <summary>
        /// Only a running timer is retimed here; InitializeTimer reads PlayFreq itself when it
        /// creates the timer.
        /// </summary>
        protected virtual void OnPlayFreqChanged(DependencyPropertyChangedEventArgs e)
        {
            if (timer != null)
                timer.Interval = TimeSpan.FromMilliseconds(1000.0 / PlayFreq);
        }
        static readonly public DependencyProperty Is2DProperty
            = DependencyProperty.Register("Is2D", typeof(bool), typeof(RouteMediaPlayer)
                , new PropertyMetadata(false, OnPropertyChanged_Is2D));
        public bool Is2D
        {
            set { SetValue(Is2DProperty, value); }
            get { return (bool)GetValue(Is2DProperty); }
        }
        static private void OnPropertyChanged_Is2D(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnIs2DChanged(e);
        }
        /// <summary>
        /// GD_Main holds exactly one panel at a time, and the controller popup is detached from the
        /// outgoing panel and attached to the incoming one so it always sits over the visible view.
        /// </summary>
        protected virtual void OnIs2DChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Is2D)
            {
                UI_Panel.DetachVisual(controllerpopup);
                GD_Main.Children.Clear();
                GD_Main.Children.Add(UI_Panel2D);
                UI_Panel2D.AttachVisual(controllerpopup);
            }
            else
            {
                UI_Panel2D.DetachVisual(controllerpopup);
                GD_Main.Children.Clear();
                GD_Main.Children.Add(UI_Panel);
                UI_Panel.AttachVisual(controllerpopup);
            }
        }
        static readonly public DependencyProperty IsDragingViewport2DProperty
            = DependencyProperty.Register("IsDragingViewport2D", typeof(bool), typeof(RouteMediaPlayer)
                , new PropertyMetadata(false, OnPropertyChanged_IsDragingViewport2D));
        public bool IsDragingViewport2D
        {
            set { SetValue(IsDragingViewport2DProperty, value); }
            get { return (bool)GetValue(IsDragingViewport2DProperty); }
        }
        static private void OnPropertyChanged_IsDragingViewport2D(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnIsDragingViewport2DChanged(e);
        }
        /// <summary>
        /// Shows a hand cursor on the 2D panel for the whole drag started in UI_Panel2D_MouseDown.
        /// </summary>
        protected virtual void OnIsDragingViewport2DChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Panel2D.Cursor = IsDragingViewport2D ? Cursors.Hand : null;
        }
        /// <summary>
        /// World coordinates under the mouse in the 2D panel, refreshed on mouse move when not
        /// dragging; the wheel zoom uses it as its centre.
        /// </summary>
        static readonly public DependencyProperty MousePoint2DProperty
            = DependencyProperty.Register("MousePoint2D", typeof(PointF), typeof(RouteMediaPlayer)
                , new PropertyMetadata(new PointF(), OnPropertyChanged_MousePoint2D));
        public PointF MousePoint2D
        {
            set { SetValue(MousePoint2DProperty, value); }
            get { return (PointF)GetValue(MousePoint2DProperty); }
        }
        static private void OnPropertyChanged_MousePoint2D(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnMousePoint2DChanged(e);
        }
        protected virtual void OnMousePoint2DChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// A change only relocates the 2D position marker.
        /// </summary>
        static readonly public DependencyProperty Viewport2DProperty
            = DependencyProperty.Register("Viewport2D", typeof(RectF), typeof(RouteMediaPlayer)
                , new PropertyMetadata(new RectF(), OnPropertyChanged_Viewport2D));
        public RectF Viewport2D
        {
            set { SetValue(Viewport2DProperty, value); }
            get { return (RectF)GetValue(Viewport2DProperty); }
        }
        static private void OnPropertyChanged_Viewport2D(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnViewport2DChanged(e);
        }
        protected virtual void OnViewport2DChanged(DependencyPropertyChangedEventArgs e)
        {
            ui_now2d?.UpdateLocation();
        }
        /// <summary>
        /// Minimum stopwatch milliseconds between two Cut tasks queued by OnTimerTick during
        /// playback; default 10.
        /// </summary>
        static readonly public DependencyProperty CutTimeSpanProperty
            = DependencyProperty.Register("CutTimeSpan", typeof(double), typeof(RouteMediaPlayer)
                , new PropertyMetadata(10.0, OnPropertyChanged_CutTimeSpan));
        public double CutTimeSpan
        {
            set { SetValue(CutTimeSpanProperty, value); }
            get { return (double)GetValue(CutTimeSpanProperty); }
        }
        static private void OnPropertyChanged_CutTimeSpan(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnCutTimeSpanChanged(e);
        }
        protected virtual void OnCutTimeSpanChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Decides what OnTimerTick does on reaching TimeEnd: Cycle jumps back to TimeStart and
        /// keeps playing, any other value parks at TimeEnd and stops.
        /// </summary>
        static readonly public DependencyProperty FillBehaviorProperty
            = DependencyProperty.Register("FillBehavior", typeof(FillBehavior), typeof(RouteMediaPlayer)
                , new PropertyMetadata(FillBehavior.EndStop, OnPropertyChanged_FillBehavior));
        public FillBehavior FillBehavior
        {
            set { SetValue(FillBehaviorProperty, value); }
            get { return (FillBehavior)GetValue(FillBehaviorProperty); }
        }
        static private void OnPropertyChanged_FillBehavior(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteMediaPlayer)
                (d as RouteMediaPlayer).OnFillBehaviorChanged(e);
        }
        protected virtual void OnFillBehaviorChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds the 3D scene: coordinate frame, axis labels placed at 1.2 on each axis (rescaled
        /// later by MakeItSeemFull), position label, path replay and the current-position marker.
        /// The marker is attached as a visual rather than added as a child, and ui_now_delayed
        /// holds back its opening for three timer ticks.
        /// </summary>
        protected void Initialize()
        {
            normallength = 1.0;
            normallengthmultiple = 10.0;
            media = null;
            ui_coord = new RouteCoord(UI_Panel, this);
            ui_x = new RouteXYZ(UI_Panel, Enum_RouteXYZ.X);
            ui_y = new RouteXYZ(UI_Panel, Enum_RouteXYZ.Y);
            ui_z = new RouteXYZ(UI_Panel, Enum_RouteXYZ.Z);
            ui_now = new RouteNow(this);
            ui_2gl = new Route2GL(UI_Panel);
            // Position label, fed by UpdateRouteNow with all six axis values.
            ui_pos = new RoutePosLabel(UI_Panel);
            ui_now_delayed = 3;
            ui_x.Origin = new Point3F(1.2f, 0.0f, 0.0f);
            ui_y.Origin = new Point3F(0.0f, 1.2f, 0.0f);
            ui_z.Origin = new Point3F(0.0f, 0.0f, 1.2f);
            UI_Panel.Children.Add(ui_coord);
            UI_Panel.Children.Add(ui_x);
            UI_Panel.Children.Add(ui_y);
            UI_Panel.Children.Add(ui_z);
            UI_Panel.Children.Add(ui_pos);
            UI_Panel.AttachVisual(ui_now);
            UI_Panel.Children.Add(ui_2gl);
            GD_Main.Children.Clear();
            GD_Main.Children.Add(UI_Panel);
        }
        /// <summary>
        /// Builds the 2D scene on UI_Panel2D: material, knife, path replay and X/Y axes as
        /// children, plus the 2D marker as an attached visual held back for three ticks.
        /// </summary>
        protected void Initialize2D()
        {
            ui_x2d = new RouteXY(UI_Panel2D, Enum_RouteXYZ.X);
            ui_y2d = new RouteXY(UI_Panel2D, Enum_RouteXYZ.Y);
            ui_now2d = new RouteNow2D(this);
            ui_2gl2d = new Route2GL2D(UI_Panel2D);
            ui_knife2d = new RouteKnife2D(UI_Panel2D, this);
            ui_material2d = new RouteMaterial2D(UI_Panel2D, this);
            ui_now2d_delayed = 3;
            UI_Panel2D.Children.Add(ui_material2d);
            UI_Panel2D.Children.Add(ui_knife2d);
            UI_Panel2D.Children.Add(ui_2gl2d);
            UI_Panel2D.Children.Add(ui_x2d);
            UI_Panel2D.Children.Add(ui_y2d);
            UI_Panel2D.AttachVisual(ui_now2d);
        }
        /// <summary>
        /// The controller lives in a popup laid along the bottom of the control by
        /// UpdateController, starts closed and is attached to the 3D panel because Is2D defaults to
        /// false. Its mouse enter/leave handlers, together with the panel's, keep it open while the
        /// pointer moves between panel and controller. The TwoWay bindings let the controller both
        /// show and change playback state.
        /// </summary>
        protected void InitializeController()
        {
            controllerpopup = new PopupNotTop();
            controller = new RouteMediaController();
            controllerpopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
            controllerpopup.Child = controller;
            controllerpopup.AllowsTransparency = true;
            controllerpopup.IsOpen = false;
            controller.VerticalAlignment = VerticalAlignment.Stretch;
            controller.HorizontalAlignment = HorizontalAlignment.Stretch;
            controller.MouseEnter += Controller_MouseEnter;
            controller.MouseLeave += Controller_MouseLeave;
            UI_Panel.AttachVisual(controllerpopup);
            BindingOperations.SetBinding(controller, RouteMediaController.IsPlayingProperty
                , new Binding("IsPlaying") { Source = this, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(controller, RouteMediaController.TimeStartProperty
                , new Binding("TimeStart") { Source = this, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(controller, RouteMediaController.TimeEndProperty
                , new Binding("TimeEnd") { Source = this, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(controller, RouteMediaController.TimeNowProperty
                , new Binding("TimeNow") { Source = this, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(controller, RouteMediaController.PlayRateProperty
                , new Binding("PlayRate") { Source = this, Mode = BindingMode.TwoWay });
        }
        /// <summary>
        /// Safe to call repeatedly; it only creates what is missing. The stopwatch keeps running
        /// even while paused, and previousms records its reading at the last tick so OnTimerTick
        /// can measure the real time between ticks.
        /// </summary>
        protected void InitializeTimer()
        {
            if (stopwatch == null)
            {
                stopwatch = new Stopwatch();
                previousms = 0;
                previouscutms = 0;
                stopwatch.Start();
            }
            if (timer == null)
            {
                // The timer comes from App.MW and is returned to it in CloseTimer rather than just
                // stopped.
                timer = App.MW.CreateDispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(1000.0 / PlayFreq);
                timer.Tick += OnTimerTick;
                timer.Start();
            }
        }
        /// <summary>
        /// Unhooks the tick before handing the timer back, then drops the stopwatch and resets both
        /// counters so a later InitializeTimer starts timing from zero.
        /// </summary>
        protected void CloseTimer()
        {
            if (timer != null)
            {
                timer.Tick -= OnTimerTick;
                App.MW.DisposeDispatcherTimer(timer);
                timer = null;
            }
            if (stopwatch != null)
            {
                stopwatch.Stop();
                stopwatch = null;
                previousms = 0;
                previouscutms = 0;
            }
        }
        /// <summary>
        /// The three simulator commands are handled by Command_Executed and enabled by
        /// Command_CanExecute; the context menu below raises the same commands.
        /// </summary>
        protected void InitializeCommands()
        {
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UDV_RouteSimulator_RecoverMaterial)
                , Command_Executed, Command_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UDV_RouteSimulator_ImportMaterialExpectedShape)
                , Command_Executed, Command_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UDV_RouteSimulator_ExportMotionData)
                , Command_Executed, Command_CanExecute));
        }
        protected void InitializeContextMenu()
        {
            var contextMenu = new ContextMenu();
            contextMenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.UDV_RouteSimulator_RecoverMaterial) });
            contextMenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.UDV_RouteSimulator_ImportMaterialExpectedShape) });
            contextMenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.UDV_RouteSimulator_ExportMotionData) });
            ContextMenu = contextMenu;
        }

        /// <summary>
        /// Places the controller as a 32-pixel strip across the full width at the bottom of the
        /// control; called from OnRenderSizeChanged so it follows resizes.
        /// </summary>
        protected void UpdateController()
        {
            controllerpopup.HorizontalOffset = 0;
            controllerpopup.VerticalOffset = ActualHeight - 32;
            controllerpopup.Width = ActualWidth;
            controllerpopup.Height = 32;
        }
        /// <summary>
        /// Moves the 3D marker, 2D marker, position label and knife to the position at TimeNow. In
        /// motion mode the point comes from the current motion. Otherwise each axis is sampled from
        /// the media channel of that name. Only X, Y and Z place the markers, and the knife takes X
        /// and Y only when a knife is set.
        /// </summary>
        protected void UpdateRouteNow()
        {
            if (media == null)
                return;
            if (media.IsUseMotions)
            {
                IGMotion motion = GetCurrentMotion();
                // GetCurrentMotion returns null when the index is out of range, in which case the
                // markers keep their previous place.
                if (motion == null)
                    return;
                var p = motion.GetPoint(TimeNow);
                ui_now.Origin = new Point3F((float)p.X, (float)p.Y, (float)p.Z);
                ui_now2d.Origin = new Point3F((float)p.X, (float)p.Y, (float)p.Z);
                ui_pos.Position = p;
                if (ui_knife2d.Knife != null)
                    ui_knife2d.Origin = new PointF((float)p.X, (float)p.Y);
            }
            else
            {
                // A channel that returns null at this time leaves its axis at 0, so a media with
                // only some channels still yields a position.
                double X = 0, Y = 0, Z = 0, A = 0, B = 0, C = 0;
                {
                    double? value = media.GetValue("_x", TimeNow);
                    if (value != null)
                        X = value.Value;
                }
                {
                    double? value = media.GetValue("_y", TimeNow);
                    if (value != null)
                        Y = value.Value;
                }
                {
                    double? value = media.GetValue("_z", TimeNow);
                    if (value != null)
                        Z = value.Value;
                }
                {
                    double? value = media.GetValue("_a", TimeNow);
                    if (value != null)
                        A = value.Value;
                }
                {
                    double? value = media.GetValue("_b", TimeNow);
                    if (value != null)
                        B = value.Value;
                }
                {
                    double? value = media.GetValue("_c", TimeNow);
                    if (value != null)
                        C = value.Value;
                }
                ui_now.Origin = new Point3F((float)X, (float)Y, (float)Z);
                ui_now2d.Origin = new Point3F((float)X, (float)Y, (float)Z);
                ui_pos.Position = new GPosition() { X = X, Y = Y, Z = Z, A = A, B = B, C = C };
                if (ui_knife2d.Knife != null)
                    ui_knife2d.Origin = new PointF((float)X, (float)Y);
            }
        }
        /// <summary>
        /// Applies only to theme media: each control data entry is sorted into a slot by kind, and
        /// a later entry of the same kind overwrites an earlier one. A missing kind samples as 0.
        /// The 2D material is then moved to (X, Y) and rotated by R.
        /// </summary>
        protected void UpdateMaterialPosition()
        {
            if (media == null)
                return;
            if (media is IUDVThemeMedia)
            {
                var thememedia = media as IUDVThemeMedia;
                var liners = new IUDVThemeControlData[6];
                foreach (var c in thememedia.ControlDatas)
                {
                    switch (c.E)
                    {
                    case Enum_UDVThemeControlData.MaterialX:
                        liners[0] = c;
                        break;
                    case Enum_UDVThemeControlData.MaterialY:
                        liners[1] = c;
                        break;
                    case Enum_UDVThemeControlData.MaterialZ:
                        liners[2] = c;
                        break;
                    case Enum_UDVThemeControlData.MaterialC:
                        liners[3] = c;
                        break;
                    case Enum_UDVThemeControlData.Tweezer_S:
                        liners[4] = c;
                        break;
                    case Enum_UDVThemeControlData.Vacuum:
                        liners[5] = c;
                        break;
                    }
                }
                var X = liners[0]?.GetValue(TimeNow) ?? 0.0;
                var Y = liners[1]?.GetValue(TimeNow) ?? 0.0;
                var Z = liners[2]?.GetValue(TimeNow) ?? 0.0;
                var R = liners[3]?.GetValue(TimeNow) ?? 0.0;
                var S = liners[4]?.GetValue(TimeNow) ?? 0.0;
                var V = liners[5]?.GetValue(TimeNow) ?? 0.0;
                if (ui_material2d != null)
                {
                    ui_material2d.Origin = new PointF((float)X, (float)Y);
                    ui_material2d.Rotation = (float)R;
                }
            }
        }
        /// <summary>
        /// Collects everything the view should show: the union of all motion boundaries in motion
        /// mode, the knife box and the material rectangle. It starts from Rect3D.Empty, and a union
        /// with an empty rect yields the other rect, so any subset of the three parts works.
        /// </summary>
        protected virtual Rect3D GetFullBoundary()
        {
            Rect3D rect = Rect3D.Empty;
            if (media == null)
                return rect;
            if (media.IsUseMotions && media.Motions.Count() > 0)
            {
                rect = media.Motions[0].GetBoundary();
                for (int i = 1; i < media.Motions.Count(); i++)
                    rect = Rect3D.Union(rect, media.Motions[i].GetBoundary());
            }
            //knife
            if (ui_knife2d.Knife != null)
            {
                // The knife box is centred on the origin. Only its X/Y footprint is pushed through
                // the knife's 2D transform, while its Z extent stays centred.
                Rect3D bound = new Rect3D(-ui_knife2d.Knife.Size.X / 2, -ui_knife2d.Knife.Size.Y / 2, -ui_knife2d.Knife.Size.Z / 2,
                    ui_knife2d.Knife.Size.X, ui_knife2d.Knife.Size.Y, ui_knife2d.Knife.Size.Z);
                RectF rf = new RectF((float)bound.X, (float)bound.Y, (float)bound.SizeX, (float)bound.SizeY);
                rf.Transform(ui_knife2d.Transform);
                bound.X = rf.X;
                bound.Y = rf.Y;
                bound.SizeX = rf.Width;
                bound.SizeY = rf.Height;
                rect = Rect3D.Union(rect, bound);
            }
            //material
            if (ui_material2d.Material != null)
            {
                // The material rectangle is transformed the same way and given a nominal Z range
                // of 0 to 1.
                RectF rf = new RectF((float)ui_material2d.Material.Location.X, (float)ui_material2d.Material.Location.Y,
                    (float)ui_material2d.Material.Location.SizeX, (float)ui_material2d.Material.Location.SizeY);
                rf.Transform(ui_material2d.Transform);
                Rect3D bound = new Rect3D(rf.X, rf.Y, 0, rf.Width, rf.Height, 1);
                rect = Rect3D.Union(rect, bound);
            }
            return rect;
        }
        /// <summary>
        /// Scales the 3D view to the content. length is the furthest extent of the boundary from
        /// the origin on any axis, never below 1. normallength is then halved or doubled until
        /// normallength*5 just covers it. For a boundary from X -3 to 17, length is 17 and
        /// normallength grows 1, 2, 4, stopping because 4*5 = 20 ≥ 17. The eye goes to (20, 20, 20)
        /// looking at the boundary centre, with axis labels at 4.8.
        /// </summary>
        protected void MakeItSeemFull()
        {
            normallength = 1.0;
            normallengthmultiple = 5.0;
            Rect3D bound = GetFullBoundary();
            double length = (new double[] {
                1.0, -bound.X, bound.X + bound.SizeX, -bound.Y, bound.Y + bound.SizeY, -bound.Z, bound.Z + bound.SizeZ
            }).Max();
            // The shrink loop handles small content: for length 1, normallength goes 1, 0.5, 0.25,
            // because 0.25*5/2 = 0.625 is the first value below 1.
            while (normallength * normallengthmultiple / 2 >= length)
                normallength /= 2;
            while (normallength * normallengthmultiple < length)
                normallength *= 2;
            double maxy = normallength * normallengthmultiple;
            double miny = maxy;
            double minz = maxy;
            double max = 1.0;
            // In 2D mode only normallength is updated; the 2D viewport is fitted separately in
            // UI_Panel2D_SizeChanged.
            if (!Is2D)
            {
                {
                    ui_x.Origin = new Point3F((float)normallength * 1.2f, 0.0f, 0.0f);
                    ui_y.Origin = new Point3F(0.0f, (float)normallength * 1.2f, 0.0f);
                    ui_z.Origin = new Point3F(0.0f, 0.0f, (float)normallength * 1.2f);
                }
                UI_Panel.SetEyeAndLookAt(new Point3F((float)(maxy * max), (float)(miny * max), (float)(minz * max))
                    , new Point3F((float)(bound.X + bound.SizeX / 2), (float)(bound.Y + bound.SizeY / 2), (float)(bound.Z + bound.SizeZ / 2)), new Vector3F(-1.0f, -1.0f, 1.0f));
                UI_Panel.RotateAt = new Vector3F(0.0f, 0.0f, 1.0f);
                // Camera speed follows the chosen scale, so navigation stays proportionate for
                // both tiny and huge parts.
                UI_Panel.CameraVelocities[0] = (float)normallength * 0.2f;
            }
        }

        /// <summary>
        /// Returns the media set by Play, or null before Play and after Close.
        /// </summary>
        public IGExecutionMedia GetMedia()
        {
            return media;
        }
        /// <summary>
        /// Returns null without media or with an index outside Motions; it does not check
        /// IsUseMotions.
        /// </summary>
        public IGMotion GetCurrentMotion()
        {
            if (media == null)
                return null;
            int I = MotionIndex;
            if (I < 0)
                return null;
            if (I >= media.Motions.Count())
                return null;
            return media.Motions[I];
        }

        /// <summary>
        /// Order matters here. Is2D is set first so the right panel is installed. Knife and
        /// material are assigned before MakeItSeemFull because GetFullBoundary reads them. Setting
        /// TimeNow runs OnTimeNowChanged, but a dependency property raises no change when the value
        /// is unchanged, so UpdateRouteNow is also called explicitly at the end.
        /// </summary>
        public virtual void Play(IGExecutionMedia _media)
        {
            media = _media;
            Is2D = media.Is2D;
            media.Updated += OnMediaUpdated;
            ui_knife2d.Knife = media.Knife;
            ui_material2d.Material = media.Material;
            ui_2gl.Replay(media.Motions);
            ui_2gl2d.Replay(media.Motions);
            ui_2gl.IsVisible = media.IsPlayer;
            ui_pos.IsVisible = media.IsPlayer && media.IsShowPosition;
            // Time range source: first motion's Time0 to last motion's Time1 in motion mode, the
            // theme media's own start and end otherwise, else a fixed 0 to 5000.
            if (media.IsUseMotions)
            {
                TimeStart = media.Motions.FirstOrDefault()?.Time0 ?? 0.0;
                TimeEnd = media.Motions.LastOrDefault()?.Time1 ?? 0.0;
            }
            else if (media is IUDVThemeMedia)
            {
                var thememedia = media as IUDVThemeMedia;
                TimeStart = thememedia.GetStartTime();
                TimeEnd = thememedia.GetEndTime();
            }
            else
            {
                TimeStart = 0.0;
                TimeEnd = 5.0 * 1000.0;
            }
            TimeNow = TimeStart;
            MakeItSeemFull();
            InitializeTimer();
            UpdateRouteNow();
            CurrentMotionChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Stops the timer, ends both replays, hides the markers and detaches from the media. The
        /// final event lets listeners see that GetCurrentMotion now returns null.
        /// </summary>
        public void Close()
        {
            CloseTimer();
            ui_2gl.CloseReplay();
            ui_2gl2d.CloseReplay();
            ui_now.IsOpen = false;
            ui_now2d.IsOpen = false;
            if (media != null)
                media.Updated -= OnMediaUpdated;
            media = null;
            CurrentMotionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Decides whether the 3D marker popup may open. It needs a visible panel, a player media,
        /// an expired delay countdown, and a marker offset inside the control, where the marker may
        /// hang off the top or left by its own size. With ActualWidth 800 and a 20-wide marker,
        /// HorizontalOffset must lie between -20 and 800.
        /// </summary>
        internal bool AllowRouteNowOpen()
        {
            if (UI_Panel.IsVisible == false)
                return false;
            if (media == null)
                return false;
            if (media.IsPlayer == false)
                return false;
            if (ui_now == null)
                return false;
            if (ui_now_delayed > 0)
                return false;
            if (ui_now.VerticalOffset < -ui_now.squire.ActualHeight)
                return false;
            if (ui_now.HorizontalOffset < -ui_now.squire.ActualWidth)
                return false;
            if (ui_now.VerticalOffset > ActualHeight)
                return false;
            if (ui_now.HorizontalOffset > ActualWidth)
                return false;
            return true;
        }
        /// <summary>
        /// Same gate for the 2D marker, without the media checks.
        /// </summary>
        internal bool AllowRouteNow2DOpen()
        {
            if (UI_Panel2D.IsVisible == false)
                return false;
            if (ui_now2d == null)
                return false;
            if (ui_now2d_delayed > 0)
                return false;
            if (ui_now2d.VerticalOffset < -ui_now2d.squire.ActualHeight)
                return false;
            if (ui_now2d.HorizontalOffset < -ui_now2d.squire.ActualWidth)
                return false;
            if (ui_now2d.VerticalOffset > ActualHeight)
                return false;
            if (ui_now2d.HorizontalOffset > ActualWidth)
                return false;
            return true;
        }

        /// <summary>
        /// Clearing both flags and signalling the event makes the worker leave its loop at once
        /// instead of after its one-second wait.
        /// </summary>
        public void AbortTaskThread()
        {
            taskalive = false;
            taskactive = false;
            tasksleeper.Set();
        }
        /// <summary>
        /// Worker loop. Each pass takes at most one task under the queue lock and clears that
        /// task's bit in taskmasks so the same work can be queued again, then runs it outside the
        /// lock. A default RouteTask has null Data, so an empty queue skips the switch. The next
        /// pass starts when the event is set or after one second.
        /// </summary>
        private void _Task_StartPoint()
        {
            while (taskalive)
            {
                if (taskactive)
                {
                    RouteTask task = new RouteTask();
                    lock (taskqueue)
                    {
                        if (taskqueue.Count() > 0)
                        {
                            task = taskqueue.Dequeue();
                            taskmasks[task.Data] = taskmasks[task.Data] & ~task.E;
                        }
                    }
                    if (task.Data != null)
                    {
                        switch (task.E)
                        {
                        case Enum_RouteTask.RebuildModel:
                            {
                                // Rebuild tasks are routed by the identity of the queued object,
                                // knife or material.
                                if (task.Data == ui_knife2d)
                                    ui_knife2d.RebuildModel();
                                if (task.Data == ui_material2d)
                                    ui_material2d.RebuildModel();
                            }
                            break;
                        case Enum_RouteTask.Cut:
                            {
                                // The material reference is read through the material control's
                                // Dispatcher because this code runs on the worker thread, while
                                // the cut itself runs here.
                                var material = ui_material2d.Dispatcher.Invoke(() => { return ui_material2d.Material; });
                                if (material != null)
                                    ui_material2d.Cut(ui_knife2d);
                            }
                            break;
                        }
                    }
                }
                tasksleeper.WaitOne(1000);
            }
        }
        /// <summary>
        /// Queues work for the worker. A null target is ignored. taskmasks holds one flag set per
        /// target, so a kind already pending for that object is dropped: with Cut pending for the
        /// material, a second Cut returns early, while RebuildModel is still queued and the mask
        /// becomes Cut | RebuildModel. The event is set after leaving the lock.
        /// </summary>
        public void AddTask(object data, Enum_RouteTask e)
        {
            if (data == null)
                return;
            lock (taskqueue)
            {
                if (taskmasks.ContainsKey(data))
                {
                    if ((taskmasks[data] & e) != 0)
                        return;
                    taskmasks[data] |= e;
                }
                else taskmasks.Add(data, e);
                taskqueue.Enqueue(new RouteTask(e, data));
            }
            tasksleeper.Set();
        }

        public event EventHandler CurrentMotionChanged;

        /// <summary>
        /// Media currently playing; null before Play and after Close, and most handlers check this
        /// first.
        /// </summary>
        protected IGExecutionMedia media;
        protected RouteCoord ui_coord;
        protected RouteXYZ ui_x;
        protected RouteXYZ ui_y;
        protected RouteXYZ ui_z;
        protected RouteNow ui_now;
        protected RoutePosLabel ui_pos;
        /// <summary>
        /// Timer ticks to wait before the 3D marker may open; 3 at start and 5 after the panel is
        /// hidden, counted down in OnTimerTick.
        /// </summary>
        protected int ui_now_delayed;
        protected RouteXY ui_x2d;
        protected RouteXY ui_y2d;
        protected RouteNow2D ui_now2d;
        protected RouteKnife2D ui_knife2d;
        protected RouteMaterial2D ui_material2d;
        protected int ui_now2d_delayed;
        protected Route2GL ui_2gl;
        protected Route2GL2D ui_2gl2d;
        protected PopupNotTop controllerpopup;
        protected RouteMediaController controller;
        protected DispatcherTimer timer;
        protected Stopwatch stopwatch;
        /// <summary>
        /// Stopwatch milliseconds at the last tick; also the clock that the Cut throttle compares
        /// against.
        /// </summary>
        protected long previousms;
        /// <summary>
        /// Stopwatch milliseconds when the last Cut task was queued.
        /// </summary>
        protected long previouscutms;
        /// <summary>
        /// Power-of-two scale chosen by MakeItSeemFull for axis labels and camera speed.
        /// </summary>
        internal double normallength;
        internal double normallengthmultiple;
        /// <summary>
        /// False only while OnTimerTick is changing TimeNow during playback, and true at all other
        /// times.
        /// </summary>
        internal bool _ignore_robotexce = true;
        /// <summary>
        /// Shared between the UI thread and the worker; every access to the queue and to taskmasks
        /// happens inside lock (taskqueue).
        /// </summary>
        protected Queue<RouteTask> taskqueue = new Queue<RouteTask>();
        protected Dictionary<object, Enum_RouteTask> taskmasks = new Dictionary<object, Enum_RouteTask>();
        protected AutoResetEvent tasksleeper = new AutoResetEvent(false);
        /// <summary>
        /// Panel position of the mouse at the previous drag step, used to turn mouse moves into
        /// viewport shifts.
        /// </summary>
        protected Point previousp2d;
        protected Thread taskthread;
        /// <summary>
        /// taskalive keeps the worker loop running and taskactive lets it process tasks; hiding the
        /// control clears only taskactive.
        /// </summary>
        protected bool taskalive;
        protected bool taskactive;

        /// <summary>
        /// InitializeComponent must come first because the later steps use the XAML panels, and
        /// InitializeController must follow Initialize because it attaches to UI_Panel. The timer
        /// only starts in Play.
        /// </summary>
        public RouteMediaPlayer()
        {
            InitializeComponent();
            Initialize();
            Initialize2D();
            InitializeController();
            InitializeCommands();
            InitializeContextMenu();
        }

        private void UI_Panel_GLInitialized(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Hiding the 3D panel closes its marker popup and sets a five-tick delay before
        /// OnTimerTick may reopen it.
        /// </summary>
        private void UI_Panel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (UI_Panel.IsVisible == false)
            {
                ui_now_delayed = 5;
                ui_now.IsOpen = false;
            }
        }
        private void UI_Panel2D_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (UI_Panel2D.IsVisible == false)
            {
                ui_now2d_delayed = 5;
                ui_now2d.IsOpen = false;
            }
        }
        /// <summary>
        /// Becoming visible starts the worker thread once and reuses it afterwards, then wakes it
        /// for any pending tasks. Becoming hidden only pauses task processing and closes the
        /// controller, while the thread stays alive.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                if (IsVisible)
                {
                    taskalive = true;
                    taskactive = true;
                    if (taskthread == null)
                    {
                        taskthread = new Thread(_Task_StartPoint);
                        taskthread.Name = "切割仿真任务线程";
                        taskthread.Start();
                    }
                    tasksleeper.Set();
                }
                else
                {
                    taskactive = false;
                    if (controllerpopup != null)
                        controllerpopup.IsOpen = false;
                }
            }
        }
        /// <summary>
        /// Keeps the controller strip attached to the bottom edge after every resize.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdateController();
        }

        /// <summary>
        /// Fits the 2D viewport the first time the panel gets a real size. asp is the world units
        /// per pixel needed on the tighter axis, so the whole boundary fits. For a 100x50 boundary
        /// at (0,0) in a 400x400 panel, asp = 0.25, giving a viewport at (-10,-5) of size 120x120,
        /// with the allowed area three times that size around it.
        /// </summary>
        private void UI_Panel2D_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.PreviousSize.Width <= 1 || e.PreviousSize.Height <= 1)//第一帧才会生效 
                if (e.NewSize.Width > 1)
                    if (e.NewSize.Height > 1)
                        if (Is2D)
                        {
                            Rect3D b = GetFullBoundary();
                            if (!b.IsEmpty)
                            {
                                double aspx = b.SizeX / e.NewSize.Width;
                                double aspy = b.SizeY / e.NewSize.Height;
                                double asp = Math.Max(aspx, aspy);
                                float x = (float)(b.X - b.SizeX * 0.1);
                                float y = (float)(b.Y - b.SizeY * 0.1);
                                float width = (float)(asp * e.NewSize.Width * 1.2);
                                float height = (float)(asp * e.NewSize.Height * 1.2);
                                UI_Panel2D.ViewportMaxinum = new RectF(x - width, y - height, width * 3, height * 3);
                                UI_Panel2D.SetViewport(new RectF(x, y, width, height));
                            }
                        }

        }

        private float _last_scalex;
        private float _last_scaley;
        /// <summary>
        /// On each tick the marker delays count down and the markers open once allowed. The time
        /// step comes from real stopwatch time, so late ticks do not slow playback, and the nominal
        /// interval is used only without a stopwatch. previousms is updated even while paused, so
        /// resuming does not jump forward.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (IsVisible)
            {
                if (--ui_now_delayed <= 0)
                    ui_now_delayed = 0;
                if (--ui_now2d_delayed <= 0)
                    ui_now2d_delayed = 0;
                if (ui_now.IsOpen == false && AllowRouteNowOpen())
                    ui_now.IsOpen = true;
                if (ui_now2d.IsOpen == false && AllowRouteNow2DOpen())
                    ui_now2d.IsOpen = true;
            }
            double dtms = 1000.0 / PlayFreq * PlayRate;
            if (stopwatch != null)
            {
                // Example: with PlayRate 2 and a tick arriving 25 ms after the previous one,
                // TimeNow advances by 50.
                dtms = (stopwatch.ElapsedMilliseconds - previousms) * PlayRate;
                previousms = stopwatch.ElapsedMilliseconds;
            }
            if (IsPlaying)
            {
                _ignore_robotexce = false;
                // A step that would reach the end is not partly applied: Cycle restarts at
                // TimeStart and discards the rest of the step, and other modes park at TimeEnd and
                // stop.
                if (TimeNow + dtms >= TimeEnd)
                {
                    if (FillBehavior == FillBehavior.Cycle)
                    {
                        TimeNow = TimeStart;
                        IsPlaying = true;
                    }
                    else
                    {
                        TimeNow = TimeEnd;
                        IsPlaying = false;
                    }
                }
                else
                {
                    TimeNow += dtms;
                    //Cut
                    if (previouscutms + CutTimeSpan < previousms)
                    {
                        AddTask(ui_material2d, Enum_RouteTask.Cut);
                        previouscutms = previousms;
                    }
                }
                _ignore_robotexce = true;
            }
            // The 2D marker is relocated when the 2D zoom has changed since the last tick. The
            // last scale values are stored on every tick, even in 3D mode.
            if (Is2D)
            {
                if (_last_scalex != UI_Panel2D.ScaleX || _last_scaley != UI_Panel2D.ScaleY)
                    ui_now2d?.UpdateLocation();
            }
            _last_scalex = UI_Panel2D.ScaleX;
            _last_scaley = UI_Panel2D.ScaleY;
        }
        /// <summary>
        /// Re-reads the position when the media changes; the time range and view fit are not
        /// recomputed here.
        /// </summary>
        protected virtual void OnMediaUpdated(object sender, EventArgs e)
        {
            UpdateRouteNow();
        }

        /// <summary>
        /// Passes keyboard focus on to the active panel so arrow keys reach UI_Panel2D_KeyDown.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (Is2D)
                Keyboard.Focus(UI_Panel2D);
            else
                Keyboard.Focus(UI_Panel);
        }

        /// <summary>
        /// Opens the controller 200 ms after the pointer enters, re-checking on the UI thread that
        /// the pointer is still over the control, so a quick pass over the panel does not pop it
        /// up.
        /// </summary>
        protected virtual void UI_Panel_GLMouseEnter(object sender, GLCanvas3DMouseEventArgs e)
        {
            if (Is2D)
                return;
            Task.Factory.StartNew(delegate
            {
                Thread.Sleep(200);
                Dispatcher.Invoke(delegate
                {
                    if (IsMouseOver && media != null && media.IsPlayer)
                        controllerpopup.IsOpen = true;
                });
            });
        }

        /// <summary>
        /// Leaving the 3D panel keeps the popup open only if the pointer moved onto the controller
        /// itself.
        /// </summary>
        protected virtual void UI_Panel_GLMouseLeave(object sender, GLCanvas3DMouseEventArgs e)
        {
            if (Is2D)
                return;
            if (media == null)
                return;
            if (!media.IsPlayer)
                return;
            controllerpopup.IsOpen = controller.IsMouseOver;
        }

        protected virtual void UI_Panel_GLMouseDown(object sender, GLCanvas3DMouseEventArgs e)
        {
        }
        protected virtual void UI_Panel_GLMouseWheel(object sender, GLCanvas3DMouseEventArgs e)
        {
        }
        /// <summary>
        /// Entering the controller keeps it open in 3D mode even though the pointer has left the
        /// panel underneath.
        /// </summary>
        protected virtual void Controller_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Is2D)
                return;
            if (media == null)
                return;
            if (!media.IsPlayer)
                return;
            controllerpopup.IsOpen = true;
        }

        /// <summary>
        /// Leaving the controller closes it unless the pointer returned to the 3D panel.
        /// </summary>
        protected virtual void Controller_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Is2D)
                return;
            if (media == null)
                return;
            if (!media.IsPlayer)
                return;
            controllerpopup.IsOpen = UI_Panel.IsMouseOver;
        }

        /// <summary>
        /// Same delayed open for the 2D panel, checking only that the pointer is still over the
        /// control.
        /// </summary>
        protected virtual void UI_Panel2D_MouseEnter(object sender, MouseEventArgs e)
        {
            Task.Factory.StartNew(delegate
            {
                Thread.Sleep(200);
                Dispatcher.Invoke(delegate
                {
                    if (IsMouseOver)
                        controllerpopup.IsOpen = true;
                });
            });
        }

        /// <summary>
        /// Leaving the 2D panel keeps the popup open only if the pointer moved onto the controller.
        /// </summary>
        protected virtual void UI_Panel2D_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!Is2D)
                return;
            controllerpopup.IsOpen = controller.IsMouseOver;
        }

        /// <summary>
        /// While dragging, the viewport shifts by the pixel distance moved since the last event,
        /// with X subtracted and Y added so the two axes map with opposite senses. Otherwise the
        /// world point under the cursor is stored for the wheel zoom.
        /// </summary>
        protected virtual void UI_Panel2D_MouseMove(object sender, MouseEventArgs e)
        {
            if (!Is2D)
                return;
            var point = e.GetPosition(UI_Panel2D);
            Keyboard.Focus(UI_Panel2D);
            if (IsDragingViewport2D)
            {
                UI_Panel2D.SetViewport(new PointF((float)(UI_Panel2D.Viewport.X - (point.X - previousp2d.X)), (float)(UI_Panel2D.Viewport.Y + (point.Y - previousp2d.Y))));
                previousp2d = point;
            }
            else MousePoint2D = UI_Panel2D.Wpf2World(new PointF((float)point.X, (float)point.Y));
        }

        /// <summary>
        /// Zoom is animated around MousePoint2D. A negative wheel delta changes both scales by +25%
        /// of the current scale and a positive one by -20%, while a zero delta does nothing.
        /// </summary>
        protected virtual void UI_Panel2D_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!Is2D)
                return;
            GLCanvasTransformAnim animx = new GLCanvasTransformAnim();
            GLCanvasTransformAnim animy = new GLCanvasTransformAnim();
            animx.E = Enum_GLCanvasTransformAnim.Scale_X;
            animy.E = Enum_GLCanvasTransformAnim.Scale_Y;
            animx.Center = animy.Center = MousePoint2D;
            if (e.Delta < 0)
            {
                animx.LinearAndQuadStop(UI_Panel2D.ScaleX * 0.25f, 5, 10);
                animy.LinearAndQuadStop(UI_Panel2D.ScaleY * 0.25f, 5, 10);
                UI_Panel2D.AnimationPlay(animx);
                UI_Panel2D.AnimationPlay(animy);
            }
            else if (e.Delta > 0)
            {
                animx.LinearAndQuadStop(UI_Panel2D.ScaleX * -0.2f, 5, 10);
                animy.LinearAndQuadStop(UI_Panel2D.ScaleY * -0.2f, 5, 10);
                UI_Panel2D.AnimationPlay(animx);
                UI_Panel2D.AnimationPlay(animy);
            }
        }

        /// <summary>
        /// A drag starts only with the left button, away from the controller and when no drag is
        /// running; capturing the mouse keeps moves and the release reaching this panel even
        /// outside it.
        /// </summary>
        protected virtual void UI_Panel2D_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!Is2D)
                return;
            if (e.ChangedButton == MouseButton.Left && !controller.IsMouseOver && !IsDragingViewport2D)
            {
                IsDragingViewport2D = true;
                previousp2d = e.GetPosition(UI_Panel2D);
                UI_Panel2D.CaptureMouse();
            }
        }

        /// <summary>
        /// No Is2D check here, so a drag still ends correctly if the mode switched mid-drag.
        /// </summary>
        protected virtual void UI_Panel2D_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && IsDragingViewport2D)
            {
                UI_Panel2D.ReleaseMouseCapture();
                IsDragingViewport2D = false;
            }
        }
        /// <summary>
        /// Unmodified arrow keys pan by 100 divided by the current scale, so a ScaleX of 2 pans 50
        /// units. Marking the event handled keeps the keys from also moving focus.
        /// </summary>
        private void UI_Panel2D_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
            case Key.Left:
                if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    e.Handled = true;
                    GLCanvasTransformAnim anim = new GLCanvasTransformAnim();
                    anim.E = Enum_GLCanvasTransformAnim.Translate_X;
                    anim.LinearAndQuadStop(-100.0f / UI_Panel2D.ScaleX, 10, 10);
                    UI_Panel2D.AnimationPlay(anim);
                }
                break;
            case Key.Right:
                if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    e.Handled = true;
                    GLCanvasTransformAnim anim = new GLCanvasTransformAnim();
                    anim.E = Enum_GLCanvasTransformAnim.Translate_X;
                    anim.LinearAndQuadStop(100.0f / UI_Panel2D.ScaleX, 10, 10);
                    UI_Panel2D.AnimationPlay(anim);
                }
                break;
            case Key.Up:
                if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    e.Handled = true;
                    GLCanvasTransformAnim anim = new GLCanvasTransformAnim();
                    anim.E = Enum_GLCanvasTransformAnim.Translate_Y;
                    anim.LinearAndQuadStop(100.0f / UI_Panel2D.ScaleY, 10, 10);
                    UI_Panel2D.AnimationPlay(anim);
                }
                break;
            case Key.Down:
                if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    e.Handled = true;
                    GLCanvasTransformAnim anim = new GLCanvasTransformAnim();
                    anim.E = Enum_GLCanvasTransformAnim.Translate_Y;
                    anim.LinearAndQuadStop(-100.0f / UI_Panel2D.ScaleY, 10, 10);
                    UI_Panel2D.AnimationPlay(anim);
                }
                break;
            }
        }

        /// <summary>
        /// Runs the three simulator commands. Restoring the material queues a rebuild on the
        /// worker. Importing loads a CAD file chosen by the user, builds a shape inside the current
        /// material rectangle and cuts it as the expected shape. Exporting passes the media to
        /// App.MC.
        /// </summary>
        private void Command_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            switch (MCommand.Get(e.Command)?.E)
            {
                case Enum_MUICommand.UDV_RouteSimulator_RecoverMaterial:
                    {
                        AddTask(ui_material2d, Enum_RouteTask.RebuildModel);
                    }
                    break;
                case Enum_MUICommand.UDV_RouteSimulator_ImportMaterialExpectedShape:
                    {
                        try
                        {
                            // This local shadows the field; the theme view is used to store the
                            // shape, while the field is still used for Material.
                            var media = this.media as IUDVThemeMedia;
                            if (media == null)
                                return;
                            var loca = this.media.Material.Location;
                            var rect = new System.Windows.Rect(loca.X, loca.Y, loca.SizeX, loca.SizeY);
                            bool isok;
                            var FileName = App.MC.ShowOpenCADDialog(out isok);
                            if (isok == false)
                                return;
                            var builder = App.MC.OpenExternalCAD(FileName).AutoSort().CreateBuilder(2.0);
                            var gshape = App.MC.CreateGMaterial(builder, true, rect, true);
                            media.ExpectedShape = gshape;
                            media.KnifeCutExpectedShape();
                        }
                        catch (Exception ec)
                        {
                            App.MW.ShowUnder(ec.Message, Enum_MessageBoxIcon.BadNews);
                        }
                    }
                    break;
                case Enum_MUICommand.UDV_RouteSimulator_ExportMotionData:
                    {
                        App.MC.Export(this.media);
                    }
                    break;
            }
        }
        /// <summary>
        /// Restoring needs a media with a material; importing and exporting need theme media.
        /// </summary>
        private void Command_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            switch (MCommand.Get(e.Command)?.E)
            {
                case Enum_MUICommand.UDV_RouteSimulator_RecoverMaterial:
                    {
                        e.CanExecute = media?.Material != null;
                    }
                    break;
                case Enum_MUICommand.UDV_RouteSimulator_ImportMaterialExpectedShape:
                    {
                        e.CanExecute = this.media is IUDVThemeMedia;
                    }
                    break;
                case Enum_MUICommand.UDV_RouteSimulator_ExportMotionData:
                    {
                        e.CanExecute = this.media is IUDVThemeMedia;
                    }
                    break;
            }
        }
    }
}
