/*
 * Holds a tool's offset from the flange as a point and three angles. Every setter rebuilds the
 * matrix T and its inverse TR from these values. Robot prepends T when reporting a pose and TR
 * when solving for joint angles.
 */
using System.Windows.Media.Media3D;
using Draverio.UDVs.Interfaces.Robots;
namespace QuataVex
{
    public class Tool
    {
        #region 工具信息，自用，注意回退OFFSET操作
        private Point3D p;
        private double a;
        private double b;
        private double c;
        /// <summary>T matrix for tool</summary>
        private Matrix3D t;
        private Matrix3D tr;
        #endregion

        public Tool(Point3D _p, double _a, double _b, double _c)
        {
            SetXYZABC(_p, _a, _b, _c);
        }

        public Point3D P { get { return p; } }
        public double A { get { return a; } }
        public double B { get { return b; } }
        public double C { get { return c; } }
        public Matrix3D T { get { return t; } }
        public Matrix3D TR { get { return tr; } }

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

        protected void UpdateMatrix()
        {
            // a, b and c are degrees, converted to radians for the ZXZ helper.
            double[] abc = new double[] { 
                Robot.DegreeToRadian(a),
                Robot.DegreeToRadian(b),
                Robot.DegreeToRadian(c)
            };

            Matrix3D mat = RobotHelper.GenMatrixByABC_ZXZ(abc);
            mat.OffsetX = P.X;
            mat.OffsetY = P.Y;
            mat.OffsetZ = P.Z;

            // Matrix3D is a value type, so t keeps its own copy and Invert changes only mat before
            // it becomes tr. Invert throws if the matrix has no inverse.
            t = mat; // T
            mat.Invert();
            tr = mat; // TRInverted
        }
    }
}
