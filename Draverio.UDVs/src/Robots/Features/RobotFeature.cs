/*
 * Abstract base for robot features; each subclass gives its kind through TypeName.
 */
using Draverio.UDVs.Interfaces.Robots.Features;

namespace Draverio.UDVs.Robots.Features
{
    public abstract class RobotFeature : IRobotFeature
    {
        public abstract string TypeName { get; }
    }
}
