/*
 * Builds the row headers of an MListGrid for the rows its cell stack shows, and slides them so
 * they line up with partly scrolled cells. On Loaded it binds Y, VH and VY one-way to the grid's
 * GridXY. Changes of Y, VH or FirstHeight rebuild every header, while VY and OverflowHeight only
 * move the stack. The headers sit in a vertical StackPanel inside this clipping Canvas, which
 * places the stack by a negative top offset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.Common.UI.ListGrids
{
    /// <summary>
    /// The row header strip of an <see cref="MListGrid"/>: one header (Template0Y, else an
    /// MListGridView0Y showing the row number) for each row the cell stack shows, from its first
    /// visible row Y on, shifted up by the part of the first row scrolled away (VY times
    /// FirstHeight, or OverflowHeight at the end of the rows). Each header is as high as the
    /// grid's first row.
    /// </summary>
    public class MListGridRuler0Y : Canvas
    {
        private readonly StackPanel panel;
        private MListGrid parent;

        public MListGridRuler0Y()
        {
            panel = new StackPanel() { Orientation = Orientation.Vertical };
            Children.Add(panel);
            // The stack starts above the canvas and runs past its bottom; clipping hides the parts
            // outside.
            ClipToBounds = true;
            Loaded += OnLoaded;
            Unloaded += (s, e) => { parent = null; };
        }

        public static readonly DependencyProperty YProperty = DependencyProperty.Register(nameof(Y), typeof(int), typeof(MListGridRuler0Y), new PropertyMetadata(0, OnPropertyChanged_Items));
        public int Y { get => (int)GetValue(YProperty); set => SetValue(YProperty, value); }

        public static readonly DependencyProperty VHProperty = DependencyProperty.Register(nameof(VH), typeof(int), typeof(MListGridRuler0Y), new PropertyMetadata(0, OnPropertyChanged_Items));
        public int VH { get => (int)GetValue(VHProperty); set => SetValue(VHProperty, value); }

        public static readonly DependencyProperty VYProperty = DependencyProperty.Register(nameof(VY), typeof(double), typeof(MListGridRuler0Y), new PropertyMetadata(0d, OnPropertyChanged_Margin));
        public double VY { get => (double)GetValue(VYProperty); set => SetValue(VYProperty, value); }

        public static readonly DependencyProperty FirstHeightProperty = DependencyProperty.Register(nameof(FirstHeight), typeof(double), typeof(MListGridRuler0Y), new PropertyMetadata(0d, OnPropertyChanged_Items));
        public double FirstHeight { get => (double)GetValue(FirstHeightProperty); set => SetValue(FirstHeightProperty, value); }

        public static readonly DependencyProperty OverflowHeightProperty = DependencyProperty.Register(nameof(OverflowHeight), typeof(double), typeof(MListGridRuler0Y), new PropertyMetadata(0d, OnPropertyChanged_Margin));
        public double OverflowHeight { get => (double)GetValue(OverflowHeightProperty); set => SetValue(OverflowHeightProperty, value); }

        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MListGridRuler0Y r) r.UpdateItems();
        }
        private static void OnPropertyChanged_Margin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MListGridRuler0Y r) r.UpdateMargin();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            parent = this.FindAncestor<MListGrid>();
            // Without a grid or GridXY no binding is made and the ruler stays empty.
            if (parent?.GridXY == null) return;
            SetBinding(YProperty, new Binding(nameof(MVirStack.Y)) { Source = parent.GridXY, Mode = BindingMode.OneWay });
            SetBinding(VHProperty, new Binding(nameof(MVirStack.VH)) { Source = parent.GridXY, Mode = BindingMode.OneWay });
            SetBinding(VYProperty, new Binding(nameof(MVirStack.VY)) { Source = parent.GridXY, Mode = BindingMode.OneWay });
            UpdateItems();
        }

        private void UpdateItems()
        {
            // Headers are rebuilt from scratch on each call, not reused.
            panel.Children.Clear();
            if (parent == null) return;
            int count = parent.GetLineCount();
            // VH+1 rows cover a partly shown last row. E.g. Y=10, VH=5 and 100 lines give rows 10
            // to 15; with 13 lines the count stops the loop at row 12.
            for (int y = Y; y < Y + VH + 1 && y < count; y++)
            {
                FrameworkElement header = parent.Template0Y != null
                    ? new Control() { Template = parent.Template0Y }
                    : (FrameworkElement)new MListGridView0Y();
                // The header's DataContext is the one-based row number, so row 10 shows 11.
                header.DataContext = y + 1;
                // With FirstHeight 0 each header keeps its own height.
                if (FirstHeight > 0) header.Height = FirstHeight;
                panel.Children.Add(header);
            }
            UpdateMargin();
        }

        private void UpdateMargin()
        {
            // Once the visible rows reach the last line, OverflowHeight replaces FirstHeight. E.g.
            // VY=0.25 and FirstHeight=20 put the stack at top -5.
            double first = (parent != null && Y + VH >= parent.GetLineCount()) ? OverflowHeight : FirstHeight;
            SetTop(panel, -VY * first);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The stack is measured without a height limit, but the ruler asks for no height. Its
            // row therefore takes only the headers' width, and the grid decides the height.
            panel.Measure(new Size(constraint.Width, double.PositiveInfinity));
            return new Size(panel.DesiredSize.Width, 0);
        }
    }
}
