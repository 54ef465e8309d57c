/*
 * Binds one CAD object to its place in a parent route and carries per-entry settings. Invert sets
 * the traversal direction by swapping the end points and negating the directions. Next and
 * Previous find neighbours by ID in the parent, wrapping within the assigned CADRoutePart when one
 * is set and within the whole route otherwise. Each entry starts with one CADRouteManuInfoDefault
 * in ManuInfos. The manu info classes share a base whose constructor calls Reset, so each new
 * instance starts at its defaults.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using static Draverio.Common.App;

namespace Draverio.Core.CAD.Routes
{
    /// <summary>
    /// 路径中的一个操作实体的描述。
    /// </summary>
    public class CADRoutedObject : ICADRoutedObject
    {
        public CADRoutedObject(CADRoute _parent, ICADObject _obj)
        {
            this.parent = _parent;
            this.obj = _obj;
            // Each new entry gets exactly one default manu info, so ManuInfos is not empty right
            // after construction.
            this.InitializeManuInfos();
        }

        public override string ToString()
        {
            return $"Routed({this.Object})";
        }

        public string ToShowString()
        {
            // Shows the ID and the object's name; with no object, the text after the colon is
            // empty.
            return $"{this.id}:{this.obj?.Name}";
        }

        #region Fields

        /// <summary>
        /// Must equal this entry's index in the parent route, because Next and Previous compute
        /// neighbours from it instead of searching the route.
        /// </summary>
        private int id;

        private CADRoute parent;
        /// <summary>
        /// When set, neighbour lookup is confined to this part's index range.
        /// </summary>
        private CADRoutePart part;

        private ICADObject obj;
        private bool invert;
        private List<ICADRouteManuInfo> manuinfos = new List<ICADRouteManuInfo>();

        #endregion

        #region ICADRoutedObject Members

        public int ID
        {
            get => this.id;
            set => this.id = value;
        }

        public CADRoute Parent => this.parent;

        ICADRoute ICADRoutedObject.Parent => this.Parent;

        public CADRoutePart Part
        {
            get => this.part;
            set => this.part = value;
        }

        public ICADObject Object => this.obj;
        public PointF StartPoint => this.invert ? this.obj.EndPoint : this.obj.StartPoint;
        public PointF EndPoint => this.invert ? this.obj.StartPoint : this.obj.EndPoint;
        public VectorF StartDirection => this.invert ? -this.obj.EndDirection : this.obj.StartDirection;
        public VectorF EndDirection => this.invert ? -this.obj.StartDirection : this.obj.EndDirection;

        public ICADRoutedObject Next
        {
            get
            {
                if (this.part != null)
                {
                    // Past the part's last index the result is the part's first entry if the part
                    // is closed, else null. Example: Start 2 and Count 3 cover ids 2 to 4, so id 4
                    // yields entry 2 or null. Inside the part, or without a part on an open route,
                    // lookup falls through to the entry at id + 1.
                    if (this.id + 1 >= this.part.Start + this.part.Count)
                    {
                        return this.part.Closed ? this.parent[this.part.Start] : null;
                    }
                }
                else
                {
                    // Without a part, only a closed route wraps from the last entry to index 0.
                    if (this.id + 1 >= this.parent.Count && this.parent.Closed)
                    {
                        return this.parent[0];
                    }
                }
                return this.parent[this.id + 1];
            }
        }

        public ICADRoutedObject Previous
        {
            get
            {
                if (this.part != null)
                {
                    // Mirrors Next: before the part's first index it returns the part's last entry
                    // if the part is closed, else null; in the example above, id 2 yields entry 4.
                    if (this.id - 1 < this.part.Start)
                    {
                        return this.part.Closed ? this.parent[this.part.Start + this.part.Count - 1] : null;
                    }
                }
                else
                {
                    // Without a part, a closed route wraps from index 0 to its last entry.
                    if (this.id - 1 < 0 && this.parent.Closed)
                    {
                        return this.parent[this.parent.Count - 1];
                    }
                }
                return this.parent[this.id - 1];
            }
        }

        public bool Invert
        {
            get => this.invert;
            set
            {
                this.invert = value;
                this.IvProp(nameof(Invert));
            }
        }

        /// <summary>
        /// Always false for routed entries, unlike the preview object, whose flag can be set.
        /// </summary>
        public bool LockDirection => false;
        public IList<ICADRouteManuInfo> ManuInfos => this.manuinfos;

        /// <summary>
        /// Clears first so the list ends up holding only the default entry.
        /// </summary>
        protected void InitializeManuInfos()
        {
            this.manuinfos.Clear();
            this.manuinfos.Add(new CADRouteManuInfoDefault());
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion
    }

    public abstract class CADRouteManuInfo : ICADRouteManuInfo
    {
        public CADRouteManuInfo()
        {
            // Reset is abstract and runs from the base constructor, so each new instance starts
            // from its subclass's defaults; the setters it uses raise PropertyChanged, but no
            // handler can be attached yet.
            this.Reset();
        }

        public abstract ICADRouteManuInfo Clone();
        public abstract void Reset();

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion
    }

    public class CADRouteManuInfoDefault : CADRouteManuInfo, ICADRouteManuInfoDefault
    {
        #region Fields

        private ICADManuAction startaction;
        private ICADManuAction endaction;
        private ICADManuKnife knife;
        private bool isspeedenabled;
        private bool iszdepthenabled;
        private double speed;
        private double zdepth;

        #endregion

        #region Properties

        public ICADManuAction StartAction { get => this.startaction; set { this.startaction = value; IvProp(nameof(StartAction)); } }
        public ICADManuAction EndAction { get => this.endaction; set { this.endaction = value; IvProp(nameof(EndAction)); } }
        public ICADManuKnife Knife { get => this.knife; set { this.knife = value; IvProp(nameof(Knife)); } }
        public bool IsSpeedEnabled { get => this.isspeedenabled; set { this.isspeedenabled = value; IvProp(nameof(IsSpeedEnabled)); } }
        public bool IsZDepthEnabled { get => this.iszdepthenabled; set { this.iszdepthenabled = value; IvProp(nameof(IsZDepthEnabled)); } }
        public double Speed { get => this.speed; set { this.speed = value; IvProp(nameof(Speed)); } }
        public double ZDepth { get => this.zdepth; set { this.zdepth = value; IvProp(nameof(ZDepth)); } }

        #endregion

        /// <summary>
        /// Sets both actions to MC.CADMAM.Empty and the knife to MC.CADMKM.None, and turns speed
        /// and Z depth off with both values at 0.
        /// </summary>
        public override void Reset()
        {
            this.StartAction = MC.CADMAM.Empty;
            this.EndAction = MC.CADMAM.Empty;
            this.Knife = MC.CADMKM.None;
            this.IsSpeedEnabled = false;
            this.IsZDepthEnabled = false;
            this.Speed = 0;
            this.ZDepth = 0;
        }

        public override ICADRouteManuInfo Clone()
        {
            // The object initializer runs after the constructor's Reset, so the copied values
            // replace the defaults; each assignment raises PropertyChanged on the new instance.
            return new CADRouteManuInfoDefault
            {
                StartAction = this.StartAction,
                EndAction = this.EndAction,
                Knife = this.Knife,
                IsSpeedEnabled = this.IsSpeedEnabled,
                IsZDepthEnabled = this.IsZDepthEnabled,
                Speed = this.Speed,
                ZDepth = this.ZDepth
            };
        }
    }

    /// <summary>
    /// Holds an origin point and a rapid Z value, all 0 after Reset.
    /// </summary>
    public class CADRouteManuInfoOrigin : CADRouteManuInfo, ICADRouteManuInfoOrigin
    {
        #region Fields

        private double originx;
        private double originy;
        private double rapidzflat;

        #endregion

        #region Properties

        public double OriginX { get => this.originx; set { this.originx = value; IvProp(nameof(OriginX)); } }
        public double OriginY { get => this.originy; set { this.originy = value; IvProp(nameof(OriginY)); } }
        public double RapidZFlat { get => this.rapidzflat; set { this.rapidzflat = value; IvProp(nameof(RapidZFlat)); } }

        #endregion

        public override void Reset()
        {
            this.OriginX = 0;
            this.OriginY = 0;
            this.RapidZFlat = 0;
        }

        public override ICADRouteManuInfo Clone()
        {
            // Same pattern as the default info: Reset runs first, then the initializer overwrites
            // all three values.
            return new CADRouteManuInfoOrigin
            {
                OriginX = this.OriginX,
                OriginY = this.OriginY,
                RapidZFlat = this.RapidZFlat
            };
        }
    }
}
