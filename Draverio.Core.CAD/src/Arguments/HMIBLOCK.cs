/*
 * ICADArgument whose CreateObjectArgument returns a new HMIBLOCKArgument, which has no members, on
 * every call.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;

namespace Draverio.Core.CAD.Arguments
{
    public class HMIBLOCKHandle : ICADArgument
    {
        public ICADObjectArgument CreateObjectArgument()
        {
            return new HMIBLOCKArgument();
        }
    }
    public class HMIBLOCKArgument : ICADObjectArgument
    {
    }
}
