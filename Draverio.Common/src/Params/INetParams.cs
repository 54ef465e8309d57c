/*
 * Declares network settings with source, mask, gateway and target addresses stored as int, source
 * and target ports, a monitor station and dynamic IP options. UsedArguments yields INetArg items
 * whose Parent is this type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface INetParams : IDisposable, INotifyPropertyChanged
    {
        IProjectParams Parent { get; set; }

        IEnumerable<INetArg> UsedArguments { get; }

        Draverio.Common.Programs.Devices.IDeviceNETInfo Info { get; set; }

        int IPSource { get; set; }
        int SubNetMask { get; set; }
        int Gateway { get; set; }

        int PortSource { get; set; }
        int IPTarget { get; set; }
        int PortTarget { get; set; }

        int MonitorStation { get; set; }

        /// <summary>
        /// DynamicIP_CanUsed is read-only, so callers can check it but not set it.
        /// </summary>
        bool DynamicIP { get; set; }
        bool DynamicIP_CanUsed { get; }
    }
}
