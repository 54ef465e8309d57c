/*
 * A simulated route that also carries a G-code file, given once at construction and only read back
 * through CodeFile. The parameterless base constructor of UDVRouteSimulated is used, so the file
 * is the only extra state.
 */
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Draverio.UDVs.Objects.Extends
{
    public class UDVRouteSimulateGCode : UDVRouteSimulated ,IUDVRouteSimulateGCode
    {
        // ====================================================================================================

        private IGFile codefile;

        // ====================================================================================================
        
        public UDVRouteSimulateGCode(IGFile _codefile)
        {
            // Stored as given, without a null check.
            codefile = _codefile;
        }
        
        // ====================================================================================================

        public IGFile CodeFile { get { return codefile; } }

        // ====================================================================================================
    }
}
