using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Devices
{
    /// <summary>
    /// The holding (latched) ranges a model offers, from its HoldingCapability elements.
    /// </summary>
    public class DeviceHolding : IDeviceHolding
    {
        private List<DeviceHoldingItem> items = new List<DeviceHoldingItem>();

        public IList<DeviceHoldingItem> Items => this.items;
        IEnumerable<IDeviceHoldingItem> IDeviceHolding.Items => this.items;

        /// <summary>
        /// The items are copied, so a child model's changes stay its own.
        /// </summary>
        public DeviceHolding Clone()
        {
            DeviceHolding that = new DeviceHolding();
            that.items.AddRange(this.items.Select(item => item.Clone()));
            return that;
        }
    }

    /// <summary>
    /// One holding range: Count entries of Core from Start, within a capacity.
    /// </summary>
    public class DeviceHoldingItem : IDeviceHoldingItem
    {
        private Enum_IDeviceHoldingItem e;
        private IValBaseType core;

        public DeviceHoldingItem(Enum_IDeviceHoldingItem _e, IValBaseType _core)
        {
            this.e = _e;
            this.core = _core;
        }

        public Enum_IDeviceHoldingItem E => this.e;
        public IValBaseType Core => this.core;
        public int Start { get; set; }
        public int Count { get; set; }
        public int Capacity { get; set; }
        /// <summary>
        /// Inclusive: Start 100 and Count 100 end at 199.
        /// </summary>
        public int End => this.Start + this.Count - 1;

        public DeviceHoldingItem Clone() => new DeviceHoldingItem(this.e, this.core) { Start = this.Start, Count = this.Count, Capacity = this.Capacity };
    }
}
