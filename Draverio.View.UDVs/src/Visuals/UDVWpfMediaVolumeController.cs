/*
 * A vertical volume slider where the top of the track means 1 and the bottom means 0. A left press
 * captures the mouse and sets Volume from the pointer's Y. While the capture lasts, each move does
 * the same, and any release frees the capture. Volume is written directly, and each change
 * repaints the track and its horizontal thumb.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// The mouse capture serves as the drag state, so this class has no separate dragging property.
    /// </summary>
    public class UDVWpfMediaVolumeController : Control
    {

        #region プロパティ（Volume）
        public double Volume
        {
            get
            {
                return (double)GetValue(VolumeProperty);
            }
            set
            {
                SetValue(VolumeProperty, value);
            }
        }

        /// <summary>
        /// The default of 0 puts the thumb at the bottom of the track. Drag writes only values from
        /// 0 to 1.
        /// </summary>
        public static readonly DependencyProperty VolumeProperty = DependencyProperty.Register(
            nameof(Volume),
            typeof(double),
            typeof(UDVWpfMediaVolumeController),
            new PropertyMetadata(0.0, OnPropertyChanged_Volume)
            );

        private static void OnPropertyChanged_Volume(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaVolumeController)
            {
                ((UDVWpfMediaVolumeController)d).OnVolumeChanged(e);
            }
        }

        protected virtual void OnVolumeChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
        #endregion

        /// <summary>
        /// The track keeps the full width and loses 4 at the top and 4 at the bottom. It is Empty
        /// when the width is 0 or the height is 8 or less.
        /// </summary>
        protected Rect GetThumbRect()
        {
            double x = 0;
            double y = 4;
            double w = ActualWidth;
            double h = ActualHeight - 8;

            if (w <= 0) { return Rect.Empty; }
            if (h <= 0) { return Rect.Empty; }
            return new Rect(x, y, w, h);
        }

        /// <summary>
        /// Y is measured from the track top, clamped to the track, scaled to 0..1 and then
        /// inverted. With the track at y 4 and height 92, a pointer at 27 gives 23 / 92 = 0.25 and
        /// Volume 0.75.
        /// </summary>
        protected void Drag(MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            Rect circ = GetThumbRect();
            if (circ.IsEmpty) { return; }
            double value = pos.Y - circ.Y;
            value = Math.Max(value, 0);
            value = Math.Min(value, circ.Height);
            value /= circ.Height;
            Volume = 1 - value;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            double w = ActualWidth;
            double h = ActualHeight;
            Brush back = Background;
            Brush fore = Foreground;

            if (w < 1) { return; }
            if (h < 1) { return; }

            ctx.DrawRectangle(back, null, new Rect(0, 0, w, h));

            Rect circ = GetThumbRect();
            if (circ.IsEmpty == false)
            {
                double wThumb = 4;
                double hThumb = 14;
                double thumbW = 6;
                // ty is the top of the 6-high thumb, centred on the point Volume of the way up
                // from circ.Bottom. With bottom 96, height 92 and Volume 0.75, ty = 96 - 3 - 69 =
                // 24.
                double ty = circ.Bottom - thumbW / 2 - circ.Height * Volume;
                // wThumb is the track line's width and hThumb the thumb's width, and both are
                // centred horizontally.
                ctx.DrawRectangle(fore, null, new Rect(circ.X + (circ.Width - wThumb) / 2, circ.Y, wThumb, circ.Height));
                ctx.DrawRectangle(fore, null, new Rect(circ.X + (circ.Width - hThumb) / 2, ty, hThumb, thumbW));
            }

        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ChangedButton == MouseButton.Left)
            {
                // Capture keeps move and up events coming when the pointer leaves the control. The
                // press is also passed to Drag, so a click sets Volume at once.
                CaptureMouse();
                this.Drag(e);
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // Any button release frees the capture, which ends the drag.
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only captured moves change Volume, so hovering alone does nothing.
            if (IsMouseCaptured)
            {
                this.Drag(e);
            }
        }
    }
}
