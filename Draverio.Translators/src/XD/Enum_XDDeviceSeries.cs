/*
 * Seven series, numbered 0 to 6 in declaration order.
 */
namespace Draverio.Translators.XD
{
    /// <summary>代表兴达易控PLC的系列。</summary>
    public enum Enum_XDDeviceSeries
    {
        XD2,
        XD3,
        XD5,
        XDM,
        XDC,
        XD5E,
        XL3,
    }
}
