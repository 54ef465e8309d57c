/*
 * A parsed G-code node that carries editable comment text.
 */
namespace Draverio.Common.MotionControls.GCode
{
    public interface IGComment : IGObject
    {
        string Text { get; set; }
    }
}
