namespace Draverio.Comm.Commands.Monitors.MotionControls.Modbus
{
    /// <summary>
    /// Constants of the motion controller's Modbus link that the monitor packages are addressed with.
    /// </summary>
    public static class ModbusConstant
    {
        /// <summary>
        /// The controller's slave number on its Modbus link.
        /// </summary>
        public const byte SlaveNumber = 1;
    }
}
