/*
 * Tells a device change whether the Modbus trigger-mode feature appears or disappears, and then
 * passes the new state to the open project's Modbus tables. A device has the feature when its CPU
 * exists and is not traditional-without-online-download. A null CPU counts as lacking the feature
 * when the messages are built, but after the change it leaves the tables untouched. When the old
 * and new devices agree, no message is yielded.
 */
using System.Collections.Generic;
using static Draverio.Common.App;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Modbuses
{
    public class ModbusTriggerFeatureCounselor : IDeviceChangeCounselor
    {
        #region IDeviceChangeCounselor成员
        public IEnumerable<string> HappensWhileChange(IDevice old_device, IDevice new_device)
        {
            var old_device_has_feature = false;
            var new_device_has_feature = false;

            if (old_device.Cpu != null)
                if (old_device.Cpu.Tranditional && !old_device.Cpu.OnlineDownloadInTranditional)
                    old_device_has_feature = false;
                else
                    old_device_has_feature = true;

            if (new_device.Cpu != null)
                if (new_device.Cpu.Tranditional && !new_device.Cpu.OnlineDownloadInTranditional)
                    new_device_has_feature = false;
                else
                    new_device_has_feature = true;

            if (old_device_has_feature == false && new_device_has_feature)
                yield return Resources.Modbus_TriggerMode_NewDevice_WillBeEnabled;

            if (old_device_has_feature && new_device_has_feature == false)
                yield return Resources.Modbus_TriggerMode_NewDevice_WillBeDisabled;
        }
        public void ExecuteAfterChanged(IDevice old_device, IDevice new_device)
        {
            // For a CPU without the feature, SelectedOldPlc gets false, and true otherwise.
            // Nothing happens when no project is open.
            if (new_device.Cpu != null)
                if (new_device.Cpu.Tranditional && !new_device.Cpu.OnlineDownloadInTranditional)
                    MC.Pro?.Modbus.SelectedOldPlc(false);
                else
                    MC.Pro?.Modbus.SelectedOldPlc(true);
        }
        #endregion
    }
}
