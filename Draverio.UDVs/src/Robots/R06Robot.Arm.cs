/*
 * Models one arm of a robot: the joint it hangs from, its placement point and joint axes, its
 * appearance, a growable list of numeric sizes with optional per-slot min/max limits, and a list
 * of features created by type name. Property setters raise PropertyChanged, while SetSize raises
 * SizeChanged only when the stored value differs after clamping. Limits take effect once
 * CreateVariableSize has run, and it re-applies the current size so an existing value is clamped
 * at once. Features are built through parameterless constructors found by reflection, and
 * AccessableFeatures offers fresh instances of known types the arm does not yet hold.
 */
using Draverio.UDVs.Interfaces.Robots;
using Draverio.UDVs.Interfaces.Robots.Features;
using Draverio.UDVs.Robots.Features;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.UDVs.Robots
{
    public class RobotArm : Interfaces.Robots.IRobotArm, System.ComponentModel.INotifyPropertyChanged
    {
        private string name;
        private IRobot robot;
        private IRobotJoint attachedjoint;
        private System.Windows.Media.Media3D.Point3D placedofarm;
        private System.Windows.Media.Media3D.Vector3D axisxofjoint;
        private System.Windows.Media.Media3D.Vector3D axiszofjoint;
        private System.Windows.Media.Brush fill;
        private bool isvisible = true;

        private Enum_RobotArmShape shape;

        /// <summary>
        /// Attachs exposes this same list; it is internal so other classes in the assembly can fill
        /// it.
        /// </summary>
        internal List<IRobotJoint> attachs = new List<IRobotJoint>();
        private List<IRobotFeature> features = new List<IRobotFeature>();


        /// <summary>
        /// Indexed by size id; gaps are padded with 0, so an id never set reads as 0.
        /// </summary>
        private List<double> sizes = new List<double>();
        /// <summary>
        /// Indexed by the same ids as sizes but grown separately; a null entry means that size has
        /// no limits.
        /// </summary>
        private List<RobotArmVariableSize> sizevars = new List<RobotArmVariableSize>();

        public RobotArm(IRobot _robot, IRobotJoint _attachedjoint, System.Windows.Media.Media3D.Point3D _placedofarm,
            System.Windows.Media.Media3D.Vector3D _axiszofjoint, System.Windows.Media.Media3D.Vector3D _axisxofjoint)
        {
            robot = _robot;
            attachedjoint = _attachedjoint;
            placedofarm = _placedofarm;
            axiszofjoint = _axiszofjoint;
            axisxofjoint = _axisxofjoint;
        }

        public string Name { get => name; set { name = value; IvProp(nameof(Name)); } }
        public bool IsVisible { get => isvisible; set { isvisible = value; IvProp(nameof(IsVisible)); } }

        public IRobot Robot { get => robot; internal set { robot = value; IvProp(nameof(Robot)); } }
        public IRobotJoint AttachedJoint { get => attachedjoint; internal set { attachedjoint = value; IvProp(nameof(AttachedJoint)); } }
        public IEnumerable<IRobotJoint> Attachs => attachs;

        public System.Windows.Media.Media3D.Point3D PlacedOfArm { get => placedofarm; set { placedofarm = value; IvProp(nameof(PlacedOfArm)); } }
        public System.Windows.Media.Media3D.Vector3D AxisXOfJoint { get => axisxofjoint; set { axisxofjoint = value; IvProp(nameof(AxisXOfJoint)); } }
        public System.Windows.Media.Media3D.Vector3D AxisZOfJoint { get => axiszofjoint; set { axiszofjoint = value; IvProp(nameof(AxisZOfJoint)); } }
        public System.Windows.Media.Brush Fill { get => fill; set { fill = value; IvProp(nameof(Fill)); } }
        public Enum_RobotArmShape Shape { get => shape; set { shape = value; IvProp(nameof(Shape)); } }

        public IEnumerable<IRobotFeature> Features { get => features; }
        public IEnumerable<IRobotFeature> AccessableFeatures
        {
            get
            {
                // Used as a set of candidate feature types; the bool values are never read.
                Dictionary<Type, bool> res = new Dictionary<Type, bool>();

                res[typeof(RobotKnife)] = true;

                foreach (var t in features)
                {
                    // Matches exact types only, so a subclass of RobotKnife in features does not
                    // remove RobotKnife from the offer, unlike RemoveFeature, which uses
                    // IsAssignableFrom.
                    if (res.ContainsKey(t.GetType()))
                    {
                        res.Remove(t.GetType());
                    }
                }

                foreach (var t in res)
                {
                    // Enumerated lazily, so every read builds new instances, and none are added to
                    // features; a type with no public parameterless constructor yields nothing.
                    foreach (var c in t.Key.GetConstructors())
                    {
                        if (c.GetParameters().Count() <= 0)
                        {
                            yield return (IRobotFeature)c.Invoke(new object[] { });
                            break;
                        }
                    }
                }
            }
        }
        public double GetSize(int id)
        {
            // Negative or too-large ids read as 0 instead of throwing.
            if (id < 0 || id >= sizes.Count())
                return 0;

            return sizes[id];
        }
        public void SetSize(int id, double sz)
        {
            if (id < 0)
                return;

            // Setting id 3 on an empty list adds four zeros, then writes slot 3; the padding
            // itself raises no events.
            while (id >= sizes.Count())
            {
                sizes.Add(0);
            }

            IRobotArmVariableSize vsz = GetVariableSize(id);
            if (vsz != null)
            {
                // With limits 2..5 and sz 7: Max(7,2) gives 7, then Min(7,5) gives 5.
                sz = Math.Max(sz, vsz.Mininum);
                sz = Math.Min(sz, vsz.Maxinum);
            }

            // Exact comparison after clamping, so an update that clamps back to the stored value
            // raises no SizeChanged.
            if (sizes[id] == sz)
                return;

            var oldsize = sizes[id];
            sizes[id] = sz;
            SizeChanged?.Invoke(this, new RobotArmSizeChangedEventArgs(id, oldsize, sz));
        }

        public void CreateVariableSize(int id, double min, double max)
        {
            if (id < 0)
                return;
            // Reversed limits are ignored silently; min equal to max pins the size to one value.
            if (min > max)
                return;

            while (id >= sizevars.Count())
            {
                sizevars.Add(null);
            }
            sizevars[id] = new RobotArmVariableSize(id, min, max);

            // Clamps the current size into the new range, for example 0 becomes 1 with limits
            // 1..4, firing SizeChanged if it moves.
            SetSize(id, GetSize(id));
        }
        public void DeleteVariableSize(int id)
        {
            if (id < 0)
                return;
            if (id >= sizevars.Count())
                return;

            // The stored size keeps its clamped value, and later SetSize calls for this id are
            // unclamped; the list is not shrunk.
            sizevars[id] = null;
        }
        public IRobotArmVariableSize GetVariableSize(int id)
        {
            if (id < 0)
                return null;
            if (id >= sizevars.Count())
                return null;

            return sizevars[id];
        }

        /// <summary>
        /// Only the exact, case-sensitive name "Knife" maps to a type; any other name yields null,
        /// making AddFeature and RemoveFeature do nothing.
        /// </summary>
        protected Type GetFeatureTypeInstance(string typename)
        {
            switch (typename)
            {
                case "Knife":
                    return typeof(RobotKnife);
            }

            return null;
        }
        /// <summary>
        /// Each call adds another instance, so the same type can appear more than once.
        /// </summary>
        public IRobotFeature AddFeature(string typename)
        {
            Type t = GetFeatureTypeInstance(typename);
            if (t == null)
                return null;
            if (!typeof(IRobotFeature).IsAssignableFrom(t))
                return null;

            foreach (var c in t.GetConstructors())
            {
                if (c.GetParameters().Count() <= 0)
                {
                    IRobotFeature feature = (IRobotFeature)c.Invoke(new object[] { });
                    features.Add(feature);
                    return feature;
                }
            }

            return null;
        }
        public void RemoveFeature(string typename)
        {
            Type t = GetFeatureTypeInstance(typename);
            if (t == null)
                return;
            if (!typeof(IRobotFeature).IsAssignableFrom(t))
                return;

            // Builds a new list that drops every feature of the mapped type or a type derived from
            // it; sequences taken earlier from Features still refer to the old list.
            List<IRobotFeature> res = new List<IRobotFeature>();
            foreach(var i in features)
            {
                if (!t.IsAssignableFrom(i.GetType()))
                {
                    res.Add(i);
                }
            }

            features = res;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event RobotArmSizeChangedEventHandler SizeChanged;
        /// <summary>
        /// Setters call this even when the new value equals the old one.
        /// </summary>
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
