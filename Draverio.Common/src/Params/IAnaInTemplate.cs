using System;
using System.Collections.Generic;

namespace Draverio.Common.Params
{
    /// <summary>
    /// Config template that provided by module type, 1 module type corresponds to 1 template
    /// </summary>
    public interface IAnaInTemplate
    {
        /// <summary>
        /// Index of the template, one per module type.
        /// </summary>
        int Index { get; }
        /// <summary>
        /// Modes and samples the channels of this module may take.
        /// </summary>
        IEnumerable<IAnaInMode> Modes { get; }
        IEnumerable<IAnaInSample> Samples { get; }
        /// <summary>
        /// Whether <see cref="IAnaIn.Digit0"/> is editable, it may be
        /// always be false for any analog channel that must be used with an absolute value which
        /// defined in <see cref="IAnaInMode"/>
        /// </summary>
        bool DigitEditable { get; }
        /// <summary>
        /// Per-mode editable flag, in the same order as Modes.
        /// </summary>
        IList<bool> DigitEditableOfModes { get; }
    }
}
