/*
 * Delegate type for handlers that take a sender and MToolBarTreeChangedEventArgs.
 */
namespace Draverio.Dialogs.Configs.Demos.ToolBars
{
    public delegate void MToolBarTreeChangedEventHandler(object sender, MToolBarTreeChangedEventArgs e);
}
