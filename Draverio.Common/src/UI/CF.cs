using System.Windows.Input;

namespace Draverio.Common.UI
{
    /// <summary>
    /// Commands the program's lists share, for key bindings in XAML.
    /// </summary>
    public static class CF
    {
        public static readonly RoutedUICommand SelectUpCommand = new RoutedUICommand("Select up", nameof(SelectUpCommand), typeof(CF));
    }
}
