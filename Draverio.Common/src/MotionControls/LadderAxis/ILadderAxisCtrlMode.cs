/*
 * Wrapper that carries one axis control mode value.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ILadderAxisCtrlMode
    {
        Enum_LadderAxisCtrlMode E { get; }
    }
}
