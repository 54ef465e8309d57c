/*
 * Pairs a WPF Style with the key passed to UDVXamlObject, so UDVXamlResources can index it by that
 * key and GetObjectsWithTargetType can filter it by the style's TargetType.
 */
using Draverio.Common.UDVs.Objects;
using System.Windows;

namespace Draverio.UDVs.Objects
{
    public class UDVXamlStyle : UDVXamlObject,IUDVXamlStyle
    {
        // ====================================================================================================

        private Style style;

        // ====================================================================================================

        public UDVXamlStyle(string _key, Style _style):base(_key)
        {
            // The style is stored as given and cannot be replaced afterwards.
            style = _style;
        }

        // ====================================================================================================

        public Style Style { get { return style; } }

        // ====================================================================================================
    }
}
