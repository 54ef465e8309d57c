/*
 * Holds the machine-wide motion settings of a CNC system. These are nine joint and nine axis
 * entries plus override limits, the length unit, default and maximum velocities and accelerations,
 * and a jog period. Each setter raises PropertyChanged so a bound property tree refreshes, and the
 * MPropTree attributes give label keys and display order. Deserialization runs in two steps: the
 * serialization constructor only keeps the SerializationInfo, and OnDeserialized must be called
 * afterwards to rebuild and re-parent the lists and restore the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.Common;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.Collection;
using Draverio.Common.UI.PropTrees;

namespace Draverio.Core.MotionControls.CNCs
{
    [Serializable]
    public class CNCConfig : ICNCConfig, IDisposable, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// Number of joints and of axes the parameterless constructor creates, so IDs run 0 to 8.
        /// </summary>
        const int JointsAndAxisDefaultCount = 9;
        CNCSystem parent;
        List<JointConfig> joints;
        List<AxisConfig> axis;
        double maxfeedoverride;
        double maxspindleoverride;
        ICNCUnit unit;
        double defaultlinearvelocity;
        double defaultlinearaccelerate;
        double defaultangularvelocity;
        double maxlinearvelocity;
        double maxlinearaccelerate;
        double maxangularvelocity;
        /// <summary>
        /// Starts at 50. Reset leaves it alone and GetObjectData never writes it, so every new or
        /// deserialized instance begins at 50.
        /// </summary>
        int jogspanperiod = 50;

        public CNCConfig()
        {
            this.joints = new List<JointConfig>();
            this.axis = new List<AxisConfig>();
            for (int i = 0; i < JointsAndAxisDefaultCount; i++)
            {
                // Each entry gets this object as its owner and an ID equal to its list index.
                // GetJoint and GetAxis look entries up by position, so the two must stay equal.
                this.joints.Add(new JointConfig(this) { ID = i });
                this.axis.Add(new AxisConfig(this) { ID = i });
            }

            // Reset goes through the setters, but no handler can be attached yet, so no
            // notifications are seen here.
            this.Reset();
        }

        /// <summary>
        /// Chaining to this() builds the nine joints, nine axes and defaults before the parent is
        /// stored.
        /// </summary>
        public CNCConfig(CNCSystem _parent)
            : this()
        {
            this.parent = _parent;
        }

        /// <summary>
        /// Calls Dispose on both lists, then clears them, so the object holds no joints or axes
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            this.joints.Dispose();
            this.joints.Clear();
            this.axis.Dispose();
            this.axis.Clear();
        }

        /// <summary>
        /// Returns a resource string, so the node shows a fixed localized label rather than the
        /// type name.
        /// </summary>
        public override string ToString()
        {
            return Common.Properties.Resources.MC_MC_Config;
        }

        public CNCSystem Parent
        {
            set { this.parent = value; }
            get { return this.parent; }
        }
        ICNCSystem ICNCConfig.Parent
        {
            get { return Parent; }
        }

        public IList<JointConfig> Joints
        {
            get { return this.joints; }
        }
        /// <summary>
        /// The concrete list is handed out as IEnumerable&lt;IJointConfig&gt; through interface
        /// covariance, without copying.
        /// </summary>
        IEnumerable<IJointConfig> ICNCConfig.Joints
        {
            get { return Joints; }
        }

        public IList<AxisConfig> Axis
        {
            get { return this.axis; }
        }
        IEnumerable<IAxisConfig> ICNCConfig.Axis
        {
            get { return Axis; }
        }

        [MPropTree(MPropType.ValueD, "MC_Max_Feedrate", 0)]
        public double MaxFeedOverride
        {
            set
            {
                this.maxfeedoverride=value;
                IvProp("MaxFeedOverride");
            }
            get { return this.maxfeedoverride; }
        }

        [MPropTree(MPropType.ValueD, "MC_Spindle_Max_Maginification", 1)]
        public double MaxSpindleOverride
        {
            set
            {
                this.maxspindleoverride = value;
                IvProp("MaxSpindleOverride");
            }
            get { return this.maxspindleoverride; }
        }

        [MPropTree(MPropType.SelectedItem, "MC_Unit_Length", 2)]
        public ICNCUnit Unit
        {
            set
            {
                this.unit = value;
                IvProp("Unit");
            }
            get { return this.unit; }
        }
        /// <summary>
        /// Shares its label key with Unit; marked ItemsSource, it supplies the choices for the
        /// SelectedItem entry at order 2.
        /// </summary>
        [MPropTree(MPropType.ItemsSource, "MC_Unit_Length", 3)]
        public IList<CNCUnit> UnitList
        {
            get { return CNCUnit.List; }
        }

        [MPropTree(MPropType.ValueD, "MC_Default_Linear_Speed", 4)]
        public double DefaultLinearVelocity
        {
            set
            {
                this.defaultlinearvelocity = value;
                IvProp("DefaultLinearVelocity");
            }
            get { return this.defaultlinearvelocity; }
        }

        [MPropTree(MPropType.ValueD, "MC_Default_Linear_Acceleration", 5)]
        public double DefaultLinearAccelerate
        {
            set
            {
                this.defaultlinearaccelerate = value;
                IvProp("DefaultLinearAccelerate");
            }
            get { return this.defaultlinearaccelerate; }
        }

        [MPropTree(MPropType.ValueD, "MC_Default_Rotation_Speed", 6)]
        public double DefaultAngularVelocity
        {
            set
            {
                this.defaultangularvelocity = value;
                IvProp("DefaultAngularVelocity");
            }
            get { return this.defaultangularvelocity; }
        }

        [MPropTree(MPropType.ValueD, "MC_Max_Linear_Speed", 7)]
        public double MaxLinearVelocity
        {
            set
            {
                this.maxlinearvelocity = value;
                IvProp("MaxLinearVelocity");
            }
            get { return this.maxlinearvelocity; }
        }

        [MPropTree(MPropType.ValueD, "MC_Max_Linear_Acceleration", 8)]
        public double MaxLinearAccelerate
        {
            set
            {
                this.maxlinearaccelerate = value;
                IvProp("MaxLinearAccelerate");
            }
            get { return this.maxlinearaccelerate; }
        }

        [MPropTree(MPropType.ValueD, "MC_Max_Rotation_Speed", 9)]
        public double MaxAngularVelocity
        {
            set
            {
                this.maxangularvelocity = value;
                IvProp("MaxAngularVelocity");
            }
            get { return this.maxangularvelocity; }
        }

        /// <summary>
        /// Has no MPropTree attribute, so the property tree does not show it, though changes still
        /// raise PropertyChanged.
        /// </summary>
        public int JogSpanPeriod
        {
            set
            {
                this.jogspanperiod = value;
                IvProp("JogSpanPeriod");
            }
            get { return this.jogspanperiod; }
        }

        /// <summary>
        /// Restores only the scalar settings and the unit. Joints, axes and JogSpanPeriod keep
        /// their current values.
        /// </summary>
        public void Reset()
        {
            this.MaxFeedOverride = 1.2;
            this.MaxSpindleOverride = 1;
            this.Unit = CNCUnit.Get(Enum_CNCUnit.mm);
            this.DefaultLinearVelocity = 20;
            this.DefaultLinearAccelerate = 10;
            this.DefaultAngularVelocity = 45;
            this.MaxLinearVelocity = 500;
            this.MaxLinearAccelerate = 50;
            this.MaxAngularVelocity = 90;
        }

        /// <summary>
        /// Returns null outside 0..Count-1. With the default nine joints, id 8 returns the last
        /// joint and id 9 returns null.
        /// </summary>
        public IJointConfig GetJoint(int id)
        {
            if (id < 0)
                return null;
            if (id >= this.joints.Count())
                return null;
            return this.joints[id];
        }

        public IAxisConfig GetAxis(int id)
        {
            if (id < 0)
                return null;
            if (id >= this.axis.Count())
                return null;
            return this.axis[id];
        }

        /// <summary>
        /// Returns at once when no SerializationInfo is pending, so calling it on a normally built
        /// instance or a second time does nothing. Each joint and axis is given this object as
        /// parent before its own OnDeserialized runs.
        /// </summary>
        public void OnDeserialized()
        {
            if (this._info == null)
                return;
            // The unit was written as a byte in GetObjectData, so it is read back the same way and
            // cast to the enum.
            Enum_CNCUnit _unit = (Enum_CNCUnit)this._info.GetByte("Unit");
            this.joints = (List<JointConfig>)this._info.GetValue("Joints", typeof(List<JointConfig>));
            this.joints.ForEach((_joint) => { _joint.Parent = this; _joint.OnDeserialized(); });
            this.axis = (List<AxisConfig>)this._info.GetValue("Axes", typeof(List<AxisConfig>));
            this.axis.ForEach((_axis) => { _axis.Parent = this; _axis.OnDeserialized(); });
            this.MaxFeedOverride = this._info.GetDouble("MaxFeedOverride");
            this.MaxSpindleOverride = this._info.GetDouble("MaxSpindleOverride");
            // Maps the stored enum back to the shared CNCUnit instance. If no entry in UnitList
            // matches, Unit becomes null.
            this.Unit = (from uu in this.UnitList
                         where uu.E == _unit
                         select uu).FirstOrDefault();
            this.DefaultLinearVelocity = this._info.GetDouble("DefaultLinearVelocity");
            // Key names such as DefaultLinearAccel and MaxLinearAccel differ from the property
            // names and must match those used in GetObjectData exactly.
            this.DefaultLinearAccelerate = this._info.GetDouble("DefaultLinearAccel");
            this.DefaultAngularVelocity = this._info.GetDouble("DefaultAngularVelocity");
            this.MaxLinearVelocity = this._info.GetDouble("MaxLinearVelocity");
            this.MaxLinearAccelerate = this._info.GetDouble("MaxLinearAccel");
            this.MaxAngularVelocity = this._info.GetDouble("MaxAngularVelocity");
            // Dropping the info makes later calls return early and releases the stored data.
            this._info = null;
        }

        /// <summary>
        /// Does not chain to this(). Until OnDeserialized runs, joints and axis are null and no
        /// defaults are set, and parent stays null until Parent is assigned.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)] protected CNCConfig(SerializationInfo info, StreamingContext context) { this._info = info; }
        /// <summary>
        /// Writes both lists whole and the unit as its enum byte. Parent and JogSpanPeriod are not
        /// written.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)] public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Joints", this.joints, typeof(List<JointConfig>));
            info.AddValue("Axes", this.axis, typeof(List<AxisConfig>));
            info.AddValue("MaxFeedOverride", this.MaxFeedOverride);
            info.AddValue("MaxSpindleOverride", this.MaxSpindleOverride);
            info.AddValue("Unit", (byte)this.Unit.E);
            info.AddValue("DefaultLinearVelocity", this.DefaultLinearVelocity);
            info.AddValue("DefaultLinearAccel", this.DefaultLinearAccelerate);
            info.AddValue("DefaultAngularVelocity", this.DefaultAngularVelocity);
            info.AddValue("MaxLinearVelocity", this.MaxLinearVelocity);
            info.AddValue("MaxLinearAccel", this.MaxLinearAccelerate);
            info.AddValue("MaxAngularVelocity", this.MaxAngularVelocity);
        }
        private SerializationInfo _info = null;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies nothing. It checks for subscribers and raises the event with the given property
        /// name.
        /// </summary>
        protected void IvProp(String propname) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propname)); }
    }
}
