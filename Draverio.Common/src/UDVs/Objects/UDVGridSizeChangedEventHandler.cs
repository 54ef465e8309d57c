/*
 * Event delegate type passing the sender and a UDVGridSizeChangedEventArgs.
 */
namespace Draverio.Common.UDVs.Objects
{
    public delegate void UDVGridSizeChangedEventHandler(object sender, UDVGridSizeChangedEventArgs e);
}
