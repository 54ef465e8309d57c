/*
 * Builds a SCARA arm model inside the host's robot framework and converts between its joint values
 * and a tool-tip pose. GetRobot must run first, because it creates the joint and arm objects that
 * every other method reads. It also gives the three rotating joints j0, j1 and j2 their angle
 * ranges and makes size 0 of arm a2 the variable vertical stroke. GetPenAimAbs runs forward
 * kinematics from those three angles and that height, then applies the tool offset. SetPenAimAbs
 * removes the tool offset, solves the inverse problem, checks limits, writes the new joint values
 * back and rejects steps faster than the configured joint velocities.
 */
namespace SCARARobot
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Media3D;
    using Draverio.UDVs.Interfaces;
    using Draverio.UDVs.Interfaces.Robots;

    /// <summary>
    /// <para>SCARA robot</para>
    /// <para>SCARA机器人</para>
    /// </summary>
    public class Robot : IPluginRobot, IRobotPenAimController
    {
        /// <summary>
        /// SC匹配标志
        /// </summary>
        public const int SCARA_FLAG = 0x01;

        /// <summary>
        /// Owning plugin; IsJointContinuously reaches the host configuration through its App
        /// property.
        /// </summary>
        private Plugin plugin;

        /// <summary>
        /// Model returned by GetRobot; it stays null until GetRobot runs, and the kinematic methods
        /// need it and the fields below to be set.
        /// </summary>
        private IRobot robot;
        /// <summary>
        /// Joint and arm chain in creation order, each one attached to the one before it. The
        /// v-prefixed joints get zero-width spiral limits in GetRobot, so in this class only j0, j1
        /// and j2 rotate and only size 0 of a2 changes.
        /// </summary>
        private IRobotJoint vj0;
        private IRobotArm va0;
        private IRobotJoint j0;
        private IRobotArm a0;
        private IRobotJoint vj1;
        private IRobotArm va1;
        private IRobotJoint vj2;
        private IRobotArm va2;
        private IRobotJoint j1;
        private IRobotArm a1;
        private IRobotJoint vj3;
        private IRobotArm va3;
        private IRobotJoint vj4;
        private IRobotArm va4;
        private IRobotJoint j2;
        private IRobotArm a2;
        private IRobotJoint vj5;
        private IRobotArm va5;
        private IRobotJoint vj6;
        private IRobotArm va6;
        /// <summary>
        /// Last joint of the chain, registered with the model as its pen aim point.
        /// </summary>
        private IRobotJoint penaim;

        /// <summary>
        /// 弧度转换为角度
        /// </summary>
        public static double RadianToDegree(double radian)
        {
            return radian * 180 / Math.PI;
        }

        /// <summary>
        /// 角度转换为弧度
        /// </summary>
        public static double DegreeToRadian(double degree)
        {
            return degree * Math.PI / 180;
        }

        /// <summary>
        /// 检测是否为0
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsZero(double value)
        {
            // Ten times the double machine epsilon. The comparison is strict, so a magnitude
            // exactly equal to EPS counts as non-zero.
            const double EPS = 2.2204460492503131e-15;
            return Math.Abs(value) < EPS;
        }

        /// <summary>
        /// 机械参数：A1
        /// </summary>
        public double A1 = 325;

        /// <summary>
        /// 机械参数：A2
        /// </summary>
        public double A2 = 225;

        /// <summary>
        /// 机械参数：D2
        /// </summary>
        public double D2 = 280;

        /// <summary>
        /// 机械参数：D3
        /// </summary>
        public double D3 = 30;

        /// <summary>
        /// 机械参数：第一关节空间最低值
        /// </summary>
        public double Value1_Limit_Low = -120;

        /// <summary>
        /// 机械参数：第二关节空间最低值
        /// </summary>
        public double Value2_Limit_Low = -140;

        /// <summary>
        /// 机械参数：第三关节空间最低值
        /// </summary>
        public double Value3_Limit_Low = -360;

        /// <summary>
        /// 机械参数：第四关节空间最低值
        /// </summary>
        public double Value4_Limit_Low = 0;

        /// <summary>
        /// 机械参数：第一关节空间最高值
        /// </summary>
        public double Value1_Limit_High = 120;

        /// <summary>
        /// 机械参数：第二关节空间最高值
        /// </summary>
        public double Value2_Limit_High = 140;

        /// <summary>
        /// 机械参数：第三关节空间最高值
        /// </summary>
        public double Value3_Limit_High = 360;

        /// <summary>
        /// 机械参数：第四关节空间最高值
        /// </summary>
        public double Value4_Limit_High = 370;

        /// <summary>
        /// Tool offset of 0.003 along y and -92.123 along z in the flange frame, with no rotation.
        /// This field is set only here, so HasTool is true and both kinematic methods always apply
        /// the tool transform.
        /// </summary>
        private Tool tool = new Tool(new Point3D(0, 0.003, -92.123), 0, 0, 0);

        /// <summary>
        /// The constructor
        /// <para>构造函数</para>
        /// </summary>
        public Robot(Plugin _plugin)
        {
            this.plugin = _plugin;
        }

        /// <summary>
        /// 获取工具
        /// </summary>
        public Tool Tool
        {
            get { return this.tool; }
        }

        /// <summary>
        /// 是否有工具
        /// </summary>
        public bool HasTool
        {
            get { return this.tool != null; }
        }

        /// <summary>
        /// Get the robot key.
        /// <para>获取机器人Key</para>
        /// </summary>
        public string Key
        {
            get { return "Robot"; }
        }

        /// <summary>
        /// Get robot name in specified culture.
        /// <para>获取机器人名称</para>
        /// </summary>
        public string GetName(System.Globalization.CultureInfo cultureinfo)
        {
            return "SCARA旋转台";
        }

        /// <summary>
        /// Generate robot.
        /// <para>生成机器人</para>
        /// </summary>
        public IRobot GetRobot(IRobot mother)
        {
            // 渲染
            robot = mother.Born(); vj0 = robot.CreateJoint(null, new Point3D(0, 0, 0), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0)); va0 = robot.CreateArm(vj0, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, -1), new Vector3D(1, 0, 0)); j0 = robot.CreateJoint(va0, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0)); a0 = robot.CreateArm(j0, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0)); vj1 = robot.CreateJoint(a0, new Point3D(1, 0.5, 0.5), new Vector3D(1, 0, 0), new Vector3D(0, 0, 1)); va1 = robot.CreateArm(vj1, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); vj2 = robot.CreateJoint(va1, new Point3D(0.5, 0.5, 1), new Vector3D(1, 0, 0), new Vector3D(0, 0, 1)); va2 = robot.CreateArm(vj2, new Point3D(0, 0.5, 0.5), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); j1 = robot.CreateJoint(va2, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0)); a1 = robot.CreateArm(j1, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0)); vj3 = robot.CreateJoint(a1, new Point3D(0.5, 0.5, 0.5), new Vector3D(1, 0, 0), new Vector3D(0, 0, 1)); va3 = robot.CreateArm(vj3, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); vj4 = robot.CreateJoint(va3, new Point3D(0.5, 0.5, 1), new Vector3D(0, -1, 0), new Vector3D(-1, 0, 0)); va4 = robot.CreateArm(vj4, new Point3D(0.5, 0.5, 0.5), new Vector3D(1, 0, 0), new Vector3D(0, 0, 1)); j2 = robot.CreateJoint(va4, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); a2 = robot.CreateArm(j2, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); vj5 = robot.CreateJoint(a2, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); va5 = robot.CreateArm(vj5, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); vj6 = robot.CreateJoint(va5, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); va6 = robot.CreateArm(vj6, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0)); penaim = robot.CreateJoint(va6, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
            // The identity transform places the robot base at the model origin.
            Matrix3D t = Matrix3D.Identity;
            robot.Name = "SCARA Robot";
            robot.Transform = t;
            vj0.Name = "VJ0"; va0.Name = "VA0";
            j0.Name = "J0"; a0.Name = "A0";
            vj1.Name = "VJ1"; va1.Name = "VA1";
            vj2.Name = "VJ2"; va2.Name = "VA2";
            j1.Name = "J1"; a1.Name = "A1";
            vj3.Name = "VJ3"; va3.Name = "VA3";
            vj4.Name = "VJ4"; va4.Name = "VA4";
            j2.Name = "J2"; a2.Name = "A2";
            vj5.Name = "VJ5"; va5.Name = "VA5";
            vj6.Name = "VJ6"; va6.Name = "VA6";
            penaim.Name = "PenAim";
            // assign joints limits here
            // 绑定关节限位

            vj0.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); vj0.CreateSpiralLimit(0, 0); vj0.SpiralLimit.Angle = 0;
            // The starting angle is 0 clamped into [low, high]. With -120 and 120, Min(0, 120) = 0
            // and Max(0, -120) = 0; with a range of 10 to 50 it would start at 10. The j1 and j2
            // lines below use the same pattern.
            j0.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); j0.CreateSpiralLimit(Value1_Limit_Low, Value1_Limit_High); j0.SpiralLimit.Angle = Math.Max(Math.Min(0, Value1_Limit_High), Value1_Limit_Low);
            // Zero-width limits keep the fixed joints at 0 degrees.
            vj1.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); vj1.CreateSpiralLimit(0, 0); vj1.SpiralLimit.Angle = 0;
            vj2.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); vj2.CreateSpiralLimit(0, 0); vj2.SpiralLimit.Angle = 0;
            j1.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); j1.CreateSpiralLimit(Value2_Limit_Low, Value2_Limit_High); j1.SpiralLimit.Angle = Math.Max(Math.Min(0, Value2_Limit_High), Value2_Limit_Low);
            vj3.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); vj3.CreateSpiralLimit(0, 0); vj3.SpiralLimit.Angle = 0;
            vj4.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); vj4.CreateSpiralLimit(0, 0); vj4.SpiralLimit.Angle = 0;
            j2.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); j2.CreateSpiralLimit(Value3_Limit_Low, Value3_Limit_High); j2.SpiralLimit.Angle = Math.Max(Math.Min(0, Value3_Limit_High), Value3_Limit_Low);
            vj5.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); vj5.CreateSpiralLimit(0, 0); vj5.SpiralLimit.Angle = 0;
            vj6.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0); vj6.CreateSpiralLimit(0, 0); vj6.SpiralLimit.Angle = 0;

            // 绑定关节外形参数
            SetCylinder(va0, D2 - 30, 160);
            SetCone(a0, 30, 60, 170);
            // Link sizes reuse the kinematic parameters: va1 is a box A1 long, a1 is 120 + D3 tall
            // and va3 is a cylinder A2 long.
            SetBox(va1, A1, 20, 240);
            SetCylinder(va2, 20, 170);
            SetCylinder(a1, 120 + D3, 100);
            SetCylinder(va3, A2, 80);
            SetCylinder(va4, 120, 100);
            // Size 0 of a2 starts at 60, so before any SetPenAimAbs call the flange height is 60 +
            // D2 + D3 = 370.
            SetCylinder(a2, 60, 40);
            // Makes size 0 of a2 variable between the fourth-axis limits, 0 to 370. SetPenAimAbs
            // reads this range back through GetVariableSize(0) and writes the solved stroke into
            // it.
            a2.CreateVariableSize(0, Value4_Limit_Low, Value4_Limit_High);
            SetCone(va5, 50, 40, 10);
            SetCylinder(va6, 184.246 / 2, 10);

            va0.Fill = System.Windows.Media.Brushes.DarkRed;
            a0.Fill = System.Windows.Media.Brushes.Green;
            va1.Fill = System.Windows.Media.Brushes.Green;
            va2.Fill = System.Windows.Media.Brushes.Green;
            a1.Fill = System.Windows.Media.Brushes.Green;
            va3.Fill = System.Windows.Media.Brushes.LightGreen;
            va4.Fill = System.Windows.Media.Brushes.LightGreen;
            a2.Fill = System.Windows.Media.Brushes.LightGray;
            va5.Fill = System.Windows.Media.Brushes.LightGray;
            va6.Fill = System.Windows.Media.Brushes.LightGray;

            // 设置特殊坐标
            robot.PenAim = penaim;
            robot.PenAimController = this;
            return robot;
        }

        /// <summary>
        /// 设置圆柱
        /// </summary>
        protected void SetCylinder(IRobotArm arm, double height, double diameter)
        {
            // Index 0 holds the height and indexes 1 to 4 the cross-section sizes; equal values at
            // every index give a straight cylinder.
            arm.Shape = Enum_RobotArmShape.Cylinder;
            arm.SetSize(0, height);
            arm.SetSize(1, diameter);
            arm.SetSize(2, diameter);
            arm.SetSize(3, diameter);
            arm.SetSize(4, diameter);
        }

        /// <summary>
        /// 设置圆台
        /// </summary>
        protected void SetCone(IRobotArm arm, double height, double bottom_diameter, double top_diameter)
        {
            // Uses the cylinder shape with indexes 1 and 2 set to the bottom diameter and 3 and 4
            // set to the top diameter, which gives a tapered cylinder.
            arm.Shape = Enum_RobotArmShape.Cylinder;
            arm.SetSize(0, height);
            arm.SetSize(1, bottom_diameter);
            arm.SetSize(2, bottom_diameter);
            arm.SetSize(3, top_diameter);
            arm.SetSize(4, top_diameter);
        }

        /// <summary>
        /// 设置立方
        /// </summary>
        protected void SetBox(IRobotArm arm, double height, double width_x, double width_y)
        {
            // The box shape takes only three sizes: height at index 0 and the two widths at
            // indexes 1 and 2.
            arm.Shape = Enum_RobotArmShape.Box;
            arm.SetSize(0, height);
            arm.SetSize(1, width_x);
            arm.SetSize(2, width_y);
        }

        /// <summary>
        /// Get initial position in Norrotor coordinates.
        /// <para>获取Norrotor系下的初始位置</para>
        /// </summary>
        public double[] GetInitPosition()
        {
            // Fixed pose given as x, y, z, a, b, c; it is not computed from the model.
            return new double[] { 820, 0, 602.877, 0, 0, 0 };
        }

        /// <summary>
        /// Get the position of pen point.
        /// <para>按照世界坐标系获取笔点坐标位置</para>
        /// </summary>
        public double[] GetPenAimAbs(ref int flags)
        {
            Matrix3D m;
            m = new Matrix3D();
            // Joint angles are stored in degrees on each spiral limit and are converted to radians
            // here.
            double j01r = RobotHelper.DegreeToRadian(j0.SpiralLimit.Angle);
            double j12r = RobotHelper.DegreeToRadian(j1.SpiralLimit.Angle);
            double j23r = RobotHelper.DegreeToRadian(j2.SpiralLimit.Angle);
            // Planar link angles accumulate: the second link points along j0 + j1, and the end
            // rotation about z is j0 + j1 + j2.
            double j02r = j01r + j12r; // add
            double j03r = j02r + j23r; // add
            double cj01r = Math.Cos(j01r); double sj01r = Math.Sin(j01r);
            double cj02r = Math.Cos(j02r); double sj02r = Math.Sin(j02r);
            double cj03r = Math.Cos(j03r); double sj03r = Math.Sin(j03r);
            // Two-link planar forward kinematics. With all angles at 0 the offset is (A1 + A2, 0)
            // = (550, 0); with j0 = 90 and j1 = 0 it is (0, 550).
            m.OffsetX = A2 * cj02r + A1 * cj01r;
            m.OffsetY = A2 * sj02r + A1 * sj01r;
            // Height is the current stroke of a2 plus the fixed D2 + D3 = 310, so the starting
            // stroke of 60 gives 370.
            m.OffsetZ = a2.GetSize(0) + D2 + D3;
            // Rotation about z only, by the summed angle j0 + j1 + j2.
            m.M11 = cj03r; m.M12 = sj03r;
            m.M21 = -sj03r; m.M22 = cj03r;
            // calc flags
            flags = 0;
            // The flag is set when the j1 angle is negative. SetPenAimAbs reads the same bit to
            // select the negative j1 solution, so passing back the returned flags keeps the
            // current elbow branch.
            if (j12r < 0) flags |= SCARA_FLAG;
            if (HasTool)
            {
                // T is applied before m, so the tool offset is expressed in the flange frame. At
                // all-zero angles and a stroke of 60, the tip is (550, 0.003, 370 - 92.123 =
                // 277.877).
                m = this.tool.T * m;
            }
            // The result is x, y, z followed by the three angles that GetABCFromMatrix extracts
            // from the final matrix.
            double[] abc = robot.GetABCFromMatrix(m);
            return new double[] { m.OffsetX, m.OffsetY, m.OffsetZ, abc[0], abc[1], abc[2] };
        }

        /// <summary>
        /// Set the position of pen point.
        /// <para>按照世界坐标系设置笔点坐标位置</para>
        /// </summary>
        public void SetPenAimAbs(double[] pts, int flags)
        {
            // pts must hold at least six values: x, y, z, a, b, c. pts[4] is never read and b is
            // forced to 0, so the target orientation comes from a and c alone.
            double[] abc = new double[3];
            double[] joints = new double[4];
            abc[0] = RobotHelper.DegreeToRadian(pts[3]);
            abc[1] = RobotHelper.DegreeToRadian(0);
            abc[2] = RobotHelper.DegreeToRadian(pts[5]);
            Matrix3D m = RobotHelper.GenMatrixByABC_ZXZ(abc);
            m.OffsetX = pts[0];
            m.OffsetY = pts[1];
            m.OffsetZ = pts[2];
            if (HasTool)
                m = this.tool.TR * m;
            // Stroke needed for a2 is the requested height minus D2 + D3; a target z of 370 gives
            // a stroke of 60.
            double j2refz = m.OffsetZ - D2 - D3;
            // 检测第四轴高度是否超过限制
            IRobotArmVariableSize var4h1 = this.a2.GetVariableSize(0);
            // The range comes from CreateVariableSize in GetRobot (0 to 370). If a2 has no
            // variable size, the height is not checked.
            if (var4h1 != null && (j2refz < var4h1.Mininum || j2refz > var4h1.Maxinum))
                throw new Exception("Joint displacement error!");
            double x = m.OffsetX; double y = m.OffsetY;
            // rs is the squared distance to the target and c2 is derived from it; a solution
            // exists only when c2 squared does not exceed rs. At (550, 0), c2 = (302500 - 50625 +
            // 105625) / 650 = 550 and c2 squared equals rs, so full reach is accepted. At (600,
            // 0), c2 is about 638.5 and c2 squared is about 407600, which is more than 360000, so
            // it throws.
            double rs = x * x + y * y;
            double r1 = A1 * A1;
            double r2 = A2 * A2;
            double c2 = (rs - r2 + r1) / (2 * A1);
            double c1 = c2 * c2;
            if (c1 > rs)
                throw new Exception("Workspace error!");
            // Elbow angle from the law of cosines. At full reach (550, 0), the argument is 146250
            // / 146250 = 1, which gives 0.
            double j2rz, j1rz = Math.Acos((rs - r1 - r2) / (2 * A1 * A2));
            // A set flag picks the negative elbow angle and the negative square root for the base
            // angle; a clear flag picks the positive pair. At (550, 0), both give a base angle of
            // atan2(550, 0) - atan2(550, 0) = 0.
            if ((flags & SCARA_FLAG) != 0)
            {
                // 计算角度关系
                j2rz = Math.Atan2(c2, -Math.Sqrt(rs - c1)) - Math.Atan2(x, y);
                j1rz = -j1rz;
            }
            else
            {
                // 计算角度关系
                j2rz = Math.Atan2(c2, Math.Sqrt(rs - c1)) - Math.Atan2(x, y);
            }
            // Target rotation about z is read from the first matrix row. j2 takes whatever the
            // base and elbow angles leave over, so the three angles sum to it.
            double arcsf = Math.Atan2(m.M12, m.M11);
            double j3rz = arcsf - j2rz - j1rz;
            double[] oldjs = joints.ToArray();
            // The chained assignments put the degree values into both joints and the locals; the
            // locals are the values the limit helper may adjust.
            joints[0] = j2rz = RobotHelper.RadianToDegree(j2rz);
            joints[1] = j1rz = RobotHelper.RadianToDegree(j1rz);
            joints[2] = j3rz = RobotHelper.RadianToDegree(j3rz);

            // Each angle is passed by ref to the helper together with its joint's limits and
            // current angle. A false result throws, and the possibly changed local value is the
            // one applied below. Every check up to this point throws before any joint or size is
            // modified.
            if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref j2rz, j0.SpiralLimit.AngleMininum, j0.SpiralLimit.AngleMaxinum, j0.SpiralLimit.Angle))
                throw new Exception("J0 angle error.");
            if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref j1rz, j1.SpiralLimit.AngleMininum, j1.SpiralLimit.AngleMaxinum, j1.SpiralLimit.Angle))
                throw new Exception("J1 angle error.");
            if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref j3rz, j2.SpiralLimit.AngleMininum, j2.SpiralLimit.AngleMaxinum, j2.SpiralLimit.Angle))
                throw new Exception("J2 angle error.");

            // Snapshot of the current angles and stroke, in the same order as joints, used for the
            // per-step speed check.
            double[] oldjc = new double[] { j0.SpiralLimit.Angle, j1.SpiralLimit.Angle, j2.SpiralLimit.Angle, a2.GetSize(0) };
            // Applies the angles and the stroke to the model and refreshes joints with the
            // adjusted values.
            j0.SpiralLimit.Angle = joints[0] = j2rz;
            j1.SpiralLimit.Angle = joints[1] = j1rz;
            j2.SpiralLimit.Angle = joints[2] = j3rz;
            a2.SetSize(0, joints[3] = j2refz);
            if (!IsJointContinuously(joints, oldjc))
                throw new Exception("Joint speed exceed.");
        }

        /// <summary>
        /// 检查关节数据连续性
        /// </summary>
        public virtual bool IsJointContinuously(double[] joints, double[] beforeJoints)
        {
            // The allowed change per step is that joint's MaxVelocity times the jog span period
            // divided by 1000. With a period of 50 and a MaxVelocity of 100 the limit is 5, so
            // moving j0 from 0 to 6 fails. Index 3 is the a2 stroke and is checked against
            // CNC.Joints[3].
            double tm = plugin.App.Config.Get<int>("CNC.JogSpanPeriod") / 1000.0;
            // The loop runs over joints.Length and indexes beforeJoints the same way, so
            // beforeJoints must be at least as long. The first joint over its limit returns false.
            for (int i = 0; i < joints.Length; ++i)
                if (Math.Abs(joints[i] - beforeJoints[i]) > plugin.App.Config.Get<double>(string.Format("CNC.Joints[{0}].MaxVelocity", i)) * tm)
                    return false;
            return true;
        }
    }
}
