/*
 * One power-off entry of a value base type, with settable Start and Count, owned by an
 * IPowerOffCollection and comparable for ordering.
 */
using Draverio.Common.Programs.Values;
using System;
using System.ComponentModel;

namespace Draverio.Common.MotionControls.PowerOffs
{
    public interface IPowerOff : INotifyPropertyChanged, IDisposable, IComparable<IPowerOff>
    {
        IPowerOffCollection Parent { get; }

        IValBaseType Bas { get; }

        int ID { get; }

        bool IsEx { get; }

        int Start { get; set; }

        int Count { get; set; }
    }
}
