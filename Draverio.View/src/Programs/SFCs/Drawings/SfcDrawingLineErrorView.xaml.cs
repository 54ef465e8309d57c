/*
 * Shows an error marker for one SFC line object. Core and ViewCtx are set as dependency
 * properties, but nothing redraws until Update is called: their change callbacks only reach empty
 * virtual hooks. Update reads the error from Core.HCtx and turns the error's grid point into a
 * square cell of side UnitHeight. It crosses that cell with LN_0 and LN_1, puts the error text
 * TL_Text on the side of the view with more room, and traces a rounded callout outline into
 * PH_Text around the text, with one pointed corner aimed back at the cell.
 */
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Core.Programs.SFCs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Programs.SFCs.Drawings
{
    /// <summary>
    /// SfcDrawingLineErrorView.xaml の相互作用ロジック
    /// </summary>
    public partial class SfcDrawingLineErrorView : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(ISfcDrawingLineObject), typeof(SfcDrawingLineErrorView),
                new PropertyMetadata(null, OnPropertyChanged_Core));
        public static readonly DependencyProperty ViewCtxProperty =
            DependencyProperty.Register(nameof(ViewCtx), typeof(ISfcViewContext), typeof(SfcDrawingLineErrorView),
                new PropertyMetadata(null, OnPropertyChanged_ViewCtx));
        public ISfcDrawingLineObject Core { get => (ISfcDrawingLineObject)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }
        public ISfcViewContext ViewCtx { get => (ISfcViewContext)GetValue(ViewCtxProperty); set => SetValue(ViewCtxProperty, value); }

        /// <summary>
        /// Static callbacks only forward to the instance hooks when d is this control type, so a
        /// derived class can react by overriding the hooks.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is SfcDrawingLineErrorView me) me.OnCoreChanged(e); }
        private static void OnPropertyChanged_ViewCtx(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is SfcDrawingLineErrorView me) me.OnViewCtxChanged(e); }

        /// <summary>
        /// Both hooks are empty here, so setting Core or ViewCtx does not by itself show, hide or
        /// move the marker.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) { }
        protected virtual void OnViewCtxChanged(DependencyPropertyChangedEventArgs e) { }

        public SfcDrawingLineErrorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The control is collapsed when Core or ViewCtx is null, or when Core has no HCtx or HCtx
        /// has no Error; the null-conditional read makes a missing HCtx count as no error.
        /// </summary>
        public void Update()
        {
            if (Core == null || ViewCtx == null)
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            ISfcError error = null;
            if (Core.HCtx?.Error != null)
                error = Core.HCtx.Error;

            if (error == null)
            {
                Visibility = Visibility.Collapsed;
                return;
            }
            Visibility = Visibility.Visible;

            // The cell is a square of side UnitHeight centred on the view position of the error
            // point: if UnitHeight were 32 and the centre (100, 50), the cell would be X 84, Y 34,
            // 32 by 32.
            var center = ViewCtx.GetCenter(error.Point.X, error.Point.Y);

            var drawingRc = new Rect
            {
                X = center.X - SfcItemView.UnitHeight / 2,
                Y = center.Y - SfcItemView.UnitHeight / 2,
                Width = SfcItemView.UnitHeight,
                Height = SfcItemView.UnitHeight,
            };

            var data = new System.Windows.Media.StreamGeometry();
            // These are the free distances between each cell edge and the view's edges; one goes
            // negative when the cell sticks out past that edge.
            var allowR = ViewCtx.ActualWidth - drawingRc.Right;
            var allowL = drawingRc.X;
            var allowU = drawingRc.Y;
            var allowD = ViewCtx.ActualHeight - drawingRc.Bottom;

            var isRight = false;
            var isLeft = false;
            var isDown = false;
            var isUp = false;

            TL_Text.Text = error.ToString();
            // The text goes on the wider side, and a tie goes right: in an 800-wide view with the
            // cell spanning 268 to 300, allowL is 268 and allowR is 500, so the text goes right.
            if (allowL > allowR)
            {
                isLeft = true;
                // ActualWidth and ActualHeight still hold the size from the previous layout pass,
                // so the new Text is measured here and its DesiredSize is used.
                // The gap is 24 px. MaxWidth never drops below 32, even when the room left is
                // smaller.
                TL_Text.MaxWidth = Math.Max(32, allowL - 24);
                TL_Text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Canvas.SetLeft(TL_Text, drawingRc.X - 24 - TL_Text.DesiredSize.Width);
            }
            else
            {
                // On the right, the text's left edge does not depend on its width, so no measure
                // is needed before placing it.
                isRight = true;
                Canvas.SetLeft(TL_Text, drawingRc.Right + 24);
                TL_Text.MaxWidth = Math.Max(32, allowR - 24);
            }
            // The same choice is made vertically, and a tie goes down; going up needs the measured
            // height so the text's bottom ends 24 px above the cell, and MaxHeight is set first so
            // that measure respects it.
            if (allowU > allowD)
            {
                isUp = true;
                TL_Text.MaxHeight = Math.Max(32, allowU - 24);
                TL_Text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Canvas.SetTop(TL_Text, drawingRc.Y - 24 - TL_Text.DesiredSize.Height);
            }
            else
            {
                isDown = true;
                Canvas.SetTop(TL_Text, drawingRc.Bottom + 24);
                TL_Text.MaxHeight = Math.Max(32, allowD - 24);
            }
            // The two diagonals of the cell form an X over the error point.
            LN_0.X1 = drawingRc.Left;
            LN_0.Y1 = drawingRc.Top;
            LN_0.X2 = drawingRc.Right;
            LN_0.Y2 = drawingRc.Bottom;
            LN_1.X1 = drawingRc.Right;
            LN_1.Y1 = drawingRc.Top;
            LN_1.X2 = drawingRc.Left;
            LN_1.Y2 = drawingRc.Bottom;

            using (var context = data.Open())
            {
                // This is measured again because the right and down branches changed MaxWidth or
                // MaxHeight without measuring, and the outline must match the text's current size.
                TL_Text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                var x1 = Canvas.GetLeft(TL_Text);
                var y1 = Canvas.GetTop(TL_Text);
                var x2 = x1 + TL_Text.DesiredSize.Width;
                var y2 = y1 + TL_Text.DesiredSize.Height;

                // The outline starts just above the text's top-left corner, with 4 px padding, and
                // runs down the left side, along the bottom, up the right side and back along the
                // top; the figure is closed, so the last stretch back to the start is implied.
                context.BeginFigure(new Point(x1, y1 - 4), true, true);

                // Exactly one of the four corner tests is true, because each axis picks exactly
                // one side. That corner is the one facing the cell, and it becomes a tail reaching
                // 12 px out diagonally; the other three corners are 4 px arcs. For example, text
                // right of and below the cell gets its tail at the top-left.
                if (isRight & isDown)
                {
                    context.LineTo(new Point(x1 - 12, y1 - 12), true, true);
                    context.LineTo(new Point(x1 - 4, y1), true, true);
                }
                else context.ArcTo(
                    new Point(x1 - 4, y1), new Size(4, 4), 0,
                    false, SweepDirection.Counterclockwise, true, true);

                context.LineTo(new Point(x1 - 4, y2), true, true);

                if (isRight & isUp)
                {
                    context.LineTo(new Point(x1 - 12, y2 + 12), true, true);
                    context.LineTo(new Point(x1, y2 + 4), true, true);
                }
                else context.ArcTo(
                    new Point(x1, y2 + 4), new Size(4, 4), 0,
                    false, SweepDirection.Counterclockwise, true, true);

                context.LineTo(new Point(x2, y2 + 4), true, true);

                if (isLeft & isUp)
                {
                    context.LineTo(new Point(x2 + 12, y2 + 12), true, true);
                    context.LineTo(new Point(x2 + 4, y2), true, true);
                }
                else context.ArcTo(
                    new Point(x2 + 4, y2), new Size(4, 4), 0,
                    false, SweepDirection.Counterclockwise, true, true);

                context.LineTo(new Point(x2 + 4, y1), true, true);

                if (isLeft & isDown)
                {
                    context.LineTo(new Point(x2 + 12, y1 - 12), true, true);
                    context.LineTo(new Point(x2, y1 - 4), true, true);
                }
                else context.ArcTo(
                    new Point(x2, y1 - 4), new Size(4, 4), 0,
                    false, SweepDirection.Counterclockwise, true, true);
            }
            // The finished geometry replaces PH_Text's previous outline.
            PH_Text.Data = data;
        }
    }
}
