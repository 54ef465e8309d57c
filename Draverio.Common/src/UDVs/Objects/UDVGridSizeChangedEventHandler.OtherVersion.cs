/*
 * Declares the handler type for grid size change events that carry UDVGridSizeChangedEventArgs.
 */
namespace Draverio.Common.UDVs.Objects
{
	public delegate void UDVGridSizeChangedEventHandler(object sender, UDVGridSizeChangedEventArgs e);
}
