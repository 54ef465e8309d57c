/*
 * Observable list of axes for a project; Create returns a new ILadderAxis.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs;

namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ILadderAxisCollection : IQObserveList<ILadderAxis>
    {
        IProjectMC Parent { get; }

        ILadderAxis Create();
    }
}
