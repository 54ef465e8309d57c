/*
 * Straight motion that reports whether it is a rapid move.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGLineMotion : IGMotion
    {
        Boolean IsRapidMove { get; }
    }
}
