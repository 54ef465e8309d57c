/*
 * Page title style: Tab (0, the default) or Button (1).
 */
namespace Draverio.Common.UDVs.Objects
{
    public enum UDVPagesTitleStyle
    {
        Tab,

        Button
    }
}
