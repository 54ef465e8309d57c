/*
 * A button that paints itself in OnRender. While IsPlaying is true it shows a pause glyph of two
 * bars, and otherwise a right-pointing triangle. Its background and glyph brushes come from
 * Background and Foreground, replaced by the Pressed pair while pressed or by the MouseOver pair
 * while hovered. Each brush property and IsPlaying pass through a static change callback to a
 * virtual hook that calls InvalidateVisual. OnPropertyChanged does the same for pressed, hover and
 * the base brushes, so any state change leads to a repaint. Resizes also repaint, since the glyph
 * is centred from the current size.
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
    /// メディア再生ボタン
    /// </summary>
    public class UDVWpfMediaPlayButton : ButtonBase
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
        /// Defaults to Brushes.White, and changes go through OnPropertyChanged_MouseOverBackground
        /// so the button repaints with the new brush.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register(
            nameof(MouseOverBackground),
            typeof(Brush),
            typeof(UDVWpfMediaPlayButton),
            new PropertyMetadata(Brushes.White, OnPropertyChanged_MouseOverBackground)
            );

        private static void OnPropertyChanged_MouseOverBackground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The check guards the cast, and the call lands on the virtual instance hook so a
            // derived class can override the reaction.
            if (d is UDVWpfMediaPlayButton)
            {
                ((UDVWpfMediaPlayButton)d).OnMouseOverBackgroundChanged(e);
            }
        }

        /// <summary>
        /// The base behaviour only schedules a new OnRender pass, which reads the brush again.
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
        /// Defaults to Brushes.Black, the opposite of the MouseOverBackground default.
        /// </summary>
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register(
            nameof(MouseOverForeground),
            typeof(Brush),
            typeof(UDVWpfMediaPlayButton),
            new PropertyMetadata(Brushes.Black, OnPropertyChanged_MouseOverForeground)
            );

        private static void OnPropertyChanged_MouseOverForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaPlayButton)
            {
                ((UDVWpfMediaPlayButton)d).OnMouseOverForegroundChanged(e);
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
        /// Pressed defaults are a black background with a white glyph, the inverse of the hover
        /// defaults (white background, black glyph).
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register(
            nameof(PressedBackground),
            typeof(Brush),
            typeof(UDVWpfMediaPlayButton),
            new PropertyMetadata(Brushes.Black, OnPropertyChanged_PressedBackground)
            );

        private static void OnPropertyChanged_PressedBackground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaPlayButton)
            {
                ((UDVWpfMediaPlayButton)d).OnPressedBackgroundChanged(e);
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
            typeof(UDVWpfMediaPlayButton),
            new PropertyMetadata(Brushes.White, OnPropertyChanged_PressedForeground)
            );

        private static void OnPropertyChanged_PressedForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaPlayButton)
            {
                ((UDVWpfMediaPlayButton)d).OnPressedForegroundChanged(e);
            }
        }

        protected virtual void OnPressedForegroundChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
        #endregion

        #region プロパティ（IsPlaying）
        /// <summary>
        /// 再生時フラグ
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return (bool)GetValue(IsPlayingProperty);
            }
            set
            {
                SetValue(IsPlayingProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false, so a new button shows the play triangle until IsPlaying is set.
        /// </summary>
        public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register(
            nameof(IsPlaying),
            typeof(bool),
            typeof(UDVWpfMediaPlayButton),
            new PropertyMetadata(false, OnPropertyChanged_IsPlaying)
            );

        private static void OnPropertyChanged_IsPlaying(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaPlayButton)
            {
                ((UDVWpfMediaPlayButton)d).OnIsPlayingChanged(e);
            }
        }

        /// <summary>
        /// Switching IsPlaying swaps between the triangle and the two bars on the next render.
        /// </summary>
        protected virtual void OnIsPlayingChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
        #endregion

        /// <summary>
        /// IsPressed and IsMouseOver belong to base classes and have no callback here. Their
        /// changes, and changes to the inherited Background and Foreground, are caught in this
        /// override and trigger a repaint.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if(e.Property == ButtonBase.IsPressedProperty | e.Property == UIElement.IsMouseOverProperty | e.Property == Control.BackgroundProperty | e.Property == Control.ForegroundProperty)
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

            // Nothing is drawn while either dimension is below one unit, for example before the
            // first layout pass when ActualWidth is 0.
            if (w < 1) { return; }
            if (h < 1) { return; }

            // Pressed is tested first, so a pressed button under the mouse uses the Pressed
            // brushes. The base Background and Foreground are used only when neither state holds.
            if(IsPressed)
            {
                back = this.PressedBackground;
                fore = this.PressedForeground;
            }
            else if(IsMouseOver)
            {
                back = this.MouseOverBackground;
                fore = this.MouseOverForeground;
            }

            // The whole area is filled first so the glyph is painted on top of it.
            ctx.DrawRectangle(back, null, new Rect(0, 0, w, h));

            if(IsPlaying)
            {
                // The pause glyph has fixed sizes: two bars 6 wide and 16 high with a gap of 4, so
                // the pair spans 16. For a 40 by 30 button, barOutX = (40 - 12 - 4) / 2 = 12,
                // barInX = 12 + 6 + 4 = 22 and barY = (30 - 16) / 2 = 7.
                double barW = 6;
                double space = 4;
                double barH = 16;
                double barOutX = (w - barW * 2 - space) / 2;
                double barInX = barOutX + barW + space;
                double barY = (h - barH) / 2;
                ctx.DrawRectangle(fore, null, new Rect(barOutX, barY, barW, barH));
                ctx.DrawRectangle(fore, null, new Rect(barInX, barY, barW, barH));
            }
            else
            {
                // The triangle fills a centred 16 by 16 box, and cw and ch hold its right and
                // bottom coordinates, not sizes. For a 40 by 30 button, cx = 12, cw = 28, cy = 7
                // and ch = 23. The left edge runs from (12, 7) to (12, 23), and the tip is at (28,
                // 15).
                double deltaW = 16;
                double deltaH = 16;
                double cx = (w - deltaW) / 2;
                double cw = cx + deltaW;
                double cy = (h - deltaH) / 2;
                double ch = cy + deltaH;
                // The figure is closed and its segments are unstroked. DrawGeometry gets no pen,
                // so only the fill in the foreground brush shows.
                PathGeometry geo = new PathGeometry(new PathFigure[]
                {
                    new PathFigure(new Point(cx, cy), new PathSegment[]
                    {
                        new LineSegment(new Point(cw, cy + deltaH / 2), false),
                        new LineSegment(new Point(cx, ch), false)
                    }, true)
                });
                ctx.DrawGeometry(fore, null, geo);
            }

        }

        /// <summary>
        /// Both glyphs are positioned from ActualWidth and ActualHeight, so a size change must
        /// repaint.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }
    }
}
