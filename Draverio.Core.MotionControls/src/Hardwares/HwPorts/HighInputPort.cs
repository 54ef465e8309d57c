/*
 * Extends the input port with high-speed counting settings: a high-speed flag, a pulse input mode
 * and a doubling factor, each of which raises a property change through IvProp. Turning the flag
 * on replaces the supported categories with a fixed high-speed set, and turning it off falls back
 * to the base list. GetObjectData writes the three settings to serialization data. OnDeserialized
 * restores them through the property setters, so the notifications and the category rebuild run
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Core.MotionControls.Hardwares.BaseIOs;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    [Serializable]
    public class HighInputPort : InputPort, IHighInputPort
    {
        protected bool ishighspeed = false;
        public HighInputPort(string _xname, string _showname, string _shownamekey,LocalPortsModule _parent) : base(_xname, _showname, _shownamekey, _parent) { }
        public override bool SupportHighSpeed
        {
            get { return true; }
        }
        public override bool IsHighSpeed
        {
            get { return ishighspeed; }
            set
            {
                ishighspeed = value;
                IvProp("IsHighSpeed");
                // The categories are rebuilt on every assignment, even when the value is
                // unchanged, so the category list always follows the flag.
                InitializeSupportedCategories();
            }
        }
        private PulseInputMode mode = null;
        public PulseInputMode Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                IvProp("Mode");
            }
        }
        /// <summary>
        /// If the value is some other IPulseInputMode type, the as cast turns it into null.
        /// </summary>
        IPulseInputMode IHighInputPort.Mode { get { return Mode; } set { Mode = value as PulseInputMode; } }
        /// <summary>
        /// Returns the shared static list, so any Mode chosen from it is the same instance that
        /// PulseInputMode.Get hands out.
        /// </summary>
        public IList<PulseInputMode> ModeList { get { return PulseInputMode.List; } }
        private int doubling = 1;
        public int Doubling
        {
            get { return doubling; }
            set
            {
                doubling = value;
                IvProp("Doubling");
            }
        }
        public override void Clear()
        {
            base.Clear();
            // Setting the flag to false also rebuilds the categories from the base list.
            IsHighSpeed = false;
            Mode = PulseInputMode.Get(Enum_PulseInputMode.DoubleDirection);
        }
        protected override void InitializeSupportedCategories()
        {
            if (IsHighSpeed)
            {
                supportedcategories = new List<SupportedCategory>();
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.BaseCount));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.HighSpeed));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.IncludeZero));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.CurrentLocation));
                IvProp("SupportedCategories");
            }
            else
                  base.InitializeSupportedCategories();
        }
        public override void OnDeserialized()
        {
            // There is nothing to restore unless serialization info was stored.
            if (_serialinfo == null) return;
            SerializationInfo _info = _serialinfo;
            base.OnDeserialized();
            Enum_PulseInputMode enum_mode = (Enum_PulseInputMode)_info.GetByte("Mode");
            // FirstOrDefault leaves Mode null if the stored byte matches no enum value.
            Mode = ModeList.FirstOrDefault(_mode => _mode.E == enum_mode);
            IsHighSpeed = _info.GetBoolean("IsHighSpeed");
            Doubling = _info.GetInt32("Doubling");
        }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected HighInputPort(SerializationInfo info, StreamingContext context) : base(info, context) { }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Mode must be set here because Mode.E is read. These keys must match the names that
            // OnDeserialized reads.
            info.AddValue("Mode", (byte)Mode.E);
            info.AddValue("IsHighSpeed", IsHighSpeed);
            info.AddValue("Doubling", Doubling);
            base.GetObjectData(info, context);
        }
    }
}
