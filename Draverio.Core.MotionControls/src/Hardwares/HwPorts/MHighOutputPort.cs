/*
 * Models a pulse port that is always high-speed. It holds a pulse output mode, a pulse input mode,
 * a doubling factor, a pulse equivalent, an enable flag and a command direction flag. Each setter
 * stores its value and calls IvProp with its name, and the List properties expose the choices
 * offered for the two modes and for doubling. All six settings are saved to a SerializationInfo by
 * name, with the two modes stored as enum names, and are restored in OnDeserialized.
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
    public class MHighOutputPort : OutputPort, IMHighOutputPort
    {
        private bool isenable;

        private PulseOutputMode pulseoutputmode;
        private MPulseInputMode pulseinputmode;
        private int doubling;
        private double pulseequivalent;
        private bool cmddir;

        /// <summary>
        /// Takes no port names: both name arguments are "mapped", and the name key and parent are
        /// null. Defaults are Pulse output, ab input, doubling 4, pulse equivalent 0.0005 and
        /// command direction off; IsEnable starts false.
        /// </summary>
        public MHighOutputPort()
            : base("mapped", "mapped", null, null)
        {
            pulseoutputmode = PulseOutputMode.Get(Enum_PulseOutputMode.Pulse);
            pulseinputmode = MPulseInputMode.Get(Enum_MPulseInputMode.ab);
            doubling = 4;
            pulseequivalent = 0.0005;
            cmddir = false;
        }

        public override bool SupportHighSpeed { get { return true; } }
        /// <summary>
        /// The setter ignores its value, so the port cannot be switched out of high-speed mode.
        /// </summary>
        public override bool IsHighSpeed { get { return true; } set { } }
        public bool IsEnable { get { return isenable; } set { isenable = value; IvProp("IsEnable"); } }
        public PulseOutputMode PulseOutputMode { get { return pulseoutputmode; } set { pulseoutputmode = value; IvProp("PulseOutputMode"); } }
        IPulseOutputMode IMHighOutputPort.PulseOutputMode
        {
            get { return this.PulseOutputMode; }
            // The value goes through an as cast, so a mode object of any other implementing type
            // is stored as null; the same holds for PulseInputMode below.
            set { this.PulseOutputMode = value as PulseOutputMode; }
        }
        public IList<PulseOutputMode> PulseOutputModeList { get { return PulseOutputMode.List; } }
        public MPulseInputMode PulseInputMode { get { return pulseinputmode; } set { pulseinputmode = value; IvProp("PulseInputMode"); } }
        IMPulseInputMode IMHighOutputPort.PulseInputMode
        {
            get { return this.PulseInputMode; }
            set { this.PulseInputMode = value as MPulseInputMode; }
        }
        public IList<MPulseInputMode> PulseInputModeList { get { return MPulseInputMode.List; } }
        public int Doubling { get { return doubling; } set { doubling = value; IvProp("Doubling"); } }
        /// <summary>
        /// Builds a new three-element array on each read, giving the choices 1, 2 and 4.
        /// </summary>
        public IList<int> DoublingList { get { return new int[] { 1, 2, 4 }; } }
        public double PulseEquivalent { get { return pulseequivalent; } set { pulseequivalent = value; IvProp("PulseEquivalent"); } }
        public bool CmdDir { get { return cmddir; } set { cmddir = value; IvProp("CmdDir"); } }

        /// <summary>
        /// Unlike HighOutputPort, this list depends on no flag. It is always NoMapping, Brake,
        /// Clear, Flag and Remote.
        /// </summary>
        protected override void InitializeSupportedCategories()
        {
            supportedcategories = new List<SupportedCategory>();
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.NoMapping));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Brake));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Clear));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Flag));
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Remote));
            IvProp("SupportedCategories");
        }

        public override void OnDeserialized()
        {
            if (_serialinfo == null) return;
            // The info is read into a local before base.OnDeserialized, so the values below come
            // from this reference.
            var info = _serialinfo;
            base.OnDeserialized();
            string outmode = info.GetString("OutMode");
            string inmode = info.GetString("InMode");
            Enum_PulseOutputMode omode = Enum_PulseOutputMode.SignDoubleDir;
            Enum_MPulseInputMode imode = Enum_MPulseInputMode.ab;
            Enum.TryParse(outmode, out omode);
            // Both modes are parsed from the names GetObjectData wrote, then looked up as mode
            // objects.
            Enum.TryParse(inmode, out imode);
            this.PulseOutputMode = PulseOutputMode.Get(omode);
            PulseInputMode = MPulseInputMode.Get(imode);
            PulseEquivalent = info.GetDouble("PulseEquivalent");
            Doubling = info.GetInt32("Doubling");
            IsEnable = info.GetBoolean("IsEnable");
            CmdDir = info.GetBoolean("CmdDir");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected MHighOutputPort(SerializationInfo info, StreamingContext context) : base(info, context) { }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Modes are written as enum names under OutMode and InMode, the keys OnDeserialized
            // reads back.
            info.AddValue("OutMode", this.PulseOutputMode.E.ToString());
            info.AddValue("InMode", this.PulseInputMode.E.ToString());
            info.AddValue("PulseEquivalent", PulseEquivalent);
            info.AddValue("Doubling", Doubling);
            info.AddValue("IsEnable", IsEnable);
            info.AddValue("CmdDir", CmdDir);

            base.GetObjectData(info, context);
        }
    }
}
