/*
 * Models a robot joint placed on an arm by a point and two axes. A joint can carry an optional
 * rotate limit, an optional spiral limit, one variable place per axis, and a list of features.
 * Creating a limit orders its bounds and starts its angle at the lower bound, and deleting a limit
 * sets it to null. Both are wrapped in PropertyChanging and PropertyChanged for that limit;
 * variable places and features change without events. The two limit classes hold a clamped angle
 * and also expose it as Mininum, Maxinum and Value, so the same clamping applies whichever name is
 * used.
 */
using Draverio.UDVs.Interfaces.Robots;
using Draverio.UDVs.Interfaces.Robots.Features;
using Draverio.UDVs.Robots.Features;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Media3D;

namespace Draverio.UDVs.Robots
{
    /// <summary>
    /// 关节：装在机械臂上的位置与轴向，可有旋转、螺旋限位与 XYZ 可变位置，其上再挂机械臂。
    /// </summary>
    public class RobotJoint : IRobotJoint
    {
        private string name;
        private IRobot robot;
        private IRobotArm attachedarm;
        private Point3D placedofarm;
        private Vector3D axiszofarm;
        private Vector3D axisxofarm;
        private RobotJointRotateLimit rotatelimit;
        private RobotJointSpiralLimit spirallimit;
        /// <summary>
        /// Keyed by axis, so a joint holds at most one variable place per axis.
        /// </summary>
        private Dictionary<XYZ, RobotJointVariablePlace> places = new Dictionary<XYZ, RobotJointVariablePlace>();
        /// <summary>
        /// The list is internal so that other types of the assembly can add arms to it; Attachs
        /// returns this same list as an enumerable.
        /// </summary>
        internal List<IRobotArm> attachs = new List<IRobotArm>();
        private List<IRobotFeature> features = new List<IRobotFeature>();

        public RobotJoint(IRobot _robot, IRobotArm _attachedarm, Point3D _placedofarm, Vector3D _axiszofarm, Vector3D _axisxofarm)
        {
            robot = _robot;
            attachedarm = _attachedarm;
            placedofarm = _placedofarm;
            axiszofarm = _axiszofarm;
            axisxofarm = _axisxofarm;
        }

        public string Name { get => name; set { IvProp0(nameof(Name)); name = value; IvProp1(nameof(Name)); } }
        public IRobot Robot { get => robot; internal set { IvProp0(nameof(Robot)); robot = value; IvProp1(nameof(Robot)); } }
        public IRobotArm AttachedArm { get => attachedarm; internal set { IvProp0(nameof(AttachedArm)); attachedarm = value; IvProp1(nameof(AttachedArm)); } }
        public IEnumerable<IRobotArm> Attachs => attachs;
        public Point3D PlacedOfArm { get => placedofarm; set { IvProp0(nameof(PlacedOfArm)); placedofarm = value; IvProp1(nameof(PlacedOfArm)); } }
        public Vector3D AxisZOfArm { get => axiszofarm; set { IvProp0(nameof(AxisZOfArm)); axiszofarm = value; IvProp1(nameof(AxisZOfArm)); } }
        public Vector3D AxisXOfArm { get => axisxofarm; set { IvProp0(nameof(AxisXOfArm)); axisxofarm = value; IvProp1(nameof(AxisXOfArm)); } }
        public IRobotJointRotateLimit RotateLimit => rotatelimit;
        public IRobotJointSpiralLimit SpiralLimit => spirallimit;

        /// <summary>The joint turns about _lawer between the two angles; the angle starts at the lower one.</summary>
        public void CreateRotateLimit(Vector3D _lawer, double _angle0, double _angle1)
        {
            IvProp0(nameof(RotateLimit));
            // Arguments may come in either order: (90, −30) gives the bounds −30..90 and a
            // starting angle of −30. An existing limit is replaced, so its angle starts over.
            rotatelimit = new RobotJointRotateLimit(_lawer, Math.Min(_angle0, _angle1), Math.Max(_angle0, _angle1));
            IvProp1(nameof(RotateLimit));
        }

        public void DeleteRotateLimit()
        {
            IvProp0(nameof(RotateLimit));
            rotatelimit = null;
            IvProp1(nameof(RotateLimit));
        }

        /// <summary>The joint spins about its own axis between the two angles.</summary>
        public void CreateSpiralLimit(double _angle0, double _angle1)
        {
            IvProp0(nameof(SpiralLimit));
            spirallimit = new RobotJointSpiralLimit(Math.Min(_angle0, _angle1), Math.Max(_angle0, _angle1));
            IvProp1(nameof(SpiralLimit));
        }

        public void DeleteSpiralLimit()
        {
            IvProp0(nameof(SpiralLimit));
            spirallimit = null;
            IvProp1(nameof(SpiralLimit));
        }

        /// <summary>The joint may move along the axis between _min and _max; a reversed range is refused.</summary>
        public void CreateVariablePlace(XYZ _xyz, double _min, double _max)
        {
            if (_min > _max) return;
            // A place on the same axis replaces the earlier one; equal bounds such as (5, 5) are
            // accepted.
            places[_xyz] = new RobotJointVariablePlace(_xyz, _min, _max);
        }

        public void DeleteVariablePlace(XYZ _xyz)
        {
            places.Remove(_xyz);
        }

        public IRobotJointVariablePlace GetVariablePlace(XYZ _xyz)
        {
            // Returns null when the axis has no variable place.
            places.TryGetValue(_xyz, out var place);
            return place;
        }

        public IEnumerable<IRobotFeature> Features => features;

        /// <summary>New instances of the feature kinds not on this joint yet.</summary>
        public IEnumerable<IRobotFeature> AccessableFeatures
        {
            get
            {
                // The iterator is lazy, so every enumeration checks again. It yields a new,
                // unattached knife only while the joint has none.
                if (!features.Any(_f => _f.GetType() == typeof(RobotKnife))) yield return new RobotKnife();
            }
        }

        public IRobotFeature AddFeature(string typename)
        {
            // Only "Knife" is recognised; any other name returns null and adds nothing. This
            // method does not check whether a knife is already present.
            IRobotFeature feature = typename == "Knife" ? new RobotKnife() : null;
            if (feature != null) features.Add(feature);
            return feature;
        }

        public void RemoveFeature(string typename)
        {
            // A new list replaces the old one, dropping every feature with that type name; an
            // enumerable obtained earlier from Features still holds the old list.
            features = features.Where(_f => _f.TypeName != typename).ToList();
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        protected void IvProp1(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>旋转限位：绕 Lawer 轴的角度，限在上下限之间。</summary>
    public class RobotJointRotateLimit : IRobotJointRotateLimit
    {
        private Vector3D lawer;
        private double anglemininum, anglemaxinum, angle;

        public RobotJointRotateLimit(Vector3D _lawer, double _anglemininum, double _anglemaxinum)
        {
            lawer = _lawer;
            anglemininum = _anglemininum;
            anglemaxinum = _anglemaxinum;
            angle = _anglemininum;
        }

        public Vector3D Lawer => lawer;
        public double AngleMininum => anglemininum;
        public double AngleMaxinum => anglemaxinum;
        public double Angle
        {
            get => angle;
            // For bounds −30..90, 120 becomes 90, −50 becomes −30 and 45 stays 45; the event fires
            // even when the angle does not change.
            set { angle = Math.Max(anglemininum, Math.Min(anglemaxinum, value)); PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Angle))); }
        }
        /// <summary>
        /// The range-style names repeat the angle bounds, and Value passes through Angle so that it
        /// is clamped as well.
        /// </summary>
        public double Mininum => anglemininum;
        public double Maxinum => anglemaxinum;
        public double Value { get => Angle; set => Angle = value; }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>螺旋限位：绕关节自身轴的角度，限在上下限之间。</summary>
    public class RobotJointSpiralLimit : IRobotJointSpiralLimit
    {
        private double anglemininum, anglemaxinum, angle;

        public RobotJointSpiralLimit(double _anglemininum, double _anglemaxinum)
        {
            anglemininum = _anglemininum;
            anglemaxinum = _anglemaxinum;
            angle = _anglemininum;
        }

        public double AngleMininum => anglemininum;
        public double AngleMaxinum => anglemaxinum;
        public double Angle
        {
            get => angle;
            // The same clamp as in the rotate limit, applied to the spin about the joint's own
            // axis.
            set { angle = Math.Max(anglemininum, Math.Min(anglemaxinum, value)); PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Angle))); }
        }
        public double Mininum => anglemininum;
        public double Maxinum => anglemaxinum;
        public double Value { get => Angle; set => Angle = value; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
