/*
 * The project's list of IHighCounter entries, plus a single-phase counter variant. The variant
 * adds a Direction and a Negative setting, both typed as ISinglePhaseHighCounterDirection and
 * offered through DirectionList.
 */
using Draverio.Common.Collection;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IHighCounterParams : IQList<IHighCounter>
    {
        IProjectParams Parent { get; }
    }

    public interface ISinglePhaseHighCounter : IHighCounter, INotifyPropertyChanged
    {
        IList<ISinglePhaseHighCounterDirection> DirectionList { get; }

        ISinglePhaseHighCounterDirection Direction { get; set; }

        ISinglePhaseHighCounterDirection Negative { get; set; }
    }

    public interface ISinglePhaseHighCounterDirection
    {
        Enum_SinglePhaseHighCounterDirection E { get; }
    }
}
