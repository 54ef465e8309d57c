namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV instrumental clock pointer shape
    /// 
    /// UDV 仪表钟的指针形状
    /// </summary>
    public enum Enum_UDVInstrumentalClockPointerShape
    {
        /// <summary>
        /// Shape used to draw the hands of the instrumental clock.
        /// </summary>
        Slight,
        Bold,
        Diamond,
        Triangle,
    }
}
