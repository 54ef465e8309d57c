/*
 * Encoder mode: inc is the zero default and abs is one.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public enum Enum_EncoderMode
    {
        inc = 0,
        abs = 1,
    }
}
