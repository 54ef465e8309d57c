/*
 * Holds one key point of a motion curve: its time on X in seconds, its position on Y in rad, its
 * slope K, a curve type, a resolution, and fitted cubic and sine parameters. The setters of E, X,
 * Y, LineType, K and Resolution store the value and raise PropertyChanged with that property's
 * name. Poly3 and Sin are assigned without notification. Curve reads LineType, Poly3 and Sin from
 * the later key point of a segment.
 */
using Draverio.Common.Properties;
using System;
using System.ComponentModel;
using System.Text;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves
{
    /// <summary>
    /// 关键点
    /// </summary>
    public class KeyPoint : INotifyPropertyChanged
    {
        private Enum_KeyPoint e;
        private double x, y;    // x轴（秒），y轴（rad）
        private Enum_LineType linetype;
        private double k;   // 斜率
        private int resolution; // 精度
        /// <summary>
        /// Starts as an all-zero cubic, so its velocity and acceleration are 0 until it is
        /// replaced.
        /// </summary>
        private Polygon3Params poly3;
        private SinParams sin;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_e">编号</param>
        /// <param name="_x">X轴（秒）</param>
        /// <param name="_y">Y轴（rad）</param>
        /// <param name="_k">斜率（rad/s）</param>
        /// <param name="_linetype">曲线类型</param>
        /// <param name="_resolution">精度（秒）</param>
        public KeyPoint(Enum_KeyPoint _e, double _x, double _y, double _k, Enum_LineType _linetype, int _resolution)
        {
            e = _e;
            x = _x;
            y = _y;
            k = _k;
            linetype = _linetype;
            resolution = _resolution;
            // sin is not set here and stays null, which Curve's lookups treat as a result of 0.
            poly3 = new Polygon3Params();
        }

        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return String.Format("({0},{1})(K={2})({3})", x, y, k, linetype);
        }

        /// <summary>
        /// 编号
        /// </summary>
        public Enum_KeyPoint E
        {
            get { return e; }
            set { _SetE(value); }
        }

        /// <summary>
        /// X轴（秒）
        /// </summary>
        public double X
        {
            get { return x; }
            set { _SetX(value); }
        }

        /// <summary>
        /// Y轴（rad）
        /// </summary>
        public double Y
        {
            get { return y; }
            set { _SetY(value); }
        }

        /// <summary>
        /// 曲线类型
        /// </summary>
        public Enum_LineType LineType
        {
            get { return linetype; }
            set { _SetLineType(value); }
        }

        /// <summary>
        /// 斜率（rad/s）
        /// </summary>
        public double K
        {
            get { return k; }
            set { _SetK(value); }
        }

        /// <summary>
        /// 精度（秒）
        /// </summary>
        public int Resolution
        {
            get { return resolution; }
            set { _SetResolution(value); }
        }

        /// <summary>
        /// 3次多项式
        /// </summary>
        public Polygon3Params Poly3
        {
            get { return poly3; }
            // Assigning does not raise PropertyChanged, and changing X, Y or K does not refit
            // Poly3 or Sin; they keep the coefficients fitted from the earlier values.
            set { poly3 = value; }
        }

        /// <summary>
        /// Sin曲线
        /// </summary>
        public SinParams Sin
        {
            get { return sin; }
            set { sin = value; }
        }

        /// <summary>
        /// 设置编号
        /// </summary>
        /// <param name="value">值</param>
        private void _SetE(Enum_KeyPoint value)
        {
            e = value;
            IvProp("E");
        }

        /// <summary>
        /// 设置X轴坐标
        /// </summary>
        /// <param name="value">值</param>
        private void _SetX(double value)
        {
            x = value;
            IvProp("X");
        }

        /// <summary>
        /// 设置Y轴坐标
        /// </summary>
        /// <param name="value">值</param>
        private void _SetY(double value)
        {
            y = value;
            IvProp("Y");
        }

        /// <summary>
        /// 设置曲线类型
        /// </summary>
        /// <param name="value">值</param>
        private void _SetLineType(Enum_LineType value)
        {
            linetype = value;
            IvProp("LineType");
        }
        
        /// <summary>
        /// 斜率
        /// </summary>
        /// <param name="value"></param>
        private void _SetK(double value)
        {
            k = value;
            IvProp("K");
        }
        
        /// <summary>
        /// 精度
        /// </summary>
        /// <param name="value"></param>
        private void _SetResolution(int value)
        {
            resolution = value;
            IvProp("Resolution");
        }

        /// <summary>
        /// 获取点类型字符串
        /// </summary>
        /// <returns></returns>
        public string GetZoneString()
        {
            // Looks up the resource named after the enum member, in the current Resources culture;
            // ResourceManager returns null when no such entry exists.
            return Resources.ResourceManager.GetString(e.ToString(), Resources.Culture);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously on the calling thread; with no subscribers nothing happens.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
