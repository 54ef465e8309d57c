/*
 * Builds the column headers of an MListGrid for the columns its cell stack shows, and slides them
 * so they stay over partly scrolled cells. On Loaded it binds X, VW and VX one-way to the grid's
 * GridXY. Changes of X or VW rebuild the headers, while VX, FirstWidth and OverflowWidth only move
 * the horizontal StackPanel inside this clipping Canvas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Draverio.Common.UI.ListGrids
{
    /// <summary>
    /// The column header strip of an <see cref="MListGrid"/>: one header (TemplateX0, else an
    /// MListGridViewX0) for each column the cell stack shows, from its first visible column X on,
    /// shifted left by the part of the first column scrolled away (VX times FirstWidth, or
    /// OverflowWidth at the end of the columns) so the headers stay over their cells.
    /// </summary>
    public class MListGridRulerX0 : Canvas
    {
        private readonly StackPanel panel;
        private MListGrid parent;

        public MListGridRulerX0()
        {
            panel = new StackPanel() { Orientation = Orientation.Horizontal };
            Children.Add(panel);
            // The stack starts left of the canvas and runs past its right edge; clipping hides
            // what lies outside.
            ClipToBounds = true;
            Loaded += OnLoaded;
            Unloaded += (s, e) => { parent = null; };
        }

        public static readonly DependencyProperty XProperty = DependencyProperty.Register(nameof(X), typeof(int), typeof(MListGridRulerX0), new PropertyMetadata(0, OnPropertyChanged_Items));
        public int X { get => (int)GetValue(XProperty); set => SetValue(XProperty, value); }

        public static readonly DependencyProperty VWProperty = DependencyProperty.Register(nameof(VW), typeof(int), typeof(MListGridRulerX0), new PropertyMetadata(0, OnPropertyChanged_Items));
        public int VW { get => (int)GetValue(VWProperty); set => SetValue(VWProperty, value); }

        public static readonly DependencyProperty VXProperty = DependencyProperty.Register(nameof(VX), typeof(double), typeof(MListGridRulerX0), new PropertyMetadata(0d, OnPropertyChanged_Margin));
        public double VX { get => (double)GetValue(VXProperty); set => SetValue(VXProperty, value); }

        /// <summary>
        /// FirstWidth only moves the stack; no header takes its width from it.
        /// </summary>
        public static readonly DependencyProperty FirstWidthProperty = DependencyProperty.Register(nameof(FirstWidth), typeof(double), typeof(MListGridRulerX0), new PropertyMetadata(0d, OnPropertyChanged_Margin));
        public double FirstWidth { get => (double)GetValue(FirstWidthProperty); set => SetValue(FirstWidthProperty, value); }

        public static readonly DependencyProperty OverflowWidthProperty = DependencyProperty.Register(nameof(OverflowWidth), typeof(double), typeof(MListGridRulerX0), new PropertyMetadata(0d, OnPropertyChanged_Margin));
        public double OverflowWidth { get => (double)GetValue(OverflowWidthProperty); set => SetValue(OverflowWidthProperty, value); }

        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MListGridRulerX0 r) r.UpdateItems();
        }
        private static void OnPropertyChanged_Margin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MListGridRulerX0 r) r.UpdateMargin();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            parent = this.FindAncestor<MListGrid>();
            // Without a grid or GridXY no binding is made and no header is built.
            if (parent?.GridXY == null) return;
            SetBinding(XProperty, new Binding(nameof(MVirStack.X)) { Source = parent.GridXY, Mode = BindingMode.OneWay });
            SetBinding(VWProperty, new Binding(nameof(MVirStack.VW)) { Source = parent.GridXY, Mode = BindingMode.OneWay });
            SetBinding(VXProperty, new Binding(nameof(MVirStack.VX)) { Source = parent.GridXY, Mode = BindingMode.OneWay });
            UpdateItems();
        }

        private void UpdateItems()
        {
            // Every call builds new headers; none are reused.
            panel.Children.Clear();
            if (parent == null) return;
            int count = parent.Columns.Count;
            // VW+1 columns cover a partly shown last column. E.g. X=3, VW=4 and 20 columns give
            // columns 3 to 7; with 5 columns the loop ends at column 4.
            for (int x = X; x < X + VW + 1 && x < count; x++)
            {
                FrameworkElement header = parent.TemplateX0 != null
                    ? new Control() { Template = parent.TemplateX0 }
                    : (FrameworkElement)new MListGridViewX0();
                // The column object itself is the header's data, so a template binds to its
                // members.
                header.DataContext = parent.Columns[x];
                panel.Children.Add(header);
            }
            UpdateMargin();
        }

        private void UpdateMargin()
        {
            // When the visible columns reach the last one, OverflowWidth replaces FirstWidth. E.g.
            // VX=0.5 and FirstWidth=80 put the stack at left -40.
            double first = (parent != null && X + VW >= parent.Columns.Count) ? OverflowWidth : FirstWidth;
            SetLeft(panel, -VX * first);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The stack is measured with unlimited width while the ruler asks for no width. The
            // grid therefore sets the width, and the ruler's height follows the headers.
            panel.Measure(new Size(double.PositiveInfinity, constraint.Height));
            return new Size(0, panel.DesiredSize.Height);
        }
    }
}
