using Draverio.Common.Collection;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode
{
    /// <summary>
    /// The bracketed arguments of a call, in order; the executor binds them to #1, #2 ...
    /// </summary>
    public interface IGArguments : IGObject, IQList<IGObject>
    {
    }
}
