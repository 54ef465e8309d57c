/*
 * Robot feature whose TypeName is Knife and whose ToString gives a fixed display label.
 */
using Draverio.UDVs.Interfaces.Robots.Features;

namespace Draverio.UDVs.Robots.Features
{
    public class RobotKnife : RobotFeature, IRobotKnife
    {
        public override string TypeName
        {
            get
            {
                return "Knife";
            }
        }

        public override string ToString()
        {
            return "作为切刀";
        }
    }
}
