/*
 * Defines an input port that is never high-speed and carries an input filter. Once the port is
 * mapped, its display name includes the filter time. The filter is reset on Clear and saved by its
 * SelectedIndex. The categories it offers depend on the series of the current program's device.
 */
using Draverio.Common;
using Draverio.Common.MotionControls;
using Draverio.Core.MotionControls.Hardwares.BaseIOs;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Shapes;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    [Serializable]
    public class InputPort : UniversalPort, IInputPort
    {
        protected IInputFilter filter;

        public InputPort(string _xname, string _showname, string _shownamekey, LocalPortsModule _parent)
            : base(_xname, _showname, _shownamekey, _parent)
        {
            // Starts with the second entry of InputFilter.List, and Clear restores the same entry.
            filter = InputFilter.List[1];
        }

        public override bool IsInput { get { return true; } }
        public override bool SupportHighSpeed { get { return false; } }
        public override bool IsHighSpeed { get { return false; } set { } }
        public IInputFilter Filter
        {
            get { return filter; }
            // ShowName is notified as well, because a mapped port's display name includes the
            // filter.
            set { filter = value; IvProp("Filter"); IvProp("ShowName"); }
        }
        public override string ShowName
        {
            get
            {
                // IsHighSpeed is always false here, so only an unmapped port keeps the plain name.
                // A mapped port reads "<name> (<filter-time label>:<filter>)".
                if (IsHighSpeed || mapped == IOMapped.NULL) return base.ShowName;
                return string.Format("{0} ({1}:{2})", base.ShowName, Draverio.Common.Properties.Resources.ExUnit_FilterTime, filter.ToString());
            }
        }

        protected override void InitializeSupportedCategories()
        {
            IDevice device = App.MC.Pro?.Device;

            // The list built by the base call is replaced on the next line by this port's own set.
            base.InitializeSupportedCategories();
            supportedcategories = new List<SupportedCategory>();
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.NoMapping));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Expand));
            // With no program or device loaded, the comparison sees null, which is not Q, so every
            // category is offered. Only series Q drops Alarm, Line, Reset and Signal.
            if (device?.Series?.E != Enum_DeviceSeries.Q)
            {
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Alarm));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Line));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Reset));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Signal));
            }
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Stop));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Emergency));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Home));
            IvProp("SupportedCategories");
        }
        public override void Clear()
        {
            base.Clear();
            Filter = InputFilter.List[1];
        }
        public override void OnDeserialized()
        {
            if (_serialinfo == null) return;
            // The info is taken into a local before base.OnDeserialized runs, so the reads below
            // keep this reference whatever the base call does to the field.
            var info = _serialinfo;
            base.OnDeserialized();
            int _filterIndex = info.GetInt32("FilterIndex");
            // The filter is found by matching SelectedIndex. If no entry matches, Filter becomes
            // null.
            Filter = InputFilter.List.FirstOrDefault((_filter) => _filter.SelectedIndex == _filterIndex);
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected InputPort(SerializationInfo info, StreamingContext context) : base(info, context) { }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FilterIndex", Filter.SelectedIndex);
            base.GetObjectData(info, context);
        }
    }
}
