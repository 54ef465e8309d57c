namespace Draverio.Common.Params
{
    /// <summary>
    /// Modbus framing mode; stored as its integer value.
    /// </summary>
    public enum Enum_ModbusDataType
    {
        RTC = 0,

        /// <summary>
        /// ACSII
        /// </summary>
        ASCII = 1,

        /// <summary>
        /// The two kinds ModbusDataType.List offers.
        /// </summary>
        XWR = 2,
        DWR = 3
    }
}
