/*
 * Holds the motion-control settings of one project as separate part objects created by the
 * constructor, and moves them in and out of the project file. Saving goes from Save(header)
 * through the binary formatter into SavedParts.GetObjectData, which calls Save(info) to add each
 * part under a fixed key. Loading reads the stored bytes back, the formatter rebuilds SavedParts
 * around the filled SerializationInfo, and Load(info) swaps in each part, links it to this object
 * and calls its OnDeserialized. Performance settings travel as plain numbers and are written into
 * the existing config.
 */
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
using Draverio.Common.Files;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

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

        /// <summary>
        /// Each part gets this object as its owner, so parts can reach the project through their
        /// Parent.
        /// </summary>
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

        /// <summary>
        /// Disposes and clears the axes, power-off, bus, hardware, CNC and G-code parts; after this
        /// their properties return null.
        /// </summary>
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

        /// <summary>
        /// Keys must match those read in Load(info). The five parts go in as objects for the
        /// formatter to save, while the performance settings go in as ints.
        /// </summary>
        public void Save(SerializationInfo info)
        {
            info.AddValue("MC_LAC", lac);
            info.AddValue("MC_POC", poc);
            info.AddValue("MC_LBC", lbc);
            info.AddValue("MC_HWC", hwc);
            info.AddValue("MC_CNC", cnc);
            // The scan mode is stored as its enum number; Load(info) casts it back and wraps it in
            // a new ScanMode.
            info.AddValue("MC_PFC_ScanMode", (int)pfc.ScanMode.E);
            info.AddValue("MC_PFC_CycleTime", pfc.CycleTime);
            info.AddValue("MC_PFC_WatchDogTimeout", pfc.WatchDogTimeout);
        }

        /// <summary>
        /// Parts go in the same order as in Save(info), and each goes through dispose old, read
        /// new, set Parent, then OnDeserialized.
        /// </summary>
        public void Load(SerializationInfo info)
        {
            // Each part comes back without its owner; the link is set before its own OnDeserialized.
            lac?.Dispose();
            lac = (LadderAxisCollection)info.GetValue("MC_LAC", typeof(LadderAxisCollection));
            // The link must come first: PowerOff.OnDeserialized, for example, reaches the
            // project's value system through parent?.Parent?.Parent, and with no owner yet it
            // would find no base.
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

            // The existing performance config is kept and only its values change, so handlers on
            // its PropertyChanged stay attached and fire once per property.
            pfc.ScanMode = new ScanMode((Enum_ScanMode)info.GetInt32("MC_PFC_ScanMode"));
            pfc.CycleTime = info.GetInt32("MC_PFC_CycleTime");
            pfc.WatchDogTimeout = info.GetInt32("MC_PFC_WatchDogTimeout");
        }

        /// <summary>
        /// The program's save: what Save(info) writes, through the formatter, as bytes in the
        /// file's free memory.
        /// </summary>
        public void Save(ProjectHeader header)
        {
            // Any other header type makes Save write nothing.
            var _header = header as ProjectHeader_V3_21_9;
            if (_header == null)
                return;
            using (var stream = new MemoryStream())
            {
                // The formatter calls SavedParts.GetObjectData, which fills the stream through
                // Save(info).
                new BinaryFormatter().Serialize(stream, new SavedParts(this));
                FileFormat.AllocFreeMemory(_header, 0);
                // The byte count is recorded so Load reads back exactly this many bytes.
                _header.dwMotionControlSize = (int)stream.Length;
                FileFormat.FreeWriter.Write(stream.ToArray());
            }
        }

        public void Load(ProjectHeader header)
        {
            var _header = header as ProjectHeader_V3_21_9;
            // A negative offset is taken to mean nothing was stored; the parts then stay as the
            // constructor made them.
            if (_header == null || _header.lpMotionControl < 0)
                return;
            // Moves the shared reader to where the motion-control bytes start before reading them.
            FileFormat.FreeReader.BaseStream.Position = _header.lpMotionControl;
            using (var stream = new MemoryStream(FileFormat.FreeReader.ReadBytes(_header.dwMotionControlSize)))
            {
                // The deserialized SavedParts only carries the SerializationInfo; Load(info) then
                // rebuilds the parts on this object.
                Load(((SavedParts)new BinaryFormatter().Deserialize(stream)).Info);
            }
        }

        /// <summary>
        /// Carries Save(info)'s values through the formatter; Load(info) reads them once the whole
        /// graph is back. 017's SR3 package stores the same bytes as its motion-control object.
        /// </summary>
        [Serializable]
        public class SavedParts : ISerializable
        {
            /// <summary>
            /// Set only on the saving side; a SavedParts rebuilt by the formatter has no mc.
            /// </summary>
            private ProjectMC mc;

            public SavedParts(ProjectMC _mc) { mc = _mc; }

            /// <summary>
            /// Called by the formatter on load; keeps the info so Load(info) can read it after the
            /// whole graph is back.
            /// </summary>
            private SavedParts(SerializationInfo info, StreamingContext context) { Info = info; }

            public SerializationInfo Info { get; private set; }

            /// <summary>
            /// Hands the formatter's info to Save(info), so the saved keys are exactly those
            /// Save(info) writes.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context) { mc.Save(info); }
        }
    }

    /// <summary>
    /// Handle that opens the motion-control system settings of one project in a tab.
    /// </summary>
    public class MCSystemConfigHandle : IMCSystemConfigHandle
    {
        /// <summary>
        /// Only keeps the project; what opening the tab does with it is left to whoever receives
        /// the handle.
        /// </summary>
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
        /// <summary>
        /// Both texts start empty, so readers get an empty string, not null, until a controller
        /// reports values.
        /// </summary>
        private string message_type = string.Empty;
        private string message_version = string.Empty;

        public string Message_Type
        {
            get { return message_type; }
            // Every set raises PropertyChanged, even when the text does not change.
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
