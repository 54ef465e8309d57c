/*
 * Declares fourteen integer settings in pairs, a NotClear flag and the device's HoldingCapacity.
 * Contains tests one IValStore against these settings and returns true or false.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IHoldParams : IDisposable, INotifyPropertyChanged
    {
        IProjectParams Parent { get; set; }

        Draverio.Common.Programs.Devices.IDeviceHolding HoldingCapacity { get; }

        int M0 { get; set; }
        int NM { get; set; }
        int D0 { get; set; }
        int ND { get; set; }
        int S0 { get; set; }
        int NS { get; set; }
        int C0 { get; set; }
        int NC { get; set; }
        int CV0 { get; set; }
        int NCV0 { get; set; }
        int CV200 { get; set; }
        int NCV200 { get; set; }
        int CV235 { get; set; }
        int NCV235 { get; set; }

        bool NotClear { get; set; }

        bool Contains(Draverio.Common.Programs.Values.IValStore store);
    }
}
