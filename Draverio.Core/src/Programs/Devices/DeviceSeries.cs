/*
 * Holds the fixed set of model series as static instances, each pairing a series flag value with a
 * list of Device objects that loaders fill. Each UU_ instance is built from the same flags as its
 * used counterpart, so the two share E and ToString text and differ only as objects. List gathers
 * all eighteen instances. SortDevices reorders one series' list in place and needs
 * Device.IsOrdered and Device.OrderedList to be set before it is called.
 */
using Draverio.Common.Programs.Devices;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Devices
{
    /// <summary>
    /// A family of models. The loaders fill Devices from Xmls/Devices.xml: a used model goes into
    /// its series, a discontinued one into the matching UU_ series, and used PLC models are also
    /// gathered in PLC.
    /// </summary>
    public class DeviceSeries : IDeviceSeries
    {
        /// <summary>
        /// A series flag combines a family bit and a CPU bit, so PLC_Base_STM32 and PLC_RT1061
        /// share the PLC_Base bit.
        /// </summary>
        public static readonly DeviceSeries PLC_Base_STM32 = new DeviceSeries(Enum_DeviceSeries.PLC_Base | Enum_DeviceSeries.PLC_STM32);
        public static readonly DeviceSeries PLC_MultiPulse_STM32 = new DeviceSeries(Enum_DeviceSeries.PLC_MultiPulse | Enum_DeviceSeries.PLC_STM32);
        public static readonly DeviceSeries PLC_Mini_STM32 = new DeviceSeries(Enum_DeviceSeries.PLC_Mini | Enum_DeviceSeries.PLC_STM32);
        public static readonly DeviceSeries PLC_RT1061 = new DeviceSeries(Enum_DeviceSeries.PLC_Base | Enum_DeviceSeries.PLC_RT1061);
        public static readonly DeviceSeries PLC_Bus = new DeviceSeries(Enum_DeviceSeries.PLC_Bus);
        public static readonly DeviceSeries PLC_HPM = new DeviceSeries(Enum_DeviceSeries.PLC_HPM);
        public static readonly DeviceSeries AIO = new DeviceSeries(Enum_DeviceSeries.AIO);
        public static readonly DeviceSeries AIO_GT = new DeviceSeries(Enum_DeviceSeries.AIO_GT);
        public static readonly DeviceSeries MC = new DeviceSeries(Enum_DeviceSeries.MC);
        /// <summary>
        /// PLC holds the single PLC flag, not a combination.
        /// </summary>
        public static readonly DeviceSeries PLC = new DeviceSeries(Enum_DeviceSeries.PLC);
        /// <summary>
        /// Static fields initialize in text order, so PLC_Base_STM32 already exists when its E is
        /// read here; placing these lines above the fields they copy would read null and throw
        /// during type initialization.
        /// </summary>
        public static readonly DeviceSeries UU_PLC_Base_STM32 = new DeviceSeries(PLC_Base_STM32.E);
        public static readonly DeviceSeries UU_PLC_MultiPulse_STM32 = new DeviceSeries(PLC_MultiPulse_STM32.E);
        public static readonly DeviceSeries UU_PLC_Mini_STM32 = new DeviceSeries(PLC_Mini_STM32.E);
        public static readonly DeviceSeries UU_PLC_Bus = new DeviceSeries(PLC_Bus.E);
        public static readonly DeviceSeries UU_PLC_HPM = new DeviceSeries(PLC_HPM.E);
        public static readonly DeviceSeries UU_AIO = new DeviceSeries(AIO.E);
        public static readonly DeviceSeries UU_AIO_GT = new DeviceSeries(AIO_GT.E);
        public static readonly DeviceSeries UU_MC = new DeviceSeries(MC.E);
        /// <summary>
        /// Declared after every field it lists, for the same initialization-order reason;
        /// PLC_RT1061 and PLC have no UU_ counterpart.
        /// </summary>
        public static readonly List<DeviceSeries> List = new List<DeviceSeries>()
        {
            PLC_Base_STM32, PLC_MultiPulse_STM32, PLC_Mini_STM32, PLC_RT1061, PLC_Bus, PLC_HPM, AIO, AIO_GT, MC, PLC,
            UU_PLC_Base_STM32, UU_PLC_MultiPulse_STM32, UU_PLC_Mini_STM32, UU_PLC_Bus, UU_PLC_HPM, UU_AIO, UU_AIO_GT, UU_MC,
        };

        private Enum_DeviceSeries e;
        private List<Device> devices = new List<Device>();

        public DeviceSeries(Enum_DeviceSeries _e)
        {
            this.e = _e;
        }

        public Enum_DeviceSeries E => this.e;
        public IList<Device> Devices => this.devices;
        IEnumerable<IDevice> IDeviceSeries.Devices => this.devices;

        /// <summary>
        /// Once Devices_Order.xml is loaded, the models follow Device.OrderedList; models it does
        /// not name keep their order after those it names.
        /// </summary>
        public void SortDevices()
        {
            if (!Device.IsOrdered) return;
            // OrderBy is a stable sort, so every model missing from OrderedList gets int.MaxValue
            // and keeps its current relative order at the end.
            var sorted = this.devices.OrderBy(dev => { int i = Device.OrderedList.IndexOf(dev); return i < 0 ? int.MaxValue : i; }).ToList();
            // The sorted copy is made with ToList before Clear, because the OrderBy query reads
            // this.devices lazily.
            this.devices.Clear();
            this.devices.AddRange(sorted);
        }

        /// <summary>
        /// A UU_ series prints the same text as its used counterpart.
        /// </summary>
        public override string ToString() => this.e.ToString();
    }
}
