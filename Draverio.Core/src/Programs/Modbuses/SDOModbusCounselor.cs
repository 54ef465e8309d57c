/*
 * Reports whether the new device gains or loses SDOModbus support compared with the old one, as
 * user-facing resource messages. A device counts as supporting it when it has a Cpu that is not
 * Tranditional, or is Tranditional with OnlineDownloadInTranditional set; a device without a Cpu
 * never does. At most one message is yielded, and none when both devices agree.
 */
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Modbuses;
using System.Collections.Generic;
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Modbuses
{
    public class SDOModbusCounselor : IDeviceChangeCounselor
    {
        /// <summary>
        /// Runs lazily as an iterator: the device checks happen only when the result is enumerated.
        /// </summary>
        public IEnumerable<string> HappensWhileChange(IDevice old_device, IDevice new_device)
        {
            bool old_device_support_sdomodbus = false, new_device_support_sdomodbus = false;
            if (old_device.Cpu != null)
            {
                if (old_device.Cpu.Tranditional && !old_device.Cpu.OnlineDownloadInTranditional)
                    old_device_support_sdomodbus = false;
                else
                    old_device_support_sdomodbus = true;
            }
            if (new_device.Cpu != null)
            {
                if (new_device.Cpu.Tranditional && !new_device.Cpu.OnlineDownloadInTranditional)
                    new_device_support_sdomodbus = false;
                else
                    new_device_support_sdomodbus = true;
            }
            
            if (!old_device_support_sdomodbus && new_device_support_sdomodbus)
            {
                yield return Resources.SDOModbus_NewDevice_Supported;
            }
            if (old_device_support_sdomodbus && !new_device_support_sdomodbus)
            {
                yield return Resources.SDOModbus_NewDevice_Unsupported;
            }
        }

        /// <summary>
        /// Nothing is done after the change.
        /// </summary>
        public void ExecuteAfterChanged(IDevice old_device, IDevice new_device) { }
    }
}
