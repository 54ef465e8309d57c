/*
 * One counter entry of IHighCounterParams, with a cycle enable flag and minimum and maximum cycle
 * values.
 */
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IHighCounter : INotifyPropertyChanged
    {
        IHighCounterParams Parent { get; }

        int ID { get; }

        Enum_HighCounter E { get; }

        bool EnableCycle { get; set; }

        int CycleMininum { get; set; }

        int CycleMaxinum { get; set; }
    }
}
