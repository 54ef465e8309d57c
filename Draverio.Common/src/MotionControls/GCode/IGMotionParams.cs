/*
 * Arguments of one G-code block, with one nullable double per address letter plus Len and Angle,
 * so any address can be left unset.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGMotionParams
    {
        double? X { get; set; }
        double? Y { get; set; }
        double? Z { get; set; }
        double? Len { get; set; }
        double? Angle { get; set; }
        double? A { get; set; }
        double? B { get; set; }
        double? C { get; set; }
        double? U { get; set; }
        double? V { get; set; }
        double? W { get; set; }
        double? I { get; set; }
        double? J { get; set; }
        double? K { get; set; }
        double? P { get; set; }
        double? Q { get; set; }
        double? R { get; set; }
        double? E { get; set; }

        /// <summary>
        /// These flags are derived from the values above, such as whether none is set or whether P
        /// is integral.
        /// </summary>
        Boolean IsEmpty { get; }
        Boolean HasXYZ { get; }
        Boolean HasOffsets { get; }
        Boolean HasR { get; }
        Boolean PIsInteger { get; }
    }
}
