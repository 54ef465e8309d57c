/*
 * One property group with an ID inside a local module; it can be enabled, lists its hardware ports
 * and notifies changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Draverio.Common.MotionControls.Hardwares.BaseIOs
{
    public interface ILocalMProperties : IDisposable, INotifyPropertyChanged
    {
        ILocalMModule Parent { get; }

        Boolean IsEnable { get; set; }
        int ID { get; }

        IEnumerable<IHardwarePort> Ports { get; }
    }
}
