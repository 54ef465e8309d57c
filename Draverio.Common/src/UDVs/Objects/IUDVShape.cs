/*
 * Declares the common settings of drawn shapes: opacity, stroke thickness and an int stroke style.
 * GetDashArray maps a style number to a dash array, and Apply takes a WPF Shape. GetControlPoints
 * and GetDashLines enumerate the shape's control points and dash lines.
 */
using System.Collections.Generic;
using System.Windows.Shapes;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 用户定义视觉图形。
	/// </summary>
	public interface IUDVShape : IUDVObject
	{
		#region opacity
		double Opacity { get; set; }
		#endregion
		#region stroke thickness
		int StrokeThickness { get; set; }
		#endregion
		#region stroke style
		int StrokeStyle { get; set; }
		#endregion

		/// <summary>
		/// 获取虚线，style：0，实线，1，划线，2，点线。
		/// </summary>
		/// <param name="style"></param>
		/// <returns></returns>
		double[] GetDashArray(int style);
		void Apply(Shape wpfshape);
		IEnumerable<IUDVShapeControlPoint> GetControlPoints();
		IEnumerable<IUDVShapeDashLine> GetDashLines();
	}

}
