namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public enum Enum_PulseInputMode
    {
        cp = 0,
        cpdir = 1,
        ab = 2,
        DoubleDirection = 3,
        /// <summary>
        /// No pulse input: a high-speed input in this mode leaves its partner port free (021)
        /// </summary>
        INV = 4,
    }
}
