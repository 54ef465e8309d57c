using Draverio.Common.Programs.Devices;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Devices
{
    /// <summary>
    /// One interruption source of a model, read from an Interruption element of
    /// Xmls/Interruptions.xml: its ID (the K number the EI and DI instructions take) and the text
    /// that describes it.
    /// </summary>
    public class DeviceInterruption : IDeviceInterruption
    {
        private int id;
        private string name;

        public DeviceInterruption(XElement xe)
        {
            this.id = xe.GetI("ID");
            this.name = xe.GetV("Name", xe.Value);
        }

        public int ID => this.id;

        public override string ToString() => this.name;
    }
}
