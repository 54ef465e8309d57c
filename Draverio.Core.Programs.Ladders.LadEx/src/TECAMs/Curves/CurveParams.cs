/*
 * Models motion curves between key points so callers can ask for position, velocity and
 * acceleration at an X coordinate. SinParams fits two sine-based pieces between a pair of key
 * points and splits them at their midpoint. Each piece is a SinCurveParams, whose position,
 * velocity and acceleration come from one formula: velocity is the formula itself, position its
 * integral and acceleration its derivative. Curve copies the key points of a TECAMDataSet,
 * collects the mid points between each consecutive pair, and rebuilds itself whenever the data set
 * raises CurveUpdated, then raises its own Updated. Curve's velocity and acceleration lookups
 * choose a formula from the LineType of the later key point of a segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves
{
    /// <summary>
    /// Sin曲线
    /// </summary>
    public class SinParams
    {
        /// <summary>
        /// 参数：Sin曲线
        /// </summary>
        private SinCurveParams sin0, sin1;
        
        /// <summary>
        /// middle X
        /// </summary>
        private double xm;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="kp0">关键点0</param>
        /// <param name="kp1">关键点1</param>
        public SinParams(KeyPoint kp0, KeyPoint kp1)
        {
            double A, B, D, E;
            double X0 = kp0.X;
            double Y0 = kp0.Y;
            double X1 = kp1.X;
            double Y1 = kp1.Y;
            double K0 = kp0.K;
            double K1 = kp1.K;

            // fSin is 4(X0−X1), so it is zero when X0 equals X1 and every division by it gives
            // infinity or NaN. Traced with X0=0, Y0=0, X1=4, Y1=Y: fSin=−16, sin0's f is
            // (4Y−12K0−4K1)/16 and its a is (4Y+4K0−4K1)/16, so sin0's velocity at x=0, which is
            // −f+a, comes out as K0.
            double fSin = 4 * (X0 - X1);
            double fp1 = 4 * Y0 - 4 * Y1 - 3 * K0 * X0 + 3 * K0 * X1 - K1 * X0 + K1 * X1;
            double fp2 = 4 * Y0 - 4 * Y1 + 1 * K0 * X0 - 1 * K0 * X1 - K1 * X0 + K1 * X1;
            double fp3 = 4 * X0 * Y1 - 4 * X1 * Y0 - K0 * X0 * X0 + K1 * X0 * X0 + K0 * X0 * X1 - K1 * X0 * X1;
            double fCos = -(4 * Y0 - 4 * Y1 - K0 * X0 + K0 * X1 - 3 * K1 * X0 + 3 * K1 * X1);
            double flp1 = 4 * Y0 - 4 * Y1 - K0 * X0 + K0 * X1 + K1 * X0 - K1 * X1;
            double flp2 = 4 * X0 * Y1 - 4 * X1 * Y0 - K0 * X1 * X1 + K1 * X1 * X1 + K0 * X0 * X1 - K1 * X0 * X1;

            // A and D are the same angular frequency, 2π/(X1−X0), so one full period spans the
            // whole key-point interval; with X0=0 and X1=4 it is π/2.
            A = -6.283185307179586 / (X0 - X1);
            // B puts sin0's phase centre at the quarter point and E puts sin1's at the
            // three-quarter point; for X0=0 and X1=4 they are 1 and 3, and xm is 2.
            B = (3 * X0 + X1) / 4;
            D = -6.283185307179586 / (X0 - X1);
            E = (X0 + 3 * X1) / 4;
            xm = (X0 + X1) / 2;

            // Arguments follow SinCurveParams(f, w, u, a, b): f is the sine amplitude (scaled by A
            // over 8π), a is the linear term and b the constant added to position.
            sin0 = new SinCurveParams(-fp1 / 25.132741228718345 * A, A, B, fp2 / fSin, fp3 / fSin);
            sin1 = new SinCurveParams(-fCos / 25.132741228718345 * D, D, E, flp1 / fSin, flp2 / fSin);
        }

        /// <summary>
        /// 获取中点
        /// </summary>
        /// <returns></returns>
        public double GetMiddleX()
        {
            return xm;
        }

        /// <summary>
        /// 获取Sin曲线
        /// </summary>
        /// <param name="x">X坐标</param>
        /// <returns></returns>
        public SinCurveParams GetSin(double x)
        {
            // x equal to xm uses sin0; a NaN x fails the comparison and falls through to sin1.
            if (x <= xm)
            {
                return sin0;
            }

            return sin1;
        }

        /// <summary>
        /// 获取位置
        /// </summary>
        /// <param name="x">X轴坐标</param>
        /// <returns></returns>
        public double GetMove(double x)
        {
            return GetSin(x).GetMove(x);
        }

        /// <summary>
        /// 获取速度
        /// </summary>
        /// <param name="x">X轴坐标</param>
        /// <returns></returns>
        public double GetVelocity(double x)
        {
            return GetSin(x).GetVelocity(x);
        }

        /// <summary>
        /// 获取加速度
        /// </summary>
        /// <param name="x">X轴坐标</param>
        /// <returns></returns>
        public double GetAccelerate(double x)
        {
            return GetSin(x).GetAccelerate(x);
        }
    }

    /// <summary>
    /// Sin曲线
    /// </summary>
    public class SinCurveParams
    {
        /// <summary>
        /// Velocity is f·sin(w(x−u)) + a, position is its antiderivative plus b, and acceleration
        /// is its derivative.
        /// </summary>
        private double f, w, u;
        private double a, b;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_f">系数f</param>
        /// <param name="_w">系数w</param>
        /// <param name="_u">系数u</param>
        /// <param name="_a">系数a</param>
        /// <param name="_b">系数b</param>
        public SinCurveParams(double _f, double _w, double _u, double _a, double _b)
        {
            f = _f;
            w = _w;
            u = _u;
            a = _a;
            b = _b;
        }

        public double F
        {
            get { return f; }
        }

        public double W
        {
            get { return w; }
        }

        public double U
        {
            get { return u; }
        }

        public double A
        {
            get { return a; }
        }

        public double B
        {
            get { return b; }
        }

        /// <summary>
        /// 获取此Sin曲线上的位置（单位：rad）
        /// </summary>
        /// <param name="x">X轴坐标</param>
        /// <returns></returns>
        public double GetMove(double x)
        {
            // Divides by w, so a w of zero gives infinity or NaN.
            return -f / w * Math.Cos(w * (x - u)) + a * x + b;
        }

        /// <summary>
        /// 获取此Sin曲线上的速度（单位：rad/s）
        /// </summary>
        /// <param name="x">X轴坐标</param>
        /// <returns></returns>
        public double GetVelocity(double x)
        {
            return f * Math.Sin(w * (x - u)) + a;
        }

        /// <summary>
        /// 获取此Sin曲线上的加速度（单位：rad/s²）
        /// </summary>
        /// <param name="x">X轴坐标</param>
        /// <returns></returns>
        public double GetAccelerate(double x)
        {
            return f * w * Math.Cos(w * (x - u));
        }
    }

    /// <summary>
    /// 曲线参数
    /// </summary>
    public class Curve : IDisposable
    {

        /// <summary>
        /// kps holds the data set's key points in order, and mps holds the mid points of all
        /// segments back to back. kmi[i] counts the mid points up to key point i, so the segment
        /// ending at key point i occupies mps from kmi[i−1] to kmi[i].
        /// </summary>
        private TECAMDataSet para;
        private List<KeyPoint> kps;
        private List<int> kmi;
        private List<MidPoint> mps;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_para">参数</param>
        public Curve(TECAMDataSet _para)
        {
            para = _para;
            kps = new List<KeyPoint>();
            kmi = new List<int>();
            mps = new List<MidPoint>();

            if (para != null)
            {
                // The handler keeps para pointing at this curve until Dispose removes it.
                para.CurveUpdated += OnCurveUpdated;
            }

            this.Invalidate();
        }

        /// <summary>
        /// 析构
        /// </summary>
        public void Dispose()
        {
            // After Dispose the lists are null, so Invalidate and the lookups below throw
            // NullReferenceException if called again.
            if (para != null)
            {
                para.CurveUpdated -= OnCurveUpdated;
            }

            kps?.Clear();
            kmi?.Clear();
            mps?.Clear();

            para = null;
            kps = null;
            kmi = null;
            mps = null;
        }

        /// <summary>
        /// 参数
        /// </summary>
        public TECAMDataSet Para
        {
            get { return para; }
        }

        /// <summary>
        /// 指示重新刷新
        /// </summary>
        public void Invalidate()
        {
            // Clearing first makes each call rebuild from scratch instead of appending.
            kps.Clear();
            kmi.Clear();
            mps.Clear();

            if (para != null)
            {
                kps.AddRange(para.GetKeyPoints());
            }

            // The first key point adds no mid points, so kmi[0] is always 0; with three key points
            // whose segments yield 5 and 3 mid points, kmi becomes [0, 5, 8].
            for (int i = 0; i < kps.Count(); i++)
            {
                KeyPoint _kp = kps[i];
                KeyPoint _kp2 = i - 1 >= 0 ? kps[i - 1] : null;

                if (_kp2 != null)
                {
                    var list = para.GetMidPoints(_kp2, _kp);
                    mps.AddRange(list);
                }

                kmi.Add(mps.Count());
            }

            // Raised only after the rebuild, so handlers see the new lists.
            Updated?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// 获取关键点数
        /// </summary>
        /// <returns></returns>
        public int GetKeyPointCount()
        {
            return kps.Count();
        }

        /// <summary>
        /// 获取关键点
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns></returns>
        public KeyPoint GetKeyPoint(int id)
        {
            // Out of range gives null, which GetVelocity and GetAccelerate then dereference.
            if (id < 0 || id >= kps.Count())
            {
                return null;
            }

            return kps[id];
        }

        /// <summary>
        /// 获取过渡点
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns></returns>
        public MidPoint GetMidPoint(int id)
        {
            if (id < 0 || id >= mps.Count())
            {
                // Out of range gives a default MidPoint at (0, 0) rather than null, since MidPoint
                // is a struct.
                return new MidPoint();
            }

            return mps[id];
        }

        /// <summary>
        /// 获取关键点所处曲线的位置
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns></returns>
        public int GetKeyPointMidIndex(int id)
        {
            // Clamps the index: a negative id gives 0 and an id past the last key point gives the
            // total mid point count.
            if (id < 0)
            {
                return 0;
            }

            if (id >= kmi.Count())
            {
                return mps.Count();
            }

            return kmi[id];
        }

        /// <summary>
        /// 获取速度
        /// </summary>
        /// <param name="id">靠后的关键点</param>
        /// <param name="x">X轴坐标</param>
        /// <returns></returns>
        public double GetVelocity(int id, double x)
        {
            // id is the later key point of the segment, and its LineType selects the formula. An
            // id out of range makes _kp2 null and the access below throws; Polygen2 also needs id
            // ≥ 1 so that _kp1 exists.
            KeyPoint _kp1 = GetKeyPoint(id - 1);
            KeyPoint _kp2 = GetKeyPoint(id);

            if (_kp2.LineType == Enum_LineType.Line)
            {
                return _kp2.K;
            }
            else if (_kp2.LineType == Enum_LineType.Polygen2)
            {
                // Velocity runs linearly from _kp1.K to _kp2.K; with _kp1 at X=0, K=1 and _kp2 at
                // X=2, K=3, x=1 gives 1 + 2·1/2 = 2.
                return _kp1.K + (_kp2.K - _kp1.K) * (x - _kp1.X) / (_kp2.X - _kp1.X);
            }
            else if (_kp2.LineType == Enum_LineType.Polygen3 && _kp2.Poly3 != null)
            {
                return _kp2.Poly3.GetVelocity(x);
            }
            else if (_kp2.LineType == Enum_LineType.Sin && _kp2.Sin != null)
            {
                return _kp2.Sin.GetVelocity(x);
            }

            // Other line types such as Exp, and a null Poly3 or Sin, give 0.
            return 0;
        }

        /// <summary>
        /// 获取加速度
        /// </summary>
        /// <param name="id">靠后的关键点</param>
        /// <param name="x">X轴坐标</param>
        /// <returns></returns>
        public double GetAccelerate(int id, double x)
        {
            KeyPoint _kp1 = GetKeyPoint(id - 1);
            KeyPoint _kp2 = GetKeyPoint(id);
            
            if (_kp2.LineType == Enum_LineType.Line)
            {
                return 0;
            }
            else if (_kp2.LineType == Enum_LineType.Polygen2)
            {
                // Constant slope of that linear velocity; the same example gives (3−1)/(2−0) = 1,
                // and equal X values divide by zero.
                return (_kp2.K - _kp1.K) / (_kp2.X - _kp1.X);
            }
            else if (_kp2.LineType == Enum_LineType.Polygen3 && _kp2.Poly3 != null)
            {
                return _kp2.Poly3.GetAccelerate(x);
            }
            else if (_kp2.LineType == Enum_LineType.Sin && _kp2.Sin != null)
            {
                return _kp2.Sin.GetAccelerate(x);
            }
            
            return 0;
        }

        /// <summary>
        /// 曲线更新事件
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// 曲线更新事件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void OnCurveUpdated(object sender, EventArgs e)
        {
            // Each data-set change triggers a full rebuild, which in turn raises Updated.
            this.Invalidate();
        }

    }
}
