/*
 * Wrapper that carries one axis state value.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ILadderAxisState
    {
        Enum_LadderAxisState E { get; }
    }
}
