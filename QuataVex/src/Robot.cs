/*
 * Defines a six-axis arm for the host. GetRobot builds the chain of joints and arms with its
 * limits, shapes and colours, then registers the object itself as the pen-aim controller. Both
 * kinematic methods share three things: the link lengths, the tool, and the joint angles stored in
 * each joint's SpiralLimit.Angle. GetPenAimAbs turns the current angles into a tool pose plus
 * configuration flags. SetPenAimAbs turns a pose and flags back into angles and writes them to the
 * joints. GetRobot must run before either method, since the joint fields stay null until then.
 */
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Interfaces.Robots;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Globalization;
using System;
namespace QuataVex
{
    public class Robot : IPluginRobot, IPluginObject, IRobotPenAimController
    {
        /// <summary>
        /// These are bit masks combined into the flags value. GetPenAimAbs sets bit 1 when the
        /// reach r is non-negative and bit 2 when q5 is non-negative. SetPenAimAbs uses each bit to
        /// choose between two solutions.
        /// </summary>
        public const int CYBETRA_FLAG1 = 1; // 0:反肘 1:正肘
        public const int CYBETRA_FLAG2 = 2; // 0:翻转腕 2:non-翻转腕

        private Plugin plugin;

        public static double RadianToDegree(double radian)
        {
            return radian * 180.0 / Math.PI;
        }

        public static double DegreeToRadian(double degree)
        {
            return degree * Math.PI / 180.0;
        }

        /// <summary> 判断是否为0 </summary>
        /// <param name="value"> 值 </param>
        /// <returns> true:是 false:否 </returns>
        public static bool IsZero(double value)
        {
            // Magnitudes below a fixed tiny threshold count as zero, so round-off near a singular
            // angle is not taken for a real value.
            return Math.Abs(value) < 2.220446049250313e-15;
        }

        /// <summary>
        /// ZXZ的欧拉角计算    
        /// 此方法可作为其他机械手自定义接口参考
        /// </summary>
        /// <param name="mat">3D矩阵</param>
        /// <param name="values">输出值，0-A角色，1-B和角色，2-C角</param>
        public static void CalcABC_ZXZ(Matrix3D mat, double [] values, bool flag)
        {
            // B is atan2 of the length of (M13, M23) against M33, so it lies in 0..π, or in -π..0
            // when flag negates that length. Dividing by sin B then carries the sign of B into the
            // terms used for A and C.
            double v = Math.Sqrt(mat.M13 * mat.M13 + mat.M23 * mat.M23);
            if (flag) v = -v;
            values[1] = Math.Atan2(v, mat.M33);
            double v2 = Math.Sin(values[1]);
            // When sin B is near zero, A and C turn about the same axis and cannot be separated,
            // so A is fixed at 0 and the whole turn goes into C.
            if (IsZero(v2))
            {
                values[0] = 0.0;
                values[2] = Math.Atan2(-mat.M21, mat.M11);
            }
            else
            {
                values[0] = Math.Atan2(mat.M31 / v2, -mat.M32 / v2);
                values[2] = Math.Atan2(mat.M13 / v2, mat.M23 / v2);
            }
        }

        //机器人示意图
        //
        //    j0     a0   j1    j1_a0    a1   j2   j2_a0   a2  j25   a25   j3     a3    j4    j4_a0   a4    j5  a5  PenAim
        //  0|----| 0    1|----|  0    1|----|  2   |----|   1   |---|   | | 1   0|----|  2   |----| 1   0|----| 1   0|-
        //            |                 ^                    ^           ^                  ^
        //            |                 |                    |           |                  |
        //           0|----------------|2    302            2|-----------|                  |
        //................ ................ ................ .................. .................. ................

        //参考坐标系（机器人坐标系）

        //     z
        //     |
        //     |_____ y
        //    /
        //   /
        //  x

        //定义结果：
        //原点坐标:                (835, 0, 602.877)
        //变换矩阵：                                   [ 0, -1,  0],    [1, 0, 0]
        //接口函数： pose = [835, 0.0, 602.877, 0.0, 0.0, 0.0]        形象表示：[ 1,  0,  0] ==> [0, 0, 1]===>  [0, 0, 0]
        //                                            [ 0,  0,  1],    [0, 0, 1]
        public double L12 = 170;
        /// <summary>
        /// With L12 above, these lengths size the drawn parts in GetRobot and feed both kinematic
        /// methods, so changing one moves the model and the computed pose together. L34 and L45 are
        /// negative, and the model uses their absolute values.
        /// </summary>
        public double L23 = 650;
        public double L34A = 156;
        public double L34 = -650;
        public double L45 = -111;//工具200

		//工具偏移XYZ [0, 0.003, -92.123]
		//工具偏移ABC [0, 0, 0]
		private Tool tool = new Tool(new Point3D(0, 0.003, -92.123), 0, 0, 0);

        public Robot(Plugin _plugin)
        {
            plugin = _plugin;
        }

        public Tool Tool { get { return tool; } }

        /// <summary>
        /// Both kinematic methods apply the tool matrices only when this is true.
        /// </summary>
        public bool HasTool { get { return tool != null; } }

		#region IPluginObject 成员

		public string Key
		{
			get { return "Robot"; }
		}

		public string GetName(CultureInfo cultureinfo)
		{
			return "LANVADEX 6轴手臂";
		}

		#endregion

		#region IPluginRoot 成员

        private IRobot robot;

		private IRobotJoint j0;

		private IRobotArm a0;
		private IRobotJoint j1;
		private IRobotArm j1_a0;
		private IRobotArm a1;

		private IRobotJoint j2;
		private IRobotArm j2_a0;
		private IRobotArm a2;
		private IRobotJoint j25;
		private IRobotArm a25;

		private IRobotJoint j3;
		private IRobotArm a3;
		private IRobotJoint j4;
		private IRobotArm j4_a0;
		private IRobotArm a4;
		private IRobotJoint j5;
		private IRobotArm a5;
		private IRobotJoint penaim;

        /// <summary>
        /// Each CreateJoint or CreateArm call hangs its part on the part passed first, so the order
        /// of these calls defines the kinematic chain. The SpiralLimit.Angle values set below are
        /// the starting pose that GetPenAimAbs reads.
        /// </summary>
        public IRobot GetRobot(IRobot mother)
        {
			robot = mother.Born();

			//逐个关节、拼装建模、设置颜色
			//定义一个机械关节，各转轴用向量表示。
			j0 = robot.CreateJoint(null, new Point3D(0, 0, 0), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0));
			a0 = robot.CreateArm(j0, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, -1), new Vector3D(1, 0, 0));

			//第2个关节
			j1 = robot.CreateJoint(a0, new Point3D(1, 0.5, 1), new Vector3D(0, -1, 0), new Vector3D(0, 0, 1));
			//模型表示的是（A0）
			j1_a0 = robot.CreateArm(j1, new Point3D(0.5, 0.5, 0.5), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			a1 = robot.CreateArm(j1, new Point3D(0.5, 0.5, 0), new Vector3D(0, 1, 0), new Vector3D(1, 0, 0));

			//345关节的Joint2。注意，345关节和1关节有耦合。
			j2 = robot.CreateJoint(a1, new Point3D(0.5, 0.5, 1), new Vector3D(0, -1, 0), new Vector3D(0, 0, 1));
			//模型表示的是（A345_0）
			j2_a0 = robot.CreateArm(j2, new Point3D(0.5, 0.5, 0.5), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			//模型表示的是（A345）
			a2 = robot.CreateArm(j2, new Point3D(0.5, 0.5, 0), new Vector3D(-1, 0, 0), new Vector3D(0, 0, -1));

			j25 = robot.CreateJoint(a2, new Point3D(0.5, 0, 1), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1));
			//650
			a25 = robot.CreateArm(j25, new Point3D(0.5, 0.5, 1 - 25 / Math.Abs(L34)), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));


			//第3关节
			j3 = robot.CreateJoint(a25, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, -1), new Vector3D(0, -1, 0));
			a3 = robot.CreateArm(j3, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));


			//第4关节
			j4 = robot.CreateJoint(a3, new Point3D(0.5, 0.5, 1), new Vector3D(1, 0, 0), new Vector3D(0, 0, 1));
			j4_a0 = robot.CreateArm(j4, new Point3D(0.5, 0.5, 0.5), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			a4 = robot.CreateArm(j4, new Point3D(0.5, 0.5, 0), new Vector3D(-1, 0, 0), new Vector3D(0, -1, 0));

			//第5关节
			j5 = robot.CreateJoint(a4, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			a5 = robot.CreateArm(j5, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));

            //设置一个PenAim可动点
            penaim = robot.CreateJoint(a5, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));

            //设置机初始运动学位置
            Matrix3D m = Matrix3D.Identity;
            m.Translate(new Vector3D(0, 0, -40));
			robot.Name = "LANVADEX Robot";
			robot.Transform = m;

			j0.Name = "J0"; a0.Name = "A0";

			j1.Name = "J1"; j1_a0.Name = "J1_A0"; a1.Name = "A1";

			j2.Name = "J2"; j2_a0.Name = "J2_A0"; a2.Name = "A2"; j25.Name = "J25"; a25.Name = "A25";

			j3.Name = "J3"; a3.Name = "A3";


			j4.Name = "J4"; j4_a0.Name = "J4_A0"; a4.Name = "A4";

			j5.Name = "J5"; a5.Name = "A5";

			penaim.Name = "PenAim";

			//设置关节的转动限制  
			j0.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
            // Each limit gives a range in degrees and a starting angle. J1 starts at 90, J3 at
            // -180, and J4 and J5 at 90.
            j0.CreateSpiralLimit(-130, 130);
            j0.SpiralLimit.Angle = 0;

            j1.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
            j1.CreateSpiralLimit(0, 140);
            j1.SpiralLimit.Angle = 90;

			//345关节的Joint2。注意，345关节和1关节有耦合。
			j2.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			j2.CreateSpiralLimit(-80, 100);
			j2.SpiralLimit.Angle = 0;

			j25.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			// J25 gets a 0..0 range, and neither kinematic method reads its angle.
			j25.CreateSpiralLimit(0, 0);



			//第3关节
			j3.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
            j3.CreateSpiralLimit(-180, 180);
            j3.SpiralLimit.Angle = -180;


            //第4关节
            j4.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
            j4.CreateSpiralLimit(-140, 140);
            j4.SpiralLimit.Angle = 90;


            //第5关节
            j5.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
            j5.CreateSpiralLimit(-360, 360);
            j5.SpiralLimit.Angle = 90;


            //模型构造
            SetCylinder(a0, 40, Math.Abs(L12) * 2);//底露在UDV界面前。
			SetCylinder(j1_a0, 100, 80);//顶露在UDV界面前。
			SetCylinder(a1, Math.Abs(L23), 80);//底露在UDV界面前。

			SetCylinder(j2_a0, 100, 60);
			SetCylinder(a2, Math.Abs(L34A), 60);//flange顶露在UDV界面前。

			SetCylinder(a25, Math.Abs(L34), 80);

			SetCylinder(a3, 50, 100);


			SetCylinder(j4_a0, 120, 60);//最宽的
			SetCone(a4, Math.Abs(L45), 60, 20);

			SetCylinder(a5, 92.123, 10);//最细的

			//模型的颜色
			a0.Fill = new SolidColorBrush(Color.FromArgb(255, 107, 017, 021));

			j1_a0.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 52, 0));
			a1.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 52, 0));

			j2_a0.Fill = new SolidColorBrush(Color.FromArgb(255, 58, 95, 58));
			a2.Fill = new SolidColorBrush(Color.FromArgb(255, 58, 95, 58));

			a25.Fill = new SolidColorBrush(Color.FromArgb(255, 58, 95, 58));//650

			a3.Fill = new SolidColorBrush(Color.FromArgb(255, 200, 200, 200));

			j4_a0.Fill = new SolidColorBrush(Color.FromArgb(255, 178, 127, 135));
			a4.Fill = new SolidColorBrush(Color.FromArgb(255, 200, 200, 200));

			a5.Fill = new SolidColorBrush(Color.FromArgb(255, 200, 200, 200));

            //必须，设置为PenAim关节
            robot.PenAim = penaim;

            //必须，设置这个类可以实现正逆运动学
            robot.PenAimController = this;

            return robot;
        }

        /// <summary>
        /// Slot 0 takes the height, and slots 1 to 4 all take the one diameter.
        /// </summary>
        protected void SetCylinder(IRobotArm arm, double height, double diameter)
        {
            arm.Shape = Enum_RobotArmShape.Cylinder;
            arm.SetSize(0, height);
            arm.SetSize(1, diameter);
            arm.SetSize(2, diameter);
            arm.SetSize(3, diameter);
            arm.SetSize(4, diameter);
        }

        /// <summary>
        /// This uses the cylinder shape, with slots 1 and 2 set to the bottom diameter and slots 3
        /// and 4 to the top diameter, so the part tapers.
        /// </summary>
        protected void SetCone(IRobotArm arm, double height, double bottom_diameter, double top_diameter)
        {
            arm.Shape = Enum_RobotArmShape.Cylinder;
            arm.SetSize(0, height);
            arm.SetSize(1, bottom_diameter);
            arm.SetSize(2, bottom_diameter);
            arm.SetSize(3, top_diameter);
            arm.SetSize(4, top_diameter);
        }

        #endregion

        #region IRobotPenAimController 成员

		/// <summary>
		/// This is x, y, z and three angles. From the starting joint angles, GetPenAimAbs yields
		/// about (820.003, 0, 602.877), close to this point.
		/// </summary>
		public double[] GetInitPosition()
		{
			return new double[] { 820, 0, 602.877, 0, 0, 0 };
		}

        /// <summary>
        /// Forward kinematics. Worked with the starting angles (0, 90, 0, -180, 90, 90): a = 0, b =
        /// 1, r = 650 + 170 = 820 and M33 = 1, so the flange sits at (820, 0, 806 - 111 = 695). The
        /// tool offset (0, 0.003, -92.123) then moves it to (820.003, 0, 602.877), and flags
        /// becomes 3.
        /// </summary>
        public double[] GetPenAimAbs(ref int flags)
        {
			Matrix3D mat = new Matrix3D();

			// The six angles come from J0 to J5, and J25 is skipped.
			double q1 = DegreeToRadian(j0.SpiralLimit.Angle);
			double q2 = DegreeToRadian(j1.SpiralLimit.Angle);
			double q345A = DegreeToRadian(j2.SpiralLimit.Angle);
			double q4 = DegreeToRadian(j3.SpiralLimit.Angle);
			double q5 = DegreeToRadian(j4.SpiralLimit.Angle);
			double q6 = DegreeToRadian(j5.SpiralLimit.Angle);

			double s1 = Math.Sin(q1);
			double s2 = Math.Sin(q2);
			double s3A = Math.Sin(q345A);
			double s4 = Math.Sin(q4);
			double s5 = Math.Sin(q5);
			double s6 = Math.Sin(q6);

			double c1 = Math.Cos(q1);
			double c2 = Math.Cos(q2);
			double c3A = Math.Cos(q345A);
			double c4 = Math.Cos(q4);
			double c5 = Math.Cos(q5);
			double c6 = Math.Cos(q6);

			// a and b are the cos and sin of q2 + q345A. e, f and g are reused for each of the
			// three rotation rows.
			double a = c2 * c3A - s2 * s3A;
			double b = s2 * c3A + c2 * s3A;

			double e = c4 * c5 * c6 - s4 * s6;
			double f = s5 * c6;
			double g = s4 * c5 * c6 + c4 * s6;

			double fS1 = a * e - b * f;


			mat.M11 = c1 * fS1 - s1 * g;
			mat.M12 = s1 * fS1 + c1 * g;
			mat.M13 = b * e + a * f;

			e = c4 * c5 * s6 + s4 * c6;
			f = s5 * s6;
			g = s4 * c5 * s6 - c4 * c6;

			fS1 = a * e - b * f;

			mat.M21 = -c1 * fS1 + s1 * g;
			mat.M22 = -s1 * fS1 - c1 * g;
			mat.M23 = -b * e - a * f;

			e = c4 * s5;
			f = c5;
			g = s4 * s5;

			fS1 = a * e + b * f;

			mat.M31 = -c1 * fS1 + s1 * g;
			mat.M32 = -s1 * fS1 - c1 * g;
			mat.M33 = -b * e + a * f;

			//L34A=156
			//L34 = -650
			//L45 = -111

			double x = L34A, y = -L34, z = 0;
			// r is the wrist's reach from the base axis within the arm plane: the forearm (L34A,
			// -L34) turned by q2 + q345A, plus L23·cos q2, plus L12. The flange then lies a
			// further L45 along the rotation's third row.
			double r = a * x + b * y + L23 * c2 + L12;
			mat.OffsetX = c1 * r - s1 * z + mat.M31 * L45;
			mat.OffsetY = s1 * r + c1 * z + mat.M32 * L45;
			mat.OffsetZ = b * x - a * y + L23 * s2 + mat.M33 * L45;
			mat.M44 = 1;

			// WPF matrices use row vectors, so T * mat applies the tool offset in the flange's own
			// axes.
			if (HasTool) mat = tool.T * mat;

			flags = 0;
			if (r >= 0) flags |= CYBETRA_FLAG1;
			if (q5 >= 0) flags |= CYBETRA_FLAG2;
			double[] abn = robot.GetABCFromMatrix(mat);
			return new double[] { mat.OffsetX, mat.OffsetY, mat.OffsetZ, abn[0], abn[1], abn[2] };
        }

        /// <summary>
        /// Inverse kinematics. pts holds x, y, z and three angles in degrees. The method throws in
        /// five cases: a target on the base axis, a straight wrist, a limit breach, a step that is
        /// too large, or an unreachable target once NaN reaches the limit check.
        /// </summary>
        public void SetPenAimAbs(double[] pts, int flags)
        {
			double[] ret = new double[3];
			double[] j = new double[6];


			ret[0] = RobotHelper.DegreeToRadian(pts[3]);
			ret[1] = RobotHelper.DegreeToRadian(pts[4]);
			ret[2] = RobotHelper.DegreeToRadian(pts[5]);



			//计算目标姿态矩阵M
			Matrix3D M = RobotHelper.GenMatrixByABC_ZXZ(ret);

			// This steps back from the target by L45 along its own z axis to the wrist point, then
			// applies the inverse tool matrix.
			M.OffsetX = pts[0] - M.M31 * L45;
			M.OffsetY = pts[1] - M.M32 * L45;
			M.OffsetZ = pts[2] - M.M33 * L45;
			if (HasTool) M = tool.TR * M;




			//将目标B旋转θ，得到4点，这4点都在平面。5,6轴为直线连接。
			double q1P = Math.Atan2(M.OffsetY, M.OffsetX);
			double q1 = q1P;
			double c1 = Math.Cos(q1P);
			double s1 = Math.Sin(q1P);

			//四个点在一个平面上。J1->J2->A0
			double tmpZ_xy4 = c1 * M.OffsetX + s1 * M.OffsetY;//√ r 不要带入M
			if (RobotHelper.IsZero(tmpZ_xy4)) throw new Exception("Singularity error.");






			//第一种类型:q1先扇形旋转，判断目标B是否在反肘区， q1+π
			if ((flags & CYBETRA_FLAG1) != 0 ^ tmpZ_xy4 >= 0)
			{
				q1 = Math.Atan2(-M.OffsetY, -M.OffsetX);//q1+π
				c1 = Math.Cos(q1);
				s1 = Math.Sin(q1);
			}






			//肘部解
			double q345A = RobotHelper.DegreeToRadian(j2.SpiralLimit.Angle);//取当前角度，判断误差
			// r1 is the planar reach beyond L12, and r2 is the squared forearm length, 156² + 650²
			// = 446836. The law of cosines gives cosq3 as the forearm's component along the upper
			// arm.
			double r1 = c1 * M.OffsetX + s1 * M.OffsetY - L12;//R-L1
			double r2 = L34A * L34A + L34 * L34;//三角形L3斜边算法。L34
			double cosq3 = (r1 * r1 + M.OffsetZ * M.OffsetZ - r2 - L23 * L23) / (2 * L23);//求出cosq3  
			// For a target out of reach, r2 - cosq3² is negative and Sqrt gives NaN.
			double sinq3 = Math.Sqrt(r2 - cosq3 * cosq3);//求出sinq3

			double limitR02 = Math.Atan2(L34A, L34);

			// The two square-root signs give two elbow candidates, each corrected by the fixed
			// forearm angle atan2(L34A, L34). The candidate nearer J2's current angle is kept.
			double q3 = limitR02 - Math.Atan2(cosq3, sinq3);
			double q3_2 = limitR02 - Math.Atan2(cosq3, -sinq3);

			double dv1 = Math.Abs(q345A - q3);
			double dv2 = Math.Abs(q345A - q3_2);

			if (dv1 < dv2)
				q345A = q3;//近似值，相信 math.atan2(L34A,L34) 和 cosq3  到 a.tan2(cosq3,sinq3)各占一半。
			else
				q345A = q3_2;

			double c3 = Math.Cos(q345A);
			double s3 = Math.Sin(q345A);

			// r2 and cosq3 are reused as the forearm end's offsets, and q3 is reused for the J1
			// angle found by matching them against (r1, z).
			r2 = L34 - L23 * s3;
			cosq3 = L34A + L23 * c3;
			//求第2个和3个剪头的  ./refs/3.运动学.02.UDV.M.PNG
			q3 = Math.Atan2(M.OffsetZ * cosq3 - r1 * r2, r1 * cosq3 + r2 * M.OffsetZ) - q345A;


			double c2 = Math.Cos(q3);
			double s2 = Math.Sin(q3);
			//求第1个剪头到
			double tmpCos1 = c2 * c3 - s2 * s3;
			double tmpSin1 = c2 * s3 + s2 * c3;
			r1 = c1 * tmpCos1;
			r2 = s1 * tmpCos1;
			cosq3 = (M.M31 * r1 + M.M32 * r2 + M.M33 * tmpSin1);
			sinq3 = (M.M31 * s1 - M.M32 * c1);
			double q4;
			// With a wrist singularity q4 cannot be found, so it keeps the current J3 angle.
			if (RobotHelper.IsZero(cosq3) && RobotHelper.IsZero(sinq3))
			{
				q4 = RobotHelper.DegreeToRadian(j3.SpiralLimit.Angle);
			}else
			{
				q4 = Math.Atan2(sinq3, -cosq3);//求4轴
			}

			double c4 = Math.Cos(q4);
			double s4 = Math.Sin(q4);

			r1 = r1 * c4 - s1 * s4;
			r2 = r2 * c4 + c1 * s4;

			cosq3 = c1 * tmpSin1;
			sinq3 = s1 * tmpSin1;

			double tmpCos4 = (-M.M31 * cosq3 - M.M32 * sinq3 + M.M33 * tmpCos1);
			double tmpSin4 = -(M.M31 * r1 + M.M32 * r2 + M.M33 * tmpSin1 * c4);
			// q5 comes from the target's approach axis. A zero q5 is a straight wrist, where q4
			// and q6 cannot be separated, so it throws.
			double q5 = Math.Atan2(tmpSin4, tmpCos4); //求5轴

			if (RobotHelper.IsZero(q5)) throw new Exception("Singularity error.");
			double q6 = Math.Atan2(
				-M.M11 * (c1 * tmpCos1 * s4 + s1 * c4) - M.M12 * (s1 * tmpCos1 * s4 - c1 * c4) - M.M13 * tmpSin1 * s4,
				M.M11 * (tmpCos4 * r1 - cosq3 * tmpSin4) + M.M12 * (tmpCos4 * r2 - tmpSin4 * sinq3) + M.M13 * (tmpSin1 * c4 * tmpCos4 + tmpCos1 * tmpSin4));


			// When the sign of q5 disagrees with bit 2, this swaps to the other wrist solution.
			// For example, bit 2 set and q5 = -30° gives q4 + π, q5 = 30° and q6 + π.
			if ((flags & CYBETRA_FLAG2) != 0 ^ q5 >= 0)
			{
				q4 += Math.PI;
				q5 = -q5;
				q6 += Math.PI;
			}


			q1 = RobotHelper.RadianToDegree(q1);
			q3 = RobotHelper.RadianToDegree(q3);
			q345A = RobotHelper.RadianToDegree(q345A);
			q4 = RobotHelper.RadianToDegree(q4);
			q5 = RobotHelper.RadianToDegree(q5);
			q6 = RobotHelper.RadianToDegree(q6);

			//关节是否超限
			if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref q1, j0.SpiralLimit.AngleMininum, j0.SpiralLimit.AngleMaxinum, j0.SpiralLimit.Angle))
				throw new Exception("J0 angle error.");
			if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref q3, j1.SpiralLimit.AngleMininum, j1.SpiralLimit.AngleMaxinum, j1.SpiralLimit.Angle))
				throw new Exception("J1 angle error.");
			if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref q345A, j2.SpiralLimit.AngleMininum, j2.SpiralLimit.AngleMaxinum, j2.SpiralLimit.Angle))
				throw new Exception("J2 angle error.");
			if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref q4, j3.SpiralLimit.AngleMininum, j3.SpiralLimit.AngleMaxinum, j3.SpiralLimit.Angle))
				throw new Exception("J3 angle error.");
			if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref q5, j4.SpiralLimit.AngleMininum, j4.SpiralLimit.AngleMaxinum, j4.SpiralLimit.Angle))
				throw new Exception("J4 angle error.");
			if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref q6, j5.SpiralLimit.AngleMininum, j5.SpiralLimit.AngleMaxinum, j5.SpiralLimit.Angle))
				throw new Exception("J5 angle error.");


			//设置关节角度
			double[] offsets = new double[] {
				j0.SpiralLimit.Angle,
				j1.SpiralLimit.Angle,
				j2.SpiralLimit.Angle,
				j3.SpiralLimit.Angle,
				j4.SpiralLimit.Angle,
				j5.SpiralLimit.Angle,
			};
			// The joints are written before the speed check, so a "Joint speed exceed." throw
			// leaves them at the new angles. offsets holds the previous angles.
			double[] final_result = new double[] {
				j0.SpiralLimit.Angle = j[0] = q1,
				j1.SpiralLimit.Angle = j[1] = q3,
				j2.SpiralLimit.Angle = j[2] = q345A,
				j3.SpiralLimit.Angle = j[3] = q4,
				j4.SpiralLimit.Angle = j[4] = q5,
				j5.SpiralLimit.Angle = j[5] = q6,
			};

			if (!IsJointContinuously(final_result, offsets))
				throw new Exception("Joint speed exceed.");
        }

		/// <summary>
		/// CNC.JogSpanPeriod in ms becomes seconds and is multiplied by each joint's MaxVelocity.
		/// For example, 100 ms and 90 allow 9 degrees per call. This needs the host set on the
		/// plugin.
		/// </summary>
		public virtual bool IsJointContinuously(double[] joints, double[] beforeJoints)
		{
			double period = plugin.App.Config.Get<int>("CNC.JogSpanPeriod") / 1000.0; // ms
			for (int i = 0; i < joints.Length; i++)
			{
				if (Math.Abs(joints[i] - beforeJoints[i]) > plugin.App.Config.Get<double>(string.Format("CNC.Joints[{0}].MaxVelocity", i)) * period)
					return false;

			}
			return true;
		}
        #endregion
    }
}
