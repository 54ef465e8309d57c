/*
 * Stores a cubic a3·x³ + a2·x² + a1·x + a0 and evaluates its first and second derivatives as
 * velocity and acceleration. The two-point constructor uses GaussLinear to fit the cubic through
 * both key points with their slopes K.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves
{
    /// <summary>
    /// 3次多项式
    /// </summary>
    public class Polygon3Params
    {
        /// <summary>
        /// The parameterless constructor leaves all four coefficients at 0.
        /// </summary>
        private double a3, a2, a1, a0;

        /// <summary>
        /// 初始化
        /// </summary>
        public Polygon3Params()
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="p0">起点</param>
        /// <param name="p1">终点</param>
        public Polygon3Params(KeyPoint p0, KeyPoint p1)
        {
            double x1 = p0.X, y1 = p0.Y, slope1 = p0.K;
            double x2 = p1.X, y2 = p1.Y, slope2 = p1.K;
            double x1x1 = x1 * x1, x1x1x1 = x1 * x1 * x1;
            double x2x2 = x2 * x2, x2x2x2 = x2 * x2 * x2;

            // The rows require the values at x1 and x2 to equal y1 and y2 and the derivatives
            // there to equal slope1 and slope2; the last column is negated because GaussLinear
            // reads rows as coefficients·X + last = 0. For (0, 0, K=0) and (1, 1, K=0) the result
            // is a3=−2, a2=3, a1=a0=0. Equal X values make the system singular and every
            // coefficient NaN.
            GaussLinear gauss = new GaussLinear(new[] {
                new[] { x1x1x1, x1x1, x1, 1, -y1 },
                new[] { x2x2x2, x2x2, x2, 1, -y2 },
                new[] { 3 * x1x1, 2 * x1, 1, 0, -slope1 },
                new[] { 3 * x2x2, 2 * x2, 1, 0, -slope2 }
            });

            double[] result = gauss.Caculate();

            a3 = result[0];
            a2 = result[1];
            a1 = result[2];
            a0 = result[3];
        }

        public double A3
        {
            get { return a3; }
            set { a3 = value; }
        }

        public double A2
        {
            get { return a2; }
            set { a2 = value; }
        }

        public double A1
        {
            get { return a1; }
            set { a1 = value; }
        }

        public double A0
        {
            get { return a0; }
            set { a0 = value; }
        }

        /// <summary>
        /// 获取指定X坐标的速度（rad/s）
        /// </summary>
        /// <param name="x">X轴坐标（秒）</param>
        /// <returns></returns>
        public double GetVelocity(double x)
        {
            return 3 * a3 * x * x + 2 * a2 * x + a1;
        }

        /// <summary>
        /// 获取指定X坐标的加速度（rad/s²）
        /// </summary>
        /// <param name="x">X轴坐标（秒）</param>
        /// <returns></returns>
        public double GetAccelerate(double x)
        {
            return 6 * a3 * x + 2 * a2;
        }

    }
}
