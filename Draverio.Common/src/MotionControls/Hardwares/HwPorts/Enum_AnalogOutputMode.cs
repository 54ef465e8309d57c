namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    /// <summary>
    /// Values are sent to the device; keep the numbers.
    /// </summary>
    public enum Enum_AnalogOutputMode : int             //'AOP[N] Output Mode
    {
        _0_5V = 0, //'0~5V
        _0_10V = 1,//'0~10V
        _5V = 2,//'+-5V
        _10V = 3,//'+-10V
        _4_20mA = 4,//'4~20mA
    }
}
