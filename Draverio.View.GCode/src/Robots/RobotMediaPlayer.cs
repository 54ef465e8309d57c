/*
 * Drives a 3D robot model from route playback. Two dictionaries map each joint and arm reachable
 * from the robot's root joint to a render object; mutually recursive Create and Remove calls build
 * and tear them down, and the robot's ArmChanged and JointChanged events keep them current. When
 * the play time changes or media is played, UpdateRobot samples the current motion and passes the
 * pose to the robot's pen-aim controller. RebuildTransform then walks the tree from the root and
 * builds each node's matrix from its parent's. The stored matrices feed the view boundary and the
 * pen-tip position.
 */
namespace Draverio.View.GCode.Robots
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Media3D;
    using System.Windows.Threading;

    using Draverio.Common;
    using Draverio.Common.MotionControls;
    using Draverio.Common.MotionControls.GCode;
    using Draverio.Common.MessageBoxs;
    using Draverio.GCode.Executes;
    using Draverio.GL;
    using Draverio.Common.Maths.Geometries;
    using Draverio.GL.Canvas._3D;
    using Draverio.GL.Spirits._3D;
    using Draverio.UDVs.Interfaces.Robots;
    using Draverio.View.GCode.Routes;

    /// <summary>
    /// 机器人模式的媒体播放器，用于执行机器人运动的播放
    /// </summary>
    public class RobotMediaPlayer : RouteMediaPlayer, IRobotMediaPlayer
    {
        #region 私有字段
        
        /// <summary>
        /// The keys are the robot's own tree nodes; a node already present is never added again,
        /// which also ends the recursion when the tree leads back to a node already visited.
        /// </summary>
        private Dictionary<IRobotJoint, RobotJoint2GL> joint2gls = new Dictionary<IRobotJoint, RobotJoint2GL>();
        private Dictionary<IRobotArm, RobotArm2GL> arm2gls = new Dictionary<IRobotArm, RobotArm2GL>();

        /// <summary>
        /// State shared with the pen-aim controller: GetPenAimAbs receives it by reference, and the
        /// same value is then passed to SetPenAimAbs.
        /// </summary>
        private int robotflags = 0;

        public RobotMediaPlayer()
        {
        }

        #endregion
        #region 重写方法

        protected override void OnTimeNowChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnTimeNowChanged(e);
            // The pose is updated before the transforms are rebuilt, so RebuildTransform reads the
            // joints after SetPenAimAbs has run for the new time.
            this.UpdateRobot(_ignore_robotexce);
            this.RebuildTransform();
        }
        
        #endregion
        #region 公开属性

        public static readonly DependencyProperty RobotProperty = DependencyProperty.Register(
            "Robot", typeof(IRobot), typeof(RobotMediaPlayer),
            new PropertyMetadata(null, OnPropertyChanged_Robot));

        /// <summary>
        /// 获取或设置播放器播放的目标机器人
        /// </summary>
        public IRobot Robot
        {
            get { return (IRobot)this.GetValue(RobotProperty); }
            set { this.SetValue(RobotProperty, value); }
        }

        private static void OnPropertyChanged_Robot(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d is RobotMediaPlayer) == false) { return; }
            ((RobotMediaPlayer)d).OnRobotChanged(e);
        }

        /// <summary>
        /// 当目标机器人发生改变时触发的事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRobotChanged(DependencyPropertyChangedEventArgs e)
        {
            // The handlers move from the old robot to the new one, so only the current robot's
            // changes reach this player.
            if (e.OldValue is IRobot)
            {
                IRobot r0 = (IRobot)e.OldValue;
                r0.ArmChanged -= this.OnRobotArmChanged;
                r0.JointChanged -= this.OnRobotJointChanged;
            }
            if (e.NewValue is IRobot)
            {
                IRobot r0 = (IRobot)e.NewValue;
                r0.ArmChanged += this.OnRobotArmChanged;
                r0.JointChanged += this.OnRobotJointChanged;
            }

            // Arm render objects are panel children and must be removed from the panel; joint
            // render objects are never added to it, so they are only disposed.
            foreach (var entry in this.arm2gls)
            {
                this.UI_Panel.Children.Remove(entry.Value);
                entry.Value.Dispose();
            }

            foreach (var entry in this.joint2gls)
            {
                entry.Value.Dispose();
            }

            this.arm2gls.Clear();
            this.joint2gls.Clear();
            // Clearing the panel drops everything it held, so the base player's overlays are added
            // back before the new robot's arms.
            this.UI_Panel.Children.Clear();
            
            this.UI_Panel.Children.Add(this.ui_coord);
            this.UI_Panel.Children.Add(this.ui_x);
            this.UI_Panel.Children.Add(this.ui_y);
            this.UI_Panel.Children.Add(this.ui_z);
            this.UI_Panel.Children.Add(this.ui_pos);
            this.UI_Panel.Children.Add(this.ui_2gl);

            if (this.Robot != null)
            {
                IRobotJoint r = this.Robot.GetRootJoint();
                if (r != null)
                {
                    this.CreateJoint2GL(r);
                }
            }

            // Transforms are rebuilt before MakeItSeemFull, so the new render objects already
            // carry their positions when it runs.
            this.RebuildTransform();
            this.MakeItSeemFull();
        }
        
        #region 重写方法

        /// <summary>
        /// Extends the base boundary with the origin of every joint and the eight box corners of
        /// every arm that has a render object; with no robot or no root joint, the base boundary is
        /// returned unchanged.
        /// </summary>
        protected override Rect3D GetFullBoundary()
        {
            Rect3D boundary = base.GetFullBoundary();
            this.UpdateFullBoundary(Robot?.GetRootJoint(), ref boundary);
            return boundary;
        }
        
        #endregion
        #endregion
        #region 私有方法

        /// <summary>
        /// 创建指定关节对应的渲染对象，包括创建其树状关系的满足条件的关节和与之相连的机器臂
        /// </summary>
        /// <param name="joint"></param>
        protected void CreateJoint2GL(IRobotJoint joint)
        {
            // A null joint, or one that already has a render object, ends this branch, so repeated
            // links do not create duplicate render objects.
            if (joint == null) { return; }
            if (this.joint2gls.ContainsKey(joint)) { return; }

            RobotJoint2GL r = new RobotJoint2GL(joint);
            this.joint2gls.Add(joint, r);

            foreach (IRobotArm arm in joint.Attachs)
            {
                this.CreateArm2GL(arm);
            }
        }

        /// <summary>
        /// 创建指定机器臂对应的渲染对象，包括创建其树状关系的满足条件的机器臂和与之相连接的关节
        /// </summary>
        /// <param name="arm"></param>
        protected void CreateArm2GL(IRobotArm arm)
        {
            if (arm == null) { return; }
            if (this.arm2gls.ContainsKey(arm)) { return; }

            // No transform is set here; the new arm gets its position at the next
            // RebuildTransform.
            RobotArm2GL r = new RobotArm2GL(this.UI_Panel, arm);
            this.arm2gls.Add(arm, r);
            this.UI_Panel.Children.Add(r);

            foreach (IRobotJoint joint in arm.Attachs)
            {
                this.CreateJoint2GL(joint);
            }
        }

        /// <summary>
        /// 移除指定关节对应的渲染对象，包括移除其树状关系的满足条件的关节和与之相连的机器臂
        /// </summary>
        /// <param name="joint"></param>
        protected void RemoveJoint2GL(IRobotJoint joint)
        {
            if (joint == null) { return; }
            if (this.joint2gls.ContainsKey(joint) == false) { return; }

            // The entry is removed before recursing, so the ContainsKey guard stops the walk if
            // the tree leads back to this joint.
            RobotJoint2GL r = joint2gls[joint];
            this.joint2gls.Remove(joint);
            r.Dispose();

            foreach (IRobotArm arm in joint.Attachs)
            {
                this.RemoveArm2GL(arm);
            }
        }

        /// <summary>
        /// 移除指定机器臂对应的渲染对象，包括移除其树状关系的满足条件的机器臂和与之相连的关节
        /// </summary>
        /// <param name="arm"></param>
        protected void RemoveArm2GL(IRobotArm arm)
        {
            if (arm == null) { return; }
            if (this.arm2gls.ContainsKey(arm) == false) { return; }

            RobotArm2GL r = arm2gls[arm];
            this.UI_Panel.Children.Remove(r);
            this.arm2gls.Remove(arm);
            r.Dispose();

            foreach (IRobotJoint joint in arm.Attachs)
            {
                this.RemoveJoint2GL(joint);
            }
        }

        /// <summary>
        /// 重新构建所有渲染对象的显示坐标变换矩阵
        /// </summary>
        public void RebuildTransform()
        {
            // The walk starts from the robot's own Transform, so moving the robot as a whole
            // shifts every render object.
            if (this.Robot == null) { return; }
            IRobotJoint r = this.Robot.GetRootJoint();
            if (r == null) { return; }

            this.RebuildJointTransform(r, this.Robot.Transform);
        }

        protected void RebuildJointTransform(IRobotJoint joint, Matrix3D mat)
        {
            if (joint == null) { return; }

            RobotJoint2GL r = null;
            if (!this.joint2gls.TryGetValue(joint, out r)) { return; }

            // The joint's local frame is built as axis alignment, then the rotate limit, then the
            // spiral limit, and then inverted; under WPF's row-vector convention, mat3 * mat
            // applies that inverse first and the parent matrix second, which gives the joint's
            // world matrix.
            Matrix3D mat1 = this.RotateZX(Matrix3D.Identity, joint.AxisZOfArm, joint.AxisXOfArm);
            Matrix3D mat2 = this.Rotate(mat1, joint.RotateLimit);
            Matrix3D mat3 = this.Rotate(mat2, joint.SpiralLimit);
            mat3.Invert();
            mat = mat3 * mat;
            
            r.Transform = mat;

            foreach (IRobotArm arm in joint.Attachs)
            {
                // Each attached arm is aligned to the joint's axes and offset by its placement;
                // that local matrix is also inverted and combined with the joint's world matrix
                // before the walk continues into the arm.
                mat1 = this.RotateZX(Matrix3D.Identity, arm.AxisZOfJoint, arm.AxisXOfJoint);
                mat1 = this.TransformArm(mat1, arm, arm.PlacedOfArm, false);
                mat1.Invert();
                mat2 = mat1 * mat;
                
                this.RebuildArmTransform(arm, mat2);
            }
        }

        protected void RebuildArmTransform(IRobotArm arm, Matrix3D mat)
        {
            if (arm == null) { return; }

            RobotArm2GL r = null;
            if (!this.arm2gls.TryGetValue(arm, out r)) { return; }

            // The render object takes a Matrix3F; WPF keeps the translation row in OffsetX,
            // OffsetY and OffsetZ, which fill the M41, M42 and M43 slots in this argument order.
            Matrix3F mat1 = new Matrix3F(
                (float)mat.M11, (float)mat.M12, (float)mat.M13, (float)mat.M14,
                (float)mat.M21, (float)mat.M22, (float)mat.M23, (float)mat.M24,
                (float)mat.M31, (float)mat.M32, (float)mat.M33, (float)mat.M34,
                (float)mat.OffsetX, (float)mat.OffsetY, (float)mat.OffsetZ, (float)mat.M44);

            r.Transform = mat1;
            
            foreach (IRobotJoint joint in arm.Attachs)
            {
                // Passing invert true negates the offset and Invert negates it back, so the child
                // joint sits at the placement offset itself; for example, sy 2, sz 4, sx 10 and
                // PlacedOfArm (0.25, 0.5, 1) give (0.5, 0, 10) from the arm's base.
                Matrix3D mat1b = this.TransformArm(Matrix3D.Identity, arm, joint.PlacedOfArm, true);
                mat1b.Invert();
                mat1b *= mat;
                
                this.RebuildJointTransform(joint, mat1b);
            }
        }

        /// <summary>
        /// Appends a translation for a point given as fractions of the arm's box: X and Y run
        /// across sy and sz with 0.5 on the centre line, and Z runs along sx from 0 at the base;
        /// placed.X of 0 gives +sy/2, and 1 gives -sy/2.
        /// </summary>
        protected Matrix3D TransformArm(Matrix3D mat, IRobotArm arm, Point3D placed, bool invert)
        {
            if (arm == null) { return mat; }

            double sx = arm.GetSize(0), sy = arm.GetSize(1), sz = arm.GetSize(2);
            double x = (0.5 - placed.X) * sy;
            double y = (0.5 - placed.Y) * sz;
            double z = placed.Z * sx;

            if (invert)
            {
                x = -x; y = -y; z = -z;
            }

            mat.Translate(new Vector3D(x, y, z));

            return mat;
        }

        /// <summary>
        /// Appends the rotation that turns vz onto +Z, then the rotation that turns the already
        /// rotated vx onto +X; X is the fallback axis when vz points exactly along -Z.
        /// </summary>
        protected Matrix3D RotateZX(Matrix3D mat,
            Vector3D vz, Vector3D vx)
        {
            Vector3D Z = new Vector3D(0, 0, 1);
            Vector3D X = new Vector3D(1, 0, 0);

            Matrix3D mat1 = this.RotateV2(mat, vz, Z, X);
            // The second rotation uses vx after the first rotation and falls back to the aligned Z
            // axis, so only the twist about the aligned Z axis is left. This is valid only when vx is perpendicular to vz.
            return this.RotateV2(mat1, vx * mat1, X, Z); //因 vx 必须与 vz 垂直，故上式可用
        }

        protected Matrix3D RotateV2(Matrix3D mat,
            Vector3D v0, Vector3D v1,
            Vector3D vn_default)
        {
            Vector3D axis = Vector3D.CrossProduct(v0, v1);
            double dot = Vector3D.DotProduct(v0, v1);

            double angle = Math.Atan2(axis.Length, dot); //因为 Cross = |Vz| * |vz| * SinItem，又 Dot = |Vz| * |vz| * CosItem
            // Parallel vectors need no rotation, so within 1e-7 radians mat is returned unchanged.
            if (angle < 1e-7) { return mat; }

            // Opposite vectors give a cross product near zero, which leaves no usable axis, so the
            // supplied default axis is used for the half turn.
            if ((Math.Abs(angle - Math.PI) < 1e-7) || (Math.Abs(angle + Math.PI) < 1e-7)) { angle = Math.PI; axis = vn_default; }

            axis.Normalize();
            // The quaternion takes degrees, hence the conversion; for v0 (1, 0, 0) and v1 (0, 0,
            // 1), the axis is (0, -1, 0) and the angle is 90 degrees.
            Quaternion quat = new Quaternion(axis, RobotHelper.RadianToDegree(angle));
            try { mat.Rotate(quat); } catch (Exception) { }
            return mat;
        }

        protected Matrix3D Rotate(Matrix3D mat,
            IRobotJointRotateLimit rl)
        {
            if (rl == null) { return mat; }

            // Rotates about the limit's Lawer vector by its Angle, which the Quaternion
            // constructor reads as degrees; a null limit leaves mat unchanged, and the spiral
            // overload below always turns about the local Z axis.
            try { mat.Rotate(new Quaternion(rl.Lawer, rl.Angle)); } catch (Exception) { }
            return mat;
        }

        protected Matrix3D Rotate(Matrix3D mat,
            IRobotJointSpiralLimit sl)
        {
            if (sl == null) { return mat; }

            try { mat.Rotate(new Quaternion(new Vector3D(0, 0, 1), sl.Angle)); } catch (Exception) { }
            return mat;
        }

        protected void UpdateFullBoundary(IRobotJoint joint, ref Rect3D boundary)
        {
            if (joint == null) { return; }

            RobotJoint2GL r = null;
            if (!this.joint2gls.TryGetValue(joint, out r)) { return; }

            // A joint contributes only its origin, placed in world space.
            Point3D p0 = new Point3D(0, 0, 0) * r.Transform;
            boundary = Rect3D.Union(boundary, p0);

            foreach (IRobotArm arm in joint.Attachs)
            {
                this.UpdateFullBoundary(arm, ref boundary);
            }
        }

        protected void UpdateFullBoundary(IRobotArm arm, ref Rect3D boundary)
        {
            if (arm == null) { return; }

            RobotArm2GL r = null;
            if (!this.arm2gls.TryGetValue(arm, out r)) { return; }

            var t = r.Transform;
            Matrix3D mat = new Matrix3D(
                t.M11, t.M12, t.M13, t.M14,
                t.M21, t.M22, t.M23, t.M24,
                t.M31, t.M32, t.M33, t.M34,
                t.OffsetX, t.OffsetY, t.OffsetZ, t.M44);
            
            // The arm is treated as a box spanning ±sy/2 and ±sz/2 across and 0 to sx along its
            // local Z, and all eight corners are added in world space.
            double sx = arm.GetSize(0), sy = arm.GetSize(1), sz = arm.GetSize(2);

            Point3D[] points = new Point3D[]
            {
                new Point3D(-sy / 2, -sz / 2, 0) * mat,
                new Point3D(-sy / 2, +sz / 2, 0) * mat,
                new Point3D(+sy / 2, -sz / 2, 0) * mat,
                new Point3D(+sy / 2, +sz / 2, 0) * mat,
                new Point3D(-sy / 2, -sz / 2, sx) * mat,
                new Point3D(-sy / 2, +sz / 2, sx) * mat,
                new Point3D(+sy / 2, -sz / 2, sx) * mat,
                new Point3D(+sy / 2, +sz / 2, sx) * mat
            };

            foreach (var corner in points)
            {
                boundary = Rect3D.Union(boundary, corner);
            }

            foreach (IRobotJoint joint in arm.Attachs)
            {
                this.UpdateFullBoundary(joint, ref boundary);
            }
        }

        #region IRobotMediaPlayer 成员

        /// <summary>
        /// 获取笔尖的绝对坐标
        /// </summary>
        /// <returns></returns>
        public IGPosition GetPenAimGPos()
        {
            // With a pen-aim controller, the tip comes from it as six values in the order X, Y, Z,
            // A, B, C; otherwise it is the world origin of the PenAim joint's render matrix, with
            // the robot's ABC reading of that matrix.
            if (this.Robot?.PenAimController != null)
            {
                double[] poss = this.Robot.PenAimController.GetPenAimAbs(ref this.robotflags);
                return new GPosition()
                {
                    X = poss[0], Y = poss[1], Z = poss[2],
                    A = poss[3], B = poss[4], C = poss[5],
                };
            }
            else
            {
                IRobotJoint joint = this.Robot?.PenAim;
                // A missing PenAim joint, or one without a render object, yields a default
                // GPosition.
                if (joint == null) { return new GPosition(); }

                RobotJoint2GL r = null;
                if (!this.joint2gls.TryGetValue(joint, out r)) { return new GPosition(); }

                Point3D p = new Point3D(0, 0, 0) * r.Transform;
                double[] ret = this.Robot.GetABCFromMatrix(r.Transform);
                return new GPosition()
                {
                    X = p.X, Y = p.Y, Z = p.Z,
                    A = ret[0], B = ret[1], C = ret[2],
                };
            }
        }

        /// <summary>
        /// 播放指定的执行媒介内容
        /// </summary>
        /// <param name="_media"></param>
        public override void Play(IGExecutionMedia _media)
        {
            base.Play(_media);

            // Passing true keeps a failure in the first pose from stopping playback or showing a
            // message.
            this.UpdateRobot(true);
            this.RebuildTransform();
        }

        /// <summary>
        /// 根据当前时间内的运动图元，更新机器人的位置
        /// </summary>
        /// <param name="ignore_exce">为真则忽略异常，否则停止播放并显示异常信息</param>
        public void UpdateRobot(bool ignore_exce = false)
        {
            IRobot robot = this.Robot;
            if (robot == null) { return; }

            IGMotion motion = this.GetCurrentMotion();
            if (motion == null) { return; }

            // The position is sampled at TimeNow from the motion the base player reports as
            // current; without a pen-aim controller, nothing is applied.
            IGPosition pos = motion.GetPoint(this.TimeNow);

            if (robot.PenAimController != null)
            {
                try
                {
                    double[] dat = new double[] { pos.X, pos.Y, pos.Z, pos.A, pos.B, pos.C };
                    // GetPenAimAbs is called first only for its effect on robotflags; the position
                    // it returns is not used.
                    robot.PenAimController.GetPenAimAbs(ref this.robotflags);
                    robot.PenAimController.SetPenAimAbs(dat, this.robotflags);
                }
                catch (Exception ex)
                {
                    // A failure stops playback and shows its message only when errors are not
                    // being ignored.
                    if (ignore_exce == false)
                    {
                        this.IsPlaying = false;
                        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error_hand);
                    }
                }
            }
        }

        #endregion
        #region 重写方法

        protected override void OnMediaUpdated(object sender, EventArgs e)
        {
            // Transforms are rebuilt first, so the base handler runs with the matrices already
            // current.
            this.RebuildTransform();
            base.OnMediaUpdated(sender, e);
        }

        protected override void UI_Panel_GLMouseDown(object sender, GLCanvas3DMouseEventArgs e)
        {
            base.UI_Panel_GLMouseDown(sender, e);
            
            // A press outside the controller is cancelled and not accepted as a move; the wheel
            // handler below only refuses the wheel.
            if (this.controller.IsMouseOver == false)
            {
                e.Flags |= Enum_GLCanvas3DMouseEventFlags.Canceled;
                e.Flags |= Enum_GLCanvas3DMouseEventFlags.No_Move_Accept;
            }
        }

        protected override void UI_Panel_GLMouseWheel(object sender, GLCanvas3DMouseEventArgs e)
        {
            base.UI_Panel_GLMouseWheel(sender, e);

            if (this.controller.IsMouseOver == false)
            {
                e.Flags |= Enum_GLCanvas3DMouseEventFlags.No_Wheel_Accept;
            }
        }
        
        #endregion
        #endregion
        #region 挂钩事件

        private void OnRobotArmChanged(object sender, RobotArmChangedEventArgs e)
        {
            // Add and Remove create or drop the whole subtree under the changed node; other
            // actions are ignored.
            switch (e.Action)
            {
                case RobotChangedAction.Add: this.CreateArm2GL(e.ChangedArm); break;
                case RobotChangedAction.Remove: this.RemoveArm2GL(e.ChangedArm); break;
            }
        }

        private void OnRobotJointChanged(object sender, RobotJointChangedEventArgs e)
        {
            switch (e.Action)
            {
                case RobotChangedAction.Add: this.CreateJoint2GL(e.ChangedJoint); break;
                case RobotChangedAction.Remove: this.RemoveJoint2GL(e.ChangedJoint); break;
            }
        }
        
        #endregion
    }
}
