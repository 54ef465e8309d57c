/*
 * Interpolates a rectangle between Source and Target by the fraction Tick / TickMax. It places
 * this view on its parent canvas, resizes it and fades its border from opaque toward
 * half-transparent grey. Each change to Source, Target, Tick or TickMax goes from a static
 * callback to a virtual handler that calls UpdateTick, so an animation is driven by stepping Tick
 * from 0 up to TickMax. IsOpen sets visibility directly, and UpdateTick checks it again together
 * with the final frame. Message is stored as a dependency property, and its change handler does
 * nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common;

namespace Draverio.Dialogs {
    partial class BackworkAnimationView {

        #region 依赖属性库

        /// <summary>
        /// 此依赖属性用于公开一个开关，指示是否需要打开后台动画.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen",
            typeof(Boolean),
            typeof(BackworkAnimationView),
            new PropertyMetadata(false, OnPropertyChanged_IsOpen)
        );
        /// <summary>
        /// 此依赖属性用于公开一个源矩形，指示所拥有的窗口范围.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source",
            typeof(Rect),
            typeof(BackworkAnimationView),
            new PropertyMetadata(new Rect(), OnPropertyChanged_Source)
        );
        /// <summary>
        /// 此依赖属性用于公开一个目标矩形，指示期望的目标窗口范围.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            "Target",
            typeof(Rect),
            typeof(BackworkAnimationView),
            new PropertyMetadata(new Rect(), OnPropertyChanged_Target)
        );
        /// <summary>
        /// 此依赖属性用于公开当前帧刻度，指示当前动画进行到哪一帧.
        /// </summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
            "Tick",
            typeof(Int32),
            typeof(BackworkAnimationView),
            new PropertyMetadata(0, OnPropertyChanged_Tick)
        );
        /// <summary>
        /// 此依赖属性用于公开最大刻度，指示当前动画的最大帧数.
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
            "TickMax",
            typeof(Int32),
            typeof(BackworkAnimationView),
            new PropertyMetadata(20, OnPropertyChanged_TickMax)
        );
        /// <summary>
        /// 此依赖属性用于公开一个提示消息，指示需要提示的消息字符串.
        /// </summary>
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message",
            typeof(String),
            typeof(BackworkAnimationView),
            new PropertyMetadata(String.Empty, OnPropertyChanged_Message)
        );

        #endregion
        #region 属性

        /// <summary>
        /// 指示是否需要打开后台动画.
        /// </summary>
        public Boolean IsOpen {
            get { return (Boolean)this.GetValue(IsOpenProperty); }
            set { this.SetValue(IsOpenProperty, value); }
        }
        /// <summary>
        /// WPF passes the object whose value changed. The type test guards the cast, so instances
        /// of derived classes also reach the virtual handler, which they may override.
        /// </summary>
        static void OnPropertyChanged_IsOpen(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is BackworkAnimationView) {
                ((BackworkAnimationView)d).OnIsOpenChanged(e);
            }
        }
        /// <summary>
        /// <see cref="Draverio.Dialogs.BackworkAnimationView.IsOpen" />依赖属性的更改事件.
        /// </summary>
        protected virtual void OnIsOpenChanged(DependencyPropertyChangedEventArgs e) {
            // Only IsOpen is considered here, and the Tick == TickMax test lives in UpdateTick.
            // Opening the view at the final frame therefore shows it until Source, Target, Tick or
            // TickMax changes again.
            base.Visibility = this.IsOpen ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// 指示所拥有的窗口范围.
        /// </summary>
        public Rect Source {
            get { return (Rect)this.GetValue(SourceProperty); }
            set { this.SetValue(SourceProperty, value); }
        }
        static void OnPropertyChanged_Source(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is BackworkAnimationView) {
                ((BackworkAnimationView)d).OnSourceChanged(e);
            }
        }
        /// <summary>
        /// <see cref="Draverio.Dialogs.BackworkAnimationView.Source" />依赖属性的更改事件.
        /// </summary>
        protected virtual void OnSourceChanged(DependencyPropertyChangedEventArgs e) {
            // Moving either endpoint redraws the current frame at once instead of waiting for the
            // next Tick.
            this.UpdateTick();
        }

        /// <summary>
        /// 指示期望的目标窗口范围.
        /// </summary>
        public Rect Target {
            get { return (Rect)this.GetValue(TargetProperty); }
            set { this.SetValue(TargetProperty, value); }
        }
        static void OnPropertyChanged_Target(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is BackworkAnimationView) {
                ((BackworkAnimationView)d).OnTargetChanged(e);
            }
        }
        /// <summary>
        /// <see cref="Draverio.Dialogs.BackworkAnimationView.Target" />依赖属性的更改事件.
        /// </summary>
        protected virtual void OnTargetChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        /// <summary>
        /// 指示当前动画进行到哪一帧.
        /// </summary>
        public Int32 Tick {
            get { return (Int32)this.GetValue(TickProperty); }
            set { this.SetValue(TickProperty, value); }
        }
        static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is BackworkAnimationView) {
                ((BackworkAnimationView)d).OnTickChanged(e);
            }
        }
        /// <summary>
        /// <see cref="Draverio.Dialogs.BackworkAnimationView.Tick" />依赖属性的更改事件.
        /// </summary>
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e) {
            // Each new Tick value renders one frame. Assigning the value already held raises no
            // change callback, so nothing is redrawn.
            this.UpdateTick();
        }

        /// <summary>
        /// 指示当前动画的最大帧数.
        /// </summary>
        public Int32 TickMax {
            get { return (Int32)this.GetValue(TickMaxProperty); }
            set { this.SetValue(TickMaxProperty, value); }
        }
        static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is BackworkAnimationView) {
                ((BackworkAnimationView)d).OnTickMaxChanged(e);
            }
        }
        /// <summary>
        /// <see cref="Draverio.Dialogs.BackworkAnimationView.TickMax" />依赖属性的更改事件.
        /// </summary>
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e) {
            // Changing TickMax rescales the same Tick: Tick 10 is the midpoint when TickMax is 20
            // but the final frame when TickMax is 10.
            this.UpdateTick();
        }

        /// <summary>
        /// 指示需要提示的消息字符串.
        /// </summary>
        public String Message {
            get { return (String)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }
        static void OnPropertyChanged_Message(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is BackworkAnimationView) {
                ((BackworkAnimationView)d).OnMessageChanged(e);
            }
        }
        /// <summary>
        /// <see cref="Draverio.Dialogs.BackworkAnimationView.Message" />依赖属性的更改事件.
        /// </summary>
        protected virtual void OnMessageChanged(DependencyPropertyChangedEventArgs e) {
        }

        #endregion

        /// <summary>
        /// 更新动画的帧.
        /// </summary>
        public void UpdateTick() {
            // The left operand is Double, so the product and the division are floating point.
            // Example: Source.X 0, Target.X 200, Tick 5, TickMax 20 gives 0 + 200 * 5 / 20 = 50.
            // Tick 0 yields the Source edge and Tick == TickMax yields the Target edge.
            Double l = this.Source.X + (this.Target.X - this.Source.X) * this.Tick / this.TickMax;
            Double t = this.Source.Y + (this.Target.Y - this.Source.Y) * this.Tick / this.TickMax;
            // Width and height blend with the same fraction, so the size changes in step with the
            // position.
            Double w = this.Source.Width + (this.Target.Width - this.Source.Width) * this.Tick / this.TickMax;
            Double h = this.Source.Height + (this.Target.Height - this.Source.Height) * this.Tick / this.TickMax;
            // Alpha uses Int32 arithmetic truncated toward zero, so TickMax must not be zero here.
            // It falls from 255 at Tick 0 to 127 at Tick == TickMax. For Tick 5 of 20 it gives 255
            // - 640 / 20 = 223.
            SolidColorBrush color = new SolidColorBrush(Color.FromArgb(
                (Byte)(255 - 128 * this.Tick / this.TickMax), 0x40, 0x40, 0x40));
            // These attached values place the view only when its parent is a Canvas.
            Canvas.SetLeft(this, l);
            Canvas.SetTop(this, t);
            // Explicit Width and Height override the size that layout would otherwise give the
            // control.
            this.Width = w;
            this.Height = h;
            // Freezing makes the brush read-only, so WPF does no change tracking on it. A new
            // brush is built for every frame, so no brush is changed after it is assigned.
            color.Freeze();
            this.UI_Border.BorderBrush = color;
            // This runs on every change to Source, Target, Tick or TickMax. It shows the view
            // only while IsOpen is true, and the final frame hides it again.
            this.Visibility = !this.IsOpen || this.Tick == this.TickMax ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
