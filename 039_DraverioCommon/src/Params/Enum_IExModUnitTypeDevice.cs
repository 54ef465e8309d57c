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
        FAs_H = 5
    }
}
