/*
 * A simulated route tagged with a route theme value, which is set once in the constructor, exposed
 * read-only through E, and only adds the IUDVRouteTheme interface to UDVRouteSimulated.
 */
using Draverio.Common.UDVs.Objects;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Draverio.UDVs.Objects.Extends
{
    public class UDVRouteTheme : UDVRouteSimulated ,IUDVRouteTheme
    {
        // ====================================================================================================
        
        private Enum_RouteTheme e;

        // ====================================================================================================

        public UDVRouteTheme(Enum_RouteTheme _e)
        {
            // The theme cannot change after construction.
            e = _e;
        }      

        // ====================================================================================================

        public Enum_RouteTheme E { get { return e; } }

        // ====================================================================================================
    }
}
