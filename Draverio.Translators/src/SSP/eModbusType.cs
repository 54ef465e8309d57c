/*
 * MBUS is the only operation, at zero, and there is no begin bound.
 */
namespace Draverio.Translators.SSP
{
    public enum eModbusType
    {
        MBUS = 0,
        MBUS_TYPE_BUTT = 1
    }
}
