namespace Draverio.View.UDVs.Visuals
{
	using Draverio.Common.Maths;
	using System;
	using System.ComponentModel;

	/// <summary>
	/// 曲线表达式。用于快捷描述曲线。
	/// </summary>
	public abstract class UDVCurveExpression : INotifyPropertyChanged
    {
		/// <summary>
		/// 当属性改变时触发的事件。
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// 开始时间
		/// </summary>
		protected double starttime;
		/// <summary>
		/// 结束时间
		/// </summary>
		protected double endtime;
		/// <summary>
		/// 拟合精度。
		/// </summary>
		protected int accuracy = 100;

		/// <summary>
		/// 获取对应点。
		/// </summary>
		/// <param name="x">X</param>
		/// <returns>Y</returns>
		public abstract double GetY(double x);

		/// <summary>
		/// 开始时间
		/// </summary>
		public double StartTime { get => starttime; set { starttime = value; IvProp("StartTime"); } }

		/// <summary>
		/// 结束时间。
		/// </summary>
		public double EndTime { get => endtime; set { endtime = value; IvProp("EndTime"); } }

		/// <summary>
		/// 拟合精度。表示后续转化为直线段时需要划分的总段数。
		/// </summary>
		public int Accuracy { get => accuracy; set { accuracy = value; IvProp("Accuracy"); } }

		/// <summary>
		/// 触发属性改变事件。
		/// </summary>
		/// <param name="name">属性名。</param>
		protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
	}

	/// <summary>
	/// 多项式表达式。用于描述多项式表达的曲线。
	/// </summary>
	public class UDVPolygonExpression : UDVCurveExpression
	{
		/// <summary>
		/// 多项式系数表。从低次向高次方向排列。
		/// </summary>
		protected double[] a;

		/// <summary>
		/// 创建一个拟合两点的直线的多项式表达式。
		/// 注意：此采样精度默认会被设置为 1 。
		/// </summary>
		/// <param name="_starttime">起始X</param>
		/// <param name="_endtime">结束X</param>
		/// <param name="_startvalue">起始Y</param>
		/// <param name="_endvalue">结束Y</param>
		/// <returns>一个多项式表达式。</returns>
		public static UDVPolygonExpression CreateLine(double _starttime, double _endtime, double _startvalue, double _endvalue)
		{
			// There is one row per end point, each for a constant term and a slope, so the result
			// is a two-term coefficient list, lowest power first.
			using (GaussLinear g = new GaussLinear(
				new double[][]
				{
					new double[]{ 1, _starttime, -_startvalue},
					new double[]{ 1, _endtime, -_endvalue}
				}))
			{
				// Accuracy is 1 because a straight line needs only one segment when
				// BuildFromCurves splits it.
				return new UDVPolygonExpression(g.Caculate()) { StartTime = _starttime, EndTime = _endtime, Accuracy = 1 };
			}
		}

		/// <summary>
		/// 多项式表达式。
		/// </summary>
		/// <param name="_a">多项式系数表。从低次向高次方向排列。</param>
		public UDVPolygonExpression(double[] _a)
		{
			a = _a;
		}

		/// <summary>
		/// 多项式系数表。从低次向高次方向排列。
		/// </summary>
		public double[] A => a;

		/// <summary>
		/// 获取对应点。
		/// </summary>
		/// <param name="x">X</param>
		/// <returns>Y</returns>
		public override double GetY(double x)
		{
			// Powers of x are built up term by term: a = {1, 2, 3} at x = 2 gives 1 + 2*2 + 3*4 =
			// 17. An empty table gives 0, and a must not be null.
			double xn = 1;
			double y = 0;
			foreach (double v in a)
			{
				y += xn * v;
				xn *= x;
			}
			return y;
		}
	}

	/// <summary>
	/// 自定义表达式。
	/// 使用一个函数委托来指定函数值，
	/// 函数类型可以是任意的。
	/// </summary>
	public class UDVGetterExpression : UDVCurveExpression
	{
		/// <summary>
		/// 类型未知的函数描述。
		/// </summary>
		protected Func<double, double> getter;

		/// <summary>
		/// 自定义表达式。
		/// </summary>
		/// <param name="_getter">类型未知的函数描述。</param>
		public UDVGetterExpression(Func<double, double> _getter)
		{
			// A null getter is allowed; GetY then returns 0 for every x.
			getter = _getter;
		}

		/// <summary>
		/// 类型未知的函数描述。
		/// </summary>
		public Func<double, double> Getter => getter;

		/// <summary>
		/// 获取对应点。
		/// </summary>
		/// <param name="x">X</param>
		/// <returns>Y</returns>
		public override double GetY(double x) => getter == null ? 0 : getter(x);
	}
}
