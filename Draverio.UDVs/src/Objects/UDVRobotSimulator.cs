/*
 * Holds a robot simulator's target, its simulated object, a G-code watcher and three switches,
 * each set through a property that brackets the field write with IvProp0 and IvProp1. Copying from
 * another instance takes only the target and the switches. Saving and loading a file persist only
 * the three switches, as boolean attributes on the element that the base class also writes to. The
 * simulated objects and the watcher are never written to or read from the file.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;


using System;
using Draverio.Common.Converters.Objects;
using System.Xml.Linq;
using System.Windows;
using Draverio.Common.UDVs;
using Path = System.IO.Path;
using StringComparer = System.StringComparer;


namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// Robot simulator element with 2D mode and G-code show and debug switches.
    /// </summary>
    public class UDVRobotSimulator : UDVObject, IUDVRobotSimulator
    {
        
        #region インスタンス変数
        private IUDVRobotSimulated simulatedtargeted = null;
        private IUDVRobotSimulated simulated = null;
        /// <summary>
        /// Kept as the concrete UDVGCodeWatcher type; the interface sees it only through the
        /// explicit read-only property below.
        /// </summary>
        private UDVGCodeWatcher gcodewatcher = null;
        private Boolean is2d = false;
        private Boolean canshowgcode = false;
        private Boolean candebuggcode = false;
        #endregion
        
        #region 公開プロパティ
         
        /// <summary>
        /// Each setter here passes its own property name to both IvProp0 and IvProp1, so a rename
        /// has to change both strings.
        /// </summary>
        public IUDVRobotSimulated SimulatedTargeted
        {
            get { return this.simulatedtargeted; }
            set { IvProp0("SimulatedTargeted"); this.simulatedtargeted = value; IvProp1("SimulatedTargeted"); }
        }
         
        public IUDVRobotSimulated Simulated
        {
            get { return this.simulated; }
            set { IvProp0("Simulated"); this.simulated = value; IvProp1("Simulated"); }
        }
         
        public UDVGCodeWatcher GCodeWatcher
        {
            get { return this.gcodewatcher; }
            set { IvProp0("GCodeWatcher"); this.gcodewatcher = value; IvProp1("GCodeWatcher"); }
        }
        /// <summary>
        /// Explicit interface implementation, so callers that hold only IUDVRobotSimulator can read
        /// the watcher but cannot replace it.
        /// </summary>
        IUDVGCodeWatcher IUDVRobotSimulator.GCodeWatcher { get { return this.GCodeWatcher; } }
         
        public Boolean Is2D
        {
            get { return this.is2d; }
            set { IvProp0("Is2D"); this.is2d = value; IvProp1("Is2D"); }
        }
         
        public Boolean CanShowGCode
        {
            get { return this.canshowgcode; }
            set { IvProp0("CanShowGCode"); this.canshowgcode = value; IvProp1("CanShowGCode"); }
        }
         
        public Boolean CanDebugGCode
        {
            get { return this.candebuggcode; }
            set { IvProp0("CanDebugGCode"); this.candebuggcode = value; IvProp1("CanDebugGCode"); }
        }
        #endregion

        public override IUDVObject Create() { return new UDVRobotSimulator(); }

         
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            // A source of another type gets only the base copy, and this object's own fields stay
            // as they were.
            if (!(_that is UDVRobotSimulator)) return;
            UDVRobotSimulator that = (UDVRobotSimulator)_that;
            // The target is copied by reference, not cloned, so both simulators share it;
            // Simulated and GCodeWatcher are not copied.
            this.SimulatedTargeted = that.SimulatedTargeted;
            this.Is2D = that.Is2D;
            this.CanShowGCode = that.CanShowGCode;
            this.CanDebugGCode = that.CanDebugGCode;
        }
         
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // The three flags are always written, with no most-common comparison.
            xe.SetB("Is2D", this.Is2D);
            xe.SetB("CanShowGCode", this.CanShowGCode);
            xe.SetB("CanDebugGCode", this.CanDebugGCode);
        }
         
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // A switch whose attribute is missing keeps its current value, which is false on a new
            // instance. Unknown attribute names fall through to the default case and are ignored.
            // The switches are set through their properties, so the IvProp0 and IvProp1 pair runs
            // for each one that is read.
            foreach (var xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    // Boolean.Parse throws on a value other than "true" or "false" (in any letter
                    // case), so a malformed attribute stops the load here.
                    case "Is2D": this.Is2D = Boolean.Parse(xa.Value); break;
                    case "CanShowGCode": this.CanShowGCode = Boolean.Parse(xa.Value); break;
                    case "CanDebugGCode": this.CanDebugGCode = Boolean.Parse(xa.Value); break;
                    default: break;
                } 
            }
        }
        #region コンストラクタ
        public UDVRobotSimulator() { }
        #endregion
    }
}
