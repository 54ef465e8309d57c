using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    /// <summary>
    /// Provide parameters setting for AD module
    /// </summary>
    public interface IExModAI : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Module that owns this channel.
        /// </summary>
        IExModUnit Parent { get; set; }

        int ID { get; set; }

        /// <summary>
        /// Read-only display name.
        /// </summary>
        string Name { get; }

        bool IsUsed { get; set; }

        bool IsFixed { get; set; }

        /// <summary>
        /// Indicate whether there is a register that contain the mode which to work
        /// </summary>
        bool IsModeReg { get; set; }

        /// <summary>
        /// Mode and sample choices as text; the Index properties select within them.
        /// </summary>
        IList<string> ModeList { get; }

        IList<string> SampleNumberList { get; }

        /// <summary>
        /// Position in ModeList.
        /// </summary>
        int ModeIndex { get; set; }

        /// <summary>
        /// Position in SampleNumberList.
        /// </summary>
        int SampleNumberIndex { get; set; }

        int SampleValue { get; set; }

        int Digit0 { get; set; }

        int Digit1 { get; set; }

        /// <summary>
        /// Digit limits follow the chosen mode.
        /// </summary>
        int DigitMinimum { get; }

        int DigitMaximum { get; }

        /// <summary>
        /// Fixed mode
        /// </summary>
        int ModeReg { get; set; }

        /// <summary>
        /// False when the mode is fixed by a register.
        /// </summary>
        bool IsModeEditable { get; }

        /// <summary>
        /// Lock and Unlock go in pairs around changes to the settings.
        /// </summary>
        void Lock();

        void Unlock();
    }
}
