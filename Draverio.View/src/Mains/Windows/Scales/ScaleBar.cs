using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.Mains.Windows.Scales
{
    /// <summary>
    /// The status bar's zoom: the editor scale in percent between a zoom-out and a zoom-in button.
    /// The buttons raise ScaleDown and ScaleUp, which the main window binds to its scale commands.
    /// </summary>
    public class ScaleBar : StackPanel
    {
        public static readonly RoutedCommand ScaleUp = new RoutedCommand(nameof(ScaleUp), typeof(ScaleBar));
        public static readonly RoutedCommand ScaleDown = new RoutedCommand(nameof(ScaleDown), typeof(ScaleBar));

        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(nameof(Scale), typeof(double), typeof(ScaleBar), new PropertyMetadata(1.0, OnPropertyChanged_Scale));

        /// <summary>
        /// The shown scale, 1 for 100 %.
        /// </summary>
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }

        private static void OnPropertyChanged_Scale(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ScaleBar)d).text.Text = string.Format("{0:P0}", (double)e.NewValue);
        }

        private TextBlock text;

        public ScaleBar()
        {
            Orientation = Orientation.Horizontal;
            text = new TextBlock() { MinWidth = 40, TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Text = string.Format("{0:P0}", 1.0) };
            Children.Add(new Button() { Content = "-", MinWidth = 20, Command = ScaleDown });
            Children.Add(text);
            Children.Add(new Button() { Content = "+", MinWidth = 20, Command = ScaleUp });
        }
    }
}
