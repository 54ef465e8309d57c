/*
 * Holds one chart point and, through the IContextValue Combine method, merges with another point
 * or an MQuickTendencyPointContext into a new MQuickTendencyPointContext holding the smallest and
 * largest Y seen. X takes no part in the merge. The constructor taking a point and the Point
 * setter both store through _SetPoint.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters;
using Draverio.Extensions.Interfaces;
using Draverio.UDVs;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xaml;

namespace Draverio.Common.UI
{
	/// ---------------------------------------------------------------------------
	/// <summary>
	/// 包含一个坐标
	/// </summary>
	/// ---------------------------------------------------------------------------
	internal class MQuickTendencyPoint : IContextValue
	{
		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 本对象构造器
		/// </summary>
		/// ---------------------------------------------------------------------------
		public MQuickTendencyPoint()
		{
			// The parameterless form starts at (0,0).
			this.point = default(Point);
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 本对象构造器
		/// </summary>
		/// ---------------------------------------------------------------------------
		public MQuickTendencyPoint(Point _point)
		{
			this._SetPoint(_point);
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 文本表现形式
		/// </summary>
		/// ---------------------------------------------------------------------------
		public override string ToString()
		{
			// Formats with the current culture, for example "(1.5,2)".
			return string.Format("({0},{1})", this.X, this.Y);
		}




		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 坐标
		/// </summary>
		/// ---------------------------------------------------------------------------
		public Point Point
		{
			get
			{
				return this.point;
			}
			set
			{
				// Assignment goes through _SetPoint, the same path the constructor uses.
				this._SetPoint(value);
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 坐标的X
		/// </summary>
		/// ---------------------------------------------------------------------------
		public double X
		{
			get
			{
				return this.point.X;
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 坐标的Y
		/// </summary>
		/// ---------------------------------------------------------------------------
		public double Y
		{
			get
			{
				return this.point.Y;
			}
		}




		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 设置坐标(Point成员修改器的实际实现)
		/// </summary>
		/// ---------------------------------------------------------------------------
		private void _SetPoint(Point value)
		{
			// Only stores the value; X and Y read straight from this field.
			this.point = value;
		}





		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 合并上下文
		/// </summary>
		/// ---------------------------------------------------------------------------
		public IContextValue Combine(IContextValue _that)
		{
			// Two points give a new context spanning both Y values, so Y 7 and Y 3 give ymin 3 and
			// ymax 7.
			if (_that is MQuickTendencyPoint)
			{
				MQuickTendencyPoint that = (MQuickTendencyPoint)_that;
				return new MQuickTendencyPointContext
				{
					ymin = Math.Min(this.Y, that.Y),
					ymax = Math.Max(this.Y, that.Y)
				};
			}

			// A context is not changed; a new one is returned, widened to include this Y. Context
			// 2..5 with Y 8 gives 2..8.
			if (_that is MQuickTendencyPointContext)
			{
				MQuickTendencyPointContext that = (MQuickTendencyPointContext)_that;
				return new MQuickTendencyPointContext
				{
					ymin = Math.Min(this.Y, that.ymin),
					ymax = Math.Max(this.Y, that.ymax)
				};
			}

			// Any other type, and null, yields null.
			return null;
		}






		/// ---------------------------------------------------------------------------
		/// <summary>
		/// Point私有成员
		/// </summary>
		/// ---------------------------------------------------------------------------
		private Point point;
	}
}
