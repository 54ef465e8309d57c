/*
 * Monitored float bound to a ladder value, with change notification and a place in a monitor
 * viewport.
 */
using System;
using System.ComponentModel;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface IFloatValue : INotifyPropertyChanged, IMonitorViewportElement
    {
        ILadVal LadVal { get; set; }
        Single Value { get; set; }
    }
}
