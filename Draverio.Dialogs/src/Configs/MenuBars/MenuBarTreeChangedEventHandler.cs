/*
 * Delegate type for handlers that take a sender and DemoMenuBarTreeChangedEventArgs.
 */
namespace Draverio.Dialogs.Configs.MenuBars
{
    public delegate void MenuBarTreeChangedEventHandler(object sender, DemoMenuBarTreeChangedEventArgs e);
}
