/*
 * Side for page titles; Top is 0 and so the default value.
 */
namespace Draverio.Common.UDVs.Objects
{
    public enum UDVPagesTitlePlacement
    {
        Top,

        Left,

        Bottom,

        Right
    }
}
