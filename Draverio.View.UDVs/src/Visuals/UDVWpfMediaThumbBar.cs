/*
 * A seek bar that paints the elapsed and total times as m:ss text at its left and right ends, with
 * a track and a movable thumb between them. The two strings are cached as FormattedText in
 * ft_ctime and ft_ttime. They are rebuilt whenever CurrentTime, TotalTime or a font or brush
 * property changes. GetThumbRect sizes the track from their widths, so the text must be rebuilt
 * before the track is measured. A left press captures the mouse and sets IsThumbDragging, and each
 * move while dragging raises Dragged with the pointer position as a fraction of the track. The
 * control never changes CurrentTime itself.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// メディア時間バー
    /// </summary>
    public class UDVWpfMediaThumbBar : Control
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UDVWpfMediaThumbBar() : base()
        {
            // Built here so GetThumbRect and OnRender have text widths before any property
            // changes. Both start from the default of 0, which formats as 0:00.
            ft_ctime = GetTimeFormattedText(CurrentTime);
            ft_ttime = GetTimeFormattedText(TotalTime);
        }

        #region プロパティ（CurrentTime）
        /// <summary>
        /// 再生位置
        /// </summary>
        public double CurrentTime
        {
            get
            {
                return (double)GetValue(CurrentTimeProperty);
            }
            set
            {
                SetValue(CurrentTimeProperty, value);
            }
        }

        /// <summary>
        /// GetTimeFormattedText reads this value as seconds. The default is 0.0.
        /// </summary>
        public static readonly DependencyProperty CurrentTimeProperty = DependencyProperty.Register(
            nameof(CurrentTime),
            typeof(double),
            typeof(UDVWpfMediaThumbBar),
            new PropertyMetadata(0.0, OnPropertyChanged_CurrentTime)
            );

        private static void OnPropertyChanged_CurrentTime(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaThumbBar)
            {
                ((UDVWpfMediaThumbBar)d).OnCurrentTimeChanged(e);
            }
        }

        protected virtual void OnCurrentTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The text is rebuilt before the repaint because the track's left edge and width
            // depend on ft_ctime's width.
            ft_ctime = GetTimeFormattedText(CurrentTime);
            InvalidateVisual();
        }
        #endregion

        #region プロパティ（TotalTime）
        /// <summary>
        /// 総再生時間
        /// </summary>
        public double TotalTime
        {
            get
            {
                return (double)GetValue(TotalTimeProperty);
            }
            set
            {
                SetValue(TotalTimeProperty, value);
            }
        }

        public static readonly DependencyProperty TotalTimeProperty = DependencyProperty.Register(
            nameof(TotalTime),
            typeof(double),
            typeof(UDVWpfMediaThumbBar),
            new PropertyMetadata(0.0, OnPropertyChanged_TotalTime)
            );

        private static void OnPropertyChanged_TotalTime(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaThumbBar)
            {
                ((UDVWpfMediaThumbBar)d).OnTotalTimeChanged(e);
            }
        }

        protected virtual void OnTotalTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Rebuilt for the same reason: ft_ttime's width is taken from the right end of the
            // track.
            ft_ttime = GetTimeFormattedText(TotalTime);
            InvalidateVisual();
        }
        #endregion

        #region プロパティ（IsThumbDragging）
        /// <summary>
        /// つまみドラック中フラグ
        /// </summary>
        public bool IsThumbDragging
        {
            get
            {
                return (bool)GetValue(IsThumbDraggingProperty);
            }
            set
            {
                SetValue(IsThumbDraggingProperty, value);
            }
        }

        /// <summary>
        /// Set to true by OnMouseDown and back to false by OnMouseUp. OnMouseMove only raises
        /// Dragged while it is true.
        /// </summary>
        public static readonly DependencyProperty IsThumbDraggingProperty = DependencyProperty.Register(
            nameof(IsThumbDragging),
            typeof(bool),
            typeof(UDVWpfMediaThumbBar),
            new PropertyMetadata(false, OnPropertyChanged_IsThumbDragging)
            );

        private static void OnPropertyChanged_IsThumbDragging(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfMediaThumbBar)
            {
                ((UDVWpfMediaThumbBar)d).OnIsThumbDraggingChanged(e);
            }
        }

        /// <summary>
        /// Empty hook that a derived class can use to react to the start and end of a drag.
        /// </summary>
        protected virtual void OnIsThumbDraggingChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Cached renderings of the current and total time. They are set in the constructor and
        /// replaced on each relevant property change.
        /// </summary>
        private FormattedText ft_ctime;
        private FormattedText ft_ttime;
        /// <summary>
        /// 時間書式編集オブジェクトを取得する
        /// </summary>
        /// <returns>書式オブジェクト</returns>
        protected FormattedText GetTimeFormattedText(double time)
        {
            // Minutes are the truncated quotient and seconds the remainder, padded to two digits.
            // So 125.7 gives 2:05, and 3725 gives 62:05 since hours are not split out. The font
            // settings and Foreground are captured when the text is created, which is why
            // OnPropertyChanged rebuilds it.
            FormattedText ft = new FormattedText(
            string.Format("{0}:{1:d2}", (int)(time / 60), (int)(time % 60)),
            Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight,
            new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground);
            return ft;

        }

        /// <summary>
        /// つまみの描画領域を取得する
        /// </summary>
        /// <returns>矩形範囲</returns>
        protected Rect GetThumbRect()
        {
            // The track starts 2 in and loses 4 overall, then gives up ft_ctime's width on the
            // left and ft_ttime's on the right. For width 200 and text widths 30 and 32, x = 32
            // and w = 200 - 4 - 30 - 32 = 134.
            double x = 2;
            double y = 0;
            double w = ActualWidth - 4;
            double h = ActualHeight;

            if(ft_ctime != null) { x += ft_ctime.Width; w -= ft_ctime.Width; }
            if(ft_ttime != null) { w -= ft_ttime.Width; }
            // Rect.Empty is returned when the text leaves no room. Drag and OnRender check IsEmpty
            // before using the rect.
            if(w <= 0) { return Rect.Empty; }
            if(h <= 0) { return Rect.Empty; }
            return new Rect(x, y, w, h);
        }

        #region イベント（Dragged）
        /// <summary>
        /// ドラッグイベント
        /// </summary>
        public event UDVWpfMediaThumbBarDragEventHandler Dragged;
        #endregion

        /// <summary>
        /// Maps the pointer's X to a fraction of the track, clamped to 0..1, and ignores Y. With
        /// the track at x 32 and width 134, a pointer at 99 gives 67 / 134 = 0.5. Pointers left or
        /// right of the track give 0 or 1.
        /// </summary>
        protected void Drag(MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            Rect circ = GetThumbRect();
            if(circ.IsEmpty) { return; }
            double value = pos.X - circ.X;
            value = Math.Max(value, 0);
            value = Math.Min(value, circ.Width);
            value /= circ.Width;
            // The event is raised only when a handler is attached.
            if(Dragged != null) { Dragged(this, new UDVWpfMediaThumbBarDragEventArgs(value)); }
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

            // The elapsed time is drawn flush left and the total time flush right, both centred
            // vertically.
            if(ft_ctime != null)
            {
                ctx.DrawText(ft_ctime, new Point(0, (h - ft_ttime.Height) / 2));
            }
            if(ft_ttime !=  null)
            {
                ctx.DrawText(ft_ttime, new Point(w - ft_ttime.Width, (h - ft_ttime.Height) / 2));
            }

            Rect circ = GetThumbRect();
            if(circ.IsEmpty == false)
            {
                // wThumb is the thickness of the track line, hThumb the thumb's height and thumbW
                // the thumb's width.
                double wThumb = 4;
                double hThumb = 14;
                double thumbW = 6;
                double tx = circ.X - thumbW / 2;
                // With TotalTime at 0 or below, the thumb stays centred on the track start and no
                // division happens. Otherwise it is centred on circ.X + circ.Width * CurrentTime /
                // TotalTime. For a track at 32 and width 134, 30 of 120 seconds gives a centre of
                // 65.5 and a left edge of 62.5.
                if (TotalTime > 0) { tx = circ.X + circ.Width * CurrentTime / TotalTime - thumbW / 2; }
                ctx.DrawRectangle(fore, null, new Rect(circ.X, circ.Y + (circ.Height - wThumb) / 2, circ.Width, wThumb));
                ctx.DrawRectangle(fore, null, new Rect(tx, circ.Y + (circ.Height - hThumb) / 2, thumbW, hThumb));
            }

        }

        /// <summary>
        /// The track and text positions come from the current size, so a resize must repaint.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }

        /// <summary>
        /// Capturing the mouse keeps move and up events arriving after the pointer leaves the
        /// control. The press itself is passed to Drag, so a click seeks immediately.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if(e.ChangedButton == MouseButton.Left)
            {
                IsThumbDragging = true;
                CaptureMouse();
                this.Drag(e);
            }
        }

        /// <summary>
        /// Any button release ends a drag, not only the left one.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if(IsThumbDragging)
            {
                IsThumbDragging = false;
                ReleaseMouseCapture();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if(IsThumbDragging)
            {
                this.Drag(e);
            }
        }

        /// <summary>
        /// FormattedText keeps the font and brush it was built with, so these properties force both
        /// strings to be rebuilt before the repaint.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if(e.Property == FontFamilyProperty | e.Property == FontStyleProperty | e.Property == FontWeightProperty | e.Property == FontStretchProperty | e.Property == FontSizeProperty | e.Property == BackgroundProperty | e.Property == ForegroundProperty)
            {
                ft_ctime = GetTimeFormattedText(CurrentTime);
                ft_ttime = GetTimeFormattedText(TotalTime);
                InvalidateVisual();
            }
        }
    }
}
