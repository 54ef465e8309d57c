using Draverio.Common;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.MotionControls.Performances;
using Draverio.Common.MotionControls.PowerOffs;
using Draverio.Core.MotionControls.Bus;
using Draverio.Core.MotionControls.CNCs;
using Draverio.Core.MotionControls.GCode;
using Draverio.Core.MotionControls.Hardwares;
using Draverio.Core.MotionControls.LadderAxis;
using Draverio.Core.MotionControls.Performances;
using Draverio.Core.MotionControls.PowerOffs;
using System;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls
{
    /// <summary>
    /// Motion-control side of a project: axes, power-off ranges, bus, hardware, performance and
    /// NC settings. Save and Load use the same keys. The program makes one for each project
    /// (Project.MCCreator), since this part sits above 030.
    /// </summary>
    public class ProjectMC : IProjectMC
    {
        private IProject parent;
        private ControllerInfo controllerinfo;
        private LadderAxisCollection lac;
        private PowerOffCollection poc;
        private LocalBusConfig lbc;
        private HardwareConfig hwc;
        private PerformanceConfig pfc;
        private CNCSystem cnc;
        private GCodeCollection gcc;
        private IOMappedAssigned ioma;

        public ProjectMC(IProject _parent)
        {
            parent = _parent;
            controllerinfo = new ControllerInfo();
            ioma = new IOMappedAssigned();
            lac = new LadderAxisCollection(this);
            poc = new PowerOffCollection(this);
            lbc = new LocalBusConfig(this);
            hwc = new HardwareConfig(this);
            pfc = new PerformanceConfig(this);
            cnc = new CNCSystem(this);
            gcc = new GCodeCollection(this);
        }

        public void Dispose()
        {
            lac?.Dispose();
            poc?.Dispose();
            lbc?.Dispose();
            hwc?.Dispose();
            cnc?.Dispose();
            gcc?.Dispose();
            lac = null;
            poc = null;
            lbc = null;
            hwc = null;
            cnc = null;
            gcc = null;
            parent = null;
        }

        public IProject Parent { get { return parent; } }
        public IControllerInfo ControllerInfo { get { return controllerinfo; } }
        public LadderAxisCollection LAC { get { return lac; } }
        ILadderAxisCollection IProjectMC.LAC { get { return LAC; } }
        public PowerOffCollection POC { get { return poc; } }
        IPowerOffCollection IProjectMC.POC { get { return POC; } }
        public LocalBusConfig LBC { get { return lbc; } }
        ILocalBusConfig IProjectMC.LBC { get { return LBC; } }
        public HardwareConfig HWC { get { return hwc; } }
        IHardwareConfig IProjectMC.HWC { get { return HWC; } }
        public PerformanceConfig PFC { get { return pfc; } }
        IPerformanceConfig IProjectMC.PFC { get { return PFC; } }
        public CNCSystem CNC { get { return cnc; } }
        ICNCSystem IProjectMC.CNC { get { return CNC; } }
        public GCodeCollection GCC { get { return gcc; } }
        IGCodeCollection IProjectMC.GCC { get { return GCC; } }
        public IOMappedAssigned IOMA { get { return ioma; } }
        IIOMappedAssigned IProjectMC.IOMA { get { return IOMA; } }

        public IMCSystemConfigHandle GetSystemConfigHandle()
        {
            return new MCSystemConfigHandle(this);
        }

        public void Save(SerializationInfo info)
        {
            info.AddValue("MC_LAC", lac);
            info.AddValue("MC_POC", poc);
            info.AddValue("MC_LBC", lbc);
            info.AddValue("MC_HWC", hwc);
            info.AddValue("MC_CNC", cnc);
        }

        public void Load(SerializationInfo info)
        {
            // Each part comes back without its owner; the link is set before its own OnDeserialized.
            lac?.Dispose();
            lac = (LadderAxisCollection)info.GetValue("MC_LAC", typeof(LadderAxisCollection));
            lac.Parent = this;
            lac.OnDeserialized();

            poc?.Dispose();
            poc = (PowerOffCollection)info.GetValue("MC_POC", typeof(PowerOffCollection));
            poc.Parent = this;
            poc.OnDeserialized();

            lbc?.Dispose();
            lbc = (LocalBusConfig)info.GetValue("MC_LBC", typeof(LocalBusConfig));
            lbc.Parent = this;
            lbc.OnDeserialized();

            hwc?.Dispose();
            hwc = (HardwareConfig)info.GetValue("MC_HWC", typeof(HardwareConfig));
            hwc.Parent = this;
            hwc.OnDeserialized();

            cnc?.Dispose();
            cnc = (CNCSystem)info.GetValue("MC_CNC", typeof(CNCSystem));
            cnc.Parent = this;
            cnc.OnDeserialized();
        }
    }

    /// <summary>
    /// Handle that opens the motion-control system settings of one project in a tab.
    /// </summary>
    public class MCSystemConfigHandle : IMCSystemConfigHandle
    {
        public MCSystemConfigHandle(IProjectMC _project)
        {
            Project = _project;
        }

        public IProjectMC Project { get; private set; }
    }

    /// <summary>
    /// Type and version text reported by the connected controller.
    /// </summary>
    public class ControllerInfo : IControllerInfo
    {
        private string message_type = string.Empty;
        private string message_version = string.Empty;

        public string Message_Type
        {
            get { return message_type; }
            set { message_type = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Message_Type))); }
        }

        public string Message_Version
        {
            get { return message_version; }
            set { message_version = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Message_Version))); }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
