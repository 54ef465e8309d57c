/*
 * Settings for one analog output channel owned by an IAnalogParams: use flag, digit range, mode
 * from ModeList, sample choice, fixed-mode register and sample value. Unlike IAnaIn, SampleList
 * holds plain strings and there is no DOffset; Load takes another IAnaOut.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IAnaOut : IDisposable, INotifyPropertyChanged
    {
        IAnalogParams Parent { get; set; }

        int ID { get; set; }

        bool IsUsed { get; set; }

        int Digit0 { get; set; }

        int Digit1 { get; set; }

        bool DigitEditable { get; }

        IList<IAnaOutMode> ModeList { get; }

        IAnaOutMode Mode { get; set; }

        IList<string> SampleList { get; }

        int SampleIndex { get; set; }

        bool IsModeReg { get; set; }

        int ModeReg { get; set; }

        bool IsFixed { get; set; }

        int SampleValue { get; set; }

        void Load(IAnaOut that);
    }
}
