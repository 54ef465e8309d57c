/*
 * A draggable vertical marker for one gradient stop on a palette strip: Color sets its fill, and
 * Offset, from 0 to 1, sets its horizontal place on the ancestor Canvas, inset by BeamMarginX on
 * each side. On load it finds that Canvas and the ancestor MBrushDialog. Dragging converts the
 * mouse X back into Offset, and each Offset change moves the marker and is reported to the dialog
 * through IvOffsetChanged. Pressing the marker also passes it to the dialog's PalatteSelect.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI.Colors
{
    public class MGradientPalatteStopView : Border
    {
        /// <summary>
        /// Horizontal inset on each side; the usable strip is the canvas width minus twice this
        /// value.
        /// </summary>
        public static double BeamMarginX = 10;
        public static double BeamMarginY = 8;

        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(MGradientPalatteStopView), new PropertyMetadata(System.Windows.Media.Colors.Black, OnPropertyChanged_Color));
        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
        private static void OnPropertyChanged_Color(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MGradientPalatteStopView) ((MGradientPalatteStopView)d).OnColorChanged(e); }
        protected virtual void OnColorChanged(DependencyPropertyChangedEventArgs e)
        {
            Background = new SolidColorBrush(Color);
        }

        public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(double), typeof(MGradientPalatteStopView), new PropertyMetadata(0d, OnPropertyChanged_Offset));
        public double Offset
        {
            get => (double)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }
        private static void OnPropertyChanged_Offset(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MGradientPalatteStopView) ((MGradientPalatteStopView)d).OnOffsetChanged(e); }
        protected virtual void OnOffsetChanged(DependencyPropertyChangedEventArgs e)
        {
            Offset2View();
            // The dialog is null before load and after unload, so offset changes made then are not
            // reported.
            dialog?.IvOffsetChanged(this);
        }

        MBrushDialog dialog;
        Canvas canvas;

        public MGradientPalatteStopView()
        {
            Width = 8;
            Height = 48;
            Background = new SolidColorBrush(Color);
            BorderBrush = Brushes.Black;
            BorderThickness = new Thickness(1);
            SnapsToDevicePixels = true;
            Cursor = Cursors.Hand;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public void Offset2View()
        {
            if (canvas == null) return;
            // The canvas must be wider than both margins together, or the usable width would be
            // zero or negative.
            if (canvas.ActualWidth <= BeamMarginX * 2) return;
            // The marker stretches to the full canvas height, replacing the initial 48.
            Height = canvas.ActualHeight;
            Canvas.SetTop(this, 0);
            // Centers the marker on its offset: canvas width 220, margin 10, Offset 0.5 and marker
            // width 8 give 10 + 200 × 0.5 − 4 = 106.
            Canvas.SetLeft(this, BeamMarginX + (canvas.ActualWidth - BeamMarginX * 2) * Offset - ActualWidth / 2);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The guard prevents a second SizeChanged subscription if Loaded fires again before
            // Unloaded.
            if (canvas == null)
            {
                canvas = this.FindAncestor<Canvas>();
                if (canvas != null)
                {
                    canvas.SizeChanged += Canvas_SizeChanged;
                }
            }
            dialog = this.FindAncestor<MBrushDialog>();
            Offset2View();
        }
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (canvas != null)
            {
                // Unsubscribing drops the canvas's reference to this marker once it leaves the
                // tree.
                canvas.SizeChanged -= Canvas_SizeChanged;
                canvas = null;
            }
            dialog = null;
        }

        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Offset2View();
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Offset2View();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The dialog is told on press, before capture begins and any drag changes Offset.
            dialog?.PalatteSelect(this);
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
            if (canvas == null) return;
            if (canvas.ActualWidth <= BeamMarginX * 2) return;
            Point newpoint = e.GetPosition(canvas);
            // Inverse of Offset2View: canvas width 220, margin 10 and mouse X 60 give (60 − 10) /
            // 200 = 0.25; positions inside the margins clamp to 0 or 1.
            double ratio = (newpoint.X - BeamMarginX) / (canvas.ActualWidth - BeamMarginX * 2);
            ratio = Math.Max(ratio, 0);
            ratio = Math.Min(ratio, 1);
            Offset = ratio;
        }
    }
}
