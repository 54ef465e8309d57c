/*
 * An A/B phase high counter whose FreqPower is chosen from FreqPowerList, with change
 * notification.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IABPhaseHighCounter : IHighCounter, INotifyPropertyChanged
    {
        IList<IABPhaseHighCounterFreqPower> FreqPowerList { get; }

        IABPhaseHighCounterFreqPower FreqPower { get; set; }
    }
}
