/*
 * Analog channels of one IProjectParams: AIs and AOs list the channels, ValidAIs and ValidAOs are
 * separate sequences beside them, and each channel's Parent is typed IAnalogParams.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IAnalogParams : IDisposable, INotifyPropertyChanged
    {
        IProjectParams Parent { get; }

        bool IsValid { get; }

        IList<IAnaIn> AIs { get; }

        IList<IAnaOut> AOs { get; }

        IEnumerable<IAnaIn> ValidAIs { get; }

        IEnumerable<IAnaOut> ValidAOs { get; }
    }
}
