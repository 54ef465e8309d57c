/*
 * A user control that shows the message of an IStError taken from its DataContext, and fades and
 * places itself beside a rectangle inside its parent. Any change to Tick, TickMax or Rect goes
 * through UpdateTick. UpdateTick sets the opacity to Tick divided by TickMax and collapses the
 * control when Tick is 0. When the parent is a FrameworkElement, it also picks a position and a
 * maximum size from the free space around Rect.
 */
using Draverio.Common.Programs.CodeSys.STs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CodeSys.STs {
    /// <summary>
    /// PouTooltip.xaml の相互作用ロジック
    /// </summary>
    public partial class PouTooltip : UserControl{

        public PouTooltip() {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
                nameof(Tick),
                typeof(int),
                typeof(PouTooltip),
                new PropertyMetadata(0, PouTooltip.OnPropertyChanged_Tick)
            );
        public int Tick {
            get {
                return (int)this.GetValue(PouTooltip.TickProperty);
            }
            set {
                this.SetValue(PouTooltip.TickProperty, value);
            }
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouTooltip) ((PouTooltip)d).OnTickChanged(e);
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        /// <summary>
        /// TickMax defaults to 10, so with the defaults a Tick of 5 gives half opacity and a Tick
        /// of 10 gives full opacity.
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
                nameof(TickMax),
                typeof(int),
                typeof(PouTooltip),
                new PropertyMetadata(10, PouTooltip.OnPropertyChanged_TickMax)
            );
        public int TickMax {
            get {
                return (int)this.GetValue(PouTooltip.TickMaxProperty);
            }
            set {
                this.SetValue(PouTooltip.TickMaxProperty, value);
            }
        }
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouTooltip) ((PouTooltip)d).OnTickMaxChanged(e);
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        /// <summary>
        /// Rect is the area the tooltip is placed against, in the parent's coordinates. Its default
        /// is a zero-size rectangle at the origin.
        /// </summary>
        public static readonly DependencyProperty RectProperty = DependencyProperty.Register(
                nameof(Rect),
                typeof(Rect),
                typeof(PouTooltip),
                new PropertyMetadata(new Rect(), PouTooltip.OnPropertyChanged_Rect)
            );
        public Rect Rect {
            get {
                return (Rect)this.GetValue(PouTooltip.RectProperty);
            }
            set {
                this.SetValue(PouTooltip.RectProperty, value);
            }
        }
        private static void OnPropertyChanged_Rect(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouTooltip) ((PouTooltip)d).OnRectChanged(e);
        }
        protected virtual void OnRectChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        /// <summary>
        /// Opacity is the ratio Tick / TickMax, computed in double; for example, Tick 3 with
        /// TickMax 10 gives 0.3. A Tick of 0 collapses the control, so it takes no layout space.
        /// </summary>
        protected void UpdateTick() {
            this.Opacity = (double)this.Tick / this.TickMax;
            this.Visibility = this.Tick == 0 ? Visibility.Collapsed : Visibility.Visible;
            if (this.Parent is FrameworkElement) {
                FrameworkElement fe = (FrameworkElement)this.Parent;
                // w1 is the width from the parent's left edge to Rect's right edge, and w2 is the
                // width from Rect's left edge to the parent's right edge. h1 is the space above
                // Rect and h2 is the space below it. The larger value on each axis becomes the
                // maximum size.
                double w1 = this.Rect.Right;
                double w2 = fe.ActualWidth - this.Rect.Left;
                double h1 = this.Rect.Top;
                double h2 = fe.ActualHeight - this.Rect.Bottom;
                double w = Math.Max(w1, w2);
                double h = Math.Max(h1, h2);
                // The tooltip opens right and down from Rect. It flips to end at Rect's right
                // edge, or above Rect's top, when it is larger than the space on that side.
                // Example: a parent 400 wide, Rect from 300 to 350 and a tooltip 150 wide give w2
                // = 100, which is less than 150, so the left edge is 350 - 150 = 200.
                double a = this.ActualWidth > w2 ? this.Rect.Right - this.ActualWidth : this.Rect.Left;
                double b = this.ActualHeight > h2 ? this.Rect.Top - this.ActualHeight : this.Rect.Bottom;
                // These attached Canvas properties only move the control when its parent lays out
                // children as a Canvas.
                Canvas.SetLeft(this, a);
                Canvas.SetTop(this, b);
                this.MaxWidth = w;
                this.MaxHeight = h;
            }
        }

        /// <summary>
        /// When the DataContext changes to an IStError, the content becomes its Message string. Any
        /// other DataContext leaves the previous content in place.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if (e.Property == UserControl.DataContextProperty) {
                if (this.DataContext is IStError) {
                    IStError error = (IStError)this.DataContext;
                    this.Content = error.Message;
                }
            }
        }
    }
}
