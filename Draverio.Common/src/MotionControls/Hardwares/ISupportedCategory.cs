/*
 * Comparable wrapper around one supported category code.
 */
using System;

namespace Draverio.Common.MotionControls.Hardwares
{
    public interface ISupportedCategory : IComparable<ISupportedCategory>
    {
        Enum_SupportedCategory E { get; }
    }
}
