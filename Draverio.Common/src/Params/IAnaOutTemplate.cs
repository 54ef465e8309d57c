/*
 * Output template: modes and digit editability overall and per mode, without IAnaInTemplate's
 * Samples.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.Params
{
    public interface IAnaOutTemplate
    {
        int Index { get; }
        IEnumerable<IAnaOutMode> Modes { get; }
        bool DigitEditable { get; }
        IList<bool> DigitEditableOfModes { get; }
    }
}
