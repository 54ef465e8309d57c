/*
 * Negation node that wraps a single child object as its value.
 */
namespace Draverio.Common.MotionControls.GCode
{
    public interface IGNegative : IGObject
    {
        IGObject Value { get; set; }
    }
}
