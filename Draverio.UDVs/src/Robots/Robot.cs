/*
 * Builds a robot as a tree in which joints and arms alternate, and keeps a flat list of named axes
 * that point at joints or arms. CreateJoint and CreateArm grow the tree and fill in the root joint
 * and the body the first time they can. AttachArm, AttachJoint, RemoveArm and RemoveJoint move
 * whole subtrees and set or clear each node's Robot reference down the subtree. JointChanged and
 * ArmChanged fire on adds and removes. Clone makes a fresh robot and Load rebuilds the source tree
 * through LoadJoint and LoadArm, which call each other. GetABCFromMatrix turns a matrix into three
 * angles, using a flag that is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using Draverio.UDVs.Interfaces.Robots;
using Draverio.GCode.Executes;

namespace Draverio.UDVs.Robots
{
    public class Robot : IRobot
    {
        public Robot () { }

        private string name;
        public string Name { get { return name; } set { name = value; } }

        private IRobotJoint penaim;
        public IRobotJoint PenAim { get { return penaim; } set { penaim = value; } }

        private IRobotPenAimController penaimcontroller;
        public IRobotPenAimController PenAimController { get { return penaimcontroller; } set { penaimcontroller = value; } }

        private GPosition penaimposition;
        public GPosition PenAimPosition { get { return penaimposition; } set { penaimposition = value; } }

        private Matrix3D transform = Matrix3D.Identity;
        public Matrix3D Transform { get { return transform; } set { transform = value; } }

        /// <summary>
        /// Set by CreateJoint for the first joint made without a parent arm, or by Load and
        /// LoadJoint when copying a source root; AttachJoint refuses to hang it under an arm.
        /// </summary>
        private IRobotJoint rootjoint;
        /// <summary>
        /// Set by CreateArm to the first arm made, whether or not it has a parent joint, or by
        /// LoadArm to the copy of the source body; AttachArm refuses to move it.
        /// </summary>
        private IRobotArm body;

        public IRobot Born () { return new Robot (); }
        public IRobot Clone ()
        {
            // Load is reached only if Born returns a Robot, because the result is cast with as.
            var that = this.Born () as Robot;
            that.Load (this);
            return that;
        }
        /// <summary>
        /// Adds to whatever tree this robot already has rather than clearing it, which is why Clone
        /// calls it on a fresh instance; Transform, PenAimPosition and the axes list are not copied
        /// here.
        /// </summary>
        public void Load (Robot that)
        {
            Name = that.Name;
            if (that.rootjoint != null)
            {
                // CreateJoint with a null arm sets rootjoint only when it is still empty, so the
                // assignment here makes the copy the root in every case.
                rootjoint = CreateJoint (null, that.rootjoint.PlacedOfArm, that.rootjoint.AxisZOfArm, that.rootjoint.AxisXOfArm);
                LoadJoint (rootjoint, that.rootjoint);
            }
            PenAimController = that.PenAimController;
        }
        public void LoadJoint (IRobotJoint thisjoint, IRobotJoint thatjoint)
        {
            thisjoint.Name = thatjoint.Name;
            if (thatjoint.Robot != null)
            {
                // Root and pen aim are found by reference against the source's own robot, so a
                // source joint whose Robot is null is never picked as either.
                if (thatjoint == thatjoint.Robot.GetRootJoint ()) rootjoint = thisjoint;
                if (thatjoint == thatjoint.Robot.PenAim) PenAim = thisjoint;
            }
            if (thatjoint.RotateLimit != null)
            {
                // The limit is first rebuilt from its bounds, then the current angle is copied
                // onto the new limit object.
                thisjoint.CreateRotateLimit (thatjoint.RotateLimit.Lawer, thatjoint.RotateLimit.AngleMininum, thatjoint.RotateLimit.AngleMaxinum);
                thisjoint.RotateLimit.Angle = thatjoint.RotateLimit.Angle;
            }
            if (thatjoint.SpiralLimit != null)
            {
                thisjoint.CreateSpiralLimit (thatjoint.SpiralLimit.AngleMininum, thatjoint.SpiralLimit.AngleMaxinum);
                thisjoint.SpiralLimit.Angle = thatjoint.SpiralLimit.Angle;
            }
            foreach (var cthatarm in thatjoint.Attachs)
            {
                // The new arm hangs under thisjoint, the copy, so the source joint's attachs being
                // enumerated stay unchanged.
                var cthisarm = CreateArm (thisjoint, cthatarm.PlacedOfArm, cthatarm.AxisZOfJoint, cthatarm.AxisXOfJoint);
                LoadArm (cthisarm, cthatarm);
            }
        }
        public void LoadArm (IRobotArm thisarm, IRobotArm thatarm)
        {
            thisarm.Name = thatarm.Name;
            if (thatarm.Robot != null)
                if (thatarm == thatarm.Robot.GetBody ()) body = thisarm;
            thisarm.Shape = thatarm.Shape;
            // Size slots 0 to 11 are copied one at a time.
            for (var i = 0; i < 12; i++)
                thisarm.SetSize (i, thatarm.GetSize (i));
            foreach (var cthatjoint in thatarm.Attachs)
            {
                // LoadJoint and LoadArm call each other, so the recursion goes as deep as the
                // tree.
                var cthisjoint = CreateJoint (thisarm, cthatjoint.PlacedOfArm, cthatjoint.AxisZOfArm, cthatjoint.AxisXOfArm);
                LoadJoint (cthisjoint, cthatjoint);
            }
        }
        /// <summary>
        /// A null _joint, or one that is not a RobotJoint, gives an arm with no parent; the new arm
        /// always belongs to this robot.
        /// </summary>
        public IRobotArm CreateArm (IRobotJoint _joint, Point3D p, Vector3D v0, Vector3D v1)
        {
            var joint = _joint as RobotJoint;
            var arm = new RobotArm (this, joint, p, v0, v1);
            if (joint != null) joint.attachs.Add (arm);
            if (body == null) body = arm;
            if (ArmChanged != null) ArmChanged (this, new RobotArmChangedEventArgs (arm, RobotChangedAction.Add));
            return arm;
        }
        /// <summary>
        /// A null _arm, or one that is not a RobotArm, gives a parentless joint, which becomes the
        /// root only if there is none yet.
        /// </summary>
        public IRobotJoint CreateJoint (IRobotArm _arm, Point3D p, Vector3D v0, Vector3D v1)
        {
            var arm = _arm as RobotArm;
            var joint = new RobotJoint (this, arm, p, v0, v1);
            if (arm != null) arm.attachs.Add (joint);
            else
            {
                if (rootjoint == null) rootjoint = joint;
            }
            if (JointChanged != null) JointChanged (this, new RobotJointChangedEventArgs (joint, RobotChangedAction.Add));
            return joint;
        }
        /// <summary>
        /// Does nothing for an arm that has no parent joint, such as the body. The arm keeps its
        /// own subtree, so it can later be attached again with AttachArm.
        /// </summary>
        public void RemoveArm (IRobotArm _arm)
        {
            var arm = _arm as RobotArm;
            if (arm == null) return;
            var joint = arm.AttachedJoint as RobotJoint;
            if (joint == null) return;
            joint.attachs.Remove (arm);
            arm.AttachedJoint = null;
            // Robot references are cleared, and the event raised, only when the arm belonged to
            // this robot.
            if (arm.Robot == this)
            {
                DetachArm2Robot (arm);
                if (ArmChanged != null) ArmChanged (this, new RobotArmChangedEventArgs (arm, RobotChangedAction.Remove));
            }
        }
        public void RemoveJoint (IRobotJoint _joint)
        {
            var joint = _joint as RobotJoint;
            if (joint == null) return;
            var arm = joint.AttachedArm as RobotArm;
            if (arm == null) return;
            arm.attachs.Remove (joint);
            joint.AttachedArm = null;
            if (joint.Robot == this)
            {
                DetachJoint2Robot (joint);
                if (JointChanged != null) JointChanged (this, new RobotJointChangedEventArgs (joint, RobotChangedAction.Remove));
            }
        }
        /// <summary>
        /// Moves the arm together with everything hanging under it. The joint may belong to any
        /// robot, and AttachArm2Robot then claims the whole subtree for this one.
        /// </summary>
        public void AttachArm (IRobotJoint _joint, IRobotArm _arm)
        {
            var joint = _joint as RobotJoint;
            var arm = _arm as RobotArm;
            if (joint == null) return;
            if (arm == null) return;
            if (arm == body) return;
            // Detaching first keeps the arm in a single attachs list; when it belonged to this
            // robot, listeners get a Remove before the Add.
            if (arm.AttachedJoint != null) RemoveArm (arm);
            arm.AttachedJoint = joint;
            joint.attachs.Add (arm);
            AttachArm2Robot (arm);
            if (ArmChanged != null) ArmChanged (this, new RobotArmChangedEventArgs (arm, RobotChangedAction.Add));
        }
        public void AttachJoint (IRobotArm _arm, IRobotJoint _joint)
        {
            var arm = _arm as RobotArm;
            var joint = _joint as RobotJoint;
            if (arm == null) return;
            if (joint == null) return;
            if (joint == rootjoint) return;
            // Same reasoning as in AttachArm: a joint sits in only one arm's attachs, and
            // listeners may see Remove then Add.
            if (joint.AttachedArm != null) RemoveJoint (joint);
            joint.AttachedArm = arm;
            arm.attachs.Add (joint);
            AttachJoint2Robot (joint);
            if (JointChanged != null) JointChanged (this, new RobotJointChangedEventArgs (joint, RobotChangedAction.Add));
        }
        /// <summary>
        /// AttachArm2Robot and AttachJoint2Robot call each other to set Robot on every node of the
        /// subtree; the Detach pair clears it in the same way.
        /// </summary>
        protected void AttachArm2Robot (IRobotArm _arm)
        {
            if (!(_arm is RobotArm)) return;
            var arm = (_arm as RobotArm);
            arm.Robot = this;
            foreach (var cjoint in arm.attachs)
                AttachJoint2Robot (cjoint);
        }
        protected void DetachArm2Robot (IRobotArm _arm)
        {
            if (!(_arm is RobotArm)) return;
            var arm = (_arm as RobotArm);
            arm.Robot = null;
            foreach (var cjoint in arm.attachs)
                DetachJoint2Robot (cjoint);
        }
        protected void AttachJoint2Robot (IRobotJoint _joint)
        {
            if (!(_joint is RobotJoint)) return;
            var joint = (_joint as RobotJoint);
            joint.Robot = this;
            foreach (var carm in joint.attachs)
                AttachArm2Robot (carm);
        }
        protected void DetachJoint2Robot (IRobotJoint _joint)
        {
            if (!(_joint is RobotJoint)) return;
            var joint = (_joint as RobotJoint);
            joint.Robot = null;
            foreach (var carm in joint.attachs)
                DetachArm2Robot (carm);
        }
        public IRobotArm GetBody () { return body; }
        public IRobotJoint GetRootJoint () { return rootjoint; }
        /// <summary>
        /// CalcABC_ZXZ fills abc, and abcinvert picks which of its two branches is used. For
        /// example, with PenAimPosition.A = 10 and a first abc[0] of 190, the gap of 180 is over
        /// 170, so the flag flips and the angles are computed again. The flipped flag stays set for
        /// later calls.
        /// </summary>
        public double[] GetABCFromMatrix (Matrix3D mat)
        {
            var abc = new double[3];
            RobotHelper.CalcABC_ZXZ (mat, abc, abcinvert);
            if (Math.Abs (abc [0] - penaimposition.A) > 170.0)
            {
                abcinvert = !abcinvert;
                RobotHelper.CalcABC_ZXZ (mat, abc, abcinvert);
            }
            return abc;
        }

        /// <summary>
        /// Shared by every GetABCFromMatrix call, so results depend on the order of the calls.
        /// </summary>
        private bool abcinvert = false;

        public event RobotJointChangedEventHandler JointChanged;
        public event RobotArmChangedEventHandler ArmChanged;
        /// <summary>
        /// Joint axes and arm axes share this list, so their names must be unique across both
        /// kinds; each lookup scans the list in order.
        /// </summary>
        private List<IRobotAxis> axes = new List<IRobotAxis> ();
        public IEnumerable<IRobotAxis> GetAxes () { return axes; }
        /// <summary>
        /// Returns the first entry that is a joint axis for this same joint reference and this
        /// kind, or null when none matches.
        /// </summary>
        public IRobotJointAxis GetJointAxis (IRobotJoint joint, Enum_RobotJointAxis enum_axis)
        {
            return axes.FirstOrDefault (_axis =>
            {
                if (!(_axis is IRobotJointAxis)) return false;
                var cjointaxis = (IRobotJointAxis)_axis;
                if (cjointaxis.Joint != joint) return false;
                if (cjointaxis.E != enum_axis) return false;
                return true;
            }
            ) as IRobotJointAxis;
        }
        /// <summary>
        /// A joint and kind pair is added only once. A clashing name gets a counter after the first
        /// name: if "X" and "X_1" are taken, the axis becomes "X_2".
        /// </summary>
        public void CreateJointAxis (IRobotJoint joint, Enum_RobotJointAxis enum_axis)
        {
            if (GetJointAxis (joint, enum_axis) != null) return;
            var axis = new RobotJointAxis (enum_axis, joint);
            var prev_name = axis.Name;
            var name_index = 0;
            while (axes.FirstOrDefault (_axis => _axis.Name.Equals (axis.Name)) != null)
                axis.Name = string.Format ("{0}_{1}", prev_name, ++name_index);
            axes.Add (axis);
        }
        /// <summary>
        /// Does nothing when the pair has no axis.
        /// </summary>
        public void RemoveJointAxis (IRobotJoint joint, Enum_RobotJointAxis enum_axis)
        {
            var axis = GetJointAxis (joint, enum_axis);
            if (axis == null) return;
            axes.Remove (axis);
        }
        public IRobotArmAxis GetArmAxis (IRobotArm arm, Enum_RobotArmAxis enum_axis)
        {
            return axes.FirstOrDefault (_axis =>
            {
                if (!(_axis is IRobotArmAxis)) return false;
                var carmaxis = (IRobotArmAxis)_axis;
                if (carmaxis.Arm != arm) return false;
                if (carmaxis.E != enum_axis) return false;
                return true;
            }) as IRobotArmAxis;
        }
        /// <summary>
        /// Uses the same uniqueness and naming scheme as CreateJointAxis.
        /// </summary>
        public void CreateArmAxis (IRobotArm arm, Enum_RobotArmAxis enum_axis)
        {
            if (GetArmAxis (arm, enum_axis) != null) return;
            var axis = new RobotArmAxis (enum_axis, arm);
            var prev_name = axis.Name;
            var name_index = 0;
            while (axes.FirstOrDefault (_axis => _axis.Name.Equals (axis.Name)) != null)
                axis.Name = string.Format ("{0}_{1}", prev_name, ++name_index);
            axes.Add (axis);
        }
        public void RemoveArmAxis (IRobotArm arm, Enum_RobotArmAxis enum_axis)
        {
            var axis = GetArmAxis (arm, enum_axis);
            if (axis == null) return;
            axes.Remove (axis);
        }
    }
}
