/*
 * Exposes a slave ESC's status as one Enum_ESCStatus value through E.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.ESC
{
    public interface IESCStatus
    {
        Enum_ESCStatus E { get; }
    }
}
