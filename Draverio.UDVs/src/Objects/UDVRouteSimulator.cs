/*
 * Holds a route simulation's settings: a 2D flag, G-code show and debug flags, a targeted and a
 * current simulated item, a G-code watcher, and its own knife and material. Each setter wraps its
 * assignment between IvProp0 and IvProp1. Load from another object copies the flags and target and
 * loads the other's knife and material into this instance's own. Save writes the three flags as
 * attributes and the knife and material as child elements, which file Load reads back. Simulated
 * and GCodeWatcher are neither copied nor saved, and SimulatedTargeted is copied but not saved.
 */
using Draverio.Common.Collection;
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVRouteSimulator : UDVObject, IUDVRouteSimulator
    {
        /// <summary>
        /// Created once and never reassigned; Load fills them in place, so references handed out by
        /// Knife and Material stay current.
        /// </summary>
        private UDVRouteKnife knife = new UDVRouteKnife();
        private UDVRouteMaterial material = new UDVRouteMaterial();
        private IUDVRouteSimulated simulatedtargeted;
        private IUDVRouteSimulated simulated;
        private UDVGCodeWatcher gcodewatcher;
        private bool is2d;
        private bool canshowgcode;
        private bool candebuggcode;

        public IUDVRouteSimulated SimulatedTargeted
        {
            get { return simulatedtargeted; }
            set
            {
                IvProp0("SimulatedTargeted");
                simulatedtargeted = value;
                IvProp1("SimulatedTargeted");
            }
        }

        public IUDVRouteSimulated Simulated
        {
            get { return simulated; }
            set
            {
                IvProp0("Simulated");
                simulated = value;
                IvProp1("Simulated");
            }
        }

        public UDVGCodeWatcher GCodeWatcher
        {
            get { return gcodewatcher; }
            set
            {
                IvProp0("GCodeWatcher");
                gcodewatcher = value;
                IvProp1("GCodeWatcher");
            }
        }

        /// <summary>
        /// Interface callers get the watcher as IUDVGCodeWatcher, while class callers get the
        /// concrete UDVGCodeWatcher through the public property.
        /// </summary>
        IUDVGCodeWatcher IUDVRouteSimulator.GCodeWatcher
        {
            get { return GCodeWatcher; }
        }

        public bool Is2D
        {
            get { return is2d; }
            set
            {
                IvProp0("Is2D");
                is2d = value;
                IvProp1("Is2D");
            }
        }
        public bool CanShowGCode
        {
            get { return canshowgcode; }
            set
            {
                IvProp0("CanShowGCode");
                canshowgcode = value;
                IvProp1("CanShowGCode");
            }
        }
        public bool CanDebugGCode
        {
            get { return candebuggcode; }
            set
            {
                IvProp0("CanDebugGCode");
                candebuggcode = value;
                IvProp1("CanDebugGCode");
            }
        }

        public IUDVRouteKnife Knife
        {
            get { return knife; }
        }
        public IUDVRouteMaterial Material
        {
            get { return material; }
        }

        public override IUDVObject Create()
        {
            return new UDVRouteSimulator();
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            if (_that is UDVRouteSimulator)
            {
                var that = (UDVRouteSimulator)_that;
                SimulatedTargeted = that.SimulatedTargeted;
                Is2D = that.Is2D;
                CanShowGCode = that.CanShowGCode;
                CanDebugGCode = that.CanDebugGCode;
                // The other instance's knife and material are loaded into this instance's own
                // objects rather than shared.
                knife.Load(that.knife);
                material.Load(that.material);
            }
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);

            xe.SetB("Is2D", Is2D);
            xe.SetB("CanShowGCode", CanShowGCode);
            xe.SetB("CanDebugGCode", CanDebugGCode);
            // The child element names must match the cases in file Load, which finds them by name.
            knife.Save(xe.AddC("Knife"));
            material.Save(xe.AddC("Material"));
         }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            // Missing attributes leave the current flags unchanged; bool.Parse throws
            // FormatException for text other than true or false.
            foreach(XAttribute xa in xe.Attributes())
                switch (xa.Name.LocalName)
                {
                    case "Is2D":
                        Is2D = bool.Parse(xa.Value);
                        break;
                    case "CanShowGCode":
                        CanShowGCode = bool.Parse(xa.Value);
                        break;
                    case "CanDebugGCode":
                        CanDebugGCode = bool.Parse(xa.Value);
                        break;
                }
            // Child elements are matched by name, so their order does not matter, and unknown
            // elements are skipped.
            foreach (XElement xet in xe.Elements())
                switch (xet.Name.LocalName)
                {
                    case "Knife":
                        knife.Load(xet);
                        break;
                    case "Material":
                        material.Load(xet);
                        break;
                }
        }
    }
}
