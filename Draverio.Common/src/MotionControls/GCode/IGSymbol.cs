/*
 * Symbol token that holds its code and literal text.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGSymbol
    {
        Enum_GSymbol E { get; set; }
        String Symbol { get; set; }
    }
}
