/*
 * Models a robot with a linear slide, a telescoping lift and two revolute joints, builds its scene
 * hierarchy for the host, and converts between joint values and pen-tip poses. GetRobot must run
 * first, because GetJoints, SetJoints and both pen-aim methods read the joints and arms it
 * creates. Joint vectors have four entries: slide, lift length, then two angles in degrees.
 * GetPenAimAbs computes the pose from the current joints. SetPenAimAbs solves the inverse, locking
 * one joint when the target is out of reach, writes the result through SetJoints and checks the
 * step against velocity limits from the host configuration.
 */
namespace _2L3RRobot
{
	using System;
	using System.Linq;

	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Media3D;

	using Draverio.UDVs.Interfaces;
	using Draverio.UDVs.Interfaces.Robots;

	public class Robot : IPluginRobot, IPluginObject, IRobotPenAimController
	{
		/// <summary>
		/// Bit tested in the flags given to SetPenAimAbs; when set, every case that would need a
		/// locked-joint fallback throws a workspace error instead.
		/// </summary>
		public const int Flag_ABCJog = 0x10000000;

		/// <summary>
		/// 弧度转为角度。
		/// </summary>
		/// <param name="radian">弧度值。</param>
		public static double RadianToDegree(double radian)
		{
			return radian * 180 / Math.PI;
		}
		/// <summary>
		/// 角度转为弧度。
		/// </summary>
		/// <param name="degree">角度值。</param>
		public static double DegreeToRadian(double degree)
		{
			return degree * Math.PI / 180;
		}
		/// <summary>
		/// 判断值是否近似为零。
		/// </summary>
		/// <param name="value">要判断的值。</param>
		public static bool IsZero(double value)
		{
			// The comparison is strict, so a value exactly at the threshold does not count as
			// zero; CalcABC_ZXZ uses this to detect a degenerate B.
			return Math.Abs(value) < 2.220446049250313e-15;
		}
		/// <summary>
		/// 从矩阵得到ZXZ欧拉角。
		/// </summary>
		public static void CalcABC_ZXZ(Matrix3D mat, double[] values, bool flag)
		{
			// 求 B.
			double cosB = Math.Sqrt(mat.M13 * mat.M13 + mat.M23 * mat.M23);
			// The square root is non-negative, so Atan2 puts B in [0, π]; flag negates it and
			// gives the mirrored solution in [-π, 0]. values needs at least three slots and
			// receives A, B and C in radians.
			if (flag) cosB = -cosB;
			values[1] = Math.Atan2(cosB, mat.M33);
			double sinB = Math.Sin(values[1]);

			// sinB 为零时退化.
			if (IsZero(sinB))
			{
				// When B is 0 or π, the first and third rotations turn about the same axis and
				// cannot be separated, so A is fixed at zero and the whole turn goes into C.
				values[0] = 0;
				values[2] = Math.Atan2(-mat.M21, mat.M11);
			}
			else
			{
				values[0] = Math.Atan2(mat.M31 / sinB, -mat.M32 / sinB);
				values[2] = Math.Atan2(mat.M13 / sinB, mat.M23 / sinB);
			}
		}

		/// <summary>
		/// Geometry in model units: H is the base height added to the lift; L1 and L2 are the two
		/// rotating link lengths used by both pose methods.
		/// </summary>
		public double H = 500;
		public double L1 = 300;
		public double L2 = 300;
		/// <summary>
		/// Precomputed from the defaults (300² = 90000, 2·300·300 = 180000). They are separate
		/// fields, so changing L1 or L2 means updating them to match.
		/// </summary>
		public double L1_2 = 90000;
		public double L2_2 = 90000;
		public double _2L1xL2 = 180000;

		/// <summary>
		/// Defaults: slide 0..400, lift 0..300, both angles -120..120 degrees. IsValueValid uses a
		/// fixed lower bound of zero for the first two.
		/// </summary>
		public double Value1_Limit_Low = 0;
		public double Value2_Limit_Low = 0;
		public double Value3_Limit_Low = -120;
		public double Value4_Limit_Low = -120;
		public double Value1_Limit_High = 400;
		public double Value2_Limit_High = 300;
		public double Value3_Limit_High = 120;
		public double Value4_Limit_High = 120;

		/// <summary>
		/// Under WPF's row-vector multiplication a point (x, y, z) becomes (z, x, y). In
		/// GetPenAimAbs the model's slide axis Z is therefore reported as X, model X as Y, and the
		/// lift axis Y as Z.
		/// </summary>
		public Matrix3D AxisTranform = new Matrix3D(
			0, 1, 0, 0,
			0, 0, 1, 0,
			1, 0, 0, 0,
			0, 0, 0, 1);
		/// <summary>
		/// Inverse of AxisTranform: (x, y, z) becomes (y, z, x), so applying both in turn returns
		/// the original point.
		/// </summary>
		public Matrix3D AxisTranform_Resverse = new Matrix3D(
			0, 0, 1, 0,
			1, 0, 0, 0,
			0, 1, 0, 0,
			0, 0, 0, 1);

		private Plugin plugin;
		private IRobot robot;

		/// <summary>
		/// 基座关节。
		/// </summary>
		private IRobotJoint j_boot;
		/// <summary>
		/// 基座.
		/// </summary>
		private IRobotArm a_boot_l;
		/// <summary>
		/// 基座.
		/// </summary>
		private IRobotArm a_boot_r;
		/// <summary>
		/// 第一关节。
		/// </summary>
		private IRobotJoint j0;
		/// <summary>
		/// 与基座固定连接的外壳，也用作第一伸缩杆的固定杆。
		/// </summary>
		private IRobotArm a0;
		/// <summary>
		/// 与 A0 绑定的缩放修饰。
		/// </summary>
		private IRobotJoint vj0;
		/// <summary>
		/// 与 A0 绑定的缩放修饰。
		/// </summary>
		private IRobotArm va0;
		/// <summary>
		/// 第二关节。
		/// </summary>
		private IRobotJoint j1;
		/// <summary>
		/// 第一可伸缩杆。
		/// </summary>
		private IRobotArm a1;
		/// <summary>
		/// 与 A1 绑定的驱动机件。
		/// </summary>
		private IRobotJoint vj4;
		/// <summary>
		/// 与 A1 绑定的驱动机件。
		/// </summary>
		private IRobotArm va4;
		/// <summary>
		/// 第三关节。
		/// </summary>
		private IRobotJoint j2;
		/// <summary>
		/// 第二机械臂。
		/// </summary>
		private IRobotArm a2;
		/// <summary>
		/// 与 A2 绑定的驱动机件。
		/// </summary>
		private IRobotJoint vj1;
		/// <summary>
		/// 与 A2 绑定的驱动机件。
		/// </summary>
		private IRobotArm va1;
		/// <summary>
		/// 第四关节。
		/// </summary>
		private IRobotJoint j3;
		/// <summary>
		/// 第三机械臂。
		/// </summary>
		private IRobotArm a3;
		/// <summary>
		/// 第三机械臂。
		/// </summary>
		private IRobotArm a3a;
		/// <summary>
		/// 与 A3 绑定的驱动机件。
		/// </summary>
		private IRobotJoint vj2;
		/// <summary>
		/// 与 A3 绑定的驱动机件。
		/// </summary>
		private IRobotArm va2;
		/// <summary>
		/// 与 A3 绑定的驱动机件。
		/// </summary>
		private IRobotArm va2a;
		/// <summary>
		/// 十字滑台末端绑定的驱动机件。
		/// </summary>
		private IRobotJoint vj3;
		/// <summary>
		/// 十字滑台末端绑定的驱动机件。
		/// </summary>
		private IRobotArm va3;
		/// <summary>
		/// 十字滑台末端绑定的驱动机件。
		/// </summary>
		private IRobotArm va3a;

		/// <summary>
		/// Joint at the tip of the last arm, handed to the host as the robot's pen aim.
		/// </summary>
		private IRobotJoint penaim;

		/// <summary>
		/// 记录 j3 上次求解时的方向（是否非负）。
		/// </summary>
		private bool _t4Flag;
		/// <summary>
		/// 建立机械手臂.
		/// </summary>
		public Robot(Plugin _plugin)
		{
			this.plugin = _plugin;
		}

		/// <summary>
		/// Tool offset, put in front of the pose in GetPenAimAbs; its P components enter the
		/// inverse in SetPenAimAbs.
		/// </summary>
		Tool tool = new Tool(new Point3D(0, 0, -30), 0, 0, 0);
		public Tool Tool { get { return this.tool; } }
		public bool HasTool { get { return this.tool != null; } }

		public string Key { get { return "Robot"; } }
		public string GetName(System.Globalization.CultureInfo cultureinfo)
		{
			return "2L3R手臂";
		}

		/// <summary>
		/// Builds the chain on a robot from mother.Born(). Each joint is created under the
		/// preceding arm and each arm under the preceding joint, so creation order fixes the
		/// hierarchy. Names, limits, sizes, colours and the pen aim follow, and the robot is kept
		/// in this.robot for the other methods.
		/// </summary>
		public IRobot GetRobot(IRobot mother)
		{
			this.robot = mother.Born();
			this.j_boot = this.robot.CreateJoint(null, new Point3D(0, 0, 0), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0));
			this.a_boot_l = this.robot.CreateArm(this.j_boot, new Point3D(4.25, -2.75, 0.225), new Vector3D(1, 0, 0), new Vector3D(0, 0, 1));
			this.a_boot_r = this.robot.CreateArm(this.j_boot, new Point3D(4.25, 3.75, 0.225), new Vector3D(1, 0, 0), new Vector3D(0, 0, 1));

			// J0 hangs off the left base rail. Its Y placement is the slide, and it is the only
			// joint given a variable placement (0.5..5.5, scaled by GetJoints into joint units).
			this.j0 = this.robot.CreateJoint(this.a_boot_l, new Point3D(0, 3.75, 0), new Vector3D(-1, 0, 0), new Vector3D(0, 0, -1));
			this.a0 = this.robot.CreateArm(this.j0, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			this.vj0 = this.robot.CreateJoint(this.a0, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			this.va0 = this.robot.CreateArm(this.vj0, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));

			this.j1 = this.robot.CreateJoint(this.va0, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			this.a1 = this.robot.CreateArm(this.j1, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			this.vj4 = this.robot.CreateJoint(this.a1, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			this.va4 = this.robot.CreateArm(this.vj4, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));

			this.j2 = this.robot.CreateJoint(this.va4, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0));
			this.a2 = this.robot.CreateArm(this.j2, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, -1), new Vector3D(-1, 0, 0));
			this.vj1 = this.robot.CreateJoint(this.a2, new Point3D(0.5, 0.5, 0.5), new Vector3D(-1, 0, 0), new Vector3D(0, 0, -1));
			this.va1 = this.robot.CreateArm(this.vj1, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(0, 1, 0));

			this.j3 = this.robot.CreateJoint(this.va1, new Point3D(0.5, 0.5, 1), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1));
			this.a3 = this.robot.CreateArm(this.j3, new Point3D(0.5, 0.5, 0.5), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			this.a3a = this.robot.CreateArm(this.j3, new Point3D(0.5, 0.5, 0.5), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			this.vj2 = this.robot.CreateJoint(this.a3, new Point3D(0.5, 0.5, 1), new Vector3D(-1, 0, 0), new Vector3D(0, 0, -1));
			this.va2 = this.robot.CreateArm(this.vj2, new Point3D(0.6, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(0, -1, 0));
			this.va2a = this.robot.CreateArm(this.vj2, new Point3D(0.5, 0.5, 0), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0));

			this.vj3 = this.robot.CreateJoint(this.va2, new Point3D(0.5, 0.5, 1), new Vector3D(0, 1, 0), new Vector3D(1, 0, 0));
			this.va3 = this.robot.CreateArm(this.vj3, new Point3D(0.5, 0.5, 0.5), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));
			this.va3a = this.robot.CreateArm(this.vj3, new Point3D(0.5, 0.5, 0), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));

			this.penaim = this.robot.CreateJoint(this.va3a, new Point3D(0.5, 0.5, 1), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));

			Matrix3D identity = Matrix3D.Identity;
			identity.Translate(new Vector3D(0, 0, -40));

			// Transfrom
			this.robot.Name = "2L3R Robot";
			this.robot.Transform = identity;
			// Names.
			this.j_boot.Name = "J_BOOT";
			this.a_boot_l.Name = "A_BOOT_L";
			this.a_boot_r.Name = "A_BOOT_R";

			this.j0.Name = "J0";
			this.a0.Name = "A0";
			this.vj0.Name = "VJ0";
			this.va0.Name = "VA0";

			this.j1.Name = "J1";
			this.a1.Name = "A1";
			this.vj4.Name = "VJ4";
			this.va4.Name = "VA4";

			this.j2.Name = "J2";
			this.a2.Name = "A2";
			this.vj1.Name = "VJ1";
			this.va1.Name = "VA1";

			this.j3.Name = "J3";
			this.a3.Name = "A3";
			this.a3a.Name = "A3A";
			this.vj2.Name = "VJ2";
			this.va2.Name = "VA2";
			this.va2a.Name = "VA2A";

			this.vj3.Name = "VJ3";
			this.va3.Name = "VA3";
			this.va3a.Name = "VA3A";

			// ROTATE RANGE.
			this.j_boot.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			// Each joint gets zero-width rotate and spiral limits and so cannot turn. J2 and J3
			// are the exceptions: their spiral limits span the Value3 and Value4 ranges and hold
			// the two joint angles.
			this.j_boot.CreateSpiralLimit(0, 0);
			this.j_boot.SpiralLimit.Angle = 0;

			this.j0.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.j0.CreateSpiralLimit(0, 0);
			this.j0.CreateVariablePlace(XYZ.Y, 0.5, 5.5);	// j0 is variable.
			this.j0.SpiralLimit.Angle = 0;

			this.vj0.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.vj0.CreateSpiralLimit(0, 0);
			this.vj0.SpiralLimit.Angle = 0;

			this.j1.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.j1.CreateSpiralLimit(0, 0);
			this.j1.SpiralLimit.Angle = 0;

			this.vj4.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.vj4.CreateSpiralLimit(0, 0);
			this.vj4.SpiralLimit.Angle = 0;

			this.j2.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.j2.CreateSpiralLimit(this.Value3_Limit_Low, this.Value3_Limit_High);			// j2 is variable.
			this.j2.SpiralLimit.Angle = 0;

			this.vj1.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.vj1.CreateSpiralLimit(0, 0);
			this.vj1.SpiralLimit.Angle = 0;

			this.j3.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.j3.CreateSpiralLimit(this.Value4_Limit_Low, this.Value4_Limit_High);	// j3 is variable.
			this.j3.SpiralLimit.Angle = 0;

			this.vj2.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.vj2.CreateSpiralLimit(0, 0);
			this.vj2.SpiralLimit.Angle = 0;

			this.vj3.CreateRotateLimit(new Vector3D(0, 1, 0), 0, 0);
			this.vj3.CreateSpiralLimit(0, 0);
			this.vj3.SpiralLimit.Angle = 0;

			// ELEMENT SIZES.
			this.SetBox(this.a_boot_l, 120 + this.Value1_Limit_Low, 16, 16);
			this.SetBox(this.a_boot_r, 120 + this.Value1_Limit_Low, 16, 16);

			this.SetBox(this.a0, 5, 120, 120);
			// Height comes from H less half the lift minimum: 500 with the defaults.
			this.SetBox(this.va0, this.H - this.Value2_Limit_Low / 2, 80, 80);	// va0 is variable.

			this.SetBox(this.a1, this.Value2_Limit_Low, 60, 60);				// a1 is variable.
			// Size 0 of A1 is the lift joint, bounded here by 0..300; GetJoints reads it and
			// SetJoints writes it.
			this.a1.CreateVariableSize(0, this.Value2_Limit_Low, this.Value2_Limit_High);
			this.SetCylinder(this.va4, 10, 60);

			this.SetCylinder(this.a2, 10, 70);
			this.SetBox(this.va1, this.L1, 70, 8);

			this.SetCylinder(this.a3, 10, 70);
			this.SetCylinder(this.a3a, 50, 20);
			this.SetBox(this.va2, this.L2, 50, 8);
			this.SetCylinder(this.va2a, 10, 50);

			this.SetCylinder(this.va3, 10, 50);
			this.SetCylinder(this.va3a, 30, 10);

			// COLOR.
			this.a_boot_l.Fill = Brushes.DarkRed;
			this.a_boot_r.Fill = Brushes.DarkRed;

			this.a0.Fill = Brushes.DarkRed;
			this.va0.Fill = Brushes.DarkRed;

			this.a1.Fill = Brushes.Green;
			this.va4.Fill = Brushes.Green;

			this.a2.Fill = Brushes.LightGreen;
			this.va1.Fill = Brushes.LightGreen;

			this.a3.Fill = Brushes.LightGreen;
			this.a3a.Fill = Brushes.LightGray;
			this.va2.Fill = Brushes.LightGray;
			this.va2a.Fill = Brushes.LightGray;

			this.va3.Fill = Brushes.LightGray;
			this.va3a.Fill = Brushes.LightPink;

			// PEN.
			this.robot.PenAim = this.penaim;
			this.robot.PenAimController = this;
			return this.robot;
		}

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
		/// Keeps the cylinder shape but sets sizes 1-2 to the bottom diameter and 3-4 to the top
		/// diameter; SetCylinder is the case where all four are equal.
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
		protected void SetBox(IRobotArm arm, double height, double width_x, double width_y)
		{
			arm.Shape = Enum_RobotArmShape.Box;
			arm.SetSize(0, height);
			arm.SetSize(1, width_x);
			arm.SetSize(2, width_y);
		}

		public double[] GetInitPosition()
		{
			return new double[] {
				820,
				0,
				602.877,
				0,
				0,
				0
			};
		}

		public double[] GetJoints()
		{
			// Order: slide from J0's Y placement mapped through JogMultiply and JogAddition, lift
			// from A1's size 0, then the J2 and J3 spiral angles.
			var j0per = this.j0.GetVariablePlace(XYZ.Y);
			return new double[] {
				j0per.JogMultiply * j0.PlacedOfArm.Y + j0per.JogAddition,
				this.a1.GetSize(0),
				this.j2.SpiralLimit.Angle,
				this.j3.SpiralLimit.Angle
			};
		}

		public void SetJoints(double[] joints)
		{
			var j0per = this.j0.GetVariablePlace(XYZ.Y);
			var a1ser = this.a1.GetVariableSize(0);
			var j = new double[4];
			// Inverts the GetJoints mapping to get J0's raw Y; for example, JogMultiply 100 and
			// JogAddition -50 turn 200 into 2.5.
			j[0] = (joints[0] - j0per.JogAddition) / j0per.JogMultiply;
			j[1] = joints[1];
			j[2] = joints[2];
			j[3] = joints[3];
			// Every check runs before any joint is written, so an exception leaves the robot
			// unchanged. The angles go by ref to RobotHelper.KeptDegreeIncludedAndNearestTo and
			// may be adjusted before they are applied.
			if (j[0] < j0per.Mininum || j[0] > j0per.Maxinum)
				throw new Exception("J0 move error.");
			if (j[1] < a1ser.Mininum || j[1] > a1ser.Maxinum)
				throw new Exception("A1 scale error.");
			if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref j[2], this.j2.SpiralLimit.AngleMininum, this.j2.SpiralLimit.AngleMaxinum, this.j2.SpiralLimit.Angle))
				throw new Exception("J2 angle error.");
			if (!RobotHelper.KeptDegreeIncludedAndNearestTo(ref j[3], this.j3.SpiralLimit.AngleMininum, this.j3.SpiralLimit.AngleMaxinum, this.j3.SpiralLimit.Angle))
				throw new Exception("J3 angle error.");
			// SET.
			this.j0.PlacedOfArm = new Point3D(this.j0.PlacedOfArm.X, j[0], this.j0.PlacedOfArm.Z);
			this.a1.SetSize(0, j[1]);
			this.j2.SpiralLimit.Angle = j[2];
			this.j3.SpiralLimit.Angle = j[3];
		}

		public bool IsValueValid(double value, int index)
		{
			// Indexes outside 0..3 are always accepted. SetPenAimAbs uses this to test the solved
			// slide (index 0) and J3 (index 3).
			if (index == 0)
				return value >= 0 && value <= this.Value1_Limit_High;
			else if (index == 1)
				return value >= 0 && value <= this.Value2_Limit_High;
			else if (index == 2)
				return value >= this.Value3_Limit_Low && value <= this.Value3_Limit_High;
			else if (index == 3)
				return value >= this.Value4_Limit_Low && value <= this.Value4_Limit_High;
			else
				return true;
		}

		public double[] GetPenAimAbs(ref int flags)
		{
			// 逆求转换矩阵.
			Matrix3D m, Tinput;
			m = new Matrix3D();

			// d is the slide and e the lift. The angles go to radians and are summed into _t4, the
			// absolute direction of the second link.
			var values = this.GetJoints();
			var d = values[0];
			var e = values[1];
			var _t2 = RobotHelper.DegreeToRadian(values[2]);
			var _t3 = RobotHelper.DegreeToRadian(values[3]);
			var _t4 = _t2 + _t3;

			var cos2 = Math.Cos(_t2);
			var sin2 = Math.Sin(_t2);
			var cos4 = Math.Cos(_t4);
			var sin4 = Math.Sin(_t4);
			
			// Forward kinematics in model axes: the links swing in the X-Z plane, the lift raises
			// along Y and the slide shifts along Z, and the rotation part depends only on _t4.
			// Next the tool transform is multiplied in front and the axis permutation behind. The
			// host's GetABCFromMatrix supplies A and C, and B is returned as zero.
			m.M11 = sin4;
			m.M12 = 0;
			m.M13 = cos4;
			m.M21 = cos4;
			m.M22 = 0;
			m.M23 = -sin4;
			m.M31 = 0;
			m.M32 = 1;
			m.M33 = 0;
			// With all joints zero: X = 0, Y = 500, Z = 300 + 300 = 600, reported after the
			// permutation as (600, 0, 500) before any tool effect.
			m.OffsetX = this.L2 * sin4 + this.L1 * sin2;
			m.OffsetY = this.H + e;
			m.OffsetZ = this.L2 * cos4 + this.L1 * cos2 + d;

			// 考虑工具.
			if (HasTool)
				m = this.tool.T * m;

			// 考虑搜索的机械轴误差.
			m = m * this.AxisTranform;

			// 得到 A、C 轴.
			var abc = robot.GetABCFromMatrix(m);

			// 返回.
			return new double[6] {
				m.OffsetX,
				m.OffsetY,
				m.OffsetZ,
				abc[0],
				0,
				abc[2]
			};
		}
		/// <summary>
		/// Only X, Y, Z and C (pts[5]) are used; pts[3] and pts[4] are ignored, so the orientation
		/// comes from C alone.
		/// </summary>
		public void SetPenAimAbs(double[] pts, int flags)
		{
			// 以下当作 ZXZ 制矩阵处理.
			var abc = new double[] { RobotHelper.DegreeToRadian(0), RobotHelper.DegreeToRadian(0), RobotHelper.DegreeToRadian(pts[5]) };
			var mat = RobotHelper.GenMatrixByABC_ZXZ(abc);
			mat.OffsetX = pts[0];
			mat.OffsetY = pts[1];
			mat.OffsetZ = pts[2];
			// Returns the target to model axes; from here M11 and M21 are treated as the sine and
			// cosine of the second link's absolute angle, as the reach-exceeded branch recomputes
			// them.
			mat = mat * this.AxisTranform_Resverse;

			// HINT.
			var values = this.GetJoints();
			// Local names differ from joint indexes: j2 is the slide (index 0), j1 the lift (index
			// 1), and j2r and j3r the two angles. The current joints decide between candidate
			// roots.
			var j2 = values[0];
			var j1 = mat.OffsetY - this.H - this.Tool.P.Z;
			// (j0_x, j0_y) is the reach from the elbow to the tool point in the second link's
			// frame: L2 plus the tool's P.X, with P.Y sideways.
			var j0_x = this.L2 + this.Tool.P.X;
			var j0_y = this.Tool.P.Y;
			var j0r2 = j0_x * j0_x;
			var j0i2 = j0_y * j0_y;
			var j2r = RobotHelper.DegreeToRadian(values[2]);
			var j3r = RobotHelper.DegreeToRadian(values[3]);
			var m11 = mat.M11;
			var m21 = mat.M21;
			var atan = Math.Atan2(m11, m21);
			// Rearranged from X = L1·sin(j2) + j0_x·m11 + j0_y·m21, so cos_jj holds the sine of
			// the first angle. Without a tool, X = 300 with m11 = 0 gives 1: j2 = 90° and j3 =
			// -90°.
			var cos_jj = (mat.OffsetX - j0_x * m11 - j0_y * m21) / this.L1;
			var outrange = false;
			// Above 1 the target is beyond reach in X. The value is clamped to ±1, which puts the
			// first link at ±90°.
			if (Math.Abs(cos_jj) > 1)
			{
				cos_jj = cos_jj > 0 ? 1 : -1;
				outrange = true;
			}

			var sin_jj = Math.Sqrt(1 - cos_jj * cos_jj);
			// θ and π - θ share this sine. The one nearer the current angle is kept, and sin_jj is
			// negated so that it stays the cosine of the chosen angle.
			var jj = Math.Atan2(cos_jj, sin_jj);
			var jj2 = Math.Atan2(cos_jj, -sin_jj);
			var abs_dj = Math.Abs(jj - j2r);
			var abs_dj2 = Math.Abs(jj2 - j2r);
			if (abs_dj < abs_dj2)
				j2r = jj;
			else
			{
				j2r = jj2;
				sin_jj = -sin_jj;
			}
			var jjd = RobotHelper.RadianToDegree(j2r);

			var jjd2 = 0.0;
			double[] old;
			// Beyond reach: the first angle stays clamped and J3 is re-solved so the tool still
			// meets X, which drops the requested C.
			if (outrange)
			{
				// 如果超出，锁定 j2 并求 j3、j0。
				// 工具决定了即使在寸动的时候也有可能死点。
				if ((flags & Flag_ABCJog) != 0) throw new Exception("Workspace error.");
				// Rotates the tool reach by the first angle. j0r and j0a are its length and phase,
				// and scj is the sine that J3 plus j0a must have to meet X.
				var j0_x2 = j0_x * sin_jj - j0_y * cos_jj;
				var j0_y2 = j0_x * cos_jj + j0_y * sin_jj;
				var j0a = Math.Atan2(j0_y2, j0_x2);
				var j0r = Math.Sqrt(j0_x2 * j0_x2 + j0_y2 * j0_y2);
				var scj = (mat.OffsetX - this.L1 * cos_jj) / j0r;
				if (scj > 1 || scj < -1)
					throw new Exception("Workspace error.");
				var cjj = Math.Sqrt(1 - scj * scj);
				var jj3 = Math.Atan2(scj, cjj) - j0a;
				var jj4 = Math.Atan2(scj, -cjj) - j0a;
				j3r = RobotHelper.DegreeToRadian(values[3]);
				// jj3 is kept when its sign matches _t4Flag, otherwise the other root, so the arm
				// stays on the side it was last solved to.
				if (this._t4Flag)
				{
					if (jj3 >= 0) j3r = jj3;
					else j3r = jj4;
				}
				else {
					if (jj3 < 0) j3r = jj3;
					else j3r = jj4;
				}
				m11 = Math.Sin(j2r + j3r);
				m21 = Math.Cos(j2r + j3r);
				jjd2 = RobotHelper.RadianToDegree(j3r);
				// From Z = slide + L1·cos(j2) + j0_x·m21 - j0_y·m11, with sin_jj holding cos(j2).
				j2 = mat.OffsetZ - j0_x * m21 + j0_y * m11 - this.L1 * sin_jj;
			}
			else
			{
				// 否则锁定 j2 并求 j3、j0。
				j3r = atan - j2r;
				// In reach: J3 is the requested absolute angle atan minus j2r, and the slide
				// follows from the Z equation.
				j2 = mat.OffsetZ - j0_x * m21 + j0_y * m11 - this.L1 * sin_jj;
				// outrange now holds whether the slide lies in 0..400, so the block below runs
				// when it does not.
				outrange = IsValueValid(j2, 0);
				if (!outrange)
				{
					// 如果超出，必须锁定 j0 然后解方程。
					if ((flags & Flag_ABCJog) != 0) throw new Exception("Workspace error.");
					// The slide keeps its current value, and both angles are solved from the X and
					// Z distances.
					j2 = values[0];
					var p2 = mat.OffsetX * mat.OffsetX;
					var q2 = (mat.OffsetZ - j2) * (mat.OffsetZ - j2);
					// Law of cosines: X² + (Z - slide)² = L1² + r² + 2·L1·r·cos(angle), where r is
					// the tool reach length, so scj is that cosine. Beyond ±1 the point is too
					// near or too far.
					var c = p2 + q2 - L1_2 - j0r2 - j0i2;
					var b = 2 * this.L1 * Math.Sqrt(j0r2 + j0i2);
					var scj = c / b;
					if (scj > 1 || scj < -1)
						throw new Exception("Workspace error.");
					var cjj = Math.Sqrt(1 - scj * scj);
					var jja = Math.Atan2(j0_x, -j0_y);
					var jj3 = Math.Atan2(scj, cjj) - jja;
					var jj4 = Math.Atan2(scj, -cjj) - jja;
					var sign = j3r;
					// _t4Flag records the sign of the J3 implied by the requested C; both fallback
					// branches use it to choose the J3 root.
					this._t4Flag = sign >= 0;
					if (this._t4Flag)
					{
						if (jj3 >= 0) j3r = jj3;
						else j3r = jj4;
					}
					else {
						if (jj3 < 0) j3r = jj3;
						else j3r = jj4;
					}
					// 得到新的j3.
					jjd2 = RobotHelper.RadianToDegree(j3r);
					var sin_jj2 = Math.Sin(j3r);
					var cos_jj2 = Math.Cos(j3r);
					// 验证合法.

					outrange = false;
					// Outside ±120 degrees, J3 keeps its current value and the slide is solved
					// instead.
					if (!IsValueValid(jjd2, 3))
					{
						jjd2 = values[3];
						j3r = RobotHelper.DegreeToRadian(jjd2);
						sin_jj2 = Math.Sin(j3r);
						cos_jj2 = Math.Cos(j3r);
						outrange = true;
					}

					// 如果 j3 仍然不合法，那么 j3 只能取锁定的值，所以需要反解 j0.
					if (outrange)
					{
						// With J3 fixed, (Z - slide)² is the squared reach of both links minus X²,
						// so slide = Z ± sqrt(t2); a negative t2 means no slide works.
						double t2 = this.L1_2 + j0r2 + j0i2 - p2 + 2 * this.L1 * (j0_x * cos_jj2 - j0_y * sin_jj2);
						if (t2 < 0) throw new Exception("Workspace error.");
						t2 = Math.Sqrt(t2);
						var t3 = mat.OffsetZ - t2;
						var t4 = mat.OffsetZ + t2;

						// Both roots and the current slide go to RobotHelper.SelectClose, whose
						// result becomes the slide.
						j2 = RobotHelper.SelectClose(j2, t3, t4);
					}
					// 根据 j0、j3 重新求 j2.
					var j0_x3 = j0_x * cos_jj2 - j0_y * sin_jj2 + this.L1;
					var j0_y3 = j0_x * sin_jj2 + j0_y * cos_jj2;
					var d1 = mat.OffsetX * j0_x3 - (mat.OffsetZ - j2) * j0_y3;
					var d2 = mat.OffsetX * j0_y3 + (mat.OffsetZ - j2) * j0_x3;
					j2r = Math.Atan2(d1, d2);
				}
			}

			old = values.ToArray();
			// 填入新值.
			values[0] = j2;
			values[1] = j1;
			values[2] = RobotHelper.RadianToDegree(j2r);
			values[3] = RobotHelper.RadianToDegree(j3r);
			// SetJoints range-checks and applies the four values, throwing if any is outside its
			// limits.
			this.SetJoints(values);

			// 检查运动连续性.
			if (!IsJointContinuously(values, old))
				throw new Exception("Joint speed exceed.");
		}

		public virtual bool IsJointContinuously(double[] joints, double[] beforeJoints)
		{
			// App must be set by SetNorrotorApplication first. The period is in milliseconds: with
			// 50 and a MaxVelocity of 100, t = 0.05 and any step above 5 fails. beforeJoints must
			// be at least as long as joints.
			var t = this.plugin.App.Config.Get<int>("CNC.JogSpanPeriod") / 1000.0;
			for (int i = 0; i < joints.Length; i++)
			{
				if (Math.Abs(joints[i] - beforeJoints[i]) > this.plugin.App.Config.Get<double>(string.Format("CNC.Joints[{0}].MaxVelocity", i)) * t)
					return false;
			}
			return true;
		}
	}
}
