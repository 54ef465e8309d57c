/*
 * A simulated robot that also carries a G-code file, handed to it at construction next to the
 * plugin robot that goes to UDVRobotSimulated. The file is set once in the constructor and only
 * read back through CodeFile.
 */
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Interfaces;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Draverio.UDVs.Objects.Extends
{
    public class UDVRobotSimulateGCode : UDVRobotSimulated , IUDVRobotSimulateGCode
    {
        // ====================================================================================================

        private IGFile codefile;

        // ====================================================================================================

        public UDVRobotSimulateGCode(IPluginRobot _pluginrobot, IGFile _codefile) : base(_pluginrobot)
        {
            // Stored as given, without a null check.
            codefile = _codefile;
        }

        // ====================================================================================================

        public IGFile CodeFile { get { return codefile; } }
    }
}
