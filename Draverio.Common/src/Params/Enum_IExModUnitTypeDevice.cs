namespace Draverio.Common.Params
{
    /// <summary>
    /// Device family of a module type; stored as its integer value.
    /// </summary>
    public enum Enum_IExModUnitTypeDevice
    {
        FGs = 0,
        FGr = 1,
        FGr_B = 2,
        FAs = 3,
        FAs_E = 4,
        FAs_H = 5,
        /// <summary>
        /// Link and PC families; GR_IO is the I/O unit next to an FGr device, AP the other FAs device.
        /// </summary>
        PC = 6, MasterLink = 7, LocalLink = 8, PCLink = 9, GR_IO = 10, AP = 11
    }
}
