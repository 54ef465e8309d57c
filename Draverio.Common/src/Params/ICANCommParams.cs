/*
 * CANopen settings for one IProjectParams: name, station number, timeout and retransmit count,
 * with BaudRate picked from BaudRateList; the object offers change notification and is disposable.
 */
using Draverio.Common.Collection;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    /// <summary>
    /// Provide the parameters setting for CANOpen communication
    /// </summary>
    public interface ICANCommParams : IDisposable, INotifyPropertyChanged
    {
        string Name { get; set; }

        IProjectParams Parent { get; set; }

        IList<ICANBaudrate> BaudRateList { get; }

        ICANBaudrate BaudRate { get; set; }

        int StationNumber { get; set; }

        int Timeout { get; set; }

        int RetransCount { get; set; }
    }
}
