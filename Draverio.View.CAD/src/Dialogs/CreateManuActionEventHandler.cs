/*
 * Declares the handler signature for events that carry CreateManuActionEventArgs.
 */
namespace Draverio.View.CAD.Dialogs
{
    public delegate void CreateManuActionEventHandler(object sender, CreateManuActionEventArgs e);
}
