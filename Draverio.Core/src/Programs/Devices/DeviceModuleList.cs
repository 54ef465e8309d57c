using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Devices
{
    /// <summary>
    /// The expansion module types a model may take (ModuleLimits.xml); set as the model's
    /// ModuleLimitation, it replaces every other rule of the module type lists.
    /// </summary>
    public class DeviceModuleList : IDeviceModuleList
    {
        private readonly IDevice device;
        private readonly List<IExModUnitType> moduletypes = new List<IExModUnitType>();

        public DeviceModuleList(IDevice _device)
        {
            this.device = _device;
        }

        public IDevice Device => this.device;
        public IList<IExModUnitType> ModuleTypes => this.moduletypes;
    }
}
