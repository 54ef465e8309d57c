/*
 * Holds the settings of one numbered serial port: its index, its RS line standard, whether
 * monitoring uses a station number, and any extra attributes as string pairs. Each typed setter
 * stores the value and then raises PropertyChanged with the property name, even when the value has
 * not changed. Editing Properties raises no event. Clone sets the copy's fields through these
 * setters and copies the dictionary entries into the copy's own dictionary.
 */
using System.Collections.Generic;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
namespace Draverio.Core.Programs.Devices
{
    public class DeviceCOMInfo : IDeviceCOMInfo, System.ComponentModel.INotifyPropertyChanged
    {
        public int ComIndex { get { return comindex; } set { _SetComIndex(value); } }
        public Enum_RS RS { get { return rs; } set { _SetRS(value); } }
        public bool UseStationInMonitor { get { return usestationinmonitor; } set { _SetUseStationInMonitor(value); } }
        public IDictionary<string, string> Properties { get { return properties; } }
        protected void _SetComIndex(int value) { comindex = value; IvProp(nameof(ComIndex)); }
        protected void _SetRS(Enum_RS value) { rs = value; IvProp(nameof(RS)); }
        protected void _SetUseStationInMonitor(bool value) { usestationinmonitor = value; IvProp(nameof(UseStationInMonitor)); }
        /// <summary>
        /// The copy gets its own dictionary, so adding or removing entries on either object leaves
        /// the other unchanged.
        /// </summary>
        public DeviceCOMInfo Clone()
        {
            DeviceCOMInfo te = new DeviceCOMInfo();
            te.ComIndex = this.ComIndex;
            te.RS = this.RS;
            te.UseStationInMonitor = this.UseStationInMonitor;
            te.Properties.Clear();
            foreach (var c in this.Properties)
            {
                te.Properties.Add(c.Key, c.Value);
            }
            return te;
        }
        private int comindex;
        private Enum_RS rs;
        private bool usestationinmonitor;
        private Dictionary<string, string> properties = new Dictionary<string, string>();
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // No event is raised when there are no subscribers.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
