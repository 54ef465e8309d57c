/*
 * A small draggable handle that edits one control point of a gradient Brush, chosen by E: the
 * start or end of a linear gradient, or the center, gradient origin, X radius or Y radius of a
 * radial gradient. Point holds the handle's position in the brush's relative 0–1 space.
 * Brush2Point reads it from the brush, Point2Brush writes it back, and Point2View places the
 * handle on its Canvas by scaling Point by the size of the nearest ancestor Border. Dragging sets
 * Point, and its change handler both moves the handle and updates the brush; the
 * ignorepointchanged flag stops reads from the brush from being written back.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI.Colors
{
    public class MBrushPlot : Control
    {
        /// <summary>
        /// Defaults to StartPoint; changing it redraws the handle, re-reads Point for the new kind
        /// and swaps the tooltip.
        /// </summary>
        public static readonly DependencyProperty EProperty = DependencyProperty.Register("E", typeof(Enum_MBrushPlot), typeof(MBrushPlot), new PropertyMetadata(Enum_MBrushPlot.StartPoint, OnPropertyChanged_E));
        public Enum_MBrushPlot E
        {
            get => (Enum_MBrushPlot)GetValue(EProperty);
            set => SetValue(EProperty, value);
        }
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MBrushPlot) ((MBrushPlot)d).OnEChanged(e); }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
            Brush2Point();
            // The resource key is built from the enum name, e.g. MBrush_RadiusX;
            // ResourceManager.GetString returns null when the key is missing, leaving no tooltip.
            ToolTip = Properties.Resources.ResourceManager.GetString($"MBrush_{E.ToString()}");
        }

        /// <summary>
        /// The default black brush is a SolidColorBrush, which matches no case in Brush2Point, so
        /// Point keeps its value until a gradient brush is set.
        /// </summary>
        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(Brush), typeof(MBrushPlot), new PropertyMetadata(Brushes.Black, OnPropertyChanged_Brush));
        public Brush Brush
        {
            get => (Brush)GetValue(BrushProperty);
            set => SetValue(BrushProperty, value);
        }
        private static void OnPropertyChanged_Brush(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MBrushPlot) ((MBrushPlot)d).OnBrushChanged(e); }
        protected virtual void OnBrushChanged(DependencyPropertyChangedEventArgs e)
        {
            Brush2Point();
        }

        public static readonly DependencyProperty PointProperty = DependencyProperty.Register("Point", typeof(Point), typeof(MBrushPlot), new PropertyMetadata(new Point(0, 0), OnPropertyChanged_Point));
        public Point Point
        {
            get => (Point)GetValue(PointProperty);
            set => SetValue(PointProperty, value);
        }
        private static void OnPropertyChanged_Point(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MBrushPlot) ((MBrushPlot)d).OnPointChanged(e); }
        protected virtual void OnPointChanged(DependencyPropertyChangedEventArgs e)
        {
            Point2View();
            // Point2View runs first so the handle moves even when Point was set from the brush;
            // only changes made outside Brush2Point and Point2Brush reach Point2Brush.
            if (ignorepointchanged) return;
            Point2Brush();
        }

        /// <summary>
        /// Mirrors Brush.Center through the one-way binding made in the constructor, so a moved
        /// center reaches OnCenterChanged.
        /// </summary>
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(Point), typeof(MBrushPlot), new PropertyMetadata(new Point(0, 0), OnPropertyChanged_Center));
        public Point Center
        {
            get => (Point)GetValue(CenterProperty);
            set => SetValue(CenterProperty, value);
        }
        private static void OnPropertyChanged_Center(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MBrushPlot) ((MBrushPlot)d).OnCenterChanged(e); }
        protected virtual void OnCenterChanged(DependencyPropertyChangedEventArgs e)
        {
            // Radius handles are placed relative to the center and must follow it; the other
            // handles do not depend on it.
            if (E == Enum_MBrushPlot.RadiusX || E == Enum_MBrushPlot.RadiusY)
                Brush2Point();
        }

        public MBrushPlot()
        {
            Width = 24;
            Height = 24;
            Background = Brushes.Transparent;
            Cursor = Cursors.Hand;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            // The path Brush.Center resolves only for a RadialGradientBrush; for other brushes the
            // binding finds no source value and Center keeps its default.
            var bd = new Binding("Brush.Center");
            bd.Source = this;
            bd.Mode = BindingMode.OneWay;
            BindingOperations.SetBinding(this, CenterProperty, bd);
        }

        /// <summary>
        /// Nearest ancestor Border, found on load; its actual size converts Point's relative
        /// coordinates to pixels and mouse positions back.
        /// </summary>
        Border border;

        public void Brush2Point()
        {
            // Setting Point below raises OnPointChanged; the flag keeps that handler from writing
            // the same value back into the brush.
            ignorepointchanged = true;
            switch (E)
            {
                case Enum_MBrushPlot.RadiusX:
                    if (Brush is RadialGradientBrush)
                    {
                        var rbrush = (RadialGradientBrush)Brush;
                        // The X-radius handle sits left of the center by RadiusX: Center (0.5,
                        // 0.5) and RadiusX 0.3 give (0.2, 0.5).
                        Point = new Point(rbrush.Center.X - rbrush.RadiusX, rbrush.Center.Y);
                    }
                    break;
                case Enum_MBrushPlot.RadiusY:
                    if (Brush is RadialGradientBrush)
                    {
                        var rbrush = (RadialGradientBrush)Brush;
                        // The Y-radius handle sits above the center by RadiusY: Center (0.5, 0.5)
                        // and RadiusY 0.2 give (0.5, 0.3).
                        Point = new Point(rbrush.Center.X, rbrush.Center.Y - rbrush.RadiusY);
                    }
                    break;
                case Enum_MBrushPlot.Center:
                    if (Brush is RadialGradientBrush)
                    {
                        var rbrush = (RadialGradientBrush)Brush;
                        Point = rbrush.Center;
                    }
                    break;
                case Enum_MBrushPlot.GradientStart:
                    if (Brush is RadialGradientBrush)
                    {
                        var rbrush = (RadialGradientBrush)Brush;
                        Point = rbrush.GradientOrigin;
                    }
                    break;
                case Enum_MBrushPlot.StartPoint:
                    if (Brush is LinearGradientBrush)
                    {
                        var lbrush = (LinearGradientBrush)Brush;
                        Point = lbrush.StartPoint;
                    }
                    break;
                case Enum_MBrushPlot.EndPoint:
                    if (Brush is LinearGradientBrush)
                    {
                        var lbrush = (LinearGradientBrush)Brush;
                        Point = lbrush.EndPoint;
                    }
                    break;
            }
            ignorepointchanged = false;
        }
        public void Point2View()
        {
            if (border == null) return;
            // Until the border is laid out its size is 0, so placement waits for
            // Border_SizeChanged.
            if (border.ActualWidth == 0) return;
            if (border.ActualHeight == 0) return;
            // Centers the handle on the point: border width 200, Point.X 0.25 and handle width 24
            // give Left 50 − 12 = 38.
            Canvas.SetLeft(this, Point.X * border.ActualWidth - ActualWidth / 2);
            Canvas.SetTop(this, Point.Y * border.ActualHeight - ActualHeight / 2);
        }
        public void Point2Brush()
        {
            // Held while the brush is written so that any re-entry into OnPointChanged during the
            // update does not write to the brush again.
            ignorepointchanged = true;
            switch (E)
            {
                case Enum_MBrushPlot.RadiusX:
                    if (Brush is RadialGradientBrush)
                    {
                        var rbrush = (RadialGradientBrush)Brush;
                        // The radius is the distance from the center: Point (0.2, 0.5) with Center
                        // (0.5, 0.5) gives RadiusX 0.3.
                        rbrush.RadiusX = (Point - rbrush.Center).Length;
                    }
                    break;
                case Enum_MBrushPlot.RadiusY:
                    if (Brush is RadialGradientBrush)
                    {
                        var rbrush = (RadialGradientBrush)Brush;
                        rbrush.RadiusY = (Point - rbrush.Center).Length;
                    }
                    break;
                case Enum_MBrushPlot.Center:
                    if (Brush is RadialGradientBrush)
                    {
                        var rbrush = (RadialGradientBrush)Brush;
                        rbrush.Center = Point;
                    }
                    break;
                case Enum_MBrushPlot.GradientStart:
                    if (Brush is RadialGradientBrush)
                    {
                        var rbrush = (RadialGradientBrush)Brush;
                        rbrush.GradientOrigin = Point;
                    }
                    break;
                case Enum_MBrushPlot.StartPoint:
                    if (Brush is LinearGradientBrush)
                    {
                        var lbrush = (LinearGradientBrush)Brush;
                        lbrush.StartPoint = Point;
                    }
                    break;
                case Enum_MBrushPlot.EndPoint:
                    if (Brush is LinearGradientBrush)
                    {
                        var lbrush = (LinearGradientBrush)Brush;
                        lbrush.EndPoint = Point;
                    }
                    break;
            }
            ignorepointchanged = false;
        }

        /// <summary>
        /// True while Brush2Point or Point2Brush is running.
        /// </summary>
        bool ignorepointchanged;

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The guard avoids subscribing to SizeChanged twice if Loaded fires again before
            // Unloaded has cleared the border.
            if (border != null) return;
            border = this.FindAncestor<Border>();
            if (border != null)
            {
                border.SizeChanged += Border_SizeChanged;
            }
            Point2View();
        }
        /// <summary>
        /// Unsubscribing drops the border's reference to this handle once it leaves the tree.
        /// </summary>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (border != null)
            {
                border.SizeChanged -= Border_SizeChanged;
            }
            border = null;
        }

        private void Border_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Point2View();
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // Default look is a white square with black lines; it inverts when the gradient stop
            // it relates to is dark, so the handle stays visible on it.
            Brush contab = Brushes.White;
            Pen pen = new Pen(Brushes.Black, 1);
            double w = ActualWidth;
            double h = ActualHeight;
            // Start handles and radial center or origin handles compare against the first stop;
            // end handles and radius handles compare against the last.
            switch (E)
            {
                case Enum_MBrushPlot.StartPoint:
                    if (Brush is LinearGradientBrush)
                    {
                        var brush = ((LinearGradientBrush)Brush).GradientStops.FirstOrDefault();
                        if (brush != null)
                        {
                            // An RGB sum below 384 (an average under 128) counts as dark: (100,
                            // 100, 100) sums to 300, giving a black square with white lines.
                            if (brush.Color.R + brush.Color.G + brush.Color.B < 384)
                            {
                                contab = Brushes.Black;
                                pen = new Pen(Brushes.White, 1);
                            }
                        }
                    }
                    break;
                case Enum_MBrushPlot.EndPoint:
                    if (Brush is LinearGradientBrush)
                    {
                        var brush = ((LinearGradientBrush)Brush).GradientStops.LastOrDefault();
                        if (brush != null)
                        {
                            if (brush.Color.R + brush.Color.G + brush.Color.B < 384)
                            {
                                contab = Brushes.Black;
                                pen = new Pen(Brushes.White, 1);
                            }
                        }
                    }
                    break;
                case Enum_MBrushPlot.Center:
                case Enum_MBrushPlot.GradientStart:
                    if (Brush is RadialGradientBrush)
                    {
                        var brush = ((RadialGradientBrush)Brush).GradientStops.FirstOrDefault();
                        if (brush != null)
                        {
                            if (brush.Color.R + brush.Color.G + brush.Color.B < 384)
                            {
                                contab = Brushes.Black;
                                pen = new Pen(Brushes.White, 1);
                            }
                        }
                    }
                    break;
                case Enum_MBrushPlot.RadiusX:
                case Enum_MBrushPlot.RadiusY:
                    if (Brush is RadialGradientBrush)
                    {
                        var brush = ((RadialGradientBrush)Brush).GradientStops.LastOrDefault();
                        if (brush != null)
                        {
                            if (brush.Color.R + brush.Color.G + brush.Color.B < 384)
                            {
                                contab = Brushes.Black;
                                pen = new Pen(Brushes.White, 1);
                            }
                        }
                    }
                    break;
            }
            // A centered square half the control's size plus a full-size crosshair whose
            // intersection marks the exact point.
            ctx.DrawRectangle(contab, pen, new Rect(w * 0.25, h * 0.25, w * 0.5, h * 0.5));
            ctx.DrawLine(pen, new Point(w / 2, 0), new Point(w / 2, h));
            ctx.DrawLine(pen, new Point(0, h / 2), new Point(w, h / 2));
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
            // Centering uses the handle's own ActualWidth and ActualHeight, so placement must
            // rerun when they change.
            Point2View();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Capture keeps MouseMove events arriving while the cursor leaves the small handle
            // during a drag.
            CaptureMouse();
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!IsMouseCaptured) return;
            if (border == null) return;
            if (border.ActualWidth == 0) return;
            if (border.ActualHeight == 0) return;
            Point newpoint = e.GetPosition(border);
            // Converts to a ratio of the border size and clamps it to 0..1: x 250 on a 200-wide
            // border gives 1.25, stored as 1.
            Point pointratio = new Point(newpoint.X / border.ActualWidth, newpoint.Y / border.ActualHeight);
            pointratio.X = Math.Max(pointratio.X, 0);
            pointratio.X = Math.Min(pointratio.X, 1);
            pointratio.Y = Math.Max(pointratio.Y, 0);
            pointratio.Y = Math.Min(pointratio.Y, 1);
            if (Brush is RadialGradientBrush)
            {
                var rbrush = (RadialGradientBrush)Brush;
                // Radius handles are locked to the axis through the center, so only horizontal
                // drag changes RadiusX and only vertical drag changes RadiusY.
                if (E == Enum_MBrushPlot.RadiusX) pointratio.Y = rbrush.Center.Y;
                if (E == Enum_MBrushPlot.RadiusY) pointratio.X = rbrush.Center.X;
            }
            // Setting Point runs OnPointChanged, which moves the handle and writes the new value
            // into the brush.
            Point = pointratio;
        }
    }
}
