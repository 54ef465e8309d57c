/*
 * Wraps one Enum_Pole value, exposed read-only as E.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface IPole
    {
        Enum_Pole E { get; }
    }
}
