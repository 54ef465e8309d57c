using Draverio.Common.Programs.Devices;

namespace Draverio.Core.Programs.Devices
{
    /// <summary>
    /// Marks a model that has a network port (a Net element in its Devices.xml entry).
    /// </summary>
    public class DeviceNETInfo : IDeviceNETInfo
    {
    }
}
