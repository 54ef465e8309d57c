/*
 * Delegate type for handlers that take a sender and MenuBarTreeChangedEventArgs.
 */
namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    public delegate void MenuBarTreeChangedEventHandler(object sender, MenuBarTreeChangedEventArgs e);
}
