/*
 * PID is the only operation, at zero, followed by PID_TYPE_BUTT as one.
 */
namespace Draverio.Translators.SSP
{
    public enum ePIDType
    {
        PID = 0,
        PID_TYPE_BUTT = 1
    }
}
