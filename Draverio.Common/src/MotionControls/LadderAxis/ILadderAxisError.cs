/*
 * Wrapper that carries one axis error value.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ILadderAxisError
    {
        Enum_LadderAxisError E { get; }
    }
}
