using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common.UI;

namespace Draverio
{
    /// <summary>
    /// Handles the right mouse button on every scroll bar inside the main window: instead of WPF's
    /// built-in scroll menu it opens one whose entries carry the program's own ScrollBar_ command
    /// texts (MCommand.Get maps WPF's ScrollBar commands to them), so the menu follows the
    /// program's language. Each entry runs the WPF scroll command on that scroll bar.
    /// </summary>
    internal class ScrollBarMouseEventHandler
    {
        public ScrollBarMouseEventHandler(MainWindow window)
        {
            // The bar has already seen the button (it records the point for Scroll Here) when the
            // bubbling event reaches the window.
            window.AddHandler(UIElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnMouseRightButtonUp), true);
        }

        private void OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            ScrollBar bar = FindScrollBar(e.OriginalSource as DependencyObject);
            if (bar == null)
            {
                return;
            }
            bool vertical = bar.Orientation == Orientation.Vertical;
            var menu = new ContextMenu() { PlacementTarget = bar, Placement = PlacementMode.MousePoint };
            Add(menu, bar, ScrollBar.ScrollHereCommand, Enum_MUICommand.ScrollBar_Here);
            menu.Items.Add(new Separator());
            Add(menu, bar, vertical ? ScrollBar.ScrollToTopCommand : ScrollBar.ScrollToLeftEndCommand,
                vertical ? Enum_MUICommand.ScrollBar_Top : Enum_MUICommand.ScrollBar_LeftEnd);
            Add(menu, bar, vertical ? ScrollBar.ScrollToBottomCommand : ScrollBar.ScrollToRightEndCommand,
                vertical ? Enum_MUICommand.ScrollBar_Bottom : Enum_MUICommand.ScrollBar_RightEnd);
            menu.Items.Add(new Separator());
            Add(menu, bar, vertical ? ScrollBar.PageUpCommand : ScrollBar.PageLeftCommand,
                vertical ? Enum_MUICommand.ScrollBar_PageUp : Enum_MUICommand.ScrollBar_PageLeft);
            Add(menu, bar, vertical ? ScrollBar.PageDownCommand : ScrollBar.PageRightCommand,
                vertical ? Enum_MUICommand.ScrollBar_PageDown : Enum_MUICommand.ScrollBar_PageRight);
            menu.Items.Add(new Separator());
            Add(menu, bar, vertical ? ScrollBar.LineUpCommand : ScrollBar.LineLeftCommand,
                vertical ? Enum_MUICommand.ScrollBar_LineUp : Enum_MUICommand.ScrollBar_LineLeft);
            Add(menu, bar, vertical ? ScrollBar.LineDownCommand : ScrollBar.LineRightCommand,
                vertical ? Enum_MUICommand.ScrollBar_LineDown : Enum_MUICommand.ScrollBar_LineRight);
            menu.IsOpen = true;
            e.Handled = true;
        }

        private static void Add(ContextMenu menu, ScrollBar bar, RoutedCommand command, Enum_MUICommand e)
        {
            IMCommand mcmd = Common.App.MC?.GetCommand(e);
            menu.Items.Add(new MenuItem()
            {
                Command = command,
                CommandTarget = bar,
                Header = mcmd?.LangText?.ToString() ?? e.ToString(),
            });
        }

        private static ScrollBar FindScrollBar(DependencyObject d)
        {
            while (d != null && !(d is ScrollBar))
            {
                d = (d is Visual) ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
            }
            return (ScrollBar)d;
        }
    }
}
