/*
 * Wrapper that carries one encoder mode value.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface IEncoderMode
    {
        Enum_EncoderMode E { get; }
    }
}
