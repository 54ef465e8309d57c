namespace Draverio.Common.Programs.Devices
{
    /// <summary>
    /// The network port of a device; a device without one has none.
    /// </summary>
    public interface IDeviceNETInfo
    {
    }
}
