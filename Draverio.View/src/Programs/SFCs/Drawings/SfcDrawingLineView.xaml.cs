/*
 * Draws an SfcDrawingLineObject on a canvas. LN_0 draws vertical and HLine1 lines as one straight
 * segment. RN_0 draws HLine2 lines as a 4-unit-high bar. A growing pool of dashed Line shapes
 * draws the vertical connectors listed in the object's horizontal context. The Core and ViewCtx
 * properties do not redraw on change. Update must be called, and it does nothing until both are
 * set. Grid cells become canvas points through ViewCtx, and the dash offset comes from the
 * object's DashTick and DashTickMax. The stroke colour follows the current theme each time Update
 * runs.
 */
using Draverio.Common.Programs.SFCs;
using Draverio.Common.UI.Themes;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.View.Programs.SFCs.Drawings
{
    /// <summary>
    /// SFC図面 線描写
    /// </summary>
    public partial class SfcDrawingLineView : UserControl
    {
        /// <summary>
        /// 線の色のブラシ
        /// </summary>
        public static readonly Brush LineStroke_Light;
        /// <summary>
        /// 線の色のブラシ
        /// </summary>
        public static readonly Brush LineStroke_Dark;
        /// <summary>
        /// 線の色のブラシ
        /// </summary>
        public static Brush LineStroke
        {
            // A dark background gets the light green brush. A light background gets the dark green
            // brush, and so does the case where no theme is active.
            get => MUITheme.Now?.IsBackgroundDark ?? false
                ? LineStroke_Light
                : LineStroke_Dark;
        }
        /// <summary>
        /// 点線の配列
        /// </summary>
        public static readonly DoubleCollection LineDashArray;
        /// <summary>
        /// The dependency properties are registered here, in the static constructor, together with
        /// the brushes. The brushes are frozen, which makes them immutable, so one instance can be
        /// shared by every line in every view.
        /// </summary>
        static SfcDrawingLineView()
        {
            LineStroke_Light = new SolidColorBrush(Color.FromArgb(255, 208, 255, 208));
            LineStroke_Dark = new SolidColorBrush(Color.FromArgb(255, 16, 96, 16));
            // Four units drawn, then four skipped: the dash pattern repeats every 8 units. This is
            // why Update scales the dash offset to a range of 8.
            LineDashArray = new DoubleCollection { 4d, 4d };
            CoreProperty = DependencyProperty.Register(
                nameof(Core),
                typeof(ISfcDrawingLineObject),
                typeof(SfcDrawingLineView),
                new PropertyMetadata(
                    default(ISfcDrawingLineObject),
                    new PropertyChangedCallback(OnPropertyChanged_Core)));
            ViewCtxProperty = DependencyProperty.Register(
                nameof(ViewCtx),
                typeof(ISfcViewContext),
                typeof(SfcDrawingLineView),
                new PropertyMetadata(
                    default(ISfcViewContext),
                    new PropertyChangedCallback(OnPropertyChanged_ViewCtx)));
            LineStroke_Light.Freeze();
            LineStroke_Dark.Freeze();
        }

        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty CoreProperty;
        /// <summary>
        /// 図面本体
        /// </summary>
        public ISfcDrawingLineObject? Core
        {
            get => (ISfcDrawingLineObject?)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcDrawingLineView c) c.OnCoreChanged(e);
        }
        /// <summary>
        /// この描写が接続している図面本体ロジックが変更された
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty ViewCtxProperty;
        /// <summary>
        /// 描写コンテキスト
        /// </summary>
        public ISfcViewContext? ViewCtx
        {
            get => (ISfcViewContext?)GetValue(ViewCtxProperty);
            set => SetValue(ViewCtxProperty, value);
        }
        private static void OnPropertyChanged_ViewCtx(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcDrawingLineView c) c.OnViewCtxChanged(e);
        }
        /// <summary>
        /// この描写が接続している描写コンテキストが変更された
        /// </summary>
        protected virtual void OnViewCtxChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SfcDrawingLineView()
        {
            // The pool starts empty and only grows. Lines that are not needed are collapsed rather
            // than removed.
            lines = new();
            InitializeComponent();
        }
        private List<Line> lines;
        /// <summary>
        /// 線を一つ作る
        /// </summary>
        protected void _CreateLine()
        {
            // A new line starts collapsed and takes the current stroke. Update sets its position,
            // visibility and stroke before it is seen.
            var line = new Line
            {
                Stroke = LineStroke,
                StrokeThickness = 1,
                StrokeDashArray = LineDashArray,
                Visibility = Visibility.Collapsed
            };
            CV_Main.Children.Add(line);
            lines.Add(line);
        }
        /// <summary>
        /// XAMLを直接的に更新する事を記述するメソッド
        /// </summary>
        public void Update()
        {
            // Without the object or the grid mapping there is nothing to place, so the method
            // returns and leaves all shapes as they were.
            if (Core == null) return;
            if (ViewCtx == null) return;
            UI_Error.Update();
            // This is integer arithmetic. A DashTick of 40 with a maximum of 64 gives 320 / 64 =
            // 5, and ticks from 0 to the maximum sweep one 8-unit dash period. A DashTickMax of 0
            // throws DivideByZeroException.
            LN_0.StrokeDashOffset = RN_0.StrokeDashOffset = Core.DashTick * 8 / Core.DashTickMax;
            // The centres of the start and target cells. X values for every kind come from these,
            // and Y values too for the horizontal kinds.
            var spr = ViewCtx.GetCenter(Core.SX, Core.SY);
            var tpr = ViewCtx.GetCenter(Core.TX, Core.TY);
            switch (Core.E)
            {
                // A vertical line runs at the cells' centre X. It goes from the start cell's
                // position down to the position of the row after the target (TY + 1), so the
                // target row is fully covered.
                case Enum_SfcDrawingLineObject.VLine:
                    {
                        var spr2 = ViewCtx.GetPosition(Core.SX, Core.SY);
                        var tpr2 = ViewCtx.GetPosition(Core.TX, Core.TY + 1);
                        LN_0.Visibility = Visibility.Visible;
                        RN_0.Visibility = Visibility.Collapsed;
                        LN_0.X1 = spr.X;
                        LN_0.X2 = tpr.X;
                        LN_0.Y1 = spr2.Y;
                        LN_0.Y2 = tpr2.Y;
                    }
                    break;
                // HLine1 is a plain segment between the two cell centres.
                case Enum_SfcDrawingLineObject.HLine1:
                    {
                        LN_0.Visibility = Visibility.Visible;
                        RN_0.Visibility = Visibility.Collapsed;
                        LN_0.X1 = spr.X;
                        LN_0.Y1 = spr.Y;
                        LN_0.X2 = tpr.X;
                        LN_0.Y2 = tpr.Y;
                    }
                    break;
                // HLine2 is a bar 4 units high, centred on the start row's Y. The target's Y is
                // ignored. Min and Max keep the width positive when the target is left of the
                // start.
                case Enum_SfcDrawingLineObject.HLine2:
                    {
                        LN_0.Visibility = Visibility.Collapsed;
                        RN_0.Visibility = Visibility.Visible;
                        var mn = System.Math.Min(spr.X, tpr.X);
                        var mx = System.Math.Max(spr.X, tpr.X);
                        Canvas.SetLeft(RN_0, mn);
                        Canvas.SetTop(RN_0, spr.Y - 2);
                        RN_0.Width = mx - mn;
                        RN_0.Height = 4;
                    }
                    break;
            }
            if (Core.HCtx is not null)
            {
                // px counts pooled lines used so far. Ups and Downs share the pool, and the pool
                // is grown one line at a time until index px exists.
                var px = 0;
                for (int i = 0; i < Core.HCtx.Ups.Count; i++)
                {
                    while (lines.Count() <= px) _CreateLine();
                    var ppt = Core.HCtx.Ups[i];
                    var dr = lines[px++];
                    // Each upward connector is vertical at the connected cell's column. It runs
                    // from the centre of the horizontal line's row to the position of the row
                    // below the connected cell.
                    var ppr = ViewCtx.GetCenter(ppt.X, Core.HCtx.Y);
                    var ppr2 = ViewCtx.GetPosition(ppt.X, ppt.Y + 1);
                    dr.X1 = ppr.X;
                    dr.Y1 = ppr.Y;
                    dr.X2 = ppr.X;
                    dr.Y2 = ppr2.Y;
                    dr.Visibility = Visibility.Visible;
                    dr.StrokeDashOffset = Core.DashTick * 8 / Core.DashTickMax;
                }
                for (int i = 0; i < Core.HCtx.Downs.Count; i++)
                {
                    while (lines.Count() <= px) _CreateLine();
                    var ppt = Core.HCtx.Downs[i];
                    var dr = lines[px++];
                    // Each downward connector starts on the horizontal row, like the upward ones,
                    // but ends at the connected cell's own position rather than the row after it.
                    var ppr = ViewCtx.GetCenter(ppt.X, Core.HCtx.Y);
                    var ppr2 = ViewCtx.GetPosition(ppt.X, ppt.Y);
                    dr.X1 = ppr.X;
                    dr.Y1 = ppr.Y;
                    dr.X2 = ppr.X;
                    dr.Y2 = ppr2.Y;
                    dr.Visibility = Visibility.Visible;
                    dr.StrokeDashOffset = Core.DashTick * 8 / Core.DashTickMax;
                }
                while (px < lines.Count()) lines[px++].Visibility = Visibility.Collapsed;
            }
            else
            {
                // With no connection context, every pooled connector is hidden.
                foreach (var vg in lines) vg.Visibility = Visibility.Collapsed;
            }
            // The stroke is applied to all shapes on every Update, so a theme change shows on the
            // next Update.
            var strokec = LineStroke;
            LN_0.Stroke = strokec;
            RN_0.Stroke = strokec;
            foreach (var vg in lines) vg.Stroke = strokec;
        }
    }
}
