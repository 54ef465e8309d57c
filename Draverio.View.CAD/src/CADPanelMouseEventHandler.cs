/*
 * Declares the handler signature for events that carry CADPanelMouseEventArgs.
 */
namespace Draverio.View.CAD
{
    public delegate void CADPanelMouseEventHandler(object sender, CADPanelMouseEventArgs e);
}
