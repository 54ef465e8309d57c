/*
 * Wraps one Enum_BreakpointCondition value and shows it as a localized string looked up from the
 * resources.
 */
using System.Text;

using Draverio.Common.Simulate.Breakpoints;
using Draverio.Common.Properties;

namespace Draverio.Simulate.Breakpoints
{
    public class BreakpointCondition : IBreakpointCondition
    {
        private Enum_BreakpointCondition e;

        public BreakpointCondition(Enum_BreakpointCondition _e)
        {
            this.e = _e;
        }

        public override string ToString()
        {
            // The resource key is "BreakpointCondition_" plus the enum name, e.g.
            // "BreakpointCondition_RisingEdge"; a missing key gives null.
            return Resources.ResourceManager.GetString("BreakpointCondition_" + this.e.ToString());
        }

        public Enum_BreakpointCondition E { get { return this.e; } }
    }
}
