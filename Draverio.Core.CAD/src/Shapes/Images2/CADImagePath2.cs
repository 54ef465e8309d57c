using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;

namespace Draverio.Core.CAD.Shapes.Images2
{
	/// <summary>
	/// 矢量化结果路径图元
	/// </summary>
	public class CADImagePath2
	{

		#region Link

		/// <summary>
		/// 路径点位集合
		/// </summary>
		public IList<PointF> Points => points;

		#endregion
		#region Impl

		/// <summary>
		/// 路径点位
		/// </summary>
		List<PointF> points = new List<PointF>();

		#endregion
	}
}
