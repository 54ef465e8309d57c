/*
 * Holds a tool's position and three angles and keeps a transform T built from them, with its
 * inverse TR; the constructor and both setters rebuild the two matrices, so they always match the
 * current values.
 */
namespace _2L3RRobot
{
    using System.Windows.Media.Media3D;
    using Draverio.UDVs.Interfaces.Robots;

    /// <summary>
    /// <para>工具</para>
    /// </summary>
    public class Tool
    {
        private Point3D p;
        private double a;
        private double b;
        private double c;
        private Matrix3D t;
        private Matrix3D tr;

        public Tool(Point3D _p, double _a, double _b, double _c)
        {
            SetXYZABC(_p, _a, _b, _c);
        }

        public Point3D P
        {
            get { return p; }
        }

        public double A
        {
            get { return a; }
        }

        public double B
        {
            get { return b; }
        }

        public double C
        {
            get { return c; }
        }

        public Matrix3D T
        {
            get { return t; }
        }

        public Matrix3D TR
        {
            get { return tr; }
        }

        /// <summary>
        /// Only the position changes; the angles stay and both matrices are rebuilt.
        /// </summary>
        public void SetXYZ(Point3D _p)
        {
            p = _p;
            UpdateMatrix();
        }

        public void SetXYZABC(Point3D _p, double _a, double _b, double _c)
        {
            p = _p;
            a = _a;
            b = _b;
            c = _c;
            UpdateMatrix();
        }

        /// <summary>
        /// 刷新矩阵数据
        /// </summary>
        protected void UpdateMatrix()
        {
            // The angles are held in degrees and turned into radians before the rotation is built.
            double[] abc = new double[] { Robot.DegreeToRadian(a),
                Robot.DegreeToRadian(b), Robot.DegreeToRadian(c) };
            Matrix3D res = RobotHelper.GenMatrixByABC_ZXZ(abc);
            // The position goes into the offset row, so T rotates first, then translates by P.
            res.OffsetX = P.X;
            res.OffsetY = P.Y;
            res.OffsetZ = P.Z;
            t = res;
            // Matrix3D is a value type, so inverting res after copying it into t leaves t
            // unchanged and TR gets the inverse.
            res.Invert(); tr = res;
        }
    }
}
