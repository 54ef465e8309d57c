using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Devices
{
    /// <summary>
    /// The addresses one register kind covers on a model: its main range, or (Extension) its
    /// extended range.
    /// </summary>
    public class DeviceRegisterRangeItem : IDeviceRegisterRangeItem
    {
        private Enum_IDeviceRegisterRangeItem e;
        private IValBaseType bas;

        public DeviceRegisterRangeItem(Enum_IDeviceRegisterRangeItem _e, IValBaseType _bas)
        {
            this.e = _e;
            this.bas = _bas;
        }

        public Enum_IDeviceRegisterRangeItem E => this.e;
        public IValBaseType Bas => this.bas;
        public string Register => this.bas.E.ToString();
        /// <summary>
        /// The first and last addresses as written, e.g. 0 and 177 for X with 128 entries.
        /// </summary>
        public string MininumOffset => this.bas.I2S(this.e == Enum_IDeviceRegisterRangeItem.Extension ? this.bas.EStart : this.bas.Start);
        public string MaxinumOffset => this.bas.I2S(this.e == Enum_IDeviceRegisterRangeItem.Extension ? this.bas.EEnd : this.bas.End);
    }
}
