using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    /// <summary>
    /// Provide the module parameters setting, only avaliable while module is avaliable
    /// </summary>
    public interface IAnaIn : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Owning parameter set.
        /// </summary>
        IAnalogParams Parent { get; set; }

        /// <summary>
        /// Channel number within the parent.
        /// </summary>
        int ID { get; set; }

        /// <summary>
        /// Only used channels are listed in ValidAIs.
        /// </summary>
        bool IsUsed { get; set; }

        /// <summary>
        /// Filter low byte
        /// </summary>
        int Digit0 { get; set; }

        /// <summary>
        /// Filter high byte
        /// </summary>
        int Digit1 { get; set; }

        /// <summary>
        /// Could <see cref="Digit0"/> be edited
        /// </summary>
        bool DigitEditable { get; }

        /// <summary>
        /// <see cref="Digit0"/> is fixed by user
        /// </summary>
        bool IsFixed { get; set; }

        /// <summary>
        /// Offset chosen by the sample setting.
        /// </summary>
        int DOffset { get; set; }
        
        /// <summary>
        /// Indicate whether there is a register that contain the mode which to work
        /// </summary>
        bool IsModeReg { get; set; }

        /// <summary>
        /// Fixed mode that set by user
        /// </summary>
        int ModeReg { get; set; }

        /// <summary>
        /// Modes offered for the channel; Mode should be one of them.
        /// </summary>
        IList<IAnaInMode> ModeList { get; }

        /// <summary>
        /// Changing the mode may change the digit range and DigitEditable.
        /// </summary>
        IAnaInMode Mode { get; set; }

        /// <summary>
        /// Sample choices; SampleIndex picks one of them.
        /// </summary>
        IList<IAnaInSample> SampleList { get; }

        /// <summary>
        /// Position in SampleList, not a sample value.
        /// </summary>
        int SampleIndex { get; set; }

        /// <summary>
        /// Copies the settings of another channel into this one.
        /// </summary>
        void Load(IAnaIn that);
    }
}
