/*
 * Wraps one Enum_UDVRouteMaterialShape value and displays it as the App.LS entry under
 * "UDV.Material." plus the enum name.
 */
using Draverio.Common.Collection;
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;

namespace Draverio.UDVs.Objects
{
    public class UDVRouteMaterialShape : IUDVRouteMaterialShape
    {
        private Enum_UDVRouteMaterialShape e;

        public UDVRouteMaterialShape(Enum_UDVRouteMaterialShape _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            // If the lookup yields null, the null-conditional returns null instead of throwing.
            return ((object)App.LS["UDV.Material." + e.ToString()])?.ToString();
        }

        public Enum_UDVRouteMaterialShape E
        {
            get { return e; }
        }
    }
}
