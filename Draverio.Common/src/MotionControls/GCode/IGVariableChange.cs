/*
 * One variable change at a time, linked to a motion, with a lookup by name and time.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGVariableChange
    {
        double Time { get; }
        double ChangedValue { get; }
        IGMotion Motion { get; }

        Boolean TryGetValue(String name, double time, out Double? result);
    }
}
