namespace Draverio.Common.MotionControls.Performances
{
    /// <summary>
    /// Scan behaviour of the control loop; stored as its integer value.
    /// </summary>
    public enum Enum_ScanMode
    {
        /// <summary>
        /// Keep step to do control, cycle time flows with time.
        /// </summary>
        FreeScan = 0,

        /// <summary>
        /// Do cycle control for a certain time, 
        /// if the control time is less than cycle timer, 
        /// let it idle to keep control thread alive, make sure another cycle control will not start.<br />
        /// if control time is more than cycle time, breakdown.
        /// </summary>
        KeepCycleTime = 1
    }
}
