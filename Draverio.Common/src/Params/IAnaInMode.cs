using System;

namespace Draverio.Common.Params
{
    /// <summary>
    /// Mode of AnalogIn channel, determine how <see cref="IAnaIn"/> display info to user
    /// </summary>
    public interface IAnaInMode
    {
        /// <summary>
        /// Position of the mode in its template.
        /// </summary>
        int Index { get; }
        /// <summary>
        /// Digit range applied by default for this mode.
        /// </summary>
        int DefaultDigitalMinimum { get; }
        int DefaultDigitalMaximum { get; }
        /// <summary>
        /// Text shown for the digit range.
        /// </summary>
        string DigitDesc { get; }
    }
}
