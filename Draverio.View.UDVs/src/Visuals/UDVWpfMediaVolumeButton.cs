/*
 * A button that strokes a speaker outline and three sound-wave arcs. It uses the same brush choice
 * as the play button: the Pressed brushes while pressed, the MouseOver brushes while hovered, and
 * otherwise Background and Foreground. Each brush property's change callback forwards to a virtual
 * hook that repaints. OnPropertyChanged repaints on changes to IsPressed, IsMouseOver, Background
 * and Foreground. The icon is built at fixed coordinates each render, then moved so its bounds sit
 * in the centre of the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// メディア音量ボタン
    /// </summary>
    public class UDVWpfMediaVolumeButton : ButtonBase
    {

        #region プロパティ（MouseOverBackground）
        /// <summary>
        /// マウス重ね合わせ時の背景
        /// </summary>
        public Brush MouseOverBackground
        {
            get
            {
                return (Brush)GetValue(MouseOverBackgroundProperty);
            }
            set
            {
                SetValue(MouseOverBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Brushes.White, and changes route to OnMouseOverBackgroundChanged for a
        /// repaint.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register(
            nameof(MouseOverBackground),
            typeof(Brush),
            typeof(UDVWpfMediaVolumeButton),
            new PropertyMetadata(Brushes.White, OnPropertyChanged_MouseOverBackground)
            );

        /// <summary>
        /// The check guards the cast before calling the virtual instance hook.
        /// </summary>
        private static void OnPropertyChanged_MouseOverBackground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaVolumeButton)
            {
                ((UDVWpfMediaVolumeButton)d).OnMouseOverBackgroundChanged(e);
            }
        }

        /// <summary>
        /// The base behaviour only schedules a new OnRender pass.
        /// </summary>
        protected virtual void OnMouseOverBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
        #endregion

        #region プロパティ（MouseOverForeground）
        /// <summary>
        /// マウス重ね合わせ時の色
        /// </summary>
        public Brush MouseOverForeground
        {
            get
            {
                return (Brush)GetValue(MouseOverForegroundProperty);
            }
            set
            {
                SetValue(MouseOverForegroundProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Brushes.Black, the opposite of the hover background.
        /// </summary>
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register(
            nameof(MouseOverForeground),
            typeof(Brush),
            typeof(UDVWpfMediaVolumeButton),
            new PropertyMetadata(Brushes.Black, OnPropertyChanged_MouseOverForeground)
            );

        private static void OnPropertyChanged_MouseOverForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaVolumeButton)
            {
                ((UDVWpfMediaVolumeButton)d).OnMouseOverForegroundChanged(e);
            }
        }

        protected virtual void OnMouseOverForegroundChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
        #endregion

        #region プロパティ（PressedBackground）
        /// <summary>
        /// 押下時の背景
        /// </summary>
        public Brush PressedBackground
        {
            get
            {
                return (Brush)GetValue(PressedBackgroundProperty);
            }
            set
            {
                SetValue(PressedBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Pressed defaults are a black background with a white stroke, the inverse of the hover
        /// defaults.
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register(
            nameof(PressedBackground),
            typeof(Brush),
            typeof(UDVWpfMediaVolumeButton),
            new PropertyMetadata(Brushes.Black, OnPropertyChanged_PressedBackground)
            );

        private static void OnPropertyChanged_PressedBackground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaVolumeButton)
            {
                ((UDVWpfMediaVolumeButton)d).OnPressedBackgroundChanged(e);
            }
        }

        protected virtual void OnPressedBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
        #endregion

        #region プロパティ（PressedForeground）
        /// <summary>
        /// 押下時の色
        /// </summary>
        public Brush PressedForeground
        {
            get
            {
                return (Brush)GetValue(PressedForegroundProperty);
            }
            set
            {
                SetValue(PressedForegroundProperty, value);
            }
        }

        public static readonly DependencyProperty PressedForegroundProperty = DependencyProperty.Register(
            nameof(PressedForeground),
            typeof(Brush),
            typeof(UDVWpfMediaVolumeButton),
            new PropertyMetadata(Brushes.White, OnPropertyChanged_PressedForeground)
            );

        private static void OnPropertyChanged_PressedForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaVolumeButton)
            {
                ((UDVWpfMediaVolumeButton)d).OnPressedForegroundChanged(e);
            }
        }

        protected virtual void OnPressedForegroundChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
        #endregion

        /// <summary>
        /// Pressed and hover state come from base-class properties, so their changes are caught
        /// here, along with the base brushes, to trigger a repaint.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ButtonBase.IsPressedProperty | e.Property == UIElement.IsMouseOverProperty | e.Property == Control.BackgroundProperty | e.Property == Control.ForegroundProperty)
            {
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            double w = ActualWidth;
            double h = ActualHeight;
            Brush back = Background;
            Brush fore = Foreground;

            // Nothing is drawn while either dimension is below one unit, such as before the first
            // layout pass.
            if (w < 1) { return; }
            if (h < 1) { return; }

            // Pressed wins over hover. The base brushes are used only when neither state holds.
            if (IsPressed)
            {
                back = this.PressedBackground;
                fore = this.PressedForeground;
            }
            else if (IsMouseOver)
            {
                back = this.MouseOverBackground;
                fore = this.MouseOverForeground;
            }

            // The whole area is filled first so the outline is drawn on top.
            ctx.DrawRectangle(back, null, new Rect(0, 0, w, h));
            // The geometry is rebuilt on every render rather than cached. Its figures are not
            // filled, so only the pen outline appears.
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext g = geometry.Open())
            {
                // The speaker is one closed figure of six points, spanning x 2 to 8 and y 3 to 12.
                g.BeginFigure(new Point(2, 6), false, true);
                g.LineTo(new Point(5, 6), true, false);
                g.LineTo(new Point(8, 3), true, false);
                g.LineTo(new Point(8, 12), true, false);
                g.LineTo(new Point(5, 9), true, false);
                g.LineTo(new Point(2, 9), true, false);
                // Three open arcs to the right of the speaker, with radii 4, 6 and 8 and chords 3,
                // 7 and 11 tall. Each runs clockwise from its top point to its bottom point as a
                // small arc, so it bulges to the right.
                g.BeginFigure(new Point(10, 6), false, false);
                g.ArcTo(new Point(10, 9), new Size(4, 4), 0, false, SweepDirection.Clockwise, true, false);
                g.BeginFigure(new Point(12, 4), false, false);
                g.ArcTo(new Point(12, 11), new Size(6, 6), 0, false, SweepDirection.Clockwise, true, false);
                g.BeginFigure(new Point(14, 2), false, false);
                g.ArcTo(new Point(14, 13), new Size(8, 8), 0, false, SweepDirection.Clockwise, true, false);
            }
            // Bounds covers the figures before the transform. Subtracting Bounds.X and Bounds.Y
            // moves the top-left corner to the origin, and the first term centres the icon. For
            // example, bounds starting at x 2 with width 14 in a 30-wide button give an X offset
            // of (30 - 14) / 2 - 2 = 6.
            geometry.Transform = new TranslateTransform((w - geometry.Bounds.Width) / 2 - geometry.Bounds.X, (h - geometry.Bounds.Height) / 2 - geometry.Bounds.Y);
            // A null fill with a 2-wide pen in the chosen foreground brush draws the outline only.
            ctx.DrawGeometry(null, new Pen(fore, 2), geometry);

        }

        /// <summary>
        /// The icon is centred from the current size, so a resize must repaint.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }
    }
}
