/*
 * Declares the kinds of image-resource change and the handler signature that receives them.
 */
namespace Draverio.UDVs.Objects
{
    public enum Enum_UDVImageResourceChangedEvent
    {
        Insert,
        Remove,
        SourceChanged,
    }
    public delegate void UDVImageResourceChangedEventHandler(object sender, UDVImageResourceChangedEventArgs e);
}
