/*
 * Defines the single actions that a complex action can hold: digital or analog I/O, a dwell, a raw
 * code line and a link to another action. Each one saves its settings as XML attributes and writes
 * its G-code. Clone builds a fresh instance and calls Load, which calls base.Load first and then
 * copies its own fields only when the source is of the same class.
 */
using Draverio.Common.CAD.GCodes;
using Draverio.Common.CAD.Routes;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Routes
{
    public class CADIOAction : CADSingleAction, ICADIOAction, INotifyPropertyChanged
    {
        /// <summary>
        /// The enum passed here decides whether the action writes input or output code and is fixed
        /// for the life of the object.
        /// </summary>
        public CADIOAction(Enum_CADManuAction _e) : base()
        {
            e = _e;
        }
        /// <summary>
        /// The element name is the enum's name, so input and output actions are saved under
        /// different element names.
        /// </summary>
        public override string XName => e.ToString();

        private Enum_CADManuAction e;
        public override Enum_CADManuAction E => e;
        private int port;
        public int Port { get => port; set { port = value; IvProp("Port"); } }
        private Enum_CADIOMode mode;
        public Enum_CADIOMode Mode { get => mode; set { mode = value; IvProp("Mode"); } }
        private Enum_CADIOActionType iotype;
        public Enum_CADIOActionType IOType { get => iotype; set { iotype = value; IvProp("IOType"); } }
        private double volume;
        public double Volume { get => volume; set { volume = value; IvProp("Volume"); } }
        private int timeout;
        public int Timeout { get => timeout; set { timeout = value; IvProp("Timeout"); } }

        public override ICADManuAction Clone()
        {
            var ret = new CADIOAction(e);
            ret.Load(this);
            return ret;
        }
        public override void Load(ICADManuAction _that)
        {
            base.Load(_that);
            if (!(_that is CADIOAction)) return;
            var that = (CADIOAction)_that;
            Port = that.Port;
            Mode = that.Mode;
            IOType = that.IOType;
            Timeout = that.Timeout;
            Volume = that.Volume;
        }
        public override void Save(XElement xe)
        {
            xe.SetI("Port", Port);
            xe.SetI("Timeout", Timeout);
            xe.SetV("Mode", Mode.ToString());
            xe.SetV("Type", IOType.ToString());
            xe.SetV("Volume", Volume.ToString());
        }
        public override void Save(StreamWriter sw, IGCodeGeneratingContext ctx)
        {
            // Timeouts are divided by 1000 for the Q word, so a Timeout of 1500 writes Q1.5.
            if (E == Enum_CADManuAction.Input)
            {
                // The L value is remapped from the mode's integer value: 0 and 1 become 3 and 4,
                // and 2 or more drops by one (2 becomes 1, 3 becomes 2).
                if (IOType == Enum_CADIOActionType.Digital)
                    sw.WriteLine("M66 P{0} L{1} Q{2}", port, (int)mode < 2 ? (int)mode + 3 : (int)mode - 1, timeout / 1000.0);
                else
                    sw.WriteLine("M66 E{0} L0 Q{1}", port, timeout / 1000.0);
            }
            else
            {
                if (IOType == Enum_CADIOActionType.Digital)
                {
                    // IO_OFF writes M63 (output off) and every other mode writes M62 (output on);
                    // this mapping has to stay in step with what the controller expects for these ports.
                    if (Mode == Enum_CADIOMode.Low)
                        sw.WriteLine("M63 P{0}", port);
                    else
                        sw.WriteLine("M62 P{0}", port);
                }
                else
                {
                    // The analog output value is written as Volume exactly as stored.
                    sw.WriteLine("M67 E{0} Q{1}", port, volume);
                }
            }
        }
    }
    public class CADDelayAction : CADSingleAction, ICADDelayAction, INotifyPropertyChanged
    {
        public override Enum_CADManuAction E => Enum_CADManuAction.Delay;
        public override string XName => "Delay";

        /// <summary>
        /// Divided by 1000 when written, so the default of 50 writes "G04 P0.05".
        /// </summary>
        private int delay = 50;
        public int Delay { get => delay; set { delay = value; IvProp("Delay"); } }

        public override ICADManuAction Clone()
        {
            var ret = new CADDelayAction();
            ret.Load(this);
            return ret;
        }
        public override void Load(ICADManuAction _that)
        {
            base.Load(_that);
            if (!(_that is CADDelayAction)) return;
            var that = (CADDelayAction)_that;
            Delay = that.Delay;
        }
        public override void Save(XElement xe)
        {
            xe.SetI("Delay", Delay);
        }
        public override void Save(StreamWriter sw, IGCodeGeneratingContext ctx)
        {
            sw.WriteLine("G04 P{0}", Delay / 1000.0);
        }
    }
    public class CADCustomAction : CADSingleAction, ICADCustomAction, INotifyPropertyChanged
    {
        private string code;
        public override Enum_CADManuAction E => Enum_CADManuAction.Custom;
        public override string XName => "Custom";
        public string Code { get => code; set { code = value; IvProp("Code"); } }

        public override ICADManuAction Clone()
        {
            var ret = new CADCustomAction();
            ret.Load(this);
            return ret;
        }
        public override void Load(ICADManuAction _that)
        {
            base.Load(_that);
            if (!(_that is CADCustomAction)) return;
            var that = (CADCustomAction)_that;
            Code = that.Code;
        }
        public override void Save(XElement xe)
        {
            xe.SetV("Code", Code);
        }
        /// <summary>
        /// The code is written as a single line exactly as entered.
        /// </summary>
        public override void Save(StreamWriter sw, IGCodeGeneratingContext ctx)
        {
            sw.WriteLine(Code);
        }
    }
    public class CADReferenceAction : CADSingleAction, ICADReferenceAction, INotifyPropertyChanged
    {
        private string refname;
        private ICADManuAction reference;
        public override string XName => "Reference";
        public override Enum_CADManuAction E => Enum_CADManuAction.Reference;
        /// <summary>
        /// While the link points to a complex action, that action's current name wins, so a rename
        /// or uniqueness suffix shows up here. Otherwise the stored name is returned.
        /// </summary>
        public string RefName { get => (reference as ICADComplexAction)?.Name ?? refname; set { refname = value; IvProp("RefName"); } }
        public ICADManuAction Reference { get => reference; set { reference = value; IvProp("Reference"); } }

        public override ICADManuAction Clone()
        {
            var ret = new CADReferenceAction();
            ret.Load(this);
            return ret;
        }
        public override void Load(ICADManuAction _that)
        {
            base.Load(_that);
            if (!(_that is CADReferenceAction)) return;
            var that = (CADReferenceAction)_that;
            // Reference is copied as the same object, not cloned, so the copy and the source run
            // the same linked action.
            RefName = that.RefName;
            Reference = that.Reference;
        }
        public override void Save(XElement xe)
        {
            // Only the name is saved; the object link itself is not written.
            xe.SetV("Name", RefName);
        }
        public override void Save(StreamWriter sw, IGCodeGeneratingContext ctx)
        {
            // Expands the linked action's G-code inline. It writes nothing when no link is set.
            Reference?.Save(sw, ctx);
        }
    }
}
