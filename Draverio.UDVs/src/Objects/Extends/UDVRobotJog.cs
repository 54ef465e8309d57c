/*
 * A robot for jogging that adds nothing to UDVRobotSimulated beyond the IUDVRobotJog interface,
 * passing the plugin robot straight to the base constructor.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Interfaces;

namespace Draverio.UDVs.Objects.Extends
{
    public class UDVRobotJog : UDVRobotSimulated ,IUDVRobotJog
    {
        // ====================================================================================================

        public UDVRobotJog(IPluginRobot _pluginrobot):base(_pluginrobot)
        {
        }

        // ====================================================================================================
    }
}
