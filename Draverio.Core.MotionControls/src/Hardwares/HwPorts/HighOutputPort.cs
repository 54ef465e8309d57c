/*
 * Extends an output port with a high-speed pulse option made up of three settings: a switchable
 * high-speed flag, a pulse output mode and a pulse equivalent. Changing the flag rebuilds the list
 * of categories the port can be mapped to, so the flag and that list stay in step. The three
 * settings are written to a SerializationInfo by name and read back from it, with the mode stored
 * as its enum name.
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
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    [Serializable]
    public class HighOutputPort : OutputPort, IHighOutputPort
    {
        protected bool ishighspeed;
        private PulseOutputMode mode;
        private double pulseequivalent;

        /// <summary>
        /// A new port starts out not high-speed, with Pulse output and a pulse equivalent of
        /// 0.0005. The flag is set on the field directly, so no category rebuild happens here.
        /// </summary>
        public HighOutputPort(string _xname, string _showname, string _shownamekey, LocalPortsModule _parent)
            : base(_xname, _showname, _shownamekey, _parent)
        {
            ishighspeed = false;
            mode = PulseOutputMode.Get(Enum_PulseOutputMode.Pulse);
            pulseequivalent = 0.0005;
        }

        public override bool SupportHighSpeed
        {
            get { return true; }
        }
        public override bool IsHighSpeed
        {
            get { return ishighspeed; }
            set { _SetIsHighSpeed(value); }
        }
        public PulseOutputMode Mode
        {
            get { return mode; }
            set { mode = value; IvProp("Mode"); }
        }
        IPulseOutputMode IHighOutputPort.Mode { get { return Mode; } set { Mode = value as PulseOutputMode; } }
        public double PulseEquivalent
        {
            get { return pulseequivalent; }
            set { pulseequivalent = value; IvProp("PulseEquivalent"); }
        }

        /// <summary>
        /// Stores the flag, rebuilds the supported categories for the new state, and calls IvProp
        /// for both. Changing the flag through here or through IsHighSpeed keeps the category list
        /// matched to it.
        /// </summary>
        protected void _SetIsHighSpeed(bool value)
        {
            ishighspeed = value;
            IvProp("IsHighSpeed");
            InitializeSupportedCategories();
            IvProp("SupportedCategories");
        }
        protected override void InitializeSupportedCategories()
        {
            // In high-speed mode the list is replaced by exactly four entries: NoMapping, Brake,
            // Clear and Flag. Otherwise the inherited output list is built.
            if (IsHighSpeed)
            {
                supportedcategories = new List<SupportedCategory>();
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.NoMapping));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Brake));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Clear));
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Flag));
                IvProp("SupportedCategories");
                return;
            }
            base.InitializeSupportedCategories();
        }

        public override void OnDeserialized()
        {
            if (_serialinfo == null) return;
            var info = _serialinfo;
            base.OnDeserialized();
            string outmode = info.GetString("OutMode");
            Enum_PulseOutputMode omode = Enum_PulseOutputMode.SignDoubleDir;
            // The stored mode name is parsed back to the enum, and the mode object is then looked
            // up from it.
            Enum.TryParse(outmode, out omode);
            Mode = PulseOutputMode.Get(omode);
            PulseEquivalent = info.GetDouble("PulseEquivalent");
            // The flag is restored last and through the property, so the category list is rebuilt
            // to match the saved value.
            IsHighSpeed = info.GetBoolean("IsHighSpeed");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected HighOutputPort(SerializationInfo info, StreamingContext context) : base(info, context) { }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("OutMode", Mode.E.ToString());
            info.AddValue("PulseEquivalent", PulseEquivalent);
            info.AddValue("IsHighSpeed", IsHighSpeed);

            base.GetObjectData(info, context);
        }
    }
}
